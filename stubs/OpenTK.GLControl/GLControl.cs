// Stand-in for OpenTK 1.x's GLControl (OpenTK.GLControl.dll), a separate assembly not in the OpenTK 2.0.0 package nor served here: written from its callers in ContamRV.
// A WinForms control with an OpenGL context on its own window (Windows only, as the viewer is).
using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    /// <summary>
    /// A WinForms control that OpenGL draws on. The owner draws in the Paint event:
    /// MakeCurrent, GL calls, SwapBuffers.
    /// </summary>
    public class GLControl : UserControl
    {
        #region Data
        private readonly GraphicsMode mode;
        private IWindowInfo windowInfo;
        private GraphicsContext context;
        private bool resizeSuppressed;   // a Resize came before the context existed: raised once it does
        #endregion

        #region Constructor
        /// <param name="mode">Colour, depth and stencil bits, samples and buffers of the context.</param>
        public GLControl(GraphicsMode mode)
        {
            this.mode = mode;
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes the context of this control current on the calling thread.
        /// </summary>
        public void MakeCurrent()
        {
            if (context != null)
            {
                context.MakeCurrent(windowInfo);
            }
        }

        /// <summary>
        /// Shows what was drawn in the back buffer.
        /// </summary>
        public void SwapBuffers()
        {
            if (context != null)
            {
                context.SwapBuffers();
            }
        }

        private void DestroyContext()
        {
            if (context != null)
            {
                context.Dispose();
                context = null;
            }
            if (windowInfo != null)
            {
                windowInfo.Dispose();
                windowInfo = null;
            }
        }
        #endregion

        #region Overrides
        protected override CreateParams CreateParams
        {
            get
            {
                const int CS_VREDRAW = 0x1;
                const int CS_HREDRAW = 0x2;
                const int CS_OWNDC = 0x20;   // OpenGL needs a device context of its own
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_VREDRAW | CS_HREDRAW | CS_OWNDC;
                return cp;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            DestroyContext();
            windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            context = new GraphicsContext(mode, windowInfo);
            context.MakeCurrent(windowInfo);
            context.LoadAll();
            base.OnHandleCreated(e);
            if (resizeSuppressed)
            {
                resizeSuppressed = false;
                OnResize(EventArgs.Empty);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            DestroyContext();
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            if (context == null)
            {
                // no GL yet: the owner's Resize handler would set up a viewport without a context
                resizeSuppressed = true;
                return;
            }
            context.Update(windowInfo);
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyContext();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
