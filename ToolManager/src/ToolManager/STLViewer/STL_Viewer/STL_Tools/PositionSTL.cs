/*
 * Holds a movable STL model: OriginalModelVAO keeps untranslated vertex data, and SetSTLOrigin
 * rebuilds ModelVAO's parameterArray from it at a new offset, then recomputes position limits from
 * the moved bounds.
 */
using System.Drawing;
using static ToolManager.STLViewer.BatuGL.Batu_GL;
using ToolManager.STLViewer.STL_Tools;

namespace ToolManager.STLViewer.STL_Viewer.STL_Tools
{
    public class PositionSTL : STL
    {
        private VAO_TRIANGLES originalModelVAO;
        public VAO_TRIANGLES OriginalModelVAO { get => originalModelVAO; set => originalModelVAO = value; }


        public PositionSTL(string path, Color color, Vector3 offset)
        {
            Path = path;
            Color = color;
            Offset = offset;;
        }

        public void SetSTLOrigin(double x, double y, double z)
        {
            var vec = new Vector3((float)x, (float)y, (float)z);

            // Translating the kept original rather than the current array makes each call an
            // absolute placement, so repeated calls never stack; OriginalModelVAO must be assigned
            // first.
            var newParameterArray = STLManipulator.TranslateSTL(OriginalModelVAO.parameterArray, vec);

            this.ModelVAO.parameterArray = newParameterArray;
            this.Offset = vec;

            var modelMin = STLManipulator.GetMinVector(this.ModelVAO.parameterArray);
            var modelMax = STLManipulator.GetMaxVector(this.ModelVAO.parameterArray);

            UpdatePositionLimits(modelMin, modelMax);
        }

    }
}
