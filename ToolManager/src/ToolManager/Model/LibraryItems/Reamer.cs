/*
 * Defines the reamer tool type: flute and shaft diameters, flute and body lengths, and a chamfer
 * at the cutting end. Its bottom width is the flute diameter reduced by the chamfer on both sides,
 * not the pointed 0 from Drill. Cloning, absorbing and validation follow the pattern of the other
 * drill types.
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
            class Reamer : Drill, ICloneable<Reamer>
            {
                public override string Keyword => "REAMER";
                public override string Name => Resources.Reamer;

                public Reamer() : base()
                {
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    ValidParameters.Add<ChamferDistance>();
                    this.ValidParameters.Add<FluteLength>();
                    this.ValidParameters.Add<BodyLength>();

                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    // With a chamfer of 1 and a flute of 10, GetBottomWidth starts at 8.
                    this.Parameters.Create<ChamferDistance>(1);
                }


                /// <summary>
                /// Half the flute diameter, 5 by default.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// A new reamer constraint provider is built on every read.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderReamer(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Creates a default Reamer and absorbs this one's state into it.
                /// </summary>
                public Reamer Clone()
                {
                    Reamer rval = new Reamer();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Only a Reamer passes the check; null or any other item raises ArgumentException.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is Reamer)) { throw new ArgumentException("Argument must be Reamer"); }
                    this.Absorb(other as Reamer);
                }
                /// <summary>
                /// The chamfer is taken off each side: with a flute of 10 and a chamfer of 1, the
                /// result is 10 − 2 = 8.
                /// </summary>
                public override double GetBottomWidth()
                {
                    double comp = this.Parameters.Get<ChamferDistance>() * 2;
                    return this.Parameters.Get<FluteDiameter>() - comp;
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
