using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// Formatter/parser extension methods for System.Decimal, based on the current culture.
	/// </summary>
	public static class Decimals
	{
		/// <summary>
		/// Parse decimals from a UI control, by using an international number format.
		/// </summary>
		public static bool TryParse(this string text, ref decimal value)
		{
			decimal result;
			if (decimal.TryParse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, NumberFormatInfo.CurrentInfo, out result))
			{
				value = result;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parse a decimal from a UI control, by using an international number format.
		/// </summary>
		/// <exception cref="FormatException">Means the user entered a bad value.</exception>
		/// <exception cref="OverflowException">Means the user entered a bad value.</exception>
		public static decimal Parse(string text)
		{
			return decimal.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, NumberFormatInfo.CurrentInfo);
		}

		/// <summary>
		/// Parse a nullable decimal from a UI control, by using an international number format.
		/// </summary>
		/// <exception cref="FormatException">Means the user entered a bad value.</exception>
		/// <exception cref="OverflowException">Means the user entered a bad value.</exception>
		public static decimal? ParseNullable(string text)
		{
			return (Strings.IsInvisible(text) ? null : new decimal?(Parse(text)));
		}
		
		/// <summary>
		/// Check whether a decimal is in range. The value may be null (in which case false is returned).
		/// </summary>
		public static bool IsInRange(this decimal? d, decimal from, decimal to)
		{
			return d.HasValue && d >= from && d <= to;
		}

		/// <summary>
		/// Format as decimal value using a given format.
		/// </summary>
		public static string ToString(this decimal? value, string format)
		{
			if (!value.HasValue)
				return string.Empty;
			return value.Value.ToString(format);
		}

		/// <summary>
		/// Format as decimal value according to the current culture, with the given number of decimals.
		/// </summary>
		public static string FormatAsNumber(this decimal? value, int digits)
		{
			if (!value.HasValue)
				return string.Empty;
			return string.Format("{0:N" + digits + "}", value);
		}

		public static string FormatAsNumber(this decimal value, int digits)
		{
			return FormatAsNumber((decimal?)value, digits);
		}

		/// <summary>
		/// Format as decimal value according to the current culture, using a given format.
		/// </summary>
		public static string FormatAsNumber(this decimal? value, int digits, string format)
		{
			if (Strings.IsInvisible(format))
				return FormatAsNumber(value, digits);
			return value.ToString(format);
		}

		/// <summary>
		/// Format as currency value according to the current culture.
		/// </summary>
		public static string FormatAsCurrency(this decimal? value, bool withCurrencySymbol, int digits)	// Can't be "withCurrencySymbol = true" or similar to avoid ambiguous overloading situation.
		{
			if (!value.HasValue)
				return string.Empty;
			CultureInfo info = (System.Globalization.CultureInfo)CultureInfo.CurrentCulture.Clone();
			info.NumberFormat.CurrencyDecimalDigits = digits;
			if (!withCurrencySymbol)
			{
				info.NumberFormat.CurrencySymbol = string.Empty;
			}
			string result = string.Format(info, "{0:C}", value).TrimStart();
			return result;
		}

		/// <summary>
		/// Format as currency value according to the current culture, using a given format.
		/// </summary>
		public static string FormatAsCurrency(this decimal? value, bool withCurrencySymbol, int digits, string format)
		{
			if (Strings.IsInvisible(format)) return FormatAsCurrency(value, withCurrencySymbol, digits);
			return value.ToString(format);
		}

		/// <summary>
		/// Parse a nullable decimal from a UI control, by using an international number format.
		/// </summary>
		public static bool TryParseNullable(string text, ref decimal? value)
		{
			if (Strings.IsInvisible(text))
			{
				value = null;
				return true;
			}
			decimal result = 0;
			if (TryParse(text, ref result))
			{
				value = result;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check whether a decimal is in range.
		/// </summary>
		public static bool IsInRange(this decimal d, decimal from, decimal to)
		{
			return d >= from && d <= to;
		}
	}
}
