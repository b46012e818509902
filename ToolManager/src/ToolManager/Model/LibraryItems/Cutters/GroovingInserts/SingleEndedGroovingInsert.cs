/*
 * Models a single-ended grooving insert. Its defaults, placement and tip geometry match the
 * double-ended insert, and it differs only in name, keyword, shape code and constraint provider.
 * The parent holder's type picks the layout: a CylindricalShankGroovingHolder keeps the gauge
 * length along X with no rotation, and any other holder turns the insert by 90 with the tip
 * offset's axes swapped. Clone creates a default instance and then calls Absorb with this one as
 * its source.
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
    public class SingleEndedGroovingInsert : GroovingInsert
    { 

        /// <summary>
        /// The base constructor has already registered the valid parameters. These defaults (gauge
        /// length 15.9, cutting width 4.5, corner radius 0.8, insert width 4, maximum cutting depth
        /// 4) apply until Absorb or editing replaces them.
        /// </summary>
        public SingleEndedGroovingInsert() : base()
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

        public override string Name => Resources.SingleEndedGroovingInsert;

        public override string Keyword => "S ENDED GINSERT";

        /// <summary>
        /// "S" separates this type from the double-ended insert's "D".
        /// </summary>
        public override string ShapeCode => "S";

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other LibraryItem type, or null, throws here before the downcast, so Absorb
            // never sees a mismatched type.
            if (!(other is SingleEndedGroovingInsert))
                throw new ArgumentException("Argument must be SingleEndedGroovingInsert");

            Absorb(other as SingleEndedGroovingInsert);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// The copy begins with constructor defaults, and Absorb then runs with this instance as
        /// its source.
        /// </summary>
        public SingleEndedGroovingInsert Clone()
        {
            SingleEndedGroovingInsert newInsert = new SingleEndedGroovingInsert();
            newInsert.Absorb(this);
            return newInsert;
        }

        /// <summary>
        /// Compensation equals the corner radius, 0.8 with the defaults.
        /// </summary>
        public override double GetRadiusCompensation()=> Parameters.Get(CornerRadius.DefaultMetric);

        public override bool IsSupported => base.IsSupported;

        /// <summary>
        /// Half the default gauge length puts the connection at (7.95, 0). The 90 angle for
        /// non-cylindrical holders pairs with the axis swap in TipPointOffset.
        /// </summary>
        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            //This is the distance from the Turning centre to the tip point
            double InsertGaugeLengthDefaultMetric = Parameters.Get(InsertGaugeLength.DefaultMetric);
            double angleOffset = (parent is CylindricalShankGroovingHolder) ? 0 : 90;
            return (new Point(InsertGaugeLengthDefaultMetric * 0.5, 0), angleOffset);
        }

        /// <summary>
        /// Example with l = 15.9, s = 4.5 and r = 0.8: -s * 0.5 + r = -1.45, giving (-15.9, -1.45,
        /// 0) on a cylindrical shank and (-1.45, -15.9, 0) otherwise.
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
            else {
                return new Point(-s * 0.5 + r, -l, 0);
            }
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSingleEndedGroovingInsert(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// A new list is built on each call. External holders leave TurningLowerLeft enabled and
        /// disable TurningUpperRight, other holders do the opposite, and neither list contains
        /// TurningLowerRight.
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
