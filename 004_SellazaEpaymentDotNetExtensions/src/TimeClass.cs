/*
 * Provides the same time-of-day behavior as the Time struct as a mutable reference type: a
 * DateTime pinned to 1 January 2000, the compact parser with a culture fallback, and arithmetic
 * that wraps at midnight. Each instance also takes a sequential number from a shared counter
 * incremented with Interlocked, exposed as InstanceNumber. Comparison handles null: two nulls, or
 * two references to one object, compare equal, while null against a value gives -2 and so is
 * neither equal, less nor greater. Copy returns an equal value that carries a fresh number.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public class TimeClass : System.IComparable, System.IComparable<TimeClass>, System.IEquatable<TimeClass>,
        Interfaces.INumbered
    {
        /// <summary>
        /// These are created during type initialization, so they take instance numbers 0 and 1
        /// before any instance a caller makes.
        /// </summary>
        static readonly TimeClass minValue = new TimeClass(DateTime.MinValue);
        static readonly TimeClass maxValue = new TimeClass(DateTime.MaxValue);
        /// <summary>
        /// Shared by all instances. Interlocked.Increment keeps the numbers distinct when instances
        /// are created on several threads.
        /// </summary>
        static int instanceCounter;

        /// <summary>
        /// The incremented value minus one, so numbering starts at 0.
        /// </summary>
        private int instanceNumber = Interlocked.Increment(ref instanceCounter) - 1;
        /// <summary>
        /// Normalized to 2000-01-01 by every constructor and by the DateTime setter.
        /// </summary>
        private DateTime dateTime;

        public static TimeClass MinValue
        {
            get
            {
                return TimeClass.minValue;
            }
        }

        public static TimeClass MaxValue
        {
            get
            {
                return TimeClass.maxValue;
            }
        }

        public static TimeClass Now
        {
            get
            {
                return new TimeClass(DateTime.Now);
            }
        }

        /// <summary>
        /// The reference check comes first, so two nulls or the same object give 0 before any type
        /// test. Otherwise the result is -2 when either side is null or not a TimeClass, and
        /// DateTime.Compare's result when both are. As a result, a == null is true only when a is
        /// null, and a &lt;= null is false for any non-null a.
        /// </summary>
        public static int Compare(object left, object right)
        {
            if (ReferenceEquals(left, right))
            {
                return 0;
            }

            if ((!(left is TimeClass)) || (!(right is TimeClass)))
            {
                return -2;
            }
            else
            {
                int result = DateTime.Compare(((TimeClass)left).dateTime, ((TimeClass)right).dateTime);

                return result;
            }
        }

        public static bool operator ==(TimeClass time, TimeClass compareTime)
        {
            bool result = (Compare(time, compareTime) == 0);
 
            return result;
        }

        public static bool operator !=(TimeClass time, TimeClass compareTime)
        {
            return !(time == compareTime);
        }

        public static bool operator <(TimeClass time, TimeClass compareTime)
        {
            return Compare(time, compareTime) == -1;
        }

        public static bool operator >(TimeClass time, TimeClass compareTime)
        {
            bool result = (Compare(time, compareTime) == 1);
            return result;
        }

        public static bool operator <=(TimeClass time, TimeClass compareTime)
        {
            return (time < compareTime) || (time == compareTime);
        }

        public static bool operator >=(TimeClass time, TimeClass compareTime)
        {
            bool result = (time > compareTime) || (time == compareTime);
            return result;
        }

        /// <summary>
        /// Wraps around midnight like Time, because the sum is folded back onto the fixed date. A
        /// null time throws when its DateTime is read.
        /// </summary>
        public static TimeClass operator +(TimeClass time, TimeSpan timeSpan)
        {
            return new TimeClass(time.DateTime + timeSpan);
        }

        public static TimeClass operator -(TimeClass time, TimeSpan timeSpan)
        {
            return new TimeClass(time.DateTime - timeSpan);
        }

        /// <summary>
        /// On failure, time is a midnight instance, not null, so callers must test the return value
        /// to tell a failed parse from 00:00.
        /// </summary>
        public static bool TryParse(string text, out TimeClass time)
        {
            DateTime dt;
            if (TryParse(text, out dt))
            {
                time = new TimeClass(dt);
                return true;
            }

            time = new TimeClass(0, 0, 0, 0);
            return false;
        }

        public static TimeClass Parse(string str)
        {
            return new TimeClass(str);
        }

        private static bool TryParse(string text, out DateTime dateTime)
        {
            bool success = (text != null && TryParseSpecial(text, out dateTime))
                || DateTime.TryParse(text, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime);
            return success;
        }

        private static int TryParseNumber(string text)
        {
            uint number = 0;
            if (UInts.TryParse(text, ref number))
                return (int)number;
            else
                return -1;
        }

        /// <summary>
        /// Accepts the same compact forms as Time. For example, "930" gives 09:30:00, "93015" gives
        /// 09:30:15, and "14:30.25" pads 25 to 250 milliseconds.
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
        /// Drops the date, the kind and any sub-millisecond ticks. For example, 2000-01-02 00:30,
        /// reached by adding an hour to 23:30, becomes 00:30.
        /// </summary>
        private static DateTime AdaptedDate(DateTime adaptDateTime)
        {
            return new DateTime(2000, 1, 1,
                adaptDateTime.Hour, adaptDateTime.Minute, adaptDateTime.Second, adaptDateTime.Millisecond,
                DateTimeKind.Unspecified);
        }

        public TimeClass(DateTime dateTime)
        {
            this.dateTime = AdaptedDate(dateTime);
        }

        public TimeClass(int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
            : this(new DateTime(2000, 1, 1, hour, minute, second, millisecond))
        {
        }

        /// <summary>
        /// The parsed value is adapted again, so a full date and time from the DateTime.TryParse
        /// fallback keeps only its time of day.
        /// </summary>
        public TimeClass(string text)
        {
            if (!TryParse(text, out this.dateTime))
                throw new Exceptions.InvalidArgumentException("text", text);
            this.dateTime = AdaptedDate(this.dateTime);
        }

        public DateTime DateTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.dateTime; }

            // Changing the value after construction also changes GetHashCode, so an instance must
            // not be mutated while it is a key in a hash-based collection.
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
        /// Same display rule as Time: seconds appear only when non-zero, and milliseconds never do.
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
        /// Null sorts first. Unlike Time.CompareTo, a non-TimeClass argument returns -2 instead of
        /// throwing.
        /// </summary>
        public int CompareTo(object obj)
        {
            return obj == null ? 1 : TimeClass.Compare(this, obj);
        }

        /// <summary>
        /// Goes through the object overload, so a null other also returns 1.
        /// </summary>
        public int CompareTo(TimeClass other)
        {
            return this.CompareTo((object)other);
        }

        /// <summary>
        /// Equal only to a TimeClass with the same time of day; null gives 1 and other types give
        /// -2, so both yield false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.CompareTo(obj) == 0;
        }

        public bool Equals(TimeClass other)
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

        public TimeClass AddHours(int hours)
        {
            return new TimeClass(this.dateTime.AddHours(hours));
        }

        public TimeClass AddMinutes(int minutes)
        {
            return new TimeClass(this.dateTime.AddMinutes(minutes));
        }

        public TimeClass AddSeconds(int seconds)
        {
            return new TimeClass(this.dateTime.AddSeconds(seconds));
        }

        public TimeClass AddMilliseconds(int milliseconds)
        {
            return new TimeClass(this.dateTime.AddMilliseconds(milliseconds));
        }

        /// <summary>
        /// format is a composite format string applied to the stored DateTime. When
        /// Strings.IsInvisible(format) holds, "{0:t}" is used instead.
        /// </summary>
        public string Format(string format)
        {
            if (Strings.IsInvisible(format))
                format = "{0:t}";

            return String.Format(CultureInfo.CurrentCulture, format, new object[] { this.dateTime });
        }

        /// <summary>
        /// Inclusive at both ends, with no wrapping across midnight. A null bound makes the result
        /// false, because Compare returns -2 against it.
        /// </summary>
        public bool IsInRange(TimeClass from, TimeClass to)
        {
            return (this >= from) && (this <= to);
        }

        /// <summary>
        /// Hashes the normalized DateTime, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.dateTime.GetHashCode();
        }

        // TimeClass cannot be copied (to protect the value!) via copy constructor, so we need a method for this instead.
        public TimeClass Copy()
        {
            // The copy holds the same value but gets a new InstanceNumber, so it is equal without
            // being the same reference.
            return new TimeClass(this.dateTime);
        }

        public new void MemberwiseClone()
        {
            base.MemberwiseClone();
            instanceNumber = Interlocked.Increment(ref instanceCounter) - 1;
        }

        /// <summary>
        /// The sequence number taken from instanceCounter when the instance was constructed.
        /// </summary>
        public int InstanceNumber
        {
            get
            {
                return instanceNumber;
            }
        }
    }
}
