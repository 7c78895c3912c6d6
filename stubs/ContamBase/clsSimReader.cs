// Stand-in for NIST's ContamBase results reader (clsSimReader), written from its callers in ContamRV (src/).
//
// No description of ContamX's own .sim/.rxr/.rz1 files is at hand, so this reader defines plain text
// layouts of its own. All three files are whitespace-separated tokens; '!' starts a comment that runs to
// the end of the line; line breaks carry no meaning. Numbers are read with the invariant culture.
// Units: pressures Pa, temperatures K, densities kg/m3, concentrations kg/kg, flows kg/s, wind m/s and degrees.
//
// .sim (results of one run)
//   ContamRV-sim 1                        magic word, layout version
//   nzone npath njct ndct nctm            counts; must equal the project's zones, paths, junctions (terminals
//                                         included), ducts and species
//   zoneFlow zoneMass link                availability flags, 0 or 1 each
//   startDay nDays dt                     first day of the run (day of year 1..365), number of days (1..365),
//                                         time step of the run in seconds (> 0)
//   then one record a time step, in time order, until the end of the file:
//   step day time                         day of year (1..365; a run may wrap from 365 to 1), seconds of day (0..86400)
//     z nr [P T D] [C1..Cnctm]            nzone records, nr = 1..nzone in order; P T D when zoneFlow = 1,
//                                         concentrations when zoneMass = 1
//     j nr [P T D] [F dP] [C1..Cnctm]     njct records, nr = 1..njct; F dP (terminal flow and pressure
//                                         difference) when link = 1
//     p nr F0 F1 dP                       npath records, only when link = 1
//     d nr F0 F1 dP                       ndct records, only when link = 1
//     a T P Ws Wd [C1..Cnctm]             ambient: temperature, barometric pressure, wind speed, wind direction;
//                                         concentrations when zoneMass = 1
//   Every day of the run has at least one step; within a day the times increase.
//
// .rxr (cross-reference of the 1D zones)
//   ContamRV-rxr 1
//   n1d                                   number of 1D zones
//   zoneNr nCells                         n1d records: a zone of the project with cdaxis > 0, its number of cells
//
// .rz1 (cell concentrations of the 1D zones)
//   ContamRV-rz1 1
//   n1d nctm                              must equal the .rxr and the .sim
//   then one record a time step, the same steps (day, time) as the .sim:
//   step day time
//     zoneNr  nctm x nCells values        per 1D zone in .rxr order: for species 1, its cells, then species 2, ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ContamBase.nsDate;
using ContamBase.nsIcons;
using ContamBase.nsTime;

namespace ContamBase
{
	/// <summary>
	/// Reads a results file (layout above) into memory and hands out the results of the current step.
	/// The current step is <see cref="time_index"/> (1-based from the start of the run), its day <see cref="date"/>;
	/// <see cref="set_day_ofst"/> gives the number of steps before <see cref="date"/>.
	/// </summary>
	public class clsSimReader : ISimReader
	{
		#region Nested types

		/// <summary>A problem in a results file (message without the file name).</summary>
		private sealed class ResultsFormatException : Exception
		{
			public ResultsFormatException(string message) : base(message)
			{
			}
		}

		/// <summary>Results that do not belong to the project (the message lists the differences).</summary>
		private sealed class ProjectMismatchException : Exception
		{
			public ProjectMismatchException(string message) : base(message)
			{
			}
		}

		/// <summary>Reads the tokens of a text file: whitespace separated, '!' to the end of the line is a comment.</summary>
		private sealed class TokenReader : IDisposable
		{
			private static readonly char[] separators = { ' ', '\t', '\r', '\n', '\f', '\v' };
			private readonly StreamReader reader;
			private string[] parts;
			private int position;
			private int line;

			public TokenReader(string path)
			{
				this.reader = new StreamReader(path);
			}

			/// <summary>The next token, null at the end of the file.</summary>
			public string Next()
			{
				while (this.parts == null || this.position >= this.parts.Length)
				{
					string text = this.reader.ReadLine();
					if (text == null)
					{
						return null;
					}

					this.line++;
					int bang = text.IndexOf('!');
					if (bang >= 0)
					{
						text = text.Substring(0, bang);
					}

					this.parts = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
					this.position = 0;
				}

				return this.parts[this.position++];
			}

