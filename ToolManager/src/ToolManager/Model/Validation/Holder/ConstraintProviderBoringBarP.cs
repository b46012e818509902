/*
 * Defines two constraint providers: a base one that checks only shank diameter and shank length,
 * and an angled one that inherits those checks and adds geometric limits for head length, widths,
 * overall length, radial cutting depth and head top angle. The angled limits combine stored
 * parameters with values from named computations, all in the parameter's internal unit. Each
 * computed limit is converted to the interface unit only to build its display text, while the
 * constraint itself keeps the unconverted number.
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
    public class ConstraintProviderBoringBarP : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarP(Component component) : base(component)
        {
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
    }

    /// <summary>
    /// Several of these limits depend on one another, so changing one parameter, such as the shank
    /// diameter or functional width, moves the bounds of several others.
    /// </summary>
    public class ConstraintProviderBoringBarPAngled : ConstraintProviderBoringBarP
    {
        public ConstraintProviderBoringBarPAngled(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            var maxCuttingDepthRadial = Parameters.Get<CuttingDepthRadialMaximum>(0d);
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            var upperHeadWidth = Parameters.Get<UpperHeadWidth>(0d);
            var fullHeadLength = ComputationDictionary.Invoke("FullHeadLength");
            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var cdrxTriangleHeight = ComputationDictionary.Invoke("CdrxTriangleHeight");
            var frontTriangleAngle = ComputationDictionary.Invoke("FrontTriangleAngle");
            // The lower bound is the full head length minus the span (half shank diameter plus
            // functional width minus upper head width) times the tangent of the front triangle
            // angle. For example, full length 30, diameter 20, functional width 15, upper width 21
            // and angle 45° give 30 - (10 + 15 - 21) * 1 = 26.
            var minHeight = fullHeadLength - (shankDiameter / 2 + functionalWidth - upperHeadWidth) * System.Math.Tan(frontTriangleAngle.ToRad());
            // For example, full head length 30, back-triangle height 5, shank diameter 20 and
            // CdrxTriangleHeight 8 give 30 - 5 + 20 - 8 = 37.
            var maxHeight = fullHeadLength - heightOfBackTriangle + shankDiameter - cdrxTriangleHeight;
            // The interface unit follows the item's unit system, which is passed as a delegate
            // with Metric as the default.
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var convertedMaxHeight = UnitConverter.Convert(maxHeight, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            var convertedMinHeight = UnitConverter.Convert(minHeight, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            // The last two constraints use the converted number as their label instead of a
            // resource text, so the bound is shown in the interface unit.
            yield return new Constraint(EComparer.LessThan, fullHeadLength, Resources.FullHeadLength, parameter);
            yield return new Constraint(EComparer.LessThan, maxHeight, convertedMaxHeight, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, maxCuttingDepthRadial, Resources.CuttingDepthRadialMaximum, parameter);
            yield return new Constraint(EComparer.GreaterThan, minHeight, convertedMinHeight, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            yield return GreaterZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            var widthOfFrontTriangle = ComputationDictionary.Invoke("WidthOfFrontTriangle");
            // For example, shank diameter 20, functional width 15 and front-triangle width 4 give
            // a maximum upper head width of 10 + 15 - 4 = 21.
            var maxWidth = shankDiameter / 2 + functionalWidth - widthOfFrontTriangle;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxWidth, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            yield return new Constraint(EComparer.LessThanOrEqualTo, maxWidth, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(OverallLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var shankLength = Parameters.Get<ShankLength>(0d);
            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            // The overall length is compared against the shank length plus the back triangle;
            // shank length 100 and back-triangle height 5 give 105.
            var height = heightOfBackTriangle + shankLength;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(height, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, height, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            var functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");
            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var cdrxTriangleHeight = ComputationDictionary.Invoke("CdrxTriangleHeight");
            // For example, functional width 15, front-triangle height 6, CdrxTriangleHeight 8,
            // diameter 20 and back-triangle height 5 give 15 + 6 - 8 + 10 - 5 = 18.
            var maxWidth = functionalWidth + heightOfFrontTriangle - cdrxTriangleHeight + shankDiameter / 2 - heightOfBackTriangle;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxWidth, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString();
            // The tip offset is how far the functional width reaches past the shank radius: width
            // 15 and diameter 20 give 5. The functional width itself then acts as a second upper
            // bound alongside maxWidth.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, functionalWidth - shankDiameter / 2, Resources.TipOffset, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, maxWidth, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // The head top angle is held to the 50° to 55° band, using literal degree labels with
            // no unit conversion.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 55, "55°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 50, "50°", parameter);
        }
    }
}
