/*
 * Draws a zone polygon split into strips along one axis, colored by per-cell concentration. The
 * constructor stores the outline points and zone, then SetupCells builds one white rectangle per
 * unit step of the bounding box along the axis chosen by Zone.cdaxis. Update later maps each strip
 * to an entry of Zone.cellData, picks a color from ConcenRanges and hands every strip to the
 * animation controller. The static Draw routine writes the outline into the stencil buffer and
 * then draws the strips only inside it, so they are clipped to the zone's shape. When strips are
 * off it draws just the plain polygon.
 */
using System;
using System.Collections.ObjectModel;
using ContamBase.nsIcons;
using System.Windows.Media;
using OpenGLViewModel._2D;
using OpenGLViewModel;
using OpenTK;
using ShapePrimitives;
using OpenTK.Graphics.OpenGL;

namespace Contam_Results_Viewer
{
    public class _1DZone : ZonePolygon, ITooltip, IDrawableContainer
    {
        /// <summary>
        /// Checked in list order by Update: the first range whose Bottom is below a cell's value
        /// gives that strip's color, and a value above no range leaves it white. Must be set before
        /// Update runs with cell data.
        /// </summary>
        public ObservableCollection<Range> ConcenRanges;
        /// <summary>
        /// Gates both Update, which returns at once when false, and the clipped strip drawing in
        /// Draw.
        /// </summary>
        public bool Display1DZone;
        ObservableCollection<OpenGLDrawable> individualThingsToDraw;//list of thingsto draw
        ObservableCollection<ObservableCollection<OpenGLDrawable>> listsofThingsToDraw;
        /// <summary>
        /// Bounding box of Points. All four start at zero, which is the zero-width case that makes
        /// SetupCells and Update call FindBoundingBox first.
        /// </summary>
        float Xmax, Xmin, Ymax, Ymin;

        /// <summary>
        /// Points and Zone must both be assigned before SetupCells runs: it reads Points for the
        /// bounding box, and Zone.cdaxis picks the strip direction.
        /// </summary>
        public _1DZone(Zone Zone, ObservableCollection<Vector2> Points)
            : base()
        {
            // Routes this drawable's drawing to the stencil-clipped routine below instead of the
            // plain polygon one.
            base.SetDrawFunction(_1DZoneDrawFunction.Draw);
            individualThingsToDraw = new ObservableCollection<OpenGLDrawable>();
            listsofThingsToDraw = new ObservableCollection<ObservableCollection<OpenGLDrawable>>();
            this.Points = Points;
            this.Zone = Zone;
            SetupCells(); 
        }

        #region IDrawableContainer Members

        public ObservableCollection<OpenGLDrawable> IndividualThingsToDraw
        {
            get { return individualThingsToDraw; }
            set { individualThingsToDraw = value; }
        }

        public ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw
        {
            get { return listsofThingsToDraw; }
            set { listsofThingsToDraw = value; }
        }

        #endregion

        /// <summary>
        /// Scans every point for the extreme X and Y. With no points the minimums stay at
        /// float.MaxValue and the maximums at float.MinValue, so the strip loops in SetupCells and
        /// Update run zero times.
        /// </summary>
        public void FindBoundingBox()
        {
            Xmin = float.MaxValue;
            Xmax = float.MinValue;
            Ymin = float.MaxValue;
            Ymax = float.MinValue;
            foreach (Vector2 p in Points)
            {
                if (p.X > Xmax)
                {
                    Xmax = p.X;
                }
                if (p.X < Xmin)
                {
                    Xmin = p.X;
                }
                if (p.Y > Ymax)
                {
                    Ymax = p.Y;
                }
                if (p.Y < Ymin)
                {
                    Ymin = p.Y;
                }
            }
        }