			public string Need(string what)
			{
				string token = this.Next();
				if (token == null)
				{
					throw this.Fail("the file ends where " + what + " should be");
				}

				return token;
			}

			public void Keyword(string keyword)
			{
				string token = this.Need("\"" + keyword + "\"");
				if (!string.Equals(token, keyword, StringComparison.OrdinalIgnoreCase))
				{
					throw this.Fail("\"" + keyword + "\" expected, \"" + token + "\" found");
				}
			}

			public int Int(string what, int min, int max)
			{
				string token = this.Need(what);
				int value;
				if (!int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					throw this.Fail(what + ": \"" + token + "\" is not a whole number");
				}

				if (min == max && value != min)
				{
					throw this.Fail(what + ": " + min + " expected, " + value + " found");
				}

				if (value < min || value > max)
				{
					throw this.Fail(what + " " + value + " is outside " + min + ".." + max);
				}

				return value;
			}

			public float Float(string what)
			{
				string token = this.Need(what);
				float value;
				if (!float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					throw this.Fail(what + ": \"" + token + "\" is not a number");
				}

				return value;
			}

			public void Floats(float[] target, int offset, int count, string what)
			{
				for (int i = 0; i < count; i++)
				{
					target[offset + i] = this.Float(what);
				}
			}

			public ResultsFormatException Fail(string message)
			{
				return new ResultsFormatException("line " + this.line + ": " + message);
			}

			public void Dispose()
			{
				this.reader.Dispose();
			}
		}

		/// <summary>The results of one time step.</summary>
		private sealed class SimStep
		{
			public short Day;
			public int DayOffset;
			public int Time;
			public float[] Zones;    // per zone: P T D C1..Cn
			public float[] Jcts;     // per junction: P T D F dP C1..Cn
			public float[] Paths;    // per path: F0 F1 dP
			public float[] Ducts;    // per duct: F0 F1 dP
			public float[] Ambient;  // T P Ws Wd C1..Cn
		}

		/// <summary>Everything read from one .sim file.</summary>
		private sealed class SimData
		{
			public int NZone, NPath, NJct, NDct, NCtm;
			public bool ZoneFlow, ZoneMass, Link;
			public short StartDay;
			public int NDays;
			public int Dt;
			public List<SimStep> Steps = new List<SimStep>();
			public int[] DayFirstStep;
			public int[] DayStepCount;
		}

		/// <summary>One 1D zone of the .rxr.</summary>
		private sealed class RxrEntry
		{
			public int ZoneNr;
			public int Cells;
		}

		/// <summary>Everything read from one .rz1 file, kept while the file and the open results stay the same.</summary>
		private sealed class Rz1Data
		{
			public string Path;
			public DateTime Stamp;
			public int SimGeneration;
			public int[] Offsets;          // start of each 1D zone (in .rxr order) in a step's values
			public List<float[]> Steps = new List<float[]>();
		}

		private const int ZoneStride = 3;      // P T D, then the species
		private const int JctStride = 5;       // P T D F dP, then the species
		private const int LinkStride = 3;      // F0 F1 dP
		private const int AmbientStride = 4;   // T P Ws Wd, then the species
		private const int DaysInYear = 365;

		#endregion

		#region Fields

		/// <summary>Day of the year of the current step.</summary>
		protected short date;

		/// <summary>Number of steps of the run before <see cref="date"/> (set from <see cref="set_day_ofst"/>).</summary>
		protected int nstep;

		/// <summary>The current step, 1-based from the start of the run.</summary>
		protected int time_index;

		private SimData sim;
		private clsProject project;
		private int simGeneration;
		private List<RxrEntry> rxr;
		private Rz1Data rz1;

		#endregion

		#region Constructor

		public clsSimReader()
		{
			this.AmbientConcentrations = new float[0];
		}

		#endregion

		#region Properties

