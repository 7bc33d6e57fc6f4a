/*
 * Request to place an incidence order: a numeric order type, a description and an image as raw
 * bytes.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class PlaceIncidenceOrderRequest
    {
        public int OrderType { get; set; }
        public string Description { get; set; }
        public byte[] Image { get; set; }
    }
}
