/*
 * Classifies, mirrors and rotates ECutterPointIndex values. Two members, MillingCenter and
 * MillingDown, count as milling, and every other value counts as turning. Mirroring swaps left and
 * right, and rotation steps the turning indices around in quarter turns. Both return the input
 * unchanged for any index or angle they do not map, so callers can pass any index without checking
 * it first. The methods are stateless and do not depend on each other.
 */
using System;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;

namespace ToolManager.Helpers
{
    /// <summary>
    /// Stateless lookups only, so the class holds no data and calls can be made from anywhere in
    /// any order.
    /// </summary>
    public static class CutterPointIndexHelper
    {
        #region Static Methods

        /// <summary>
        /// True for exactly the two milling members; IsTurningPointIndex is defined as its
        /// negation, so any enum member not listed here is treated as turning.
        /// </summary>
        public static Boolean IsMillingPointIndex(ECutterPointIndex index)
        {
            return index == ECutterPointIndex.MillingCenter || index == ECutterPointIndex.MillingDown;
        }

        /// <summary>
        /// Covers every index that is not one of the two milling members, including TurningUp and
        /// TurningDown and any member not named in IsMillingPointIndex.
        /// </summary>
        public static Boolean IsTurningPointIndex(ECutterPointIndex index)
        {
            return !IsMillingPointIndex(index);
        }

        /// <summary>
        /// Swaps each left-side turning index with its right-side counterpart; applying it twice
        /// gives back the original index.
        /// </summary>
        public static ECutterPointIndex MirrorCutterPointIndex(ECutterPointIndex index)
        {
            switch (index)
            {
                case ECutterPointIndex.TurningLowerLeft: return ECutterPointIndex.TurningLowerRight;
                case ECutterPointIndex.TurningLeft: return ECutterPointIndex.TurningRight;
                case ECutterPointIndex.TurningUpperLeft: return ECutterPointIndex.TurningUpperRight;
                case ECutterPointIndex.TurningLowerRight: return ECutterPointIndex.TurningLowerLeft;
                case ECutterPointIndex.TurningRight: return ECutterPointIndex.TurningLeft;
                case ECutterPointIndex.TurningUpperRight: return ECutterPointIndex.TurningUpperLeft;
                // TurningUp, TurningDown, the milling indices and any other member have no left or
                // right partner in this table, so they come back unchanged.
                default: return index;
            }
        }

        /// <summary>
        /// Only the exact values 90, 180 and 270 rotate; 0, 360, 450, -90 or any other angle leaves
        /// the index as it is. Each 90 step moves one place along Down → Left → Up → Right → Down
        /// or LowerLeft → UpperLeft → UpperRight → LowerRight → LowerLeft. A rotation of 180 or 270
        /// is two or three steps, so four rotations of 90 return the starting index.
        /// </summary>
        public static ECutterPointIndex RotateCutterPointIndex(ECutterPointIndex index, int rotation)
        {
            switch (index)
            {
                // Example: TurningDown rotated by 180 goes two steps, past Left, and lands on
                // TurningUp.
                case ECutterPointIndex.TurningDown:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningLeft;
                        case 180: return ECutterPointIndex.TurningUp;
                        case 270: return ECutterPointIndex.TurningRight;

                        // Unmatched angles fall through to the index itself here and in every
                        // inner switch below.
                        default: return ECutterPointIndex.TurningDown;
                    }
                case ECutterPointIndex.TurningLeft:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningUp;
                        case 180: return ECutterPointIndex.TurningRight;
                        case 270: return ECutterPointIndex.TurningDown;

                        default: return ECutterPointIndex.TurningLeft;
                    }

                case ECutterPointIndex.TurningUp:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningRight;
                        case 180: return ECutterPointIndex.TurningDown;
                        case 270: return ECutterPointIndex.TurningLeft;

                        default: return ECutterPointIndex.TurningUp;
                    }

                case ECutterPointIndex.TurningRight:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningDown;
                        case 180: return ECutterPointIndex.TurningLeft;
                        case 270: return ECutterPointIndex.TurningUp;

                        default: return ECutterPointIndex.TurningRight;
                    }


                // Corner indices follow their own four-step cycle, so a rotated corner index is
                // always another corner index and never Up, Down, Left or Right.
                case ECutterPointIndex.TurningLowerLeft:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningUpperLeft;
                        case 180: return ECutterPointIndex.TurningUpperRight;
                        case 270: return ECutterPointIndex.TurningLowerRight;

                        default: return ECutterPointIndex.TurningLowerLeft;
                    }

                case ECutterPointIndex.TurningUpperLeft:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningUpperRight;
                        case 180: return ECutterPointIndex.TurningLowerRight;
                        case 270: return ECutterPointIndex.TurningLowerLeft;

                        default: return ECutterPointIndex.TurningUpperLeft;
                    }

                case ECutterPointIndex.TurningUpperRight:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningLowerRight;
                        case 180: return ECutterPointIndex.TurningLowerLeft;
                        case 270: return ECutterPointIndex.TurningUpperLeft;

                        default: return ECutterPointIndex.TurningUpperRight;
                    }

                case ECutterPointIndex.TurningLowerRight:
                    switch (rotation)
                    {
                        case 90: return ECutterPointIndex.TurningLowerLeft;
                        case 180: return ECutterPointIndex.TurningUpperLeft;
                        case 270: return ECutterPointIndex.TurningUpperRight;

                        default: return ECutterPointIndex.TurningLowerRight;
                    }

                // Milling indices and any member not listed above are not rotated at all.
                default: return index;
            }
        }
        #endregion
    }
}