		public int nzone { get; private set; }
		public int npath { get; private set; }
		public int njct { get; private set; }
		public int ndct { get; private set; }
		public int NumberOfContams { get; private set; }

		public bool ZoneFlowDataAvailable { get; private set; }
		public bool ZoneMassDataAvailable { get; private set; }
		public bool LinkDataAvailable { get; private set; }

		/// <summary>First day of the run (day of year); 0 while no results are open.</summary>
		public short StartDate { get; private set; }

		/// <summary>Number of days of the run.</summary>
		public int OverallDeltaDays { get; private set; }

		/// <summary>Number of time steps in the results.</summary>
		public int NumberOfTimeSteps
		{
			get { return this.sim == null ? 0 : this.sim.Steps.Count; }
		}

		/// <summary>The results file that is open, empty if none.</summary>
		public string SimFileName { get; private set; } = string.Empty;

		public short DateIndex
		{
			get { return this.date; }
		}

		public int TimeIndex
		{
			get { return this.time_index; }
		}

		/// <summary>Seconds of the day of the current step.</summary>
		public int CurrentTime
		{
			get
			{
				SimStep step = this.CurrentStep();
				return step == null ? 0 : step.Time;
			}
		}

		public string currentTimeString
		{
			get { return TimeUtilities.IntTimeToStringTime(this.CurrentTime); }
		}

		// Ambient conditions of the current step (ReadCurrentAmbientConditions).
		public float AmbientTemperature { get; private set; }
		public float AmbientPressure { get; private set; }
		public float WindSpeed { get; private set; }
		public float WindDirection { get; private set; }
		public float[] AmbientConcentrations { get; private set; }

		#endregion

		#region Open / close

		public virtual ISimReader CreateNew()
		{
			return new clsSimReader();
		}

		public bool SimOpen(string path, clsProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			SimData data;
			try
			{
				data = ReadSimFile(path, project);
			}
			catch (ProjectMismatchException e)
			{
				Report("The results file " + path + " does not belong to this project:" + e.Message);
				return false;
			}
			catch (ResultsFormatException e)
			{
				Report("The results file " + path + " cannot be read: " + e.Message);
				return false;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Report("The results file " + path + " cannot be opened: " + e.Message);
				return false;
			}

			this.sim = data;
			this.project = project;
			this.simGeneration++;
			this.rz1 = null;
			this.SimFileName = path;
			this.nzone = data.NZone;
			this.npath = data.NPath;
			this.njct = data.NJct;
			this.ndct = data.NDct;
			this.NumberOfContams = data.NCtm;
			this.ZoneFlowDataAvailable = data.ZoneFlow;
			this.ZoneMassDataAvailable = data.ZoneMass;
			this.LinkDataAvailable = data.Link;
			this.StartDate = data.StartDay;
			this.OverallDeltaDays = data.NDays;
			this.AmbientConcentrations = new float[data.NCtm];

			this.time_index = 1;
			this.date = data.Steps[0].Day;
			this.nstep = this.set_day_ofst();
			return true;
		}

		public void SimClose()
		{
			this.sim = null;
			this.project = null;
			this.simGeneration++;
			this.rz1 = null;
			this.rxr = null;
			this.SimFileName = string.Empty;
			this.nzone = this.npath = this.njct = this.ndct = this.NumberOfContams = 0;
			this.ZoneFlowDataAvailable = this.ZoneMassDataAvailable = this.LinkDataAvailable = false;
			this.StartDate = 0;
			this.OverallDeltaDays = 0;
			this.date = 0;
			this.nstep = 0;
			this.time_index = 0;
		}

		#endregion

		#region Date and time

		/// <summary>Number of steps of the run before the first step of <see cref="date"/> (0 for a day outside the run).</summary>
		protected int set_day_ofst()
		{
			int offset = this.DayOffset(this.date);
			return offset < 0 ? 0 : this.sim.DayFirstStep[offset];
		}

		public void SetTimeIndex(int index)
		{
			if (this.sim == null)
			{
				return;
			}

			bool endOfSim = false;
			if (index < 1)
			{
				index = 1;
			}
			else if (index > this.sim.Steps.Count)
			{
				index = this.sim.Steps.Count;
				endOfSim = true;
			}

			this.MoveTo(index, endOfSim);
		}

