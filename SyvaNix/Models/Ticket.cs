using System.Collections.Generic;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// A ticket request with the shop's answer: its observations and the photos of the ticket.
    /// </summary>
    public class Ticket : TicketRequestViewModel
    {
        public string Observations { get; set; }
        public List<byte[]> Photos { get; set; }
    }
}
