/*
 * Hands a piece of text to a share action through OpenShareIntent.
 */
namespace SyvaNix.Helpers
{
    public interface IShareable
    {
        void OpenShareIntent (string textToShare);
    }
}
