namespace SyvaNix.Model
{
    /// <summary>
    /// The server's envelope around one object.
    /// </summary>
    public class RootObject<T>
    {
        public T Data { get; set; }
    }
}
