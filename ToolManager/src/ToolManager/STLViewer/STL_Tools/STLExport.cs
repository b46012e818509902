/*
 * Flattens an array of triangles into flat float arrays of the kind a vertex buffer takes, three
 * floats per vertex and three vertices per triangle. Get_Mesh_Vertices and Get_Face_Normals
 * produce arrays of equal length that line up index for index, so a position and its normal share
 * an offset. Get_Mesh_Normals copies the normals stored in the mesh instead of computing them.
 * CheckNormals compares each triangle's stored normal1 against the normal implied by its vertex
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolManager.STLViewer.STL_Tools
{
    public static class STLExport
    {
        /// <summary>
        /// The result holds 9 floats per triangle in the order vert1, vert2, vert3, each as x, y,
        /// z; two triangles give 18 floats. An empty array gives an empty result, and a null array
        /// throws on the Length access.
        /// </summary>
        public static float[] Get_Mesh_Vertices(TriangleMesh[] meshArray)
        {
            List<float> vertices = new List<float>();

            for (int i = 0; i < meshArray.Length; i++)
            {
                vertices.Add(meshArray[i].vert1.x);
                vertices.Add(meshArray[i].vert1.y);
                vertices.Add(meshArray[i].vert1.z);

                vertices.Add(meshArray[i].vert2.x);
                vertices.Add(meshArray[i].vert2.y);
                vertices.Add(meshArray[i].vert2.z);

                vertices.Add(meshArray[i].vert3.x);
                vertices.Add(meshArray[i].vert3.y);
                vertices.Add(meshArray[i].vert3.z);
            }

            return vertices.ToArray();
        }

        /// <summary>
        /// Uses the same 9-floats-per-triangle layout as Get_Mesh_Vertices, but takes the stored
        /// normal1..normal3.
        /// </summary>
        public static float[] Get_Mesh_Normals(TriangleMesh[] meshArray)
        {
            List<float> normals = new List<float>();

            for (int i = 0; i < meshArray.Length; i++)
            {
                normals.Add(meshArray[i].normal1.x);
                normals.Add(meshArray[i].normal1.y);
                normals.Add(meshArray[i].normal1.z);

                normals.Add(meshArray[i].normal2.x);
                normals.Add(meshArray[i].normal2.y);
                normals.Add(meshArray[i].normal2.z);

                normals.Add(meshArray[i].normal3.x);
                normals.Add(meshArray[i].normal3.y);
                normals.Add(meshArray[i].normal3.z);
            }

            return normals.ToArray();
        }

        /// <summary>
        /// Derives the normal from the winding as the cross product of (vert2 − vert1) and (vert3 −
        /// vert1), so stored normals are ignored. For (0,0,0), (1,0,0), (0,1,0): u=(1,0,0),
        /// v=(0,1,0), cross=(0,0,1). That normal is written three times, once per vertex, to stay
        /// aligned with the vertex array.
        /// </summary>
        public static float[] Get_Face_Normals(TriangleMesh[] meshArray)
        {
            List<float> normals = new List<float>();

            for (int i = 0; i < meshArray.Length; i++)
            {
                Vector3 u = meshArray[i].vert2 - meshArray[i].vert1;
                Vector3 v = meshArray[i].vert3 - meshArray[i].vert1;

                Vector3 cross = Vector3.Cross(u, v);
                cross.Normalize();

                normals.Add(cross.x);
                normals.Add(cross.y);
                normals.Add(cross.z);

                normals.Add(cross.x);
                normals.Add(cross.y);
                normals.Add(cross.z);

                normals.Add(cross.x);
                normals.Add(cross.y);
                normals.Add(cross.z);

            }

            return normals.ToArray();
        }

        /// <summary>
        /// Stops at the first mismatch and returns false. Only normal1 is checked, and an empty
        /// array returns true.
        /// </summary>
        public static bool CheckNormals(TriangleMesh[] meshArray)
        {
            for (int i = 0; i < meshArray.Length; i++)
            {
                // Get the vertices of the triangle
                Vector3 v1 = meshArray[i].vert1;
                Vector3 v2 = meshArray[i].vert2;
                Vector3 v3 = meshArray[i].vert3;

                // Get the normal for the triangle
                Vector3 normal = meshArray[i].normal1; // Assuming normal1 represents the normal for the triangle

                // Calculate the vectors used to calculate the normal
                Vector3 u = v2 - v1;
                Vector3 v = v3 - v1;

                // Calculate the cross product to obtain the normal
                Vector3 calculatedNormal = Vector3.Cross(u, v);
                calculatedNormal.Normalize();

                // Compare the calculated normal with the provided normal
                if (!IsApproximatelyEqual(normal, calculatedNormal))
                {
                    // Normals are not consistent
                    return false;
                }
            }

            // All normals are consistent
            return true;
        }

        /// <summary>
        /// Each axis must differ by strictly less than 0.001, so a flipped normal such as (0,0,-1)
        /// against (0,0,1) fails.
        /// </summary>
        private static bool IsApproximatelyEqual(Vector3 normal, Vector3 calculatedNormal)
        {
            // Define an epsilon value for floating-point comparison
            float epsilon = 0.001f;

            // Compare the components of the normal and the calculated normal
            return Math.Abs(normal.x - calculatedNormal.x) < epsilon &&
                    Math.Abs(normal.y - calculatedNormal.y) < epsilon &&
                    Math.Abs(normal.z - calculatedNormal.z) < epsilon;
        }


    }
}
