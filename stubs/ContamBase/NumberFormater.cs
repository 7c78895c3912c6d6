// Stand-in for NIST's ContamBase library (written from its callers): short display text of numbers.
using System;
using System.Globalization;

namespace ContamBase.nsUnits
{
	public static class NumberFormater
	{
		/// <summary>
		/// At most 4 significant digits (more only for integers below 100000); exponent form ("1.235e+05",
		/// "2.5e-04") at or above 100000 and below 0.001. Invariant culture.
		/// </summary>
		public static string Format(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return value.ToString(CultureInfo.InvariantCulture);
			}

			if (value == 0.0)
			{
				return "0";
			}

			double magnitude = Math.Abs(value);
			if (magnitude >= 1.0e5 || magnitude < 1.0e-3)
			{
				return value.ToString("0.###e+00", CultureInfo.InvariantCulture);
			}

			int decimals = Math.Max(0, 3 - (int)Math.Floor(Math.Log10(magnitude)));
			double rounded = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
			string pattern = decimals > 0 ? "0." + new string('#', decimals) : "0";
			return rounded.ToString(pattern, CultureInfo.InvariantCulture);
		}
	}
}
