using System.Collections.Generic;
using OpenTK;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Traces the outline of a zone on the SketchPad through the centres of the wall cells around it
    /// (col x cell size, row x cell size, as ZoneHoleFinder does).
    /// </summary>
    public static class ZoneOutline
    {
        #region Methods
        /// <summary>
        /// Outer outline of the region of cells that holds (Row, Col) and carries its zone number in Zones.
        /// </summary>
        /// <param name="Zones">zone number of each non-wall cell, [row, col]</param>
        /// <param name="Row">row of a cell inside the zone, e.g. its zone icon</param>
        /// <param name="Col">column of that cell</param>
        /// <param name="CellMultiplier">drawing units per cell</param>
        /// <returns>the corner points, clockwise on screen, or an empty list if the cell lies in no zone</returns>
        public static List<Vector2> Trace(int[,] Zones, int Row, int Col, int CellMultiplier)
        {
            List<Vector2> Points = new List<Vector2>();
            int Rows = Zones.GetLength(0);
            int Cols = Zones.GetLength(1);
            int ZoneNumber = Zones[Row, Col];
            if (ZoneNumber <= 0)
            {
                return Points;
            }

            // the region: cells of this zone 4-connected to the start cell
            bool[,] InRegion = new bool[Rows, Cols];
            Stack<int[]> ToVisit = new Stack<int[]>();
            ToVisit.Push(new int[] { Row, Col });
            InRegion[Row, Col] = true;
            while (ToVisit.Count > 0)
            {
                int[] Cell = ToVisit.Pop();
                int[,] Neighbours = { { Cell[0] - 1, Cell[1] }, { Cell[0] + 1, Cell[1] }, { Cell[0], Cell[1] - 1 }, { Cell[0], Cell[1] + 1 } };
                for (int i = 0; i < 4; i++)
                {
                    int r = Neighbours[i, 0], c = Neighbours[i, 1];
                    if (r >= 0 && c >= 0 && r < Rows && c < Cols && !InRegion[r, c] && Zones[r, c] == ZoneNumber)
                    {
                        InRegion[r, c] = true;
                        ToVisit.Push(new int[] { r, c });
                    }
                }
            }

            // A cell reaches half way into its neighbours, i.e. to the wall centres around it: it covers the
            // unit squares [c-1, c+1] x [r-1, r+1]. Square (x, y) spans [x, x+1] x [y, y+1].
            bool[,] Covered = new bool[Rows + 1, Cols + 1];
            int TopRow = -1, LeftCol = -1;
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
                    if (InRegion[r, c])
                    {
                        for (int y = r - 1; y <= r; y++)
                        {
                            for (int x = c - 1; x <= c; x++)
                            {
                                Covered[y + 1, x + 1] = true;   // shifted by one so that -1 fits
                            }
                        }
                        if (TopRow < 0)
                        {
                            TopRow = r - 1;
                            LeftCol = c - 1;
                        }
                    }
                }
            }

            // Follow the boundary clockwise from the top left corner of the topmost, leftmost square,
            // turning right where it can, else straight on, else left.
            int[] dx = { 1, 0, -1, 0 };   // east, south, west, north
            int[] dy = { 0, 1, 0, -1 };
            int StartX = LeftCol, StartY = TopRow;
            int X = StartX, Y = StartY, Heading = 0;
            do
            {
                Points.Add(new Vector2(X * CellMultiplier, Y * CellMultiplier));
                for (int Turn = 1; Turn >= -1; Turn--)
                {
                    int NewHeading = (Heading + Turn + 4) % 4;
                    if (IsBoundaryEdge(Covered, X, Y, NewHeading))
                    {
                        Heading = NewHeading;
                        break;
                    }
                }
                X += dx[Heading];
                Y += dy[Heading];
            }
            while (X != StartX || Y != StartY);

            return RemoveStraightPoints(Points);
        }

        /// <summary>
        /// Is the edge leaving corner (X, Y) along Heading a boundary edge with the covered squares on its right?
        /// </summary>
        private static bool IsBoundaryEdge(bool[,] Covered, int X, int Y, int Heading)
        {
            switch (Heading)
            {
                case 0:
                    return IsCovered(Covered, X, Y) && !IsCovered(Covered, X, Y - 1);
                case 1:
                    return IsCovered(Covered, X - 1, Y) && !IsCovered(Covered, X, Y);
                case 2:
                    return IsCovered(Covered, X - 1, Y - 1) && !IsCovered(Covered, X - 1, Y);
                default:
                    return IsCovered(Covered, X, Y - 1) && !IsCovered(Covered, X - 1, Y - 1);
            }
        }

        private static bool IsCovered(bool[,] Covered, int X, int Y)
        {
            return X + 1 >= 0 && Y + 1 >= 0 && Y + 1 < Covered.GetLength(0) && X + 1 < Covered.GetLength(1) && Covered[Y + 1, X + 1];
        }

        /// <summary>
        /// Keeps only the corners: drops points that lie on the line between their neighbours.
        /// </summary>
        private static List<Vector2> RemoveStraightPoints(List<Vector2> Points)
        {
            List<Vector2> Corners = new List<Vector2>();
            for (int i = 0; i < Points.Count; i++)
            {
                Vector2 Before = Points[(i + Points.Count - 1) % Points.Count];
                Vector2 After = Points[(i + 1) % Points.Count];
                Vector2 Here = Points[i];
                if ((Here.X - Before.X) * (After.Y - Here.Y) != (Here.Y - Before.Y) * (After.X - Here.X))
                {
                    Corners.Add(Here);
                }
            }
            return Corners;
        }
        #endregion
    }
}