		public void SetDate(string dateText)
		{
			short day;
			if (dateText != null && DateUtilities.TryStringDateToIntDate(dateText.Trim(), out day))
			{
				this.SetDate(day);
			}
		}

		public void SetDate(short day)
		{
			int offset = this.DayOffset(day);
			if (offset < 0)
			{
				return;
			}

			this.MoveTo(this.StepAtOrBefore(offset, this.CurrentTime), false);
		}

		public void SetTime(string timeText)
		{
			int seconds;
			int offset = this.DayOffset(this.date);
			if (offset < 0 || timeText == null || !TimeUtilities.TryStringTimeToIntTime(timeText.Trim(), out seconds))
			{
				return;
			}

			this.MoveTo(this.StepAtOrBefore(offset, seconds), false);
		}

		public List<int> TimesInCurrentDay()
		{
			List<int> times = new List<int>();
			int offset = this.DayOffset(this.date);
			if (offset >= 0)
			{
				int first = this.sim.DayFirstStep[offset];
				for (int i = 0; i < this.sim.DayStepCount[offset]; i++)
				{
					times.Add(this.sim.Steps[first + i].Time);
				}
			}

			return times;
		}

		public List<short> DaysInSim()
		{
			List<short> days = new List<short>();
			for (int i = 0; i < this.OverallDeltaDays; i++)
			{
				days.Add(AddDays(this.StartDate, i));
			}

			return days;
		}

		/// <summary>Makes step <paramref name="index"/> (1-based) current and tells the project.</summary>
		private void MoveTo(int index, bool endOfSim)
		{
			this.time_index = index;
			this.date = this.sim.Steps[index - 1].Day;
			this.nstep = this.set_day_ofst();

			List<int> times = this.TimesInCurrentDay();
			this.project.OnSimDateTimeValueChange(
				this.date,
				this.time_index,
				TimeUtilities.IntTimeToStringTime(times[0]),
				TimeUtilities.IntTimeToStringTime(times[times.Count - 1]),
				this.sim.Steps.Count,
				endOfSim);
		}

		/// <summary>The 1-based step of the day with the latest time not after <paramref name="seconds"/>, else the day's first step.</summary>
		private int StepAtOrBefore(int dayOffset, int seconds)
		{
			int first = this.sim.DayFirstStep[dayOffset];
			int found = first;
			for (int i = 0; i < this.sim.DayStepCount[dayOffset]; i++)
			{
				if (this.sim.Steps[first + i].Time <= seconds)
				{
					found = first + i;
				}
			}

			return found + 1;
		}

		/// <summary>Days from the start of the run to <paramref name="day"/>, -1 if the day is not in the run (or nothing is open).</summary>
		private int DayOffset(short day)
		{
			if (this.sim == null || day < 1 || day > DaysInYear)
			{
				return -1;
			}

			int offset = (day - this.sim.StartDay + DaysInYear) % DaysInYear;
			return offset < this.sim.NDays ? offset : -1;
		}

		private static short AddDays(short day, int days)
		{
			return (short)((day - 1 + days) % DaysInYear + 1);
		}

		/// <summary>The step at <see cref="time_index"/> (clamped to the run), null while nothing is open.</summary>
		private SimStep CurrentStep()
		{
			return this.sim == null ? null : this.sim.Steps[this.CurrentStepIndex()];
		}

		/// <summary>0-based index of the step at <see cref="time_index"/>, clamped to the run (a run is open).</summary>
		private int CurrentStepIndex()
		{
			return Math.Max(1, Math.Min(this.time_index, this.sim.Steps.Count)) - 1;
		}

		#endregion

		#region Results of the current step

