/*
 * Draws a zone outline that can show concentration along one axis as a row of one-unit strips
 * clipped to the zone's shape. The constructor stores the outline, finds its bounding box and
 * creates one white rectangle per unit step along the axis picked by Zone.cdaxis. Update walks the
 * same steps in the same order and samples Zone.cellData for each strip. It colors each strip from
 * the first matching ConcenRanges entry and adds it to the animation controller. The draw function
 * writes the polygon into the stencil buffer and draws the strips only where that fill landed.
 * ConcenRanges must be set before Update runs with Display1DZone on.
 */
using ContamBase.nsIcons;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using OpenTK;
using ShapePrimitives;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// ZoneTessellated polygon class
    /// </summary>
    public class _1DZoneTessillated : ZoneTessellatedPolygon, ITooltip, OpenGLViewModel._2D.IDrawableContainer
    {
        /// <summary>
        /// Collection of concentration ranges with concentration levels
        /// </summary>
        public ObservableCollection<Range> ConcenRanges;

        /// <summary>
        /// Bool representing whether 1D zone concentration levels should be displayed
        /// </summary>
        public bool Display1DZone;

        /// <summary>
        /// Cell rectangles drawn inside the zone
        /// </summary>
        private ObservableCollection<OpenGLDrawable> individualThingsToDraw;

        /// <summary>
        /// Lists of further drawables drawn inside the zone
        /// </summary>
        private ObservableCollection<ObservableCollection<OpenGLDrawable>> listsofThingsToDraw;

        /// <summary>
        /// Bounding box of the zone
        /// </summary>
        private float Xmax, Xmin, Ymax, Ymin;

        /// <summary>
        /// Drawables drawn inside the zone
        /// </summary>
        public ObservableCollection<OpenGLDrawable> IndividualThingsToDraw { get { return individualThingsToDraw; } set { individualThingsToDraw = value; } }
        /// <summary>
        /// These nested lists are drawn before the cell rectangles, inside the same stencil mask;
        /// the code here only creates the empty outer list.
        /// </summary>
        public ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw { get { return listsofThingsToDraw; } set { listsofThingsToDraw = value; } }

        /// <summary>
        /// Constrctor for a ZoneTessillated polygon
        /// </summary>
        /// <param name="Zone">Contam zone used to create initial points and other information</param>
        /// <param name="Points">Outline points of the zone</param>
        public _1DZoneTessillated(Zone Zone, ObservableCollection<Vector2> Points)
        {
            // Both collections must exist before SetupCells fills the rectangle list and before
            // the draw function iterates over them.
            individualThingsToDraw = new ObservableCollection<OpenGLDrawable>();
            listsofThingsToDraw = new ObservableCollection<ObservableCollection<OpenGLDrawable>>();
            InitialPoints = Points;
            this.Zone = Zone;
            // SetupCells reads InitialPoints through FindBoundingBox, so the points and Zone must
            // be assigned before this call.
            SetupCells();
        }

        /// <summary>
        /// Method for setting up the zone cells for display
        /// </summary>
        private void SetupCells()
        {
            // On a new object all bounds are zero, so this check makes the first call compute the
            // bounding box. A zone with zero width or height is measured again on every call.
            var Xdif = Xmax - Xmin; var Ydif = Ymax - Ymin;
            if (Xdif == 0 || Ydif == 0)
            {
                FindBoundingBox();
                Xdif = Xmax - Xmin; Ydif = Ymax - Ymin;
            }
            // Axes 1 and 3 lay strips along X, while 2 and 4 lay them along Y, and 3 and 4 walk
            // down from the maximum. Any other value creates no rectangles. The loop bounds here
            // must match those in Update, because Update indexes these rectangles by position.
            switch (Zone.cdaxis)
            {
                case 1:
                    // The loop steps by one unit, so the count is the extent rounded up. For
                    // example, Xmin 0 and Xmax 4.5 give strips at 0, 1, 2, 3 and 4.
                    for (float i = Xmin; i < Xmax; i++)
                    {
                        var MyRect = new OpenGLViewModel._2D.Rectangle2D();

                        // Each strip starts white and gets its position and size only in Update.
                        MyRect.SetDrawFunction(OpenGLViewModel._2D.Rectangle2DDrawFunction.Draw);
                        MyRect.SetColor(System.Windows.Media.Colors.White);
                        individualThingsToDraw.Add(MyRect);
                    }
                    break;
                case 2:
                    for (float i = Ymin; i < Ymax; i++)
                    {
                        OpenGLViewModel._2D.Rectangle2D MyRect = new OpenGLViewModel._2D.Rectangle2D();

                        MyRect.SetDrawFunction(OpenGLViewModel._2D.Rectangle2DDrawFunction.Draw);
                        MyRect.SetColor(System.Windows.Media.Colors.White);
                        individualThingsToDraw.Add(MyRect);
                    }
                    break;
                case 3:
                    //Counts backwards for this direction
                    for (float i = Xmax; i > Xmin; i--)
                    {
                        OpenGLViewModel._2D.Rectangle2D MyRect = new OpenGLViewModel._2D.Rectangle2D();

                        MyRect.SetDrawFunction(OpenGLViewModel._2D.Rectangle2DDrawFunction.Draw);
                        MyRect.SetColor(System.Windows.Media.Colors.White);
                        individualThingsToDraw.Add(MyRect);
                    }

                    break;
                case 4:
                    //Counts backwards for this direction
                    for (float i = Ymax; i > Ymin; i--)
                    {
                        OpenGLViewModel._2D.Rectangle2D MyRect = new OpenGLViewModel._2D.Rectangle2D();

                        MyRect.SetDrawFunction(OpenGLViewModel._2D.Rectangle2DDrawFunction.Draw);
                        MyRect.SetColor(System.Windows.Media.Colors.White);
                        individualThingsToDraw.Add(MyRect);
                    }
                    break;
            }
        }

        /// <summary>
        /// Find a bounding box for the initial points of a zone
        /// </summary>
        public void FindBoundingBox()
        {
            // Starting from the extreme float values lets the first point set all four bounds.
            // With no points, the maximums stay below the minimums.
            Xmin = float.MaxValue; Xmax = float.MinValue;
            Ymin = float.MaxValue; Ymax = float.MinValue;

            foreach (var item in InitialPoints)
            {
                if (item.X > Xmax)
                    Xmax = item.X;
                if (item.X < Xmin)
                    Xmin = item.X;
                if (item.Y > Ymax)
                    Ymax = item.Y;
                if (item.Y < Ymin)
                    Ymin = item.Y;
            }
        }

        /// <summary>
        /// Method for updating the cell based off the concentration level in the zone with respect to the animation controller passed in
        /// </summary>
        /// <param name="AnimationEnabled">bool for animation or not</param>
        /// <param name="AnimController">animation controller for the tessellated polygon</param>
        public void Update(bool AnimationEnabled, OpenGLViewModel.AnimationController AnimController)
        {
            var Xdif = Xmax - Xmin; var Ydif = Ymax - Ymin;
            // Nothing changes while the 1D display is off or the zone has no cell data, so the
            // strips keep their previous colors.
            if (Display1DZone && Zone.cellData != null)
            {
                if (Xdif == 0 || Ydif == 0)
                {
                    FindBoundingBox();
                    Xdif = Xmax - Xmin; Ydif = Ymax - Ymin;
                }
                // IndividualCounter walks the rectangles in the order SetupCells created them, one
                // per loop step.
                int IndividualCounter = 0;
                switch (Zone.cdaxis)
                {
                    case 1:
                        // division turns distance along the axis into a cell index. For example,
                        // 10 cells over Xmin 0 to Xmax 5 gives 2, so the strips at 0 through 4
                        // read cells 0, 2, 4, 6 and 8.
                        float division = Zone.numberOfCells / Xdif;
                        for (float i = Xmin; i < Xmax; i++)
                        {
                            OpenGLViewModel._2D.Rectangle2D MyRect = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[IndividualCounter];
                            IndividualCounter++;
                            var color = Colors.White;

                            // FromColor keeps the strip's current color and ToColor defaults to
                            // white, so a value that matches no range goes to white.
                            MyRect.FromColor = MyRect.GetColor(); MyRect.ToColor = Colors.White;

                            // The first range in list order whose Bottom the cell value exceeds
                            // decides the color. If none matches, the strip stays white.
                            for (int j = 0; j < ConcenRanges.Count; j++)
                            {
                                Range item = ConcenRanges[j];
                                if (Zone.cellData[(int)Math.Floor((division * (i - Xmin)))] > item.Bottom)
                                {
                                    if (AnimationEnabled)//animation
                                        MyRect.ToColor = item.PosColor;
                                    else
                                        color = item.PosColor;
                                    break;
                                }
                            }

                            // Without animation the color is applied at once. With animation, only
                            // FromColor and ToColor are set here for the controller.
                            if (!AnimationEnabled)
                                MyRect.SetColor(color);

                            // The strip spans the full bounding-box height and is one unit wide,
                            // centered on i. Any part outside the outline is cut off by the
                            // stencil in the draw function.
                            MyRect.top = Ymin;
                            MyRect.height = Ymax - Ymin;
                            MyRect.left = i - .5f;
                            MyRect.width = 1;


                            // Every strip is added to the controller, whether animation is on or
                            // not.
                            AnimController.Items.Add(MyRect);
                        }
                        break;
                    case 2:
                        division = Zone.numberOfCells / Ydif;
                        for (float i = Ymin; i < Ymax; i++)
                        {
                            OpenGLViewModel._2D.Rectangle2D MyRect = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[IndividualCounter];
                            IndividualCounter++;
                            var color = Colors.White;

                            MyRect.FromColor = MyRect.GetColor(); MyRect.ToColor = Colors.White;

                            for (int j = 0; j < ConcenRanges.Count; j++)
                            {
                                Range item = ConcenRanges[j];
                                if (Zone.cellData[(int)Math.Floor((division * (i - Ymin)))] > item.Bottom)
                                {
                                    if (AnimationEnabled)//animation
                                        MyRect.ToColor = item.PosColor;
                                    else
                                        color = item.PosColor;
                                    break;
                                }
                            }

                            if (!AnimationEnabled)
                                MyRect.SetColor(color);

                            // For axis 2 the strips are horizontal: one unit tall, centered on i,
                            // and spanning the full bounding-box width.
                            MyRect.top = i - .5f;
                            MyRect.height = 1;
                            MyRect.left = Xmin;
                            MyRect.width = Xmax - Xmin;

                            AnimController.Items.Add(MyRect);
                        }
                        break;
                    case 3:
                        division = Zone.numberOfCells / Xdif;
                        //Counts backwards for this direction
                        for (float i = Xmax; i > Xmin; i--)
                        {
                            OpenGLViewModel._2D.Rectangle2D MyRect = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[IndividualCounter];
                            IndividualCounter++;
                            var color = Colors.White;

                            MyRect.FromColor = MyRect.GetColor(); MyRect.ToColor = Colors.White;

                            for (int j = 0; j < ConcenRanges.Count; j++)
                            {
                                Range item = ConcenRanges[j];
                                // Xdif - i + Xmin equals Xmax - i, so the strip at Xmax reads cell
                                // 0 and the cells run from the maximum end toward Xmin.
                                if (Zone.cellData[(int)Math.Floor((division * (Xdif - i + Xmin)))] > item.Bottom)
                                {
                                    if (AnimationEnabled)//animation
                                        MyRect.ToColor = item.PosColor;
                                    else
                                        color = item.PosColor;
                                    break;
                                }
                            }

                            if (!AnimationEnabled)
                                MyRect.SetColor(color);

                            MyRect.top = Ymin;
                            MyRect.height = Ymax - Ymin;
                            MyRect.left = i - .5f;
                            MyRect.width = 1;

                            AnimController.Items.Add(MyRect);
                        }
                        break;
                    case 4:
                        division = Zone.numberOfCells / Ydif;
                        //Counts backwards for this direction
                        for (float i = Ymax; i > Ymin; i--)
                        {
                            OpenGLViewModel._2D.Rectangle2D MyRect = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[IndividualCounter];
                            IndividualCounter++;
                            var color = Colors.White;

                            MyRect.FromColor = MyRect.GetColor(); MyRect.ToColor = Colors.White;

                            for (int j = 0; j < ConcenRanges.Count; j++)
                            {
                                Range item = ConcenRanges[j];
                                // As with axis 3, Ymax - i places cell 0 at the Ymax end.
                                if (Zone.cellData[(int)Math.Floor((division * (Ydif - i + Ymin)))] > item.Bottom)
                                {
                                    if (AnimationEnabled)//animation
                                        MyRect.ToColor = item.PosColor;
                                    else
                                        color = item.PosColor;
                                    break;
                                }
                            }

                            if (!AnimationEnabled)
                                MyRect.SetColor(color);

                            MyRect.top = i - .5f;
                            MyRect.height = 1;
                            MyRect.left = Xmin;
                            MyRect.width = Xmax - Xmin;

                            AnimController.Items.Add(MyRect);
                        }
                        break;
                    // Any other axis value leaves the strips untouched.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Static class containing a _1DZoneTessellatedDrawFunction
        /// </summary>
        public static class _1DZoneTessellatedDrawFunction
        {
            /// <summary>
            /// Draw function for the ZonePolygon
            /// </summary>
            /// <param name="IsColorTesting">Bool flag for color testing call</param>
            public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
            {
                _1DZoneTessillated MyPoly = (_1DZoneTessillated)obj;

                // Color-testing passes, zones with an axis value below 1 and zones with the
                // display off all draw as a plain tessellated polygon without strips.
                if (MyPoly.Zone.cdaxis < 1 || !MyPoly.Display1DZone || IsColorTesting)
                {
                    OpenGLViewModel._2D.TessellatedPolygon2DDrawFunction.Draw(MyPoly, IsColorTesting);
                    return;
                }

                // Saving all attributes lets PopAttrib undo the stencil settings changed below.
                OpenTK.Graphics.OpenGL.GL.PushAttrib(OpenTK.Graphics.OpenGL.AttribMask.AllAttribBits);

                OpenTK.Graphics.OpenGL.GL.ClearStencil(0);  // Clear stencil buffer
                OpenTK.Graphics.OpenGL.GL.StencilMask(0xFFFF);
                OpenTK.Graphics.OpenGL.GL.Clear(OpenTK.Graphics.OpenGL.ClearBufferMask.StencilBufferBit);
                OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.StencilTest);
                // Because the test always passes and Replace applies on pass, every pixel the
                // polygon covers gets stencil value 1.
                OpenTK.Graphics.OpenGL.GL.StencilFunc(OpenTK.Graphics.OpenGL.StencilFunction.Always, 1, 1);
                OpenTK.Graphics.OpenGL.GL.StencilOp(OpenTK.Graphics.OpenGL.StencilOp.Keep, OpenTK.Graphics.OpenGL.StencilOp.Keep, OpenTK.Graphics.OpenGL.StencilOp.Replace);
                // Drawing the polygon here both fills its own color and writes the stencil mask.
                OpenGLViewModel._2D.TessellatedPolygon2DDrawFunction.Draw(MyPoly, IsColorTesting);

                // From here on only pixels marked 1 are drawn, which clips the strips to the
                // zone's outline.
                OpenTK.Graphics.OpenGL.GL.StencilFunc(OpenTK.Graphics.OpenGL.StencilFunction.Equal, 1, 1);
                OpenTK.Graphics.OpenGL.GL.StencilOp(OpenTK.Graphics.OpenGL.StencilOp.Keep, OpenTK.Graphics.OpenGL.StencilOp.Keep, OpenTK.Graphics.OpenGL.StencilOp.Replace);
                foreach (var LineStrip in MyPoly.ListsofThingsToDraw)
                {
                    foreach (OpenGLDrawable Feature in LineStrip)
                    {
                        Feature.Draw(IsColorTesting);
                    }
                }
                // The strips are drawn after the nested lists, so they appear on top of them.
                foreach (OpenGLDrawable Feature in MyPoly.IndividualThingsToDraw)
                {
                    Feature.Draw(IsColorTesting);
                }
                // This restores the stencil state and every other attribute pushed above.
                OpenTK.Graphics.OpenGL.GL.PopAttrib();
            }
        }
    }
}
