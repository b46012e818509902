using System.Collections.Generic;

namespace ToolManager.Model.Shapes.Enums
{
    // this class defines drawing order; i.e. which type of shape is drawn over the other
    // values need not be unique to each EShapeType
    public class EShapeTypeComparer : IComparer<EShapeType>
    {
        // 3 and 4 (extrude and revolve shank) are the highest so they are drawn above the cutter
        private IDictionary<EShapeType, int> shapeTypePreference = new Dictionary<EShapeType, int>
        { { EShapeType.TurningHolderShankExtrude, 4 }, { EShapeType.TurningHolderShankRevolve, 3 }, { EShapeType.TurningHolderHead, 2 }, { EShapeType.MillHolder, 4 }, { EShapeType.MillShaft, 3 }, { EShapeType.MillShoulder, 2 }, { EShapeType.Cutter, 1 }, { EShapeType.Transparent, 0 } };

        /// <summary>
        /// Only ordering by preference; throws KeyNotFoundException for any EShapeType missing from
        /// the dictionary.
        /// </summary>
        public int Compare(EShapeType x, EShapeType y)
        {
            // Equal preference returns 0, so shapes of different types with the same rank keep no
            // fixed order between them.
            if (shapeTypePreference[x] == shapeTypePreference[y])
                return 0;
            if (shapeTypePreference[x] < shapeTypePreference[y])
                return -1;
            return 1;
        }
    }
}
