/*
 * Square-shank medium parting rules: insert width must be positive, bounded and at most two thirds
 * of the shank width, while the shank length rules come from the medium parting provider.
 */
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Validation;

namespace ToolManager.Model.Validation.Holder.PartingHolders
{
    public class ConstraintProviderSquareShankMediumPartingHolder : ConstraintProviderMediumPartingHolder
    {
        public ConstraintProviderSquareShankMediumPartingHolder(Component component)
            : base(component)
        { }

        //Die Maximale Einstechbreite ist ~2/3 der Schaftbreite
        //The maximum parting width is ~2/3 of the  width of the shanks
        public override IEnumerable<IConstraint> Visit(ExpectedInsertWidth parameter)
        {
            var shankWidth = Parameters.Get<ShankWidth>();      

            yield return GreaterZero(parameter);
            // 2.0/3.0 keeps the division in floating point; a shank width of 12 allows an insert
            // width of at most 8.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 2.0/3.0 * shankWidth, Resources.UpperHeadWidth, parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
