/*
 * Wraps a DateTime as a calendar-day value type whose time of day is always midnight, because
 * every constructor, the DateTime setter and every arithmetic result go through DateTime.Date or a
 * year-month-day DateTime. The static Compare sits under comparison, equality and the operators,
 * and the hash comes from the same stored DateTime. Parsing uses the current culture's date
 * format, and helpers move a date off weekends or format it.
 */
using System;
using System.Globalization;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public struct Date : IComparable, IComparable<Date>, IEquatable<Date>
    {
        /// <summary>
        /// MaxValue holds the last representable day at midnight rather than DateTime.MaxValue
        /// itself, because the constructor drops the time part. default(Date) equals MinValue,
        /// since both hold DateTime.MinValue.
        /// </summary>
        private static readonly Date minValue = new Date(DateTime.MinValue);
        private static readonly Date maxValue = new Date(DateTime.MaxValue);
        private DateTime dateTime;

        public static Date MinValue
        {
            get { return minValue; }
        }

        public static Date MaxValue
        {
            get { return maxValue; }
        }

        public static Date Today
        {
            get { return new Date(DateTime.Now); }
        }

        /// <summary>
        /// Returns -2 when either argument is not a boxed Date, including null, so Equals(object)
        /// with any other type gives false. Otherwise it returns DateTime.Compare of the two stored
        /// values.
        /// </summary>
        public static int Compare(object left, object right)
        {
            if (!(left is Date) || !(right is Date))
                return -2;

            int result = DateTime.Compare(((Date) left).dateTime, ((Date) right).dateTime);

            return result;
        }

        public static bool operator ==(Date date, Date compareDate)
        {
            bool result = Compare(date, compareDate) == 0;

            return result;
        }

        public static bool operator !=(Date date, Date compareDate)
        {
            return !(date == compareDate);
        }

        public static bool operator <(Date date, Date compareDate)
        {
            return Compare(date, compareDate) == -1;
        }

        public static bool operator >(Date date, Date compareDate)
        {
            bool result = Compare(date, compareDate) == 1;

            return result;
        }

        /// <summary>
        /// Built from &lt; and ==, so when the first test fails, both operands are boxed and
        /// Compare runs twice.
        /// </summary>
        public static bool operator <=(Date date, Date compareDate)
        {
            return date < compareDate || date == compareDate;
        }

        public static bool operator >=(Date date, Date compareDate)
        {
            bool result = date > compareDate || date == compareDate;

            return result;
        }

        /// <summary>
        /// The sum is cut back to its day, since the stored date is always at midnight: adding a
        /// 36-hour span gives the next day, and the extra 12 hours are dropped.
        /// </summary>
        public static Date operator +(Date date, TimeSpan timeSpan)
        {
            return new Date(date.DateTime + timeSpan);
        }

        /// <summary>
        /// Subtracting even one hour gives the previous day, because 23:00 of that day is cut to
        /// midnight.
        /// </summary>
        public static Date operator -(Date date, TimeSpan timeSpan)
        {
            return new Date(date.DateTime - timeSpan);
        }

        /// <summary>
        /// On failure, the ref argument is left untouched and false is returned. On success, the
        /// parsed value loses its time of day.
        /// </summary>
        public static bool TryParse(string str, ref Date date)
        {
            DateTime dateTime;

            bool success = DateTime.TryParse(str, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);

            if (success)
                date = new Date(dateTime);

            return success;
        }

        /// <summary>
        /// Goes through the string constructor, so invalid text throws from DateTime.Parse instead
        /// of returning a flag as TryParse does.
        /// </summary>
        public static Date Parse(string str)
        {
            return new Date(str);
        }

        public Date(DateTime dateTime)
        {
            this.dateTime = dateTime.Date;
        }

        public Date(int year, int month, int day)
        {
            dateTime = new DateTime(year, month, day);
        }

        public Date(string text)
        {
            dateTime = DateTime.Parse(text, DateTimeFormatInfo.CurrentInfo).Date;
        }

        public System.DateTime DateTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime; }
            [System.Diagnostics.DebuggerStepThrough]
            set { dateTime = value.Date; }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public string ToShortString()
        {
            return dateTime.ToShortDateString();
        }

        [System.Diagnostics.DebuggerStepThrough]
        public string ToLongString()
        {
            return dateTime.ToLongDateString();
        }

        public override string ToString()
        {
            return ToShortString();
        }

        public string ToSymbolString()
        {
            return ToString();
        }

        /// <summary>
        /// Steps forward one day at a time while on Saturday or Sunday. A Saturday ends on the
        /// following Monday after two steps, a Sunday after one, and a weekday comes back
        /// unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public Date CheckOrGetNextBusinessday()
        {
            Date result = new Date(dateTime);

            for (; result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday; result = result.AddDays(1)) { }

            return result;
        }

        /// <summary>
        /// Mirrors the forward search: a Sunday steps back to Friday in two steps, and a Saturday
        /// in one.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public Date CheckOrGetPreviousBusinessday()
        {
            Date result = new Date(dateTime);

            for (; result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday; result = result.AddDays(-1)) { }

            return result;
        }

        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        public int CompareTo(Date other)
        {
            return Compare(this, other);
        }

        public override bool Equals(object obj)
        {
            return CompareTo(obj) == 0;
        }

        public bool Equals(Date other)
        {
            return CompareTo(other) == 0;
        }

        public int Day
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime.Day; }
        }

        public DayOfWeek DayOfWeek
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime.DayOfWeek; }
        }

        public int DayOfYear
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime.DayOfYear; }
        }

        public int Month
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime.Month; }
        }

        public int Year
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime.Year; }
        }

        public Date AddDays(int days)
        {
            return new Date(dateTime.AddDays(days));
        }

        public Date AddMonths(int months)
        {
            return new Date(dateTime.AddMonths(months));
        }

        public Date AddYears(int years)
        {
            return new Date(dateTime.AddYears(years));
        }

        /// <summary>
        /// The argument is a composite format string with the date as argument 0, so it needs a
        /// placeholder. When Strings.IsInvisible returns true for it, the short-date placeholder
        /// {0:d} is used instead.
        /// </summary>
        public string Format(string format)
        {
            if (Strings.IsInvisible(format))
                format = "{0:d}";

            return string.Format(CultureInfo.CurrentCulture, format, dateTime);
        }

        /// <summary>
        /// Evaluated at midnight of the stored day, so a daylight-saving change later that same day
        /// is not reflected.
        /// </summary>
        public bool IsDaylightSavingTime()
        {
            return dateTime.IsDaylightSavingTime();
        }

        /// <summary>
        /// Inclusive at both ends. When from is after to, no date passes both tests.
        /// </summary>
        public bool IsInRange(Date from, Date to)
        {
            return this >= from && this <= to;
        }

        /// <summary>
        /// Hashes the same stored value that Compare uses, so dates that compare equal also hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return dateTime.GetHashCode();
        }
    }
}
