/*
 * Builds the validation constraints for a turning holder's head, shank and functional dimensions,
 * with one Visit override per parameter type. Each override is an iterator, so the fixed checks
 * (positive, below the huge-value cap) are yielded first. The cross-parameter bounds are read from
 * Parameters or ComputationDictionary only when enumeration reaches them.
 */
namespace ToolManager.Model.Validation.Holder
{
    using System.Collections.Generic;
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;

    internal class ConstraintProviderExternalTurningNHolderS : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningNHolderS(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // Each of the two named triangle heights becomes its own lower bound on the head
            // length, so the head must be at least as long as the larger one, and both failures
            // carry the same label.
            double heightOfHeadFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");
            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadBackTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // This is read lazily at enumeration time, so the bound reflects the head width
            // current when the constraints are consumed, not when Visit was called.
            double headWidth = this.Parameters.Get<HeadWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
