/*
 * Defines the countersink tool type: its keyword, shape code, accepted parameters with their
 * starting values, and radius compensation. Unlike the counterbore it keeps the pointed bottom
 * from Drill, so GetBottomWidth stays 0 and the tip angle is one of its parameters. New copies
 * come from default construction followed by Absorb. The countersink constraint provider supplies
 * the limits used by the validator.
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
            class Countersink : Drill, ICloneable<Countersink>
            {
                public override string Keyword => "COUNTER SINK";
                public override string ShapeCode => "CSINK";
                public override string Name => Resources.CounterSink;

                public Countersink() : base()
                {
                    ValidParameters.Add<ShoulderLength>();
                    ValidParameters.Add<TipAngle>();
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShoulderDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    this.ValidParameters.Add<FluteLength>();
                    this.ValidParameters.Add<BodyLength>();

                    // Starting values match the common drill except for a 90-degree tip angle in
                    // place of 140.
                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShoulderDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    this.Parameters.Create<ShoulderLength>(25);
                    this.Parameters.Create<TipAngle>(90);
                    // Highlighted together with the body length, flute length and flute diameter
                    // from the Drill constructor.
                    this.HighlightedParameters.Add<TipAngle>();
                }


                /// <summary>
                /// Returns half the flute diameter, so the default 10 gives 5.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// Each read creates a new provider tied to this countersink, and
                /// ParameterValidator gets another one through it.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderCountersink(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Default construction sets the parameters, then Absorb replaces them with this
                /// instance's values.
                /// </summary>
                public Countersink Clone()
                {
                    Countersink rval = new Countersink();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Rejects null and any item that is not a Countersink with ArgumentException.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is Countersink)) { throw new ArgumentException("Argument must be Countersink"); }
                    this.Absorb(other as Countersink);
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
