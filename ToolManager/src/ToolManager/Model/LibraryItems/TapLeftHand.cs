/*
 * Defines the left-hand tap. It takes its parameters and validation from Tap and adds its own
 * keyword and shape code, cloning, absorbing, and a bottom width reduced by the thread depth.
 */
using System;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Parameters;
using ToolManager.Extensions;

namespace ToolManager.Model.LibraryItems
{
    namespace Cutters
    {
        namespace Drill
        {
            public class TapLeftHand : Tap, ICloneable<TapLeftHand>
            {
                public override string Keyword => "LH TAP";
                public override string ShapeCode => "TAPL";
                public override string Name => Resources.TapLeftHand;
                public override LibraryItem CloneAsBase() { return Clone(); }

                /// <summary>
                /// Default-constructs a TapLeftHand, then absorbs this one's state.
                /// </summary>
                public TapLeftHand Clone()
                {
                    TapLeftHand rval = new TapLeftHand();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Throws ArgumentException for null or any item that is not a TapLeftHand.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is TapLeftHand)) { throw new ArgumentException("Argument must be TapLeftHand"); }
                    this.Absorb(other as TapLeftHand);
                }
                public override double GetBottomWidth()
                {
                    double radius;
                    // Half the pitch divided by tan 30°: a pitch of 0.2 gives 0.1 / 0.577 ≈ 0.173.
                    radius = (Parameters.Get<ThreadPitch>() / 2) / Math.Tan(30d.ToRad());
                    // Any tip below 180 degrees counts as pointed, so the bottom width is 0; with
                    // the defaults the result is 10 − 0.346 ≈ 9.654.
                    if (Parameters.Get<TipAngle>() < 180) { return 0; }

                    return this.Parameters.Get<FluteDiameter>() - (radius * 2);
                }
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
