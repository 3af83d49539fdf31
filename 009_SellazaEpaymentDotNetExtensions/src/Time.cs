/*
 * A time-of-day value type that stores a DateTime whose date part is always forced to 1 Jan 2000.
 * Because of that, only hour, minute, second and millisecond take part in comparison, equality,
 * hashing and arithmetic. Every constructor, the DateTime setter and the add methods go through
 * AdaptedDate, which also makes arithmetic wrap past midnight. Text is read by the compact forms
 * in TryParseSpecial first and falls back to current-culture DateTime parsing. Parse and the
 * string constructor throw wherever TryParse would return false.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using Sellaza.Epayment.DotNetExtensions.Exceptions;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

namespace Sellaza.Epayment.DotNetExtensions
{
    public struct Time : IComparable, IComparable<Time>, IEquatable<Time> {
        /// <summary>
        /// DateTime.MinValue and MaxValue are cut down to their time of day, giving 00:00:00.000
        /// and 23:59:59.999 on the fixed date.
        /// </summary>
        private static readonly Time minValue = new Time(DateTime.MinValue);
        private static readonly Time maxValue = new Time(DateTime.MaxValue);

        private DateTime dateTime;

        public static Time MinValue => minValue;
        public static Time MaxValue => maxValue;

        /// <summary>
        /// The current local time of day; today's date is dropped.
        /// </summary>
        public static Time Now => new Time(DateTime.Now);

        // COMPARE
        public static int Compare(object left, object right) {
            // Any argument that is not a Time, null included, gives -2. The operators always pass
            // Times, so only Equals(object) meets this value, and it reads it as not equal.
            if (!(left is Time) || !(right is Time))
                return -2;
            return DateTime.Compare(((Time)left).dateTime, ((Time)right).dateTime);
        }

        public static bool operator ==(Time time, Time compareTime) {
            return Compare(time, compareTime) == 0;
        }

        public static bool operator !=(Time time, Time compareTime) {
            return !(time == compareTime);
        }

        public static bool operator <(Time time, Time compareTime) {
            return Compare(time, compareTime) == -1;
        }

        public static bool operator >(Time time, Time compareTime) {
            return Compare(time, compareTime) == 1;
        }

        public static bool operator <=(Time time, Time compareTime) {
            return time < compareTime || time == compareTime;
        }

        public static bool operator >=(Time time, Time compareTime) {
            return time > compareTime || time == compareTime;
        }

        public static Time operator +(Time time, TimeSpan timeSpan) {
            // The sum is pinned to the fixed date again, so it wraps past midnight: 23:00 plus 2
            // hours lands on 2 Jan 01:00 and is kept as 01:00.
            return new Time(time.DateTime + timeSpan);
        }

        public static Time operator -(Time time, TimeSpan timeSpan) {
            // Subtraction wraps the other way: 00:30 minus 1 hour is 31 Dec 1999 23:30, kept as
            // 23:30.
            return new Time(time.DateTime - timeSpan);
        }

        public static bool TryParse(string text, out Time time) {
            if (TryParse(text, out DateTime dateTime)) {
                time = new Time(dateTime);
                return true;
            }
            // A struct's new() zero-fills and does not call the optional-parameter
            // constructor, so the failure value is MinValue, pinned to 1 Jan 2000.
            time = MinValue;
            return false;
        }

        public static Time Parse(string str) {
            // Throws InvalidArgumentException through the string constructor when the text cannot
            // be read.
            return new Time(str);
        }

        /// <summary>
        /// The compact forms below are tried first. Current-culture DateTime parsing is tried only
        /// if they fail, so "7.5" is not read as a date.
        /// </summary>
        private static bool TryParse(string text, out DateTime dateTime) {
            // The null check keeps Split from running on null; DateTime.TryParse then gets null
            // and returns false. When the compact forms fail, the culture parse overwrites the
            // MinValue they left behind.
            var success = (text != null && TryParseSpecial(text, out dateTime))
                || DateTime.TryParse(text, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);
            return success;
        }

        private static int TryParseNumber(string text) {
            // Text that UInts.TryParse rejects becomes -1, which lies outside the ranges checked
            // in TryParseSpecial. Values above Int32.MaxValue turn negative in the cast.
            var value = 0U;
            if (UInts.TryParse(text, ref value))
                return (int)value;
            return -1;
        }

        private static bool TryParseSpecial(string text, out DateTime dateTime) {
            int hour = -1, minute = -1, second = -1;
            int millisecond;

            // Exactly one dot splits off a fraction, right-padded to three digits: ".5" is 500 ms
            // and ".05" is 50 ms, while ".1234" becomes 1234 and fails the range check. With no
            // dot or more than one, milliseconds are 0 and the text stays whole.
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
            // Without a colon, the digit count picks the layout. Up to two digits are the hour
            // ("7" is 07:00), three or four end in minutes ("730" is 07:30, "1945" is 19:45), and
            // five or six end in seconds. Empty text gives an hour of -1, and longer text leaves
            // every part at -1.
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
                // With colons, "7:30" and "7:30:15" are read part by part; missing seconds default
                // to 0 and four or more parts fail.
                default:
                    if (str.Length >= 1)
                        hour = TryParseNumber(str[0]);
                    if (str.Length >= 2)
                        minute = TryParseNumber(str[1]);
                    if (str.Length >= 3)
                        second = TryParseNumber(str[2]);
                    else
                        second = 0;
                    success = str.Length <= 3;
                    break;
            }

            // Every part must fit its clock range before a DateTime is built on the fixed date.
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
        /// Keeps only the clock fields on 1 Jan 2000. Ticks below a millisecond are dropped, so two
        /// DateTimes that differ only there give equal Times.
        /// </summary>
        private static DateTime AdaptedDate(DateTime adaptDateTime) {
            return new DateTime(2000, 1, 1, adaptDateTime.Hour, adaptDateTime.Minute, adaptDateTime.Second, adaptDateTime.Millisecond);
        }

        #region Constructor and destructor

        public Time(DateTime dateTime) {
            this.dateTime = AdaptedDate(dateTime);
        }

        /// <summary>
        /// Arguments outside clock ranges, such as hour 24, make the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Time(int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
            : this(new DateTime(2000, 1, 1, hour, minute, second, millisecond)) {
        }

        /// <summary>
        /// A culture parse such as "3:45 PM" carries today's date, which AdaptedDate strips before
        /// the value is kept.
        /// </summary>
        public Time(string text) {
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
                // Assigned values are pinned again, so the date part of value is lost.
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
            // Appends a literal dot and three millisecond digits to the long time pattern.
            return dateTime.ToString("T") + dateTime.ToString(".fff");
        }

        public override string ToString() {
            // Zero seconds choose the short pattern, which shows neither seconds nor milliseconds,
            // so 08:15:00.250 prints the same as 08:15.
            if (Second == 0)
                return ToShortString();
            else
                return ToLongString();
        }

        public string ToSymbolString() {
            return ToString();
        }

        public int CompareTo(object obj) {
            // Null sorts before any Time. Another type throws here, while Equals(object) just
            // returns false for it.
            if (obj == null)
                return 1;
            if (!(obj is Time))
                throw new ArgumentException("Object must be of type Time.", "obj");
            return Compare(this, obj);
        }

        public int CompareTo(Time other) {
            return Compare(this, other);
        }

        public override bool Equals(object obj) {
            return Compare(this, obj) == 0;
        }

        public bool Equals(Time other) {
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

        public Time AddHours(int hours) {
            return new Time(dateTime.AddHours(hours));
        }

        public Time AddMinutes(int minutes) {
            return new Time(dateTime.AddMinutes(minutes));
        }

        public Time AddSeconds(int seconds) {
            return new Time(dateTime.AddSeconds(seconds));
        }

        public Time AddMilliseconds(int milliseconds) {
            return new Time(dateTime.AddMilliseconds(milliseconds));
        }

        public string Format(string format) {
            // format is a composite string with a {0} placeholder, not a bare pattern: "{0:HH:mm}"
            // works, while "HH:mm" would be printed as written. Blank input falls back to the
            // culture's short time.
            if (Strings.IsInvisible(format))
                format = "{0:t}";
            return string.Format(CultureInfo.CurrentCulture, format, dateTime);
        }

        public bool IsInRange(Time from, Time to) {
            // Both ends count and there is no wrap at midnight, so a range from 23:00 to 01:00
            // matches nothing.
            return (this >= from && this <= to);
        }

        public override int GetHashCode() {
            // Hashes the same pinned DateTime that equality compares, so equal Times hash alike.
            return dateTime.GetHashCode();
        }

        #endregion
    }
}
