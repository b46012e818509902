// Stand-in for the STL-viewer core's STLReader (third-party, not served): reads binary and ASCII
// STL from a file or a byte array into TriangleMesh facets, and gives the mesh bounds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ToolManager.STLViewer.STL_Tools
{
    public class STLReader
    {
        private readonly string path;
        private bool processError;

        public STLReader(string path)
        {
            this.path = path;
        }

        /// <summary>An empty array and Get_Process_Error() true when the file can't be read as STL.</summary>
        public TriangleMesh[] ReadFile()
        {
            processError = false;
            try
            {
                return Parse(File.ReadAllBytes(path));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is FormatException || e is NotSupportedException)
            {
                processError = true;
                return new TriangleMesh[0];
            }
        }

        public bool Get_Process_Error() => processError;

        /// <summary>An empty array when the bytes can't be read as STL.</summary>
        public static TriangleMesh[] ReadByteArray(byte[] data)
        {
            try
            {
                return Parse(data);
            }
            catch (FormatException)
            {
                return new TriangleMesh[0];
            }
        }

        public static Vector3 GetMinMeshPosition(TriangleMesh[] meshArray) => Bound(meshArray, Math.Min);

        public static Vector3 GetMaxMeshPosition(TriangleMesh[] meshArray) => Bound(meshArray, Math.Max);

        private static Vector3 Bound(TriangleMesh[] meshArray, Func<float, float, float> pick)
        {
            if (meshArray.Length == 0)
                return new Vector3(0, 0, 0);
            Vector3 first = meshArray[0].vert1;
            Vector3 result = new Vector3(first.x, first.y, first.z);
            foreach (TriangleMesh mesh in meshArray)
            {
                foreach (Vector3 v in new[] { mesh.vert1, mesh.vert2, mesh.vert3 })
                {
                    result.x = pick(result.x, v.x);
                    result.y = pick(result.y, v.y);
                    result.z = pick(result.z, v.z);
                }
            }
            return result;
        }

        private static TriangleMesh[] Parse(byte[] data)
        {
            return IsBinary(data) ? ParseBinary(data) : ParseAscii(Encoding.ASCII.GetString(data));
        }

        // A binary file's length is 84 + 50 per facet; some binary headers also start with "solid".
        private static bool IsBinary(byte[] data)
        {
            if (data.Length >= 84 && 84L + 50L * BitConverter.ToUInt32(data, 80) == data.Length)
                return true;
            return !Encoding.ASCII.GetString(data, 0, Math.Min(data.Length, 256)).TrimStart().StartsWith("solid", StringComparison.OrdinalIgnoreCase);
        }

        private static TriangleMesh[] ParseBinary(byte[] data)
        {
            if (data.Length < 84)
                throw new FormatException("Binary STL shorter than its header.");
            long count = BitConverter.ToUInt32(data, 80);
            if (84L + 50L * count > data.Length)
                throw new FormatException("Binary STL shorter than its facet count.");

            TriangleMesh[] meshes = new TriangleMesh[count];
            int offset = 84;
            Vector3 Next()
            {
                Vector3 v = new Vector3(BitConverter.ToSingle(data, offset), BitConverter.ToSingle(data, offset + 4), BitConverter.ToSingle(data, offset + 8));
                offset += 12;
                return v;
            }
            for (long i = 0; i < count; i++)
            {
                Vector3 normal = Next();
                meshes[i] = new TriangleMesh
                {
                    normal1 = normal,
                    normal2 = new Vector3(normal.x, normal.y, normal.z),
                    normal3 = new Vector3(normal.x, normal.y, normal.z),
                    vert1 = Next(),
                    vert2 = Next(),
                    vert3 = Next()
                };
                offset += 2; // attribute byte count
            }
            return meshes;
        }

        private static TriangleMesh[] ParseAscii(string text)
        {
            string[] tokens = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            List<TriangleMesh> meshes = new List<TriangleMesh>();
            Vector3 normal = null;
            List<Vector3> vertices = new List<Vector3>();
            int i = 0;
            Vector3 ReadVector()
            {
                if (i + 3 > tokens.Length)
                    throw new FormatException("ASCII STL ends inside a vector.");
                Vector3 v = new Vector3(ParseFloat(tokens[i]), ParseFloat(tokens[i + 1]), ParseFloat(tokens[i + 2]));
                i += 3;
                return v;
            }
            while (i < tokens.Length)
            {
                string token = tokens[i++].ToLowerInvariant();
                if (token == "normal")
                {
                    normal = ReadVector();
                }
                else if (token == "vertex")
                {
                    vertices.Add(ReadVector());
                }
                else if (token == "endfacet")
                {
                    if (normal == null || vertices.Count != 3)
                        throw new FormatException("ASCII STL facet without a normal and three vertices.");
                    meshes.Add(new TriangleMesh
                    {
                        normal1 = normal,
                        normal2 = new Vector3(normal.x, normal.y, normal.z),
                        normal3 = new Vector3(normal.x, normal.y, normal.z),
                        vert1 = vertices[0],
                        vert2 = vertices[1],
                        vert3 = vertices[2]
                    });
                    normal = null;
                    vertices.Clear();
                }
            }
            return meshes.ToArray();
        }

        private static float ParseFloat(string token) => float.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
