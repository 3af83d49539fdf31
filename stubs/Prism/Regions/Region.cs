// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region holding its views in order; a content host shows the active one.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();
        private readonly ViewsCollection activeViews = new ViewsCollection();

        public Region(string name)
        {
            Name = name;
            NavigationService = new RegionNavigationService(this);
        }

        public string Name { get; private set; }

        public object Context { get; set; }

        public IRegionManager RegionManager { get; set; }

        public IViewsCollection Views { get { return views; } }

        public IViewsCollection ActiveViews { get { return activeViews; } }

        public IRegionNavigationService NavigationService { get; private set; }

        public IRegionManager Add(object view)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (views.Contains(view)) throw new InvalidOperationException("The view is already in region " + Name + ".");
            views.Items.Add(view);
            return RegionManager;
        }

        public void Remove(object view)
        {
            if (!views.Contains(view)) throw new ArgumentException("The view is not in region " + Name + ".", "view");
            activeViews.Items.Remove(view);
            views.Items.Remove(view);
        }

        /// <summary>
        /// Makes the view the one shown: a region shows one view at a time.
        /// </summary>
        public void Activate(object view)
        {
            if (!views.Contains(view)) throw new ArgumentException("The view is not in region " + Name + ".", "view");
            if (activeViews.Contains(view)) return;
            // Clearing before adding keeps at most one active view; Prism's own Region adds to
            // ActiveViews without deactivating the rest, and only its single-active region type,
            // used for a ContentControl, does that.
            activeViews.Items.Clear();
            activeViews.Items.Add(view);
        }

        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback)
        {
            NavigationService.RequestNavigate(target, navigationCallback);
        }

        private class ViewsCollection : IViewsCollection
        {
            public readonly ObservableCollection<object> Items = new ObservableCollection<object>();

            public event NotifyCollectionChangedEventHandler CollectionChanged
            {
                add { Items.CollectionChanged += value; }
                remove { Items.CollectionChanged -= value; }
            }

            public bool Contains(object value)
            {
                return Items.Contains(value);
            }

            public IEnumerator<object> GetEnumerator()
            {
                return Items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
