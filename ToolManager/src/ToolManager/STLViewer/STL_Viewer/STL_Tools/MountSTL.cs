/*
 * Describes a mount model; the constructor only stores path, color and offset in inherited STL
 * properties.
 */
using System.Drawing;
using ToolManager.STLViewer.STL_Tools;

namespace ToolManager.STLViewer.STL_Viewer.STL_Tools
{
    public class MountSTL : STL
    {
        public MountSTL(string path, Color color, Vector3 offset)
        {
            Path = path;
            Color = color;
            Offset = offset;
        }
    }
}
