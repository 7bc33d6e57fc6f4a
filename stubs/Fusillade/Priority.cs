// Stand-in for Fusillade (not served here): the request priority type the app's IApiService names.
namespace Fusillade
{
    public enum Priority
    {
        Explicit = 0,
        Speculative = 10,
        Background = 20,
        UserInitiated = 100
    }
}
