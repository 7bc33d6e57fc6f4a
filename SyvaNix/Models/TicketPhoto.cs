using Xamarin.Forms;

namespace SyvaNix.Models
{
    /// <summary>
    /// A photo of a ticket as the photo list shows it.
    /// </summary>
    public class TicketPhoto
    {
        public int PhotoId { get; set; }
        public ImageSource Data { get; set; }
    }
}
