/*
 * Supplies validation constraints for a chamfer mill's parameters, with one lazily evaluated Visit
 * override per parameter type that reads the other current values from Parameters. Flute diameter,
 * tip diameter, flute length and taper angle are tied by D = d + 2·L·tan(a). Each of those four
 * Visit methods rearranges that relation to bound its own parameter from the other three. Shoulder
 * length and shaft diameter get bounds taken from the same geometry, and bounds that depend on
 * chamfer type branch between single- and double-angled tools. Computed limits are compared in the
 * internal unit but labelled in the editor's interface unit.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using static System.Math;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderChamferMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderChamferMill(Component component) : base(component) { }

        /// <summary>
        /// Because this is an iterator, the reads from Parameters below run only when enumeration
        /// gets past the first two constraints.
        /// </summary>
        public override IEnumerable< IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var taperAngle = Parameters.Get<TaperAngle>();
            var tipDiameter = Parameters.Get<TipDiameter>();
            var fluteLength = Parameters.Get<FluteLength>();
            double angleRad = taperAngle.ToRad();
            // Largest flute diameter the tip, flute length and taper allow: tip 2, length 3 and
            // taper 45° give 2·3·tan(45°) + 2 = 8.
            var tipMax = 2d * fluteLength * Tan(angleRad) + tipDiameter;
    
            // Slack added to the upper bound so that a flute diameter equal to tipMax, apart from
            // floating-point error in the tangent, still passes.
            const double epsilon = 0.000001; 
    
            // The item's unit system, defaulting to Metric, picks the display unit for this
            // measurement; only the label is converted, and the compared value stays internal.
            EUnit measurementUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.LessThanOrEqualTo,
                                        tipMax + epsilon,
                                        UnitConverter.Convert(tipMax, 
                                                              UnitHelper.GetInternalUnit(parameter.Measurement),
                                                              measurementUnit)
                                                     .ToString(),
                                        parameter);

            // The flute diameter may not be below the tip diameter, even when the taper would
            // allow it.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                        tipDiameter,
                                        Resources.TipDiameter,
                                        parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var chamferType = Parameters.Get<ChamferType>();
            double fluteDiameter= Parameters.Get<FluteDiameter>();
            // Only double-angled tools limit the shaft to the flute diameter; single-angled ones
            // get just the size checks above.
            if (chamferType == EChamferType.DoubleAngled)
            {
                yield return new Constraint(EComparer.LessThanOrEqualTo,
                                            fluteDiameter,
                                            Resources.FluteDiameter,
                                            parameter);
            }
        }

        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            var fluteDiameter= Parameters.Get<FluteDiameter>();
            // The tip must be strictly narrower than the flute, so a flat cylinder with equal
            // diameters is rejected.
            yield return new Constraint(EComparer.LessThan,
                                        fluteDiameter,
                                        Resources.FluteDiameter,
                                        parameter);
            var taperAngle = Parameters.Get<TaperAngle>();
            var fluteLength = Parameters.Get<FluteLength>();
            double angleRad = taperAngle.ToRad();
            // Smallest tip consistent with the other values: flute 8, length 3 and taper 45° give
            // 8 − 2·3·1 = 2. The result goes negative when the taper or length is large.
            var tipMaxRaw = fluteDiameter - 2d * fluteLength * Tan(angleRad);
            // The bound is passed through RoundTowardsZero with 5 digits before it is compared and
            // shown in the label.
            double tipMax= RoundTowardsZero(tipMaxRaw, 5);

            EUnit measurementUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                        tipMax,
                                        UnitConverter.Convert(tipMax, 
                                                              UnitHelper.GetInternalUnit(parameter.Measurement),
                                                              measurementUnit)
                                                     .ToString(),
                                        parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillBodyLength(parameter)) {
                yield return constraint;
            }
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillShoulderLength(parameter)) {
                yield return constraint;
            }

            double fluteDiameter= Parameters.Get<FluteDiameter>();
            var taperAngle = Parameters.Get<TaperAngle>();
            double tipDiameter= Parameters.Get<TipDiameter>();
            double angleRad = taperAngle.ToRad();
            // Axial length of the cone from flute to tip: flute 8, tip 2 and taper 45° give (8 −
            // 2)/2/1 = 3, rounded to 5 decimals. The shoulder must be at least this long.
            double tipLength = Round((fluteDiameter- tipDiameter) / 2.0 / Tan(angleRad), 5);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                        tipLength,
                                        Resources.TipLength,
                                        parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter)) {
                yield return constraint;
            }
            double fluteDiameter= Parameters.Get<FluteDiameter>();
            var taperAngle = Parameters.Get<TaperAngle>();
            double tipDiameter= Parameters.Get<TipDiameter>();
            var chamferType = Parameters.Get<ChamferType>();
            double shaftDiameter= Parameters.Get<ShaftDiameter>();
            double angleRad = taperAngle.ToRad();
            // Flute length implied by the cone alone, using the same relation as the shoulder
            // check but without rounding.
            double calculatedFluteLength= (fluteDiameter- tipDiameter) / 2.0 / Tan(angleRad);
    
            // Subtracted from the lower bound so that a flute length equal to the computed one,
            // apart from float error, is not rejected.
            const double epsilon = 0.000001;

            if (chamferType == EChamferType.SingleAngled) {
        
                yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                            calculatedFluteLength - epsilon,
                                            Resources.TipLength,
                                            parameter);
            }
            else{
              // Double-angled tools add a second cone from the flute diameter down to the shaft.
              // Flute 8, shaft 6 and taper 45° add 1, so with tip 2 the minimum becomes 3 + 1 = 4.
              // A shaft wider than the flute makes this term negative.
              double additionalLength = (fluteDiameter- shaftDiameter) / 2.0 / Tan(angleRad);

              yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                            calculatedFluteLength + additionalLength - epsilon,
                                            Resources.TipLength,
                                            parameter);
            }

        }

        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var chamferType = Parameters.Get<ChamferType>();
  

            // Single-angled tools allow a taper up to 90° inclusive; double-angled ones are capped
            // at 85°.
            if (chamferType == EChamferType.SingleAngled) {
                yield return new Constraint(EComparer.LessThanOrEqualTo,
                                            90.0,
                                            "90°",
                                            parameter);
            }
            else {
                yield return new Constraint(EComparer.LessThanOrEqualTo,
                                            85.0,
                                            "85°",
                                            parameter);
            }
            double fluteDiameter= Parameters.Get<FluteDiameter>();
            double tipDiameter= Parameters.Get<TipDiameter>();
            double fluteLength = Parameters.Get<FluteLength>();
            // Taper implied by the other three values: flute 8, tip 2 and length 3 give atan(3/3)
            // = 45°. It is rounded to 5 decimals, used as the lower bound, and its degree value is
            // used as the label text.
            double chamferAngle = Round(Atan((fluteDiameter- tipDiameter) / 2.0 / fluteLength).ToDeg(), 5);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                        chamferAngle,
                                        chamferAngle.ToString(),
                                        parameter);
        }
    }
}
