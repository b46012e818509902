/*
 * Adapts the ConstraintProviderBoringBarL rules to the standard head form. HeadLength and
 * HeadTopAngle extend whatever the base yields, while FunctionalWidth and UpperHeadWidth replace
 * it with their own sets. The functional width floor depends on head length through a fixed 5°
 * slope, so a change to head length moves that limit the next time the constraints are enumerated.
 */
using System.Collections.Generic;
using System;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarLStandard : ConstraintProviderBoringBarL
    {
        public ConstraintProviderBoringBarLStandard(Component component) : base(component)
        {}

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            foreach (var constraint in base.Visit(parameter))
            {
                yield return constraint;
            }
            yield return GreaterZero(parameter);
            // The top-angle triangle height is added to the back triangle height, so head length
            // must cover both together, e.g. 6 + 2 = 8.
            var headTopAngleTriangle = ComputationDictionary.Invoke("HeightOfHeadTopAngleTriangle");
            var headBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle") + headTopAngleTriangle;

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, headBackTriangle,
                Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            var shankDiameter = Parameters.Get<ShankDiameter>();
            var headLength = Parameters.Get<HeadLength>();
            // 5° is converted to radians before Math.Tan. Since tan 5° ≈ 0.0875, a head length of
            // 40 gives about 3.5, and with a shank of 20 the floor is about 23.5. That floor is
            // shown in interface units.
            var backTriangle = Math.Tan(5 * Math.PI / 180) * headLength;

            var minHeight = shankDiameter + backTriangle;
            var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            var converted = UnitConverter.Convert(minHeight, parameter.Measurement.GetInternalUnit(),
                unit).ToString();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minHeight, converted, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            foreach (var constraint in base.Visit(parameter))
            {
                yield return constraint;
            }
            // Standard heads allow a wider top angle than the angled variant: 35° to 85°.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 85, "85°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            // Upper head width is checked only for being above zero and for not exceeding the
            // functional width.
            yield return GreaterZero(parameter);
            var headWidthFunctional = Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidthFunctional,
                Resources.FunctionalWidth, parameter);
        }
    }
}
