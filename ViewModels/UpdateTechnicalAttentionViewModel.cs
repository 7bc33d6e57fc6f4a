/*
 * Pairs a ticket id with a description for updating that ticket.
 */
namespace ViewModels
{
    public class UpdateTechnicalAttentionViewModel
    {
        public int TicketId { get; set; }

        public string Description { get; set; }
    }
}
