// Stand-in for NIST's ContamBase library (written from its callers): the reader of CONTAM project (.prj) files.
//
// What is read (the facts about the file come from public third-party sources such as NREL OpenStudio's
// src/airflow/contam reader; the code is our own):
//   header and run control: the fixed sequence of values before the first -999; only sim_1dz is kept,
//   contaminant list and species, levels with their icons, zones, flow paths, duct junctions (with
//   terminals) and duct segments. The other sections are skipped through their closing "-999" line.
//   '!' starts a comment; a line whose first non-blank character is '!' is a comment line.
//
// Direction codes. CONTAM stores the positive flow direction of paths, duct segments (dir) and
// terminals (fdir) as 1..6 = +X (east), +Y (north), +Z (up), -X (west), -Y (south), -Z (down), so the
// opposite of d is d + 3 (wrapping by 6). Path.path_direction is drawn as wnw1 "<", wna1/wna2 "^", W ">",
// wup/wlo "V" and reverses by +3 as well, so:
//   1 east  -> W    (3, ">")      4 west  -> wnw1 (0, "<")
//   2 north -> wna1 (1, "^")      5 south -> wup  (4, "V")
//   3 up    -> wna2 (2, "^")      6 down  -> wlo  (5, "V")
// which keeps "reverse = +3" true on both sides. Any other value (0 = not set) becomes W (east).
using System;
using System.Collections.Generic;
using System.Globalization;
using ContamBase.nsElements;
using ContamBase.nsIcons;
using ContamBase.nsLevel;
using ContamBase.nsUnits;

namespace ContamBase
{
	/// <summary>Bad content in a project file; the message names the line.</summary>
	public class PrjFormatException : Exception
	{
		public PrjFormatException(string message)
			: base(message)
		{
		}
	}

	/// <summary>Reads the parts of a .prj file the viewer needs into a clsProject.</summary>
	internal sealed class PrjFileReader
	{
		private const int FirstTerminalIcon = 162;
		private const int LastTerminalIcon = 164;
		private const int FirstJunctionIcon = 158;

		private readonly string[] lines;
		private readonly Queue<string> pending = new Queue<string>();
		private int next;

		private PrjFileReader(string[] lines)
		{
			this.lines = lines;
		}

		/// <summary>Reads <paramref name="lines"/> into <paramref name="project"/>; throws PrjFormatException on bad content.</summary>
		public static void Read(string[] lines, clsProject project)
		{
			new PrjFileReader(lines).ReadProject(project);
		}

		/// <summary>Maps a CONTAM direction code (1..6) onto Path.path_direction (see the file header).</summary>
		public static Path.path_direction DirectionFromPrj(int code)
		{
			switch (code)
			{
				case 2:
					return Path.path_direction.wna1;
				case 3:
					return Path.path_direction.wna2;
				case 4:
					return Path.path_direction.wnw1;
				case 5:
					return Path.path_direction.wup;
				case 6:
					return Path.path_direction.wlo;
				default:
					return Path.path_direction.W;
			}
		}

		#region Sections
		private void ReadProject(clsProject project)
		{
			this.ReadHeaderAndRunControl(project);
			this.SkipSection();

			this.ReadSpecies(project);
			this.ReadLevels(project);

			// day and week schedules, wind pressure profiles, kinetic reactions, filter elements, filters,
			// source/sink elements, flow elements, duct elements, control super elements, control nodes, simple AHS
			for (int i = 0; i < 12; i++)
			{
				this.SkipSection();
			}

			int nctm = project.ContamElements.nCtms;
			this.ReadZones(project, nctm);
			this.SkipSection();   // initial zone concentrations
			this.ReadPaths(project);
			this.ReadJunctions(project, nctm);
			this.SkipSection();   // initial junction concentrations
			this.ReadDucts(project);
		}

		/// <summary>Header and run control, as far as sim_1dz (token counts as in OpenStudio's reader).</summary>
		private void ReadHeaderAndRunControl(clsProject project)
		{
			string program = this.Token("program name");
			if (!program.StartsWith("Contam", StringComparison.OrdinalIgnoreCase))
			{
				throw this.Bad("this is not a CONTAM project file (it starts with \"" + program + "\")");
			}

			this.Token("program version");
			this.Int("echo flag");
			this.Line("project description");
			this.Skip(11 + 6, "SketchPad and default values");
			this.Skip(10 + 10, "steady state and wind test weather");
			for (int i = 0; i < 7; i++)
			{
				this.Line("file name");
			}

			this.Skip(5 + 8 + 7, "reference point, epsilons and site data");
			this.Skip(9 + 6 + 6 + 8 + 8 + 7, "airflow and contaminant solver settings");
			this.Int("mf_solver");
			project.RunControlData.sim_1dz = this.Int("sim_1dz");
		}

