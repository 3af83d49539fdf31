/*
 * Extension helpers for a Prism IRegionManager that remove views, either every view of a given
 * type from all regions or every view from one named region. Each form also has an overload that
 * takes its IRegionManager from the ServiceLocator.
 */
using System.Linq;
using Sellaza.Epayment.DotNetExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Sellaza.Epayment.Common.UI
{
    public static class RegionManagers
    {

        public static void RemoveAllViews<T>(this IRegionManager regionManager)
        {
            foreach (var region in regionManager.Regions)
            {
                while (true)
                {
                    // The search starts over after each removal instead of enumerating Views while
                    // changing it. The loop ends once no view of type T remains in the region.
                    var view = region.Views.FirstOrDefault(searchView => searchView is T);
                    if (view == null)
                    {
                        break;
                    }

                    region.Remove(view);
                }
            }
        }

        public static void RemoveAllViews<T>()
        {
            // This needs ServiceLocator.Current to be configured with an IRegionManager before it
            // is called.
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            regionManager.RemoveAllViews<T>();
        }


        public static void RemoveAllViews(this IRegionManager regionManager, string regionName)
        {
            // Region names that IsInvisible rejects cause an early return with no region lookup.
            if (regionName.IsInvisible())
            {
                return;
            }

            var region = regionManager.Regions[regionName];
            // ToList takes a snapshot so that removing views does not modify the collection being
            // enumerated.
            foreach (var view in region.Views.ToList())
            {
                region.Remove(view);
            }
        }

        public static void RemoveAllViews(string regionName)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            regionManager.RemoveAllViews(regionName);
        }
    }
}
