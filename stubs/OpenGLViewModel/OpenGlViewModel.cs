// Stand-in for the OpenGLViewModel drawing library (OpenGLViewModel: OpenGlViewModel and AnimationController):
// written from its callers in ContamRV. The view model owns the 2D scene drawn on an OpenTK GLControl: an orthographic
// view of the control in pixels (y downward), moved by OffsetX2D/OffsetY2D, redrawn by a timer while DrawingNeeded.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media;
using MVVMClasses.nsViewModel;
using OpenTK.Graphics.OpenGL;
using ShapePrimitives;

namespace OpenGLViewModel
{
    /// <summary>
    /// Blends the colour of its Items from their FromColor to their ToColor over Duration milliseconds.
    /// </summary>
    public class AnimationController
    {
        #region Data
        private readonly Stopwatch clock = new Stopwatch();
        private bool animationPaused;
        #endregion

        #region Constructor
        public AnimationController()
        {
            Items = new ObservableCollection<OpenGLDrawable>();
            Duration = 250;
            clock.Start();
        }
        #endregion

        #region Properties
        /// <summary>The drawables being animated; emptied when the animation ends.</summary>
        public ObservableCollection<OpenGLDrawable> Items { get; private set; }

        /// <summary>Length of the animation in milliseconds.</summary>
        public int Duration { get; set; }

