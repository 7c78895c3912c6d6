// Stand-in for NIST's ContamBase library (written from its callers): SketchPad icons and the building items they stand for.
using System;
using System.Collections;
using System.Collections.Generic;
using ContamBase.nsLevel;

namespace ContamBase.nsIcons
{
	/// <summary>One SketchPad icon of a level.</summary>
	public class clsIcon
	{
		/// <summary>Icon code (5 zone, 11..22 walls, 23..31 flow paths, 143..157 ducts, 158..164 junctions and terminals, ...).</summary>
		public short icon;

		/// <summary>1-based SketchPad column, growing eastward (right).</summary>
		public int col;

		/// <summary>1-based SketchPad row, growing southward (down).</summary>
		public int row;

		/// <summary>Number of the zone, path, junction or duct the icon stands for (0 for walls).</summary>
		public int nr;

		public clsIcon()
		{
		}

		public clsIcon(short icon, int col, int row, int nr)
		{
			this.icon = icon;
			this.col = col;
			this.row = row;
			this.nr = nr;
		}
	}

	/// <summary>Items numbered 1..Count; the indexer takes the item's number, enumeration runs by number.</summary>
	public class IconList<T> : IEnumerable<T>
	{
		private readonly SortedDictionary<int, T> items = new SortedDictionary<int, T>();

		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>The item whose number is <paramref name="nr"/>.</summary>
		public T this[int nr]
		{
			get
			{
				T item;
				if (!this.items.TryGetValue(nr, out item))
				{
					throw new ArgumentOutOfRangeException("nr", nr, "There is no item number " + nr + " (the list holds " + this.items.Count + ").");
				}

				return item;
			}
		}

		public bool Contains(int nr)
		{
			return this.items.ContainsKey(nr);
		}

		public void Add(int nr, T item)
		{
			this.items.Add(nr, item);
		}

		public void Clear()
		{
			this.items.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this.items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>A zone of the project and its results at the current time step.</summary>
	public class Zone
	{
		public int nr;

		/// <summary>CONTAM zone flags: 1 variable pressure, 2 variable contaminants, 4 variable temperature, 8 system zone.</summary>
		public int flags;

		/// <summary>The level the zone is on.</summary>
		public ILevel pld;

		public string Name;

		/// <summary>1D zone axis (0 = not a 1D zone).</summary>
		public int cdaxis;

		#region Results
		public float PressureResult;
		public float TemperatureResult;
		public float DensityResult;

		/// <summary>Concentrations, one per contaminant (0-based species index).</summary>
		public float[] ConcentrationResults;

		/// <summary>1D zone cell values of the species shown.</summary>
		public float[] cellData;
		public int numberOfCells;
		#endregion
	}

	/// <summary>A flow path of the project and its results at the current time step.</summary>
	public class Path
	{
		/// <summary>
		/// Positive flow direction on the SketchPad. Six values in a cycle: the opposite direction is 3 further
		/// (wrapping by 6). As drawn: wnw1 left, wna1/wna2 up, W right, wup/wlo down.
		/// </summary>
		public enum path_direction
		{
			wnw1 = 0,
			wna1 = 1,
			wna2 = 2,
			W = 3,
			wup = 4,
			wlo = 5
		}

		public int nr;

		/// <summary>The level the path is on.</summary>
		public ILevel ld;

		/// <summary>Positive flow direction.</summary>
		public path_direction dir;

		#region Results
		public float Flow0Result;
		public float Flow1Result;
		public float PressureDiffResult;
		#endregion
	}

	/// <summary>A duct junction or terminal of the project and its results at the current time step.</summary>
	public class Junction
	{
		public int nr;

		/// <summary>The level the junction is on.</summary>
		public ILevel ld;

		/// <summary>True for a terminal (icons 162..164).</summary>
		public bool IsTerminal;

		/// <summary>Positive flow direction of a terminal.</summary>
		public Path.path_direction fdir;

		#region Results
		public float FlowResult;
		public float PressureDiffResult;
		public float PressureResult;
		public float TemperatureResult;
		public float DensityResult;

		/// <summary>Concentrations, one per contaminant (0-based species index).</summary>
		public float[] ConcentrationResults;
		#endregion
	}

	/// <summary>A duct segment of the project and its results at the current time step.</summary>
	public class Duct
	{
		public int nr;

		/// <summary>The duct's first junction (its level is the duct's level).</summary>
		public Junction jn;

		/// <summary>Positive flow direction.</summary>
		public Path.path_direction dir;

		#region Results
		public float Flow0Result;
		public float Flow1Result;
		public float PressureDiffResult;
		#endregion
	}
}
