// Stand-in for the STL-viewer core's Vector3 (third-party, not served): a mutable 3D point or
// direction of floats with the operators, Cross, Dot and Normalize the viewer calls.
using System;

namespace ToolManager.STLViewer.STL_Tools
{
    public class Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3() { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        /// <summary>Scales this vector to length 1; a zero vector stays zero.</summary>
        public void Normalize()
        {
            float length = (float)Math.Sqrt(x * x + y * y + z * z);
            if (length == 0)
                return;
            x /= length;
            y /= length;
            z /= length;
        }
    }
}
