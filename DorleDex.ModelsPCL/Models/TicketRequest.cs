/*
 * Plain data class with no XML mapping. Status uses the TicketRequestStatus type, and both dates
 * are DateTime values.
 */
using System;

namespace DorleDex.ModelsPCL.Models
{
    public class TicketRequest
    {
        public int ID { get; set; }
        public string RequestNumber { get; set; }
        public TicketRequestStatus Status { get; set; }
        public DateTime DateRequested { get; set; }
        public DateTime OperationDate { get; set; }
        public int OperationNumber { get; set; }
    }
}
