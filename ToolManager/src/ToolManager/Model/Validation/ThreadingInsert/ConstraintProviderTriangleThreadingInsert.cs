/*
 * Yields validation constraints for a triangular threading insert, linking thread pitch, tooth
 * count, profile distances, fixing-hole diameter and the theoretical cutting-edge length. Bounds
 * come from stored values read through Parameters.Get with 0.0 passed as the default, and from
 * ThreadXLength and ThreadYLength in the ComputationDictionary. Where a bound is a computed number
 * rather than a named parameter, its label is that number converted from the parameter's internal
 * unit to an interface unit. That unit comes from an ItemEditorContext, which reads the item's
 * unit system with Metric passed as the default.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.ThreadingInsert
{
    public class ConstraintProviderTriangleThreadingInsert : ConstraintProviderBase
    {
        public ConstraintProviderTriangleThreadingInsert(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(TheoreticalCuttingEdgeLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(InscribedCircleDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ProfileDistanceEx parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            double threadPitch = this.Parameters.Get<ThreadPitch>(0.0);
            double toolDimension = this.ComputationDictionary.Invoke("ThreadXLength");
            // The unit context is used only to format the labels; the values compared stay in
            // internal units.
            EUnit eunit = new ItemEditorContext(() => this.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // The upper bound is ThreadXLength minus half a pitch: a ThreadXLength of 5 and a
            // pitch of 1.5 give 4.25, and half the pitch, 0.75, is the lower bound.
            double limit = toolDimension - threadPitch / 2.0;
            double halfPitch = threadPitch / 2.0;
            yield return new Constraint(EComparer.LessThanOrEqualTo, limit, UnitConverter.Convert(limit, UnitHelper.GetInternalUnit(parameter.Measurement), eunit).ToString(), parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, halfPitch, UnitConverter.Convert(halfPitch, UnitHelper.GetInternalUnit(parameter.Measurement), eunit).ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(ProfileDistanceEy parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            double tcel = this.Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            double inscribedCircleDiameter = this.Parameters.Get<InscribedCircleDiameter>(0.0);
            // The limit is half the difference between the cutting-edge length and the
            // inscribed-circle diameter, so 16 and 9.525 give 3.2375.
            double limit = (tcel - inscribedCircleDiameter) / 2.0;
            EUnit eunit = new ItemEditorContext(() => this.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // Only the label text is rounded to three decimals; the compared limit keeps full
            // precision.
            yield return new Constraint(EComparer.LessThanOrEqualTo, limit, UnitConverter.Convert(limit, UnitHelper.GetInternalUnit(parameter.Measurement), eunit).Round(3).ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(NumberOfThreadTeeth parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
            double threadPitch = this.Parameters.Get<ThreadPitch>(0.0);
            double profileDist = this.Parameters.Get<ProfileDistanceEx>(0.0);
            // Rounds the profile distance divided by the pitch half up: an Ex of 7 and a pitch of
            // 2 give floor(3.5 + 0.5) = 4 teeth. A pitch of zero or less gives 0 instead of
            // dividing.
            double maxTeeth = threadPitch > 0.0 ? System.Math.Floor(profileDist / threadPitch + 0.5) : 0.0;
            yield return new Constraint(EComparer.LessThanOrEqualTo, maxTeeth, maxTeeth.ToString(), parameter);
        }

        public override IEnumerable<IConstraint> Visit(ThreadPitch parameter)
        {
            double tcel = this.Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            double profileDistEy = this.Parameters.Get<ProfileDistanceEy>(0.0);
            // A cutting-edge length of 16 and an Ey of 2 give (8 - 2) * 0.68 = 4.08. When the
            // limit is zero or negative, this bound is left out and only half the cutting-edge
            // length limits the pitch.
            double limit = (tcel / 2.0 - profileDistEy) * 0.68;
            if (limit > 0.0)
            {
                EUnit eunit = new ItemEditorContext(() => this.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
                yield return new Constraint(EComparer.LessThanOrEqualTo, limit, UnitConverter.Convert(limit, UnitHelper.GetInternalUnit(parameter.Measurement), eunit).ToString(), parameter);
            }
            yield return new Constraint(EComparer.LessThanOrEqualTo, tcel / 2.0, Resources.HalfOfTheoreticalCuttingEdgeLength, parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            double inscribedCircleDiameter = this.Parameters.Get<InscribedCircleDiameter>(0.0);
            double threadLength = this.Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            double threadYLength = this.ComputationDictionary.Invoke("ThreadYLength");
            // The expression equals the cutting-edge length minus twice ThreadYLength, so 16 and 3
            // give 10.
            double limit = 2.0 * (threadLength / 2.0 - threadYLength);
            EUnit eunit = new ItemEditorContext(() => this.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // The computed limit is used only when it is positive and no larger than the
            // inscribed-circle diameter; otherwise that diameter is the bound, so a limit of 10
            // against 9.525 falls back to 9.525.
            if (limit > 0.0 && limit <= inscribedCircleDiameter)
                yield return new Constraint(EComparer.LessThanOrEqualTo, limit, UnitConverter.Convert(limit, UnitHelper.GetInternalUnit(parameter.Measurement), eunit).ToString(), parameter);
            else
                yield return new Constraint(EComparer.LessThanOrEqualTo, inscribedCircleDiameter, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
