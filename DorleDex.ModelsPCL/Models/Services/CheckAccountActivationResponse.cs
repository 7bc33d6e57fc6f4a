/*
 * Reply holding a single flag telling whether the account is activated.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class CheckAccountActivationResponse
    {
        public bool IsActivated { get; set; }
    }
}