		public void ReadAllCurrentNodeConditions()
		{
			SimStep step = this.CurrentStep();
			if (step == null || !this.ZoneFlowDataAvailable)
			{
				return;
			}

			for (int i = 1; i <= this.nzone; i++)
			{
				Zone zone = this.project.ZoneList[i];
				int at = (i - 1) * (ZoneStride + this.NumberOfContams);
				zone.PressureResult = step.Zones[at];
				zone.TemperatureResult = step.Zones[at + 1];
				zone.DensityResult = step.Zones[at + 2];
			}

			for (int i = 1; i <= this.njct; i++)
			{
				Junction jct = this.project.JctList[i];
				int at = (i - 1) * (JctStride + this.NumberOfContams);
				jct.PressureResult = step.Jcts[at];
				jct.TemperatureResult = step.Jcts[at + 1];
				jct.DensityResult = step.Jcts[at + 2];
			}
		}

		public void ReadAllCurrentNodeConcentrations()
		{
			SimStep step = this.CurrentStep();
			if (step == null || !this.ZoneMassDataAvailable)
			{
				return;
			}

			int n = this.NumberOfContams;
			for (int i = 1; i <= this.nzone; i++)
			{
				Zone zone = this.project.ZoneList[i];
				zone.ConcentrationResults = Fill(zone.ConcentrationResults, step.Zones, (i - 1) * (ZoneStride + n) + ZoneStride, n);
			}

			for (int i = 1; i <= this.njct; i++)
			{
				Junction jct = this.project.JctList[i];
				jct.ConcentrationResults = Fill(jct.ConcentrationResults, step.Jcts, (i - 1) * (JctStride + n) + JctStride, n);
			}
		}

		public void ReadAllCurrentLinkFlows()
		{
			SimStep step = this.CurrentStep();
			if (step == null || !this.LinkDataAvailable)
			{
				return;
			}

			for (int i = 1; i <= this.npath; i++)
			{
				nsIcons.Path path = this.project.PathList[i];
				int at = (i - 1) * LinkStride;
				path.Flow0Result = step.Paths[at];
				path.Flow1Result = step.Paths[at + 1];
				path.PressureDiffResult = step.Paths[at + 2];
			}

			for (int i = 1; i <= this.ndct; i++)
			{
				Duct duct = this.project.DuctList[i];
				int at = (i - 1) * LinkStride;
				duct.Flow0Result = step.Ducts[at];
				duct.Flow1Result = step.Ducts[at + 1];
				duct.PressureDiffResult = step.Ducts[at + 2];
			}

			for (int i = 1; i <= this.njct; i++)
			{
				Junction jct = this.project.JctList[i];
				int at = (i - 1) * (JctStride + this.NumberOfContams);
				jct.FlowResult = step.Jcts[at + 3];
				jct.PressureDiffResult = step.Jcts[at + 4];
			}
		}

		public void ReadCurrentAmbientConditions()
		{
			SimStep step = this.CurrentStep();
			if (step == null)
			{
				return;
			}

			this.AmbientTemperature = step.Ambient[0];
			this.AmbientPressure = step.Ambient[1];
			this.WindSpeed = step.Ambient[2];
			this.WindDirection = step.Ambient[3];
			this.AmbientConcentrations = Fill(this.AmbientConcentrations, step.Ambient, AmbientStride, this.NumberOfContams);
		}

		private static float[] Fill(float[] target, float[] source, int offset, int count)
		{
			if (target == null || target.Length != count)
			{
				target = new float[count];
			}

			Array.Copy(source, offset, target, 0, count);
			return target;
		}

		#endregion

		#region 1D zones

