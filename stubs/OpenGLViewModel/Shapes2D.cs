// Stand-in for the OpenGLViewModel drawing library (OpenGLViewModel._2D shapes): written from its callers in ContamRV.
// Coordinates are those of the 2D view: x to the right, y downward, in the units of the current model-view matrix.
// Each shape's constructor sets its usual draw function; callers may set another.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using OpenTK;
using OpenTK.Graphics;
using ShapePrimitives;

namespace OpenGLViewModel._2D
{
    /// <summary>
    /// A drawable that draws other drawables: the lists first, then the individual ones.
    /// </summary>
    public interface IDrawableContainer
    {
        ObservableCollection<OpenGLDrawable> IndividualThingsToDraw { get; }
        ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw { get; }
    }

    #region Polygons
    /// <summary>
    /// A filled convex polygon.
    /// </summary>
    public class Polygon2D : OpenGLDrawable
    {
        public Polygon2D()
        {
            Points = new ObservableCollection<Vector2>();
            SetDrawFunction(Polygon2DDrawFunction.Draw);
        }

        public ObservableCollection<Vector2> Points { get; set; }
    }

    /// <summary>
    /// A filled convex polygon with a black outline.
    /// </summary>
    public class OutlinedPolygon2D : Polygon2D
    {
        internal Color OutlineColor = Colors.Black;

        public OutlinedPolygon2D()
        {
            SetDrawFunction(OutlinedPolygon2DDrawFunction.Draw);
        }
    }

    /// <summary>
    /// A filled polygon of any shape (concave too) with holes: the outline minus the holes.
    /// </summary>
    public class TessellatedPolygon2D : OpenGLDrawable
    {
        public TessellatedPolygon2D()
        {
            InitialPoints = new ObservableCollection<Vector2>();
            Holes = new List<ObservableCollection<Vector2>>();
            SetDrawFunction(TessellatedPolygon2DDrawFunction.Draw);
        }

        /// <summary>The outer outline.</summary>
        public ObservableCollection<Vector2> InitialPoints { get; set; }

        /// <summary>Outlines of the holes.</summary>
        public List<ObservableCollection<Vector2>> Holes { get; }
    }

    /// <summary>
    /// A TessellatedPolygon2D with the outer outline and the holes' outlines drawn in black.
    /// </summary>
    public class OutlinedTessellatedPolygon2D : TessellatedPolygon2D
    {
        internal Color OutlineColor = Colors.Black;

        public OutlinedTessellatedPolygon2D()
        {
            SetDrawFunction(OutlinedTessellatedPolygon2DDrawFunction.Draw);
        }
    }
    #endregion

    #region Rectangles and lines
    /// <summary>
    /// A filled axis-aligned rectangle.
    /// </summary>
    public class Rectangle2D : OpenGLDrawable
    {
        public float left;
        public float top;
        public float width;
        public float height;

        public Rectangle2D()
        {
            SetDrawFunction(Rectangle2DDrawFunction.Draw);
        }

        public void SetLeft(float Left)
        {
            left = Left;
        }

        public void SetTop(float Top)
        {
            top = Top;
        }

        public void SetWidth(float Width)
        {
            width = Width;
        }

        public void SetHeight(float Height)
        {
            height = Height;
        }
    }

    /// <summary>
    /// A filled rectangle with a black outline.
    /// </summary>
    public class OutlinedRectangle2D : Rectangle2D
    {
        internal Color OutlineColor = Colors.Black;

        public OutlinedRectangle2D()
        {
            SetDrawFunction(OutlinedRectangle2DDrawFunction.Draw);
        }
    }

    /// <summary>
    /// A line from (x1, y1) to (x2, y2).
    /// </summary>
    public class Line2D : OpenGLDrawable
    {
        public float x1;
        public float y1;
        public float x2;
        public float y2;

        public Line2D()
        {
            SetDrawFunction(Line2DDrawFunction.Draw);
        }
    }
    #endregion

    #region Text and containers
    /// <summary>
    /// A line of text with its top-left corner at (Left, Top), in its colour (black unless set).
    /// </summary>
    public class Text2D : OpenGLDrawable
    {
        public Text2D(TextPrinter Printer, System.Drawing.Font Font)
        {
            this.Printer = Printer;
            this.Font = Font;
            Text = "";
            SetDrawFunction(Text2DDrawFunction.Draw);
        }

        internal TextPrinter Printer;
        internal System.Drawing.Font Font;
        public string Text { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
    }

    /// <summary>
    /// A box at (Left, Top) of Width x Height, filled in its colour (white unless set) with an outline (black unless set),
    /// whose children are drawn on top of it, placed relative to its top-left corner.
    /// </summary>
    public class Container2D : OpenGLDrawable, IDrawableContainer
    {
        internal Color OutlineColor = Colors.Black;

        public Container2D()
        {
            IndividualThingsToDraw = new ObservableCollection<OpenGLDrawable>();
            ListsofThingsToDraw = new ObservableCollection<ObservableCollection<OpenGLDrawable>>();
            SetColor(Colors.White);
            SetDrawFunction(Container2DDrawFunction.Draw);
        }

        public ObservableCollection<OpenGLDrawable> IndividualThingsToDraw { get; }
        public ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw { get; }

        public float Left { get; private set; }
        public float Top { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }

        public void SetLeft(float Left)
        {
            this.Left = Left;
        }

        public void SetTop(float Top)
        {
            this.Top = Top;
        }

        public void SetWidth(float Width)
        {
            this.Width = Width;
        }

        public void SetHeight(float Height)
        {
            this.Height = Height;
        }

        public void SetOutlineColor(Color Color)
        {
            OutlineColor = Color;
        }
    }
    #endregion
}
