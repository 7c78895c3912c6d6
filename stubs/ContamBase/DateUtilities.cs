// Stand-in for NIST's ContamBase library (written from its callers): days of the year as text ("Jan01").
using System;
using System.Globalization;

namespace ContamBase.nsDate
{
	/// <summary>Days of a non-leap year, 1..365, as "MmmDD" text.</summary>
	public static class DateUtilities
	{
		private static readonly string[] MonthNames = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
		private static readonly int[] MonthDays = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

		/// <summary>Day of the year → "Jan01" (5 characters). Days past 365 (or below 1) wrap around the year.</summary>
		public static string IntDateToStringDate(short day)
		{
			int d = Wrap(day);
			int month = 0;
			while (d > MonthDays[month])
			{
				d -= MonthDays[month];
				month++;
			}

			return MonthNames[month] + d.ToString("00", CultureInfo.InvariantCulture);
		}

		/// <summary>The same text as IntDateToStringDate.</summary>
		public static string DayOfYear(short day)
		{
			return IntDateToStringDate(day);
		}

		/// <summary>"Jan01" (month name in any case, 1 or 2 digits) or "1/1" (month/day) → day of the year 1..365.</summary>
		public static bool TryStringDateToIntDate(string text, out short day)
		{
			day = 0;
			if (string.IsNullOrWhiteSpace(text))
			{
				return false;
			}

			text = text.Trim();
			int month, dayOfMonth;
			int slash = text.IndexOf('/');
			if (slash > 0)
			{
				if (!int.TryParse(text.Substring(0, slash), NumberStyles.None, CultureInfo.InvariantCulture, out month)
					|| !int.TryParse(text.Substring(slash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out dayOfMonth))
				{
					return false;
				}
			}
			else
			{
				if (text.Length < 4 || text.Length > 5)
				{
					return false;
				}

				month = Array.FindIndex(MonthNames, m => string.Equals(m, text.Substring(0, 3), StringComparison.OrdinalIgnoreCase)) + 1;
				if (month == 0 || !int.TryParse(text.Substring(3), NumberStyles.None, CultureInfo.InvariantCulture, out dayOfMonth))
				{
					return false;
				}
			}

			if (month < 1 || month > 12 || dayOfMonth < 1 || dayOfMonth > MonthDays[month - 1])
			{
				return false;
			}

			int result = dayOfMonth;
			for (int m = 0; m < month - 1; m++)
			{
				result += MonthDays[m];
			}

			day = (short)result;
			return true;
		}

		private static int Wrap(int day)
		{
			return ((day - 1) % 365 + 365) % 365 + 1;
		}
	}
}
