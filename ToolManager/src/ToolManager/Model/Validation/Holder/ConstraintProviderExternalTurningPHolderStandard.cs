/*
 * Provides the standard P holder constraints for head length, head width, functional width and
 * head top angle, replacing the P holder base's versions for those types. The shape matches the
 * standard N holder, but the top angle range is 50 to 55 degrees instead of 55 to 60.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningPHolderStandard : ConstraintProviderExternalTurningPHolder
    {
        public ConstraintProviderExternalTurningPHolderStandard(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            double headCuttingHeight = ComputationDictionary.Invoke("HeadCuttingHeight");
            double heightToTopFromCuttingSide = ComputationDictionary.Invoke("HeightToTopFromCuttingSide");

            yield return GreaterZero(parameter);

            // Both computed values are lower bounds on the head length, each with its own label,
            // and both are evaluated before the first yield.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, headCuttingHeight, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightToTopFromCuttingSide, Resources.HeightToTopFromCuttingSide, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);

            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);

            double headWidth = this.Parameters.Get<HeadWidth>();

            // LessThan makes a functional width equal to the head width fail.
            yield return new Constraint(EComparer.LessThan, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return GreaterEqualZero(parameter);

            // Together these two fixed bounds admit angles from 50 through 55 inclusive.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 55, "55°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 50, "50°", parameter);
        }

    }
}
