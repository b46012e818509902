/*
 * Gives validation rules for another boring bar holder type, in which the head geometry is built
 * around an inscribed insert circle. The checks form a chain: functional width is at least half
 * the shank diameter, the insert diameter is at most the functional width, and the upper head
 * width lies between the insert diameter and the computed full width. Head length is bounded by
 * two computed triangle heights. All Visit methods are lazy iterators, so the stored values are
 * read when the caller enumerates them.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarS : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarS(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // Both triangle heights come from named computations. The back height is a bound by
            // itself, while the front height counts only once it is added to the insert diameter.
            double back = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            double front = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");
            double inscribedCircleDiameter = Parameters.Get<ExpectedInsertDiameter>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, back, ToolManager.Properties.Resources.HeightOfHeadTriangle, parameter);

            // This is the second lower bound, for example an insert of 10 plus a front height of 4
            // gives a minimum head length of 14. The label shows that number converted to the
            // editor's unit.
            double fullHeight = inscribedCircleDiameter + front;

            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            string value = fullHeight.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fullHeight, value, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ExpectedInsertDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            double functionalWidth = Parameters.Get<FunctionalWidth>();
            // The insert diameter may not exceed the functional width, which the FunctionalWidth
            // visit in turn keeps at or above the shank radius.
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, ToolManager.Properties.Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double inscribedCircleDiameter = Parameters.Get<ExpectedInsertDiameter>();
            // The upper head width lies between the insert diameter and the computed full width.
            // The upper bound carries the HeadWidth label even though its value comes from
            // FullWidth.
            double fullWidth = ComputationDictionary.Invoke("FullWidth");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, inscribedCircleDiameter, ToolManager.Properties.Resources.InscribedCircleDiameter, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, fullWidth, ToolManager.Properties.Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // Dividing by 2.0 keeps a fractional radius, e.g. a shank of 25 gives 12.5.
            double shankRadius = Parameters.Get<ShankDiameter>() / 2.0;
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankRadius, ToolManager.Properties.Resources.ShankRadius, parameter);
        }
    }
}
