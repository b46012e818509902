/*
 * Defines the mill cutter kind with keyword SLOT MILL. On top of the seven body parameters it adds
 * a bottom and a top corner, each with a type, a radius and a chamfer distance, and CornerRadius
 * is highlighted. Radius compensation is half of FluteDiameter and the bottom width is all of it.
 * Validation uses a slot mill constraint provider, and copies go through Absorb.
 */
using System;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Cutters.Mill
{
    #region SlotMill
    internal class SlotMill : Mill, ICloneable<SlotMill>
    {
        public override string Keyword { get { return "SLOT MILL"; } }
        public override string Name { get { return Resources.SlotMill; } }
        public SlotMill() : base()
        {
            // Thirteen types are made valid here, and each of them gets a value below.
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TaperLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<ShoulderDiameter>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<ChamferDistance>();
            ValidParameters.Add<CornerType>();
            ValidParameters.Add<TopCornerRadius>();
            ValidParameters.Add<TopChamferDistance>();
            ValidParameters.Add<TopCornerType>();
            // Puts CornerRadius among the parameters shown first for this kind.
            HighlightedParameters.Add<CornerRadius>();
            // The body defaults form a wide, short cutter: flute diameter 20 over a flute length
            // of 5, with shaft 10, shoulder diameter 8, shoulder 20 and body 60.
            Parameters.Create<FluteDiameter>(20);
            Parameters.Create<ShaftDiameter>(10);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(5);
            Parameters.Create<ShoulderLength>(20);
            Parameters.Create<TaperLength>(0);
            Parameters.Create<ShoulderDiameter>(8);
            // Both corners default to Round, yet a radius and a chamfer distance of 0.5 are
            // created for each, so either value is already present if a corner type is changed.
            Parameters.Create<CornerType>(ECornerType.Round);
            Parameters.Create<CornerRadius>(0.5);
            Parameters.Create<ChamferDistance>(0.5);
            Parameters.Create<TopCornerType>(ECornerType.Round);
            Parameters.Create<TopCornerRadius>(0.5);
            Parameters.Create<TopChamferDistance>(0.5);
        }

        #region Overrides
        public override double GetRadiusCompensation()
        {
            // Half the flute diameter: the default 20 gives 10.
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        /// <summary>
        /// A fresh provider on every read; the validator property wraps another fresh one.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderSlotMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public SlotMill Clone()
        {
            // Builds a default slot mill, then Absorb swaps in a clone of this item's parameter
            // container and this item's library.
            SlotMill c = new SlotMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other)
        {
            // Anything that is not a SlotMill, null included, throws ArgumentException.
            if (!(other is SlotMill))
                throw new ArgumentException("Argument must be SlotMill");
            Absorb(other as SlotMill);
        }
        public override double GetBottomWidth()
        {
            // The full flute diameter, 20 by default.
            return Parameters.Get<FluteDiameter>(0.0);
        }

        #endregion
    }
    #endregion
}
