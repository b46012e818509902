/*
 * Defines the mill cutter kind with keyword END MILL BALL. Its constructor declares seven geometry
 * parameters and gives each a default. The overrides derive the radius compensation from
 * FluteDiameter, build validation around a ball mill constraint provider, and copy items through
 * Absorb. TypeHasBeenReplaced is always true, which marks the kind as superseded.
 */
using System;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Cutters.Mill
{
    #region BallMill
    internal class BallMill : Mill, ICloneable<BallMill>
    {
        public override string Keyword { get { return "END MILL BALL"; } }
        public override string Name { get { return Resources.BallMill; } }
        /// <summary>
        /// Each parameter type is added to ValidParameters before its value is created, the same
        /// order LibraryItem's own constructor keeps for the item-wide parameters.
        /// </summary>
        public BallMill() : base()
        {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TaperLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<ShoulderDiameter>();
            // Defaults: flute, shaft and shoulder diameters of 4, body 60, flute 20, shoulder 40
            // and no taper.
            Parameters.Create<FluteDiameter>(4);
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(20);
            Parameters.Create<ShoulderLength>(40);
            Parameters.Create<TaperLength>(0);
            Parameters.Create<ShoulderDiameter>(4);
        }

        #region Overrides
        public override double GetRadiusCompensation()
        {
            // Half the flute diameter, so the default of 4 gives 2.
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        /// <summary>
        /// Each read builds a new provider around this item, and each validator read builds on
        /// another new one.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderBallMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public BallMill Clone()
        {
            // Starts from a default ball mill, then Absorb replaces its parameters with a clone of
            // this item's container and takes over this item's library.
            BallMill c = new BallMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other item type fails the is test, and so does null, so ArgumentException is
            // thrown before Absorb runs.
            if (!(other is BallMill))
                throw new ArgumentException("Argument must be BallMill");
            Absorb(other as BallMill);
        }
        /// <summary>Old files still hold this type; the upgrader turns it into an EndMill.</summary>
        public override bool TypeHasBeenReplaced
        {
            get
            {
                // The OR with true makes this true whatever the base property returns.
                return base.TypeHasBeenReplaced || true;
            }
        }
        #endregion
    }
    #endregion
}
