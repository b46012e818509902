// Stand-in for OpenTK.GLControl (OpenTK's WinForms OpenGL control, not served by any registry):
// a UserControl that owns an OpenGL context on its own window handle (Windows), made current
// when the handle is created, with the members the STL viewer calls: VSync, MakeCurrent,
// SwapBuffers.
using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private IGraphicsContext context;
        private IWindowInfo windowInfo;
        private bool vsync;

        public GLControl()
        {
            // GL paints the whole surface; GDI must not erase it between frames.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        public bool VSync
        {
            get => vsync;
            set
            {
                vsync = value;
                if (context != null)
                    context.SwapInterval = value ? 1 : 0;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            context = new GraphicsContext(GraphicsMode.Default, windowInfo);
            context.MakeCurrent(windowInfo);
            ((IGraphicsContextInternal)context).LoadAll();
            context.SwapInterval = vsync ? 1 : 0;
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            context?.Dispose();
            context = null;
            windowInfo?.Dispose();
            windowInfo = null;
        }

        protected override void OnResize(EventArgs e)
        {
            context?.Update(windowInfo);
            base.OnResize(e);
        }

        public void MakeCurrent()
        {
            context.MakeCurrent(windowInfo);
        }

        public void SwapBuffers()
        {
            context.SwapBuffers();
        }
    }
}
