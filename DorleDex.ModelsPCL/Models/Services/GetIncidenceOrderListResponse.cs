/*
 * Reply carrying only two integer values, Count and Size.
 */
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class GetIncidenceOrderListResponse
    {
        public int Count { get; set; }
        public int Size { get; set; }
    }
}
