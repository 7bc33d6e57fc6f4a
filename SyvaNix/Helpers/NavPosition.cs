using App.Models;

namespace SyvaNix.Helpers
{
    /// <summary>
    /// The page the user is on, as each view model records it when it is built.
    /// </summary>
    public class NavPosition
    {
        public static NavPosition Instance { get; } = new NavPosition();

        public static AppPage MyAttention => AppPage.OperativeConsults;

        public static AppPage Poll => AppPage.Incidences;

        public AppPage CurrentPage { get; set; }
    }
}
