/*
 * A mutable class that holds a time of day whose DateTime is always pinned to 1 Jan 2000. It
 * parses compact forms first, then current-culture text, and its arithmetic wraps past midnight.
 * Comparison and all operators go through Compare, which also handles null references. Each
 * instance draws a number from a shared counter for INumbered. Equality, ordering and hashing
 * ignore that number, so two instances holding the same time are equal but numbered differently.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using Sellaza.Epayment.DotNetExtensions.Exceptions;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

namespace Sellaza.Epayment.DotNetExtensions
{
    #pragma warning disable CA1067 // Implement IEquatable when overriding Equals
    public class TimeClass : IComparable, IComparable<TimeClass> , IEquatable<TimeClass> , INumbered {
        /// <summary>
        /// Both are built during type initialization, before any other instance, so they take
        /// instance numbers 0 and 1 and hold 00:00:00.000 and 23:59:59.999.
        /// </summary>
        private static readonly TimeClass minValue = new TimeClass(DateTime.MinValue);
        private static readonly TimeClass maxValue = new TimeClass(DateTime.MaxValue);

        /// <summary>
        /// Shared by all threads. Interlocked keeps each increment atomic, and subtracting 1 makes
        /// numbering start at 0.
        /// </summary>
        private static int instanceCounter;

        private int instanceNumber = Interlocked.Increment(ref instanceCounter) - 1;  // Instance Number. Instance Numbers are unique.

        private DateTime dateTime;

        public static TimeClass MinValue => minValue;
        public static TimeClass MaxValue => maxValue;

        public static TimeClass Now => new TimeClass(DateTime.Now);

        // COMPARE
        public static int Compare(object left, object right) {
            // The same reference, two nulls included, is equal. A null on one side yields -2.
            if (ReferenceEquals(left, right))
                return 0;
            // A non-TimeClass argument gives -2, so against null every operator below is false
            // except !=.
            if (!(left is TimeClass) || !(right is TimeClass))
                return -2;
            return DateTime.Compare(((TimeClass)left).dateTime, ((TimeClass)right).dateTime);
        }

        public static bool operator ==(TimeClass time, TimeClass compareTime) {
            return Compare(time, compareTime) == 0;
        }

        public static bool operator !=(TimeClass time, TimeClass compareTime) {
            return !(time == compareTime);
        }

        public static bool operator <(TimeClass time, TimeClass compareTime) {
            return Compare(time, compareTime) == -1;
        }

        public static bool operator >(TimeClass time, TimeClass compareTime) {
            return Compare(time, compareTime) == 1;
        }

        public static bool operator <=(TimeClass time, TimeClass compareTime) {
            return time < compareTime || time == compareTime;
        }

        public static bool operator >=(TimeClass time, TimeClass compareTime) {
            return time > compareTime || time == compareTime;
        }

        public static TimeClass operator +(TimeClass time, TimeSpan timeSpan) {
            // A null time throws NullReferenceException when its DateTime is read. The result is a
            // new instance, pinned and wrapped past midnight by the constructor.
            return new TimeClass(time.DateTime + timeSpan);
        }

        public static TimeClass operator -(TimeClass time, TimeSpan timeSpan) {
            return new TimeClass(time.DateTime - timeSpan);
        }

        public static bool TryParse(string text, out TimeClass time) {
            if (TryParse(text, out DateTime dateTime)) {
                time = new TimeClass(dateTime);
                return true;
            }
            // Unlike with a struct, new() here runs the optional-parameter constructor, so the
            // failure value is a new midnight instance with its own number.
            time = new TimeClass();
            return false;
        }

        public static TimeClass Parse(string str) {
            return new TimeClass(str);
        }

        /// <summary>
        /// The compact forms first, then current-culture parsing.
        /// </summary>
        private static bool TryParse(string text, out DateTime dateTime) {
            // The null check keeps Split away from null text; the culture parse then fails on
            // null. A failed compact read leaves MinValue, which the culture parse replaces.
            var success = (text != null && TryParseSpecial(text, out dateTime))
                || DateTime.TryParse(text, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);
            return success;
        }

        /// <summary>
        /// Unparsable text yields -1, outside every range checked in TryParseSpecial. Values above
        /// Int32.MaxValue turn negative in the cast.
        /// </summary>
        private static int TryParseNumber(string text) {
            var value = 0U;
            if (UInts.TryParse(text, ref value))
                return (int)value;
            return -1;
        }

        private static bool TryParseSpecial(string text, out DateTime dateTime) {
            int hour = -1, minute = -1, second = -1;
            int millisecond;

            // A single dot marks a fraction padded to milliseconds, so "7:30.5" gives 500 ms.
            // Other dot counts leave milliseconds at 0 and the text unsplit.
            var str = text.Split('.');
            if (str.Length == 2) {
                str[1] = str[1].PadRight(3, '0');
                millisecond = TryParseNumber(str[1]);
                text = str[0];
            }
            else
                millisecond = 0;

            bool success;
            str = text.Split(':');
            // Without colons, the length decides: "9" is 09:00, "930" is 09:30, "2359" is 23:59,
            // and five or six digits add seconds at the end. Seven or more characters keep every
            // part at -1 and fail.
            switch (str.Length) {
                case 1:
                    if (text.Length <= 2) {
                        hour = TryParseNumber(text);
                        minute = 0;
                        second = 0;
                    }
                    else if (text.Length <= 4) {
                        minute = TryParseNumber(Strings.Right(text, 2));
                        hour = TryParseNumber(Strings.Left(text, text.Length - 2));
                        second = 0;
                    }
                    else if (text.Length <= 6) {
                        second = TryParseNumber(Strings.Right(text, 2));
                        minute = TryParseNumber(Strings.Mid(text, text.Length - 4, 2));
                        hour = TryParseNumber(Strings.Left(text, text.Length - 4));
                    }
                    success = true;
                    break;
                // Colon forms are h:m or h:m:s, and seconds default to 0.
                default:
                    if (str.Length >= 1)
                        hour = TryParseNumber(str[0]);
                    if (str.Length >= 2)
                        minute = TryParseNumber(str[1]);
                    if (str.Length >= 3)
                        second = TryParseNumber(str[2]);
                    else
                        second = 0;
                    // More than three colon parts fail.
                    success = str.Length <= 3;
                    break;
            }

            // Each part must fit its clock range; only then is the time built on the fixed date.
            if (success
                && hour.IsInRange(0, 23)
                && minute.IsInRange(0, 59)
                && second.IsInRange(0, 59)
                && millisecond.IsInRange(0, 999)
            ) {
                dateTime = new DateTime(2000, 1, 1, hour, minute, second, millisecond);
                return true;
            }
            dateTime = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// Drops the date and any ticks below a millisecond.
        /// </summary>
        private static DateTime AdaptedDate(DateTime adaptDateTime) {
            return new DateTime(2000, 1, 1, adaptDateTime.Hour, adaptDateTime.Minute, adaptDateTime.Second, adaptDateTime.Millisecond);
        }


        #region Constructor and destructor

        public TimeClass(DateTime dateTime) {
            this.dateTime = AdaptedDate(dateTime);
        }

        /// <summary>
        /// Arguments outside clock ranges make the DateTime constructor throw
        /// ArgumentOutOfRangeException; with no arguments the value is midnight.
        /// </summary>
        public TimeClass(int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
            : this(new DateTime(2000, 1, 1, hour, minute, second, millisecond))
        {
        }

        public TimeClass(string text) {
            // Failure throws InvalidArgumentException. A culture parse may carry today's date, so
            // the result is pinned again.
            if (!TryParse(text, out dateTime))
                throw new InvalidArgumentException(nameof(text), text);
            dateTime = AdaptedDate(dateTime);
        }

        #endregion

        #region Public properties

        public DateTime DateTime {
            [DebuggerStepThrough]
            get {
                return dateTime;
            }
            [DebuggerStepThrough]
            set {
                // The setter changes this object in place, which also changes its hash code.
                dateTime = AdaptedDate(value);
            }
        }

        #endregion
        #region Public methods

        [DebuggerStepThrough]
        public string ToShortString() {
            return dateTime.ToString("t");
        }

        [DebuggerStepThrough]
        public string ToLongString() {
            return dateTime.ToString("T");
        }

        public string ToFullString() {
            return dateTime.ToString("T") + dateTime.ToString(".fff");
        }

        public override string ToString() {
            // Zero seconds choose the short pattern, which hides milliseconds even when they are
            // set.
            if (Second == 0)
                return ToShortString();
            else
                return ToLongString();
        }

        public string ToSymbolString() {
            return ToString();
        }

        public int CompareTo(object obj) {
            // Null sorts first. A non-TimeClass throws here but only makes Equals(object) return
            // false.
            if (obj == null)
                return 1;
            if (!(obj is TimeClass))
                throw new ArgumentException("Object must be of type TimeClass.", "obj");
            return Compare(this, obj);
        }

        public int CompareTo(TimeClass other) {
            // Goes through the object overload, so a null other gives 1 and Equals(null) is false.
            return CompareTo((object)other);
        }

        public override bool Equals(object obj) {
            return Compare(this, obj) == 0;
        }

        public bool Equals(TimeClass other) {
            return CompareTo(other) == 0;
        }

        public int Hour {
            [DebuggerStepThrough]
            get {
                return dateTime.Hour;
            }
        }

        public int Minute {
            [DebuggerStepThrough]
            get {
                return dateTime.Minute;
            }
        }

        public int Second {
            [DebuggerStepThrough]
            get {
                return dateTime.Second;
            }
        }

        public int Millisecond {
            [DebuggerStepThrough]
            get {
                return dateTime.Millisecond;
            }
        }


        public TimeClass AddHours(int hours) {
            return new TimeClass(dateTime.AddHours(hours));
        }

        public TimeClass AddMinutes(int minutes) {
            return new TimeClass(dateTime.AddMinutes(minutes));
        }

        public TimeClass AddSeconds(int seconds) {
            return new TimeClass(dateTime.AddSeconds(seconds));
        }

        public TimeClass AddMilliseconds(int milliseconds) {
            return new TimeClass(dateTime.AddMilliseconds(milliseconds));
        }

        public string Format(string format) {
            // Expects a composite format such as "{0:HH:mm:ss}"; blank input falls back to the
            // culture's short time.
            if (Strings.IsInvisible(format))
                format = "{0:t}";
            return string.Format(CultureInfo.CurrentCulture, format, dateTime);
        }

        public bool IsInRange(TimeClass from, TimeClass to) {
            // Inclusive on both ends and without midnight wrap; a null bound makes the result
            // false.
            return (this >= from && this <= to);
        }

        public override int GetHashCode() {
            return dateTime.GetHashCode();
        }

        public TimeClass Copy() {
            // A new instance with the same time and the next instance number.
            return new TimeClass(dateTime);
        }

        public new void MemberwiseClone() {
            base.MemberwiseClone();
            // After the base call, this instance itself takes the next number from the shared
            // counter.
            instanceNumber = Interlocked.Increment(ref instanceCounter) - 1;
        }

        #endregion

        #region INumbered implementation

        /// <summary>
        /// The number set at construction, or last assigned by MemberwiseClone.
        /// </summary>
        public int InstanceNumber => instanceNumber;

        #endregion
    }
    #pragma warning restore CA1067 // Implement IEquatable when overriding Equals
}
