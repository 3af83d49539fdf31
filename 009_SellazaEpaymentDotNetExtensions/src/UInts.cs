/*
 * Extensions for unsigned 32-bit integers and their nullable form: grouped formatting in the
 * current culture, lenient parsing and inclusive range checks.
 */
using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class UInts {
        public static string Format(this UInt32 value) {
            // The current culture is cloned because its number format may be read-only. With zero
            // decimal digits, "N" gives group separators only, so 1234567 becomes "1,234,567" in
            // an English culture.
            var culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalDigits = 0;
            return string.Format(culture, "{0:N}", value);
        }

        public static bool TryParse(string text, ref UInt32 value) {
            // Accepts surrounding white space, group separators and a leading sign under the
            // current culture. On failure value is left unchanged.
            if (UInt32.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, NumberFormatInfo.CurrentInfo, out var parsed)) {
                value = parsed;
                return true;
            }
            return false;
        }

        public static UInt32 Parse(string text) {
            return UInt32.Parse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, NumberFormatInfo.CurrentInfo);
        }

        // Nullable

        public static bool IsInRange(this UInt32? i, UInt32 from, UInt32 to) {
            // Null is never in range.
            if (i.HasValue)
                if (i >= from && i <= to)
                    return true;
            return false;
        }

        public static String ToString(this UInt32? value, string format) {
            return value == null ? "" : value.Value.ToString(format);
        }

        public static string Format(this UInt32? value) {
            return (value == null) ? "" : Format(value.Value);
        }

        public static string Format(this UInt32? value, string format) {
            // A blank format uses grouped output. Otherwise a numeric format such as "D5" applies,
            // and null gives an empty string.
            return Strings.IsInvisible(format) ? Format(value) : ToString(value, format);
        }

        public static bool TryParseNullable(string text, ref UInt32? value) {
            // Blank text counts as success and clears the value. Unparsable text returns false and
            // leaves value as it was.
            if (Strings.IsInvisible(text)) {
                value = null;
                return true;
            }
            var parsedValue = 0U;
            if (TryParse(text, ref parsedValue)) {
                value = parsedValue;
                return true;
            }
            return false;
        }

        // Range

        public static bool IsInRange(this UInt32 i, UInt32 from, UInt32 to) {
            return (i >= from && i <= to);
        }
    }
}
