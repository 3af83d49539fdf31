// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Knows the regions of a window by name.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>
        /// The region of that name; throws KeyNotFoundException when none is registered.
        /// </summary>
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool Remove(string regionName);
    }

    /// <summary>
    /// A named place in the UI that holds views, shows the active ones and navigates between them.
    /// </summary>
    public interface IRegion
    {
        string Name { get; }

        /// <summary>
        /// Data shared with the views of the region; navigation targets read it on arrival.
        /// </summary>
        object Context { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        IRegionNavigationService NavigationService { get; }

        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback);
    }

    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    /// <summary>
    /// The behaviours attached to a region. The project names the type only.
    /// </summary>
    public interface IRegionBehaviorCollection
    {
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }

        IRegionNavigationJournal Journal { get; }

        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback);
    }

    /// <summary>
    /// The targets a region has navigated to, so it can go back to the previous one.
    /// </summary>
    public interface IRegionNavigationJournal
    {
        bool CanGoBack { get; }

        void GoBack();
    }

    /// <summary>
    /// Implemented by a view or its DataContext that wants to take part in navigation.
    /// </summary>
    public interface INavigationAware
    {
        /// <summary>
        /// True when this existing view may show the navigation target instead of a new one.
        /// </summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public IRegionNavigationService NavigationService { get; private set; }
    }

    /// <summary>
    /// Handed to a navigation callback. The project reads nothing from it.
    /// </summary>
    public class NavigationResult
    {
    }

    public static class NavigationExtensions
    {
        /// <summary>
        /// Navigates the region to the view registered under that name (the view's full type
        /// name in this project).
        /// </summary>
        public static void RequestNavigate(this IRegion region, string target)
        {
            region.RequestNavigate(new Uri(target, UriKind.RelativeOrAbsolute), result => { });
        }
    }
}
