/*
 * Extends the grooving insert checks for a double-ended insert. After the inherited gauge-length
 * limits, the gauge length must exceed twice the maximum cutting depth, read with 0.0 passed as
 * the fallback argument.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.GroovingInsert
{
    public class ConstraintProviderDoubleEndedGroovingInsert : ConstraintProviderGroovingInsert
    {
        public ConstraintProviderDoubleEndedGroovingInsert(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(InsertGaugeLength parameter)
        {
            foreach (var constraint in base.Visit(parameter))
                yield return constraint;
            double cuttingDepthMaximumInsert = Parameters.Get<CuttingDepthMaximumInsert>(0.0);
            // Strict and doubled, so a maximum cutting depth of 3 requires a gauge length greater
            // than 6.
            yield return new Constraint(EComparer.GreaterThan, 2 * cuttingDepthMaximumInsert,
                Resources.TwoTimesCuttingDepthMaximumInsert, parameter);
        }
    }
}
