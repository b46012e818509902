/*
 * Gives the standard variant its own head, width and top-angle constraints. Each override replaces
 * the base class's Visit for that parameter type, since none of them calls base. The top angle is
 * held to a fixed degree range rather than tied to other parameters.
 */
namespace ToolManager.Model.Validation.Holder
{
    using System.Collections.Generic;
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;

    internal class ConstraintProviderExternalTurningNHolderStandard : ConstraintProviderExternalTurningNHolder
    {
        public ConstraintProviderExternalTurningNHolderStandard(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            // Both computed heights are evaluated before the first constraint is yielded, so they
            // run on the first MoveNext even if the consumer stops after the positivity check.
            double headCuttingHeight = ComputationDictionary.Invoke("HeadCuttingHeight");
            double heightToTopFromCuttingSide = ComputationDictionary.Invoke("HeightToTopFromCuttingSide");

            yield return GreaterZero(parameter);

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

            // LessThan makes a functional width equal to the head width fail, where the NHolderS
            // variant accepts equality.
            yield return new Constraint(EComparer.LessThan, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return GreaterEqualZero(parameter);

            // Together the two fixed bounds admit only angles from 55 to 60 inclusive; the string
            // literal serves as the label instead of a resource.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 60, "60°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 55, "55°", parameter);
        }
    }
}
