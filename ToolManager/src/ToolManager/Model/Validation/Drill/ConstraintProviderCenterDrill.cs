/*
 * Yields the validation constraints for each geometric parameter of a center drill, one visitor
 * overload per parameter type, with limits derived from the other parameters of the same component
 * through Parameters.Get. Every overload is an iterator, so the other values are read only when a
 * caller enumerates the sequence, and the limits reflect the component at that moment. Most
 * overloads first yield the shared upper-bound and sign checks, then limits that depend on the
 * center drill type. Several limits mirror each other, such as FluteLength at most BodyLength and
 * BodyLength at least FluteLength.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;

namespace ToolManager.Model.Validation.Drill
{
    internal class ConstraintProviderCenterDrill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderCenterDrill(Component component)
            : base(component)
        {
        }


        /// <summary>
        /// Bounds the flute diameter by the next larger diameter of the profile. For a plain drill
        /// this is the shaft diameter, and equality is allowed. For a bell drill it is the bell
        /// diameter, and the flute must be strictly smaller.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shaftDiameter = Parameters.Get<ShaftDiameter>();
            double bellDiameter = Parameters.Get<BellDiameter>();
            object centerDrillTypeObject = Parameters.Get<CenterDrillType>();

            // The type is read as an object and pattern-checked before the cast. A missing or
            // non-enum value therefore skips the type-specific limit and yields only the shared
            // checks instead of throwing.
            if (centerDrillTypeObject is ECenterDrillType)
            {
                switch ((ECenterDrillType) centerDrillTypeObject)
                {
                    case ECenterDrillType.Plain:
                        yield return new Constraint(EComparer.LessThanOrEqualTo, shaftDiameter, Resources.ShaftDiameter,
                            parameter);
                        break;
                    case ECenterDrillType.Bell:
                        yield return new Constraint(EComparer.LessThan, bellDiameter, Resources.BellDiameter, parameter);
                        break;
                }
            }
        }

        /// <summary>
        /// Requires the shaft to be wider than the flute (plain) or the bell (bell). It also caps
        /// the shaft diameter at the diameter the profile reaches at the end of the flute length.
        /// All angles are converted to radians first, and tipAngleSplitHalf is the complement of
        /// TaperAngle.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            // these constraints are needed rather it would work with auto correction, but auto correction can be disabled.
            // since the result is used in formulas, this has to be done here.
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double bellDiameter = Parameters.Get<BellDiameter>();
            double tipAngleSplitHalf = (90.0 - Parameters.Get<TaperAngle>()).ToRad();
            double fluteLength = Parameters.Get<FluteLength>();
            double halfTipAngle = Parameters.Get<TipAngle>().ToRad() / 2.0;
            double bellRadius = bellDiameter / 2.0;
            double bellTaperAngle = Parameters.Get<BellTaperAngle>().ToRad();
            double radius = Parameters.Get<FluteDiameter>() / 2.0;

            // Cotangent helper, used to turn the half tip angle into the axial length of the
            // angled tip per unit of radius.
            Func<double, double> cot = v => 1 / Math.Tan(v);
            double cylindricalShaft;
            double bellShaft;
            object centerDrillTypeObject = Parameters.Get<CenterDrillType>();

            if (centerDrillTypeObject is ECenterDrillType)
            {
                switch ((ECenterDrillType) centerDrillTypeObject)
                {
                    case ECenterDrillType.Plain:
                        yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                            Parameters.Get<FluteDiameter>(),
                            Resources.FluteDiameter, parameter);

                        // Worked example for a plain drill with FluteDiameter 2, FluteLength 5,
                        // TipAngle 120 and TaperAngle 60. The tip uses 1 × cot(60°) ≈ 0.577 of
                        // length, which leaves 4.423. Multiplied by tan(30°) ≈ 0.577 this gives
                        // 2.553 of radial growth. Adding the radius 1 and doubling gives about
                        // 7.107, so the shaft may be at most 7.107. The value rounded to three
                        // places becomes the label.
                        cylindricalShaft = 2 * (Math.Tan(tipAngleSplitHalf) * (fluteLength - radius * cot(halfTipAngle)) +
                                                radius);
                        yield return new Constraint(EComparer.LessThanOrEqualTo, cylindricalShaft,
                            cylindricalShaft.Round(3).ToString(), parameter);
                        break;
                    case ECenterDrillType.Bell:
                        yield return new Constraint(EComparer.GreaterThan,
                            Parameters.Get<BellDiameter>(), Resources.BellDiameter, parameter);

                        // bellShaft is the axial length of the angled tip plus the taper from
                        // flute radius up to bell radius. The flute length left after that grows
                        // at BellTaperAngle from the bell radius, and the doubled result is the
                        // upper limit.
                        bellShaft = radius / Math.Tan(halfTipAngle) + (bellRadius - radius) / Math.Tan(tipAngleSplitHalf);
                        cylindricalShaft = 2 * (Math.Tan(bellTaperAngle) * (fluteLength - bellShaft) + bellRadius);
                        yield return new Constraint(EComparer.LessThanOrEqualTo, cylindricalShaft,
                            cylindricalShaft.Round(3).ToString(), parameter);
                        break;
                }
            }
        }

        /// <summary>
        /// Body length must be positive and at least the flute length, the mirror of the BodyLength
        /// limit in the FluteLength overload.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);

            double fluteLength = Parameters.Get<FluteLength>();

            yield return GreaterZero(parameter);

            // this constraint is needed rather it would work with auto correction, but auto correction can be disabled.
            // since the result is used in formulas, this has to be done here.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteLength, Resources.FluteLength, parameter);
        }

        /// <summary>
        /// Requires the flute length to fit inside the body length. It must also be at least the
        /// summed axial lengths of the tip, the taper and, for bell drills, the bell section.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double bodyLength = Parameters.Get<BodyLength>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, bodyLength, Resources.BodyLength, parameter);

            object centerDrillTypeObject = Parameters.Get<CenterDrillType>();

            if (centerDrillTypeObject is ECenterDrillType)
            {
                ECenterDrillType centerDrillType = (ECenterDrillType) centerDrillTypeObject;
                switch (centerDrillType)
                {
                    case ECenterDrillType.Plain:
                        double shaftDiameter = Parameters.Get<ShaftDiameter>();
                        double fluteDiameter = Parameters.Get<FluteDiameter>();
                        double tipAngleTaper = 90.0 - Parameters.Get<TaperAngle>();
                        // Axial height of the taper from flute to shaft diameter. For example,
                        // ShaftDiameter 6, FluteDiameter 2 and TaperAngle 60 give a radial step of
                        // 2, divided by tan(30°) ≈ 0.577, which is about 3.464.
                        double taperHeight = (shaftDiameter - fluteDiameter) / 2.0 /
                                             Math.Tan(tipAngleTaper.ToRad());
                        double tipLength = Parameters.Get<TipLength>();
                        // tipRadius is one thousandth of the flute length and is subtracted from
                        // the lower bound. With TipLength 1 and FluteLength 5, the bound becomes 1
                        // + 3.464 − 0.005 = 4.459.
                        double tipRadius = Parameters.Get<FluteLength>() / 1000.0;

                        yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipLength + taperHeight - tipRadius,
                            Resources.TipLength + " + " + Resources.TaperLength,
                            parameter);
                        break;
                    case ECenterDrillType.Bell:
                        double shaftDiameter1 = Parameters.Get<ShaftDiameter>();
                        double fluteDiameter1 = Parameters.Get<FluteDiameter>();
                        double bellDiameter = Parameters.Get<BellDiameter>();
                        double taperAngle = 90.0 - Parameters.Get<TaperAngle>();
                        double bellTaperAngle = Parameters.Get<BellTaperAngle>();
                        // In the bell branch the taper runs from the flute to the bell diameter.
                        // The bell section then runs from the bell to the shaft diameter at
                        // BellTaperAngle, and all three axial lengths are summed with nothing
                        // subtracted.
                        double taperLength = (bellDiameter - fluteDiameter1) / 2.0 /
                                             Math.Tan(taperAngle.ToRad());
                        double bellLength = (shaftDiameter1 - bellDiameter) / 2.0 /
                                            Math.Tan(bellTaperAngle.ToRad());
                        double tipLength1 = Parameters.Get<TipLength>();

                        yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipLength1 + taperLength + bellLength,
                            Resources.TipLength + " + " + Resources.TaperLength + " + " + Resources.BellLength,
                            parameter);
                        break;
                }
            }
        }

        /// <summary>
        /// The minimum tip length is the axial length of the angled tip, flute radius divided by
        /// tan(TipAngle / 2). FluteDiameter 2 and TipAngle 120 give 1 / tan(60°) ≈ 0.577.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(TipLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double tipAngle = Parameters.Get<TipAngle>();
            double tipLength = Parameters.Get<FluteDiameter>() / 2.0 / Math.Tan(tipAngle.ToRad() / 2.0);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipLength, Resources.AngledTipLength,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // Strictly below 90 because the other overloads take tan(90 − TaperAngle). At 90 that
            // tangent is zero, and the divisions in the FluteLength overload would no longer give
            // a finite length.
            yield return new Constraint(EComparer.LessThan, 90.0, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(TipAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Allows 60 up to, but not including, 180. This keeps half the tip angle below 90°,
            // where its tangent, used as a divisor in this class, grows without bound.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 60.0, "60", parameter);
            yield return new Constraint(EComparer.LessThan, 180.0, "180", parameter);
        }

        /// <summary>
        /// Zero is allowed because a plain drill has no bell. For bell drills, the bell diameter
        /// must lie strictly between the flute and the shaft diameter.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(BellDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            CenterDrillType centerDrillType = Parameters.GetParameter<CenterDrillType>();
            string centerDrillTypeIsPlain = string.Format(Resources.XIsY, Resources.CenterDrillType,
                Resources.Plain);

            // Pairs the condition "type is Bell" with the message formatted from XIsY for a plain
            // type. The lambda reads Value each time it is invoked rather than once.
            yield return new NonActiveConstraint(
                () => centerDrillType.Value == ECenterDrillType.Bell, centerDrillTypeIsPlain);

            switch (centerDrillType.Value)
            {
                case ECenterDrillType.Plain:
                    break;

                case ECenterDrillType.Bell:
                    yield return new Constraint(EComparer.GreaterThan,
                        Parameters.Get<FluteDiameter>(),
                        Resources.FluteDiameter, parameter);
                    yield return new Constraint(EComparer.LessThan,
                        Parameters.Get<ShaftDiameter>(),
                        Resources.ShaftDiameter, parameter);
                    break;
            }
        }

        /// <summary>
        /// Only the huge-value bound and the Bell-only condition apply; the existing comment below
        /// gives the reason no further limit is set.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(BellTaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            CenterDrillType centerDrillType = Parameters.GetParameter<CenterDrillType>();
            string centerDrillTypeIsPlain = string.Format(Resources.XIsY, Resources.CenterDrillType,
                Resources.Plain);

            yield return new NonActiveConstraint(
                () => centerDrillType.Value == ECenterDrillType.Bell, centerDrillTypeIsPlain);
            // no restrictions here. It's way too late to tell if BellDiameter/ShaftDiameter 
            // or what ever else is so bad that it's not possible to have a sensible result for BellTaperAngle here.
            // besides this constraint was introduced for FluteLength, which has to be restricted too using this limit.
        }
    }
}
