/*
 * Builds and draws one view of a building: either a single level of the sketch, or a vertical
 * cross-section through every level along one row or column. LoadSlice, SetLevel and
 * LoadVerticalSlice first record the project and grid size through KeepSettings, then clear and
 * refill eight shape collections from the project's icons and sketch arrays. The last step sets
 * Zoom, which sizes the view to the new content. The Update*Display methods do not rebuild
 * anything. They recolour the existing zone, junction and arrow shapes from result values through
 * Colour, which either sets a colour directly or hands the shape to the animation controller.
 * BuildingSliceDrawFunction then draws every registered collection in order, under a translation
 * to the slice's position and a scale set by Zoom.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ContamBase;
using ContamBase.nsIcons;
using ContamBase.nsLevel;
using OpenGLViewModel;
using OpenGLViewModel._2D;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using ShapePrimitives;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// One view of the building: a level of the SketchPad, or a cross-section through all levels,
    /// with its zones, walls, flow paths, ducts, junctions and terminals, coloured with the results.
    /// </summary>
    public class BuildingSlice : Container2D
    {
        #region Enums
        public enum eDisplayType { Concentrations, Pressures, Temperatures, Density }
        /// <summary>
        /// The viewing direction of a cross-section. West and South reverse the left-to-right order
        /// of cells along the cut.
        /// </summary>
        public enum enuDirection { North, South, East, West }
        public enum enuWallSide { Above, Below, Left, Right }
        #endregion

        #region Delegates and Events
        public delegate void SizeChangedDelegate();
        /// <summary>
        /// Raised by the Zoom setter once the new width and height are set.
        /// </summary>
        public event SizeChangedDelegate SizeChanged;
        #endregion

        #region Constants
        const int CellSize = 10;            // drawing units per SketchPad cell at 100 %
        /// <summary>
        /// Each level gets a horizontal band this many cells tall. The lowest level sits at the
        /// bottom of the drawing.
        /// </summary>
        const int LevelBandCells = 4;       // height of a level in a cross-section, in cells
        #endregion

        #region Data Members
        MainWindowViewModel Mwvm;
        AnimationController AnimController;
        clsProject Project;
        ILevel Level;                       // null for a cross-section
        /// <summary>
        /// The largest column and row indices of the sketch grid. ColumnsWide and RowsHigh are
        /// derived from them.
        /// </summary>
        int MaxCol, MaxRow;
        int ColumnsWide, RowsHigh;          // drawing area in cells
        /// <summary>
        /// The draw function scales by zoom / 2, so the default of 2 draws shapes at their cell
        /// coordinates unscaled.
        /// </summary>
        float zoom = 2;
        bool showPathFlows, showTermFlows, showDuctFlows;
        bool OneDZoneDisplay;
        /// <summary>
        /// Handed to each one-dimensional zone shape when it is created in AddZone.
        /// </summary>
        ObservableCollection<Range> ConcentrationRanges;

        /// <summary>
        /// The constructor registers the first five collections in this order, which is the order
        /// they are drawn in. The three arrow collections are registered only by ShowList, while
        /// their Show flag is on.
        /// </summary>
        ObservableCollection<OpenGLDrawable> Background = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> ZoneShapes = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> Lines = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> DuctShapes = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> Junctions = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> PathArrows = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> TermArrows = new ObservableCollection<OpenGLDrawable>();
        ObservableCollection<OpenGLDrawable> DuctArrows = new ObservableCollection<OpenGLDrawable>();
        #endregion

        #region Properties
        /// <summary>
        /// A level's name, or a description of the cross-section. It is also used as the tooltip of
        /// the view and of its background.
        /// </summary>
        public string Name { get; private set; }

        public eDisplayType DisplayType { get; set; }

        /// <summary>
        /// 2 is 100 %
        /// </summary>
        public float Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                // The setter runs in full even when the value is unchanged. This is what lets the
                // load methods assign Zoom last so the view is resized to the content they just
                // built.
                zoom = value;
                // One cell is added as a margin, matching the background rectangle. For example,
                // MaxCol 20 gives ColumnsWide 21 and a width of (21 + 1) × 10 × 2 / 2 = 220 at
                // zoom 2, or 440 at zoom 4.
                SetWidth((ColumnsWide + 1) * CellSize * zoom / 2);
                SetHeight((RowsHigh + 1) * CellSize * zoom / 2);
                if (SizeChanged != null) { SizeChanged(); }
            }
        }

        public bool ShowPathFlows
        {
            get { return showPathFlows; }
            // ShowList removes the collection before re-adding it, so setting true twice does not
            // register the arrows twice.
            set { showPathFlows = value; ShowList(PathArrows, value); }
        }

        public bool ShowTermFlows
        {
            get { return showTermFlows; }
            set { showTermFlows = value; ShowList(TermArrows, value); }
        }

        public bool ShowDuctFlows
        {
            get { return showDuctFlows; }
            set { showDuctFlows = value; ShowList(DuctArrows, value); }
        }
        #endregion

        #region Constructors
        public BuildingSlice(MainWindowViewModel Mwvm)
        {
            this.Mwvm = Mwvm;
            // Every item is drawn by BuildingSliceDrawFunction, with this slice's zoom and offset
            // applied.
            SetDrawFunction(BuildingSliceDrawFunction.Draw);
            // The arrow collections are left out here. KeepSettings adds them through the Show*
            // setters when their flags are true.
            foreach (var list in new[] { Background, ZoneShapes, Lines, DuctShapes, Junctions })
            {
                ListsofThingsToDraw.Add(list);
            }
        }
        #endregion

        #region Icon Kinds
        public static bool IsWall(int Icon)
        {
            // Icon codes 11 to 22, except 13, count as walls. These are exactly the codes
            // AddWallLines gives arms to.
            return Icon >= 11 && Icon <= 22 && Icon != 13;
        }

        public static bool IsDuct(int Icon)
        {
            return Icon >= 143 && Icon <= 157;
        }

        static bool IsPath(int Icon)
        {
            // Path icons. Only those with a nonzero element number get a flow arrow.
            return (Icon >= 1 && Icon <= 4) || (Icon >= 23 && Icon <= 31);
        }

        static bool IsZone(int Icon)
        {
            return Icon == 5 || Icon == 6;
        }
        #endregion

        #region Loading
        /// <summary>
        /// Draw a level: 0 is the lowest level, any other number project.levels[level].
        /// </summary>
        public void LoadSlice(clsProject Project, int level, int MaxCol, int MaxRow, eDisplayType DisplayType, float Zoom,
            bool ShowPathFlows, bool ShowTermFlows, bool ShowDuctFlows, bool OneDZoneDisplay,
            ObservableCollection<Range> ConcentrationRanges, AnimationController AnimController)
        {
            // KeepSettings must run first, because SetLevel reads Project, MaxCol and MaxRow.
            KeepSettings(Project, MaxCol, MaxRow, DisplayType, ShowPathFlows, ShowTermFlows, ShowDuctFlows);
            // These values are stored before SetLevel, because AddZone copies them into each
            // one-dimensional zone and the flow arrows receive AnimController when they are
            // constructed.
            this.OneDZoneDisplay = OneDZoneDisplay;
            this.ConcentrationRanges = ConcentrationRanges;
            this.AnimController = AnimController;
            // Levels are indexed from 1, so 0 selects the same level as 1.
            SetLevel(Project.levels[level == 0 ? 1 : level]);
            // This is assigned last, so the width and height use the ColumnsWide and RowsHigh that
            // SetLevel has just set.
            this.Zoom = Zoom;
        }

        /// <summary>
        /// Redraw on another level.
        /// </summary>
        public void SetLevel(ILevel Level)
        {
            this.Level = Level;
            // Name must be set before AddBackground, which copies it into the background's
            // tooltip.
            Name = Level.Name;
            Tooltip = Name;
            // The drawing area is one cell wider and taller than the largest index.
            ColumnsWide = MaxCol + 1;
            RowsHigh = MaxRow + 1;
            // All shapes from the previous level or section are dropped. The collections stay
            // registered for drawing, so the arrow visibility is kept.
            ClearShapes();
            AddBackground();
            // The wall loop and ZoneOutline.Trace below read Project.SketchArrays, so the arrays
            // must hold this level before they run.
            Project.SketchArrays.LoadLevel(Level);

            // zones inside other zones are holes in those
            List<ZoneHoleFinder.Hole> Holes;
            ZoneHoleFinder HoleFinder = new ZoneHoleFinder(CellSize, MaxCol, MaxRow, Project, Level);
            if (HoleFinder.FindZoneHolesOnThisLevel(out Holes))
            {
                Holes = new List<ZoneHoleFinder.Hole>();
            }

            // the walls, also where a flow path stands in a wall line
            int[,] Walls = Project.SketchArrays.Walls;
            // The first dimension of the walls array is the row and the second is the column.
            // Cells without a wall code add no lines.
            for (int r = 0; r < Walls.GetLength(0); r++)
            {
                for (int c = 0; c < Walls.GetLength(1); c++)
                {
                    AddWallLines(Walls[r, c], r, c);
                }
            }

            foreach (clsIcon Icon in Level.Icons)
            {
                // An icon's centre sits at its column and row times CellSize, with y growing
                // downward. For example, row 3, column 5 gives (50, 30).
                Vector2 Centre = new Vector2(Icon.col * CellSize, Icon.row * CellSize);
                if (IsZone(Icon.icon) && Icon.nr > 0)
                {
                    // The outline is traced through the zones array starting from the zone icon's
                    // cell. Icons with element number 0 are skipped.
                    AddZone(Project.ZoneList[Icon.nr], ZoneOutline.Trace(Project.SketchArrays.Zones, Icon.row, Icon.col, CellSize), Holes);
                }
                else if (IsPath(Icon.icon) && Icon.nr > 0)
                {
                    // The arrow is sized at half a cell. It stays white until UpdateFlowDisplay
                    // turns and colours it.
                    PathResultOutlinedPolygon Arrow = new PathResultOutlinedPolygon(CellSize / 2, Centre, AnimController);
                    Arrow.Path = Project.PathList[Icon.nr];
                    Arrow.Icon = Icon;
                    Arrow.SetColor(Colors.White);
                    PathArrows.Add(Arrow);
                }
                else if (IsDuct(Icon.icon))
                {
                    AddDuct(Icon, Centre);
                }
                else if (Icon.icon >= 158 && Icon.icon <= 164 && Icon.nr > 0)
                {
                    AddJunction(Icon, Centre);
                }
            }
        }

        /// <summary>
        /// Draw a cross-section through every level along column Number (XSlice) or row Number, seen from Dir.
        /// </summary>
        public void LoadVerticalSlice(clsProject Project, int Number, bool XSlice, enuDirection Dir, int MaxCol, int MaxRow,
            eDisplayType DisplayType, float Zoom, bool ShowPathFlows, bool ShowTermFlows, bool ShowDuctFlows)
        {
            KeepSettings(Project, MaxCol, MaxRow, DisplayType, ShowPathFlows, ShowTermFlows, ShowDuctFlows);
            // No controller is passed in, so the main window's controller is used.
            AnimController = Mwvm.AnimController;
            // A null level marks a cross-section. MoveLevel does nothing while it is null.
            Level = null;
            // For example, "Column 7 looking North".
            Name = (XSlice ? "Column " : "Row ") + Number + " looking " + Dir;
            Tooltip = Name;
            // A cut along a column runs through its rows, so its length is MaxRow; a cut along a
            // row runs through MaxCol columns.
            int Length = XSlice ? MaxRow : MaxCol;
            ColumnsWide = Length + 1;
            // The section's height in cells comes from the level count alone. With 3 levels that
            // is 12 cells.
            RowsHigh = Project.levels.Count * LevelBandCells;
            ClearShapes();
            AddBackground();

            // along the line, left to right as seen from Dir
            bool Reversed = Dir == enuDirection.West || Dir == enuDirection.South;
            // Every level is drawn in its own band. Each level's arrays are loaded before CellZone
            // reads them.
            for (int l = 1; l <= Project.levels.Count; l++)
            {
                ILevel lvl = Project.levels[l];
                Project.SketchArrays.LoadLevel(lvl);
                // Higher levels are drawn higher up. With 3 levels, level 1 gets Floor 120 and
                // Ceiling 80, and level 3 gets Floor 40 and Ceiling 0.
                float Floor = (Project.levels.Count - l + 1) * LevelBandCells * CellSize;
                float Ceiling = Floor - LevelBandCells * CellSize;
                Lines.Add(NewLine(0, Floor, (Length + 1) * CellSize, Floor, Colors.Black));

                // RunStart is the index where the current run of one zone began, or 0 when no run
                // is open.
                int RunStart = 0;
                // Cells are compared with their predecessor, and a run is closed at each change.
                // The extra step at Length + 1 reads as zone 0, so a run that reaches the end of
                // the line is closed too.
                for (int i = 1; i <= Length + 1; i++)
                {
                    // For a column cut, i is the row and Number is the column; for a row cut it is
                    // the reverse.
                    int ZoneHere = i > Length ? 0 : CellZone(XSlice ? i : Number, XSlice ? Number : i);
                    int Previous = CellZone(XSlice ? i - 1 : Number, XSlice ? Number : i - 1);
                    if (ZoneHere != Previous || i > Length)
                    {
                        if (Previous > 0 && RunStart > 0)
                        {
                            // The rectangle runs from the centre of the cell before the run to the
                            // centre of the cell after it, where the bounding walls sit. For
                            // example, with Length 5 and zone 3 in cells 2 and 3, the run closes
                            // at i = 4 and spans x = 10 to 40. Reversed, it spans 50 to 20, so Min
                            // and Max order the corners.
                            float x1 = Position(RunStart - 1, Length, Reversed), x2 = Position(i, Length, Reversed);
                            ZonePolygon Shape = new ZonePolygon();
                            Shape.SetDrawFunction(Polygon2DDrawFunction.Draw);
                            Shape.Zone = Project.ZoneList[Previous];
                            Shape.SetColor(Colors.White);
                            Shape.Points.Add(new Vector2(System.Math.Min(x1, x2), Ceiling));
                            Shape.Points.Add(new Vector2(System.Math.Max(x1, x2), Ceiling));
                            Shape.Points.Add(new Vector2(System.Math.Max(x1, x2), Floor));
                            Shape.Points.Add(new Vector2(System.Math.Min(x1, x2), Floor));
                            ZoneShapes.Add(Shape);
                            // Vertical lines at both ends of the run close off the zone within its
                            // level band.
                            Lines.Add(NewLine(x1, Ceiling, x1, Floor, Colors.Black));
                            Lines.Add(NewLine(x2, Ceiling, x2, Floor, Colors.Black));
                        }
                        // A new run opens only when the new cell belongs to a zone.
                        RunStart = ZoneHere > 0 ? i : 0;
                    }
                }

                // Only path icons on the cut line are placed in a section. Each is centred
                // vertically in its level band.
                foreach (clsIcon Icon in lvl.Icons)
                {
                    int Along = XSlice ? Icon.row : Icon.col;
                    if (IsPath(Icon.icon) && Icon.nr > 0 && (XSlice ? Icon.col : Icon.row) == Number)
                    {
                        Vector2 Centre = new Vector2(Position(Along, Length, Reversed), (Floor + Ceiling) / 2);
                        PathResultOutlinedPolygon Arrow = new PathResultOutlinedPolygon(CellSize / 2, Centre, AnimController);
                        Arrow.Path = Project.PathList[Icon.nr];
                        Arrow.Icon = Icon;
                        Arrow.SetColor(Colors.White);
                        PathArrows.Add(Arrow);
                    }
                }
            }
            // Closes the top of the highest level's band, whose ceiling is at y = 0.
            Lines.Add(NewLine(0, 0, (Length + 1) * CellSize, 0, Colors.Black));
            // This is assigned last so the size reflects the section's ColumnsWide and RowsHigh.
            this.Zoom = Zoom;
        }

        void KeepSettings(clsProject Project, int MaxCol, int MaxRow, eDisplayType DisplayType, bool ShowPathFlows, bool ShowTermFlows, bool ShowDuctFlows)
        {
            this.Project = Project;
            this.MaxCol = MaxCol;
            this.MaxRow = MaxRow;
            this.DisplayType = DisplayType;
            // These assignments go through the properties, so each flag also adds or removes its
            // arrow collection from the draw list.
            this.ShowPathFlows = ShowPathFlows;
            this.ShowTermFlows = ShowTermFlows;
            this.ShowDuctFlows = ShowDuctFlows;
        }

        int CellZone(int Row, int Col)
        {
            int[,] Zones = Project.SketchArrays.Zones;
            // Anything outside the array reads as zone 0, that is, no zone. This lets the run scan
            // step past the end of the line.
            if (Row < 0 || Col < 0 || Row >= Zones.GetLength(0) || Col >= Zones.GetLength(1))
            {
                return 0;
            }
            return Zones[Row, Col];
        }

        static float Position(int Along, int Length, bool Reversed)
        {
            // Along index times CellSize, mirrored when reversed. With Length 5, index 1 maps to
            // 10, or to 50 when reversed.
            return (Reversed ? Length + 1 - Along : Along) * CellSize;
        }

        public void LevelUp()
        {
            MoveLevel(1);
        }

        public void LevelDown()
        {
            MoveLevel(-1);
        }

        /// <summary>
        /// Go Steps levels up (or down), no further than the top or bottom.
        /// </summary>
        void MoveLevel(int Steps)
        {
            if (Level == null)
            {
                return;
            }
            // Finds the current level's index by comparing references. A target outside 1 to Count
            // leaves the view unchanged.
            for (int i = 1; i <= Project.levels.Count; i++)
            {
                if (Project.levels[i] == Level)
                {
                    int Next = i + Steps;
                    if (Next >= 1 && Next <= Project.levels.Count)
                    {
                        SetLevel(Project.levels[Next]);
                    }
                    return;
                }
            }
        }

        void ClearShapes()
        {
            foreach (var list in new[] { Background, ZoneShapes, Lines, DuctShapes, Junctions, PathArrows, TermArrows, DuctArrows })
            {
                // Only the contents are cleared. The collections stay registered in
                // ListsofThingsToDraw.
                list.Clear();
            }
        }

        void ShowList(ObservableCollection<OpenGLDrawable> List, bool Show)
        {
            // Removing first avoids a duplicate entry. Re-adding puts the collection at the end,
            // so shown arrows are drawn over the zones, lines, ducts and junctions.
            ListsofThingsToDraw.Remove(List);
            if (Show)
            {
                ListsofThingsToDraw.Add(List);
            }
        }

        void AddBackground()
        {
            Rectangle2D Paper = new Rectangle2D();
            Paper.SetDrawFunction(Rectangle2DDrawFunction.Draw);
            Paper.SetColor(Colors.WhiteSmoke);
            // The background has the same cell margin as the Zoom setter, in unscaled units. The
            // draw function's scale then matches it to the set width and height.
            Paper.width = (ColumnsWide + 1) * CellSize;
            Paper.height = (RowsHigh + 1) * CellSize;
            Paper.Tooltip = Name;
            Background.Add(Paper);
        }

        void AddZone(Zone Zone, List<Vector2> Outline, List<ZoneHoleFinder.Hole> Holes)
        {
            // Fewer than three points cannot enclose an area, so no shape is made.
            if (Outline.Count < 3)
            {
                return;
            }
            // Holes are matched to this zone by zone number.
            List<ZoneHoleFinder.Hole> ZoneHoles = Holes.FindAll(h => h.ZoneNumber == Zone.nr);
            ObservableCollection<Vector2> Points = new ObservableCollection<Vector2>(Outline);
            OpenGLDrawable Shape;
            // A four-point outline without holes is drawn as a plain polygon. Other outlines, or
            // any outline with holes, go through the tessellated classes. Zones with a positive
            // cdaxis use the one-dimensional shape classes.
            if (Outline.Count == 4 && ZoneHoles.Count == 0)
            {
                if (Zone.cdaxis > 0)
                {
                    _1DZone OneD = new _1DZone(Zone, Points);
                    OneD.ConcenRanges = ConcentrationRanges;
                    OneD.Display1DZone = OneDZoneDisplay;
                    Shape = OneD;
                }
                else
                {
                    ZonePolygon Polygon = new ZonePolygon();
                    Polygon.SetDrawFunction(Polygon2DDrawFunction.Draw);
                    Polygon.Zone = Zone;
                    Polygon.Points = Points;
                    Shape = Polygon;
                }
            }
            else
            {
                ZoneTessellatedPolygon Polygon;
                if (Zone.cdaxis > 0)
                {
                    _1DZoneTessillated OneD = new _1DZoneTessillated(Zone, Points);
                    OneD.SetDrawFunction(_1DZoneTessillated._1DZoneTessellatedDrawFunction.Draw);
                    OneD.ConcenRanges = ConcentrationRanges;
                    OneD.Display1DZone = OneDZoneDisplay;
                    Polygon = OneD;
                }
                else
                {
                    Polygon = new ZoneTessellatedPolygon();
                    Polygon.SetDrawFunction(TessellatedPolygon2DDrawFunction.Draw);
                    Polygon.Zone = Zone;
                    Polygon.InitialPoints = Points;
                }
                foreach (ZoneHoleFinder.Hole h in ZoneHoles)
                {
                    Polygon.Holes.Add(new ObservableCollection<Vector2>(h.Points));
                }
                Shape = Polygon;
            }
            // Each zone starts white until one of the Update*Display methods colours it.
            Shape.SetColor(Colors.White);
            ZoneShapes.Add(Shape);
        }

        /// <summary>
        /// A wall cell: a line from its centre to each side it joins (none for other cells).
        /// </summary>
        void AddWallLines(int Wall, int Row, int Col)
        {
            bool East = false, West = false, North = false, South = false;
            // Each wall code names the sides its arms reach. For example, 14 draws an L to the
            // east and south, and 22 draws a full cross. Any other code draws nothing.
            switch (Wall)
            {
                case 11: East = West = true; break;
                case 12: North = South = true; break;
                case 14: East = South = true; break;
                case 15: South = West = true; break;
                case 16: North = West = true; break;
                case 17: North = East = true; break;
                case 18: North = East = South = true; break;
                case 19: East = South = West = true; break;
                case 20: South = West = North = true; break;
                case 21: West = North = East = true; break;
                case 22: North = East = South = West = true; break;
            }
            AddArms(Row, Col, East, West, North, South, Colors.Black, Lines);
        }

        void AddArms(int Row, int Col, bool East, bool West, bool North, bool South, Color LineColor, ObservableCollection<OpenGLDrawable> Into)
        {
            // Arms run from the cell centre half a cell outward, so the arms of neighbouring wall
            // cells meet at their shared edge. North is negative y because rows grow downward. For
            // example, row 2, column 3 gives centre (30, 20), and its east arm ends at (35, 20).
            float x = Col * CellSize, y = Row * CellSize, Half = CellSize / 2f;
            if (East) { Into.Add(NewLine(x, y, x + Half, y, LineColor)); }
            if (West) { Into.Add(NewLine(x - Half, y, x, y, LineColor)); }
            if (North) { Into.Add(NewLine(x, y - Half, x, y, LineColor)); }
            if (South) { Into.Add(NewLine(x, y, x, y + Half, LineColor)); }
        }

        static Line2D NewLine(float x1, float y1, float x2, float y2, Color LineColor)
        {
            Line2D Line = new Line2D();
            Line.SetDrawFunction(Line2DDrawFunction.Draw);
            Line.x1 = x1;
            Line.y1 = y1;
            Line.x2 = x2;
            Line.y2 = y2;
            Line.SetColor(LineColor);
            return Line;
        }

        /// <summary>
        /// A duct cell: a bar along a straight segment, an L along a bend, a cross at a crossing,
        /// and a flow arrow where the icon names its duct.
        /// </summary>
        void AddDuct(clsIcon Icon, Vector2 Centre)
        {
            // Straight duct icons: these lie east–west, and the next set lies north–south.
            bool EastWest = Icon.icon == 143 || Icon.icon == 145 || Icon.icon == 152 || Icon.icon == 155 || Icon.icon == 157;
            bool NorthSouth = Icon.icon == 144 || Icon.icon == 146 || Icon.icon == 153 || Icon.icon == 154 || Icon.icon == 156;
            Duct Duct = Icon.nr > 0 ? Project.DuctList[Icon.nr] : null;
            float Half = CellSize / 2f, Width = CellSize / 5f;
            if (Duct == null)
            {
                // A duct icon without an element is drawn as thin lines. 147 reaches east and
                // south, 148 west and south, 149 west and north, 150 east and north, and 151 all
                // four ways.
                AddArms(Icon.row, Icon.col, EastWest || Icon.icon == 147 || Icon.icon == 150 || Icon.icon == 151,
                    EastWest || Icon.icon == 148 || Icon.icon == 149 || Icon.icon == 151,
                    NorthSouth || Icon.icon == 149 || Icon.icon == 150 || Icon.icon == 151,
                    NorthSouth || Icon.icon == 147 || Icon.icon == 148 || Icon.icon == 151, Colors.SteelBlue, DuctShapes);
                return;
            }
            if (EastWest || NorthSouth)
            {
                oglDuct Bar = new oglDuct();
                Bar.SetDrawFunction(OutlinedPolygon2DDrawFunction.Draw);
                Bar.Duct = Duct;
                // Half-extents of 5 along the duct and 2 across it. An east–west bar is therefore
                // 10 wide and 4 tall.
                AddBox(Bar.Points, Centre, EastWest ? Half : Width, EastWest ? Width : Half);
                Bar.SetColor(Colors.LightSteelBlue);
                DuctShapes.Add(Bar);
            }
            else
            {
                // bend or crossing: the arms from the centre, as one concave outline
                int dx = (Icon.icon == 147 || Icon.icon == 150) ? 1 : -1;   // arm east or west
                // These arm directions match the arms used for the same codes when no element is
                // attached.
                int dy = (Icon.icon == 147 || Icon.icon == 148) ? 1 : -1;   // arm south or north
                ObservableCollection<Vector2> Outline = new ObservableCollection<Vector2>();
                if (Icon.icon == 151)
                {
                    // A plus-shaped outline of twelve corners, with arms 4 wide reaching half a
                    // cell from the centre.
                    float[,] Cross = { { -Half, -Width }, { -Width, -Width }, { -Width, -Half }, { Width, -Half }, { Width, -Width }, { Half, -Width },
                        { Half, Width }, { Width, Width }, { Width, Half }, { -Width, Half }, { -Width, Width }, { -Half, Width } };
                    for (int i = 0; i < 12; i++)
                    {
                        Outline.Add(new Vector2(Centre.X + Cross[i, 0], Centre.Y + Cross[i, 1]));
                    }
                }
                else
                {
                    // An L outline. For 147 around (0, 0), the corners are (-2, -2), (5, -2), (5,
                    // 2), (2, 2), (2, 5) and (-2, 5). The shape is concave, which is why it is
                    // tessellated.
                    Outline.Add(new Vector2(Centre.X - dx * Width, Centre.Y - dy * Width));
                    Outline.Add(new Vector2(Centre.X + dx * Half, Centre.Y - dy * Width));
                    Outline.Add(new Vector2(Centre.X + dx * Half, Centre.Y + dy * Width));
                    Outline.Add(new Vector2(Centre.X + dx * Width, Centre.Y + dy * Width));
                    Outline.Add(new Vector2(Centre.X + dx * Width, Centre.Y + dy * Half));
                    Outline.Add(new Vector2(Centre.X - dx * Width, Centre.Y + dy * Half));
                }
                TessellatedDuct Bend = new TessellatedDuct();
                Bend.SetDrawFunction(OutlinedTessellatedPolygon2DDrawFunction.Draw);
                Bend.Duct = Duct;
                Bend.InitialPoints = Outline;
                Bend.SetColor(Colors.LightSteelBlue);
                DuctShapes.Add(Bend);
            }

            // Every duct with an element gets a flow arrow, whatever its shape.
            DuctResultOutlinedPolygon Arrow = new DuctResultOutlinedPolygon(CellSize / 2, Centre, AnimController);
            Arrow.Duct = Duct;
            Arrow.Icon = Icon;
            Arrow.SetColor(Colors.White);
            DuctArrows.Add(Arrow);
        }

        /// <summary>
        /// The corners of a box of half width w and half height h around Centre.
        /// </summary>
        static void AddBox(ObservableCollection<Vector2> Points, Vector2 Centre, float w, float h)
        {
            Points.Add(new Vector2(Centre.X - w, Centre.Y - h));
            Points.Add(new Vector2(Centre.X + w, Centre.Y - h));
            Points.Add(new Vector2(Centre.X + w, Centre.Y + h));
            Points.Add(new Vector2(Centre.X - w, Centre.Y + h));
        }

        /// <summary>
        /// A junction (158-161) or a terminal (162-164): a small box, and a flow arrow for a terminal.
        /// </summary>
        void AddJunction(clsIcon Icon, Vector2 Centre)
        {
            Junction Jct = Project.JctList[Icon.nr];
            // This gives a box about 6.7 units square, smaller than a cell.
            float Half = CellSize / 3f;
            JctOutlinePolygon Box = new JctOutlinePolygon();
            Box.SetDrawFunction(OutlinedPolygon2DDrawFunction.Draw);
            Box.Jct = Jct;
            AddBox(Box.Points, Centre, Half, Half);
            Box.SetColor(Colors.White);
            Junctions.Add(Box);
            // Only codes 162 to 164, the terminals, get a flow arrow.
            if (Icon.icon >= 162)
            {
                TerminalResultOutlinePolygon Arrow = new TerminalResultOutlinePolygon(CellSize / 2, Centre, AnimController);
                Arrow.Term = Jct;
                Arrow.Icon = Icon;
                Arrow.SetColor(Colors.White);
                TermArrows.Add(Arrow);
            }
        }
        #endregion

        #region Results
        public void UpdateConcDisplay(clsProject Project, ObservableCollection<Range> Ranges, int ContamNumber, bool OneDZoneDisplay,
            bool AnimationEnabled, AnimationController AnimController)
        {
            // Contaminant numbers start at 1. A smaller number leaves every colour as it is.
            if (ContamNumber < 1)
            {
                return;
            }
            foreach (OpenGLDrawable Shape in ZoneShapes)
            {
                Zone z = ((IZonePointer)Shape).Zone;
                // Shapes whose zone has no concentration results keep their current colour. The
                // result array is indexed from 0, so contaminant 1 reads element 0.
                if (z.ConcentrationResults != null)
                {
                    Colour(Shape, z.ConcentrationResults[ContamNumber - 1], Ranges, AnimationEnabled, AnimController);
                }
                // One-dimensional zones also take the new ranges and display flag, then update
                // their own cell colouring.
                if (Shape is _1DZone)
                {
                    _1DZone OneD = (_1DZone)Shape;
                    OneD.ConcenRanges = Ranges;
                    OneD.Display1DZone = OneDZoneDisplay;
                    OneD.Update(AnimationEnabled, AnimController);
                }
                else if (Shape is _1DZoneTessillated)
                {
                    _1DZoneTessillated OneD = (_1DZoneTessillated)Shape;
                    OneD.ConcenRanges = Ranges;
                    OneD.Display1DZone = OneDZoneDisplay;
                    OneD.Update(AnimationEnabled, AnimController);
                }
            }
            // Every item in Junctions is a JctOutlinePolygon, since AddJunction is the only method
            // that adds to it.
            foreach (JctOutlinePolygon Box in Junctions)
            {
                if (Box.Jct.ConcentrationResults != null)
                {
                    Colour(Box, Box.Jct.ConcentrationResults[ContamNumber - 1], Ranges, AnimationEnabled, AnimController);
                }
            }
        }

        public void UpdatePressureDisplay(clsProject Project, ObservableCollection<Range> Ranges, bool AnimationEnabled, AnimationController AnimController)
        {
            UpdateNodes(Ranges, AnimationEnabled, AnimController, z => z.PressureResult, j => j.PressureResult);
        }

        public void UpdateTemperatureDisplay(clsProject Project, ObservableCollection<Range> Ranges, bool AnimationEnabled, AnimationController AnimController)
        {
            UpdateNodes(Ranges, AnimationEnabled, AnimController, z => z.TemperatureResult, j => j.TemperatureResult);
        }

        public void UpdateDensityDisplay(clsProject Project, ObservableCollection<Range> Ranges, bool AnimationEnabled, AnimationController AnimController)
        {
            UpdateNodes(Ranges, AnimationEnabled, AnimController, z => z.DensityResult, j => j.DensityResult);
        }

        void UpdateNodes(ObservableCollection<Range> Ranges, bool AnimationEnabled, AnimationController AnimController,
            System.Func<Zone, float> ZoneValue, System.Func<Junction, float> JunctionValue)
        {
            foreach (OpenGLDrawable Shape in ZoneShapes)
            {
                // These quantities carry one value per zone, so the one-dimensional display is
                // switched off before the shape is coloured.
                if (Shape is _1DZone) { ((_1DZone)Shape).Display1DZone = false; }
                if (Shape is _1DZoneTessillated) { ((_1DZoneTessillated)Shape).Display1DZone = false; }
                Colour(Shape, ZoneValue(((IZonePointer)Shape).Zone), Ranges, AnimationEnabled, AnimController);
            }
            foreach (JctOutlinePolygon Box in Junctions)
            {
                Colour(Box, JunctionValue(Box.Jct), Ranges, AnimationEnabled, AnimController);
            }
        }

        /// <summary>
        /// Point each path, terminal and duct arrow the way its air flows and colour it from |flow|.
        /// </summary>
        public void UpdateFlowDisplay(float MaxFlow, float MaxAbsPressDiff, ObservableCollection<Range> FlowRanges,
            bool AnimationEnabled, AnimationController AnimController)
        {
            // When both maxima are zero or less, arrow directions and colours are left unchanged.
            if (MaxFlow <= 0 && MaxAbsPressDiff <= 0)
            {
                return;     // nothing flows in this run
            }
            foreach (PathResultOutlinedPolygon Arrow in PathArrows)
            {
                UpdateArrow(Arrow, Arrow.Path.dir, Arrow.Path.Flow0Result, FlowRanges, AnimationEnabled, AnimController);
            }
            foreach (TerminalResultOutlinePolygon Arrow in TermArrows)
            {
                UpdateArrow(Arrow, Arrow.Term.fdir, Arrow.Term.FlowResult, FlowRanges, AnimationEnabled, AnimController);
            }
            foreach (DuctResultOutlinedPolygon Arrow in DuctArrows)
            {
                UpdateArrow(Arrow, Arrow.Duct.dir, Arrow.Duct.Flow0Result, FlowRanges, AnimationEnabled, AnimController);
            }
        }

        static void UpdateArrow(FlowResultArrow Arrow, Path.path_direction Direction, float Flow, ObservableCollection<Range> FlowRanges,
            bool AnimationEnabled, AnimationController AnimController)
        {
            // A negative flow moves the direction three steps along the path_direction list. A
            // result past wlo wraps back by six.
            if (Flow < 0) Direction += 3;
            if (Direction > Path.path_direction.wlo) Direction -= 6;
            // The shifted direction chooses where the arrow points: wup and wlo point down, wnw1
            // points left, wna1 and wna2 point up, and any other value points right.
            switch (Direction)
            {
                case Path.path_direction.wup:
                case Path.path_direction.wlo:
                    Arrow.ChangeArrowDirection(FlowResultArrow.ArrowDirections.down, AnimController);
                    break;
                case Path.path_direction.wnw1:
                    Arrow.ChangeArrowDirection(FlowResultArrow.ArrowDirections.left, AnimController);
                    break;
                case Path.path_direction.wna1:
                case Path.path_direction.wna2:
                    Arrow.ChangeArrowDirection(FlowResultArrow.ArrowDirections.up, AnimController);
                    break;
                default:
                    Arrow.ChangeArrowDirection(FlowResultArrow.ArrowDirections.right, AnimController);
                    break;
            }
            // The colour depends only on the size of the flow. Its sign already set the direction.
            Colour(Arrow, System.Math.Abs(Flow), FlowRanges, AnimationEnabled, AnimController);
        }

        /// <summary>
        /// A value takes the colour of the first range whose bottom it exceeds (white if none),
        /// blended in by the animation controller when animation is on.
        /// </summary>
        static void Colour(OpenGLDrawable Shape, double Value, ObservableCollection<Range> Ranges, bool AnimationEnabled, AnimationController AnimController)
        {
            Color NewColor = Colors.White;
            if (Ranges != null)
            {
                // Ranges are scanned in list order, so they must be listed from the highest bottom
                // down. With bottoms 10, 5 and 0, a value of 7 takes the second colour. A value of
                // 0 or below matches nothing and stays white, because the test is strict.
                foreach (Range r in Ranges)
                {
                    if (Value > r.Bottom)
                    {
                        NewColor = r.PosColor;
                        break;
                    }
                }
            }
            if (AnimationEnabled)
            {
                // The controller blends each queued shape from its current colour to the new one.
                // Without animation the change is immediate.
                Shape.FromColor = Shape.GetColor();
                Shape.ToColor = NewColor;
                AnimController.Items.Add(Shape);
            }
            else
            {
                Shape.SetColor(NewColor);
            }
        }
        #endregion

        #region Draw Function
        /// <summary>
        /// Places the slice at its Left/Top and scales its cells by the zoom.
        /// </summary>
        public static class BuildingSliceDrawFunction
        {
            public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
            {
                BuildingSlice Slice = (BuildingSlice)obj;
                // The push and pop pair keeps this slice's translation and scale from leaking into
                // anything drawn afterwards.
                GL.PushMatrix();
                GL.Translate(Slice.Left, Slice.Top, 0);
                // A zoom of 2 draws one unit per unit; a zoom of 4 doubles every shape.
                GL.Scale(Slice.Zoom / 2, Slice.Zoom / 2, 1);
                // Registered collections are drawn in list order, so later ones appear on top.
                // Individual items are drawn after all of them.
                foreach (ObservableCollection<OpenGLDrawable> List in Slice.ListsofThingsToDraw)
                {
                    foreach (OpenGLDrawable Item in List)
                    {
                        Item.Draw(IsColorTesting);
                    }
                }
                foreach (OpenGLDrawable Item in Slice.IndividualThingsToDraw)
                {
                    Item.Draw(IsColorTesting);
                }
                GL.PopMatrix();
            }
        }
        #endregion
    }
}
