/*
 * Validates thread mill parameters, where pitch, number of thread teeth, shoulder length, body
 * length and taper length constrain each other. Each relation is checked from both sides: pitch
 * against shoulder length per tooth, and teeth against the floored quotient of shoulder length and
 * pitch. Shoulder length is checked against teeth times pitch and against body length minus taper
 * length, so editing any one value can flag the others. Flute diameter is bounded below by a
 * thread height derived from the pitch. Taper length ends with a NonActiveConstraint built from
 * the shaft and flute diameters.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderThreadMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderThreadMill(Component component) : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);

            // Half the pitch divided by tan 30° gives the thread height; 30° goes through ToRad
            // before Math.Tan, which works in radians. With a pitch of 1.5, 0.75 / 0.577 ≈ 1.30,
            // so the flute diameter must be at least about 2.60.
            var pitch = Parameters.Get<ThreadPitch>() / 2;
            var threadHeight = pitch / Math.Tan(30.0.ToRad());

            yield return GreaterZero(parameter);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2 * threadHeight,
                $"2 * {Resources.ThreadHeight}", parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            foreach (var constraint in CommonMillShoulderDiameter(parameter))
            {
                yield return constraint;
            }
            
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ThreadPitch parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // A fixed upper limit of 30 applies to the pitch. The pitch also may not exceed
            // shoulder length per tooth, e.g. 12 / 8 = 1.5.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 30, "30", parameter);

            var shoulderLength = Parameters.Get<ShoulderLength>();
            var teeth = Parameters.Get<NumberOfThreadTeeth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, shoulderLength / teeth,
                $"{Resources.ShoulderLength} / {Resources.NumberOfThreadTeeth}",
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(NumberOfThreadTeeth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var shoulderLength = Parameters.Get<ShoulderLength>();
            var threadPitch = Parameters.Get<ThreadPitch>();

            // Flooring keeps the limit a whole count: a shoulder of 13 with a pitch of 1.5 gives
            // 8.67, so at most 8 teeth are allowed.
            yield return new Constraint(EComparer.LessThanOrEqualTo, Math.Floor(shoulderLength / threadPitch),
                $"{Resources.ShoulderLength} / {Resources.Pitch}",
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shoulderLength = Parameters.Get<ShoulderLength>();
            var taperLength = Parameters.Get<TaperLength>();

            // The body must hold the shoulder and the taper together, e.g. 50 + 10 requires at
            // least 60. ShoulderLength checks the same relation from the other side.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderLength + taperLength,
                $"{Resources.ShoulderLength} + {Resources.TaperLength}",
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);

            var threadPitch = Parameters.Get<ThreadPitch>();
            var threadTeethCount = Parameters.Get<NumberOfThreadTeeth>();

            // Shoulder length must fit every tooth, e.g. 8 × 1.5 = 12. It must also leave room for
            // the taper inside the body, so a body of 60 with a taper of 10 allows at most 50. The
            // first constraint carries the flute length label.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, threadTeethCount * threadPitch,
                Resources.FluteLength, parameter);

            var bodyLength = Parameters.Get<BodyLength>();
            var taperLength = Parameters.Get<TaperLength>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, bodyLength - taperLength,
                $"{Resources.BodyLength} - {Resources.TaperLength}",
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            foreach (var constraint in CommonMillFluteLength(parameter))
            {
                yield return constraint;
            }
            
            var threadPitch = Parameters.Get<ThreadPitch>();
            var numberOfThreadTeeth = Parameters.Get<NumberOfThreadTeeth>();

            // Besides the common flute length checks, the flute must cover the full threaded span
            // of pitch times teeth.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, threadPitch * numberOfThreadTeeth,
                $"{Resources.ThreadPitch} times {Resources.NumberOfTeeth}",
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillTaperLength(parameter))
            {
                yield return constraint;
            }
            var shaftDiam = Parameters.Get<ShaftDiameter>();
            var fluteDiam = Parameters.Get<FluteDiameter>();

            var constraintExpectedValueMessage = string.Format(Resources.XAndYAreEqual,
                Resources.ShaftDiameter,
                Resources.FluteDiameter);

            // The condition is true when the shaft and flute diameter values read above differ.
            // The message formats the XAndYAreEqual text with the shaft and flute diameter labels.
            System.Func<bool> condition = () => !(shaftDiam == fluteDiam);
            yield return new NonActiveConstraint(condition, constraintExpectedValueMessage);
        }
    }
}
