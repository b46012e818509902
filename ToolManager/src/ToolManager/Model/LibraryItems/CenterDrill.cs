/*
 * Defines the center drill tool type: its keyword and shape code, the parameters it accepts and
 * their starting values, and its radius compensation. Its constructor runs after the Drill
 * constructor, so the TotalLength parameter and the highlights added there already exist when
 * these parameters are added. Cloning builds a fresh instance with these defaults and then absorbs
 * the source's state over it. Validation pairs a center-drill constraint provider with the generic
 * parameter validator.
 */
using System;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Enums;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems
{
    namespace Cutters
    {
        namespace Drill
        {
            class CenterDrill : Drill, ICloneable<CenterDrill>
            {
                public override string Keyword => "CENTER DRILL";
                public override string ShapeCode => "CENTER";

                public override string Name => Resources.CenterDrill;

                public CenterDrill() : base()
                {
                    ValidParameters.Add<TipAngle>();
                    ValidParameters.Add<TipLength>();
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    ValidParameters.Add<CenterDrillType>();
                    ValidParameters.Add<BellDiameter>();
                    ValidParameters.Add<BellTaperAngle>();
                    ValidParameters.Add<FluteLength>();
                    ValidParameters.Add<BodyLength>();
                    ValidParameters.Add<TaperAngle>();
                    ValidParameters.Add<CenterDrillType>();

                    // Starting values for a newly created center drill; in Clone they only last
                    // until Absorb copies the source's values over them.
                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    this.Parameters.Create<CenterDrillType>(ParameterEnums.ECenterDrillType.Plain);

                    this.Parameters.Create<BellDiameter>(12);
                    this.Parameters.Create<ShaftDiameter>(16);
                    this.Parameters.Create<TaperAngle>(60);
                    this.Parameters.Create<BellTaperAngle>(60);
                    this.Parameters.Create<TipAngle>(118);
                    this.Parameters.Create<TipLength>(10);

                    // Adds the tip angle to the BodyLength, FluteLength and FluteDiameter
                    // highlights that the Drill constructor already added.
                    HighlightedParameters.Add<TipAngle>();
                }


                /// <summary>
                /// Half the flute diameter, so the default of 10 gives 5.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// Each read builds a new provider bound to this instance; ParameterValidator reads
                /// this property, so each validator it returns also gets its own provider.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderCenterDrill(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Starts from a default-constructed center drill and lets Absorb copy this
                /// instance's state onto it, so the copy has the same type as the source.
                /// </summary>
                public CenterDrill Clone()
                {
                    CenterDrill rval = new CenterDrill();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Anything that is not a CenterDrill, null included, fails the type test and
                /// raises ArgumentException before any state is copied.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is CenterDrill)) { throw new ArgumentException("Argument must be CenterDrill"); }
                    this.Absorb(other as CenterDrill);
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
