// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Navigates a region to a view named by the target: an existing view of that name that
    /// agrees to be the target is reused, otherwise the view registered under the name is
    /// resolved through the ServiceLocator and added. The views involved (or their DataContext)
    /// that implement INavigationAware are told, and the target is recorded in the journal.
    /// </summary>
    public class RegionNavigationService : IRegionNavigationService
    {
        private readonly RegionNavigationJournal journal;

        public RegionNavigationService(IRegion region)
        {
            Region = region;
            journal = new RegionNavigationJournal(this);
        }

        public IRegion Region { get; private set; }

        public IRegionNavigationJournal Journal { get { return journal; } }

        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback)
        {
            Navigate(target, navigationCallback, true);
        }

        internal void Navigate(Uri target, Action<NavigationResult> navigationCallback, bool record)
        {
            if (target == null) throw new ArgumentNullException("target");
            NavigationContext context = new NavigationContext(this);
            string viewName = target.OriginalString.Split('?')[0];

            foreach (object active in Region.ActiveViews.ToList())
            {
                foreach (INavigationAware aware in NavigationAwareParts(active))
                {
                    aware.OnNavigatedFrom(context);
                }
            }

            object view = Region.Views.FirstOrDefault(v => (v.GetType().FullName == viewName || v.GetType().Name == viewName)
                && NavigationAwareParts(v).All(aware => aware.IsNavigationTarget(context)));
            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<object>(viewName);
                Region.Add(view);
            }
            Region.Activate(view);

            if (record)
            {
                journal.Record(target);
            }

            foreach (INavigationAware aware in NavigationAwareParts(view))
            {
                aware.OnNavigatedTo(context);
            }

            if (navigationCallback != null)
            {
                navigationCallback(new NavigationResult());
            }
        }

        private static IEnumerable<INavigationAware> NavigationAwareParts(object view)
        {
            INavigationAware aware = view as INavigationAware;
            if (aware != null) yield return aware;

            FrameworkElement element = view as FrameworkElement;
            INavigationAware model = element == null ? null : element.DataContext as INavigationAware;
            if (model != null && model != aware) yield return model;
        }
    }

    /// <summary>
    /// The targets of a region in order; GoBack navigates to the one before the current.
    /// </summary>
    public class RegionNavigationJournal : IRegionNavigationJournal
    {
        private readonly RegionNavigationService navigationService;
        private readonly Stack<Uri> back = new Stack<Uri>();
        private Uri current;

        public RegionNavigationJournal(RegionNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public bool CanGoBack { get { return back.Count > 0; } }

        public void GoBack()
        {
            if (!CanGoBack) return;
            Uri previous = back.Pop();
            current = previous;
            navigationService.Navigate(previous, null, false);
        }

        internal void Record(Uri target)
        {
            if (current != null) back.Push(current);
            current = target;
        }
    }
}
