// Stand-in for Android (not served here): the context, which here names the app package whose resources the
// inflater reads.
using System.Reflection;

namespace Android.Content
{
    public class Context
    {
        public Context(Assembly package)
        {
            Package = package;
        }

        public Assembly Package { get; }
    }
}
