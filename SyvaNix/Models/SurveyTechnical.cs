using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// Survey of a technical attention. IsResolved_Show stays null until the user answers.
    /// </summary>
    public class SurveyTechnical : NewTechnicalAttentionSurveyViewModel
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
