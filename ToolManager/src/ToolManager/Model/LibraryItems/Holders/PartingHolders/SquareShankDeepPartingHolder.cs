/*
 * Defines a concrete deep parting holder with a square shank (shape code "D"). The constructor
 * registers and defaults the length, width and insert parameters and seeds the "Cutter"
 * placeholder connection. The widths are derived from how far OverallWidth exceeds the shank: top
 * and bottom widths are zero, and only GetMaxWidth reports the overhang. The Connections getter
 * recomputes the mount point from the current parameters while carrying ChildConnectionTransforms
 * over from the previous dictionary. Clone and AbsorbAsBase work only with this exact type.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.PartingHolders;

namespace ToolManager.Model.LibraryItems.Holders.PartingHolders
{
    public class SquareShankDeepPartingHolder : DeepPartingHolder, ICloneable<SquareShankDeepPartingHolder>
    {
        public override string Name => Resources.SquareShankDeepPartingHolder;

        public override string Keyword => "PARTING HOLDER DEEP SQUARE";

        public override string ShapeCode => "D";

        public override Type DefaultCutter => typeof(Cutters.PartingInserts.PartingInsertStandard);

        public SquareShankDeepPartingHolder() : base()
        {
            ValidParameters.Add<OverallLength>();
            ValidParameters.Add<ShankLength>();

            Parameters.Create<CuttingDepthMaximum>(40);
            Parameters.Create<OverallLength>(95);
            Parameters.Create<OverallWidth>(35.8);
            Parameters.Create<ShankWidth>(15.9);
            Parameters.Create<ShankLength>(85);
            Parameters.Create<ExpectedInsertWidth>(2.8);
            Parameters.Create<Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // The getter reads this entry through this.connections["Cutter"], so it must be
            // present before Connections is first read.
            connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this) { Direction = new Geometry.Vector(0,-1,0), Transform = (new Geometry.Point(0,0,0), 0 ) } } };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSquareShankDeepPartingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not SquareShankDeepPartingHolder)
                throw new ArgumentException("Argument must be SquareShankDeepPartingHolder");

            Absorb(other as SquareShankDeepPartingHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public override double GetMaxWidth()
        {
            // Half the overhang of the overall width past the shank. With the defaults: (35.8 -
            // 15.9) / 2 = 9.95.
            return (Parameters.Get<OverallWidth>() - Parameters.Get<ShankWidth>()) / 2;
        }

        public override double GetTopWidth()
        {
            // Zero for this shape, replacing the medium-style half-shank values.
            return 0;
        }

        public override double GetBottomWidth()
        {
            return 0;
        }

        public override double GetDepth()
        {
            // Depth is the shank width, 15.9 by default.
            return Parameters.Get<ShankWidth>();
        }

        public SquareShankDeepPartingHolder Clone()
        {
            // The defaults set by the constructor are overwritten by Absorb.
            var object_ = new SquareShankDeepPartingHolder();
            object_.Absorb(this);
            return object_;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the defaults: x = 9.95 - 2.8/2 = 8.55, y = 40 + 95 = 135 (matching
                // TotalLength), z = 15.9/2 = 7.95, with no rotation.
                var connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this)
                {
                    Direction = new Geometry.Vector(0,-1,0),
                    Transform = (new Geometry.Point((Parameters.Get<OverallWidth>() - Parameters.Get<ShankWidth>())/2 - Parameters.Get<ExpectedInsertWidth>()/2   , Parameters.Get<CuttingDepthMaximum>() + Parameters.Get<OverallLength>(), Parameters.Get<ShankWidth>() / 2), 0),
                    ChildConnectionTransforms = this.connections["Cutter"].ChildConnectionTransforms
                } } };
                // The replacement becomes the source of ChildConnectionTransforms on the next
                // read.
                this.connections = connections;
                return connections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
