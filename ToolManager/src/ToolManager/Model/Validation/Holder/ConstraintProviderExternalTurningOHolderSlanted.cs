/*
 * Adds head length, upper head width and functional width checks for the slanted O holder on top
 * of the shank rules inherited from the O holder base. The widths form a chain: upper head width
 * is bounded by functional width, which is in turn compared against shank width.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningOHolderSlanted : ConstraintProviderExternalTurningOHolder
    {
        public ConstraintProviderExternalTurningOHolderSlanted(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double functionalWidth = this.Parameters.Get<FunctionalWidth>();
            double headWidth = this.Parameters.Get<UpperHeadWidth>();
            double shankWidth = this.Parameters.Get<ShankWidth>();
            // The side part of the head is the functional width minus the upper head width; for
            // example 30 and 22 give 8, which is added to the upper triangle height to form one
            // lower bound for the head length.
            double headSideWidth = functionalWidth - headWidth;

            double heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            double heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + headSideWidth, Resources.HeightOfTopTriangles, parameter);
            // The front triangle height is a separate lower bound, so the head length must clear
            // both the front bound and the upper-plus-side bound.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
