// Stand-in for Prism (not served here): registrations handed to the Unity container, plus the page names navigation knows.
using System;
using System.Collections.Generic;
using Unity;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterInstance<T>(T instance);

        void RegisterForNavigation<TView>(string name = null) where TView : Page;

        void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page where TViewModel : class;
    }

    public class UnityContainerRegistry : IContainerRegistry
    {
        public UnityContainerRegistry(IUnityContainer container)
        {
            Container = container;
        }

        public IUnityContainer Container { get; }

        // Registration name -> view type and view model type (null: found by name).
        public Dictionary<string, (Type View, Type ViewModel)> Pages { get; } = new Dictionary<string, (Type, Type)>();

        public void Register<TFrom, TTo>() where TTo : TFrom => Container.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => Container.RegisterSingleton<TFrom, TTo>();

        public void RegisterInstance<T>(T instance) => Container.RegisterInstance(instance);

        /// <summary>
        /// This only records the pair in Pages, whereas Prism also registers the page type in the
        /// container under the name and registers the view model with ViewModelLocationProvider.
        /// </summary>
        public void RegisterForNavigation<TView>(string name = null) where TView : Page
        {
            Pages[name ?? typeof(TView).Name] = (typeof(TView), null);
        }

        public void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page where TViewModel : class
        {
            Pages[name ?? typeof(TView).Name] = (typeof(TView), typeof(TViewModel));
        }
    }
}
