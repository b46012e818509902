/*
 * Extends the grooving insert checks for a single-ended insert. After the inherited gauge-length
 * limits, the gauge length must be at least the maximum cutting depth, read with 0.0 as the
 * fallback argument.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.GroovingInsert
{
    public class ConstraintProviderSingleEndedGroovingInsert : ConstraintProviderGroovingInsert
    {
        public ConstraintProviderSingleEndedGroovingInsert(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(InsertGaugeLength parameter)
        {
            foreach (var constraint in base.Visit(parameter))
                yield return constraint;
            double cuttingDepthMaximumInsert = Parameters.Get<CuttingDepthMaximumInsert>(0.0);
            // Unlike the double-ended provider, the depth counts once and equality passes, so a
            // depth of 3 allows a gauge length of 3.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingDepthMaximumInsert,
                Resources.CuttingDepthMaximumInsert, parameter);
        }
    }
}
