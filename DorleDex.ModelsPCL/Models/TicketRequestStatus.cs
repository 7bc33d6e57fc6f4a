/*
 * Ticket request states Enviada (0) and Recibida (1); only these two values are declared.
 */
namespace DorleDex.ModelsPCL.Models
{
    public enum TicketRequestStatus
    {
   
        Enviada = 0,
        Recibida = 1,
    }
}
