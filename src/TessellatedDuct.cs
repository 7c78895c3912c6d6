/*
 * Gives a tessellated duct outline the same hover text as the duct arrow: the duct number, flow
 * and pressure difference, each with a direction glyph and a magnitude in the project's units. All
 * values come from the Duct field and MainWindowViewModel.project at the moment the tooltip is
 * read.
 */
using System;
using ContamBase.nsIcons;
using ContamBase.nsUnits;
using ShapePrimitives;
using OpenGLViewModel._2D;

namespace Contam_Results_Viewer
{
   public class TessellatedDuct:OutlinedTessellatedPolygon2D,ITooltip
    {

        #region Data Members
        public Duct Duct;
        #endregion

        #region ITooltip Members
        public string Tooltip
        {
            get
            {
                UnitStrings unit = new UnitStrings();

                string dir1String;
                string dir2String;
                //Get the reverse directions for drawing the arrows
                Path.path_direction dir1 = Duct.dir;
                // For negative flow the direction moves three enum steps on to point the other
                // way. A result past wlo is pulled back six steps, so wlo maps to the member three
                // before it.
                if (Duct.Flow0Result < 0)
                {
                    dir1 += 3;
                }
                if (dir1 > Path.path_direction.wlo)
                {
                    dir1 -= 6;
                }
                Path.path_direction dir2 = Duct.dir;
                // Pressure difference is turned around separately, so its glyph can disagree with
                // the flow glyph.
                if (Duct.PressureDiffResult < 0)
                {
                    dir2 += 3;
                }
                if (dir2 > Path.path_direction.wlo)
                {
                    dir2 -= 6;
                }
                // wup and wlo map to V, wnw1 to <, and wna1 and wna2 to ^. Every other direction,
                // shifted or not, maps to >.
                switch (dir1)
                {
                    case Path.path_direction.wup:
                    case Path.path_direction.wlo:
                        dir1String = "V";
                        break;
                    case Path.path_direction.wnw1:
                        dir1String = "<";
                        break;
                    case Path.path_direction.wna1:
                    case Path.path_direction.wna2:
                        dir1String = "^";
                        break;
                    default:
                        dir1String = ">";
                        break;
                }

                switch (dir2)
                {
                    case Path.path_direction.wup:
                    case Path.path_direction.wlo:
                        dir2String = "V";
                        break;
                    case Path.path_direction.wnw1:
                        dir2String = "<";
                        break;
                    case Path.path_direction.wna1:
                    case Path.path_direction.wna2:
                        dir2String = "^";
                        break;
                    default:
                        dir2String = ">";
                        break;
                }

                // Only the absolute value is shown; converting with ConvertFrom puts it in the
                // project's flow unit, matching the label appended later.
                double flowValue = Duct.Flow0Result;
                if (flowValue < 0)
                {
                    flowValue = -flowValue;
                }
                flowValue = FlowConverter.UnitConvert(flowValue, MainWindowViewModel.project.FlowUnits, UnitDirection.ConvertFrom);

                double pressureDiffValue = Duct.PressureDiffResult;
                if (pressureDiffValue < 0)
                {
                    pressureDiffValue = -pressureDiffValue;
                }

                // Same treatment as flow, using the project's pressure-difference unit and its
                // label.
                pressureDiffValue = PressureDiffConverter.UnitConvert(pressureDiffValue, MainWindowViewModel.project.PressureDiffUnits, UnitDirection.ConvertFrom);



                return "Duct (" + Duct.nr.ToString() + ")" + Environment.NewLine + "Flow: " + dir1String + " " + NumberFormater.Format(flowValue) + " " +
                    unit.Flow[MainWindowViewModel.project.FlowUnits] + Environment.NewLine +
                    "Pd: " + dir2String + " " + NumberFormater.Format(pressureDiffValue) + " " +
                    unit.PressureDifference[MainWindowViewModel.project.PressureDiffUnits];
            }
            // Writes are discarded; the getter always rebuilds the text.
            set
            {

            }
        }
        #endregion
    }
}