		/// <summary>The contaminant list and the species; the listed species become the project's contaminants.</summary>
		private void ReadSpecies(clsProject project)
		{
			int nctm = this.SectionCount("contaminants:");
			List<int> contaminantNumbers = new List<int>();
			for (int i = 0; i < nctm; i++)
			{
				contaminantNumbers.Add(this.Int("contaminant species number"));
			}

			int nspcs = this.SectionCount("species:");
			Dictionary<int, ISpecies> byNumber = new Dictionary<int, ISpecies>();
			for (int i = 1; i <= nspcs; i++)
			{
				string comment;
				string[] t = this.Record(out comment);
				if (t.Length < 16)
				{
					throw this.Bad("species " + i + " has " + t.Length + " values, at least 16 expected");
				}

				int nr = ParseInt(t[0], "species number", this);
				ISpecies s = project.ContamElements.NewSpecies();
				s.Name = t[t.Length - 1];
				Species plain = s as Species;
				if (plain != null)
				{
					plain.nr = nr;
					plain.MolarMass = ParseDouble(t[3], "molar mass", this);
					plain.ParticleDiameter = ParseDouble(t[4], "particle diameter", this);
					plain.ParticleDensity = ParseDouble(t[5], "particle density", this);
				}

				short ucc = (short)ParseInt(t[t.Length - 6], "concentration units", this);
				int unitCount = ConcentrationConverter.UnitNames(s.GetConcUnitType()).Length;
				s.DefaultConcentrationUnits = (short)(ucc >= 0 && ucc < unitCount ? ucc : 0);

				this.Line("species description");

				if (byNumber.ContainsKey(nr))
				{
					throw this.Bad("species number " + nr + " is used twice");
				}

				byNumber.Add(nr, s);
			}

			foreach (int nr in contaminantNumbers)
			{
				ISpecies s;
				if (!byNumber.TryGetValue(nr, out s))
				{
					throw this.Bad("the contaminant list names species " + nr + ", which is not among the species");
				}

				project.ContamElements.Add(s);
			}

			this.SkipSection();
		}

		/// <summary>Levels and their icons; levels[1] becomes the lowest level.</summary>
		private void ReadLevels(clsProject project)
		{
			int nlev = this.SectionCount("levels");
			List<Level> read = new List<Level>();
			for (int i = 1; i <= nlev; i++)
			{
				string comment;
				string[] t = this.Record(out comment);
				if (t.Length < 7)
				{
					throw this.Bad("level " + i + " has " + t.Length + " values, 7 expected (nr refHt delHt nIcons u u name)");
				}

				Level level = new Level(
					ParseInt(t[0], "level number", this),
					t[6],
					(float)ParseDouble(t[1], "level height", this),
					(float)ParseDouble(t[2], "level thickness", this));
				int nicons = ParseInt(t[3], "number of icons", this);
				for (int k = 0; k < nicons; k++)
				{
					short icon = (short)this.Int("icon code");
					int col = this.Int("icon column");
					int row = this.Int("icon row");
					int nr = this.Int("icon number");
					level.Icons.Add(new clsIcon(icon, col, row, nr));
				}

				read.Add(level);
			}

			// Level numbers must rise with the height; otherwise number them by height.
			List<Level> byHeight = new List<Level>(read);
			byHeight.Sort((a, b) => a.refht != b.refht ? a.refht.CompareTo(b.refht) : a.nr.CompareTo(b.nr));
			bool ordered = true;
			for (int i = 0; i < byHeight.Count; i++)
			{
				if (byHeight[i].nr != i + 1)
				{
					ordered = false;
				}
			}

			this.levelsByFileNumber.Clear();
			foreach (Level level in read)
			{
				if (this.levelsByFileNumber.ContainsKey(level.nr))
				{
					throw this.Bad("level number " + level.nr + " is used twice");
				}

				this.levelsByFileNumber.Add(level.nr, level);
			}

			for (int i = 0; i < byHeight.Count; i++)
			{
				if (!ordered)
				{
					byHeight[i].nr = i + 1;
				}

				project.levels.Add(byHeight[i].nr, byHeight[i]);
			}

			this.SkipSection();
		}

