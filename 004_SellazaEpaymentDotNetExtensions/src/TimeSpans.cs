using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// TimeSpan extensions
	/// </summary>
	public static class TimeSpans
	{
		/// <summary>
		/// Formats a timespan in the form d.hh:mm:ss
		/// </summary>
		/// <param name="timeSpan">TimeSpan to be formatted</param>
		/// <param name="format">Format string. If empty, the the format is of type 17.20:13:22.</param>
		/// <returns>String d.hh:mm:ss for elapsed time</returns>
		static public string Format(this TimeSpan timeSpan, string format)
		{
			if (Strings.IsVisible(format))
			{
				return string.Format(CultureInfo.CurrentCulture, format, timeSpan);
			}

			// Days is not zero-padded, so a span of 17 days, 20 h, 13 min, 22 s gives
			// "17.20:13:22" before trimming.
			StringBuilder s = new StringBuilder(timeSpan.Days + "." + timeSpan.Hours.ToString("00") +
				":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00"));

			// remove leading zeroes and separators
			int i = 0;
			// The last character is never removed, so a zero span yields "0" rather than an empty
			// string.
			while (i < s.Length - 1) // keep at least one character
			{
				char c = s[i];
				if (c != '0' && c != '.' && c != ':')
				{
					break;
				}
				++i;
			}
			// Leading zero days, hours and minutes are dropped with their separators: 0.00:05:07
			// becomes "5:07".
			s.Remove(0, i);

			// add milliseconds
			if (timeSpan.Milliseconds > 0)
			{
				// Milliseconds are appended only when non-zero, always as three digits: 5 ms gives
				// ".005".
				s.Append(".");
				s.Append(timeSpan.Milliseconds.ToString("000"));
			}
			return s.ToString();
		}

		/// <summary>
		/// Try to parse the passed string into the passed TimeSpan.
		/// The expected format is ss, mm:ss, hh:mm:ss or d.hh:mm:ss, optionally followed by .fff
		/// </summary>
		static public bool TryParse(string str, ref TimeSpan timeSpan)
		{
			int days = 0, hours = 0, minutes = 0, seconds = 0, ms = 0;
			string s = str;

			// day
			string[] items = s.Split('.');
			string dayString = null;
			string msText = null;
			string timeText;
			// With two dot-separated items the second is read as a time when it contains a colon,
			// so "1.12:00:00" is read as a day; otherwise it is read as milliseconds.
			if (items.Length == 1)
			{
				timeText = items[0];
			}
			else if (items.Length == 2 && items[1].IndexOf(':') >= 0)
			{
				dayString = items[0];
				timeText = items[1];
			}
			else if (items.Length == 2)
			{
				timeText = items[0];
				msText = items[1];
			}
			else if (items.Length == 3)
			{
				dayString = items[0];
				timeText = items[1];
				msText = items[2];
			}
			else
			{
				return false;
			}

			// milliseconds
			if (msText != null)
			{
				// The fraction is right-padded to three digits, so ".5" means 500 ms, not 5 ms.
				msText = msText.PadRight(3, '0');
				// Digits beyond milliseconds are dropped.
				for (int i = 3; i < msText.Length; i++)
					if (msText[i] < '0' || msText[i] > '9')
						return false;
				msText = msText.Substring(0, 3);
				// ms starts at -1 so that a failed parse fails the range check below.
				ms = -1; Ints.TryParse(msText, ref ms);
			}

			// time splits hh:mm:ss
			if (timeText != null)
			{
				// split time
				string[] timeSplits = timeText.Split(':');
				switch (timeSplits.Length)
				{
					case 1:
						// Each part becomes -1 on a parse failure, which the final range check
						// rejects.
						seconds = TryParse(timeSplits[0]);
						break;
					case 2:
						minutes = TryParse(timeSplits[0]);
						seconds = TryParse(timeSplits[1]);
						break;
					case 3:
						hours = TryParse(timeSplits[0]);
						minutes = TryParse(timeSplits[1]);
						seconds = TryParse(timeSplits[2]);
						break;
					default:
						return false; // invalids
				}
			}

			// day
			if (dayString != null)
			{
				days = -1; Ints.TryParse(dayString, ref days);
			}

			// check bounds
			if (ms > 999)
			{
				// Overflow carries upward, so "90" is read as 1 minute 30 seconds; a negative part
				// is never carried and stays out of range.
				seconds += ms / 1000;
				ms %= 1000;
			}

			if (seconds > 59)
			{
				minutes += seconds / 60;
				seconds %= 60;
			}

			if (minutes > 59)
			{
				hours += minutes / 60;
				minutes %= 60;
			}

			if (hours > 23)
			{
				days += hours / 24;
				hours %= 24;
			}

			// The ref argument is only written when every part is in range; on failure the
			// caller's value is unchanged.
			if (Ints.IsInRange(days, 0, int.MaxValue) &&
				Ints.IsInRange(hours, 0, 23) &&
				Ints.IsInRange(minutes, 0, 59) &&
				Ints.IsInRange(seconds, 0, 59) &&
				Ints.IsInRange(ms, 0, 999))
			{
				try
				{
					timeSpan = new TimeSpan(days, hours, minutes, seconds, ms);
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Parse a time string.
		/// </summary>
		static private int TryParse(string text)
		{
			// Parsing as uint and then bounding by int.MaxValue rejects signs and keeps the cast
			// from overflowing.
			uint i = 0;
			if (uint.TryParse(text, out i) && i <= int.MaxValue)
			{
				return (int)i;
			}
			return -1;
		}

		/// <summary>
		/// Returns whether the timeSpan is greater than or equal from and less than or equal to
		/// </summary>
		static public bool IsInRange(this TimeSpan timeSpan, TimeSpan from, TimeSpan to)
		{
			return (timeSpan >= from && timeSpan <= to);
		}
	}
}
