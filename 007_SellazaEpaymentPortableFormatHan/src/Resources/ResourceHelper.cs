using System.Globalization;
using System.Threading;

namespace Sellaza.Epayment.Portable.FormatHandler.Resources
{
    /// <summary>
    /// Introduced to change the system culture to <see cref="CultureInfo.InvariantCulture"/>, because
    /// in some Linux distributions, there are no message resources of Microsoft .NET Framework
    /// installed. This does not only affect message resources, but also the messages, which
    /// are localized through native Operating System resources, because these resources rely
    /// on the one of the .NET framework.
    /// </summary>
    internal class ResourceHelper
    {
        /// <summary>
        /// Change the system culture
        /// </summary>
        public static void ChangeCulture(CultureInfo currentCulture)
        {
            // A null culture, an empty name (the invariant culture) and de-CH all fall back to the
            // invariant culture; any other culture is applied as given.
            if (((currentCulture == null)
                || (currentCulture.Name == string.Empty))
                || (currentCulture.Name == "de-CH"))
            {
                // Both the formatting culture and the UI culture are set, so number formats and
                // resource lookups stay in step on this thread only.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
            }
            else
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                Thread.CurrentThread.CurrentUICulture = currentCulture;
            }
        }
    }
}
