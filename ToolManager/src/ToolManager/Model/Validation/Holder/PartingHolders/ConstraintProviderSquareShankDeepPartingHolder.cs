/*
 * Square-shank deep parting rules add checks on overall length, on shank length against overall
 * length, and on insert width against the width left beside the shank. The overall width and
 * shared parting rules are inherited.
 */
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Validation;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder.PartingHolders
{
    public class ConstraintProviderSquareShankDeepPartingHolder : ConstraintProviderDeepPartingHolder
    {
        public ConstraintProviderSquareShankDeepPartingHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(OverallLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            var overallLength = Parameters.Get<OverallLength>();

            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
            // Shank length may equal, but not exceed, the overall length.
            yield return new Constraint(EComparer.LessThanOrEqualTo, overallLength, Resources.OverallLength, parameter);
        }

        //Die Einstechbreite muss kleiner als breitest möglicheEinstechbreite sein
        //The parting width needs to be lower than the widest possible parting width.
        public override IEnumerable<IConstraint> Visit(ExpectedInsertWidth parameter)
        {
            var overallWidth = Parameters.Get<OverallWidth>();
            var shankWidth = Parameters.Get<ShankWidth>();

            // Hand width is the part of the overall width left beside the shank; 32 and 20 leave
            // 12. If the two are equal, hand width is 0 and no positive insert width can satisfy
            // both checks.
            var handWidth = overallWidth - shankWidth;

            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, handWidth, Resources.HandWidth, parameter);
        }
    }
}
