// Stand-in for the OpenGLViewModel drawing library (OpenGLViewModel._2D draw functions): written from its callers in ContamRV.
// Legacy immediate-mode OpenGL in the 2D view (y downward). With IsColorTesting every shape is drawn in its pick colour
// (ColorPickTest turns blending and smoothing off), and text is skipped.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using ShapePrimitives;

namespace OpenGLViewModel._2D
{
    #region Helpers
    internal static class Gl2D
    {
        internal static void Vertices(PrimitiveType Mode, IList<Vector2> Points)
        {
            GL.Begin(Mode);
            for (int i = 0; i < Points.Count; i++)
            {
                GL.Vertex2(Points[i].X, Points[i].Y);
            }
            GL.End();
        }

        internal static void Box(PrimitiveType Mode, float Left, float Top, float Width, float Height)
        {
            GL.Begin(Mode);
            GL.Vertex2(Left, Top);
            GL.Vertex2(Left + Width, Top);
            GL.Vertex2(Left + Width, Top + Height);
            GL.Vertex2(Left, Top + Height);
            GL.End();
        }

        internal static bool IsPolygon(IList<Vector2> Points)
        {
            return Points != null && Points.Count >= 3;
        }

        internal static void DrawChildren(IDrawableContainer Container, bool IsColorTesting)
        {
            if (Container.ListsofThingsToDraw != null)
            {
                foreach (ObservableCollection<OpenGLDrawable> list in Container.ListsofThingsToDraw)
                {
                    foreach (OpenGLDrawable item in list)
                    {
                        item.Draw(IsColorTesting);
                    }
                }
            }
            if (Container.IndividualThingsToDraw != null)
            {
                foreach (OpenGLDrawable item in Container.IndividualThingsToDraw)
                {
                    item.Draw(IsColorTesting);
                }
            }
        }
    }
    #endregion

