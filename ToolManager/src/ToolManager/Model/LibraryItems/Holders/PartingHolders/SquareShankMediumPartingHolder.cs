/*
 * Defines a concrete medium parting holder with a square shank (shape code "M"). The constructor
 * only sets defaults, because every parameter it uses is already registered by PartingHolder and
 * MediumPartingHolder. It also seeds the "Cutter" placeholder connection. The maximum, top and
 * bottom widths are all half the shank width. The Connections getter places the cutter at the
 * shank's half-width, less half the insert width. Clone and AbsorbAsBase are restricted to this
 * type.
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
    public class SquareShankMediumPartingHolder : MediumPartingHolder, ICloneable<SquareShankMediumPartingHolder>
    {
        public override string Name => Resources.SquareShankMediumPartingHolder;

        public override string Keyword => "PARTING HOLDER MEDIUM SQUARE";

        public override string ShapeCode => "M";

        public override Type DefaultCutter => typeof(Cutters.PartingInserts.PartingInsertStandard);

        public SquareShankMediumPartingHolder() : base()
        {
            Parameters.Create<CuttingDepthMaximum>(20);
            Parameters.Create<ShankLength>(86);
            Parameters.Create<ShankWidth>(25);
            Parameters.Create<ExpectedInsertWidth>(2.8);
            Parameters.Create<Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // Required because the Connections getter reads this.connections["Cutter"] to keep
            // ChildConnectionTransforms.
            connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this) { Direction = new Geometry.Vector(0,-1,0), Transform = (new Geometry.Point(0,0,0), 0 ) } } };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSquareShankMediumPartingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not SquareShankMediumPartingHolder)
                throw new ArgumentException("Argument must be SquareShankMediumPartingHolder");

            // The cast cannot yield null here, given the type check above.
            Absorb(other as SquareShankMediumPartingHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public override double GetMaxWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetBottomWidth()
        {
            // All three width queries return the same value, 12.5 with the defaults.
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetDepth()
        {
            // Depth equals the shank width, 25 by default.
            return Parameters.Get<ShankWidth>();
        }

        public SquareShankMediumPartingHolder Clone()
        {
            var object_ = new SquareShankMediumPartingHolder();
            object_.Absorb(this);
            return object_;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the defaults: x = 12.5 - 2.8/2 = 11.1, y = 86 + 20 = 106 (matching
                // TotalLength), z = 12.5, with no rotation.
                var connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this)
                {
                    Direction = new Geometry.Vector(0,-1,0),
                    Transform = (new Geometry.Point(Parameters.Get<ShankWidth>() / 2 - Parameters.Get<ExpectedInsertWidth>() / 2, Parameters.Get<ShankLength>() + Parameters.Get<CuttingDepthMaximum>(), Parameters.Get<ShankWidth>() / 2), 0),
                    ChildConnectionTransforms = this.connections["Cutter"].ChildConnectionTransforms
                } } };
                // Stored so that the next recomputation copies child transforms from this
                // dictionary.
                this.connections = connections;
                return connections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
