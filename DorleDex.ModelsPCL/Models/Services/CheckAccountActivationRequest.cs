/*
 * Request type with no members; its constructor sets nothing, so it carries no data.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class CheckAccountActivationRequest
    {
        public CheckAccountActivationRequest()
        {
        }
    }
}
