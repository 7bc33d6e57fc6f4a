using System.ComponentModel;

namespace SyvaNix.Models
{
    /// <summary>
    /// A way to receive a supplies order (TypeId as RequestTypeEnum) with its total.
    /// </summary>
    public class SuppliesRequestType : INotifyPropertyChanged
    {
        bool _isSelected;

        public int TypeId { get; set; }
        public string TypeDescription { get; set; }
        public double Total { get; set; }
        public string LabelMessage { get; set; }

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
