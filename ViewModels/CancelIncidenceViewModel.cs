/*
 * Holds the four string fields sent together to cancel an incidence. None of them carries a
 * validation attribute.
 */
namespace ViewModels
{
    public class CancelIncidenceViewModel
    {
        public string Commerce { get; set; }
        public string Pid { get; set; }
        public string ReasonCancelation { get; set; }
        public string Description { get; set; }
    }
}
