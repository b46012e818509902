/*
 * Models a double-ended grooving insert by deriving its placement on a holder and its cutting-tip
 * position from its own parameter values. The constructor fills in default sizes and marks three
 * of them as highlighted. The holder passed as parent picks one of two layouts: a
 * CylindricalShankGroovingHolder keeps the gauge length along X with no rotation, and any other
 * holder rotates the insert by 90 and swaps the tip offset's axes to match. Cloning builds a
 * default instance and then calls Absorb with this one as its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.GroovingInsert;

namespace ToolManager.Model.LibraryItems.Cutters.GroovingInserts
{
    public class DoubleEndedGroovingInsert : GroovingInsert
    { 

        /// <summary>
        /// The base constructor runs first and registers the five valid parameters, so the values
        /// created here are for parameters the base already accepts. Defaults are gauge length
        /// 15.9, cutting width 4.5 and corner radius 0.8.
        /// </summary>
        public DoubleEndedGroovingInsert() : base()
        {
            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InsertGaugeLength>();
            HighlightedParameters.Add<CuttingWidth>();

            Parameters.Create<InsertWidth>(4);
            Parameters.Create<CornerRadius>(0.8);
            Parameters.Create<InsertGaugeLength>(15.9);
            Parameters.Create<CuttingWidth>(4.5);
            Parameters.Create<CuttingDepthMaximumInsert>(4);
        }

        public override string Name => Resources.DoubleEndedGroovingInsert;

        public override string Keyword => "D ENDED GINSERT";
        
        /// <summary>
        /// Keyword and shape code are fixed per type; the single-ended insert uses "S" where this
        /// one uses "D".
        /// </summary>
        public override string ShapeCode => "D";

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails the type test and throws, so Absorb only ever receives a
            // DoubleEndedGroovingInsert.
            if (!(other is DoubleEndedGroovingInsert))
                throw new ArgumentException("Argument must be DoubleEndedGroovingInsert");

            Absorb(other as DoubleEndedGroovingInsert);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// The new instance starts with the constructor defaults before Absorb runs; CloneAsBase
        /// returns the same object typed as LibraryItem.
        /// </summary>
        public DoubleEndedGroovingInsert Clone()
        {
            DoubleEndedGroovingInsert newInsert = new DoubleEndedGroovingInsert();
            newInsert.Absorb(this);
            return newInsert;
        }

        public override double GetRadiusCompensation() => Parameters.Get(CornerRadius.DefaultMetric);

        /// <summary>
        /// The connection point sits at half the gauge length along X, so the default 15.9 gives
        /// (7.95, 0).
        /// </summary>
        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            //This is the distance from the Turning centre to the tip point
            double InsertGaugeLengthDefaultMetric = Parameters.Get(InsertGaugeLength.DefaultMetric);
            // This rotation must agree with TipPointOffset, which swaps X and Y for the same
            // non-cylindrical case.
            double angleOffset = (parent is CylindricalShankGroovingHolder) ? 0 : 90;
            return (new Point(InsertGaugeLengthDefaultMetric * 0.5, 0), angleOffset);
        }

        /// <summary>
        /// With the defaults l = 15.9, s = 4.5 and r = 0.8, the side term is -2.25 + 0.8 = -1.45. A
        /// cylindrical-shank parent gives (-15.9, -1.45, 0) and any other parent gives (-1.45,
        /// -15.9, 0).
        /// </summary>
        public override Point TipPointOffset(Component parent)
        {
            //This is the distance from the Turning centre to the tip point
            double l = Parameters.Get(InsertGaugeLength.DefaultMetric);
            double s = Parameters.Get(CuttingWidth.DefaultMetric);
            double r = Parameters.Get(CornerRadius.DefaultMetric);

            if (parent is CylindricalShankGroovingHolder)
            {
                return new Point(-l, -s * 0.5 + r, 0);
            }
            else
            {
                return new Point(-s * 0.5 + r, -l, 0);
            }
        }

        public override bool IsSupported => base.IsSupported;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderDoubleEndedGroovingInsert(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Each call returns a new list. On an external holder TurningLowerLeft stays enabled and
        /// TurningUpperRight is disabled; on any other holder the reverse holds; TurningLowerRight
        /// is in neither list.
        /// </summary>
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return parent is ExternalGroovingHolder
                ? new List<ECutterPointIndex>()
                {
                    ECutterPointIndex.TurningUpperLeft,
                    ECutterPointIndex.TurningUp,
                    ECutterPointIndex.TurningLeft,
                    ECutterPointIndex.TurningRight,
                    ECutterPointIndex.TurningDown,
                    ECutterPointIndex.TurningUpperRight,
                    ECutterPointIndex.TurningCenter,
                }
                : new List<ECutterPointIndex>()
                {
                    ECutterPointIndex.TurningUpperLeft,
                    ECutterPointIndex.TurningUp,
                    ECutterPointIndex.TurningLeft,
                    ECutterPointIndex.TurningRight,
                    ECutterPointIndex.TurningDown,
                    ECutterPointIndex.TurningLowerLeft,
                    ECutterPointIndex.TurningCenter,
                };
        }
    }
}
