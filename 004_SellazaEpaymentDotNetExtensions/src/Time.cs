/*
 * Represents a time of day as a value type. It stores a DateTime that AdaptedDate pins to 1
 * January 2000, so only hour, minute, second and millisecond affect comparison, equality and
 * hashing. Arithmetic rebuilds the value the same way, so results wrap around midnight. Text is
 * tried first with TryParseSpecial, which accepts compact forms such as 1430 or 14:30.5, and then
 * with DateTime.TryParse under the current culture. Comparisons go through Compare on boxed
 * objects, and the operators test its result for exact values.
 */
using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public struct Time : IComparable, IComparable<Time>, IEquatable<Time>
    {
        /// <summary>
        /// Built through AdaptedDate, so MinValue is 00:00:00.000 and MaxValue is 23:59:59.999 on
        /// the fixed date.
        /// </summary>
        static readonly Time minValue = new Time(DateTime.MinValue);
        static readonly Time maxValue = new Time(DateTime.MaxValue);

        /// <summary>
        /// Every constructor and the setter normalize this to 2000-01-01. Only default(Time) holds
        /// DateTime.MinValue instead, which compares below new Time(0).
        /// </summary>
        private DateTime dateTime;

        public static Time MinValue
        {
            get
            {
                return Time.minValue;
            }
        }

        public static Time MaxValue
        {
            get
            {
                return Time.maxValue;
            }
        }

        public static Time Now
        {
            get
            {
                return new Time(DateTime.Now);
            }
        }

        /// <summary>
        /// Returns DateTime.Compare's result for two Time values, and -2 when either argument is
        /// null or not a Time. Since the operators test for exact values, -2 counts as neither
        /// equal, less nor greater.
        /// </summary>
        public static int Compare(object left, object right)
        {
            if ((!(left is Time)) || (!(right is Time)))
            {
                return -2;
            }
            else
            {
                int result = DateTime.Compare(((Time)left).dateTime, ((Time)right).dateTime);

                return result;
            }
        }

        public static bool operator ==(Time time, Time compareTime)
        {
            bool result = (Compare(time, compareTime) == 0);
 
            return result;
        }

        public static bool operator !=(Time time, Time compareTime)
        {
            return !(time == compareTime);
        }

        public static bool operator <(Time time, Time compareTime)
        {
            return Compare(time, compareTime) == -1;
        }

        public static bool operator >(Time time, Time compareTime)
        {
            bool result = (Compare(time, compareTime) == 1);
            return result;
        }

        public static bool operator <=(Time time, Time compareTime)
        {
            return (time < compareTime) || (time == compareTime);
        }

        public static bool operator >=(Time time, Time compareTime)
        {
            bool result = (time > compareTime) || (time == compareTime);
            return result;
        }

        /// <summary>
        /// Adding crosses midnight by wrapping. For example, 23:30 plus one hour gives 2000-01-02
        /// 00:30, which AdaptedDate folds back to 00:30; subtraction wraps to the evening the same
        /// way.
        /// </summary>
        public static Time operator +(Time time, TimeSpan timeSpan)
        {
            return new Time(time.DateTime + timeSpan);
        }

        public static Time operator -(Time time, TimeSpan timeSpan)
        {
            return new Time(time.DateTime - timeSpan);
        }

        /// <summary>
        /// On failure, time is default(Time), whose DateTime is DateTime.MinValue rather than
        /// midnight on the fixed date.
        /// </summary>
        public static bool TryParse(string text, out Time time)
        {
            DateTime dt;
            if (TryParse(text, out dt))
            {
                time = new Time(dt);
                return true;
            }

            time = default(Time);
            return false;
        }

        /// <summary>
        /// Throws InvalidArgumentException from the string constructor when the text cannot be
        /// read.
        /// </summary>
        public static Time Parse(string str)
        {
            return new Time(str);
        }

        /// <summary>
        /// The compact forms are tried first, with DateTime.TryParse under the current culture as
        /// the fallback. A null text skips straight to the fallback, which returns false for it.
        /// </summary>
        private static bool TryParse(string text, out DateTime dateTime)
        {
            bool success = (text != null && TryParseSpecial(text, out dateTime))
                || DateTime.TryParse(text, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);
            return success;
        }

        /// <summary>
        /// Maps any text that UInts.TryParse rejects to -1, which the range checks in
        /// TryParseSpecial then reject.
        /// </summary>
        private static int TryParseNumber(string text)
        {
            uint number = 0;
            if (UInts.TryParse(text, ref number))
                return (int)number;
            else
                return -1;
        }

        /// <summary>
        /// Reads H, HH, HMM, HHMM, HMMSS or HHMMSS, or up to three colon-separated numbers,
        /// optionally followed by one '.' and a fraction that is padded on the right to
        /// milliseconds. For example, "1430" gives 14:30:00, "143015" gives 14:30:15, "9:05" gives
        /// 09:05:00, and "1.5" pads 5 to 500 and gives 01:00:00.500. It returns false when a
        /// fraction has more than three digits, a colon-free text is longer than six characters,
        /// there are more than three colon parts, or any field is out of range.
        /// </summary>
        private static bool TryParseSpecial(string text, out DateTime dateTime)
        {
            int hour = -1;
            int minute = -1;
            int second = -1;
            int millisecond = -1;

            string[] dotParts = text.Split('.');
            if (dotParts.Length == 2)
            {
                dotParts[1] = dotParts[1].PadRight(3, '0');
                millisecond = TryParseNumber(dotParts[1]);
                text = dotParts[0];
            }
            else
            {
                millisecond = 0;
            }

            string[] parts = text.Split(':');
            bool validPartCount = parts.Length <= 3;
            if (parts.Length == 1)
            {
                if (text.Length <= 2)
                {
                    hour = TryParseNumber(text);
                    minute = 0;
                    second = 0;
                }
                else if (text.Length <= 4)
                {
                    minute = TryParseNumber(text.Right(2));
                    hour = TryParseNumber(text.Left(text.Length - 2));
                    second = 0;
                }
                else if (text.Length <= 6)
                {
                    second = TryParseNumber(text.Right(2));
                    minute = TryParseNumber(text.Mid(text.Length - 4, 2));
                    hour = TryParseNumber(text.Left(text.Length - 4));
                }
            }
            else
            {
                if (parts.Length >= 1)
                    hour = TryParseNumber(parts[0]);

                if (parts.Length >= 2)
                    minute = TryParseNumber(parts[1]);

                if (parts.Length >= 3)
                    second = TryParseNumber(parts[2]);
                else
                    second = 0;
            }

            if (validPartCount &&
                hour.IsInRange(0, 23) &&
                minute.IsInRange(0, 59) &&
                second.IsInRange(0, 59) &&
                millisecond.IsInRange(0, 999))
            {
                dateTime = new DateTime(2000, 1, 1, hour, minute, second, millisecond);
                return true;
            }
            else
            {
                dateTime = DateTime.MinValue;
                return false;
            }
        }

        /// <summary>
        /// Keeps hour through millisecond and drops the date, the kind and any ticks below a
        /// millisecond, so values differing only in those parts become equal.
        /// </summary>
        private static DateTime AdaptedDate(DateTime adaptDateTime)
        {
            return new DateTime(2000, 1, 1,
                adaptDateTime.Hour, adaptDateTime.Minute, adaptDateTime.Second, adaptDateTime.Millisecond,
                DateTimeKind.Unspecified);
        }

        public Time(DateTime dateTime)
        {
            this.dateTime = AdaptedDate(dateTime);
        }

        /// <summary>
        /// Out-of-range parts throw ArgumentOutOfRangeException from the DateTime constructor
        /// instead of wrapping.
        /// </summary>
        public Time(int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
            : this(new DateTime(2000, 1, 1, hour, minute, second, millisecond))
        {
        }

        public Time(string text)
        {
            if (!TryParse(text, out this.dateTime))
                throw new Exceptions.InvalidArgumentException("text", text);
            this.dateTime = AdaptedDate(this.dateTime);
        }

        public DateTime DateTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime; }

            [System.Diagnostics.DebuggerStepThrough]
            set { this.dateTime = AdaptedDate(value); }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public string ToShortString()
        {
            return this.dateTime.ToShortTimeString();
        }

        [System.Diagnostics.DebuggerStepThrough]
        public string ToLongString()
        {
            return this.dateTime.ToLongTimeString();
        }

        public string ToFullString()
        {
            return this.dateTime.ToLongTimeString() + this.dateTime.ToString(".fff");
        }

        /// <summary>
        /// Seconds are shown only when they are non-zero, and milliseconds never are; ToFullString
        /// appends them as .fff after the long form.
        /// </summary>
        public override string ToString()
        {
            if (this.Second == 0) 
                return this.ToShortString();

            return this.ToLongString();
        }

        public string ToSymbolString()
        {
            return this.ToString();
        }

        /// <summary>
        /// Null sorts before every Time, and a non-Time argument throws, whereas Equals(object)
        /// just returns false for it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            if (!(obj is Time))
                throw new ArgumentException("Object must be of type Time.", "obj");
            return Time.Compare(this, obj);
        }

        public int CompareTo(Time other)
        {
            return Time.Compare(this, other);
        }

        public override bool Equals(object obj)
        {
            return Time.Compare(this, obj) == 0;
        }

        public bool Equals(Time other)
        {
            return this.CompareTo(other) == 0;
        }

        public int Hour
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime.Hour; }
        }

        public int Minute
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime.Minute; }
        }

        public int Second
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime.Second; }
        }

        public int Millisecond
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime.Millisecond; }
        }

        public Time AddHours(int hours)
        {
            return new Time(this.dateTime.AddHours(hours));
        }

        public Time AddMinutes(int minutes)
        {
            return new Time(this.dateTime.AddMinutes(minutes));
        }

        public Time AddSeconds(int seconds)
        {
            return new Time(this.dateTime.AddSeconds(seconds));
        }

        public Time AddMilliseconds(int milliseconds)
        {
            return new Time(this.dateTime.AddMilliseconds(milliseconds));
        }

        /// <summary>
        /// format is a composite format string whose {0} is the stored DateTime, such as
        /// "{0:HH:mm}". When Strings.IsInvisible(format) holds, "{0:t}" is used instead.
        /// </summary>
        public string Format(string format)
        {
            if (Strings.IsInvisible(format))
                format = "{0:t}";

            return String.Format(CultureInfo.CurrentCulture, format, new object[] { this.dateTime });
        }

        /// <summary>
        /// Inclusive at both ends, with no wrapping across midnight: when from is later than to, as
        /// with 22:00 to 02:00, nothing is in range.
        /// </summary>
        public bool IsInRange(Time from, Time to)
        {
            return (this >= from) && (this <= to);
        }

        /// <summary>
        /// Hashes the normalized DateTime, which is also the only thing equality compares.
        /// </summary>
        public override int GetHashCode()
        {
            return this.dateTime.GetHashCode();
        }
    }
}
