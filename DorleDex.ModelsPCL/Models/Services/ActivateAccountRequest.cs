/*
 * Request payload carrying an email and a numeric commerce value.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class ActivateAccountRequest
    {
        public string Email { get; set; }
        public int Commerce { get; set; }
    }
}
