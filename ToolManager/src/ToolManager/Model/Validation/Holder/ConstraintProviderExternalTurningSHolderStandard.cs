/*
 * Provides the standard S holder constraints for head length and secondary functional width; the
 * functional width and shank rules come from the S holder base.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningSHolderStandard : ConstraintProviderExternalTurningSHolder
    {
        public ConstraintProviderExternalTurningSHolderStandard(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            // The two computed triangle heights each form a lower bound on the head length with
            // the same label, so the head must be at least as long as the larger of the two.
            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");
            double heightOfHeadFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");

            yield return GreaterZero(parameter);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadBackTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidthSecondary parameter)
        {
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);

            // GreaterZero makes a zero secondary width fail here, whereas the R variant's
            // GreaterEqualZero admits it.
            yield return GreaterZero(parameter);
        }
    }
}
