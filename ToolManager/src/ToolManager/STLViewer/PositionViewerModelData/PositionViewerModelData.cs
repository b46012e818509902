using System.IO;

namespace ToolManager.STLViewer.PositionViewerModelData
{
    /// <summary>
    /// The viewer's embedded model data. model_stl is the mesh both position markers are drawn
    /// with: model.stl beside this file, a small octahedron around (0,0,0).
    /// </summary>
    internal static class PositionViewerModelData
    {
        private const string ModelStlName = "ToolManager.STLViewer.PositionViewerModelData.model.stl";

        internal static byte[] model_stl
        {
            get
            {
                using (Stream stream = typeof(PositionViewerModelData).Assembly.GetManifestResourceStream(ModelStlName))
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
