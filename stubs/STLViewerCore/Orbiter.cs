// Stand-in for the STL-viewer core's Orbiter (third-party, not served): turns mouse input on the
// GL control into the view's orientation (axis and angle), pan and scale. Left button drag
// rotates, right or middle drag pans, the wheel scales; UpdateOrbiter is fed the mouse position
// in screen coordinates.
using System;
using System.Windows.Forms;
using OpenTK;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;

namespace ToolManager.STLViewer.Mouse_Orbit
{
    public class Orbiter
    {
        public struct OrbitStr
        {
            /// <summary>Degrees, for GL.Rotate.</summary>
            public float angle;
            public float ox;
            public float oy;
            public float oz;
        }

        public OrbitStr orbitStr;
        public float PanX;
        public float PanY;
        public float scaleVal = 1.0f;

        private const float DegreesPerPixel = 0.5f;
        private const float WheelStep = 1.1f;

        private Quaternion orientation = Quaternion.Identity;
        private bool rotating;
        private bool panning;
        private bool tracking;
        private int lastX;
        private int lastY;

        public Orbiter()
        {
            Reset_Orientation();
        }

        public void Control_MouseDownEvent(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                rotating = true;
            else if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                panning = true;
            tracking = false;
        }

        public void Control_MouseUpEvent(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                rotating = false;
            else if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                panning = false;
        }

        public void Control_MouseWheelEvent(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
                scaleVal *= WheelStep;
            else if (e.Delta < 0)
                scaleVal /= WheelStep;
        }

        /// <summary>Space resets the view.</summary>
        public void Control_KeyPress_Event(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                Reset_Orientation();
                Reset_Pan();
                Reset_Scale();
            }
        }

        /// <summary>Applies the mouse movement since the last call while a button is held.</summary>
        public void UpdateOrbiter(int mouseX, int mouseY)
        {
            if (!rotating && !panning)
            {
                tracking = false;
                return;
            }
            if (!tracking)
            {
                lastX = mouseX;
                lastY = mouseY;
                tracking = true;
                return;
            }

            int dx = mouseX - lastX;
            int dy = mouseY - lastY;
            lastX = mouseX;
            lastY = mouseY;
            if (dx == 0 && dy == 0)
                return;

            if (rotating)
            {
                // Screen y points down: dragging right turns about +y, dragging down about +x.
                Vector3 axis = new Vector3(dy, dx, 0);
                float radians = MathHelper.DegreesToRadians(axis.Length * DegreesPerPixel);
                orientation = Quaternion.FromAxisAngle(axis.Normalized(), radians) * orientation;
                orientation.Normalize();
                SetOrbitStr();
            }
            else
            {
                PanX += dx;
                PanY -= dy;
            }
        }

        public void Reset_Orientation()
        {
            orientation = Quaternion.Identity;
            SetOrbitStr();
        }

        public void Reset_Pan()
        {
            PanX = 0;
            PanY = 0;
        }

        public void Reset_Scale()
        {
            scaleVal = 1.0f;
        }

        private void SetOrbitStr()
        {
            orientation.ToAxisAngle(out Vector3 axis, out float radians);
            orbitStr.angle = MathHelper.RadiansToDegrees(radians);
            orbitStr.ox = axis.X;
            orbitStr.oy = axis.Y;
            orbitStr.oz = axis.Z;
        }
    }
}
