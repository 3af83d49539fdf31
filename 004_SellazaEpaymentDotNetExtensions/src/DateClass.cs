/*
 * Provides a mutable reference-type calendar date that keeps its DateTime at midnight through its
 * constructors, setter and arithmetic. It also stamps each constructed object with a sequence
 * number from a shared static counter. The static Compare orders null before any instance and
 * underlies the operators, CompareTo and Equals. The hash code comes from the same stored value.
 * MinValue and MaxValue are shared instances built when the type initializes.
 */
using System;
using System.Globalization;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public class DateClass : IComparable, IComparable<DateClass>, IEquatable<DateClass>, INumbered
    {
        /// <summary>
        /// Static initializers run in text order before any other instance is created. MinValue
        /// therefore takes instance number 0 and MaxValue takes 1, and the first instance a caller
        /// creates gets 2. Each read returns the same shared object, so setting DateTime on either
        /// one changes it for every caller.
        /// </summary>
        private static readonly DateClass minValue = new DateClass(DateTime.MinValue);
        private static readonly DateClass maxValue = new DateClass(DateTime.MaxValue);

        private static int instanceCounter;
        /// <summary>
        /// Runs for every constructor, including those behind Today, Copy, the operators and the
        /// Add methods, so each new object takes the next counter value.
        /// </summary>
        private int instanceNumber = instanceCounter++;
        private DateTime dateTime;

        public static DateClass MinValue
        {
            get { return minValue; }
        }

        public static DateClass MaxValue
        {
            get { return maxValue; }
        }

        public static DateClass Today
        {
            get { return new DateClass(DateTime.Now); }
        }

        /// <summary>
        /// Nulls are handled first: two nulls compare as 0, a null left as -1 and a null right as
        /// 1. As a result, null sorts before any date and == between two nulls is true. A non-null
        /// argument of another type yields -2.
        /// </summary>
        public static int Compare(object left, object right)
        {
            if (left == null || right == null)
                return left == null ? (right == null ? 0 : -1) : 1;

            if (!(left is DateClass) || !(right is DateClass))
                return -2;

            int result = DateTime.Compare(((DateClass)left).dateTime, ((DateClass)right).dateTime);

            return result;
        }

        public static bool operator ==(DateClass DateClass, DateClass compareDate)
        {
            bool result = Compare(DateClass, compareDate) == 0;

            return result;
        }

        public static bool operator !=(DateClass DateClass, DateClass compareDate)
        {
            return !(DateClass == compareDate);
        }

        public static bool operator <(DateClass DateClass, DateClass compareDate)
        {
            return Compare(DateClass, compareDate) == -1;
        }

        public static bool operator >(DateClass DateClass, DateClass compareDate)
        {
            bool result = Compare(DateClass, compareDate) == 1;

            return result;
        }

        /// <summary>
        /// With a null left operand, this is true for any right operand, because Compare returns -1
        /// or 0.
        /// </summary>
        public static bool operator <=(DateClass DateClass, DateClass compareDate)
        {
            return DateClass < compareDate || DateClass == compareDate;
        }

        public static bool operator >=(DateClass DateClass, DateClass compareDate)
        {
            bool result = DateClass > compareDate || DateClass == compareDate;

            return result;
        }

        /// <summary>
        /// Reads the left operand's DateTime, so a null left operand throws. The result is a new
        /// object cut to its day, with its own instance number.
        /// </summary>
        public static DateClass operator +(DateClass DateClass, TimeSpan timeSpan)
        {
            return new DateClass(DateClass.DateTime + timeSpan);
        }

        public static DateClass operator -(DateClass DateClass, TimeSpan timeSpan)
        {
            return new DateClass(DateClass.DateTime - timeSpan);
        }

        /// <summary>
        /// The ref argument is replaced by a new object only on success. The object it held before
        /// is never modified.
        /// </summary>
        public static bool TryParse(string str, ref DateClass DateClass)
        {
            DateTime dateTime;

            bool success = System.DateTime.TryParse(str, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);

            if (success)
                DateClass = new DateClass(dateTime);

            return success;
        }

        public static DateClass Parse(string str)
        {
            return new DateClass(str);
        }

        public DateClass(DateTime dateTime)
        {
            this.dateTime = dateTime.Date;
        }

        public DateClass(int year, int month, int day)
        {
            dateTime = new DateTime(year, month, day);
        }

        public DateClass(string text)
        {
            dateTime = System.DateTime.Parse(text, DateTimeFormatInfo.CurrentInfo).Date;
        }

        public System.DateTime DateTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return dateTime; }
            // Mutates this object in place. Equality and the hash code come from this value, so an
            // object changed while it is a key in a hash-based collection stays stored under its
            // old hash.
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
        /// Builds a fresh object even when the date is already a weekday, then steps forward past
        /// Saturday and Sunday, so a Saturday ends on the following Monday. Each step allocates
        /// another object and uses up another instance number.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public DateClass CheckOrGetNextBusinessday()
        {
            DateClass result = new DateClass(dateTime);

            for (; result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday; result = result.AddDays(1)) { }

            return result;
        }

        /// <summary>
        /// Steps backward instead, so a Sunday ends on the preceding Friday.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public DateClass CheckOrGetPreviousBusinessday()
        {
            DateClass result = new DateClass(dateTime);

            for (; result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday; result = result.AddDays(-1)) { }

            return result;
        }

        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        public int CompareTo(DateClass other)
        {
            return Compare(this, other);
        }

        /// <summary>
        /// A null or non-DateClass argument gets 1 or -2 from Compare, never 0, so such an argument
        /// never equals this object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return CompareTo(obj) == 0;
        }

        public bool Equals(DateClass other)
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

        public DateClass AddDays(int days)
        {
            return new DateClass(dateTime.AddDays(days));
        }

        public DateClass AddMonths(int months)
        {
            return new DateClass(dateTime.AddMonths(months));
        }

        public DateClass AddYears(int years)
        {
            return new DateClass(dateTime.AddYears(years));
        }

        /// <summary>
        /// The argument is a composite format string with the date as argument 0. When
        /// Strings.IsInvisible returns true for it, the short-date placeholder {0:d} is used.
        /// </summary>
        public string Format(string format)
        {
            if (Strings.IsInvisible(format))
                format = "{0:d}";

            return string.Format(CultureInfo.CurrentCulture, format, dateTime);
        }

        public bool IsDaylightSavingTime()
        {
            return dateTime.IsDaylightSavingTime();
        }

        /// <summary>
        /// Inclusive at both ends and evaluated through the null-aware operators.
        /// </summary>
        public bool IsInRange(DateClass from, DateClass to)
        {
            return this >= from && this <= to;
        }

        public override int GetHashCode()
        {
            return dateTime.GetHashCode();
        }

        /// <summary>
        /// Returns a separate object with the same day and its own instance number, so later
        /// changes to one do not affect the other.
        /// </summary>
        public DateClass Copy()
        {
            return new DateClass(dateTime);
        }

        /// <summary>
        /// Gives this same object the next number from the shared counter, so its InstanceNumber
        /// changes while its date stays the same. Nothing is returned.
        /// </summary>
        public void MemberwiseClone()
        {
            base.MemberwiseClone();

            instanceNumber = instanceCounter++;
        }

        /// <summary>
        /// Exposes the number stamped at construction or by the last MemberwiseClone call.
        /// </summary>
        public int InstanceNumber
        {
            get { return instanceNumber; }
        }
    }
}
