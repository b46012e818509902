// Stand-in for the STL-viewer core's TriangleMesh (third-party, not served): one STL facet,
// three vertices and their normals (the facet normal, copied to each vertex).
namespace ToolManager.STLViewer.STL_Tools
{
    public class TriangleMesh
    {
        public Vector3 normal1 = new Vector3();
        public Vector3 normal2 = new Vector3();
        public Vector3 normal3 = new Vector3();
        public Vector3 vert1 = new Vector3();
        public Vector3 vert2 = new Vector3();
        public Vector3 vert3 = new Vector3();
    }
}
