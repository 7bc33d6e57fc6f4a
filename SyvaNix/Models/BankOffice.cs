using System.ComponentModel;
using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// A bank office the user can pick for collecting an order.
    /// </summary>
    public class BankOffice : BankOfficeViewModel, INotifyPropertyChanged
    {
        bool _isSelectede;

        [JsonIgnore]
        public bool IsSelectede
        {
            get => _isSelectede;
            set
            {
                _isSelectede = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectede)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
