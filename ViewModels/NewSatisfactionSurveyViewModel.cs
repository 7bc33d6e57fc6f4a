/*
 * Carries a new survey for an incidence: a resolved flag and two point scores, given as plain ints
 * without validation attributes.
 */
namespace ViewModels
{
    public class NewSatisfactionSurveyViewModel
    {
        public string IncidencePid { get; set; }
        public bool IsResolved { get; set; }
        public int TechnicalAttentionPoints { get; set; }
        public int AgentAttentionPoints { get; set; }
    }
}
