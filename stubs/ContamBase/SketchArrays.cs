// Stand-in for NIST's ContamBase library (written from its callers): walls and zones of one level as cell arrays.
using System.Collections.Generic;
using ContamBase.nsIcons;
using ContamBase.nsLevel;

namespace ContamBase
{
	/// <summary>
	/// The SketchPad cells of one level, indexed [row, col] (1-based cells, with a free border of one cell):
	/// Walls holds the wall icon code of a cell, Zones the number of the zone a non-wall cell lies in.
	/// </summary>
	public class SketchArrays
	{
		public const int FirstWall = 11;
		public const int LastWall = 22;
		public const int WallEastWest = 11;
		public const int WallNorthSouth = 12;
		public const int ZoneIcon = 5;
		public const int PhantomZoneIcon = 6;
		public const int FirstPathIcon = 23;
		public const int LastPathIcon = 31;

		/// <summary>Wall icon code (11..22) of each cell, 0 where there is no wall.</summary>
		public int[,] Walls;

		/// <summary>Number of the zone each non-wall cell lies in, 0 elsewhere.</summary>
		public int[,] Zones;

		/// <summary>Arrays for cells up to <paramref name="maxRow"/> and <paramref name="maxCol"/>: [maxRow + 2, maxCol + 2].</summary>
		public SketchArrays(int maxRow, int maxCol)
		{
			this.Allocate(maxRow, maxCol);
		}

		public int MaxRow { get; private set; }

		public int MaxCol { get; private set; }

		public static bool IsWall(int icon)
		{
			return icon >= FirstWall && icon <= LastWall && icon != 13;
		}

		public static bool IsPathIcon(int icon)
		{
			return icon >= FirstPathIcon && icon <= LastPathIcon;
		}

		/// <summary>
		/// Fills the arrays for <paramref name="level"/>: its walls, then the flow-path icons sitting in a wall
		/// line (walls, or other such icons, on both sides east-west → 11, else north-south → 12), then
		/// each zone (icons 5 and 6) by a 4-connected flood fill through the cells without walls.
		/// </summary>
		public void LoadLevel(ILevel level)
		{
			int maxRow = this.MaxRow, maxCol = this.MaxCol;
			foreach (clsIcon icon in level.Icons)
			{
				if (icon.row > maxRow)
				{
					maxRow = icon.row;
				}

				if (icon.col > maxCol)
				{
					maxCol = icon.col;
				}
			}

			if (maxRow != this.MaxRow || maxCol != this.MaxCol)
			{
				this.Allocate(maxRow, maxCol);
			}
			else
			{
				System.Array.Clear(this.Walls, 0, this.Walls.Length);
				System.Array.Clear(this.Zones, 0, this.Zones.Length);
			}

			bool[,] pathCells = new bool[maxRow + 2, maxCol + 2];
			foreach (clsIcon icon in level.Icons)
			{
				if (!this.Inside(icon.row, icon.col))
				{
					continue;
				}

				if (IsWall(icon.icon))
				{
					this.Walls[icon.row, icon.col] = icon.icon;
				}
				else if (IsPathIcon(icon.icon))
				{
					pathCells[icon.row, icon.col] = true;
				}
			}

			// Flow paths in walls: a wall (or another path icon) on both sides.
			List<int[]> inWalls = new List<int[]>();
			foreach (clsIcon icon in level.Icons)
			{
				if (!IsPathIcon(icon.icon) || !this.Inside(icon.row, icon.col) || this.Walls[icon.row, icon.col] != 0)
				{
					continue;
				}

				int r = icon.row, c = icon.col;
				if (this.WallLike(pathCells, r, c - 1) && this.WallLike(pathCells, r, c + 1))
				{
					inWalls.Add(new[] { r, c, WallEastWest });
				}
				else if (this.WallLike(pathCells, r - 1, c) && this.WallLike(pathCells, r + 1, c))
				{
					inWalls.Add(new[] { r, c, WallNorthSouth });
				}
			}

			foreach (int[] cell in inWalls)
			{
				this.Walls[cell[0], cell[1]] = cell[2];
			}

			// Zones: flood fill from each zone icon.
			foreach (clsIcon icon in level.Icons)
			{
				if ((icon.icon == ZoneIcon || icon.icon == PhantomZoneIcon) && icon.nr > 0 && this.Inside(icon.row, icon.col))
				{
					this.Fill(icon.row, icon.col, icon.nr);
				}
			}
		}

		#region Helpers
		private void Allocate(int maxRow, int maxCol)
		{
			this.MaxRow = maxRow < 0 ? 0 : maxRow;
			this.MaxCol = maxCol < 0 ? 0 : maxCol;
			this.Walls = new int[this.MaxRow + 2, this.MaxCol + 2];
			this.Zones = new int[this.MaxRow + 2, this.MaxCol + 2];
		}

		private bool Inside(int row, int col)
		{
			return row >= 0 && col >= 0 && row <= this.MaxRow + 1 && col <= this.MaxCol + 1;
		}

		private bool WallLike(bool[,] pathCells, int row, int col)
		{
			return this.Inside(row, col) && (this.Walls[row, col] != 0 || pathCells[row, col]);
		}

		private void Fill(int row, int col, int zone)
		{
			if (this.Walls[row, col] != 0 || this.Zones[row, col] != 0)
			{
				return;
			}

			Stack<int[]> todo = new Stack<int[]>();
			this.Zones[row, col] = zone;
			todo.Push(new[] { row, col });
			int[] dr = { -1, 1, 0, 0 };
			int[] dc = { 0, 0, -1, 1 };
			while (todo.Count > 0)
			{
				int[] cell = todo.Pop();
				for (int k = 0; k < 4; k++)
				{
					int r = cell[0] + dr[k], c = cell[1] + dc[k];
					if (this.Inside(r, c) && this.Walls[r, c] == 0 && this.Zones[r, c] == 0)
					{
						this.Zones[r, c] = zone;
						todo.Push(new[] { r, c });
					}
				}
			}
		}
		#endregion
	}
}
