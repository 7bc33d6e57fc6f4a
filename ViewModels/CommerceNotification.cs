/*
 * Pairs a commerce id with a recipients string, both plain strings without validation attributes.
 */
namespace ViewModels
{
    public class CommerceNotification
    {
        public string CommerceId { get; set; }
        public string Recipients { get; set; }
    }
}
