// Stand-in for the OpenGLViewModel drawing library (ShapePrimitives): written from its callers in ContamRV.
// Every drawable has a draw function, a colour (and the From/To colours the AnimationController blends), a tooltip,
// a Clicked event, and a unique pick colour through which ColorPickTest finds it again.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using OpenTK.Graphics.OpenGL;

namespace ShapePrimitives
{
    #region Interfaces
    /// <summary>
    /// Something with a tooltip text.
    /// </summary>
    public interface ITooltip
    {
        string Tooltip { get; set; }
    }

    /// <summary>
    /// Something that can be clicked.
    /// </summary>
    public interface IClickable
    {
        void Click();
    }
    #endregion

    /// <summary>
    /// Base of everything drawn with OpenGL.
    /// </summary>
    public class OpenGLDrawable : ITooltip, IClickable
    {
        #region Delegates
        /// <param name="obj">The drawable to draw.</param>
        /// <param name="IsColorTesting">True to draw it in its pick colour only (ColorPickTest).</param>
        public delegate void DrawFunction(OpenGLDrawable obj, bool IsColorTesting);
        public delegate void ClickHandler(OpenGLDrawable Sender);
        #endregion

        #region Events
        public event ClickHandler Clicked;
        #endregion

        #region Data
        private static readonly object registryLock = new object();
        private static readonly Dictionary<int, WeakReference<OpenGLDrawable>> registry = new Dictionary<int, WeakReference<OpenGLDrawable>>();
        private static int lastPickId;
        private static int registrationsSincePrune;

        private readonly int pickId;
        private DrawFunction drawFunction;
        private Color color = Colors.Black;
        #endregion

        #region Constructor
        public OpenGLDrawable()
        {
            pickId = Register(this);
        }
        #endregion

        #region Properties
        /// <summary>Tooltip text (derived classes may show their own).</summary>
        public string Tooltip { get; set; }

        /// <summary>Colour at the start of an animation.</summary>
        public Color FromColor { get; set; }

        /// <summary>Colour at the end of an animation.</summary>
        public Color ToColor { get; set; }

        /// <summary>The unique colour this drawable is drawn in while colour-pick testing (alpha 255).</summary>
        public Color PickColor
        {
            get
            {
                return Color.FromArgb(255, (byte)(pickId & 0xFF), (byte)((pickId >> 8) & 0xFF), (byte)((pickId >> 16) & 0xFF));
            }
        }
        #endregion

        #region Methods
        public void SetDrawFunction(DrawFunction Function)
        {
            drawFunction = Function;
        }

        /// <summary>
        /// Draws through the draw function (nothing without one).
        /// </summary>
        public void Draw(bool IsColorTesting)
        {
            DrawFunction function = drawFunction;
            if (function != null)
            {
                function(this, IsColorTesting);
            }
        }

        public void SetColor(Color Color)
        {
            color = Color;
        }

        public Color GetColor()
        {
            return color;
        }

        /// <summary>
        /// Raises Clicked.
        /// </summary>
        public void Click()
        {
            ClickHandler handler = Clicked;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Sets the GL colour: the pick colour when colour testing, else the given colour.
        /// </summary>
        internal void ApplyColor(Color Color, bool IsColorTesting)
        {
            Color c = IsColorTesting ? PickColor : Color;
            GL.Color4(c.R, c.G, c.B, c.A);
        }

        /// <summary>
        /// The live drawable whose pick colour this is, or null (background, or one that is gone).
        /// </summary>
        internal static OpenGLDrawable FromPickColor(byte R, byte G, byte B)
        {
            int id = R | (G << 8) | (B << 16);
            lock (registryLock)
            {
                WeakReference<OpenGLDrawable> reference;
                OpenGLDrawable found;
                if (id != 0 && registry.TryGetValue(id, out reference) && reference.TryGetTarget(out found))
                {
                    return found;
                }
            }
            return null;
        }

        private static int Register(OpenGLDrawable Drawable)
        {
            lock (registryLock)
            {
                if (++registrationsSincePrune >= 20000)
                {
                    registrationsSincePrune = 0;
                    List<int> dead = new List<int>();
                    OpenGLDrawable unused;
                    foreach (KeyValuePair<int, WeakReference<OpenGLDrawable>> pair in registry)
                    {
                        if (!pair.Value.TryGetTarget(out unused))
                        {
                            dead.Add(pair.Key);
                        }
                    }
                    foreach (int key in dead)
                    {
                        registry.Remove(key);
                    }
                }
                // 24-bit ids (0 is the background); after a wrap, skip ids still in use
                for (int tries = 0; tries < 0xFFFFFF; tries++)
                {
                    lastPickId = lastPickId >= 0xFFFFFF ? 1 : lastPickId + 1;
                    WeakReference<OpenGLDrawable> reference;
                    OpenGLDrawable existing;
                    if (!registry.TryGetValue(lastPickId, out reference) || !reference.TryGetTarget(out existing))
                    {
                        registry[lastPickId] = new WeakReference<OpenGLDrawable>(Drawable);
                        return lastPickId;
                    }
                }
                throw new InvalidOperationException("No pick colour left.");
            }
        }
        #endregion
    }
}
