/*
 * Supplies the validation constraints for one insert kind, with one Visit override per parameter
 * type, each returning a lazy sequence of IConstraint. Every parameter first gets the base class's
 * huge-value ceiling and a floor at zero. The fixing hole diameter and the insert length also get
 * bounds built from other parameters and from the TriangleWidth and CornerWidth computations.
 * Because the methods are iterators, those values are read only when a caller enumerates past the
 * plain checks, not when Visit is called.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertB : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertB(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double insertWidth = Parameters.Get<InsertWidth>();
            double cornerWidth = ComputationDictionary.Invoke("CornerWidth");
            double triangleWidth = ComputationDictionary.Invoke("TriangleWidth");
            // The hole must fit in what is left of the length after one triangle width and two
            // corner widths: a length of 20, a TriangleWidth of 4 and a CornerWidth of 3 give 20 -
            // 4 - 6 = 10.
            double maxDiameter = Parameters.Get<InsertLength>() - triangleWidth - 2 * cornerWidth;

            // The numeric bound stays in internal units, and only its label is converted to the
            // unit the editor uses for this measurement.
            var unitSys = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(ParameterEnums.EUnitSystem.Metric))
                .GetInterfaceUnit(parameter.Measurement);
            string strMax = UnitConverter.Convert(maxDiameter, parameter.Measurement.GetInternalUnit(), unitSys).ToString();

            yield return new Constraint(EComparer.LessThan, maxDiameter, strMax, parameter);
            // This is a second, independent ceiling: the hole must also be narrower than the
            // insert width, and it is labelled by resource name rather than by number.
            yield return new Constraint(EComparer.LessThan, insertWidth, Resources.InsertWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(Thickness parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // Check if length > min allowed by width
            double triangleSide = ComputationDictionary.Invoke("TriangleWidth");
            // The length must be strictly greater than twice the TriangleWidth computation, so a
            // value of 4 gives a minimum of 8, and 8 itself fails.
            double minLength = 2 * triangleSide;

            var unitSys = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(ParameterEnums.EUnitSystem.Metric))
                .GetInterfaceUnit(parameter.Measurement);
            string strMin = UnitConverter.Convert(minLength, parameter.Measurement.GetInternalUnit(), unitSys).ToString();

            yield return new Constraint(EComparer.GreaterThan, minLength, strMin, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ClearanceAngleMajor parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
    }
}
