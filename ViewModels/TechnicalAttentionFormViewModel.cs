/*
 * Bundles the Terminal list, the reason list and the TipoTicket list that together fill a
 * technical attention form.
 */
using System.Collections.Generic;
using DorleDex.ModelsPCL.Models;


namespace ViewModels
{
    public class TechnicalAttentionFormViewModel
    {
        public List<Terminal> ListModelTpvVm { get; set; }
        public List<TechnicalAttentionReasonViewModel> ListReasonVm { get; set; }
        public List<TipoTicket> ListTypeTicket { get; set; }
    }
}
