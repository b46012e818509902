/*
 * Supplies constraints for a holder that derives directly from the base provider, so it declares
 * its own shank diameter and shank length checks. The head length and functional width limits come
 * from named computations, while the upper head width limit is built inline from functional width
 * and shank diameter. Only the functional width bound is converted to the interface unit, and only
 * for its label. Values are read lazily as each yielded constraint is reached during enumeration.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    internal class ConstraintProviderBoringBarQ : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarQ(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");
            // This matches the slanted provider's rule: the head length is compared against the
            // sum of the upper and back triangle heights and, separately, against the front
            // triangle height.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + heightOfBackTriangle, Resources.HeightOfTopTriangles, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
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

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // FunctionalWidthMax is used as a strict bound, and it is evaluated only after the
            // first two constraints have been enumerated.
            var functionalWidthMax = ComputationDictionary.Invoke("FunctionalWidthMax");
            var converted = UnitConverter.Convert(functionalWidthMax, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            yield return new Constraint(EComparer.LessThan, functionalWidthMax, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 55, "55°", parameter);
            // The accepted head top angle spans 35° to 55°, wider than either P variant.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            // For example, functional width 15 and shank diameter 20 give a maximum head width of
            // 15 + 10 = 25; if both read as 0, the bound is 0.
            var fullHeadWidthMax = functionalWidth + shankDiameter / 2;
            yield return new Constraint(EComparer.LessThanOrEqualTo, fullHeadWidthMax, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // As in the slanted provider, the functional width alone caps the radial cutting depth
            // maximum.
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }
    }
}
