/*
 * Reply listing paper product types in an ObservableCollection that notifies bindings of changes.
 */
using System.Collections.ObjectModel;
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class GetPaperOrderDataResponse
    {
        public ObservableCollection<PaperProductType> PaperProductTypes { get; set; }
    }
}
