/*
 * Pairs a technical attention Pid with the Pid of its commerce.
 */
namespace ViewModels
{
    public class TechnicalAttentionSurveyViewModel
    {
        public string TechnicalAttentionPid { get; set; }
        public string CommercePid { get; set; }
    }
}
