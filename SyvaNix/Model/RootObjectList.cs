using System.Collections.ObjectModel;

namespace SyvaNix.Model
{
    /// <summary>
    /// The server's envelope around a list.
    /// </summary>
    public class RootObjectList<T>
    {
        public ObservableCollection<T> Data { get; set; }
    }
}
