/*
 * Supplies constraints for an external threading holder. HeadLength, ShankWidth and ShankLength
 * each get only the LessThanHugeValue and GreaterZero range checks. FunctionalWidth also gets a
 * GreaterThanOrEqualTo constraint against the current ShankWidth value, labelled with the
 * ShankWidth resource text.
 */
using System.Collections.Generic;

using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderExternalThreadingHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalThreadingHolder( LibraryItems.Component component ) : base( component ) { }

        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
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

        public override IEnumerable<IConstraint> Visit( FunctionalWidth parameter )
        {
            // ShankWidth is read before the first yield, so it is fetched on the first MoveNext
            // even if enumeration stops after the range checks.
            double shankWidth = Parameters.Get<ShankWidth>( 0d );

            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth,
                parameter );
        }
    }
}
