namespace SyvaNix.Helpers
{
    /// <summary>
    /// Marks the view models that take part in MessagingCenter messages.
    /// </summary>
    public interface IMessaging
    {
    }
}
