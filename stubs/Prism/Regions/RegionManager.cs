// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds the regions by name. The attached properties RegionManager and RegionName turn a
    /// control into a region of that manager: a ContentControl shows the active view, an
    /// ItemsControl lists all views.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection regions = new RegionCollection();

        public IRegionCollection Regions { get { return regions; } }

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionPropertyChanged));

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionPropertyChanged));

        private static readonly DependencyProperty RegionProperty = DependencyProperty.RegisterAttached(
            "Region", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionName(DependencyObject target, string value)
        {
            target.SetValue(RegionNameProperty, value);
        }

        public static string GetRegionName(DependencyObject target)
        {
            return (string)target.GetValue(RegionNameProperty);
        }

        /// <summary>
        /// Creates the region once the element has both a name and a manager (its own or an
        /// ancestor's) and registers it with that manager.
        /// </summary>
        private static void OnRegionPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            string name = GetRegionName(element);
            if (string.IsNullOrEmpty(name) || element.GetValue(RegionProperty) != null) return;

            IRegionManager manager = null;
            for (DependencyObject current = element; current != null && manager == null; current = LogicalTreeHelper.GetParent(current))
            {
                manager = GetRegionManager(current);
            }
            // Only a change to this element's own RegionManager or RegionName reaches here, so a
            // manager attached to an ancestor afterwards never registers the region; Prism tries
            // again when the element is loaded.
            if (manager == null) return;

            Region region = new Region(name) { RegionManager = manager };
            ContentControl contentHost = element as ContentControl;
            ItemsControl itemsHost = element as ItemsControl;
            // An element that is neither a ContentControl nor an ItemsControl still gets a
            // registered region here, with nothing showing its views; Prism instead fails when no
            // region adapter is mapped for the element's type.
            if (contentHost != null)
            {
                region.ActiveViews.CollectionChanged += (s, a) => contentHost.Content = region.ActiveViews.FirstOrDefault();
            }
            else if (itemsHost != null)
            {
                itemsHost.ItemsSource = region.Views;
            }
            element.SetValue(RegionProperty, region);
            manager.Regions.Add(region);
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region;
                    if (!regions.TryGetValue(regionName, out region)) throw new KeyNotFoundException("No region named " + regionName + " is registered.");
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                regions.Add(region.Name, region);
            }

            public bool Remove(string regionName)
            {
                return regions.Remove(regionName);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                return regions.Values.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
