/*
 * Defines the counterbore tool type: a flat-bottomed cutter with flute, shaft and shoulder lengths
 * but no tip angle. It overrides the bottom width so that the tip counts as the full flute
 * diameter rather than the point used by Drill. Cloning, absorbing and validation follow the same
 * pattern as the other drill types.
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
            public class Counterbore : Drill, ICloneable<Counterbore>
            {
                public override string Keyword => "COUNTER BORE";
                public override string ShapeCode => "CBORE";
                public override string Name => Resources.Counterbore;

                public Counterbore() : base()
                {
                    ValidParameters.Add<FluteDiameter>();
                    ValidParameters.Add<ShaftDiameter>();
                    this.ValidParameters.Add<FluteLength>();
                    this.ValidParameters.Add<BodyLength>();
                    this.ValidParameters.Add<ShoulderLength>();

                    // ShoulderDiameter is not one of this type's parameters, so Drill.GetMaxWidth
                    // counts the shoulder as 0; with these defaults it returns the larger of 8 and
                    // 10, which is 10.
                    this.Parameters.Create<BodyLength>(80);
                    this.Parameters.Create<FluteDiameter>(10);
                    this.Parameters.Create<FluteLength>(18);
                    this.Parameters.Create<ShaftDiameter>(8);
                    this.Parameters.Create<ShoulderLength>(25);
                }

                /// <summary>
                /// Half the flute diameter, 5 with the default of 10.
                /// </summary>
                public override double GetRadiusCompensation()
                {
                    return this.Parameters.Get<FluteDiameter>() / 2;
                }

                /// <summary>
                /// A new provider is built for each read.
                /// </summary>
                public override ConstraintProviderBase ConstraintProvider => new Model.Validation.Drill.ConstraintProviderCounterbore(this);
                public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, this.ConstraintProvider);
                public override LibraryItem CloneAsBase() { return Clone(); }
                /// <summary>
                /// Makes a default Counterbore and absorbs this one's state into it.
                /// </summary>
                public Counterbore Clone()
                {
                    Counterbore rval = new Counterbore();
                    rval.Absorb(this);
                    return rval;
                }
                /// <summary>
                /// Throws ArgumentException for any item that is not a Counterbore, including null.
                /// </summary>
                public override void AbsorbAsBase(LibraryItem other)
                {
                    if(!(other is Counterbore)) { throw new ArgumentException("Argument must be Counterbore"); }
                    this.Absorb(other as Counterbore);
                }
                /// <summary>
                /// The bottom is flat across the whole flute, so the bottom width equals the flute
                /// diameter: 10 with the defaults.
                /// </summary>
                public override double GetBottomWidth()
                {
                    return this.Parameters.Get<FluteDiameter>();
                }
                public override bool IsSupported => base.IsSupported;
            }
        }
    }
}
