using System.Linq;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// uint extensions
	/// </summary>
	public static class UInts
	{
		/// <summary>
		///  Format including grouping chars with 0 decimals on current culture
		/// </summary>
		public static string Format(this uint value)
		{
			// A clone is taken so that the decimal-digit change never touches the shared current
			// culture.
			var currentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
			currentCulture.NumberFormat.NumberDecimalDigits = 0;
			// With zero decimals, "N" gives grouped output such as "1,234,567" under an English
			// culture.
			return string.Format(currentCulture, "{0:N}", value);
		}

		/// <summary>
		/// Parse a text into a value. Grouping separators are accepted in the
		/// numbers.
		/// </summary>
		/// <param name="text">Text to parse</param>
		/// <param name="value">Resulting value</param>
		/// <returns>Value has a value representing uint, otherwise error</returns>
		public static bool TryParse(string text, ref uint value)
		{
			uint i;
			// Leading and trailing white space, a leading sign and group separators are accepted;
			// "-0" parses, other negative values fail.
			if (uint.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo, out i))
			{
				// The ref value is only written on success.
				value = i;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses a text into a uint value. Any error results in an
		/// exception
		/// </summary>
		/// <param name="text">Text to parse</param>
		/// <returns>Value</returns>
		public static uint Parse(string text)
		{
			return uint.Parse(text, NumberStyles.Integer | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo);
		}

		/// <summary>
		/// Returns whether the value is greater than or equal from and less than or equal to.
		/// Returns false if the int has no value.
		/// </summary>
		public static bool IsInRange(this uint? i, uint from, uint to)
		{
			// A lifted comparison with null is false, so a null value is never in range.
			return (i >= from && i <= to);
		}

		/// <summary>
		/// Converts the uint? value into a string, using the passed format.
		/// Has to be used instead of uint.ToString(format), as the uint? value
		/// can be null.
		/// </summary>
		public static string ToString(this uint? value, string format)
		{
			if(value == null)
			{
				// Null is shown as an empty string rather than throwing.
				return "";
			}
			return value.Value.ToString(format);
		}


		/// <summary>
		///  Format including grouping chars with 0 decimals on current culture
		/// </summary>
		public static string Format(this uint? value)
		{
			if(value == null)
			{
				return "";
			}
			return Format(value.Value);
		}

		/// <summary>
		///  Format including grouping chars with 0 decimals on current culture
		/// </summary>
		public static string Format(this uint? value, string format)
		{
			// An invisible format falls back to the grouped culture format instead of passing the
			// format to ToString.
			if(Strings.IsInvisible(format))
			{
				return Format(value);
			}
			return ToString(value, format);
		}

		/// <summary>
		/// Parse a text into a nullable value.
		/// </summary>
		/// <param name="text">Text to parse</param>
		/// <param name="value">Resulting nullable value</param>
		/// <returns></returns>
		public static bool TryParseNullable(string text, ref uint? value)
		{
			// Empty or invisible text is a valid null value, not a parse error.
			if (Strings.IsInvisible(text))
			{
				value = null;
				return true;
			}
			uint i = 0;
			if (TryParse(text, ref i))
			{
				value = i;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether the uint value is greater than or equal from and less than or equal to.
		/// </summary>
		public static bool IsInRange(this uint i, uint from, uint to)
		{
			return (i >= from && i <= to);
		}
	}
}
