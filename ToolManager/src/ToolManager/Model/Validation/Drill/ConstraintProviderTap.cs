/*
 * Supplies validation constraints for tap components. Besides the range checks and the shared
 * drill/mill rules, it ties flute diameter to thread pitch through a thread height of
 * (pitch/2)/tan 30°. It also keeps pitch within flute length and bounds the tip angle between 100°
 * and 180°, plus a geometric minimum taken from diameter and flute length.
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

	internal class ConstraintProviderTap : ConstraintProviderCommonDrillMill
	{
		public ConstraintProviderTap(Component component)
		: base(component)
		{
		}

		/// <summary>
		/// The lower bound grows with pitch, so changing ThreadPitch can invalidate an existing
		/// flute diameter.
		/// </summary>
		public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			//greater or equal to threadHeight * 2
			double threadPitch = Parameters.Get<ThreadPitch>();
			// Thread height comes to about 0.866·pitch. For pitch 1, the flute diameter must be at
			// least 2·0.866 ≈ 1.73.
			double threadHeightHalf = threadPitch / 2;
			double threadHeight = threadHeightHalf / Math.Tan(DoubleExtension.ToRad(30));
			//negative
			yield return ConstraintProviderBase.GreaterZero(parameter);
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, threadHeight * 2, $"{2} * {Resources.ThreadHeight}", parameter);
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

		/// <summary>
		/// Pitch must be positive, at most 30, and no longer than flute length; both upper limits
		/// are inclusive.
		/// </summary>
		public override IEnumerable<IConstraint> Visit(ThreadPitch parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			double propFluteLength = Parameters.Get<FluteLength>();
			//greater than zero
			yield return ConstraintProviderBase.GreaterZero(parameter);
			//should be less than 30
			yield return new Constraint(EComparer.LessThanOrEqualTo, 30, "30", parameter);
			//should be less than flute length
			yield return new Constraint(EComparer.LessThanOrEqualTo, propFluteLength, Resources.FluteLength, parameter);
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
			double propTipAngle = Parameters.Get<TipAngle>();
			// Tip length is the cone height (D/2)/tan(angle/2). With diameter 10 and 120° it is
			// 5/tan 60° ≈ 2.89.
			double TipLengthVal = (propFluteDiam / 2) / Math.Tan(DoubleExtension.ToRad(propTipAngle / 2));
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, TipLengthVal, Resources.TipLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(FluteLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			// Flute length gets the same tip-length floor after the shared flute-length rules.
			foreach (var cxi in CommonMillFluteLength(parameter)) { yield return cxi; }

			//greater than tip length
			double propFluteDiam = Parameters.Get<FluteDiameter>();
			double propTipAngle = Parameters.Get<TipAngle>();
			double TipLengthVal = (propFluteDiam / 2) / Math.Tan(DoubleExtension.ToRad(propTipAngle / 2));
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, TipLengthVal, Resources.TipLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(TipAngle parameter)
		{
			//greater that 100 degree is less restrictive but will look better
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, 100, "100°", parameter);
			// Unlike the other Visit overloads here, this one yields no huge-value check, and both
			// 100° and 180° are inclusive.
			yield return new Constraint(EComparer.LessThanOrEqualTo, 180.0, "180°", parameter);

			double propFluteDiam = Parameters.Get<FluteDiameter>();
			// The height is flute length. Diameter 6 and flute length 30 give 2·atan(0.1) ≈ 11.4°,
			// so in such cases the 100° floor is the one that binds.
			double propShoulderLength = Parameters.Get<FluteLength>();
			//how tip diam will look like if tip angle is less or equal to this value
			double tipAngle = DoubleExtension.ToDeg(Math.Atan(propFluteDiam / (propShoulderLength * 2)) * 2);

			// Only the message is converted into the unit the item's unit system shows; the
			// compared minimum stays unrounded in the internal unit.
			EUnit euDef = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
			  .GetInterfaceUnit(parameter.Measurement);
			string strMinVal = StaticUnitConverter.Convert(tipAngle, StaticUnitHelper.GetInternalUnit(parameter.Measurement), euDef).ToString();
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipAngle, strMinVal, parameter);
		}

		public override IEnumerable<IConstraint> Visit(TaperLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillTaperLength(parameter)) { yield return cxi; }
			//cant be active if nonspecified parameters are equal
			double shaftDiam = Parameters.Get<ShaftDiameter>();
			// Both diameters are captured as copies when enumeration reaches here, so the
			// condition, true only while they differ, ignores later edits.
			double fluteDiam = Parameters.Get<FluteDiameter>();
			string message = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
			Func<bool> condition = () => shaftDiam != fluteDiam;
			var ncxi = new NonActiveConstraint(condition, message);
			yield return ncxi;
		}
	}
}
