/*
 * Gives a zone shape a hover tooltip with the zone's number and name and its temperature and
 * pressure in the project's units. When a contaminant is selected and results exist, it also shows
 * that contaminant's concentration. That line comes from the label table and conversion routine
 * matching the species' concentration unit type, after ConcentrationConverter's shared species is
 * pointed at it.
 */
using System;
using OpenGLViewModel._2D;
using ContamBase.nsIcons;
using ContamBase.nsUnits;
using ContamBase.nsElements;
using ShapePrimitives;

namespace Contam_Results_Viewer
{
    public class ZonePolygon:Polygon2D, IZonePointer, ITooltip 
    {
        #region Data Members
        Zone zone;
        #endregion
        #region Properties
        /// <summary>
        /// Must be set before Tooltip is read, since the getter uses it without a null check.
        /// </summary>
        public Zone Zone
        {
            get
            {
                return zone;
            }
            set
            {
                zone = value;
            }
        }

        #endregion

        #region Methods
        #region ITooltip Members
        public string Tooltip
        {
            get
            {
                string conc = "";
                UnitStrings unit = new UnitStrings();
                // ContamNumber is one-based, and values of 0 or below skip the concentration line.
                // After subtracting one it indexes both the contaminant list and the zone's
                // results; for example, 2 reads getCtmByIndex(1) and ConcentrationResults[1].
                if (MainWindowViewModel.ContamNumber > 0 && Zone.ConcentrationResults != null)
                {
                    ConcentrationConverter converter = new ConcentrationConverter();
                    // The cast needs the selected contaminant to be a ContamRVSpecies; another
                    // Species type throws InvalidCastException.
                    ContamRVSpecies workingSpecies = (ContamRVSpecies)MainWindowViewModel.project.ContamElements.getCtmByIndex(MainWindowViewModel.ContamNumber - 1);
                    UnitTypes unitType;
                    string units;
                    double value;
                    unitType = workingSpecies.GetConcUnitType();
                    // Each case pairs the label array and converter for one unit type. Both are
                    // indexed by the species' DefaultConcentrationUnits, so that index must be
                    // valid for the chosen array.
                    switch (unitType)
                    {
                        case UnitTypes.ConcentrationM:
                            units = unit.ConcentrationM[workingSpecies.DefaultConcentrationUnits];
                            // SpeciesForConversion is static and shared, so it is set right before
                            // each conversion in case other code, such as a Range, pointed it at
                            // another species.
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.Unit_Convert_M(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;
                        case UnitTypes.ConcentrationMD:
                            units = unit.ConcentrationMD[workingSpecies.DefaultConcentrationUnits];
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.UnitConvert_All(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;
                        case UnitTypes.ConcentrationMP:
                            units = unit.ConcentrationMP[workingSpecies.DefaultConcentrationUnits];
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.Unit_Convert_MP(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;
                        // Unlisted unit types take the MDP label and UnitConvert_All, which MD
                        // also uses.
                        default:
                        case UnitTypes.ConcentrationMDP:
                            units = unit.ConcentrationMDP[workingSpecies.DefaultConcentrationUnits];
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.UnitConvert_All(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;
                        case UnitTypes.ConcentrationP:
                            units = unit.ConcentrationP[workingSpecies.DefaultConcentrationUnits];
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.Unit_Convert_P(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;
                        case UnitTypes.ConcentrationN:
                            units = unit.ConcentrationN[workingSpecies.DefaultConcentrationUnits];
                            ConcentrationConverter.SpeciesForConversion = workingSpecies;
                            value = ConcentrationConverter.Unit_Convert_N(Zone.ConcentrationResults[MainWindowViewModel.ContamNumber - 1],workingSpecies.DefaultConcentrationUnits, UnitDirection.ConvertFrom);
                            break;

                    }
                    // The concentration line carries its own newline so it sits between the name
                    // and temperature lines. When skipped, conc stays empty and those lines join
                    // directly.
                    conc = workingSpecies.Name + ": " + NumberFormater.Format(value) + " " + units + Environment.NewLine;
                }
                // Temperature and pressure are converted from stored values into the project's
                // chosen units before formatting.
                return "Zone (" + Zone.nr + ") " + Zone.Name + Environment.NewLine + conc + "T: " + NumberFormater.Format(TemperatureConverter.UnitConvert(Zone.TemperatureResult, MainWindowViewModel.project.TemperatureUnits, UnitDirection.ConvertFrom) ) + " " +
                    unit.Temperature[MainWindowViewModel.project.TemperatureUnits] + Environment.NewLine + "P: " + NumberFormater.Format(PressureConverter.UnitConvert(Zone.PressureResult, MainWindowViewModel.project.PressureUnits, UnitDirection.ConvertFrom) ) + " " +
                    unit.Pressure[MainWindowViewModel.project.PressureUnits];
            }
            // Assignments are ignored.
            set 
            {
                
            }
        }

        #endregion

        #endregion
    }
}
