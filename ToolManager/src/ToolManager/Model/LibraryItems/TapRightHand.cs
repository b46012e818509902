/*
 * Defines the right-hand tap. It takes its parameters and validation from Tap and adds its own
 * keyword and shape code, cloning, absorbing, and a bottom width reduced by twice a pitch-derived
 * radius.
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
            public class TapRightHand : Tap, ICloneable<TapRightHand>
            {
                public override string Keyword => "RH TAP";
                public override string ShapeCode => "TAPR";
                public override string Name => Resources.TapRightHand;

                /// <summary>
                /// Creates a default TapRightHand and lets Absorb copy this tap's values onto it.
                /// </summary>
                public TapRightHand Clone()
                {
                    TapRightHand rval = new TapRightHand();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Only a TapRightHand passes; null or any other item raises ArgumentException.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is TapRightHand)) { throw new ArgumentException("Argument must be TapRightHand"); }
                    this.Absorb(other as TapRightHand);
                }
                /// <summary>
                /// With pitch 0.2 the radius is 0.1 / tan 30° ≈ 0.173; a 180-degree tip then gives
                /// 10 − 0.346 ≈ 9.654, and any smaller tip angle gives 0.
                /// </summary>
                public override double GetBottomWidth()
                {
                    double radius;
                    radius = (Parameters.Get<ThreadPitch>() / 2) / Math.Tan(30d.ToRad());
                    if (Parameters.Get<TipAngle>() < 180) { return 0; }

                    return this.Parameters.Get<FluteDiameter>() - (radius * 2);
                }

                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Half the flute diameter, 5 with the default of 10.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
