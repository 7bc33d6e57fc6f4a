/*
 * Reply with a list of paper orders plus Count and Size integers; the list stays null until
 * assigned.
 */
using System.Collections.ObjectModel;
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class GetPaperOrderListResponse
    {

        public ObservableCollection<PaperOrder> PaperOrderList { get; set; }
        public int Count { get; set; }
        public int Size { get; set; }

    }
}
