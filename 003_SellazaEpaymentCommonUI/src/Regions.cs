/*
 * Removes a view from a named Prism region and exposes the region manager, resolving it from the
 * service locator on every access.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Sellaza.Epayment.Common.UI
{
    public class Regions
    {
        public static void RemoveView(string regionName, string viewName)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

            // Views match by namespace-qualified type name; only the first match is removed, and
            // no match changes nothing.
            var viewToRemove = regionManager.Regions[regionName].Views
                .FirstOrDefault(view => view.GetType().FullName == viewName);

            if (viewToRemove != null)
            {
                regionManager.Regions[regionName].Remove(viewToRemove);
            }
        }

        public static IRegionManager Manager
        {
            get { return ServiceLocator.Current.GetInstance<IRegionManager>(); }
        }
    }
}
