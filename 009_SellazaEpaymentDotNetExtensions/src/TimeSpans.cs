/*
 * Extension helpers for TimeSpan: a compact text form, a lenient parser for day, clock and
 * fraction text, and an inclusive range check. The parser splits the text on dots and then colons
 * and reads each part. It carries overflow upward from milliseconds to days and builds the
 * TimeSpan only when every part ends in range.
 */
using System;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class TimeSpans {
        public static string Format(this TimeSpan timeSpan, string format) {
            // A visible format is a composite string with a {0} placeholder, such as "{0:g}".
            if (Strings.IsVisible(format))
                return string.Format(CultureInfo.CurrentCulture, format, timeSpan);
            // Empty pattern, use format from Convert as default
            // days.hh:mm:ss
            var text = new System.Text.StringBuilder(timeSpan.Days.ToString() + '.' + timeSpan.Hours.ToString("00", CultureInfo.CurrentCulture) + ':' + timeSpan.Minutes.ToString("00", CultureInfo.CurrentCulture) + ':' + timeSpan.Seconds.ToString("00", CultureInfo.CurrentCulture));
            // remove leading digits
            Int32 n;
            // Leading zeros, dots and colons are stripped, but the last character stays. For 0 d 0
            // h 5 m 7 s, "0.00:05:07" becomes "5:07", and a zero span becomes "0".
            for (n = 0; n < text.Length - 1; n += 1) {
                var c = text[n];
                if (c != '0' && c != '.' && c != ':')
                    break;
            }
            text.Remove(0, n);
            // Milliseconds are added only when nonzero, so 1.5 seconds gives "1.500".
            if (timeSpan.Milliseconds > 0) {
                text.Append('.');
                text.Append(timeSpan.Milliseconds.ToString("000", CultureInfo.CurrentCulture));
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads "[days.]time[.fraction]", where time is s, m:s or h:m:s. "1.02:03:04.5" gives 1 d
        /// 2 h 3 m 4 s 500 ms. With one dot, the second part is the fraction unless it holds a
        /// colon. On failure timeSpan is left unchanged.
        /// </summary>
        public static bool TryParse(string str, ref TimeSpan timeSpan) {
            Int32 days = 0;
            Int32 hours = 0;
            Int32 minutes = 0;
            Int32 seconds = 0;
            Int32 milliseconds = 0;
            // A null str throws NullReferenceException at Split.
            var hs = str.Split('.');
            string dayText = null;
            string timeText;
            string millisecondText = null;
            switch (hs.Length) {
                case 1:
                    timeText = hs[0];
                    break;
                // One dot before a colon part, as in "2.03:00", means days. Otherwise, as in
                // "45.25", the part after the dot is the fraction.
                case 2 when hs[1].Contains(':'):
                    dayText = hs[0];
                    timeText = hs[1];
                    break;
                case 2:
                    timeText = hs[0];
                    millisecondText = hs[1];
                    break;
                case 3:
                    dayText = hs[0];
                    timeText = hs[1];
                    millisecondText = hs[2];
                    break;
                default:
                    return false;
            }

            if (millisecondText != null) {
                // Padding turns ".5" into 500 ms, and a fraction that does not parse leaves
                // milliseconds at -1.
                millisecondText = millisecondText.PadRight(3, '0');
                // Digits beyond milliseconds are dropped.
                for (var i = 3; i < millisecondText.Length; i += 1)
                    if (millisecondText[i] < '0' || millisecondText[i] > '9')
                        return false;
                millisecondText = millisecondText.Substring(0, 3);
                milliseconds = -1;
                Ints.TryParse(millisecondText, ref milliseconds);
            }

            if (timeText != null) {
                hs = timeText.Split(':');
                // One part is seconds, two are minutes and seconds, three are hours, minutes and
                // seconds; four or more fail.
                switch (hs.Length) {
                    case 1:
                        seconds = TryParse(hs[0]);
                        break;
                    case 2:
                        minutes = TryParse(hs[0]);
                        seconds = TryParse(hs[1]);
                        break;
                    case 3:
                        hours = TryParse(hs[0]);
                        minutes = TryParse(hs[1]);
                        seconds = TryParse(hs[2]);
                        break;
                    default:
                        return false;
                }
            }

            if (dayText != null) {
                days = -1;
                Ints.TryParse(dayText, ref days);
            }

            // Overflow carries upward, so "90" becomes 1 minute 30 seconds and "1:75:00" becomes 2
            // hours 15 minutes.
            if (milliseconds > 999) {
                seconds += milliseconds / 1000;
                milliseconds %= 1000;
            }
            if (seconds > 59) {
                minutes += seconds / 60;
                seconds %= 60;
            }
            if (minutes > 59) {
                hours += minutes / 60;
                minutes %= 60;
            }
            if (hours > 23) {
                days += hours / 24;
                hours %= 24;
            }

            if (days.IsInRange(0, Int32.MaxValue)
                && hours.IsInRange(0, 23)
                && minutes.IsInRange(0, 59)
                && seconds.IsInRange(0, 59)
                && milliseconds.IsInRange(0, 999)
            ) {
                // Days can pass the range check yet exceed TimeSpan's limit of about 10.7 million
                // days. The constructor then throws, and false is returned.
                try {
                    timeSpan = new TimeSpan(days, hours, minutes, seconds, milliseconds);
                }
                catch (ArgumentOutOfRangeException) {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// UInt32's default integer style allows surrounding white space. Values above
        /// Int32.MaxValue and unparsable text give -1.
        /// </summary>
        private static Int32 TryParse(string text) {
            UInt32 value;
            if (UInt32.TryParse(text, out value) && value <= Int32.MaxValue)
                return (Int32)value;
            return -1;
        }

        public static bool IsInRange(this TimeSpan timeSpan, TimeSpan from, TimeSpan to) {
            // Both bounds are inclusive.
            return (timeSpan >= from && timeSpan <= to);
        }
    }
}
