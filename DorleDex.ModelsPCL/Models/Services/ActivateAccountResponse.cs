/*
 * Reply to account activation: a boolean outcome flag, a token and a description.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class ActivateAccountResponse
    {
        public bool Code { get; set; }
        public string Token { get; set; }
        public string Description { get; set; }
    }
}
