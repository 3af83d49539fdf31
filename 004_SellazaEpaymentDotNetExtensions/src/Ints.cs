using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Ints
    {
        /// <summary>
        /// Parses an int from a UI control with the current culture. On failure value is left unchanged.
        /// </summary>
        public static bool TryParse(string text, ref int value)
        {
            int result;
            if (int.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, NumberFormatInfo.CurrentInfo, out result))
            {
                value = result;
                return true;
            }
            return false;
        }

        public static bool IsInRange(this int i, int from, int to)
        {
            return (i >= from && i <= to);
        }
    }
}
