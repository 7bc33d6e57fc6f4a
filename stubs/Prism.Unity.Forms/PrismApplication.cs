// Stand-in for Prism.Unity.Forms (not served here): an Application that sets up the Unity container and starts the app.
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var registry = new UnityContainerRegistry(new UnityContainer());
            NavigationService = new PageNavigationService(registry, null);
            registry.RegisterInstance(NavigationService);
            registry.RegisterInstance<IPageDialogService>(new PageDialogService());
            registry.RegisterSingleton<IEventAggregator, EventAggregator>();
            registry.RegisterForNavigation<NavigationPage>();
            initializer?.RegisterTypes(registry);
            RegisterTypes(registry);
            // Unlike Prism, this stub configures no module catalog and initializes no modules
            // before OnInitialized runs.
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
