using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Validation;

namespace ToolManager.Model.Validation.Holder.PartingHolders
{
    public class ConstraintProviderMediumPartingHolder : ConstraintProviderPartingHolder
    {
        public ConstraintProviderMediumPartingHolder(Component component)
            : base(component)
        { }

        //Der Schaft muss ein Minimum länge von 1/3 Schaftbreite seiner Schaftbreite haben
        //The shank needs to have a minimum length of 1/3 of its shank with
        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            var shankWidth =Parameters.Get<ShankWidth>();

            // Shank width 24 requires a shank length of at least 8. Zero passes GreaterEqualZero
            // but fails this rule for any positive shank width.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth / 3.0, Resources.HeightOfHeadTriangle, parameter);
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
