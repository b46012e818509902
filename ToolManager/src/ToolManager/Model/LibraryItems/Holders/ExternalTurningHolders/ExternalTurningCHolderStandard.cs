/*
 * Standard C-type holder with ShapeCode C that defaults to a TurningInsertT cutter and a shank
 * width of 16. It adds no parameters beyond the HeadLength and ShankWidth defaults. Its
 * Connections getter mounts the cutter at x = 0, at TotalLength along y and at half the shank
 * width along z. The "Cutter" entry is rebuilt on each read while its child transforms are kept.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningCHolderStandard : ExternalTurningCHolder, ICloneable<ExternalTurningCHolderStandard>
    {
        public override string Name => Resources.ExternalTurningCHolderStandard;

        public override string Keyword => "TURNING HOLDER C STANDARD";
        public override string ShapeCode => "C";

        public override Type DefaultCutter => typeof(TurningInsertT);

        public ExternalTurningCHolderStandard()
            : base()
        {
            // Overwrites the seed already set by the C-base constructor with an identical zero
            // entry; the getter below depends on a "Cutter" key existing.
            connections = new Dictionary<string, Connection>()
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                    Transform = (
                    new Geometry.Point(0, 0, 0),
                    0
                    )
                }
            };

            // These calls come after the base constructor, and its creation of Orientation is left
            // untouched here.
            this.Parameters.Create<HeadLength>(35);
            this.Parameters.Create<ShankWidth>(16);
        }

        /// <summary>
        /// Same formula as the C base; a ShankWidth of 16 gives 8.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<ShankWidth>()/2.0;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningCHolderStandard(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the type test too, so it throws ArgumentException instead of reaching
            // Absorb.
            if (other is not ExternalTurningCHolderStandard)
                throw new ArgumentException("Argument must be ExternalTurningCHolderStandard");
            Absorb(other as ExternalTurningCHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningCHolderStandard Clone()
        {
            ExternalTurningCHolderStandard clone = new ExternalTurningCHolderStandard();
            clone.Absorb(this);
            return clone;
        }
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The x offset is always 0, so no width parameter moves the mount point along x;
                // with ShankWidth 16, the point is (0, TotalLength, 8).
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(0, Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0)),
                                          0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Replacing the field lets ChildConnectionTransforms carry over from one read to
                // the next.
                connections = connection;
                return connection;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
