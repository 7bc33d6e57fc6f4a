/*
 * Carries a new survey for a ticket whose id is a string here, not an int.
 */
namespace ViewModels
{
    public class NewTechnicalAttentionSurveyViewModel
    {
        public string TicketId { get; set; }
        public bool IsResolved { get; set; }
        public int AgentAttentionPoints { get; set; }
    }
}
