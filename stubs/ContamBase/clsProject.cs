// Stand-in for NIST's ContamBase library (written from its callers): a CONTAM project (.prj) and its results.
using System;
using ContamBase.nsIcons;
using ContamBase.nsLevel;
using ContamBase.nsLibraries;

namespace ContamBase
{
	/// <summary>Tells that the current date or time step of the results changed.</summary>
	/// <param name="CurrentDate">Day of the year.</param>
	/// <param name="Time_index">1-based time step counted from the start of the run.</param>
	/// <param name="BeginningOfDay">Time of the day's first step ("HH:MM:SS").</param>
	/// <param name="EndOfDay">Time of the day's last step.</param>
	/// <param name="NumberOfTimeSteps">Number of steps of the run.</param>
	/// <param name="bolEndOfSim">True when a move went past the last step.</param>
	public delegate void SimDateTimeValueChangeHandler(short CurrentDate, int Time_index, string BeginningOfDay, string EndOfDay, int NumberOfTimeSteps, bool bolEndOfSim);

	/// <summary>The run control data of the project file that the viewer uses.</summary>
	public class RunControl
	{
		/// <summary>1 when 1D zones are simulated.</summary>
		public int sim_1dz;
	}

	/// <summary>A CONTAM project: levels with their icons, zones, paths, junctions, ducts, contaminants, and the results reader.</summary>
	public class clsProject
	{
		/// <summary>Messages of the data layer for the user.</summary>
		public static readonly UserIO MessagePasser = new UserIO();

		#region Fields
		public readonly clsConfiguration Configuration;

		/// <summary>The contaminants (species of the contaminant list).</summary>
		public clsContamLibrary ContamElements = new clsContamLibrary();

		public RunControl RunControlData = new RunControl();

		/// <summary>Levels by number; levels[1] is the lowest.</summary>
		public IconList<ILevel> levels = new IconList<ILevel>();

		public IconList<Zone> ZoneList = new IconList<Zone>();
		public IconList<Path> PathList = new IconList<Path>();

		/// <summary>Duct junctions and terminals.</summary>
		public IconList<Junction> JctList = new IconList<Junction>();
		public IconList<Duct> DuctList = new IconList<Duct>();

		/// <summary>Cell arrays of one level (see UseSkecthArrays).</summary>
		public SketchArrays SketchArrays = new SketchArrays(0, 0);
		#endregion

		public clsProject(clsConfiguration configuration)
		{
			this.Configuration = configuration ?? new clsConfiguration();
			this.PressureUnits = 0;
			this.PressureDiffUnits = 0;
			this.TemperatureUnits = 1;
			this.DensityUnits = 0;
			this.FlowUnits = 0;
		}

		/// <summary>Raised by the results reader (through OnSimDateTimeValueChange) when the date or time step changes.</summary>
		public event SimDateTimeValueChangeHandler SimDateTimeValueChange;

		#region Properties
		/// <summary>The results reader (set by OverrideSimReaderOnject).</summary>
		public ISimReader Results { get; private set; }

		/// <summary>Display unit index of pressures (UnitStrings.Pressure), default Pa.</summary>
		public short PressureUnits { get; set; }

		/// <summary>Display unit index of pressure differences (UnitStrings.PressureDifference), default Pa.</summary>
		public short PressureDiffUnits { get; set; }

		/// <summary>Display unit index of temperatures (UnitStrings.Temperature), default °C.</summary>
		public short TemperatureUnits { get; set; }

		/// <summary>Display unit index of densities (UnitStrings.Density), default kg/m³.</summary>
		public short DensityUnits { get; set; }

		/// <summary>Display unit index of flows (UnitStrings.Flow), default kg/s.</summary>
		public short FlowUnits { get; set; }
		#endregion

		#region Methods
		/// <summary>Makes <paramref name="reader"/> (this very object) the project's Results.</summary>
		public void OverrideSimReaderOnject(ISimReader reader)
		{
			this.Results = reader;
		}

		/// <summary>Raises SimDateTimeValueChange; the results reader calls it on every move.</summary>
		public void OnSimDateTimeValueChange(short CurrentDate, int Time_index, string BeginningOfDay, string EndOfDay, int NumberOfTimeSteps, bool bolEndOfSim)
		{
			SimDateTimeValueChangeHandler handler = this.SimDateTimeValueChange;
			if (handler != null)
			{
				handler(CurrentDate, Time_index, BeginningOfDay, EndOfDay, NumberOfTimeSteps, bolEndOfSim);
			}
		}

		/// <summary>
		/// Reads a CONTAM project file. Returns false on success; on a missing file or bad content it reports
		/// through MessagePasser (severity Error) and returns true.
		/// </summary>
		/// <param name="path">The .prj file.</param>
		/// <param name="unused">Kept for the callers' signature; it has no effect.</param>
		public bool prjRead(string path, bool unused)
		{
			this.Clear();
			string problem;
			if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
			{
				problem = "Project file not found: " + path;
			}
			else
			{
				try
				{
					PrjFileReader.Read(System.IO.File.ReadAllLines(path), this);
					return false;
				}
				catch (PrjFormatException e)
				{
					problem = "Cannot read project file " + path + Environment.NewLine + e.Message;
				}
				catch (System.IO.IOException e)
				{
					problem = "Cannot read project file " + path + Environment.NewLine + e.Message;
				}
				catch (UnauthorizedAccessException e)
				{
					problem = "Cannot read project file " + path + Environment.NewLine + e.Message;
				}
			}

			this.Clear();
			MessagePasser.SendMessage(UserIO.Error, problem);
			return true;
		}

		/// <summary>
		/// Allocates SketchArrays sized over the icons of all levels ([max row + 2, max col + 2]); when
		/// <paramref name="LoadLowestLevel"/> is true also loads levels[1].
		/// </summary>
		public void UseSkecthArrays(bool LoadLowestLevel)
		{
			int maxRow = 0, maxCol = 0;
			foreach (ILevel level in this.levels)
			{
				foreach (clsIcon icon in level.Icons)
				{
					maxRow = Math.Max(maxRow, icon.row);
					maxCol = Math.Max(maxCol, icon.col);
				}
			}

			this.SketchArrays = new SketchArrays(maxRow, maxCol);
			if (LoadLowestLevel && this.levels.Count > 0)
			{
				this.SketchArrays.LoadLevel(this.levels[1]);
			}
		}

		private void Clear()
		{
			this.ContamElements.Clear();
			this.RunControlData = new RunControl();
			this.levels.Clear();
			this.ZoneList.Clear();
			this.PathList.Clear();
			this.JctList.Clear();
			this.DuctList.Clear();
			this.SketchArrays = new SketchArrays(0, 0);
		}
		#endregion
	}
}
