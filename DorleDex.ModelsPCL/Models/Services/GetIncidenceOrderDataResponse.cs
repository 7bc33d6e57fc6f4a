/*
 * Reply listing incidence order types in an ObservableCollection, which raises change
 * notifications when items are added or removed.
 */
using System.Collections.ObjectModel;
using DorleDex.ModelsPCL.Models.Services;

namespace DorleDex.ModelsPCL.Models.Services
{
    public class GetIncidenceOrderDataResponse
    {
        public ObservableCollection<IncidenceOrderType> IncidenceOrderTypes { get; set; }
    }
}
