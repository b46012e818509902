/*
 * Supplies constraints for an external turning B holder. Every parameter gets LessThanHugeValue,
 * and all but HeadTopAngle also get GreaterZero. HeadLength adds two GreaterThanOrEqualTo bounds
 * from ComputationDictionary values. FunctionalWidth adds a strict LessThan against HeadWidth, and
 * HeadTopAngle adds a fixed window with literal bounds.
 */
using System.Collections.Generic;

using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    internal class ConstraintProviderExternalTurningBHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningBHolder( LibraryItems.Component component ) : base( component ) { }

        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );

            // Both values are precomputed head geometry in ComputationDictionary. Each yields its
            // own constraint, so either one can be reported on its own.
            double headCuttingHeight = ComputationDictionary["HeadCuttingHeight"];
            double heightToTopFromCuttingSide = ComputationDictionary["HeightToTopFromCuttingSide"];

            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, headCuttingHeight,
                Resources.HeightOfHeadTriangle, parameter );
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, heightToTopFromCuttingSide,
                Resources.HeightToTopFromCuttingSide, parameter );
        }

        public override IEnumerable<IConstraint> Visit( HeadWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( FunctionalWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );

            double headWidth = Parameters.Get<HeadWidth>( 0d );
            // Strict LessThan, so a FunctionalWidth equal to HeadWidth is treated differently here
            // than the LessThanOrEqualTo used by the A, C and D R-variant holders.
            yield return new Constraint( Enums.EComparer.LessThan, headWidth, Resources.HeadWidth, parameter );
        }

        public override IEnumerable<IConstraint> Visit( ShankWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( ShankLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        /// <summary>
        /// GreaterEqualZero is used here, and the literal 60 to 100 window that follows narrows the
        /// range further. The labels are plain text with no unit conversion.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadTopAngle parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, 100, "100 degrees", parameter );
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, 60, "60 degrees", parameter );
        }
    }
}
