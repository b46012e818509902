using static ToolManager.STLViewer.BatuGL.Batu_GL;
using Vector3 = ToolManager.STLViewer.STL_Tools.Vector3;

namespace ToolManager.STLViewer.STL_Viewer.STL_Tools
{
    public class PositionMarker : STL
    {
        // This variable is used to move the model STL, instead of increasing the offset and creating drift.
        // Make SURE this variable is always at the origin.
        private VAO_TRIANGLES originalModelVAO;
        public VAO_TRIANGLES OriginalModelVAO { get => originalModelVAO; set => originalModelVAO = value; }

        public PositionMarker(string path, System.Drawing.Color color, Vector3 offset) : base(path, color, offset) { }

        /// <summary>
        /// Sets the origin of the model STL.
        /// STL normally dream up of a transition matrix, to move around the model.
        /// We can avoid all that trouble and actually move the origin of the STL.
        /// To do so, we must only provide the new coordinates that the STL point (0, 0, 0) should take. 
        /// </summary>
        public void SetSTLOrigin(double x, double y, double z)
        {
            Vector3 newOffset = new Vector3((float)x, (float)y, (float)z);
            // Translate from OriginalModelVAO, not the current ModelVAO, so calls replace each
            // other instead of adding up. For example, calling with (5, 0, 0) twice leaves every
            // point at its original value plus 5, not plus 10. OriginalModelVAO must be set before
            // the first call.
            float[] translatedVectors = STLManipulator.TranslateSTL(OriginalModelVAO.parameterArray, newOffset);

            ModelVAO.parameterArray = translatedVectors;
            Offset = newOffset;

            // Limits are read from the translated points, so MinPos and MaxPos follow the new
            // origin.
            Vector3 newMinPos = STLManipulator.GetMinVector(translatedVectors);
            Vector3 newMaxPos = STLManipulator.GetMaxVector(translatedVectors);
            UpdatePositionLimits(newMinPos, newMaxPos);
        }
    }
}
