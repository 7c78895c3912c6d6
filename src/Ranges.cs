/*
 * Builds colour-band tables in which each Range has a colour, a Bottom threshold and the species,
 * unit converter and unit code used to display it. CreateRanges spreads bands between Min and Max,
 * while CreatePresureRanges mirrors them about zero from Max down to -Max. Both list bands from
 * the top threshold downward. Both offer linear spacing or log10 spacing, which packs bands near
 * the low end.
 */
using System;
using System.Collections.Generic;
using ContamBase.nsElements;
using ContamBase.nsUnits;
using System.Collections.ObjectModel;
using OpenTK;
using System.Windows;
using ContamBase;

namespace Contam_Results_Viewer
{
    public class Ranges
    {
        public enum Scaling { Linear, Log10 }
        public static float LowestDensity = 1.0f;
        public static float HighestDensity = 2.0f;
        public static float LowestTemp = 183f;
        public static float HighestTemp = 329f;

        /// <summary>
        /// Returns NumberOfRanges + 1 bands whose Bottom values fall from Max to Min. Linear
        /// example: Max 10, Min 0 and 5 ranges give a step of 2 and bottoms 10, 8, 6, 4, 2, 0.
        /// </summary>
        public static ObservableCollection<Range> CreateRanges(
        double Max,
        double Min,
        Scaling Scaling,
        int NumberOfRanges,
        ISpecies Contam,
        ContamBase.nsUnits.UnitConverterBase.UnitConverterFunction ConvertFunction,
        short Units)
        {
            // Find the Step Size
            double StepSize = 0;
            double mult = 0;
            if (Scaling == Ranges.Scaling.Linear)
            {
                StepSize = (Max - Min) / NumberOfRanges;
            }
            else
            {
                // Logaritmic
                // x = c^num
                // log x = num
                // where x = step size, c = constant, num = logifaric scaling.
                // e.g. m = 10(n+1)
                mult = 100.0 / ((Max - Min) / NumberOfRanges);
                // mult scales the span to 100 × NumberOfRanges, so StepSize = (log10(100·N) + 1) /
                // N. For a span of 10 and N = 5: mult is 50, scaled is 500, log10 plus 1 gives
                // 3.699, and the step is about 0.740.
                double scaled = (Max - Min) * mult;
                scaled = Convert.ToSingle(Math.Log10(scaled) + 1);
                StepSize = scaled/NumberOfRanges;
            }

            // Generte Colors
            List<System.Windows.Media.Color> colors = ColorGenerator.Generate(NumberOfRanges + 1);

            // The max range is always the max
            Range firstrange = new Range();
            // colors has N + 1 entries: index 0 is the top band, and band i takes colour N − i, so
            // the bottom band (i = 0) gets the last colour.
            firstrange.PosColor = colors[0];
            if (Contam != null)
                firstrange.SpeciesForConversion = Contam;
            firstrange.UnitConverterFunction = ConvertFunction;
            firstrange.Units = Units;
            firstrange.Bottom = Max;
            ObservableCollection<Range> theRanges = new ObservableCollection<Range>();
            theRanges.Add(firstrange);

            // Generate the Species Ranges
            Range r;
            // Start at first defined range
            for (int i = (byte)(NumberOfRanges - 1); i >= 0; i--)
            {
                r = new Range();
                r.PosColor = colors[(NumberOfRanges) - i];
                if (Contam != null)
                    r.SpeciesForConversion = Contam;
                r.UnitConverterFunction = ConvertFunction;
                r.Units = Units;

                if (Scaling == Ranges.Scaling.Linear)
                {
                    r.Bottom = (StepSize * i) + Min;
                }
                else
                {
                    if (i == 0)
                    {
                        r.Bottom = Min;
                    }
                    else
                    {
                        
                        // The bottom is 10^(StepSize·i − 1) / mult + Min, which at i = N would be
                        // exactly Max. In the example above, i = 4 gives 10^1.959 ≈ 91.0, /50 ≈
                        // 1.82; i = 1 gives about 0.011.
                        double power = StepSize*i;
                        double x = power - 1.0;
                        double bot = Convert.ToSingle(Math.Pow(10.0, x));
                        r.Bottom = bot / mult + Min;
                    }
                }

                theRanges.Add(r);
            }
            return theRanges;
        }


