/*
 * Pairs an id with a recipients string, using lowercase property names.
 */
namespace ViewModels
{
    public class NotificationViewModel
    {
        public string id { get; set; }
        public string recipients { get; set; }
    }
}
