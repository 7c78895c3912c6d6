using System.Collections.Generic;
using System.IO;
using System.Linq;
using ContamBase;
using Contam_Results_Viewer;
using OpenTK;
using Xunit;

namespace ContamRV.Tests
{
    /// <summary>
    /// Zone outlines and zones inside zones, on levels read from Data/building.prj as BuildingSlice reads them:
    /// level 1 is a building (walls from col 1 to 9, row 1 to 7) with zone 1 around a wall box (col 3 to 6,
    /// row 3 to 5) holding zone 2; a flow path stands in the box's east wall.
    /// </summary>
    public class ZoneTests
    {
        const int Cell = 10;

        static clsProject ReadProject(string PrjText)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prj");
            File.WriteAllText(path, PrjText);
            clsProject project = new clsProject(new clsConfiguration());
            Assert.False(project.prjRead(path, true));
            File.Delete(path);
            project.UseSkecthArrays(false);
            project.SketchArrays.LoadLevel(project.levels[1]);
            return project;
        }

        static string Building()
        {
            return File.ReadAllText(Path.Combine("Data", "building.prj"));
        }

        static List<Vector2> Corners(params int[] ColRow)
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < ColRow.Length; i += 2)
            {
                points.Add(new Vector2(ColRow[i] * Cell, ColRow[i + 1] * Cell));
            }
            return points;
        }

        [Fact]
        public void HoleFinderFindsTheZoneInsideAZone()
        {
            clsProject project = ReadProject(Building());
            ZoneHoleFinder finder = new ZoneHoleFinder(Cell, 9, 7, project, project.levels[1]);

            List<ZoneHoleFinder.Hole> holes;
            Assert.False(finder.FindZoneHolesOnThisLevel(out holes));

            ZoneHoleFinder.Hole hole = Assert.Single(holes);
            Assert.Equal(1, hole.ZoneNumber);
            Assert.Equal(Corners(3, 3, 6, 3, 6, 5, 3, 5), hole.Points.Distinct().ToList());
        }

        [Fact]
        public void HoleFinderFailsOnABoxLeftOpen()
        {
            // a note icon takes the place of a cell of the box's south wall: the wall can't be followed round
            clsProject project = ReadProject(Building().Replace("  11   4   5   0", "  42   4   5   0"));
            ZoneHoleFinder finder = new ZoneHoleFinder(Cell, 9, 7, project, project.levels[1]);

            List<ZoneHoleFinder.Hole> holes;
            Assert.True(finder.FindZoneHolesOnThisLevel(out holes));
        }

        [Fact]
        public void OutlineRunsThroughTheWallCentresAroundTheZone()
        {
            clsProject project = ReadProject(Building());
            int[,] zones = project.SketchArrays.Zones;

            // zone 1 (icon at col 2, row 2): the building's walls; its hole is left to the hole finder
            Assert.Equal(Corners(1, 1, 9, 1, 9, 7, 1, 7), ZoneOutline.Trace(zones, 2, 2, Cell));
            // zone 2 (icon at col 4, row 4): the box, through the flow path standing in its east wall
            Assert.Equal(Corners(3, 3, 6, 3, 6, 5, 3, 5), ZoneOutline.Trace(zones, 4, 4, Cell));
        }

        [Fact]
        public void OutlineFollowsAConcaveZoneAndIgnoresOtherZones()
        {
            // an L of zone 7 (wall cells 0), next to zone 8
            int[,] zones =
            {
                { 0, 0, 0, 0, 0, 0, 0 },
                { 0, 7, 7, 0, 8, 8, 0 },
                { 0, 7, 7, 0, 8, 8, 0 },
                { 0, 7, 7, 7, 7, 0, 0 },
                { 0, 0, 0, 0, 0, 0, 0 },
            };
            Assert.Equal(Corners(0, 0, 3, 0, 3, 2, 5, 2, 5, 4, 0, 4), ZoneOutline.Trace(zones, 1, 1, Cell));
            Assert.Empty(ZoneOutline.Trace(zones, 0, 0, Cell));
        }
    }
}