		/// <summary>
		/// Returns 2 × NumberOfRanges + 1 bands in falling order: Max, the positive bottoms down to
		/// 0, the negative bottoms, then -Max. Linear example: Max 8 and 4 ranges give bottoms 8,
		/// 6, 4, 2, 0, -2, -4, -6, -8. The step formulas match CreateRanges with Min fixed at 0.
		/// </summary>
		public static ObservableCollection<Range> CreatePresureRanges(
		double Max,
		Scaling Scaling,
		int NumberOfRanges,
		ContamBase.nsUnits.UnitConverterBase.UnitConverterFunction ConvertFunction,
		short Units)
		{
			// Find the Step Size
            double StepSize = 0;
            double mult = 0;
            if (Scaling == Ranges.Scaling.Linear)
            {
                StepSize = Max / NumberOfRanges;
            }
            else
            {
                // Logaritmic
                // x = c^num
                // log x = num
                // where x = step size, c = constant, num = logifaric scaling.
                // e.g. m = 10(n+1)
                mult = 100.0 / (Max / NumberOfRanges);
                double scaled = Max * mult;
                scaled = Convert.ToSingle(Math.Log10(scaled) + 1);
                StepSize = scaled/NumberOfRanges;
            }


            // Generte Colors
            List<System.Windows.Media.Color> PosColors, NegColors;

            // Positive band i takes PosColors[N − i] and negative band −i takes NegColors[N − i],
            // so bands at equal distance from zero use the same index, and ±Max both use index 0.
            ColorGenerator.GeneratePositveNegative(NumberOfRanges + 1, out PosColors, out NegColors);


			// The max range is always the max
			Range firstrange = new Range();
			firstrange.PosColor = PosColors[0];
			firstrange.UnitConverterFunction = ConvertFunction;
			firstrange.Units = Units;
			firstrange.Bottom = Max;
			ObservableCollection<Range> theRanges = new ObservableCollection<Range>();
			theRanges.Add(firstrange);

			// Generate the Positive Ranges
			Range r;
			// Start at first defined range
			for (int i = (byte)(NumberOfRanges - 1); i >= 0; i -- )
			{
				r = new Range();
				r.PosColor = PosColors[(NumberOfRanges) - i];
				r.UnitConverterFunction = ConvertFunction;
				r.Units = Units;
                if (Scaling == Ranges.Scaling.Linear)
                {
                    r.Bottom = StepSize * i;
                }
                else
                {
                    if (i == 0)
                    {
                        r.Bottom = 0;
                    }
                    else
                    {
                        double power = StepSize*i;
                        double x = power - 1.0;
                        double bot = Convert.ToSingle(Math.Pow(10.0, x));
                        r.Bottom = bot / mult;
                    }
                }

				theRanges.Add(r);
			}

			// Generate the Negative Ranges
			// Start counter at 1 because 0 shares color
            for (byte i = 1; i < (byte)NumberOfRanges; i++)
			{
				// i runs from 1 to N − 1; the band at −StepSize·N is added afterwards as -Max.
				r = new Range();
				r.PosColor = NegColors[(NumberOfRanges) - i];
				r.UnitConverterFunction = ConvertFunction;
				r.Units = Units;

                if (Scaling == Ranges.Scaling.Linear)
                {
                    r.Bottom = -(StepSize * i);
                }
                else
                {
                    // No i == 0 case is needed because i starts at 1; these bottoms mirror the
                    // positive log bottoms.
                    double power = StepSize*i;
                    double x = power - 1.0;
                    double bot = Convert.ToSingle(Math.Pow(10.0, x));
                    r.Bottom = -(bot / mult);
                }

				theRanges.Add(r);
			}

			// The min range is always the negative max
			Range lastRange = new Range();
			lastRange.PosColor = NegColors[0];
			lastRange.UnitConverterFunction = ConvertFunction;
			lastRange.Units = Units;
			lastRange.Bottom = -Max;
			theRanges.Add(lastRange);
			return theRanges;
		}
    }
}
