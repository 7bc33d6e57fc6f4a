using Xamarin.Forms;

namespace SyvaNix.Models
{
    /// <summary>
    /// A row of the side menu; Id is the navigation path, or "Logout".
    /// </summary>
    public class HomeMenuItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public ImageSource Icon { get; set; }
    }
}
