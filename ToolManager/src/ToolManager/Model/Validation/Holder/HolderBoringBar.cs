/*
 * Holds two more boring bar constraint providers. The first applies only the base huge-value and
 * positivity checks, and for UpperHeadWidth only the huge-value check.
 * ConstraintProviderBoringBarX ties head length, overall length, upper head width and radial
 * cutting depth together through one head geometry. In it the head spans overall minus shank
 * length, the tip sits half the shank diameter plus the functional width from the axis, and the
 * front flank is inclined at the top angle plus 5°. Each of those visits recomputes this geometry
 * from the stored values, including the value of the parameter being checked.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarL : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarL(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            // Only the huge-value check applies here, so this provider rejects neither zero nor
            // negative upper widths.
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
    }

    public class ConstraintProviderBoringBarX : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarX(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double overall = Parameters.Get<OverallLength>();
            double shank = Parameters.Get<ShankLength>();
            double shankD = Parameters.Get<ShankDiameter>();
            double topAngle = Parameters.Get<HeadTopAngle>();
            double functional = Parameters.Get<FunctionalWidth>();
            // The stored head length feeds frontLen, so the bounds checked against HeadLength move
            // with the value being validated.
            double headLen = Parameters.Get<HeadLength>();
            double upper = Parameters.Get<UpperHeadWidth>();
            double cuttingDepth = Parameters.Get<CuttingDepthRadialMaximum>();

            // Worked example with overall 100, shank 60, shank diameter 20, top angle 50,
            // functional 12, head length 20, upper 5 and cutting depth 2. This gives len 40,
            // radius 22 and frontLen 20, and tan 55° ≈ 1.43 gives length ≈ 14, so requiredWidth ≈
            // 22 - 14 - 5 = 3.
            double len = overall - shank;
            double radius = shankD / 2 + functional;
            double frontLen = len - headLen;
            double frontAngle = 5 + topAngle;
            double length = frontLen / Math.Tan(frontAngle.ToRad());
            double requiredWidth = radius - length - upper;

            // This is the axial run of the 5° cutting-depth incline over the radial depth; a depth
            // of 2 gives about 0.175.
            double tan = Math.Tan(5.0.ToRad()) * cuttingDepth;
            // With the example values, anglesLimit ≈ 40 - 3 + 20 - 0.175 ≈ 56.8. Head length must
            // stay below this and also below len - tan ≈ 39.8, and both comparisons are strict.
            double anglesLimit = len - requiredWidth + shankD - tan;

            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);

            yield return new Constraint(EComparer.LessThan, len - tan, ToolManager.Properties.Resources.FullHeadLength, parameter);


            yield return new Constraint(EComparer.LessThan, anglesLimit, anglesLimit.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
            // Head length must also be at least the radial cutting depth.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingDepth, ToolManager.Properties.Resources.CuttingDepthRadialMaximum, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shankD = Parameters.Get<ShankDiameter>();
            double topAngle = Parameters.Get<HeadTopAngle>();
            double functional = Parameters.Get<FunctionalWidth>();
            double headLen = Parameters.Get<HeadLength>();
            double overall = Parameters.Get<OverallLength>();
            double shank = Parameters.Get<ShankLength>();

            // Unlike the other visits in this class, radius here is only half the shank diameter,
            // and the functional width is added separately below.
            double radius = shankD / 2;
            double frontLen = overall - shank - headLen;
            // Here the angle is 5° plus the top angle. With 50° this is 55° and tan ≈ 1.43, so
            // frontLen 20 gives leng ≈ 14 and width 10 + 12 - 14 = 8.
            double frontAngle = 5 + topAngle;
            // A top angle of exactly -5° makes tan 0. The double division then gives infinity or
            // NaN instead of throwing.
            double leng = frontLen / Math.Tan(frontAngle.ToRad());
            // The upper head width may not exceed the tip's distance from the axis minus the front
            // flank's run. Its own stored value does not enter this bound.
            double width = radius + functional - leng;

            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.LessThanOrEqualTo, width, width.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double shankD = Parameters.Get<ShankDiameter>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankD / 2.0, ToolManager.Properties.Resources.ShankRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(OverallLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The stored overall length is read back, so through len and frontLen the bound
            // depends on the value being checked.
            double overall = Parameters.Get<OverallLength>();
            double shank = Parameters.Get<ShankLength>();
            double shankD = Parameters.Get<ShankDiameter>();
            double topAngle = Parameters.Get<HeadTopAngle>();
            double functional = Parameters.Get<FunctionalWidth>();
            double headLen = Parameters.Get<HeadLength>();
            double upper = Parameters.Get<UpperHeadWidth>();

            // Max cutting depth angle 5°
            double len = overall - shank;
            double radius = shankD / 2 + functional;
            double frontLen = len - headLen;
            double frontAngle = 5 + topAngle;
            double length = frontLen / Math.Tan(frontAngle.ToRad());
            // This is the HeadLength geometry with the shank length added. The example values give
            // about 22 - 14 - 5 + 60 = 63 as the minimum overall length.
            double requiredWidth = radius - length - upper + shank;

            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, requiredWidth, requiredWidth.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double overall = Parameters.Get<OverallLength>();
            double shank = Parameters.Get<ShankLength>();
            double shankD = Parameters.Get<ShankDiameter>();
            double topAngle = Parameters.Get<HeadTopAngle>();
            double functional = Parameters.Get<FunctionalWidth>();
            double headLen = Parameters.Get<HeadLength>();
            double cuttingDepth = Parameters.Get<CuttingDepthRadialMaximum>();
            double upper = Parameters.Get<UpperHeadWidth>();

            // Max cutting depth angle 5°
            double len = overall - shank;
            double radius = shankD / 2 + functional;
            double frontLen = len - headLen;
            double frontAngle = 5 + topAngle;
            double length = frontLen / Math.Tan(frontAngle.ToRad());
            double requiredWidth = radius - length - upper;

            // tan grows with the stored cutting depth, so this bound also shifts with the value
            // being validated.
            double tan = Math.Tan(5.0.ToRad()) * cuttingDepth;
            // With the HeadLength example values, maxWidth ≈ 12 + 20 - 0.175 + 10 - 3 ≈ 38.8.
            double maxWidth = functional + frontLen - tan + shankD / 2.0 - requiredWidth;

            // Cutting depth lies between the functional width minus the shank radius, shown with
            // the tip offset label, and the functional width itself. With functional 12 and shank
            // 20 that range is 2 to 12, and maxWidth adds a third upper bound.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, functional - (shankD / 2.0), ToolManager.Properties.Resources.TipOffset, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, functional, ToolManager.Properties.Resources.FunctionalWidth, parameter);
            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.LessThanOrEqualTo, maxWidth, maxWidth.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The top angle is held between 50° and 55°, so the flank angle 5 + topAngle used
            // above stays between 55° and 60°.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 55, "55°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 50, "50°", parameter);
        }
    }
}