		private void ReadZones(clsProject project, int nctm)
		{
			int n = this.SectionCount("zones:");
			foreach (string[] t in this.Records(n, 17, null, "zone"))
			{
				Zone zone = new Zone();
				zone.nr = ParseInt(t[0], "zone number", this);
				zone.flags = ParseInt(t[1], "zone flags", this);
				zone.pld = this.LevelOf(t[5], "zone " + zone.nr);
				zone.Name = t[10];
				zone.cdaxis = ParseInt(t[16], "zone 1D axis", this);
				zone.ConcentrationResults = new float[nctm];
				project.ZoneList.Add(zone.nr, zone);
			}
		}

		private void ReadPaths(clsProject project)
		{
			int n = this.SectionCount("flow paths:");
			foreach (string[] t in this.Records(n, 23, null, "flow path"))
			{
				Path path = new Path();
				path.nr = ParseInt(t[0], "path number", this);
				path.ld = this.LevelOf(t[10], "flow path " + path.nr);
				path.dir = DirectionFromPrj(ParseInt(t[22], "path direction", this));
				project.PathList.Add(path.nr, path);
			}
		}

		/// <summary>Junctions and terminals; a terminal's fdir is the last value of its record (terminal data may follow on the next line).</summary>
		private void ReadJunctions(clsProject project, int nctm)
		{
			int n = this.SectionCount("duct junctions:");
			Func<string[], bool> isJunctionLine = t =>
			{
				int icon;
				return t.Length >= 16
					&& int.TryParse(t[14], NumberStyles.Integer, CultureInfo.InvariantCulture, out icon)
					&& icon >= FirstJunctionIcon && icon <= LastTerminalIcon;
			};

			foreach (string[] t in this.Records(n, 16, isJunctionLine, "duct junction"))
			{
				Junction jct = new Junction();
				jct.nr = ParseInt(t[0], "junction number", this);
				jct.ld = this.LevelOf(t[8], "duct junction " + jct.nr);
				int icon = ParseInt(t[14], "junction icon", this);
				jct.IsTerminal = icon >= FirstTerminalIcon && icon <= LastTerminalIcon;
				int fdir;
				if (jct.IsTerminal && int.TryParse(t[t.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out fdir))
				{
					jct.fdir = DirectionFromPrj(fdir);
				}
				else
				{
					jct.fdir = DirectionFromPrj(0);
				}

				jct.ConcentrationResults = new float[nctm];
				project.JctList.Add(jct.nr, jct);
			}
		}

		private void ReadDucts(clsProject project)
		{
			int n = this.SectionCount("duct segments:");
			foreach (string[] t in this.Records(n, 9, null, "duct segment"))
			{
				Duct duct = new Duct();
				duct.nr = ParseInt(t[0], "duct number", this);
				int first = ParseInt(t[2], "first junction of duct " + duct.nr, this);
				if (!project.JctList.Contains(first))
				{
					throw this.Bad("duct " + duct.nr + " starts at junction " + first + ", which does not exist");
				}

				duct.jn = project.JctList[first];
				duct.dir = DirectionFromPrj(ParseInt(t[8], "duct direction", this));
				project.DuctList.Add(duct.nr, duct);
			}
		}
		#endregion

		#region Records
		private readonly Dictionary<int, ILevel> levelsByFileNumber = new Dictionary<int, ILevel>();

		private ILevel LevelOf(string token, string owner)
		{
			int nr = ParseInt(token, "level number of " + owner, this);
			ILevel level;
			if (!this.levelsByFileNumber.TryGetValue(nr, out level))
			{
				throw this.Bad(owner + " is on level " + nr + ", which does not exist");
			}

			return level;
		}

		/// <summary>
		/// Reads the <paramref name="count"/> records of a section numbered 1..count through its "-999" line.
		/// A record starts on a line whose first value is the next number, with at least
		/// <paramref name="minValues"/> values (and passing <paramref name="isStart"/> when given); other lines
		/// are continuation lines whose values are appended to the record before them.
		/// </summary>
		private List<string[]> Records(int count, int minValues, Func<string[], bool> isStart, string what)
		{
			List<List<string>> records = new List<List<string>>();
			while (true)
			{
				string comment;
				string[] t = this.Record(out comment);
				if (t.Length == 1 && t[0] == "-999")
				{
					break;
				}

				int nr;
				bool starts = records.Count < count
					&& int.TryParse(t[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out nr)
					&& nr == records.Count + 1
					&& t.Length >= minValues
					&& (isStart == null || isStart(t));
				if (starts)
				{
					records.Add(new List<string>(t));
				}
				else if (records.Count > 0)
				{
					records[records.Count - 1].AddRange(t);
				}
				else
				{
					throw this.Bad(what + " 1 expected, found \"" + string.Join(" ", t) + "\"");
				}
			}

			if (records.Count != count)
			{
				throw this.Bad("the section announces " + count + " " + what + "s but holds " + records.Count + " (a " + what + " line needs at least " + minValues + " values)");
			}

			List<string[]> result = new List<string[]>();
			foreach (List<string> r in records)
			{
				result.Add(r.ToArray());
			}

			return result;
		}

		/// <summary>
		/// The count line of a section. When its comment names another section, the line whose comment names
		/// <paramref name="label"/> is looked for (further on, else from the start of the file).
		/// </summary>
		private int SectionCount(string label)
		{
			string comment;
			string[] t = this.Record(out comment);
			if (comment.Length > 0 && comment.IndexOf(label, StringComparison.OrdinalIgnoreCase) < 0)
			{
				int at = this.FindLabel(label, this.next);
				if (at < 0)
				{
					at = this.FindLabel(label, 0);
				}

				if (at < 0)
				{
					throw this.Bad("the \"" + label + "\" section is missing (found \"" + comment + "\")");
				}

				this.next = at;
				t = this.Record(out comment);
			}

			int n = ParseInt(t[0], "number of " + label.TrimEnd(':'), this);
			if (n < 0)
			{
				throw this.Bad("negative count of " + label.TrimEnd(':'));
			}

			return n;
		}

		private int FindLabel(string label, int from)
		{
			for (int i = from; i < this.lines.Length; i++)
			{
				string comment;
				string[] t = Split(this.lines[i], out comment);
				int n;
				if (t.Length >= 1 && comment.IndexOf(label, StringComparison.OrdinalIgnoreCase) >= 0
					&& int.TryParse(t[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				{
					return i;
				}
			}

			return -1;
		}
		#endregion

		#region Lines and tokens
		/// <summary>Number (1-based) of the last line read.</summary>
		private int LineNumber
		{
			get { return this.next; }
		}

		private static bool IsCommentLine(string line)
		{
			return line.TrimStart().StartsWith("!", StringComparison.Ordinal);
		}

		private static string[] Split(string line, out string comment)
		{
			int bang = line.IndexOf('!');
			comment = bang >= 0 ? line.Substring(bang + 1).Trim() : string.Empty;
			string data = bang >= 0 ? line.Substring(0, bang) : line;
			return data.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>The next line that is not a comment line, as it is (values left on the current line are dropped).</summary>
		private string Line(string what)
		{
			this.pending.Clear();
			while (this.next < this.lines.Length)
			{
				string line = this.lines[this.next++];
				if (!IsCommentLine(line))
				{
					return line;
				}
			}

			throw this.Bad("the file ends before the " + what);
		}

		/// <summary>The values of the next line that has any (values left on the current line are dropped).</summary>
		private string[] Record(out string comment)
		{
			this.pending.Clear();
			while (this.next < this.lines.Length)
			{
				string[] t = Split(this.lines[this.next++], out comment);
				if (t.Length > 0)
				{
					return t;
				}
			}

			throw this.Bad("the file ends too early");
		}

		/// <summary>The next value, wherever it is.</summary>
		private string Token(string what)
		{
			while (this.pending.Count == 0)
			{
				if (this.next >= this.lines.Length)
				{
					throw this.Bad("the file ends before the " + what);
				}

				string comment;
				foreach (string t in Split(this.lines[this.next++], out comment))
				{
					this.pending.Enqueue(t);
				}
			}

			return this.pending.Dequeue();
		}

		private int Int(string what)
		{
			return ParseInt(this.Token(what), what, this);
		}

		private void Skip(int count, string what)
		{
			for (int i = 0; i < count; i++)
			{
				this.Token(what);
			}
		}

		/// <summary>Skips through the next line that holds just "-999".</summary>
		private void SkipSection()
		{
			this.pending.Clear();
			while (this.next < this.lines.Length)
			{
				string comment;
				string[] t = Split(this.lines[this.next++], out comment);
				if (t.Length == 1 && t[0] == "-999")
				{
					return;
				}
			}

			throw this.Bad("the file ends inside a section (no closing -999)");
		}

		private static int ParseInt(string token, string what, PrjFileReader reader)
		{
			int value;
			if (!int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				throw reader.Bad("\"" + token + "\" is not an integer (" + what + ")");
			}

			return value;
		}

		private static double ParseDouble(string token, string what, PrjFileReader reader)
		{
			double value;
			if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				throw reader.Bad("\"" + token + "\" is not a number (" + what + ")");
			}

			return value;
		}

		private PrjFormatException Bad(string message)
		{
			return new PrjFormatException("Line " + this.LineNumber + ": " + message + ".");
		}
		#endregion
	}
}
