/*
 * Supplies the hover text for a duct drawn as an outlined polygon. The text gives the duct number,
 * its Flow0Result and its pressure difference, each with a direction arrow and a magnitude in the
 * project's display units. The arrow and conversion steps match the terminal tooltip but start
 * from the duct's dir. The setter discards any value.
 */
using System;
using ShapePrimitives;
using OpenGLViewModel._2D;
using OpenTK;
using ContamBase.nsIcons;
using OpenTK.Graphics.OpenGL;
using ContamBase;
using ContamBase.nsUnits;

using OpenGLViewModel;



namespace Contam_Results_Viewer
{
    class oglDuct : OutlinedPolygon2D, ITooltip
    {
        /// <summary>
        /// Must be set before Tooltip is read. Flow1Result is not read here, so the text shows only
        /// the first flow value.
        /// </summary>
        public Duct Duct;

        #region ITooltip Members

        public string Tooltip
        {
            get
            {
                UnitStrings us = new UnitStrings();
                string FlowArrow;
                string DiffArrow;

                // Flow Direction

                Path.path_direction fdir = Duct.dir;
                // A negative result flips the arrow: +3 reverses along the six directions ending
                // at wlo, and −6 wraps values past wlo.
                if (Duct.Flow0Result < 0) fdir += 3;
                if (fdir > Path.path_direction.wlo) fdir -= 6;


                Path.path_direction pdirection = Duct.dir;
                if (Duct.PressureDiffResult < 0) pdirection += 3;
                if (pdirection > Path.path_direction.wlo) pdirection -= 6;


                double tempflow;
                double temppd;


                // wup or wlo map to "V", wnw1 to "<", wna1 or wna2 to "^", and anything else to
                // ">".
                switch (fdir)
                {
                    case Path.path_direction.wup:
                    case Path.path_direction.wlo:
                        FlowArrow = "V";
                        break;
                    case Path.path_direction.wnw1:
                        FlowArrow = "<";
                        break;
                    case Path.path_direction.wna1:
                    case Path.path_direction.wna2:
                        FlowArrow = "^";
                        break;
                    default:
                        FlowArrow = ">";
                        break;
                }

                switch (pdirection)
                {
                    case Path.path_direction.wup:
                    case Path.path_direction.wlo:
                        DiffArrow = "V";
                        break;
                    case Path.path_direction.wnw1:
                        DiffArrow = "<";
                        break;
                    case Path.path_direction.wna1:
                    case Path.path_direction.wna2:
                        DiffArrow = "^";
                        break;
                    default:
                        DiffArrow = ">";
                        break;

                }

                // Only the magnitude is shown since the arrow carries the sign; ConvertFrom turns
                // the internal value into the project's chosen flow unit.
                tempflow = Duct.Flow0Result;
                if (tempflow < 0) tempflow = -tempflow;
                tempflow = FlowConverter.UnitConvert(tempflow, MainWindowViewModel.project.FlowUnits, UnitDirection.ConvertFrom);

                temppd = Duct.PressureDiffResult;
                if (temppd < 0) temppd = -temppd;
                temppd = PressureDiffConverter.UnitConvert(temppd, MainWindowViewModel.project.PressureDiffUnits, UnitDirection.ConvertFrom);

                return ("Duct (" + Duct.nr + ")" + Environment.NewLine + "Flow: " + FlowArrow + " " + NumberFormater.Format(tempflow) +
                    " " + us.Flow[MainWindowViewModel.project.FlowUnits] + Environment.NewLine + "Pd: " + DiffArrow + " " +
                    NumberFormater.Format(temppd) + " " + us.PressureDifference[MainWindowViewModel.project.PressureDiffUnits]);
            }
            set
            {
            }
        }
        #endregion
    }
}
