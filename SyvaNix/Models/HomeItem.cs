namespace SyvaNix.Models
{
    /// <summary>
    /// A tile of the home page.
    /// </summary>
    public class HomeItem
    {
    }
}
