using Newtonsoft.Json;
using ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Models
{
    /// <summary>
    /// A message of the bank; its content is HTML.
    /// </summary>
    public class Message : MessageViewModel
    {
        [JsonIgnore]
        public WebViewSource WebViewSource => new HtmlWebViewSource { Html = MessageContent };
    }
}
