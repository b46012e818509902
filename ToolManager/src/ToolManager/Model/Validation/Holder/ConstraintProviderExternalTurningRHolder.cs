/*
 * Builds the constraints for the R holder, covering head length, all widths, shank length and head
 * top angle. Most overrides pair a positivity check with a bound taken from another parameter
 * through Parameters. Head length also draws on three computed triangle heights. Its back-triangle
 * constraint is labelled with the bound itself, converted into the unit the editor displays,
 * instead of with a resource string.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Helpers;
    using ToolManager.Model.Enums;
    using ToolManager.Model.Enums.ParameterEnums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningRHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningRHolder(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            double heightOfHeadTopTriangle = ComputationDictionary.Invoke("HeightOfHeadTopTriangle");
            // The back and top triangle heights are summed into a single lower bound; for example,
            // 8 and 5 give 13.
            double combinedHeightOfBackTriangles = heightOfHeadBackTriangle + heightOfHeadTopTriangle;
            double heightOfHeadFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");

            // The interface unit depends on the item's unit system, read through the lambda with
            // EUnitSystem.Metric passed to Get. It is resolved once here, before any constraint is
            // yielded.
            EUnit currentUnit = new ItemEditorContext(() => this.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);

            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            // The bound is kept in the internal unit for the comparison; only the label is
            // converted from the measurement's internal unit to the interface unit, so the number
            // appears in the user's units.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, combinedHeightOfBackTriangles, UnitConverter.Convert(combinedHeightOfBackTriangles, UnitHelper.GetInternalUnit(parameter.Measurement), currentUnit).ToString(), parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            double headWidth = this.Parameters.Get<HeadWidth>();
            yield return GreaterZero(parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return GreaterZero(parameter);
            // Here the head width is compared against the shank width with GreaterThanOrEqualTo.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            // Only the fixed range of 90 to 100 degrees inclusive is checked; no sign or cap check
            // is added for this angle.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 100, "100°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            // The upper head width is bounded by the functional width, which is bounded by the
            // head width, which is compared with the shank width.
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();
            yield return GreaterZero(parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }
    }
}
