namespace Sellaza.Epayment.DotNetExtensions
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Linq;
    using System.Collections.Generic;
    using System.Security.Cryptography;

    /// <summary>
    /// A collection of string extension methods.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// True only when every char is an ASCII digit '0'..'9'; other Unicode digits fail, null
        /// gives false and an empty string gives true.
        /// </summary>
        public static bool IsNumeric(this string text)
        {
            var result = true;
            if (text != null)
            {
                for (var i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    // Each char overwrites result, so the loop can break at the first failing char
                    // and return false from there.
                    result = c >= 0x30 && c <= 0x39;
                    if (!result)
                    {
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Accepts ASCII digits, ASCII letters and the plain space only; null gives false and an
        /// empty string gives true.
        /// </summary>
        public static bool IsAlphaNumeric(this string text)
        {
            var result = true;
            if (text != null)
            {
                for (var i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    result = (c >= 0x30 && c <= 0x39) || (c >= 0x41 && c <= 0x5A) || (c >= 0x61 && c <= 0x7A) || (c == 0x20);
                    if (!result)
                    {
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Accepts ASCII letters and the plain space only; null gives false and an empty string
        /// gives true.
        /// </summary>
        public static bool IsAlpha(this string text)
        {
            var result = true;
            if (text != null)
            {
                for (var i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    result = (c >= 0x41 && c <= 0x5A) || (c >= 0x61 && c <= 0x7A) || (c == 0x20);
                    if (!result)
                    {
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Order matters: CRLF is folded first so it yields one LF rather than two, then LFCR, then
        /// any lone CR. "a\r\n\rb" becomes "a\n\nb".
        /// </summary>
        public static void NormalizeLineBreaks(ref string text)
        {
            text = text.Replace("\r\n", "\n");
            text = text.Replace("\n\r", "\n");
            text = text.Replace('\r', '\n');
        }

        /// <summary>
        /// Returns a value indicating whether a specified String object is 
        /// null, is empty, or consists only of white-space characters.
        /// </summary>
        public static bool IsInvisible(this string str)
        {
            return String.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Returns a value indicating whether a specified String object is not
        /// null, is not empty, and does not consist only of white-space characters.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsVisible(this string str)
        {
            return !String.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Returns a symbol representation of an arbitrary object. It is likely that you have an object
        /// of unknown type and you'd like to have a string representation of it. ToSymbolString() adds
        /// strings extra "",
        /// </summary>
        /// <param name="obj">Any object</param>
        public static string ToSymbolString(this object obj)
        {
            // Strings are wrapped in double quotes with no escaping, bools become lower-case
            // "true"/"false" and Guids are wrapped in braces.
            if (obj == null)
                return "null";
            else if (obj is string)
                return "\"" + obj.ToString() + "\"";
            else if (obj is bool)
                if ((bool)obj)
                    return "true";
                else
                    return "false";
            else if (obj is Guid)
                return "{" + obj.ToString() + "}";
            else
                return obj.ToString();
        }

        /// <summary>
        /// Quotes a string and escapes control characters with backslashes, i.e. \t, \r, \n, and \"
        /// generate escape sequences.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Quote(this string str)
        {
            // Null gives an empty string with no quotes, unlike Apostrophize, which gives "''".
            if (str == null)
                return String.Empty;

            // Only the double quote, LF, CR and tab are escaped; a backslash is copied as is, so
            // the output cannot be unescaped without ambiguity.
            var escapedString = new System.Text.StringBuilder("\"");

            foreach (char c in str)
            {
                switch (c)
                {
                    case '\"':
                        escapedString.Append("\\\"");
                        break;

                    case '\n':
                        escapedString.Append("\\n");
                        break;

                    case '\r':
                        escapedString.Append("\\r");
                        break;

                    case '\t':
                        escapedString.Append("\\t");
                        break;

                    default:
                        escapedString.Append(c);
                        break;
                }
            }
            escapedString.Append("\"");

            return escapedString.ToString();
        }

        /// <summary>
        /// Wraps the text in single quotes and puts a backslash before each single quote: "it's"
        /// becomes 'it\'s'.
        /// </summary>
        public static string Apostrophize(this string str)
        {
            if (str == null)
                return "''";

            return String.Format("'{0}'", str.Replace("'", "\\'"));
        }

        /// <summary>
        /// Returns a string which consists of the first length characters of this string.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        public static string Left(this string str, int length)
        {
            // Null gives an empty string; a length of at least the string length returns the same
            // instance.
            if (str == null)
                return "";
            else if (length >= str.Length)
                return str;
            else
                return str.Substring(0, length);
        }

        /// <summary>
        /// Returns a string which consists of up to length characters of this string, starting
        /// at index. Index and end are clipped to the bounds of the string.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        public static string Mid(this string str, int index, int length)
        {
            if (str == null)
                return String.Empty;

            // Both ends are clamped to [0, Length] before Substring, so out-of-range or negative
            // arguments give a shorter or empty result instead of throwing. For "abcdef".Mid(4,
            // 10), start is 4, end is clamped to 6, and the result is "ef".
            int start = MathEx.MinMax(index, 0, str.Length);
            int end = MathEx.MinMax(index + length, 0, str.Length);
            // Math.Max guards against a negative length, for example when the length argument is
            // negative.
            return str.Substring(start, Math.Max(end - start, 0));
        }

        /// <summary>
        /// Returns a string which consists of the last length characters of this string.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        public static string Right(this string str, int length)
        {
            // A length of at least the string length returns the whole string unchanged.
            if (str == null)
                return "";
            else if (str.Length <= length)
                return str;
            else
                return str.Substring(str.Length - length);
        }

        /// <summary>
        /// Returns the rest of a string from index until the end. Saves
        /// you from typing text.Substring(text.Length - index).
        /// </summary>
        public static string Rest(this string str, int index)
        {
            if (str == null)
                return String.Empty;
            // An index at or past the end gives an empty string rather than an exception.
            if (index >= str.Length)
                return String.Empty;
            else
                return str.Substring(index);
        }

        /// <summary>
        /// Returns a string which is clipped to length characters. If the string is shorter than length,
        /// it is unmodified. If it is longer, it is clipped length two characters and an ellipsis is added.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        public static string Clip(this string str, int length)
        {
            const string ellipsis = "…";
            // Null and strings that already fit are returned as they are. A longer string keeps
            // length - 2 chars plus a one-char ellipsis, so the result is length - 1 chars:
            // "abcdef".Clip(4) gives "ab…".
            if (str == null || str.Length <= length)
                return str;
            else
                return str.Substring(0, Math.Max(length - 2, 0)) + ellipsis;
        }

        /// <summary>
        /// Concatenates objects which are not null or String.Empty by a given delimiter.
        /// No delimiter is added between absolutely vacant objects. The string conversion
        /// is performed by Convert.ToString().
        /// </summary>
        /// <param name="delimiter"></param>
        /// <param name="objects"></param>
        public static string Join(string delimiter, params object[] objects)
        {
            // Values whose text is null, empty or only whitespace are skipped completely, so no
            // doubled delimiters appear. Join(",", "a", null, " ", 3) gives "a,3".
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            foreach (object o in objects)
            {
                string s = Convert.ToString(o);

                if (s.IsVisible())
                {
                    // The delimiter goes only between two kept values, never at the start or the
                    // end.
                    if (result.Length > 0)
                        result.Append(delimiter);

                    result.Append(s);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Checks if the string starts with a given start. If it does, the string is returned
        /// without it. If it doesn't, the string is returned unmodified.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="start"></param>
        public static string RemoveStart(this string str, string start)
        {
            // StartsWith uses culture-sensitive comparison; only start.Length chars are removed.
            if (str != null && str.StartsWith(start))
                return str.Remove(0, start.Length);
            else
                return str;
        }

        /// <summary>
        /// Checks if the string ends with a given end. If it does, the string is returned
        /// without it. If it doesn't, the string is returned unmodified.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="end"></param>
        public static string RemoveEnd(this string str, string end)
        {
            // Cuts exactly end.Length chars from the tail when EndsWith matches.
            if (str != null && str.EndsWith(end))
                return str.Substring(0, str.Length - end.Length);
            else
                return str;
        }

        /// <summary>
        /// Returns '\0' for any index outside the string instead of throwing, so callers can look
        /// ahead past the end.
        /// </summary>
        public static char Char(this string str, int index)
        {
            if (index >= 0 && index < str.Length)
                return str[index];
            else
                return '\0';
        }

        /// <summary>
        /// Resets all lines in multi-line text to indentation of newIndent.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="newIndent"></param>
        /// <param name="outTabWidth"></param>
        /// <returns></returns>
        public static string ChangeIndentation(this string text, int newIndent, int outTabWidth = 4)
        {
            // Lines are split on LF only; a trailing CR stays in the line and is ignored by
            // GetIndent.
            var lines = text.Split('\n');
            // int.MaxValue stays as the marker for "no non-blank line found"; in that case the
            // text is returned unchanged.
            int minIndent = int.MaxValue;

            foreach (string line in lines)
            {
                var indent = GetIndent(line, out var empty);
                // Blank lines do not take part in the minimum, so they cannot pull the common
                // indent down to zero.
                if (!empty && indent < minIndent)
                    minIndent = indent;
            }

            if (minIndent != int.MaxValue)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    int oldIndent = GetIndent(lines[i], out var empty);
                    // Whitespace-only lines become empty; string.Join writes null as an empty
                    // string.
                    if (empty)
                        lines[i] = null;
                    else
                    {
                        // Relative indentation is kept. With a minimum of 4, a line at 8 and
                        // newIndent 2, the line gets 6 columns, which is one tab plus two spaces
                        // when outTabWidth is 4.
                        int newLineIndent = newIndent + (oldIndent - minIndent);
                        // Columns are written as whole tabs followed by leftover spaces; GetIndent
                        // measures with a tab width of 4, so a different outTabWidth only changes
                        // the output form.
                        string indent = new string('\t', newLineIndent / outTabWidth) + new string(' ', newLineIndent % outTabWidth);
                        lines[i] = indent + lines[i].TrimStart('\t', ' ');
                    }
                }

                text = string.Join("\n", lines);
            }

            return text;
        }

        /// <summary>
        /// Replaces a list of templates. A template has the form "@name" in
        /// the text which may be replaced by a string, turning "abc @name xyz" into
        /// "abc def xyz" given that name is replaced with "def".
        /// </summary>
        /// <param name="str">Original string</param>
        /// <param name="arguments">Arguments to be inserted</param>
        public static string ReplacePlaceHolders(this string str, params Argument[] arguments)
        {
            // Copies into a StringBuilder so the builder overload does the replacing; the input
            // string itself is not changed.
            var result = new StringBuilder(str);

            result.ReplacePlaceHolders(arguments);

            return result.ToString();
        }

        public static string FirstCharToUpper(this string str)
        {
            // Null length means a null string, and null is returned; an empty string is returned
            // as it is.
            switch (str?.Length)
            {
                case null:
                    return null;
                case 0:
                    return str;
                case 1:
                    return str.ToUpper();
                default:
                    // Only the first char changes case, using the current culture; the rest is
                    // kept.
                    return char.ToUpper(str[0]) + str.Substring(1);
            }
        }

        public static string FirstCharToLower(this string str)
        {
            switch (str?.Length)
            {
                case null:
                    return null;
                case 0:
                    return str;
                case 1:
                    return str.ToLower();
                default:
                    return char.ToLower(str[0]) + str.Substring(1);
            }
        }

        /// <summary>
        /// Gets all indexes of a given char value.
        /// </summary>
        /// <param name="str">The string to be searched.</param>
        /// <param name="value">The desired search character.</param>
        /// <returns>An array of index positions in "str" of the search character "value"</returns>
        public static int[] AllIndexesOf(this string str, char value)
        {
            if (str == null)
                return new int[0];

            var indexes = new List<int>();
            // Each IndexOf starts at pos, and the loop then moves past the last hit. For "abca"
            // and 'a' the result is [0, 3].
            for (int pos = 0; str.Length > pos; pos++)
            {
                int found = str.IndexOf(value, pos);
                if (found < 0)
                    break;

                indexes.Add(found);
                // Together with the loop's pos++, the next search starts right after the hit, so
                // no hit is counted twice.
                pos = found;
            }

            return indexes.ToArray();
        }

        /// <summary>
        /// Get the position of a given sub-string from within a string.
        /// </summary>
        /// <param name="str">The target string</param>
        /// <param name="subString">The substring to search for</param>
        /// <param name="startIndex">The index to begin the search at</param>
        /// <returns>The position of the substring</returns>
        /// <example>
        /// <code>
        /// string x = "foo";
        /// x.Pos("bar"); // this string doesnt appear in x so it returns the length of x
        /// 3
        /// </code>
        /// </example>
        /// <example>
        /// <code>
        /// string x = "foobarfoo"
        /// x.Pos("bar");
        /// 3
        /// x.Pos("foo",3) // search from index 3 to the end
        /// 6
        /// </code>
        /// </example>
        public static int Pos(this string str, string subString, int startIndex = 0)
        {
            // A missing substring gives Length instead of -1, so Mid or Substring from a start to
            // this value takes the remainder.
            int index = str.IndexOf(subString, startIndex);
            if (index == -1) // no substring found return the length so pos spans the remainder of the string
                index = str.Length;
            return index;
        }

        /// <summary>
        /// This function performs a very simple calculation which is sometimes
        /// useful in multi-currency contexts. As long as the values are the same,
        /// the value is returned unmodified. If they differ, the string "DIV" is
        /// returned because it is unclear what the value of the item should be.
        /// </summary>
        public static string CalcCurrency(this string curValue, string newValue)
        {
            // An empty or whitespace current value takes the new one. Any later different value
            // gives "DIV" for good, because "DIV" then differs from every real value.
            if (curValue.IsInvisible())
                return newValue;
            else if (curValue != newValue)
                return "DIV";
            else
                return curValue;
        }
        /// <summary>
        /// Removes all non alphanumeric characters from a given string.
        /// </summary>
        /// <param name="value">The value to remove the characters from.</param>
        /// <returns>A string without any non alphanumeric characters</returns>
        public static string RemoveNonAlphanumericCharacters(this string value)
        {
            if (value == null)
                return null;

            // Keeps ASCII letters and digits only; accented letters are removed too.
            return Regex.Replace(value, @"[^a-zA-Z0-9]", "");
        }

        /// <summary>
        /// Removes all whitespace from a given string.
        /// </summary>
        /// <param name="str">The string to remove whitespace from.</param>
        /// <returns>A string without any whitespaces</returns>
        public static string RemoveWhitespace(this string str)
        {
            if (str == null)
                return null;

            // Removes only the plain space char; tabs and line breaks are kept.
            return Regex.Replace(str, @"[ ]", "");
        }

        public static bool Compare(this string value, string compareWith)
        {
            // Trimmed values compare case-insensitively.
            if (!string.IsNullOrWhiteSpace(value))
                return value.Trim().ToLower().Equals(compareWith?.Trim().ToLower(), StringComparison.OrdinalIgnoreCase);
            
            // Two values that are both null, empty or whitespace count as equal.
            return string.IsNullOrWhiteSpace(compareWith);
        }

        /// <summary>
        /// Return the indentation of a line.
        /// </summary>
        /// <param name="line">The line to measure.</param>
        /// <param name="empty">"true" if all chars in "line" are whitespace</param>
        /// <param name="tabWidth">width of a '\t' char</param>
        static int GetIndent(string line, out bool empty, int tabWidth = 4)
        {
            // Counts columns of leading blanks. A tab moves to the next multiple of tabWidth: with
            // width 4, " \t" is 4 and "     \t" is 8.
            int result = 0;
            empty = true;

            for (int i=0; i<line.Length; i++)
            {
                char c = line[i];
                switch (c)
                {
                    // CR is skipped so that CRLF-terminated lines are still seen as blank when
                    // nothing else is on them.
                    case '\r':
                        break;
                    case '\t':
                        result = tabWidth * (result / tabWidth + 1);
                        break;
                    case ' ':
                        result++;
                        break;
                    default:
                        empty = false;
                        // Setting i to Length ends the loop at the first non-blank char; only
                        // leading whitespace is measured.
                        i = line.Length;
                        break;
                }
            }

            return result;
        }
    }
}
