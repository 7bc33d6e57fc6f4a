/*
 * Opens a web address given as a url plus a separate query string.
 */
namespace SyvaNix.Services
{
    public interface IOpenWebUri
    {
        void Open(string url, string queryString);
    }
}
