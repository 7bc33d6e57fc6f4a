// Stand-in for Prism (not served here): URI navigation over Xamarin.Forms pages that the Unity container builds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        readonly UnityContainerRegistry _registry;
        readonly Page _page;

        // page: the page whose view model got this service; null binds it to the Application (starts from the current page).
        public PageNavigationService(UnityContainerRegistry registry, Page page)
        {
            _registry = registry;
            _page = page;
        }

        public Task<INavigationResult> NavigateAsync(string name) =>
            Run(() => Navigate(name, name.Contains("://"), null, null, true));

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) =>
            Run(() => Navigate(uri.OriginalString, uri.IsAbsoluteUri, parameters, useModalNavigation, animated));

        public Task<INavigationResult> GoBackAsync() => Run(GoBack);

        // The shown page: the top modal page, else MainPage, going down through a master-detail's Detail and a NavigationPage's CurrentPage.
        public static Page GetCurrentPage()
        {
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (true)
            {
                if (page is FlyoutPage md && md.Detail != null)
                    page = md.Detail;
                else if (page is NavigationPage np && np.CurrentPage != null)
                    page = np.CurrentPage;
                else
                    return page;
            }
        }

        static async Task<INavigationResult> Run(Func<Task> navigation)
        {
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Navigation failed: " + e);
                return new NavigationResult { Exception = e };
            }
        }

        async Task Navigate(string text, bool absolute, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            parameters = parameters ?? new NavigationParameters();
            if (absolute)
            {
                var host = text.IndexOf("://", StringComparison.Ordinal) + 3;
                var slash = text.IndexOf('/', host);
                text = slash < 0 ? "" : text.Substring(slash + 1);
            }
            var segments = text.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
                throw new ArgumentException("The navigation URI names no page.");
            var pages = segments.Select(s => (Page: CreatePage(s.Split('?')[0]), Parameters: SegmentParameters(s, parameters))).ToList();

            var app = Application.Current;
            // Unlike Prism, this stub does not ask the page being left whether it may be left: no
            // IConfirmNavigation check runs before the pages are placed.
            var left = GetCurrentPage();
            var from = absolute ? null : _page ?? left;
            if (from == null)
            {
                while (app.MainPage?.Navigation.ModalStack.Count > 0)
                    await app.MainPage.Navigation.PopModalAsync(false);
            }
            else
                await Place(from, pages[0].Page, useModalNavigation == true, animated);
            for (var i = 1; i < pages.Count; i++)
                await Place(pages[i - 1].Page, pages[i].Page, false, animated);
            // Set last: Forms refuses a master-detail page without its Detail as MainPage.
            if (from == null)
                app.MainPage = pages[0].Page;

            if (from is FlyoutPage md && useModalNavigation != true && md is IMasterDetailPageOptions options)
                md.IsPresented = options.IsPresentedAfterNavigation;
            if (left != null)
                NavigatedFrom(left, parameters);
            foreach (var (page, pageParameters) in pages)
                NavigatedTo(page, pageParameters);
        }

        async Task GoBack()
        {
            var left = GetCurrentPage();
            var navigation = Application.Current.MainPage.Navigation;
            if (navigation.ModalStack.Count > 0)
                await navigation.PopModalAsync();
            else
            {
                var navigationPage = NavigationPageOf(_page ?? left);
                if (navigationPage == null || navigationPage.Navigation.NavigationStack.Count < 2)
                    throw new InvalidOperationException("There is no page to go back to.");
                // The NavigationPage's Popped event tells both pages (see CreatePage).
                await navigationPage.PopAsync();
                return;
            }
            var parameters = new NavigationParameters();
            NavigatedFrom(left, parameters);
            NavigatedTo(GetCurrentPage(), parameters);
        }

        // Into a master-detail: the new Detail; else pushed on the NavigationPage holding "at"; else (or when asked) modal.
        static async Task Place(Page at, Page page, bool modal, bool animated)
        {
            if (!modal && at is FlyoutPage md)
            {
                md.Detail = page;
                return;
            }
            var navigationPage = modal || page is NavigationPage || page is FlyoutPage ? null : NavigationPageOf(at);
            if (navigationPage != null)
                await navigationPage.PushAsync(page, animated);
            else
                await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
        }

        static NavigationPage NavigationPageOf(Element element)
        {
            while (element != null && !(element is NavigationPage))
                element = element.Parent;
            return (NavigationPage)element;
        }

        Page CreatePage(string name)
        {
            if (!_registry.Pages.TryGetValue(name, out var registration))
                throw new KeyNotFoundException($"No page is registered for navigation as '{name}'.");
            var view = registration.View;
            // Prism resolves every registered page from the container. Here, NavigationPage types
            // are built with their parameterless constructor, so nothing is injected into them.
            var page = typeof(NavigationPage).IsAssignableFrom(view)
                ? (Page)Activator.CreateInstance(view)
                : (Page)_registry.Container.Resolve(view);
            // A pop, by GoBackAsync or by the platform's back button, leaves the popped page and shows the one below.
            if (page is NavigationPage navigationPage)
                navigationPage.Popped += (sender, e) =>
                {
                    NavigatedFrom(e.Page, new NavigationParameters());
                    NavigatedTo(navigationPage.CurrentPage, new NavigationParameters());
                };
            var viewModel = registration.ViewModel ?? ViewModelTypeFor(view);
            if (viewModel != null)
            {
                using (var child = _registry.Container.CreateChildContainer())
                {
                    child.RegisterInstance<INavigationService>(new PageNavigationService(_registry, page));
                    page.BindingContext = child.Resolve(viewModel);
                }
            }
            return page;
        }

        // SyvaNix.Views.HomePage -> SyvaNix.ViewModels.HomePageViewModel in the view's assembly, if there is one.
        static Type ViewModelTypeFor(Type view)
        {
            // Prism's default convention appends "Model" to a view name that ends in "View". This
            // stub always appends "ViewModel", so LoginView maps to LoginViewViewModel, not
            // LoginViewModel.
            var ns = string.Join(".", (view.Namespace ?? "").Split('.').Select(p => p == "Views" ? "ViewModels" : p));
            return view.Assembly.GetType((ns.Length > 0 ? ns + "." : "") + view.Name + "ViewModel");
        }

        // The segment's own query values (strings) first, then the parameters given to NavigateAsync.
        static INavigationParameters SegmentParameters(string segment, INavigationParameters given)
        {
            var result = new NavigationParameters();
            var query = segment.IndexOf('?');
            if (query >= 0)
            {
                foreach (var pair in segment.Substring(query + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = pair.IndexOf('=');
                    result.Add(Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq)), eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1)));
                }
            }
            foreach (var entry in given)
                result.Add(entry.Key, entry.Value);
            return result;
        }

        static IEnumerable<INavigatedAware> Aware(Page page) =>
            new object[] { page, page?.BindingContext }.Distinct().OfType<INavigatedAware>();

        static void NavigatedFrom(Page page, INavigationParameters parameters)
        {
            foreach (var aware in Aware(page))
                aware.OnNavigatedFrom(parameters);
        }

        static void NavigatedTo(Page page, INavigationParameters parameters)
        {
            foreach (var aware in Aware(page))
                aware.OnNavigatedTo(parameters);
        }
    }
}
