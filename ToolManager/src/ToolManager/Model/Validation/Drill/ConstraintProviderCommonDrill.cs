/*
 * Yields validation constraints for a general drill. It reuses the base class CommonMill helpers
 * for shoulder diameter and for body, shoulder, flute and taper lengths, and adds limits derived
 * from the conical tip. The tip relations combine TipAngle with FluteDiameter and FluteLength: the
 * flutes must be long enough to hold the tip, and the tip angle must be wide enough for its cone
 * to fit within the flute length. As iterators, the overloads read other values only when
 * enumerated.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

// ReSharper disable PossibleInvalidOperationException

namespace ToolManager.Model.Validation.Drill
{
    internal class ConstraintProviderCommonDrill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderCommonDrill(Component component)
            : base(component)
        {
        }


        /// <summary>
        /// Caps the flute diameter at 2 × tan(TipAngle / 2) × FluteLength, the widest diameter a
        /// cone of this angle reaches within the flute length. TipAngle 90 and FluteLength 10 give
        /// 2 × 1 × 10 = 20. When the product is not finite, the limit is left out.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            double tipAngle = Parameters.Get<TipAngle>();
            double fluteLength = Parameters.Get<FluteLength>();
            double tipLength = Math.Tan(tipAngle.ToRad() / 2.0) * fluteLength;

            if (tipLength.IsFinite())
                yield return new Constraint(EComparer.LessThanOrEqualTo, tipLength * 2.0, Resources.TipDiameter,
                    parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            foreach (IConstraint constraint in CommonMillShoulderDiameter(parameter))
                yield return constraint;
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);

            foreach (IConstraint constraint in CommonMillBodyLength(parameter))
                yield return constraint;
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillShoulderLength(parameter))
                yield return constraint;

            double fluteDiameter = Parameters.Get<FluteDiameter>();
            double tipAngle = Parameters.Get<TipAngle>();
            // The minimum length is the axial length of the tip cone. FluteDiameter 10 and
            // TipAngle 90 give 5 / tan(45°) = 5; the FluteLength overload uses the same formula.
            double tipLength = fluteDiameter / 2.0 / Math.Tan(tipAngle.ToRad() / 2.0);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipLength, Resources.TipLength,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillFluteLength(parameter))
                yield return constraint;

            double fluteDiameter = Parameters.Get<FluteDiameter>();
            double tipAngle = Parameters.Get<TipAngle>();
            double tipLength = fluteDiameter / 2.0 / Math.Tan(tipAngle.ToRad() / 2.0);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipLength, Resources.TipLength,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(TipAngle parameter)
        {
            // Unlike the center drill provider, both ends of 60 to 180 are accepted here.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 60.0, "60°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 180.0, "180°", parameter);

            // check that the height of the tip based on the flute lenght and diameter is not larger than the fluted length, because the tip angle that would form such a shape not exist
            double d = Parameters.Get<FluteDiameter>();
            double h = Parameters.Get<FluteLength>();

            // chamferTipAngle is the tip angle whose cone is exactly as long as the flutes.
            // FluteDiameter 10 and FluteLength 5 give 2 × atan(10 / 10) = 90°, and any smaller
            // angle would need a longer tip.
            double chamferTipAngleTemp = Math.Atan(d / (h * 2.0)) * 2.0;
            double chamferTipAngle = chamferTipAngleTemp.ToDeg();
            // The label shows the limit converted from the parameter's internal unit to the
            // interface unit of the item's unit system, with Metric passed as the fallback. The
            // value compared stays unconverted.
            EUnit unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
                .GetInterfaceUnit(parameter.Measurement);
            
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, chamferTipAngle,
                UnitConverter
                    .Convert(chamferTipAngle, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString(),
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillTaperLength(parameter))
                yield return constraint;
        }
    }
}
