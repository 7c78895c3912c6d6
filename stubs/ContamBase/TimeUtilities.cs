// Stand-in for NIST's ContamBase library (written from its callers): times of day as text ("HH:MM:SS").
using System;
using System.Globalization;

namespace ContamBase.nsTime
{
	/// <summary>Times of day in seconds (0..86400) as "HH:MM:SS" text; 86400 is "24:00:00", the end of a day.</summary>
	public static class TimeUtilities
	{
		/// <summary>Seconds of the day → "HH:MM:SS" (negative values count as 0).</summary>
		public static string IntTimeToStringTime(int seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}

			int hours = seconds / 3600;
			int minutes = seconds / 60 % 60;
			int secs = seconds % 60;
			return hours.ToString("00", CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture) + ":" + secs.ToString("00", CultureInfo.InvariantCulture);
		}

		/// <summary>"HH:MM:SS" (or "HH:MM", or "HHMMSS" without colons) → seconds of the day, at most 24:00:00.</summary>
		public static bool TryStringTimeToIntTime(string text, out int seconds)
		{
			seconds = 0;
			if (string.IsNullOrWhiteSpace(text))
			{
				return false;
			}

			string[] parts = text.Trim().Split(':');
			if (parts.Length == 1 && parts[0].Length == 6)
			{
				parts = new[] { parts[0].Substring(0, 2), parts[0].Substring(2, 2), parts[0].Substring(4, 2) };
			}

			if (parts.Length < 2 || parts.Length > 3)
			{
				return false;
			}

			int[] values = new int[3];
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i].Length == 0 || parts[i].Length > 2
					|| !int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out values[i]))
				{
					return false;
				}
			}

			if (values[1] > 59 || values[2] > 59)
			{
				return false;
			}

			int total = values[0] * 3600 + values[1] * 60 + values[2];
			if (total > 86400)
			{
				return false;
			}

			seconds = total;
			return true;
		}
	}
}
