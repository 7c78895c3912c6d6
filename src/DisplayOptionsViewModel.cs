using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using ContamBase;
using ContamBase.nsElements;
using ContamBase.nsUnits;
using MVVMClasses.nsViewModel;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// View model of the Display Options window: the contaminant shown and, per quantity, its units, colour
    /// ranges and maximum. The range lists handed in are copies, edited in place; units reach the project and
    /// the species only through <see cref="Apply"/> (on OK).
    /// </summary>
    public class DisplayOptionsViewModel : ViewModelBase
    {
        #region Data Members
        private readonly clsProject project;
        private readonly ContamRVSimReader.MaxFlowInfo maxFlowInfo;
        private readonly ContamRVSimReader.MaxPressureInfo maxPressureInfo;
        private readonly List<DisplayRangeList> speciesLists = new List<DisplayRangeList>();
        private int contamNumber;
        private bool switchingSpecies;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the options from copies of the ranges (concentration: one list per species, in species order).
        /// </summary>
        public DisplayOptionsViewModel(clsProject project, int contamNumber,
            ObservableCollection<ObservableCollection<Range>> concentration, ObservableCollection<Range> density,
            ObservableCollection<Range> temperature, ObservableCollection<Range> flow, ContamRVSimReader.MaxFlowInfo maxFlowInfo,
            ObservableCollection<Range> pressure, ContamRVSimReader.MaxPressureInfo maxPressureInfo)
        {
            this.project = project;
            this.maxFlowInfo = maxFlowInfo;
            this.maxPressureInfo = maxPressureInfo;
            this.SpeciesNames = new List<string>();
            UnitStrings names = new UnitStrings();

            for (int i = 0; i < project.ContamElements.nCtms; i++)
            {
                ISpecies species = project.ContamElements.getCtmByIndex(i);
                ContamRVSpecies rvSpecies = species as ContamRVSpecies;
                this.SpeciesNames.Add(species.Name);
                this.speciesLists.Add(new DisplayRangeList(
                    concentration != null && i < concentration.Count ? concentration[i] : null,
                    UnitNamesOf(names, species.GetConcUnitType()), species.DefaultConcentrationUnits, species,
                    ConcentrationConverter.UnitConvert, l => DescribeSpeciesMaximum(rvSpecies, l)));
            }

            this.Pressure = new DisplayRangeList(pressure, names.Pressure, project.PressureUnits, null, PressureConverter.UnitConvert, this.DescribePressureMaximum);
            this.Temperature = new DisplayRangeList(temperature, names.Temperature, project.TemperatureUnits, null, TemperatureConverter.UnitConvert, null);
            this.Density = new DisplayRangeList(density, names.Density, project.DensityUnits, null, DensityConverter.UnitConvert, null);
            this.Airflow = new DisplayRangeList(flow, names.Flow, project.FlowUnits, null, FlowConverter.UnitConvert, this.DescribeFlowMaximum);

            // the largest pressure difference is shown in the pressure units
            this.Pressure.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "UnitIndex")
                {
                    this.Airflow.RefreshMaximum();
                }
            };

            this.ContamNumber = Math.Max(1, Math.Min(contamNumber, this.speciesLists.Count));
        }
        #endregion

        #region Properties
        /// <summary>1-based number of the species shown; 0 when the project has none.</summary>
        public int ContamNumber
        {
            get
            {
                return this.contamNumber;
            }

            set
            {
                if (value < 1 || value > this.speciesLists.Count)
                {
                    return;
                }

                // while the unit list is swapped, the ComboBox's passing selections must not reach the new species
                this.contamNumber = value;
                this.switchingSpecies = true;
                this.OnPropertyChanged("SelectedSpeciesIndex");
                this.OnPropertyChanged("Concentration");
                this.OnPropertyChanged("ConcentrationUnitNames");
                this.switchingSpecies = false;
                this.OnPropertyChanged("ConcentrationUnitIndex");
            }
        }

        /// <summary>0-based index of the species shown (species ComboBox).</summary>
        public int SelectedSpeciesIndex
        {
            get { return this.contamNumber - 1; }
            set { this.ContamNumber = value + 1; }
        }

        public List<string> SpeciesNames { get; private set; }

        /// <summary>Ranges of the species shown, or null when there is none.</summary>
        public DisplayRangeList Concentration
        {
            get { return this.contamNumber > 0 ? this.speciesLists[this.contamNumber - 1] : null; }
        }

        public IList<string> ConcentrationUnitNames
        {
            get { return this.Concentration == null ? null : this.Concentration.UnitNames; }
        }

        public int ConcentrationUnitIndex
        {
            get
            {
                return this.Concentration == null ? -1 : this.Concentration.UnitIndex;
            }

            set
            {
                if (!this.switchingSpecies && this.Concentration != null)
                {
                    this.Concentration.UnitIndex = value;
                }
            }
        }

        public DisplayRangeList Pressure { get; private set; }

        public DisplayRangeList Temperature { get; private set; }

        public DisplayRangeList Density { get; private set; }

        public DisplayRangeList Airflow { get; private set; }

        public ObservableCollection<Range> PressureRangeList { get { return this.Pressure.Ranges; } }

        public ObservableCollection<Range> TemperatureRangeList { get { return this.Temperature.Ranges; } }

        public ObservableCollection<Range> DensityRangeList { get { return this.Density.Ranges; } }

        public ObservableCollection<Range> AirflowRangeList { get { return this.Airflow.Ranges; } }
        #endregion

        #region Methods
        /// <summary>Name of the first quantity whose ranges do not run from the highest bottom down, or null.</summary>
        public string FindMisorderedList()
        {
            for (int i = 0; i < this.speciesLists.Count; i++)
            {
                if (!this.speciesLists[i].IsOrdered)
                {
                    return "Concentration (" + this.SpeciesNames[i] + ")";
                }
            }

            return !this.Pressure.IsOrdered ? "Pressure" : !this.Temperature.IsOrdered ? "Temperature"
                : !this.Density.IsOrdered ? "Density" : !this.Airflow.IsOrdered ? "Airflow" : null;
        }

        /// <summary>Writes the chosen units to the species and the project.</summary>
        public void Apply()
        {
            for (int i = 0; i < this.speciesLists.Count; i++)
            {
                this.project.ContamElements.getCtmByIndex(i).DefaultConcentrationUnits = this.speciesLists[i].Units;
            }

            this.project.PressureUnits = this.Pressure.Units;
            this.project.TemperatureUnits = this.Temperature.Units;
            this.project.DensityUnits = this.Density.Units;
            this.project.FlowUnits = this.Airflow.Units;
        }

        private static string[] UnitNamesOf(UnitStrings names, UnitTypes type)
        {
            switch (type)
            {
                case UnitTypes.ConcentrationMD: return names.ConcentrationMD;
                case UnitTypes.ConcentrationMP: return names.ConcentrationMP;
                case UnitTypes.ConcentrationMDP: return names.ConcentrationMDP;
                case UnitTypes.ConcentrationP: return names.ConcentrationP;
                case UnitTypes.ConcentrationN: return names.ConcentrationN;
                default: return names.ConcentrationM;
            }
        }

        private static string DescribeSpeciesMaximum(ContamRVSpecies s, DisplayRangeList list)
        {
            if (s == null || s.MaxCCLocationType == ContamRVSpecies.MaxCCLocationTypes.NotSet)
            {
                return "Maximum: not found.";
            }

            string place = s.MaxCCLocationType == ContamRVSpecies.MaxCCLocationTypes.Junction ? "junction " : "zone ";
            return "Maximum: " + list.ToDisplay(s.MaxCCValue) + " on " + s.MaxCCDate + " in " + place + s.MaxCCZoneNumber
                + " on level " + s.MaxCCLevelName + ".";
        }

        private string DescribePressureMaximum(DisplayRangeList list)
        {
            ContamRVSimReader.MaxPressureInfo m = this.maxPressureInfo;
            return m == null ? "Maximum: not found." : "Largest absolute zone pressure: " + list.ToDisplay(m.MaxAbs) + " on "
                + m.MaxDate + " in zone " + m.MaxZoneNumber + " on level " + m.MaxLevelName + ".";
        }

        private string DescribeFlowMaximum(DisplayRangeList list)
        {
            ContamRVSimReader.MaxFlowInfo m = this.maxFlowInfo;
            return m == null ? "Maximum: not found." : "Largest flow: " + list.ToDisplay(m.MaxFlow) + " on " + m.MaxFlowDate
                + " through " + m.MaxFlowType + " " + m.MaxFlowNumber + " on level " + m.MaxFlowLevelName + "."
                + Environment.NewLine + "Largest pressure difference: " + this.Pressure.ToDisplay(m.MaxAbsPressDiff) + " on "
                + m.MaxPressDiffDate + " across " + m.MaxPressDiffType + " " + m.MaxPressDiffNumber + " on level "
                + m.MaxPressDiffLevelName + ".";
        }
        #endregion
    }

    /// <summary>
    /// The ranges of one quantity: unit choice (sets Range.Units on every range), editable bottoms, maximum text.
    /// </summary>
    public class DisplayRangeList : ViewModelBase
    {
        #region Data Members
        private readonly ISpecies species;
        private readonly UnitConverterBase.UnitConverterFunction converter;
        private readonly Func<DisplayRangeList, string> describeMaximum;
        private int unitIndex;
        #endregion

        #region Constructors
        public DisplayRangeList(ObservableCollection<Range> ranges, IList<string> unitNames, short units, ISpecies species,
            UnitConverterBase.UnitConverterFunction converter, Func<DisplayRangeList, string> describeMaximum)
        {
            this.Ranges = ranges ?? new ObservableCollection<Range>();
            this.UnitNames = unitNames ?? new string[0];
            this.species = species;
            this.converter = converter;
            this.describeMaximum = describeMaximum;
            this.Entries = new ObservableCollection<DisplayRangeEntry>();
            foreach (Range r in this.Ranges)
            {
                this.Entries.Add(new DisplayRangeEntry(r));
            }

            // Range.Copy does not carry the units: show the copies in the current ones
            this.UnitIndex = units;
        }
        #endregion

        #region Properties
        public ObservableCollection<Range> Ranges { get; private set; }

        public ObservableCollection<DisplayRangeEntry> Entries { get; private set; }

        public IList<string> UnitNames { get; private set; }

        /// <summary>Index of the display unit (negative values, as from an emptied ComboBox, are ignored).</summary>
        public int UnitIndex
        {
            get
            {
                return this.unitIndex;
            }

            set
            {
                if (value < 0)
                {
                    return;
                }

                this.unitIndex = value;
                foreach (Range r in this.Ranges)
                {
                    r.Units = (short)value;
                }

                foreach (DisplayRangeEntry entry in this.Entries)
                {
                    entry.Refresh();
                }

                this.OnPropertyChanged("UnitIndex");
                this.RefreshMaximum();
            }
        }

        public short Units { get { return (short)this.unitIndex; } }

        public string UnitName
        {
            get { return this.unitIndex < this.UnitNames.Count ? this.UnitNames[this.unitIndex] : string.Empty; }
        }

        /// <summary>The quantity's maximum in the display unit (empty when none is known).</summary>
        public string MaximumText
        {
            get
            {
                return this.Ranges.Count == 0 ? "No results of this kind in the simulation file."
                    : this.describeMaximum == null ? string.Empty : this.describeMaximum(this);
            }
        }

        /// <summary>True when the bottoms run from the highest down.</summary>
        public bool IsOrdered
        {
            get
            {
                for (int i = 1; i < this.Ranges.Count; i++)
                {
                    if (this.Ranges[i].Bottom > this.Ranges[i - 1].Bottom)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        #endregion

        #region Methods
        /// <summary>An internal value as text in the display unit, followed by the unit's name.</summary>
        public string ToDisplay(double internalValue)
        {
            if (this.species != null)
            {
                ConcentrationConverter.SpeciesForConversion = this.species;
            }

            return NumberFormater.Format(this.converter(internalValue, this.Units, UnitDirection.ConvertFrom)) + " " + this.UnitName;
        }

        public void RefreshMaximum()
        {
            this.OnPropertyChanged("MaximumText");
        }
        #endregion
    }

    /// <summary>
    /// One colour range: its swatch (Range.PosBrush) and its bottom as text in the display unit.
    /// </summary>
    public class DisplayRangeEntry : ViewModelBase
    {
        public DisplayRangeEntry(Range range)
        {
            this.Range = range;
        }

        public Range Range { get; private set; }

        /// <summary>
        /// The bottom in the display unit; a number typed here is converted to the internal unit and set as
        /// Range.Bottom. Unchanged text and text that is not a number leave the range as it is.
        /// </summary>
        public string BottomText
        {
            get
            {
                return this.Range.BottomString;
            }

            set
            {
                string text = value == null ? string.Empty : value.Trim();
                double number;
                if (text != this.Range.BottomString
                    && (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                        || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)))
                {
                    if (this.Range.SpeciesForConversion != null)
                    {
                        ConcentrationConverter.SpeciesForConversion = this.Range.SpeciesForConversion;
                    }

                    this.Range.Bottom = this.Range.UnitConverterFunction(number, this.Range.Units, UnitDirection.ConvertTo);
                }

                this.Refresh();
            }
        }

        /// <summary>Shows the range's current bottom text.</summary>
        public void Refresh()
        {
            this.OnPropertyChanged("BottomText");
        }
    }
}
