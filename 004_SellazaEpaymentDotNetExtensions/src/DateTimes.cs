using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// Extension methods related to System.DateTime that are useful with DotNetExtensions.
	/// </summary>
	/// <see cref="Dates"/>
	/// <see cref="Times"/>
	/// <see cref="DbConnections.GetSqlOfValue(System.Data.Common.DbConnection, object)"/>
	public static class DateTimes
	{
		public static readonly DateTime JsonMinValue = new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Utc);
		public static readonly DateTime JsonMaxValue = new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc);

		/// <summary>
		/// Parse a date or time from a UI control, by using an international date & time format.
		/// </summary>
		public static bool TryParse(string str, ref DateTime dateTime)
		{
			DateTime result;
			if (DateTime.TryParse(str, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AllowWhiteSpaces, out result))
			{
				dateTime = result;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Combine dates and times into DateTimes.
		/// </summary>
		/// <see cref="Dates"/>
		/// <see cref="Times"/>
		public static DateTime Combine(Date date, Time time)
		{
			return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
		}

		/// <summary>
		/// Check whether a date is in range (inclusive).
		/// </summary>
		public static bool IsInRange(this DateTime dateTime, DateTime from, DateTime to)
		{
			return dateTime >= from && dateTime <= to;
		}

		/// <summary>
		/// Check whether a DateTime, ignoring the time part, is in range compared to a Date, inclusive, in the sense of the range [date1..date2] meaning date1 00:00:00 - (date2 + 1 day) 00:00:00.
		/// </summary>
		public static bool IsInDayRange(this DateTime dateTime, DateTime from, DateTime to)
		{
			return dateTime >= from.Date && dateTime < to.Date.AddDays(1);
		}

		/// <summary>
		/// Parse a date or time from a UI control, by using an international date & time format.
		/// </summary>
		/// <exception cref="FormatException">Means the user entered a bad value.</exception>
		/// <exception cref="OverflowException">Means the user entered a bad value.</exception>
		public static DateTime Parse(string str)
		{
			DateTime result = DateTime.Parse(str, DateTimeFormatInfo.CurrentInfo);
			return result;
		}

		/// <summary>
		/// Converts DateTime.MinValue and DateTime.MaxValue to JsonMinValue and JsonMaxValue, for the sake of JSON.
		/// </summary>
		public static DateTime ConvertToJson(this DateTime dateTime)
		{
			if (dateTime == DateTime.MinValue)
				return JsonMinValue;
			if (dateTime == DateTime.MaxValue)
				return JsonMaxValue;
			return dateTime;
		}

		/// <summary>
		/// Converts DateTime.MinValue and DateTime.MaxValue to JsonMinValue and JsonMaxValue, for the sake of JSON.
		/// </summary>
		public static DateTime? ConvertToJson(this DateTime? nullableDateTime)
		{
			if (nullableDateTime.HasValue)
			{
				if (nullableDateTime.Value == DateTime.MinValue)
					return JsonMinValue;
				if (nullableDateTime.Value == DateTime.MaxValue)
					return JsonMaxValue;
			}
			return nullableDateTime;
		}

		/// <summary>
		/// Converts JsonMinValue and JsonMaxValue to DateTime.MinValue and DateTime.MaxValue, when receiving from JSON.
		/// </summary>
		public static DateTime ConvertFromJson(this DateTime dateTime)
		{
			if (dateTime == JsonMinValue)
				return DateTime.MinValue;
			if (dateTime == JsonMaxValue)
				return DateTime.MaxValue;
			return dateTime;
		}

		/// <summary>
		/// Converts JsonMinValue and JsonMaxValue to DateTime.MinValue and DateTime.MaxValue, when receiving from JSON.
		/// </summary>
		public static DateTime? ConvertFromJson(this DateTime? nullableDateTime)
		{
			if (nullableDateTime.HasValue)
			{
				if (nullableDateTime.Value == JsonMinValue)
					return DateTime.MinValue;
				if (nullableDateTime.Value == JsonMaxValue)
					return DateTime.MaxValue;
			}
			return nullableDateTime;
		}
	}
}
