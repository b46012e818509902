/*
 * Provides constraints for the slanted P holder on head length, upper head width and functional
 * width, each replacing the P holder base's Visit for that type. The head length needs two
 * computed lower bounds. The widths are chained to the functional width and the shank width.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningPHolderSlanted : ConstraintProviderExternalTurningPHolder
    {
        public ConstraintProviderExternalTurningPHolderSlanted(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            double heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            double heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");

            // The upper and back triangle heights are summed into one bound; for example, 12 and 7
            // require a head length of at least 19. The front triangle height is checked on its
            // own on the next line.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + heightOfHeadBackTriangle, Resources.HeightOfTopTriangles, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            // The upper head width is capped by the functional width, which the next override
            // compares against the shank width.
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
