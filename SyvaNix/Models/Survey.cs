using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// Satisfaction survey of an incidence. IsResolved_Show stays null until the user answers.
    /// </summary>
    public class Survey : NewSatisfactionSurveyViewModel
    {
        bool? _isResolvedShow;

        [JsonIgnore]
        public bool? IsResolved_Show
        {
            get => _isResolvedShow;
            set
            {
                _isResolvedShow = value;
                IsResolved = value == true;
            }
        }
    }
}
