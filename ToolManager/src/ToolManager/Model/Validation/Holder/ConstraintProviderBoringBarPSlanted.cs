/*
 * Gives the slanted variant its own head length, functional width, head top angle, upper head
 * width and radial cutting depth constraints, while it inherits the shank checks from its base
 * provider. Limits come from named computations and from the stored shank diameter and functional
 * width. Only the functional width bound is converted into the interface unit, and only for its
 * label.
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
    internal class ConstraintProviderBoringBarPSlanted : ConstraintProviderBoringBarP
    {
        public ConstraintProviderBoringBarPSlanted(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");
            // The head length is checked against the sum of the upper and back triangle heights
            // and, separately, against the front triangle height.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + heightOfBackTriangle, Resources.HeightOfTopTriangles, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");
            var upperTriangleHeight = ComputationDictionary.Invoke("UpperTriangleAngle");
            // The value in upperTriangleHeight comes from the UpperTriangleAngle computation and
            // goes through ToRad before Math.Tan, which takes radians. For example, diameter 20,
            // front-triangle height 6 and angle 45° give 10 + 6 / 1 = 16, and the bound uses a
            // strict comparison. An angle near 0 makes the tangent tiny and the bound very large.
            var maxWidth = shankDiameter / 2 + heightOfFrontTriangle / System.Math.Tan(upperTriangleHeight.ToRad());
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxWidth, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            yield return new Constraint(EComparer.LessThan, maxWidth, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            // The accepted head top angle band here is 30° to 35°, below the angled variant's 50°
            // to 55°.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 35, "35°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 30, "30°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            // The FullHeadWidth computation supplies the upper limit on its own, with no stored
            // parameters involved.
            var fullHeadWidthMax = ComputationDictionary.Invoke("FullHeadWidth");
            yield return new Constraint(EComparer.LessThanOrEqualTo, fullHeadWidthMax, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            // Only the functional width bounds the radial cutting depth maximum here; there is no
            // tip-offset constraint.
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }
    }
}
