/*
 * Holds a stored satisfaction survey: its id, the incidence and user it belongs to, whether the
 * issue was resolved, and two point scores.
 */
namespace ViewModels
{
    public class GetSatisfactionSurveyViewModel
    {
        public int ID { get; set; }
        public string IncidencePid { get; set; }
        public int UserId { get; set; }
        public bool IsResolved { get; set; }
        public int TechnicalAttentionPoints { get; set; }
        public int AgentAttentionPoints { get; set; }
    }
}
