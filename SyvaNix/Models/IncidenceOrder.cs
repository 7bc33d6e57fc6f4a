using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// A row of the incidence list. Status code 5 is resolved and 6 cancelled.
    /// </summary>
    public class IncidenceOrder : IncidenceViewModel
    {
        [JsonIgnore]
        public bool IsReadyToSurvey => !IsCompleteSurvey && StatusCode == 5;
    }
}
