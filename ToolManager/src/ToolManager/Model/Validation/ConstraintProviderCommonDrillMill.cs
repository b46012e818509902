/*
 * Builds the constraints that each length or diameter parameter of a rotary cutter is checked
 * against. Each method first yields a sign check. It then adds comparisons with sibling parameters
 * only when the item has them, so an item missing a parameter just gets fewer limits. Limits made
 * from two values (shoulder plus taper, body minus taper, body minus shoulder) are rounded to
 * three decimals. Their label is that number converted into the item's interface unit, which comes
 * from its unit system and defaults to metric. Single-parameter limits are labelled with the
 * resource name instead.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// Limits shared by the rotary cutters (mills and drills): the lengths along the body nest
    /// (flute ≤ shoulder, shoulder + taper ≤ body) and the shoulder is no wider than shaft and flute.
    /// Each is checked against the parameters the item has.
    /// </summary>
    public class ConstraintProviderCommonDrillMill : ConstraintProviderBase
    {
        public ConstraintProviderCommonDrillMill(Component component) : base(component)
        {
        }

        /// <summary>
        /// An absent taper counts as zero, so the body and shoulder checks below reduce to shoulder
        /// ≤ body.
        /// </summary>
        private double TaperLengthOrZero => Parameters.Has<TaperLength>() ? Parameters.Get<TaperLength>() : 0;

        protected IEnumerable<IConstraint> CommonMillBodyLength(BodyLength parameter)
        {
            yield return GreaterZero(parameter);

            if (Parameters.Has<FluteLength>())
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);

            if (Parameters.Has<ShoulderLength>())
            {
                // For example, shoulder 40 and taper 5 give 45, so the body must be at least 45.
                var shoulderAndTaper = (Parameters.Get<ShoulderLength>() + TaperLengthOrZero).Round(3);
                EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
                // The limit stays in the internal unit for the comparison; only the label string
                // is converted, so an imperial item shows its limit in its own edited unit.
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderAndTaper, shoulderAndTaper.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).Round(3).ToString(), parameter);
            }
        }

        protected IEnumerable<IConstraint> CommonMillFluteLength(FluteLength parameter)
        {
            yield return GreaterZero(parameter);

            // Flute is bounded by the shoulder when one exists, otherwise by the body. Only one
            // upper bound is yielded, since the shoulder is itself held within the body.
            if (Parameters.Has<ShoulderLength>())
                yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<ShoulderLength>(), Resources.ShoulderLength, parameter);
            else if (Parameters.Has<BodyLength>())
                yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<BodyLength>(), Resources.BodyLength, parameter);
        }

        protected IEnumerable<IConstraint> CommonMillShoulderLength(ShoulderLength parameter)
        {
            yield return GreaterZero(parameter);

            if (Parameters.Has<FluteLength>())
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);

            if (Parameters.Has<BodyLength>())
            {
                // For example, body 60 and taper 5 give 55, so the shoulder may be at most 55.
                var bodyWithoutTaper = (Parameters.Get<BodyLength>() - TaperLengthOrZero).Round(3);
                EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
                yield return new Constraint(EComparer.LessThanOrEqualTo, bodyWithoutTaper, bodyWithoutTaper.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).Round(3).ToString(), parameter);
            }
        }

        protected IEnumerable<IConstraint> CommonMillShoulderDiameter(ShoulderDiameter parameter)
        {
            // Unlike the lengths in this class, the shoulder diameter also gets the huge-value
            // upper bound.
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            if (Parameters.Has<ShaftDiameter>())
                yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<ShaftDiameter>(), Resources.ShaftDiameter, parameter);
            if (Parameters.Has<FluteDiameter>())
                yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteDiameter>(), Resources.FluteDiameter, parameter);
        }

        protected IEnumerable<IConstraint> CommonMillTaperLength(TaperLength parameter)
        {
            // A taper may be zero, which matches the zero used when it is absent.
            yield return GreaterEqualZero(parameter);

            // The room left for the taper needs both lengths; for example, body 60 minus shoulder
            // 40 allows a taper of at most 20.
            if (Parameters.Has<BodyLength>() && Parameters.Has<ShoulderLength>())
            {
                var room = (Parameters.Get<BodyLength>() - Parameters.Get<ShoulderLength>()).Round(3);
                EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
                yield return new Constraint(EComparer.LessThanOrEqualTo, room, room.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).Round(3).ToString(), parameter);
            }
        }

        /// <summary>Cuts the value to the given decimals towards zero (a lower limit never grows).</summary>
        protected static double RoundTowardsZero(double value, int digits)
        {
            double factor = Math.Pow(10, digits);
            // For example, 1.23456 with 3 digits gives 1234.56, truncated to 1234, so 1.234;
            // likewise −1.23456 gives −1.234.
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>Rounds the value to the given decimals away from zero (an upper limit never shrinks).</summary>
        protected static double RoundAwayZero(double value, int digits)
        {
            double factor = Math.Pow(10, digits);
            double scaled = value * factor;
            // Floor for negatives moves away from zero as well. For example, 1.2341 gives 1234.1,
            // then 1235, so 1.235, and −1.2341 gives −1.235.
            return (scaled < 0 ? Math.Floor(scaled) : Math.Ceiling(scaled)) / factor;
        }
    }
}
