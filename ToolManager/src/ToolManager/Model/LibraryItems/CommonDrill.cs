/*
 * Defines the common twist drill type with its keyword, shape code, accepted parameters and
 * starting values. Its shape, width queries and TotalLength handling come from Drill. Copies are
 * made by default-constructing a CommonDrill and absorbing the source. Validation uses the
 * common-drill constraint provider.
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
            public class CommonDrill : Drill, ICloneable<CommonDrill>
            {
                public override string Keyword => "DRILL";
                public override string ShapeCode => "COMMON";
                public override string Name => Resources.CommonDrill;

                /// <summary>
                /// Runs after the Drill constructor, which has already registered TotalLength and
                /// highlighted the body length, flute length and flute diameter.
                /// </summary>
                public CommonDrill() : base()
                {
                    ValidParameters.Add<ShoulderLength>();
                    ValidParameters.Add<TaperLength>();
                    ValidParameters.Add<TipAngle>();
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShoulderDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    ValidParameters.Add<FluteLength>();
                    ValidParameters.Add<BodyLength>();

                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShoulderDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    this.Parameters.Create<ShoulderLength>(25);
                    // The tip angle starts at 140 and the taper length at 0, and the tip angle is
                    // highlighted as well.
                    this.Parameters.Create<TipAngle>(140);
                    this.Parameters.Create<TaperLength>(0);
                    this.HighlightedParameters.Add<TipAngle>();
                }


                /// <summary>
                /// Half the flute diameter: a 10 flute gives a compensation of 5.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// A fresh provider is created on every read, and the validator below reads this
                /// property, so it builds its own provider too.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderCommonDrill(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Default-constructs a copy, then Absorb overwrites its defaults with this drill's
                /// state.
                /// </summary>
                public CommonDrill Clone()
                {
                    CommonDrill rval = new CommonDrill();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Only a CommonDrill is accepted; any other item or null raises ArgumentException.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is CommonDrill)) { throw new ArgumentException("Argument must be CommonDrill"); }
                    this.Absorb(other as CommonDrill);
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
