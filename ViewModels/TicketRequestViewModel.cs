/*
 * Describes a ticket request for a commerce: incidence and card operation data, a status, an
 * amount, a photo given as bytes or as a URL, operation and request dates, and the nested
 * commerce.
 */
using System;

namespace ViewModels
{
    public class TicketRequestViewModel
    {
        public int TicketId { get; set; }
        /// <summary>
        /// CommerceId is an int here, while the nested Commerce carries a string Id.
        /// </summary>
        public int CommerceId { get; set; }
        public string CommerceName { get; set; }
        public string IncidenceNumber { get; set; }
        public string MicrofilmReference { get; set; }
        public string CardNumber { get; set; }
        public string AuthorizationNumber { get; set; }        
        public int Status { get; set; }
        public double Value { get; set; }        
        public byte[] Photo { get; set; }        
        public string PhotoUrl { get; set; }
        public DateTime OperationDate { get; set; }
        public DateTime RequestDate { get; set; }        
        public CommerceViewModel Commerce { get; set; }
    }
}
