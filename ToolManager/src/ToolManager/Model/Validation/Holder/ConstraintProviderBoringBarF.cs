/*
 * Supplies the validation rules for one boring bar holder type. Each Visit override yields
 * constraints for one parameter type, and each constraint pairs a comparer, a bound, a display
 * label and the checked parameter. Every method starts with the base helpers, then adds bounds
 * taken from other stored parameters or from named ComputationDictionary entries. Because the
 * methods are iterators, those lookups run only when a caller enumerates past the first
 * constraints.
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
    internal class ConstraintProviderBoringBarF : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarF(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The head must be at least the back triangle height computed under this name, and
            // this bound's label is a resource text rather than a number.
            double back = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, back, ToolManager.Properties.Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            double shankDiameter = Parameters.Get<ShankDiameter>();
            // The minimum head width is the computed front triangle width plus the shank diameter,
            // e.g. 5 + 20 gives 25.
            double width = ComputationDictionary.Invoke("WidthOfHeadFrontTriangle") + shankDiameter;
            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // The bound stays in internal units, but its label is converted to the unit the editor
            // shows for this item's unit system.
            string value = width.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, width, value, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter, ToolManager.Properties.Resources.ShankDiameter, parameter);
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
        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // After the non-negative check, the angle is held between 80° and 90°, both ends
            // included.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 80, "80°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            double width = Parameters.Get<HeadWidth>();
            // The upper head width may not exceed the stored head width.
            yield return new Constraint(EComparer.LessThanOrEqualTo, width, ToolManager.Properties.Resources.HeadWidth, parameter);
            yield return GreaterEqualZero(parameter);
        }
    }
}