		public bool ReadRxr(string path, IconList<Zone> zoneList)
		{
			List<RxrEntry> entries = new List<RxrEntry>();
			try
			{
				using (TokenReader tokens = new TokenReader(path))
				{
					tokens.Keyword("ContamRV-rxr");
					tokens.Int("layout version", 1, 1);
					int count = tokens.Int("number of 1D zones", 0, int.MaxValue);
					HashSet<int> seen = new HashSet<int>();
					for (int i = 0; i < count; i++)
					{
						RxrEntry entry = new RxrEntry();
						entry.ZoneNr = tokens.Int("zone number", 1, zoneList.Count);
						entry.Cells = tokens.Int("number of cells", 1, int.MaxValue);
						if (!seen.Add(entry.ZoneNr))
						{
							throw tokens.Fail("zone " + entry.ZoneNr + " is listed twice");
						}

						if (zoneList[entry.ZoneNr].cdaxis <= 0)
						{
							throw tokens.Fail("zone " + entry.ZoneNr + " is not a 1D zone of the project");
						}

						entries.Add(entry);
					}

					if (tokens.Next() != null)
					{
						throw tokens.Fail("more data than " + count + " 1D zones");
					}
				}
			}
			catch (ResultsFormatException e)
			{
				Report("The 1D zone cross-reference file " + path + " cannot be read: " + e.Message);
				return true;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Report("The 1D zone cross-reference file " + path + " cannot be opened: " + e.Message);
				return true;
			}

			foreach (RxrEntry entry in entries)
			{
				Zone zone = zoneList[entry.ZoneNr];
				zone.numberOfCells = entry.Cells;
				zone.cellData = null;
			}

			this.rxr = entries;
			this.rz1 = null;
			return false;
		}

		public bool ReadRz1(string path, int contamNumber, IconList<Zone> zoneList)
		{
			if (this.rxr == null)
			{
				Report("The 1D zone results " + path + " need the cross-reference file (.rxr) read first.");
				return true;
			}

			if (this.sim == null)
			{
				Report("The 1D zone results " + path + " need the results file (.sim) open first.");
				return true;
			}

			if (contamNumber < 1 || contamNumber > this.NumberOfContams)
			{
				Report("The 1D zone results have no species " + contamNumber + ".");
				return true;
			}

			if (!this.LoadRz1(path))
			{
				return true;
			}

			float[] values = this.rz1.Steps[this.CurrentStepIndex()];
			for (int k = 0; k < this.rxr.Count; k++)
			{
				RxrEntry entry = this.rxr[k];
				Zone zone = zoneList[entry.ZoneNr];
				zone.numberOfCells = entry.Cells;
				zone.cellData = Fill(zone.cellData, values, this.rz1.Offsets[k] + (contamNumber - 1) * entry.Cells, entry.Cells);
			}

			return false;
		}

		/// <summary>Reads the .rz1 unless the same file was read for the open results; false (and a message) on failure.</summary>
		private bool LoadRz1(string path)
		{
			string fullPath;
			DateTime stamp;
			try
			{
				fullPath = System.IO.Path.GetFullPath(path);
				stamp = File.GetLastWriteTimeUtc(fullPath);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Report("The 1D zone results file " + path + " cannot be opened: " + e.Message);
				return false;
			}

			if (this.rz1 != null && this.rz1.Path == fullPath && this.rz1.Stamp == stamp && this.rz1.SimGeneration == this.simGeneration)
			{
				return true;
			}

			try
			{
				this.rz1 = this.ReadRz1File(fullPath);
				this.rz1.Stamp = stamp;
				return true;
			}
			catch (ResultsFormatException e)
			{
				this.rz1 = null;
				Report("The 1D zone results file " + path + " cannot be read: " + e.Message);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				this.rz1 = null;
				Report("The 1D zone results file " + path + " cannot be opened: " + e.Message);
			}

			return false;
		}

