/*
 * Models the round insert, which has only a fixing hole and an inscribed circle and no corner
 * radius or edge length. Radius compensation is half the circle, and the tip offset comes from the
 * base class at the origin. Clone and AbsorbAsBase copy state only between inserts of this exact
 * type.
 */
using ToolManager.Extensions;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using ToolManager.Model.Enums.ParameterEnums;
using System;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertR : TurningInsert, ICloneable<TurningInsertR>
    {

        public static double NoseAngle = 82.5;
        public override string Keyword => "INSERT R";

        public override bool IsSupported => base.IsSupported;
        public override string Name => Resources.TurningInsertR;
        public override string ShapeCode => "R";

        public TurningInsertR() : base()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();

            HighlightedParameters.Add<InscribedCircleDiameter>();

            // Default values
            Parameters.Create<InscribedCircleDiameter>(6);
            Parameters.Create<FixingHoleDiameter>(2.9);
        }
        /// <summary>
        /// The whole edge is the nose, so compensation is the circle's radius: the default 6 gives
        /// 3.
        /// </summary>
        public override double GetRadiusCompensation()
        {
            return Parameters.Get<InscribedCircleDiameter>(0.0) / 2;
        }

        /// <summary>
        /// Each access builds a new provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertR(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

      

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails the type test and throws ArgumentException.
            if (!(other is TurningInsertR))
                throw new ArgumentException($"Argument must be {nameof(TurningInsertR)}");

            Absorb(other as TurningInsertR);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertR Clone()
        {
            var copy = new TurningInsertR();
            // Absorb replaces the constructor defaults with this insert's state.
            copy.Absorb(this);

            return copy;
        }
    }
}
