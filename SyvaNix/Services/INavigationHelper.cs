/*
 * Takes the app to its home screen.
 */
namespace SyvaNix.Services
{
    public interface INavigationHelper
    {
        void NavigateToHomeScreen();
    }
}
