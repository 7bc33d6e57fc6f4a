/*
 * Request placing a paper order, given only a numeric product type.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class PlacePaperOrderRequest
    {
        public int ProductType { get; set; }
    }
}
