// Stand-in for the STL-viewer core's Batu_GL (third-party, not served): sets up a fresh frame
// (viewport, clear, orthographic projection, identity model view) on a GLControl, and
// VAO_TRIANGLES, a triangle list with per-vertex normals drawn in one colour and alpha.
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace ToolManager.STLViewer.BatuGL
{
    public static class Batu_GL
    {
        public enum Ortho_Mode { CENTER }

        // Depth of the orthographic box on each side of the screen plane, in pixels.
        private const double Depth = 100000.0;

        /// <summary>
        /// Starts a frame: clears colour and depth, and maps one unit to one pixel with the
        /// origin at the middle of the control (CENTER).
        /// </summary>
        public static void Configure(GLControl control, Ortho_Mode mode)
        {
            int width = Math.Max(control.Width, 1);
            int height = Math.Max(control.Height, 1);

            GL.Viewport(0, 0, width, height);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            GL.Enable(EnableCap.DepthTest);

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(-width / 2.0, width / 2.0, -height / 2.0, height / 2.0, -Depth, Depth);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
        }

        public class VAO_TRIANGLES
        {
            /// <summary>x, y, z per vertex, three vertices per triangle.</summary>
            public float[] parameterArray = new float[0];
            /// <summary>One normal per vertex, in the layout of parameterArray.</summary>
            public float[] normalArray = new float[0];
            public Color color = Color.White;
            public double alpha = 1.0;

            public unsafe void Draw()
            {
                if (parameterArray == null || parameterArray.Length < 9)
                    return;

                bool blend = alpha < 1.0;
                if (blend)
                {
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
                }
                GL.Color4(color.R / 255f, color.G / 255f, color.B / 255f, (float)alpha);

                bool normals = normalArray != null && normalArray.Length >= parameterArray.Length;
                fixed (float* vertices = parameterArray)
                fixed (float* norms = normalArray)
                {
                    GL.EnableClientState(ArrayCap.VertexArray);
                    GL.VertexPointer(3, VertexPointerType.Float, 0, (IntPtr)vertices);
                    if (normals)
                    {
                        GL.EnableClientState(ArrayCap.NormalArray);
                        GL.NormalPointer(NormalPointerType.Float, 0, (IntPtr)norms);
                    }
                    GL.DrawArrays(PrimitiveType.Triangles, 0, parameterArray.Length / 3);
                    GL.DisableClientState(ArrayCap.NormalArray);
                    GL.DisableClientState(ArrayCap.VertexArray);
                }

                if (blend)
                    GL.Disable(EnableCap.Blend);
            }
        }
    }
}