		private Rz1Data ReadRz1File(string fullPath)
		{
			Rz1Data data = new Rz1Data();
			data.Path = fullPath;
			data.SimGeneration = this.simGeneration;
			data.Offsets = new int[this.rxr.Count];
			int nctm = this.NumberOfContams;
			int size = 0;
			for (int k = 0; k < this.rxr.Count; k++)
			{
				data.Offsets[k] = size;
				size += this.rxr[k].Cells * nctm;
			}

			using (TokenReader tokens = new TokenReader(fullPath))
			{
				tokens.Keyword("ContamRV-rz1");
				tokens.Int("layout version", 1, 1);
				tokens.Int("number of 1D zones (as in the .rxr)", this.rxr.Count, this.rxr.Count);
				tokens.Int("number of species (as in the .sim)", nctm, nctm);
				for (string token = tokens.Next(); token != null; token = tokens.Next())
				{
					if (!string.Equals(token, "step", StringComparison.OrdinalIgnoreCase))
					{
						throw tokens.Fail("\"step\" expected, \"" + token + "\" found");
					}

					int n = data.Steps.Count;
					if (n >= this.sim.Steps.Count)
					{
						throw tokens.Fail("more time steps than the " + this.sim.Steps.Count + " of the results file");
					}

					SimStep simStep = this.sim.Steps[n];
					int day = tokens.Int("day", 1, DaysInYear);
					int time = tokens.Int("time", 0, 86400);
					if (day != simStep.Day || time != simStep.Time)
					{
						throw tokens.Fail("step " + (n + 1) + " is day " + day + " " + time + " s, the results file has day " + simStep.Day + " " + simStep.Time + " s");
					}

					float[] values = new float[size];
					for (int k = 0; k < this.rxr.Count; k++)
					{
						tokens.Int("zone number of the .rxr", this.rxr[k].ZoneNr, this.rxr[k].ZoneNr);
						tokens.Floats(values, data.Offsets[k], this.rxr[k].Cells * nctm, "cell concentration");
					}

					data.Steps.Add(values);
				}

				if (data.Steps.Count != this.sim.Steps.Count)
				{
					throw tokens.Fail(data.Steps.Count + " time steps, the results file has " + this.sim.Steps.Count);
				}
			}

			return data;
		}

		#endregion

		#region Reading the .sim

		/// <summary>Reads a .sim; throws ProjectMismatchException when its counts differ from the project's.</summary>
		private static SimData ReadSimFile(string path, clsProject project)
		{
			SimData data = new SimData();
			using (TokenReader tokens = new TokenReader(path))
			{
				tokens.Keyword("ContamRV-sim");
				tokens.Int("layout version", 1, 1);
				data.NZone = tokens.Int("number of zones", 0, int.MaxValue);
				data.NPath = tokens.Int("number of paths", 0, int.MaxValue);
				data.NJct = tokens.Int("number of junctions", 0, int.MaxValue);
				data.NDct = tokens.Int("number of ducts", 0, int.MaxValue);
				data.NCtm = tokens.Int("number of species", 0, int.MaxValue);
				data.ZoneFlow = tokens.Int("zone flow flag", 0, 1) == 1;
				data.ZoneMass = tokens.Int("zone mass flag", 0, 1) == 1;
				data.Link = tokens.Int("link flag", 0, 1) == 1;
				data.StartDay = (short)tokens.Int("start day", 1, DaysInYear);
				data.NDays = tokens.Int("number of days", 1, DaysInYear);
				data.Dt = tokens.Int("time step", 1, int.MaxValue);
				string mismatch = CompareWithProject(data, project);
				if (mismatch.Length > 0)
				{
					throw new ProjectMismatchException(mismatch);
				}

				data.DayFirstStep = new int[data.NDays];
				data.DayStepCount = new int[data.NDays];

				for (string token = tokens.Next(); token != null; token = tokens.Next())
				{
					if (!string.Equals(token, "step", StringComparison.OrdinalIgnoreCase))
					{
						throw tokens.Fail("\"step\" expected, \"" + token + "\" found");
					}

					data.Steps.Add(ReadStep(tokens, data));
				}

				if (data.Steps.Count == 0)
				{
					throw tokens.Fail("no time steps");
				}

				int lastDay = data.Steps[data.Steps.Count - 1].DayOffset;
				if (lastDay != data.NDays - 1)
				{
					throw tokens.Fail("the time steps stop after day " + data.Steps[data.Steps.Count - 1].Day + ", day " + (lastDay + 1) + " of a run of " + data.NDays + " days");
				}
			}

			return data;
		}

