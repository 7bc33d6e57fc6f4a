// Stand-in for FFImageLoading.Forms (not served here): CachedImage is a plain Xamarin.Forms Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}

// The app imports this namespace without using anything from it; the type only makes the namespace exist.
namespace FFImageLoading.Work
{
    internal static class NamespacePlaceholder
    {
    }
}
