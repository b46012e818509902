using System;
using Vector3 = ToolManager.STLViewer.STL_Tools.Vector3;

namespace ToolManager.STLViewer.STL_Viewer.STL_Tools
{
    /// <summary>
    /// Arrays hold flat x, y, z triples. Every method returns a new array and leaves its input
    /// unchanged.
    /// </summary>
    public static class STLManipulator
    {
        // Scaling by a x, or y, or z value, and each of them being 1 will do nothing (meaning the STL just gets created without any changes!)
        public static float[] ScaleSTL(float[] vectors, Vector3 scaleVector)
        {
            float[] scaledVectors = new float[vectors.Length];
            // The length must be a multiple of 3, or i + 1 and i + 2 index past the end and throw.
            for (int i = 0; i < vectors.Length; i += 3)
            {
                // Example: the point (2, 3, 4) scaled by (2, 1, 0.5) becomes (4, 3, 2).
                scaledVectors[i] = vectors[i] * scaleVector.x;
                scaledVectors[i + 1] = vectors[i + 1] * scaleVector.y;
                scaledVectors[i + 2] = vectors[i + 2] * scaleVector.z;
            }
            return scaledVectors;
        }
        public static float[] TranslateSTL(float[] vectors, Vector3 offset)
        {
            float[] translatedVectors = new float[vectors.Length];
            for (int i = 0; i < vectors.Length; i += 3)
            {
                // Example: the point (1, 2, 3) with offset (10, 0, -1) becomes (11, 2, 2).
                translatedVectors[i] = vectors[i] + offset.x;
                translatedVectors[i + 1] = vectors[i + 1] + offset.y;
                translatedVectors[i + 2] = vectors[i + 2] + offset.z;
            }
            return translatedVectors;
        }
        /// <summary>
        /// The lowest point in the STL in terms of x y and z coordinates
        /// </summary>
        public static Vector3 GetMinVector(float[] vectors)
        {
            // Check if the array is empty
            if (vectors.Length == 0)
            {
                throw new ArgumentException("The vectors array is empty.");
            }

            // Initialize min values with the first vector
            Vector3 min_pos = new Vector3(vectors[0], vectors[1], vectors[2]);

            // Iterate over the array and check for each vector
            for (int i = 3; i < vectors.Length; i += 3)
            {
                // Update min's x and y, and z value if found a smaller value
                min_pos.x = Math.Min(min_pos.x, vectors[i]);
                min_pos.y = Math.Min(min_pos.y, vectors[i + 1]);
                min_pos.z = Math.Min(min_pos.z, vectors[i + 2]);
            }

            // Each axis is taken separately, so the result need not be a real vertex. For example,
            // (0, 5, 1) and (3, 2, 4) give (0, 2, 1).
            return min_pos;
        }
        /// <summary>
        /// The highest point in the STL in terms of x y and z coordinates
        /// </summary>
        public static Vector3 GetMaxVector(float[] vectors)
        {
            // Check if the array is empty
            if (vectors.Length == 0)
            {
                throw new ArgumentException("The vectors array is empty.");
            }

            // Initialize max values with the first vector
            Vector3 max_pos = new Vector3(vectors[0], vectors[1], vectors[2]);

            // Iterate over the array and check for each vector
            for (int i = 3; i < vectors.Length; i += 3)
            {
                // Update max's x and y, and z value if found a bigger value
                max_pos.x = Math.Max(max_pos.x, vectors[i]);
                max_pos.y = Math.Max(max_pos.y, vectors[i + 1]);
                max_pos.z = Math.Max(max_pos.z, vectors[i + 2]);
            }

            return max_pos;
        }

        /// <summary>
        /// Casts one ray from the point along +x and counts the triangles it crosses. An odd count
        /// means inside, which only holds for a closed mesh.
        /// </summary>
        public static bool PointInsideSTL(Vector3 point, float[] vertices)
        {
            // Integer division drops any values left over after the last full group of 9.
            int numTriangles = vertices.Length / 9; // Each triangle has 9 values (3 vertices per triangle, 3 components per vertex)
            int numIntersections = 0;
            Vector3 rayDirection = new Vector3(1, 0, 0); // 1, 0, 0 means x, y, and z axis in this order

            // Iterate over each triangle and check for intersection with the ray
            for (int i = 0; i < numTriangles; i++)
            {
                Vector3 vert0 = new Vector3(vertices[i * 9], vertices[i * 9 + 1], vertices[i * 9 + 2]);
                Vector3 vert1 = new Vector3(vertices[i * 9 + 3], vertices[i * 9 + 4], vertices[i * 9 + 5]);
                Vector3 vert2 = new Vector3(vertices[i * 9 + 6], vertices[i * 9 + 7], vertices[i * 9 + 8]);

                // Check for intersection with the ray
                if (RayIntersectsTriangle(point, rayDirection, vert0, vert1, vert2))
                {
                    numIntersections++;
                }
            }

            // If the number of intersections is odd, the point lies inside the STL
            return numIntersections % 2 == 1;
        }

        /// <summary>
        /// PointInsideSTL uses this function to check if the point created from the ray, which originates
        /// from an STL positional point, is inside another STL or not. If it is, then than means the two
        /// STLs have collided
        /// </summary>
        private static bool RayIntersectsTriangle(Vector3 rayOrigin, Vector3 rayDirection, Vector3 vert0, Vector3 vert1, Vector3 vert2)
        {
            // The point where the rayDirection intersects with the triangle. This function calculates whether or not there is an intersection with a triangle
            Vector3 edge1 = vert1 - vert0;
            Vector3 edge2 = vert2 - vert0;
            Vector3 h = Vector3.Cross(rayDirection, edge2);
            float a = Vector3.Dot(edge1, h);

            // Near-zero a means the ray runs parallel to the triangle's plane. Returning here also
            // avoids dividing by almost zero below.
            if (a > -0.0000001f && a < 0.0000001f) return false;

            float f = 1 / a;
            Vector3 s = rayOrigin - vert0;
            float u = f * Vector3.Dot(s, h);
            // u and v place the hit relative to the triangle's corners. It lies inside only when u
            // >= 0, v >= 0 and u + v <= 1.
            if (u < 0.0 || u > 1.0) return false;
            Vector3 q = Vector3.Cross(s, edge1);
            float v = f * Vector3.Dot(rayDirection, q);
            // After this, f * Dot(edge2, q) is the distance along the ray. Hits at or behind the
            // origin, within the tolerance, are not counted.
            if (v < 0.0 || u + v > 1.0) return false;
            // At this stage, we can compute t to find out where the intersection point is on the line.
            if (f * Vector3.Dot(edge2, q) > 0.0000001f) return true;
            else return false;
        }
    }
}
