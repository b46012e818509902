/*
 * Reads STL fixtures from the Data/STL folder beside the test assembly and flattens them with
 * STLExport into vertex and normal arrays. It checks the reader, the bounds, the normals and a
 * binary write-and-read round trip. The embedded marker mesh is loaded into a PositionMarker the
 * way the viewer loads it, keeping both translated and untranslated vertices. Later tests move the
 * marker with SetSTLOrigin and compare its bounds, and its overlap with a mount mesh, against
 * these arrays. The mount test in the same partial class reuses Data, LoadMarker, MarkerMesh and
 * AssertVector.
 */
using System;
using System.IO;
using System.Linq;
using ToolManager.STLViewer.BatuGL;
using ToolManager.STLViewer.STL_Tools;
using ToolManager.STLViewer.STL_Viewer.STL_Tools;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// STLViewer: a mount's STL file read and flattened as STLViewerMainControl loads it, and the
    /// position markers placed at the mount position. The control itself (WinForms, GL) is not
    /// touched.
    /// </summary>
    public partial class STLViewerTests
    {
        /// <summary>
        /// The path resolves against the run's base directory, so the fixtures must be copied to
        /// the build output under Data/STL.
        /// </summary>
        static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "STL", name);

        static TriangleMesh[] Read(string name)
        {
            var reader = new STLReader(Data(name));
            TriangleMesh[] mesh = reader.ReadFile();
            // A process error from the reader fails the test here, so no test works on a partly
            // parsed mesh.
            Assert.False(reader.Get_Process_Error());
            return mesh;
        }

        static void AssertVector(float x, float y, float z, Vector3 v)
        {
            // The comparison uses four decimal places because coordinates pass through float
            // conversions.
            Assert.Equal(x, v.x, 4);
            Assert.Equal(y, v.y, 4);
            Assert.Equal(z, v.z, 4);
        }

        // The marker mesh the viewer embeds (PositionViewerModelData.model_stl).
        static TriangleMesh[] MarkerMesh()
        {
            // The name must match the embedded resource exactly; if it does not,
            // GetManifestResourceStream returns null and CopyTo throws.
            using (Stream stream = typeof(STL).Assembly.GetManifestResourceStream("ToolManager.STLViewer.PositionViewerModelData.model.stl"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return STLReader.ReadByteArray(memory.ToArray());
            }
        }

        // What STLViewerMainControl.LoadModelVertices does for a marker.
        static PositionMarker LoadMarker(TriangleMesh[] mesh, Vector3 offset)
        {
            var marker = new PositionMarker("", System.Drawing.Color.Red, offset);
            float[] vertices = STLExport.Get_Mesh_Vertices(mesh);
            float[] translated = STLManipulator.TranslateSTL(vertices, marker.Offset);
            marker.ModelVAO = new Batu_GL.VAO_TRIANGLES { parameterArray = translated, normalArray = STLExport.Get_Face_Normals(mesh) };
            // The untranslated vertices are kept so SetSTLOrigin can place the marker from them;
            // the drift test checks that this array is unchanged after two moves.
            marker.OriginalModelVAO = new Batu_GL.VAO_TRIANGLES { parameterArray = vertices };
            // The bounds come from the translated array, so MinPos and MaxPos are in placed
            // coordinates.
            marker.UpdatePositionLimits(STLManipulator.GetMinVector(translated), STLManipulator.GetMaxVector(translated));
            return marker;
        }

        [Fact]
        public void BinaryFileGivesItsTrianglesAndBounds()
        {
            TriangleMesh[] mesh = Read("tetra_binary.stl");
            float[] vertices = STLExport.Get_Mesh_Vertices(mesh);

            Assert.Equal(4, mesh.Length);
            // Four triangles of three vertices of three floats each give 36.
            Assert.Equal(36, vertices.Length);
            AssertVector(1, 2, 3, STLManipulator.GetMinVector(vertices));
            AssertVector(11, 12, 13, STLManipulator.GetMaxVector(vertices));
            Assert.True(STLExport.CheckNormals(mesh));
        }

        [Fact]
        public void ExportedArraysWrittenAsBinaryReadBackEqual()
        {
            TriangleMesh[] mesh = Read("box_ascii.stl");
            float[] vertices = STLExport.Get_Mesh_Vertices(mesh);
            float[] normals = STLExport.Get_Face_Normals(mesh);

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".stl");
            try
            {
                using (var writer = new BinaryWriter(File.Create(file)))
                {
                    // This follows the binary STL layout: an 80-byte header, a uint32 triangle
                    // count, then per triangle a normal of 3 floats, 9 vertex floats and a 2-byte
                    // attribute count.
                    writer.Write(new byte[80]);
                    writer.Write((uint)(vertices.Length / 9));
                    for (int i = 0; i < vertices.Length; i += 9)
                    {
                        // The face normals are indexed like the vertices, 9 floats per triangle
                        // with the normal repeated per vertex, so the first 3 at the triangle's
                        // start are written.
                        for (int j = 0; j < 3; j++) writer.Write(normals[i + j]);
                        for (int j = 0; j < 9; j++) writer.Write(vertices[i + j]);
                        writer.Write((ushort)0);
                    }
                }
                TriangleMesh[] back = Read(file);

                Assert.Equal(vertices, STLExport.Get_Mesh_Vertices(back));
                // Get_Mesh_Normals returns the normals stored in the file, so this checks that the
                // computed face normals were written and read back unchanged.
                Assert.Equal(normals, STLExport.Get_Mesh_Normals(back));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ReversedWindingFlipsTheFaceNormalAndFailsTheCheck()
        {
            TriangleMesh[] mesh = Read("box_ascii.stl");
            // Swapping two vertices reverses the winding, while the stored normal is kept from
            // before the swap.
            Vector3 stored = mesh[3].normal1;
            (mesh[3].vert2, mesh[3].vert3) = (mesh[3].vert3, mesh[3].vert2);

            float[] normals = STLExport.Get_Face_Normals(mesh);

            // Triangle 3 starts at float 27 (3 × 9).
            AssertVector(-stored.x, -stored.y, -stored.z, new Vector3(normals[27], normals[28], normals[29]));
            Assert.False(STLExport.CheckNormals(mesh));
        }

        [Fact]
        public void MarkerMovesToTheMountPositionWithoutDrift()
        {
            TriangleMesh[] mesh = MarkerMesh();
            Vector3 min = STLReader.GetMinMeshPosition(mesh);
            Vector3 max = STLReader.GetMaxMeshPosition(mesh);
            PositionMarker marker = LoadMarker(mesh, new Vector3(0, 0, 0));

            marker.SetSTLOrigin(12.5, -4, 30);
            // The repeated call guards against accumulation: adding offsets would give 25, -8, 60,
            // but the asserts require the position given.
            marker.SetSTLOrigin(12.5, -4, 30);

            AssertVector(12.5f, -4, 30, marker.Offset);
            AssertVector(min.x + 12.5f, min.y - 4, min.z + 30, marker.MinPos);
            AssertVector(max.x + 12.5f, max.y - 4, max.z + 30, marker.MaxPos);
            // The original vertex array must still match the mesh after both moves.
            Assert.Equal(STLExport.Get_Mesh_Vertices(mesh), marker.OriginalModelVAO.parameterArray);
        }

        [Fact]
        public void MarkerInsideTheMountCountsAsOverlapping()
        {
            float[] mount = STLExport.Get_Mesh_Vertices(Read("box_ascii.stl"));
            PositionMarker marker = LoadMarker(MarkerMesh(), new Vector3(0, 10, 20));

            Assert.True(STLManipulator.PointInsideSTL(marker.MinPos, mount));
            marker.SetSTLOrigin(20, 10, 20);
            // Moving X from 0 to 20 takes the marker outside the box; both corners are checked so
            // that no part of the marker remains inside.
            Assert.False(STLManipulator.PointInsideSTL(marker.MinPos, mount));
            Assert.False(STLManipulator.PointInsideSTL(marker.MaxPos, mount));
        }

        [Fact]
        public void PositionSTLIsPlacedAtTheGivenOrigin()
        {
            TriangleMesh[] mesh = Read("tetra_binary.stl");
            var position = new PositionSTL(Data("tetra_binary.stl"), System.Drawing.Color.Black, new Vector3(0, 0, 0));
            // Only OriginalModelVAO is filled by hand; SetSTLOrigin works from it.
            position.OriginalModelVAO = new Batu_GL.VAO_TRIANGLES { parameterArray = STLExport.Get_Mesh_Vertices(mesh) };

            position.SetSTLOrigin(-1, -2, -3);

            AssertVector(-1, -2, -3, position.Offset);
            // The tetra spans 1..11 on each axis, so the offset -1, -2, -3 gives minimum 0, 0, 0
            // and maximum 10, 10, 10.
            AssertVector(0, 0, 0, position.MinPos);
            AssertVector(10, 10, 10, position.MaxPos);
        }
    }
}
