/*
 * Bundles the Terminal and Averia lists that fill an incidence form.
 */
using System.Collections.Generic;
using DorleDex.ModelsPCL.Models;

namespace ViewModels
{
    public class IncidenceFormListViewModel
    {
        public List<Terminal> ListModelTpvVm { get; set; }
        public List<Averia> ListIncidenceTypeVm { get; set; }
    }
}
