/*
 * Builds ordered color palettes for showing results. Generate returns fixed lists for one to six
 * colors. Above six, it fills the five gaps of a magenta, red, yellow, green, cyan, blue sequence
 * with evenly stepped blends. GeneratePositveNegative builds two matching lists of red and blue
 * shades that lighten step by step.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Class for generating a preset set of colors
    /// </summary>
    public class ColorGenerator
    {
        /// <summary>
        /// Static method for generating colors
        /// </summary>
        /// <param name="numberWanted">Number of colors</param>
        /// <returns>List of colors, or null if fewer than one color is wanted</returns>
        public static List<Color> Generate(int numberWanted)
        {
            if (numberWanted < 1)
            {
                return null;
            }


            var result = new List<Color>();
            // Counts of one to five use fixed subsets of the base colors, and blue comes last
            // whenever two or more are wanted.
            switch (numberWanted)
            {
                case 1:
                    result.Add(Colors.Red);
                    return result;
                case 2:
                    result.Add(Colors.Red);
                    result.Add(Colors.Blue);
                    return result;
                case 3:
                    result.Add(Colors.Red);
                    result.Add(Colors.Yellow);
                    result.Add(Colors.Blue);
                    return result;
                case 4:
                    result.Add(Colors.Red);
                    result.Add(Colors.Yellow);
                    result.Add(Colors.Green);
                    result.Add(Colors.Blue);
                    return result;
                case 5:
                    result.Add(Colors.Magenta);
                    result.Add(Colors.Red);
                    result.Add(Colors.Yellow);
                    result.Add(Colors.Green);
                    result.Add(Colors.Blue);
                    return result;
                // Six or more start from all six base colors in this order, and blends are
                // inserted between neighbors.
                default:
                    result.Add(Colors.Magenta);
                    result.Add(Colors.Red);
                    result.Add(Colors.Yellow);
                    result.Add(Colors.Green);
                    result.Add(Colors.Cyan);
                    result.Add(Colors.Blue);

                    if (numberWanted == 6)
                        return result;

                    // Colors beyond six are split evenly over the five gaps between neighboring
                    // base colors. For example, 13 wanted gives 7 extra, which is 1 per gap with 2
                    // left over.
                    var QuantityInEachGap = (numberWanted - 6) / 5;
                    var Quantites = new int[] { QuantityInEachGap, QuantityInEachGap, QuantityInEachGap, QuantityInEachGap, QuantityInEachGap };
                    var TheRest = (numberWanted - 6) % 5;
                    // Leftover colors are spread symmetrically around the middle gap, so 2 left
                    // over gives quantities 1,2,1,2,1. The total of the five gaps always equals
                    // numberWanted minus six.
                    switch (TheRest)
                    {
                        case 1:
                            Quantites[2]++;
                            break;
                        case 2:
                            Quantites[1]++;
                            Quantites[3]++;
                            break;
                        case 3:
                            Quantites[0]++;
                            Quantites[2]++;
                            Quantites[4]++;
                            break;
                        case 4:
                            Quantites[0]++;
                            Quantites[1]++;
                            Quantites[3]++;
                            Quantites[4]++;
                            break;
                        default:
                            break;
                    }

                    // Each gap steps one channel by 255/(count+1) using integer division, so 2
                    // colors in a gap use 85 and 170. Because the insert index stays fixed within
                    // a loop, each new color lands right after the left base color and pushes
                    // earlier ones right, which orders the blend from the left neighbor to the
                    // right one.
                    for (int i = 1; i <= Quantites[0]; i++)
                    {
                        var Incrementfrom255 = (byte)(255 - (255 / ((Quantites[0] + 1)) * i));

                        result.Insert(1, Color.FromArgb(255, 255, 0, (byte)(255 - Incrementfrom255)));
                    }
                    // offset counts the colors already inserted before the current left base
                    // color, so 2+offset, 3+offset and so on point just past red, yellow, green
                    // and cyan in turn.
                    var offset = Quantites[0];

                    for (int i = 1; i <= Quantites[1]; i++)
                    {
                        var Incrementfrom255 = (byte)(255 - (255 / ((Quantites[1] + 1)) * i));

                        result.Insert(2 + offset, Color.FromArgb(255, 255, Incrementfrom255, 0));
                    }
                    offset = offset + Quantites[1];

                    for (int i = 1; i <= Quantites[2]; i++)
                    {
                        var Incrementfrom255 = (byte)(255 - (255 / ((Quantites[2] + 1)) * i));

                        result.Insert(3 + offset, Color.FromArgb(255, (byte)(255 - Incrementfrom255), 255, 0));
                    }
                    offset = offset + Quantites[2];

                    for (int i = 1; i <= Quantites[3]; i++)
                    {
                        var Incrementfrom255 = (byte)(255 - (255 / ((Quantites[3] + 1)) * i));
                        result.Insert(4 + offset, Color.FromArgb(255, 0, 255, Incrementfrom255));
                    }
                    offset = offset + Quantites[3];

                    for (int i = 1; i <= Quantites[4]; i++)
                    {
                        var Incrementfrom255 = (byte)(255 - (255 / ((Quantites[4] + 1)) * i));

                        result.Insert(5 + offset, Color.FromArgb(255, 0, (byte)(255 - Incrementfrom255), 255));
                    }
                    return result;
            }
        }

        /// <summary>
        /// Method for generating positive/negative blues and reds
        /// </summary>
        /// <param name="NumberWanted">Number of colors in each list</param>
        /// <param name="PosColors">Generated reds for positive values</param>
        /// <param name="NegColors">Generated blues for negative values</param>
        public static void GeneratePositveNegative(int NumberWanted, out List<Color> PosColors, out List<Color> NegColors)
        {
            // Both lists are always created, and they stay empty when NumberWanted is zero or
            // negative.
            PosColors = new List<Color>();
            NegColors = new List<Color>();

            for (int i = 1; i <= NumberWanted; i++)
            {
                // 255 - Decrement equals the step 255/(NumberWanted+1) times i. For example,
                // NumberWanted 3 gives a step of 63, so the reds are (255,63,63), (255,126,126)
                // and (255,189,189), lightening without reaching white.
                var Decrement = (byte)(255 - (255 / (NumberWanted + 1) * i));

                PosColors.Add(Color.FromArgb(255, 255, (byte)(255 - Decrement), (byte)(255 - Decrement)));
                // The blue shades use the same steps with blue held at full, so the two lists pair
                // up index by index.
                NegColors.Add(Color.FromArgb(255, (byte)(255 - Decrement), (byte)(255 - Decrement), 255));
            }
        }
    }
}
