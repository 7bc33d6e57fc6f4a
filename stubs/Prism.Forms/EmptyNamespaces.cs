// Stand-in for Prism (not served here): namespaces the app imports without using anything from them.
namespace Prism.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Navigation.TabbedPages
{
    internal static class NamespaceMarker
    {
    }
}
