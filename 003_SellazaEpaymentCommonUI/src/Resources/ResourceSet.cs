/*
 * Keeps a keyed set of resource managers, seeded with this library's string resources, and
 * resolves a translation by asking each manager in turn until one returns a value. It also
 * switches the current thread's culture and preloads each manager's resources for it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Threading;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.UI.Resources
{
    public static class ResourceSet
    {
        private static bool isInitialized;
        private static readonly Dictionary<string, ResourceManager> resourceManagers = 
            new Dictionary<string, ResourceManager>();

        static ResourceSet()
        {
            Initialize();
        }

        public static void Initialize()
        {
            // The flag makes repeated calls from the static constructor and AddResourceManager
            // register the default entry only once.
            if (!isInitialized)
            {
                isInitialized = true;
                AddResourceManager("Common.UI", StringResources.ResourceManager);
            }
        }

        public static void AddResourceManager(string key, ResourceManager resourceManager)
        {
            Initialize();
            // Assigning by key replaces a manager already stored under that key instead of
            // throwing.
            resourceManagers[key] = resourceManager;
        }

        public static void ChangeCulture(string culture)
        {
            if (culture == string.Empty || culture == "de-CH")
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }
            else
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }
            foreach (ResourceManager resourceManager in resourceManagers.Values)
            {
                // Preloads each manager's resource set for the requested name, with parent-culture
                // fallback; an empty name gives the invariant culture.
                resourceManager.GetResourceSet(new CultureInfo(culture), true, true);
            }
        }

        public static object GetTranslation(string key, CultureInfo cultureInfo=null)
        {
            if (key.IsVisible())
            {
                CultureInfo useCultureInfo = cultureInfo != null ? cultureInfo : CultureInfo.CurrentCulture;
                foreach (var resourceManager in resourceManagers.Values)
                {
                    object resourceObject = resourceManager.GetObject(key, useCultureInfo);
                    if (resourceObject != null) return resourceObject;
                }
            }
            // A key that fails IsVisible, or that no manager has, comes back unchanged.
            return key;
        }
    }
}