		private static SimStep ReadStep(TokenReader tokens, SimData data)
		{
			SimStep step = new SimStep();
			step.Day = (short)tokens.Int("day", 1, DaysInYear);
			step.Time = tokens.Int("time", 0, 86400);
			step.DayOffset = (step.Day - data.StartDay + DaysInYear) % DaysInYear;
			if (step.DayOffset >= data.NDays)
			{
				throw tokens.Fail("day " + step.Day + " is not in the run (" + data.NDays + " days from day " + data.StartDay + ")");
			}

			int index = data.Steps.Count;
			if (index == 0)
			{
				if (step.DayOffset != 0)
				{
					throw tokens.Fail("the first time step is not on the start day " + data.StartDay);
				}
			}
			else
			{
				SimStep previous = data.Steps[index - 1];
				if (step.DayOffset == previous.DayOffset)
				{
					if (step.Time <= previous.Time)
					{
						throw tokens.Fail("the times of day " + step.Day + " do not increase");
					}
				}
				else if (step.DayOffset != previous.DayOffset + 1)
				{
					throw tokens.Fail("day " + step.Day + " follows day " + previous.Day + ": a day of the run has no time step");
				}
			}

			if (data.DayStepCount[step.DayOffset] == 0)
			{
				data.DayFirstStep[step.DayOffset] = index;
			}

			data.DayStepCount[step.DayOffset]++;

			int n = data.NCtm;
			step.Zones = new float[data.NZone * (ZoneStride + n)];
			for (int i = 0; i < data.NZone; i++)
			{
				int at = i * (ZoneStride + n);
				tokens.Keyword("z");
				tokens.Int("zone number", i + 1, i + 1);
				if (data.ZoneFlow)
				{
					tokens.Floats(step.Zones, at, ZoneStride, "zone pressure, temperature, density");
				}

				if (data.ZoneMass)
				{
					tokens.Floats(step.Zones, at + ZoneStride, n, "zone concentration");
				}
			}

			step.Jcts = new float[data.NJct * (JctStride + n)];
			for (int i = 0; i < data.NJct; i++)
			{
				int at = i * (JctStride + n);
				tokens.Keyword("j");
				tokens.Int("junction number", i + 1, i + 1);
				if (data.ZoneFlow)
				{
					tokens.Floats(step.Jcts, at, 3, "junction pressure, temperature, density");
				}

				if (data.Link)
				{
					tokens.Floats(step.Jcts, at + 3, 2, "terminal flow, pressure difference");
				}

				if (data.ZoneMass)
				{
					tokens.Floats(step.Jcts, at + JctStride, n, "junction concentration");
				}
			}

			step.Paths = ReadLinks(tokens, "p", "path", data.Link ? data.NPath : 0);
			step.Ducts = ReadLinks(tokens, "d", "duct", data.Link ? data.NDct : 0);

			step.Ambient = new float[AmbientStride + n];
			tokens.Keyword("a");
			tokens.Floats(step.Ambient, 0, AmbientStride, "ambient temperature, pressure, wind speed, wind direction");
			if (data.ZoneMass)
			{
				tokens.Floats(step.Ambient, AmbientStride, n, "ambient concentration");
			}

			return step;
		}

		private static float[] ReadLinks(TokenReader tokens, string keyword, string what, int count)
		{
			float[] values = new float[count * LinkStride];
			for (int i = 0; i < count; i++)
			{
				tokens.Keyword(keyword);
				tokens.Int(what + " number", i + 1, i + 1);
				tokens.Floats(values, i * LinkStride, LinkStride, what + " flows and pressure difference");
			}

			return values;
		}

		/// <summary>The differences between the counts of the results and of the project, empty if none.</summary>
		private static string CompareWithProject(SimData data, clsProject project)
		{
			string text = string.Empty;
			text += CompareCount("zones", data.NZone, project.ZoneList.Count);
			text += CompareCount("flow paths", data.NPath, project.PathList.Count);
			text += CompareCount("junctions and terminals", data.NJct, project.JctList.Count);
			text += CompareCount("duct segments", data.NDct, project.DuctList.Count);
			text += CompareCount("species", data.NCtm, project.ContamElements.nCtms);
			return text;
		}

		private static string CompareCount(string what, int inResults, int inProject)
		{
			return inResults == inProject
				? string.Empty
				: Environment.NewLine + "it has " + inResults + " " + what + ", the project " + inProject + ".";
		}

		/// <summary>Passes an error to the user through clsProject.MessagePasser.</summary>
		private static void Report(string message)
		{
			clsProject.MessagePasser.SendMessage(UserIO.Error, message);
		}

		#endregion
	}
}