    #region Polygons
    /// <summary>Fills a Polygon2D (convex) as a triangle fan.</summary>
    public static class Polygon2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            Polygon2D polygon = (Polygon2D)obj;
            if (!Gl2D.IsPolygon(polygon.Points))
            {
                return;
            }
            polygon.ApplyColor(polygon.GetColor(), IsColorTesting);
            Gl2D.Vertices(PrimitiveType.TriangleFan, polygon.Points);
        }
    }

    /// <summary>Fills an OutlinedPolygon2D and draws its outline.</summary>
    public static class OutlinedPolygon2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            OutlinedPolygon2D polygon = (OutlinedPolygon2D)obj;
            if (!Gl2D.IsPolygon(polygon.Points))
            {
                return;
            }
            Polygon2DDrawFunction.Draw(polygon, IsColorTesting);
            polygon.ApplyColor(polygon.OutlineColor, IsColorTesting);
            Gl2D.Vertices(PrimitiveType.LineLoop, polygon.Points);
        }
    }

    /// <summary>
    /// Fills a TessellatedPolygon2D (any outline, with holes) through the stencil buffer: every loop is drawn as a
    /// triangle fan inverting stencil bit 0x2 (odd = inside), then the bounding box is covered where that bit is set.
    /// The cover resets bit 0x2 and sets bit 0x1 under the fill, which _1DZoneTessillated uses to clip its cells.
    /// Needs a stencil buffer.
    /// </summary>
    public static class TessellatedPolygon2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            TessellatedPolygon2D polygon = (TessellatedPolygon2D)obj;
            IList<Vector2> outer = polygon.InitialPoints;
            if (!Gl2D.IsPolygon(outer))
            {
                return;
            }
            List<IList<Vector2>> loops = new List<IList<Vector2>> { outer };
            if (polygon.Holes != null)
            {
                foreach (ObservableCollection<Vector2> hole in polygon.Holes)
                {
                    if (Gl2D.IsPolygon(hole))
                    {
                        loops.Add(hole);
                    }
                }
            }
            float minX = outer[0].X, maxX = outer[0].X, minY = outer[0].Y, maxY = outer[0].Y;
            foreach (IList<Vector2> loop in loops)
            {
                foreach (Vector2 p in loop)
                {
                    minX = System.Math.Min(minX, p.X);
                    maxX = System.Math.Max(maxX, p.X);
                    minY = System.Math.Min(minY, p.Y);
                    maxY = System.Math.Max(maxY, p.Y);
                }
            }

            GL.PushAttrib(AttribMask.ColorBufferBit | AttribMask.StencilBufferBit | AttribMask.EnableBit | AttribMask.CurrentBit);
            GL.Enable(EnableCap.StencilTest);

            GL.ColorMask(false, false, false, false);
            GL.StencilMask(0x2);
            GL.StencilFunc(StencilFunction.Always, 0, 0x2);
            GL.StencilOp(StencilOp.Keep, StencilOp.Keep, StencilOp.Invert);
            foreach (IList<Vector2> loop in loops)
            {
                Gl2D.Vertices(PrimitiveType.TriangleFan, loop);
            }

            GL.ColorMask(true, true, true, true);
            GL.StencilMask(0x3);
            GL.StencilFunc(StencilFunction.Notequal, 0x1, 0x2);   // passes where bit 0x2 is set
            GL.StencilOp(StencilOp.Keep, StencilOp.Keep, StencilOp.Replace);   // writes 0x1 in bits 0x3
            polygon.ApplyColor(polygon.GetColor(), IsColorTesting);
            Gl2D.Box(PrimitiveType.Quads, minX, minY, maxX - minX, maxY - minY);

            GL.PopAttrib();
        }
    }

    /// <summary>Fills an OutlinedTessellatedPolygon2D and draws the outlines of its outer loop and holes.</summary>
    public static class OutlinedTessellatedPolygon2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            OutlinedTessellatedPolygon2D polygon = (OutlinedTessellatedPolygon2D)obj;
            if (!Gl2D.IsPolygon(polygon.InitialPoints))
            {
                return;
            }
            TessellatedPolygon2DDrawFunction.Draw(polygon, IsColorTesting);
            polygon.ApplyColor(polygon.OutlineColor, IsColorTesting);
            Gl2D.Vertices(PrimitiveType.LineLoop, polygon.InitialPoints);
            if (polygon.Holes != null)
            {
                foreach (ObservableCollection<Vector2> hole in polygon.Holes)
                {
                    if (Gl2D.IsPolygon(hole))
                    {
                        Gl2D.Vertices(PrimitiveType.LineLoop, hole);
                    }
                }
            }
        }
    }
    #endregion

    #region Rectangles and lines
    /// <summary>Fills a Rectangle2D.</summary>
    public static class Rectangle2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            Rectangle2D rectangle = (Rectangle2D)obj;
            rectangle.ApplyColor(rectangle.GetColor(), IsColorTesting);
            Gl2D.Box(PrimitiveType.Quads, rectangle.left, rectangle.top, rectangle.width, rectangle.height);
        }
    }

    /// <summary>Fills an OutlinedRectangle2D and draws its outline.</summary>
    public static class OutlinedRectangle2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            OutlinedRectangle2D rectangle = (OutlinedRectangle2D)obj;
            Rectangle2DDrawFunction.Draw(rectangle, IsColorTesting);
            rectangle.ApplyColor(rectangle.OutlineColor, IsColorTesting);
            Gl2D.Box(PrimitiveType.LineLoop, rectangle.left, rectangle.top, rectangle.width, rectangle.height);
        }
    }

    /// <summary>Draws a Line2D.</summary>
    public static class Line2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            Line2D line = (Line2D)obj;
            line.ApplyColor(line.GetColor(), IsColorTesting);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex2(line.x1, line.y1);
            GL.Vertex2(line.x2, line.y2);
            GL.End();
        }
    }
    #endregion

    #region Text and containers
    /// <summary>Prints a Text2D at (Left, Top) in its colour; nothing while colour testing.</summary>
    public static class Text2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            Text2D text = (Text2D)obj;
            if (IsColorTesting || text.Printer == null || string.IsNullOrEmpty(text.Text))
            {
                return;
            }
            System.Windows.Media.Color c = text.GetColor();
            GL.PushMatrix();
            GL.Translate(text.Left, text.Top, 0f);
            text.Printer.Print(text.Text, text.Font, System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
            GL.PopMatrix();
        }
    }

    /// <summary>
    /// Draws a Container2D: moves to its (Left, Top), fills and outlines its Width x Height box, then draws
    /// ListsofThingsToDraw and IndividualThingsToDraw relative to that corner.
    /// </summary>
    public static class Container2DDrawFunction
    {
        public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
        {
            Container2D container = (Container2D)obj;
            GL.PushMatrix();
            GL.Translate(container.Left, container.Top, 0f);
            if (container.Width > 0 && container.Height > 0)
            {
                container.ApplyColor(container.GetColor(), IsColorTesting);
                Gl2D.Box(PrimitiveType.Quads, 0f, 0f, container.Width, container.Height);
                container.ApplyColor(container.OutlineColor, IsColorTesting);
                Gl2D.Box(PrimitiveType.LineLoop, 0f, 0f, container.Width, container.Height);
            }
            Gl2D.DrawChildren(container, IsColorTesting);
            GL.PopMatrix();
        }
    }
    #endregion
}
