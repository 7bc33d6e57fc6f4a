using System.ComponentModel;
using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// A product of the supplies catalogue that the user can pick.
    /// </summary>
    public class ProductSupplie : ProductViewModel, INotifyPropertyChanged
    {
        bool _isSelected;

        [JsonIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
