/*
 * Junction outline shape whose tooltip text is built on every read from the attached Junction's
 * results. The text gives the junction number, then temperature, pressure and density, each
 * converted into the project's chosen unit and followed by that unit's label.
 */
using System;
using OpenGLViewModel._2D;
using ContamBase.nsIcons;
using ShapePrimitives;
using OpenTK;
using ContamBase.nsUnits;

namespace Contam_Results_Viewer
{
    public class JctOutlinePolygon : OutlinedPolygon2D, ITooltip 
    {
        /// <summary>
        /// Must be set before Tooltip is read, since the getter dereferences it.
        /// </summary>
        public Junction Jct;

        #region ITooltip Members

        public string Tooltip
        {
            get
            {
                UnitStrings Us = new UnitStrings();
				var tmp = "Junction (" + Jct.nr.ToString() + ")";
				// ConvertFrom turns the stored result into the project's display unit, and the
				// same unit index picks the matching label from UnitStrings.
				tmp += Environment.NewLine + "T: " + NumberFormater.Format(TemperatureConverter.UnitConvert(Jct.TemperatureResult, MainWindowViewModel.project.TemperatureUnits, UnitDirection.ConvertFrom)) + " " + Us.Temperature[MainWindowViewModel.project.TemperatureUnits];
				tmp += Environment.NewLine + "Pg: " + NumberFormater.Format(PressureConverter.UnitConvert(Jct.PressureResult, MainWindowViewModel.project.PressureUnits, UnitDirection.ConvertFrom)) + " " + Us.Pressure[MainWindowViewModel.project.PressureUnits];
				tmp += Environment.NewLine + "Density: " + NumberFormater.Format(DensityConverter.UnitConvert(Jct.DensityResult, MainWindowViewModel.project.DensityUnits, UnitDirection.ConvertFrom)) + " " + Us.Density[MainWindowViewModel.project.DensityUnits];
				return tmp;
			}
			// Assigned values are discarded.
			set
			{
            }
        }

        #endregion
    }
}
