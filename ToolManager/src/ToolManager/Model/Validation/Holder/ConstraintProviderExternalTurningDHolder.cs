/*
 * Supplies constraints for external turning D holders. The base class gives HeadLength, HeadWidth,
 * FunctionalWidth, ShankWidth and ShankLength the LessThanHugeValue and GreaterZero checks. The R
 * subclass extends the HeadLength and FunctionalWidth sequences through base.Visit, adding bounds
 * against CuttingDepthMaximum and HeadWidth. It also adds FunctionalWidthSecondary and
 * CuttingDepthMaximum checks tied to FunctionalWidth, HeadLength and the computed CircleRadius.
 */
using System.Collections.Generic;

using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    /// <summary>
    /// Not abstract, so this class supplies the range-check-only behaviour directly and also serves
    /// as the parent of the R variant.
    /// </summary>
    internal class ConstraintProviderExternalTurningDHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningDHolder( LibraryItems.Component component ) : base( component ) { }

        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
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
    }

    internal class ConstraintProviderExternalTurningDHolderR : ConstraintProviderExternalTurningDHolder
    {
        public ConstraintProviderExternalTurningDHolderR( LibraryItems.Component component ) : base( component ) { }

        /// <summary>
        /// The base range checks come first, then a GreaterThanOrEqualTo constraint against
        /// CuttingDepthMaximum is appended. CuttingDepthMaximum is read only after the base checks
        /// have been enumerated.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            foreach ( var c in base.Visit( parameter ) )
                yield return c;

            double cuttingDepthMax = Parameters.Get<CuttingDepthMaximum>( 0d );

            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, cuttingDepthMax,
                Resources.CuttingDepthMaximum, parameter );
        }

        /// <summary>
        /// Appends a LessThanOrEqualTo constraint against HeadWidth after the base range checks.
        /// For example, with HeadWidth 25 the comparison value is 25.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( FunctionalWidth parameter )
        {
            foreach ( var c in base.Visit( parameter ) )
                yield return c;

            double headWidth = Parameters.Get<HeadWidth>( 0d );

            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter );
        }

        /// <summary>
        /// Has no base counterpart. It yields GreaterEqualZero first, so a secondary width of zero
        /// passes the range check, then adds a strict LessThan against FunctionalWidth.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( FunctionalWidthSecondary parameter )
        {
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);

            double functionalWidth = Parameters.Get<FunctionalWidth>( 0d );

            yield return new Constraint( Enums.EComparer.LessThan, functionalWidth, Resources.FunctionalWidth,
                parameter );
        }

        /// <summary>
        /// HeadLength and CircleRadius are read before the first yield, on the first MoveNext. The
        /// range checks follow, then the HeadLength and CircleRadius bounds.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( CuttingDepthMaximum parameter )
        {
            double headLength = Parameters.Get<HeadLength>( 0d );
            double circleRadius = ComputationDictionary["CircleRadius"];

            yield return GreaterZero( parameter );
            yield return LessThanHugeValue(parameter);
            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, headLength, Resources.HeadLength,
                parameter );
            yield return new Constraint( Enums.EComparer.GreaterThan, circleRadius, Resources.CircleRadius,
                parameter );
        }
    }
}
