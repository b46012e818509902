/*
 * Supplies validation constraints for spot drill components. It follows the countersink rules, but
 * it computes tip length directly from diameter and angle and sets a 60° floor on tip angle. It
 * also rounds the two limits that link angle and diameter at the fifth decimal, and adds rules for
 * tip diameter and taper length. Every Visit yields lazily, so parameters are read only when
 * enumeration reaches them.
 */
using System;
using System.Collections.Generic;

namespace ToolManager.Model.Validation.Drill
{
	using StaticUnitConverter = global::ToolManager.Helpers.UnitConverter;
	using StaticUnitHelper = global::ToolManager.Helpers.UnitHelper;
	using global::ToolManager.Extensions;
	using global::ToolManager.Helpers;
	using global::ToolManager.Model.Enums;
	using global::ToolManager.Model.Enums.ParameterEnums;
	using global::ToolManager.Model.LibraryItems;
	using global::ToolManager.Model.Parameters;

	internal class ConstraintProviderSpotDrill : ConstraintProviderCommonDrillMill
	{
		public ConstraintProviderSpotDrill(Component component)
		: base(component)
		{
		}

		public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			//negative
			yield return ConstraintProviderBase.GreaterZero(parameter);
			//less than tip diameter
			double tipAng = Parameters.Get<TipAngle>();
			double propFluteLength = Parameters.Get<FluteLength>();
			// Same cone bound as the countersink, rounded up at the fifth decimal so that the
			// limit itself passes. For example, 90° and flute length 4.3 give 8.6.
			yield return new Constraint(EComparer.LessThanOrEqualTo, RoundAwayZero(Math.Tan(DoubleExtension.ToRad(tipAng / 2)) * propFluteLength * 2, 5), Resources.TipDiameter, parameter);
		}

		public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
		{
			foreach (var cxi in CommonMillShoulderDiameter(parameter)) { yield return cxi; }
		}

		public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
		}

		public override IEnumerable<IConstraint> Visit(BodyLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillBodyLength(parameter)) { yield return cxi; }
		}

		public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillShoulderLength(parameter)) { yield return cxi; }
			//greater than tip length
			double propFluteDiam = Parameters.Get<FluteDiameter>();
			double tipAng = Parameters.Get<TipAngle>();
			// Tip length is the cone height tan(90° − angle/2)·D/2, which equals
			// (D/2)/tan(angle/2). With 90° and diameter 10 it is 5, so shoulder length must be at
			// least 5.
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, Math.Tan(DoubleExtension.ToRad(90 - tipAng / 2)) * (propFluteDiam / 2), $"{Resources.TipLength} * 2", parameter);
		}

		public override IEnumerable<IConstraint> Visit(FluteLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			// Flute length gets the same tip-length floor after the shared flute-length rules.
			foreach (var cxi in CommonMillFluteLength(parameter)) { yield return cxi; }

			//greater than tip length
			double propFluteDiam = Parameters.Get<FluteDiameter>();
			double tipAng = Parameters.Get<TipAngle>();
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, Math.Tan(DoubleExtension.ToRad(90 - tipAng / 2)) * (propFluteDiam / 2), $"{Resources.TipLength} * 2", parameter);
		}

		public override IEnumerable<IConstraint> Visit(TipAngle parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			// Unlike the countersink, 60° itself is allowed as the lower end.
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, 60, "60°", parameter);
			yield return new Constraint(EComparer.LessThan, 180.0, "180°", parameter);

			double propFluteDiam = Parameters.Get<FluteDiameter>();
			// Here the height is flute length, so this is the exact inverse of the flute-diameter
			// bound: diameter 8.6 and flute length 4.3 give 2·atan(1) = 90°.
			double propShoulderLength = Parameters.Get<FluteLength>();
			//how tip diam will look like if tip angle is less or equal to this value
			double tipAngle = DoubleExtension.ToDeg(Math.Atan(propFluteDiam / (propShoulderLength * 2)) * 2);
			// The rounded value is both compared and shown, so the message and the check name the
			// same number.
			double tipAngleLimitedTo5 = RoundTowardsZero(tipAngle, 5);

			EUnit euDef = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
			  .GetInterfaceUnit(parameter.Measurement);
			string strMinVal = StaticUnitConverter.Convert(tipAngleLimitedTo5, StaticUnitHelper.GetInternalUnit(parameter.Measurement), euDef).ToString();
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipAngleLimitedTo5, strMinVal, parameter);
		}

		public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			// Zero is allowed, and the tip may not be wider than the flute.
			yield return ConstraintProviderBase.GreaterEqualZero(parameter);
			double propFluteDiam = Parameters.Get<FluteDiameter>();
			yield return new Constraint(EComparer.LessThanOrEqualTo, propFluteDiam, Resources.FluteDiameter, parameter);
		}

		public override IEnumerable<IConstraint> Visit(TaperLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillTaperLength(parameter)) { yield return cxi; }

			//cant be active if nonspecified parameters are equal
			double shaftDiam = Parameters.Get<ShaftDiameter>();
			// The two diameters are captured once when enumeration reaches here, and the condition
			// compares those copies, so later edits to the parameters do not change it.
			double fluteDiam = Parameters.Get<FluteDiameter>();
			string message = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
			Func<bool> condition = () => shaftDiam != fluteDiam;
			// The condition is true only while the two diameters differ; the message names both
			// diameters through the XAndYAreEqual format.
			var ncxi = new NonActiveConstraint(condition, message);
			yield return ncxi;
		}
	}
}