        /// <summary>While true the animation stands still (its clock too).</summary>
        public bool AnimationPaused
        {
            get
            {
                return animationPaused;
            }
            set
            {
                animationPaused = value;
                if (value)
                {
                    clock.Stop();
                }
                else
                {
                    clock.Start();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the animation clock again from zero.
        /// </summary>
        public void Reset()
        {
            clock.Reset();
            if (!animationPaused)
            {
                clock.Start();
            }
        }

        /// <summary>
        /// Sets the colours of the items for the time elapsed since Reset.
        /// </summary>
        /// <returns>True while the animation goes on, false once it has ended (or paused, or has no items).</returns>
        public bool Animate()
        {
            if (animationPaused || Items.Count == 0)
            {
                return false;
            }
            double fraction = Duration > 0 ? clock.Elapsed.TotalMilliseconds / Duration : 1.0;
            if (fraction >= 1.0)
            {
                Finish();
                return false;
            }
            foreach (OpenGLDrawable item in Items)
            {
                item.SetColor(Blend(item.FromColor, item.ToColor, fraction));
            }
            return true;
        }

        /// <summary>
        /// Gives every item its ToColor and empties Items.
        /// </summary>
        internal void Finish()
        {
            foreach (OpenGLDrawable item in Items)
            {
                item.SetColor(item.ToColor);
            }
            Items.Clear();
        }

        private static Color Blend(Color From, Color To, double Fraction)
        {
            return Color.FromArgb(
                (byte)Math.Round(From.A + (To.A - From.A) * Fraction),
                (byte)Math.Round(From.R + (To.R - From.R) * Fraction),
                (byte)Math.Round(From.G + (To.G - From.G) * Fraction),
                (byte)Math.Round(From.B + (To.B - From.B) * Fraction));
        }
        #endregion
    }

    /// <summary>
    /// View model drawing a 2D scene on a GLControl. The window forwards the control's Load (GlInitialized),
    /// Resize (GLElement_SizeChanged), Paint (Paint), MouseMove and MouseDown events to it.
    /// </summary>
    public class OpenGlViewModel : ViewModelBase
    {
        #region Data
        private readonly System.Windows.Forms.Timer redrawTimer;
        private bool glReady;
        private bool animationEnabled = true;
        #endregion

        #region Constructor
        /// <param name="Control">The control everything is drawn on.</param>
        public OpenGlViewModel(OpenTK.GLControl Control)
        {
            GlControl = Control;
            IndividualThingsToDraw2D = new ObservableCollection<OpenGLDrawable>();
            ListsofThingsToDraw2D = new ObservableCollection<ObservableCollection<OpenGLDrawable>>();
            AnimController = new AnimationController();
            redrawTimer = new System.Windows.Forms.Timer();
            redrawTimer.Interval = 30;
            redrawTimer.Tick += RedrawTimer_Tick;
            redrawTimer.Start();
        }
        #endregion

        #region Properties
        public OpenTK.GLControl GlControl { get; private set; }

        /// <summary>Set to have the scene redrawn at the next timer tick.</summary>
        public bool DrawingNeeded { get; set; }

        /// <summary>Shift of the whole scene in pixels (scrolling).</summary>
        public double OffsetX2D { get; set; }
        public double OffsetY2D { get; set; }

        /// <summary>Drawn after the lists, in order.</summary>
        public ObservableCollection<OpenGLDrawable> IndividualThingsToDraw2D { get; private set; }

        /// <summary>Drawn first, list by list.</summary>
        public ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw2D { get; private set; }

        public AnimationController AnimController { get; private set; }

        /// <summary>When false the AnimController is not run (colours are set directly); turning it off ends a running animation.</summary>
        public bool AnimationEnabled
        {
            get
            {
                return animationEnabled;
            }
            set
            {
                animationEnabled = value;
                if (!value)
                {
                    AnimController.Finish();
                }
                OnPropertyChanged("AnimationEnabled");
                DrawingNeeded = true;
            }
        }
        #endregion

        #region GL events
        /// <summary>
        /// The control's GL context exists: sets up the 2D view.
        /// </summary>
        public virtual void GlInitialized()
        {
            GlControl.MakeCurrent();
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.CullFace);
            GL.Disable(EnableCap.Lighting);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.Enable(EnableCap.LineSmooth);
            GL.Hint(HintTarget.LineSmoothHint, HintMode.Nicest);
            glReady = true;
            SetUpView(GlControl.ClientSize);
            DrawingNeeded = true;
        }

        /// <summary>
        /// The control has a new size: viewport and orthographic view of 0..width x 0..height pixels, y downward.
        /// </summary>
        public virtual void GLElement_SizeChanged(System.Drawing.Size ControlSize)
        {
            if (glReady)
            {
                GlControl.MakeCurrent();
                SetUpView(ControlSize);
            }
            DrawingNeeded = true;
        }

        public virtual void GLElement_GLMouseMove(object sender, System.Windows.Point MousePosition, bool LeftMouseButtonPressed)
        {
        }

        public virtual void GlControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the scene (running the animation a step first) and shows it.
        /// </summary>
        public void Paint()
        {
            if (!glReady)
            {
                return;
            }
            bool animating = false;
            if (AnimationEnabled)
            {
                animating = AnimController.Animate();
            }
            else
            {
                AnimController.Items.Clear();   // colours were set directly
            }
            GlControl.MakeCurrent();
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.StencilBufferBit | ClearBufferMask.DepthBufferBit);
            DrawScene(false);
            GlControl.SwapBuffers();
            DrawingNeeded = animating;
        }

        /// <summary>
        /// The drawable at the control's pixel (x, y) (from its top-left corner), or null for none. Draws the scene in
        /// pick colours into the back buffer (not shown) and reads the pixel back; children are drawn after their parents,
        /// so the deepest drawable wins.
        /// </summary>
        public OpenGLDrawable ColorPickTest(int x, int y)
        {
            System.Drawing.Size size = GlControl.ClientSize;
            if (!glReady || x < 0 || y < 0 || x >= size.Width || y >= size.Height)
            {
                return null;
            }
            GlControl.MakeCurrent();
            byte[] pixel = new byte[4];
            GL.PushAttrib(AttribMask.ColorBufferBit | AttribMask.EnableBit | AttribMask.CurrentBit);
            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.Dither);
            GL.Disable(EnableCap.LineSmooth);
            GL.Disable(EnableCap.PolygonSmooth);
            GL.Disable(EnableCap.Multisample);
            GL.Disable(EnableCap.Texture2D);
            GL.ClearColor(0f, 0f, 0f, 1f);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.StencilBufferBit | ClearBufferMask.DepthBufferBit);
            DrawScene(true);
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(x, size.Height - 1 - y, 1, 1, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, pixel);
            GL.PopAttrib();
            return OpenGLDrawable.FromPickColor(pixel[0], pixel[1], pixel[2]);
        }

        private void DrawScene(bool IsColorTesting)
        {
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.Translate(OffsetX2D, OffsetY2D, 0.0);
            foreach (ObservableCollection<OpenGLDrawable> list in ListsofThingsToDraw2D)
            {
                foreach (OpenGLDrawable item in list)
                {
                    item.Draw(IsColorTesting);
                }
            }
            foreach (OpenGLDrawable item in IndividualThingsToDraw2D)
            {
                item.Draw(IsColorTesting);
            }
        }

        private void SetUpView(System.Drawing.Size ControlSize)
        {
            int width = Math.Max(1, ControlSize.Width);
            int height = Math.Max(1, ControlSize.Height);
            GL.Viewport(0, 0, width, height);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(0.0, width, height, 0.0, -1.0, 1.0);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
        }

        private void RedrawTimer_Tick(object sender, EventArgs e)
        {
            if (AnimationEnabled && !AnimController.AnimationPaused && AnimController.Items.Count > 0)
            {
                DrawingNeeded = true;   // e.g. an animation resumed after a pause
            }
            if (DrawingNeeded && glReady && GlControl.IsHandleCreated)
            {
                GlControl.Invalidate();
            }
        }
        #endregion
    }
}
