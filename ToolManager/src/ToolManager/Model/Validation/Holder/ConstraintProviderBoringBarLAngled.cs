/*
 * Refines the constraints of ConstraintProviderBoringBarL for the angled head form. The
 * HeadLength, UpperHeadWidth and HeadTopAngle overrides first pass through every constraint the
 * base yields, then append their own; the other overrides replace the base rules entirely. Several
 * limits are assembled from shank diameter, FunctionalWidth and triangle heights computed by name.
 * For those limits, the bound itself is converted from the parameter's internal unit to the
 * interface unit of the item's unit system, and the result is turned into the string passed as the
 * constraint's text. The constraint still compares against the unconverted value.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarLAngled : ConstraintProviderBoringBarL
    {
        public ConstraintProviderBoringBarLAngled(Component component) : base(component)
        {}

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            foreach (var constraint in base.Visit(parameter))
            {
                yield return constraint;
            }

            yield return GreaterZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>();
            var cuttingDepthRadialMaximum = Parameters.Get<CuttingDepthRadialMaximum>();

            // maxHeight is full head length minus back triangle plus shank diameter minus cdrx
            // triangle height, e.g. 50 − 5 + 20 − 3 = 62. Head length must stay below both 50 and
            // 62 and be at least the maximum radial cutting depth.
            var fullHeadLength = ComputationDictionary.Invoke("FullHeadLength");
            var backTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var cdrxTriangle = ComputationDictionary.Invoke("CdrxTriangleHeight");
            var maxHeight = fullHeadLength - backTriangle + shankDiameter - cdrxTriangle;
            // The ItemEditorContext is given a delegate that reads the unit system, with
            // EUnitSystem.Metric passed to that lookup. Its interface unit for this measurement is
            // the target of the conversion that follows.
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxHeight, parameter.Measurement.GetInternalUnit(),
                unit).ToString();

            yield return new Constraint(EComparer.LessThan, fullHeadLength,
                Resources.FullHeadLength, parameter);

            yield return new Constraint(EComparer.LessThan, maxHeight, converted, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingDepthRadialMaximum,
                Resources.CuttingDepthRadialMaximum, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            foreach (var constraint in base.Visit(parameter))
            {
                yield return constraint;
            }
            yield return GreaterZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>();
            // Despite its name, headWidthFull here holds the FunctionalWidth parameter, not the
            // FullWidth computation. The bound is half the shank plus that width minus the front
            // triangle width, e.g. 20 / 2 + 15 − 4 = 21.
            var headWidthFull = Parameters.Get<FunctionalWidth>();
            var headWidthFront = ComputationDictionary.Invoke("WidthOfFrontTriangle");

            var maxValue = shankDiameter / 2  + headWidthFull - headWidthFront;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxValue, parameter.Measurement.GetInternalUnit(),
                unit).ToString();
            
            yield return new Constraint(EComparer.LessThanOrEqualTo, maxValue, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Uses GreaterEqualZero rather than GreaterZero. The functional width must then reach
            // at least the shank radius, e.g. 10 for a shank of 20.
            yield return GreaterEqualZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter / 2,
                Resources.ShankRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(OverallLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var shankLength = Parameters.Get<ShankLength>();

            // Overall length gets a floor rather than a ceiling: back triangle height plus shank
            // length, e.g. 5 + 120 = 125.
            var backTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var minHeight = backTriangle + shankLength;

            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(minHeight, parameter.Measurement.GetInternalUnit(),
                unit).ToString();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minHeight, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>();
            // As in UpperHeadWidth, headWidthFull holds FunctionalWidth, while headWidthFront
            // below holds the front triangle height.
            var headWidthFull = Parameters.Get<FunctionalWidth>();

            var headWidthFront = ComputationDictionary.Invoke("HeightOfFrontTriangle");
            var backTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            var cdrxTriangle = ComputationDictionary.Invoke("CdrxTriangleHeight");

            // The upper limit is functional width + front triangle height − cdrx triangle height +
            // shank radius − back triangle height, e.g. 15 + 4 − 3 + 10 − 5 = 21.
            var maxWidth = headWidthFull + headWidthFront - cdrxTriangle + shankDiameter / 2 - backTriangle;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(maxWidth, parameter.Measurement.GetInternalUnit(),
                unit).ToString();

            // Three bounds follow. The depth must be at least the tip offset, functional width
            // minus shank radius (15 − 10 = 5), at most the functional width, and at most
            // maxWidth.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                headWidthFull - shankDiameter / 2,
                Resources.TipOffset, parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidthFull,
                Resources.FunctionalWidth, parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, maxWidth, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            foreach (var constraint in base.Visit(parameter))
            {
                yield return constraint;
            }
            // After the base constraints, the top angle is narrowed to the range 30° to 35°.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 35, "35°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 30, "30°", parameter);
        }
    }
}
