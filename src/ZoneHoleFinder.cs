/*
 * Finds closed wall loops on one level of the sketch grid that sit beside an occupied zone, and
 * reports each loop as a hole with its corner points. FindZoneHolesOnThisLevel scans the level's
 * icons for code-14 cells that have a non-zero zone just to their left, and hands each unvisited
 * one to FollowWall. FollowWall walks the wall grid from cell to cell with the four directional
 * helpers and keeps a signed tally of its turns. Every code-14 cell a walk passes goes into a list
 * that lasts as long as the object, so each loop is walked once even if it holds several such
 * cells, and a later call on the same instance skips loops already walked. Points are grid column
 * and row scaled by the cell multiplier.
 */
using System.Collections.Generic;
using ContamBase;
using ContamBase.nsIcons;
using OpenTK;
using ContamBase.nsLevel;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Holds the grid limits and the project arrays the walk reads. The constructor does no work,
    /// so nothing is traversed until FindZoneHolesOnThisLevel is called.
    /// </summary>
    public class ZoneHoleFinder
    {
        /// <summary>
        /// One closed wall loop reported as a hole, with the zone it was found next to.
        /// </summary>
        public class Hole
        {
            /// <summary>
            /// Zone value read from the project's zone array beside the loop's starting cell;
            /// FindZoneHolesOnThisLevel decides which neighbour is read.
            /// </summary>
            public int ZoneNumber;
            /// <summary>
            /// Cells where the walk stopped to choose a direction, in walk order, starting with the
            /// start cell. X is the column and Y is the row, each multiplied by CellMultiplier.
            /// Straight cells skipped by the directional helpers are not included.
            /// </summary>
            public List<Vector2> Points;
        }

        /// <summary>
        /// Scale applied to column and row whenever a grid cell is stored as a point, both in
        /// Hole.Points and in ProcessedWallIcons. IsIconProcessed applies the same scale, so the
        /// two stay comparable.
        /// </summary>
        private int CellMultiplier;
        /// <summary>
        /// Largest row and column the walk may reach; FollowWall gives up once either one is
        /// exceeded.
        /// </summary>
        private int MaxCol, MaxRow;
        private clsProject project;
        /// <summary>
        /// Scaled positions of every code-14 cell already walked, including each loop's start cell.
        /// The list is never cleared, so it keeps growing across calls on the same instance.
        /// </summary>
        private List<Vector2> ProcessedWallIcons;
        /// <summary>
        /// Level whose Icons list supplies the candidate start cells; the wall and zone arrays
        /// themselves come from the project.
        /// </summary>
        private ILevel CurrentLevel;

        /// <summary>
        /// Only stores its arguments and creates an empty visited list.
        /// </summary>
        public ZoneHoleFinder(int CellMultiplier, int MaxCol, int MaxRow, clsProject Project, ILevel CurrentLevel)
        {
            this.CellMultiplier = CellMultiplier;
            this.MaxCol = MaxCol;
            this.MaxRow = MaxRow;
            this.CurrentLevel = CurrentLevel;
            this.project = Project;
            ProcessedWallIcons = new List<Vector2>();
        }
        /// <summary>
        /// Linear search of ProcessedWallIcons. The arguments are unscaled grid indices and are
        /// scaled here before comparing; with a multiplier of 10, column 3 and row 5 match the
        /// stored point (30, 50).
        /// </summary>
        private bool IsIconProcessed(int Col, int Row)
        {
            foreach (Vector2 v in this.ProcessedWallIcons)
            {
                if (v.X == Col * CellMultiplier && v.Y == Row * CellMultiplier)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when a walk had to give up, because it met an empty wall cell or left the
        /// grid. In that case it stops at once and leaves Holes holding only the loops found
        /// before. It returns false once every icon has been scanned; Holes is then empty if
        /// nothing qualified.
        /// </summary>
        public bool FindZoneHolesOnThisLevel(out List<Hole> Holes)
        {
            // Created before any check, so the out list is non-null even when the method returns
            // early.
            Holes = new List<Hole>();
            // Icon code of the cells a walk may start from; the same value is the case 14 handled
            // inside FollowWall.
            const int WALLICON = 14;

            // Icons are visited in list order, so that order decides which code-14 cell of a loop
            // starts its walk, and therefore its first point and the zone that is read.
            foreach (clsIcon icon in CurrentLevel.Icons)
            {
                if (icon.icon == WALLICON)
                {
                    // A start needs a positive zone value in the cell directly to its left on the
                    // same row, and must not already lie on a walked loop. This keeps a loop with
                    // several code-14 cells from being walked and reported more than once.
                    if (project.SketchArrays.Zones[icon.row, icon.col - 1] > 0 && (!IsIconProcessed(icon.col, icon.row)))
                    {
                        List<Vector2> ZonePoints;
                        bool IsHole;
                        // FollowWall returns true on failure; IsHole and ZonePoints are only
                        // meaningful when it returns false.
                        if (FollowWall(icon.row, icon.col, out IsHole, out ZonePoints))
                        {
                            // Aborting here leaves the remaining icons unscanned, but holes
                            // already added stay in the out list.
                            return true;
                        }
                        else
                            if (IsHole)
                            {
                                // Only loops whose turn tally came out positive are reported.
                                // Loops with other tallies were still marked as walked and are not
                                // tried again.
                                Hole h = new Hole();
                                // For a start in column 0 or 1 the zone is read from the cell
                                // above, not from the cell to the left.
                                if (icon.col > 1)
                                {
                                    h.ZoneNumber = project.SketchArrays.Zones[icon.row, icon.col - 1];
                                }
                                else
                                {
                                    h.ZoneNumber = project.SketchArrays.Zones[icon.row - 1, icon.col];
                                }
                                // The walk's list is handed over as it is; each walk creates its
                                // own list, so no two holes share one.
                                h.Points = ZonePoints;
                                Holes.Add(h);
                            }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks one closed wall loop from the code-14 cell at row, col, heading east first, until
        /// a helper lands back on the start. At each stop it chooses the outgoing direction from
        /// the cell's code, the side of the wall it is tracking (LastSide) and, at junctions, the
        /// current heading. Each turn adds or subtracts one from movement. It returns true if it
        /// lands on an empty wall cell or beyond MaxRow or MaxCol; otherwise it sets IsHole when
        /// the net tally is positive and returns false.
        /// </summary>
        private bool FollowWall(int row, int col, out bool IsHole, out List<Vector2> ZonePoints)
        {
            ZonePoints = new List<Vector2>();
            IsHole = false;
            int movement = 0;
            do
            {
                int startrow = row;
                int startcol = col;
                // The start cell is recorded as the first point and as walked before any move, so
                // IsIconProcessed sees it even if the walk later fails.
                ZonePoints.Add(new Vector2(col * CellMultiplier, row * CellMultiplier));
                ProcessedWallIcons.Add(new Vector2(col * CellMultiplier, row * CellMultiplier));
                // The walk begins tracking the Above side while heading east; every later LastSide
                // and the sign of each turn follow from this pairing.
                BuildingSlice.enuWallSide LastSide = BuildingSlice.enuWallSide.Above;
                FollowWallEast(ref row, ref col, startrow, startcol);
                // CurDirection matters only at junctions. There a missing arm makes the walk carry
                // on in this heading, and the sign of some turns depends on it.
                BuildingSlice.enuDirection CurDirection = BuildingSlice.enuDirection.East;


                // The loop ends only when a helper stops exactly on the start cell. The helpers
                // return as soon as they step onto it, so the return is caught even in the middle
                // of a straight run.
                while (row != startrow || col != startcol)
                {
                    // Each stop other than the return to the start is added. A cell visited twice
                    // in one walk is added twice.
                    ZonePoints.Add(new Vector2(col * CellMultiplier, row * CellMultiplier));
                    // Codes 14 to 17 are corners with two exits each: 14 leaves south or east, 15
                    // south or west, 16 west or north, and 17 north or east. Codes 18 to 22 are
                    // junctions with more arms.
                    switch (project.SketchArrays.Walls[row, col])
                    {
                        // Below or Above send the walk south with minus one; Right or Left send it
                        // east with plus one. Code-14 cells are the only ones marked as walked
                        // during the walk, because they are the only cells that can start one.
                        case 14:
                            ProcessedWallIcons.Add(new Vector2(col * CellMultiplier, row * CellMultiplier));
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Below:
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Above:
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    movement++;
                                    break;
                            }
                            break;

                        // Below or Above send the walk south with plus one; Left or Right send it
                        // west with minus one.
                        case 15:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Below:
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Above:
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    movement++;
                                    break;
                            }
                            break;
                        // Left or Right send the walk west with plus one; Below or Above send it
                        // north with minus one.
                        case 16:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Left:
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Above:
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    movement--;
                                    break;
                            }
                            break;

                        // Above or Below send the walk north with plus one; Left or Right send it
                        // east with minus one.
                        case 17:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Above:
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    movement--;
                                    break;
                            }
                            break;

                        // All junction codes follow one rule. The walk turns toward the tracked
                        // side (Above to north, Below to south, Left to west, Right to east) when
                        // the cell has that arm. Otherwise it keeps its heading, with no change to
                        // LastSide or movement. For code 18 the missing arm is west, so Left means
                        // carrying on north or south.
                        case 18:
                            switch (LastSide)
                            {
                                // When turning east, the new tracked side and the sign depend on
                                // the heading being left: coming from north gives plus one, from
                                // south minus one.
                                case BuildingSlice.enuWallSide.Right:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.North:
                                            LastSide = BuildingSlice.enuWallSide.Below;
                                            movement++;
                                            break;
                                        case BuildingSlice.enuDirection.South:
                                            LastSide = BuildingSlice.enuWallSide.Above;
                                            movement--;
                                            break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Above:
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    LastSide = BuildingSlice.enuWallSide.Right;
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    // No arm to the west, so the walk continues along its north or
                                    // south heading.
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.South:
                                            FollowWallSouth(ref row, ref col, startrow, startcol);
                                            break;
                                        case BuildingSlice.enuDirection.North:
                                            FollowWallNorth(ref row, ref col, startrow, startcol);
                                            break;
                                    }
                                    break;
                            }
                            break;

                        // Code 19 has no north arm: Above keeps the east or west heading, and the
                        // other sides turn.
                        case 19:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Above:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: FollowWallEast(ref row, ref col, startrow, startcol); break;
                                        case BuildingSlice.enuDirection.West: FollowWallWest(ref row, ref col, startrow, startcol); break;
                                    }
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: LastSide = BuildingSlice.enuWallSide.Left; movement++; break;
                                        case BuildingSlice.enuDirection.West: LastSide = BuildingSlice.enuWallSide.Right; movement--; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    LastSide = BuildingSlice.enuWallSide.Below;
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    movement++;
                                    break;
                            }
                            break;

                        // Code 20 has no east arm: Right keeps the north or south heading, and the
                        // other sides turn.
                        case 20:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Above:
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    LastSide = BuildingSlice.enuWallSide.Left;
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    movement++;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.North: LastSide = BuildingSlice.enuWallSide.Below; movement--; break;
                                        case BuildingSlice.enuDirection.South: LastSide = BuildingSlice.enuWallSide.Above; movement++; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.North: FollowWallNorth(ref row, ref col, startrow, startcol); break;
                                        case BuildingSlice.enuDirection.South: FollowWallSouth(ref row, ref col, startrow, startcol); break;
                                    }
                                    break;
                            }
                            break;

                        // Code 21 has no south arm: Below keeps the east or west heading, and the
                        // other sides turn.
                        case 21:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Above:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: LastSide = BuildingSlice.enuWallSide.Left; movement--; break;
                                        case BuildingSlice.enuDirection.West: LastSide = BuildingSlice.enuWallSide.Right; movement++; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: FollowWallEast(ref row, ref col, startrow, startcol); break;
                                        case BuildingSlice.enuDirection.West: FollowWallWest(ref row, ref col, startrow, startcol); break;
                                    }
                                    break;
                                case BuildingSlice.enuWallSide.Right:
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    movement--;
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    LastSide = BuildingSlice.enuWallSide.Above;
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    movement++;
                                    break;
                            }
                            break;

                        // Code 22 has all four arms, so every tracked side causes a turn; each
                        // branch takes its sign from the heading it turns out of.
                        case 22:
                            switch (LastSide)
                            {
                                case BuildingSlice.enuWallSide.Above:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: LastSide = BuildingSlice.enuWallSide.Left; movement--; break;
                                        case BuildingSlice.enuDirection.West: LastSide = BuildingSlice.enuWallSide.Right; movement++; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.North;
                                    FollowWallNorth(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Below:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.East: LastSide = BuildingSlice.enuWallSide.Left; movement++; break;
                                        case BuildingSlice.enuDirection.West: LastSide = BuildingSlice.enuWallSide.Right; movement--; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.South;
                                    FollowWallSouth(ref row, ref col, startrow, startcol);
                                    break;
                                case BuildingSlice.enuWallSide.Left:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.South: LastSide = BuildingSlice.enuWallSide.Above; movement++; break;
                                        case BuildingSlice.enuDirection.North: LastSide = BuildingSlice.enuWallSide.Below; movement--; break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.West;
                                    FollowWallWest(ref row, ref col, startrow, startcol);
                                    break;

                                case BuildingSlice.enuWallSide.Right:
                                    switch (CurDirection)
                                    {
                                        case BuildingSlice.enuDirection.North:
                                            LastSide = BuildingSlice.enuWallSide.Below;
                                            movement++;
                                            break;
                                        case BuildingSlice.enuDirection.South:
                                            LastSide = BuildingSlice.enuWallSide.Above;
                                            movement--;
                                            break;
                                    }
                                    CurDirection = BuildingSlice.enuDirection.East;
                                    FollowWallEast(ref row, ref col, startrow, startcol);
                                    break;
                            }
                            break;
                    }
                    // Stopping on an empty wall cell means the trail ended before closing, so the
                    // walk reports failure.
                    if (project.SketchArrays.Walls[row, col] == 0)
                    {
                        return true;
                    }
                    // Checked after each move; a position past either limit ends the walk as a
                    // failure.
                    if (row > MaxRow || col > MaxCol)
                    {
                        return true;
                    }
                }
                if (ZonePoints.Count == 0)
                {
                    return true;
                }
            } while (false);
            // Worked example: a loop runs from the 14 east over 11s to a 15, south over 12s to a
            // 16, west over 11s to a 17, and north over 12s back to the 14. At 15 with Above it
            // turns south, tracks Right, plus one. At 16 with Right it turns west, tracks Below,
            // plus one. At 17 with Below it turns north, tracks Left, plus one. So movement is 3,
            // IsHole is set, and ZonePoints holds the four corners.
            if (movement > 0)
            {
                IsHole = true;
            }
            return false;
        }

        /// <summary>
        /// Steps one column east, then keeps going while the cell holds 11, stopping on the first
        /// cell with another code for the caller to read. The first step is taken before any test,
        /// so even a non-11 neighbour is moved onto.
        /// </summary>
        private void FollowWallEast(ref int row, ref int col, int startrow, int startcol)
        {
            col++;
            // Reaching the start ends the run even on an 11 cell; this is what lets FollowWall's
            // loop see the return.
            if (startrow == row && startcol == col)
            {
                return;
            }

            while (project.SketchArrays.Walls[row, col] == 11)
            {
                col++;
                if (startrow == row && startcol == col)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same as the east helper but down a column, with row increasing and 12 as the code that
        /// is passed over.
        /// </summary>
        private void FollowWallSouth(ref int row, ref int col, int startrow, int startcol)
        {

            row++;
            if (startrow == row && startcol == col)
            {
                return;
            }
            while (project.SketchArrays.Walls[row, col] == 12)
            {
                row++;

                if (startrow == row && startcol == col)
                {
                    return;
                }

            }
        }

        /// <summary>
        /// Row decreases; the helper stops on the first non-12 cell or on the start.
        /// </summary>
        private void FollowWallNorth(ref int row, ref int col, int startrow, int startcol)
        {
            row--;

            if (startrow == row && startcol == col)
            {
                return;
            }
            while (project.SketchArrays.Walls[row, col] == 12)
            {
                row--;
                if (startrow == row && startcol == col)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Column decreases; the helper stops on the first non-11 cell or on the start.
        /// </summary>
        private void FollowWallWest(ref int row, ref int col, int startrow, int startcol)
        {
            col--;
            if (startrow == row && startcol == col)
            {
                return;
            }

            while (project.SketchArrays.Walls[row, col] == 11)
            {
                col--;
                if (startrow == row && startcol == col)
                {
                    return;
                }
            }
        }
    }
}
