/*
 * Reply to placing an incidence order: a success flag, an integer reference and a description.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class PlaceIncidenceOrderResponse
    {
        public bool Result { get; set; }
        public int Reference { get; set; }
        public string Description { get; set; }

    }
}
