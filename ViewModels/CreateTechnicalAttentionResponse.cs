/*
 * Returns the id of the created ticket and whether the answer was automatic.
 */
namespace ViewModels
{
    public class CreateTechnicalAttentionResponse
    {
        public int TicketId { get; set; }

        public bool IsAutomaticResponse { get; set; }
    }
}
