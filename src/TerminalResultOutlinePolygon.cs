/*
 * Builds the hover text for a terminal junction drawn as a FlowResultArrow. The text gives the
 * terminal number, then its flow and pressure difference, each with a direction arrow and a
 * magnitude in the project's display units. Each arrow starts from the junction's fdir and is
 * reversed when its result is negative. The setter discards any value.
 */
using System;
using OpenGLViewModel._2D;
using OpenTK;
using ContamBase.nsIcons;
using OpenTK.Graphics.OpenGL;
using ContamBase;
using ContamBase.nsUnits;

using OpenGLViewModel;
using ShapePrimitives;



namespace Contam_Results_Viewer
{
    public class TerminalResultOutlinePolygon : FlowResultArrow, ITooltip
    {
        /// <summary>
        /// Term must be set before Tooltip is read, since the getter reads fdir, FlowResult and
        /// PressureDiffResult from it.
        /// </summary>
        public Junction Term;
        public clsIcon Icon;
        public TerminalResultOutlinePolygon(int CellRadius, Vector2 ArrowCenter, AnimationController AnimController)
            : base(CellRadius, ArrowCenter, AnimController)
        {

        }
        #region ITooltip Members

        public string Tooltip
        {
            get
            {
                UnitStrings us = new UnitStrings();
                string FlowArrow;
                string DiffArrow;

                // Flow Direction

                Path.path_direction fdir = Term.fdir;
                // Adding 3 reverses the direction on the six-value cycle that ends at wlo, and
                // subtracting 6 wraps any value past wlo. Flow and pressure difference are
                // reversed separately, so the two arrows can point opposite ways.
                if (Term.FlowResult < 0) fdir += 3;
                if (fdir > Path.path_direction.wlo) fdir -= 6;


                Path.path_direction pdirection = Term.fdir;
                if (Term.PressureDiffResult < 0) pdirection += 3;
                if (pdirection > Path.path_direction.wlo) pdirection -= 6;


                double tempflow;
                double temppd;


                // wup and wlo both show as "V", wnw1 as "<", wna1 and wna2 as "^", and every other
                // direction as ">".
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

                // The arrow already shows the sign, so the magnitude is made positive before
                // ConvertFrom turns it into the project's flow unit.
                tempflow = Term.FlowResult;
                if (tempflow < 0) tempflow = -tempflow;
                tempflow = FlowConverter.UnitConvert(tempflow, MainWindowViewModel.project.FlowUnits, UnitDirection.ConvertFrom);

                temppd = Term.PressureDiffResult;
                if (temppd < 0) temppd = -temppd;
                temppd = PressureDiffConverter.UnitConvert(temppd, MainWindowViewModel.project.PressureDiffUnits, UnitDirection.ConvertFrom);


                // Three lines result: "Terminal (nr)", then "Flow:" with arrow, number and flow
                // unit label, then "Pd:" with arrow, number and pressure-difference unit label.
                return ("Terminal (" + Term.nr + ")" + Environment.NewLine + "Flow: " + FlowArrow + " " + NumberFormater.Format(tempflow) +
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
