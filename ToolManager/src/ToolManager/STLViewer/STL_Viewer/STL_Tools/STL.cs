/*
 * Holds one mesh's file path, draw colour, offset, bounding-box corners and triangle VAO;
 * subclasses such as PositionMarker translate the vertices, then refresh the box through
 * UpdatePositionLimits.
 */
using static ToolManager.STLViewer.BatuGL.Batu_GL;
using Vector3 = ToolManager.STLViewer.STL_Tools.Vector3;

namespace ToolManager.STLViewer.STL_Viewer.STL_Tools
{
    public class STL
    {
        //STL storage
        private string path = "";
        private System.Drawing.Color color = System.Drawing.Color.White;
        private Vector3 offset;
        /// <summary>
        /// Unlike maxPos, this has no initializer, so it holds the type's default value until
        /// assigned.
        /// </summary>
        private Vector3 minPos;
        private Vector3 maxPos = new Vector3(0, 0, 0);
        private VAO_TRIANGLES modelVAO = new VAO_TRIANGLES();
        public string Path { get => path; set => path = value; }
        public System.Drawing.Color Color { get => color; set => color = value; }
        public Vector3 Offset { get => offset; set => offset = value; }
        public Vector3 MinPos { get => minPos; set => minPos = value; }
        public Vector3 MaxPos { get => maxPos; set => maxPos = value; }
        public VAO_TRIANGLES ModelVAO { get => modelVAO; set => modelVAO = value; }

        /// <summary>
        /// For subclasses that set Path, Color and Offset themselves (MountSTL, PositionSTL).
        /// </summary>
        protected STL() { }

        /// <summary>
        /// Leaves the bounding box unset, so callers must call UpdatePositionLimits once vertices
        /// exist.
        /// </summary>
        public STL(string path, System.Drawing.Color color, Vector3 offset)
        {
            Path = path;
            Color = color;
            Offset = offset;
        }

        /// <summary>
        /// Both corners are replaced together, and nothing checks that newMinPos is below
        /// newMaxPos.
        /// </summary>
        public void UpdatePositionLimits(Vector3 newMinPos, Vector3 newMaxPos)
        {
            MinPos = newMinPos;
            MaxPos = newMaxPos;
        }
    }
}