        /// <summary>
        /// Creates one white rectangle per whole unit stepped across the box. Xmin 2 and Xmax 5.5
        /// give steps 2, 3, 4 and 5, four strips; stepping down from 5.5 gives 5.5, 4.5, 3.5 and
        /// 2.5, also four. Update walks the same loops and indexes these rectangles by position, so
        /// the loop bounds here and there must stay in step. A cdaxis outside 1 to 4 creates none.
        /// </summary>
        private void SetupCells()
        {
            float width = Xmax - Xmin;
            float height = Ymax - Ymin;
            // Zero extent means the box has not been computed yet, since the fields start at zero.
            if (width == 0 || height == 0)
            {
                FindBoundingBox();
                width = Xmax - Xmin;
                height = Ymax - Ymin;
            }
            // Axis codes 1 and 3 split along X, and 2 and 4 along Y. Codes 3 and 4 step down from
            // the maximum, so their first strip sits at the high end.
            switch (Zone.cdaxis)
            {
                case 1:
                    //HorizLocation
                    for (float current = Xmin; current < Xmax; current++)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = new OpenGLViewModel._2D.Rectangle2D();
                        nextThing.SetDrawFunction(Rectangle2DDrawFunction.Draw);
                        nextThing.SetColor(Colors.White);
                        individualThingsToDraw.Add(nextThing);
                    }
                    break;
                case 2:
                    //Vertical
                    for (float current = Ymin; current < Ymax; current++)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = new OpenGLViewModel._2D.Rectangle2D();
                        nextThing.SetDrawFunction(Rectangle2DDrawFunction.Draw);
                        nextThing.SetColor(Colors.White);
                        individualThingsToDraw.Add(nextThing);
                    }
                    break;
                case 3:
                    //HorizDistance_East
                    for (float current = Xmax; current > Xmin; current--)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = new OpenGLViewModel._2D.Rectangle2D();
                        nextThing.SetDrawFunction(Rectangle2DDrawFunction.Draw);
                        nextThing.SetColor(Colors.White);
                        individualThingsToDraw.Add(nextThing);
                    }
                    break;
                case 4:
                    //HorizDistance_North
                    for (float current = Ymax; current > Ymin; current--)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = new OpenGLViewModel._2D.Rectangle2D();
                        nextThing.SetDrawFunction(Rectangle2DDrawFunction.Draw);
                        nextThing.SetColor(Colors.White);
                        individualThingsToDraw.Add(nextThing);
                    }
                    break;
            }            
        }
        
        /// <summary>
        /// Recolors and repositions the strips from Zone.cellData and adds each one to
        /// AnimController.Items, whether or not animation is on. With animation, FromColor is the
        /// strip's current color and ToColor is the matched range color or white; without it, the
        /// color is set directly.
        /// </summary>
        public void Update(bool AnimationEnabled, AnimationController AnimController)
        {
            float width = Xmax - Xmin;
            float height = Ymax - Ymin;
            // Checked before the bounding box, so a hidden zone or one without results does no
            // work.
            if (!Display1DZone || Zone.cellData == null)
            {
                return;
            }
            if (width == 0 || height == 0)
            {
                FindBoundingBox();
                width = Xmax - Xmin;
                height = Ymax - Ymin;
            }
            int index = 0;
            switch (Zone.cdaxis)
            {
                // The strip at position current reads cell floor(xscale * (current - Xmin)). With
                // Xmin 0, Xmax 10 and 5 cells, xscale is 0.5, so positions 0 to 9 read cells 0 to
                // 4.
                case 1:
                    //HorizLocation
                    float xscale = Zone.numberOfCells / width;
                    for (float current = Xmin; current < Xmax; current++)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[index]; index++;
                        Color ColorToUse = Colors.White;
                        nextThing.FromColor = nextThing.GetColor();
                        nextThing.ToColor = System.Windows.Media.Colors.White;
                        // Stops at the first range whose Bottom is below the value; a value equal
                        // to Bottom does not match.
                        for (int j = 0; j < ConcenRanges.Count; j++)
                        {
                            Range nextrange = ConcenRanges[j];
                            if (Zone.cellData[(int)Math.Floor(xscale * (current - Xmin))] > nextrange.Bottom)
                            {
                                if (AnimationEnabled)
                                {
                                    nextThing.ToColor = nextrange.PosColor;
                                }
                                else
                                {
                                    ColorToUse = nextrange.PosColor;
                                }
                                break;
                            }
                        }
                        if (!AnimationEnabled)
                        {
                            nextThing.SetColor(ColorToUse);
                        }                        
                        // Each strip is one unit wide, centered on current, and spans the full box
                        // height.
                        nextThing.top = Ymin;
                        nextThing.height = Ymax - Ymin;
                        nextThing.left = current - 0.5f;
                        nextThing.width = 1;
                        AnimController.Items.Add(nextThing);
                    }
                    break;
                case 2:
                    //Vertical
                    float yscale = Zone.numberOfCells / height;
                    for (float current = Ymin; current < Ymax; current++)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[index]; index++;
                        Color ColorToUse = Colors.White;
                        nextThing.FromColor = nextThing.GetColor();
                        nextThing.ToColor = System.Windows.Media.Colors.White;
                        for (int j = 0; j < ConcenRanges.Count; j++)
                        {
                            Range nextrange = ConcenRanges[j];
                            if (Zone.cellData[(int)Math.Floor(yscale * (current - Ymin))] > nextrange.Bottom)
                            {
                                if (AnimationEnabled)
                                {
                                    nextThing.ToColor = nextrange.PosColor;
                                }
                                else
                                {
                                    ColorToUse = nextrange.PosColor;
                                }
                                break;
                            }
                        }
                        if (!AnimationEnabled)
                        {
                            nextThing.SetColor(ColorToUse);
                        }
                        // Horizontal strips are one unit high, centered on current, and span the
                        // full box width.
                        nextThing.top = current - 0.5f;
                        nextThing.height = 1;
                        nextThing.left = Xmin;
                        nextThing.width = Xmax - Xmin;
                        AnimController.Items.Add(nextThing);
                    }
                    break;
                // The index works out to floor(scale * (Xmax - current)), so cell 0 sits at Xmax.
                // With Xmin 0, Xmax 10 and 5 cells, current 10 reads cell 0 and current 1 reads
                // cell 4.
                case 3:
                    //HorizDistance_East
                    float reversedXscale = Zone.numberOfCells / width;

                    for (float current = Xmax; current > Xmin; current--)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[index]; index++;
                        Color ColorToUse = Colors.White;
                        nextThing.FromColor = nextThing.GetColor();
                        nextThing.ToColor = System.Windows.Media.Colors.White;
                        for (int j = 0; j < ConcenRanges.Count; j++)
                        {
                            Range nextrange = ConcenRanges[j];
                            if (Zone.cellData[(int)Math.Floor(reversedXscale * (width - current + Xmin))] > nextrange.Bottom)
                            {
                                if (AnimationEnabled)
                                {
                                    nextThing.ToColor = nextrange.PosColor;
                                }
                                else
                                {
                                    ColorToUse = nextrange.PosColor;
                                }
                                break;
                            }
                        }
                        if (!AnimationEnabled)
                        {
                            nextThing.SetColor(ColorToUse);
                        }
                        nextThing.top = Ymin;
                        nextThing.height = Ymax - Ymin;
                        nextThing.left = current - 0.5f;
                        nextThing.width = 1;
                        AnimController.Items.Add(nextThing);
                    }
                    break;
                // Same reversal on Y: cell floor(scale * (Ymax - current)), so cell 0 lies at
                // Ymax.
                case 4:
                    //HorizDistance_North
                    float reversedYscale = Zone.numberOfCells / height;
                    for (float current = Ymax; current > Ymin; current--)
                    {
                        OpenGLViewModel._2D.Rectangle2D nextThing = (OpenGLViewModel._2D.Rectangle2D)individualThingsToDraw[index]; index++;
                        Color ColorToUse = Colors.White;
                        nextThing.FromColor = nextThing.GetColor();
                        nextThing.ToColor = System.Windows.Media.Colors.White;
                        for (int j = 0; j < ConcenRanges.Count; j++)
                        {
                            Range nextrange = ConcenRanges[j];
                            if (Zone.cellData[(int)Math.Floor(reversedYscale * (height - current + Ymin))] > nextrange.Bottom)
                            {
                                if (AnimationEnabled)
                                {
                                    nextThing.ToColor = nextrange.PosColor;
                                }
                                else
                                {
                                    ColorToUse = nextrange.PosColor;
                                }
                                break;
                            }
                        }
                        if (!AnimationEnabled)
                        {
                            nextThing.SetColor(ColorToUse);
                        }
                        nextThing.top = current - 0.5f;
                        nextThing.height = 1;
                        nextThing.left = Xmin;
                        nextThing.width = Xmax - Xmin;
                        AnimController.Items.Add(nextThing);
                    }
                    break;
            }            
        }

        public static class _1DZoneDrawFunction
        {
            /// <summary>
            /// Falls back to the plain polygon for axis codes below 1, hidden strips or a
            /// color-testing pass, so those paths never touch the stencil buffer.
            /// </summary>
            public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
            {
                _1DZone casted = (_1DZone)obj;
                if (casted.Zone.cdaxis < 1 || !casted.Display1DZone || IsColorTesting)
                {
                    Polygon2DDrawFunction.Draw(casted, IsColorTesting);
                    return;
                }
                // Saves all attribute state, so the stencil test, mask and functions set below are
                // undone by PopAttrib.
                GL.PushAttrib(AttribMask.AllAttribBits);
                GL.ClearStencil(0);
                GL.StencilMask(0xFFFF);
                // Clears the stencil to 0 so that only this zone's outline ends up marked.
                GL.Clear(ClearBufferMask.StencilBufferBit);
                GL.Enable(EnableCap.StencilTest);
                // Every fragment the polygon draws writes 1 into the stencil, marking the zone's
                // interior.
                GL.StencilFunc(StencilFunction.Always, 1, 1);                              
                GL.StencilOp(StencilOp.Keep, StencilOp.Keep, StencilOp.Replace);   
                Polygon2DDrawFunction.Draw(casted, IsColorTesting);                
                // Strips now pass only where the stencil is 1, which clips them to the outline
                // drawn just above.
                GL.StencilFunc(StencilFunction.Equal, 1, 1);                
                GL.StencilOp(StencilOp.Keep, StencilOp.Keep, StencilOp.Replace);
                // Grouped lists are drawn first, and the individual strips are drawn after them.
                foreach (var itemList in casted.ListsofThingsToDraw)
                {
                    foreach (OpenGLDrawable thing in itemList)
                    {
                        thing.Draw(IsColorTesting);
                    }
                }
                foreach (OpenGLDrawable thing in casted.IndividualThingsToDraw)
                {
                    thing.Draw(IsColorTesting);
                }
                GL.PopAttrib();                
            }
        }
    }
}
