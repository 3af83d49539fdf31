/*
 * Holds fixed, fully opaque (alpha 255) WPF colors as shared read-only fields, so callers reuse
 * the same named shades instead of building them each time.
 */
using System.Windows.Media;

namespace Sellaza.Epayment.Common.UI.Extensions
{
    public static class ColorExtensions
    {
        public static readonly Color DarkRed = Color.FromArgb(255, 139, 0, 0);
        public static readonly Color DarkGreen = Color.FromArgb(255, 0, 100, 0);
        public static readonly Color DarkBlue = Color.FromArgb(255, 0, 0, 139);
        public static readonly Color LightGreen = Color.FromArgb(255, 144, 238, 144);
    }
}
