/*
 * Defines the spot drill type. It accepts the same parameters as the common drill plus a tip
 * diameter, and starts with a 90-degree tip angle. The tip angle and tip diameter are highlighted
 * along with the highlights inherited from Drill. Shape, widths and TotalLength come from Drill.
 * Copies are made by default construction followed by Absorb, and the spot-drill constraint
 * provider feeds the validator.
 */
using System;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems
{
    namespace Cutters
    {
        namespace Drill
        {
            public class SpotDrill : Drill, ICloneable<SpotDrill>
            {
                public override string Keyword => "SPOT DRILL";
                public override string ShapeCode => "SPOT";
                public override string Name => Resources.SpotDrill;

                public SpotDrill() : base()
                {
                    ValidParameters.Add<ShoulderLength>();
                    ValidParameters.Add<TaperLength>();
                    ValidParameters.Add<TipAngle>();
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShoulderDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    ValidParameters.Add<FluteLength>();
                    ValidParameters.Add<BodyLength>();
                    ValidParameters.Add<TipDiameter>();
                    // Highlights are added before the values are created, after the three
                    // highlights from the Drill constructor.
                    HighlightedParameters.Add<TipAngle>();
                    HighlightedParameters.Add<TipDiameter>();

                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShoulderDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    this.Parameters.Create<ShoulderLength>(25);
                    this.Parameters.Create<TipAngle>(90);
                    this.Parameters.Create<TaperLength>(0);
                    // The tip starts at 0.9 wide; the taper length starts at 0.
                    this.Parameters.Create<TipDiameter>(0.9);
                }


                /// <summary>
                /// Half the flute diameter; the default 10 gives 5.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// Each read constructs a new provider bound to this spot drill, so the validator
                /// below also gets a fresh one.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderSpotDrill(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Default-constructs a SpotDrill, then Absorb copies this instance's values over
                /// the defaults.
                /// </summary>
                public SpotDrill Clone()
                {
                    SpotDrill rval = new SpotDrill();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Non-SpotDrill items, and null, cause an ArgumentException before anything is
                /// absorbed.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is SpotDrill)) { throw new ArgumentException("Argument must be SpotDrill"); }
                    this.Absorb(other as SpotDrill);
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
