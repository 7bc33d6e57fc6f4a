/*
 * Pairs an incidence Pid with the Pid of its commerce.
 */
namespace ViewModels
{
    public class SatisfactionSurveyViewModel
    {
        public string IncidencePid { get; set; }
        public string CommercePid { get; set; }
    }
}
