/*
 * Abstract base for left- and right-hand taps. It adds thread pitch to the usual drill parameters,
 * sets their starting values, and gives both hands the tap constraint provider.
 */
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;

namespace ToolManager.Model.LibraryItems
{
    namespace Cutters
    {
        namespace Drill
        {
            public abstract class Tap : Drill
            {
                /// <summary>
                /// Both hands share this provider type; a new provider is built on each read.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderTap(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);

                public Tap() : base()
                {
                    ValidParameters.Add<ShoulderLength>();
                    ValidParameters.Add<TaperLength>();
                    ValidParameters.Add<ThreadPitch>();
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShoulderDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    ValidParameters.Add<FluteLength>();
                    ValidParameters.Add<BodyLength>();
                    ValidParameters.Add<TipAngle>();

                    this.Parameters.Create<TaperLength>(0);
                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<ShoulderDiameter>(10);
                    this.Parameters.Create<ShaftDiameter>(10);
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteLength>(20);
                    this.Parameters.Create<ShoulderLength>(25);
                    // The default pitch of 0.2 sets how far the taps' GetBottomWidth narrows the
                    // flute.
                    this.Parameters.Create<ThreadPitch>(0.2);
                    // A 180-degree tip counts as flat, so the taps' GetBottomWidth returns a
                    // nonzero width by default.
                    this.Parameters.Create<TipAngle>(180);
                }

                public override string Name => Resources.Tap;

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
