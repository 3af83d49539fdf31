using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Sellaza.Epayment.Common.PresentationModel.Extensions
{
    /// <summary>
    /// String helpers of the presentation model.
    /// </summary>
    public static class Strings
    {
        private static readonly Regex emailPattern = new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");

        /// <summary>
        /// True when the text has the form local-part@domain with at least one dot in the domain.
        /// </summary>
        public static bool IsEmail(this string text)
        {
            return text != null && emailPattern.IsMatch(text);
        }

        /// <summary>
        /// Overwrites the characters of a plain-text copy (e.g. of a password) with NUL, so the
        /// secret does not linger in memory. Null, empty and interned strings are left alone.
        /// </summary>
        public static void Wipe(string text)
        {
            if (string.IsNullOrEmpty(text) || ReferenceEquals(string.IsInterned(text), text)) return;
            MemoryMarshal.AsMemory(text.AsMemory()).Span.Clear();
        }
    }
}
