/*
 * Defines a concrete external grooving holder with a square shank (shape code "S"). The
 * constructor registers and defaults the shank and head dimensions and seeds the "Cutter"
 * placeholder connection. The Connections getter reads that placeholder to keep
 * ChildConnectionTransforms, then replaces it with a connection positioned from the current
 * parameters. Depth is the shank width, and the bottom width is FunctionalWidth reduced by half
 * the shank. Clone copies state into a new instance through Absorb. AbsorbAsBase rejects any other
 * type.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.GroovingHolders;

namespace ToolManager.Model.LibraryItems.Holders.GroovingHolders
{
    public class SquareShankGroovingHolder : ExternalGroovingHolder, ICloneable<SquareShankGroovingHolder>
    {
        public override string Name => Resources.SquareShankGroovingHolder;

        public override string Keyword => "GROOVING HOLDER SQUARE";

        public override string ShapeCode => "S";

        public override Type DefaultCutter => typeof(Cutters.GroovingInserts.SingleEndedGroovingInsert);

        public SquareShankGroovingHolder() : base()
        {
            ValidParameters.Add<ShankWidth>();
            ValidParameters.Add<HeadLength>();
            ValidParameters.Add<ShankLength>();

            Parameters.Create<ShankWidth>(25);
            Parameters.Create<HeadLength>(43);
            Parameters.Create<ShankLength>(84);
            Parameters.Create<ExpectedInsertWidth>(4);
            Parameters.Create<CuttingDepthMaximum>(18);
            Parameters.Create<FunctionalWidth>(26.5);
            Parameters.Create<Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // The Connections getter indexes this "Cutter" entry, so it must exist before the
            // first read.
            connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this) { Direction = new Geometry.Vector(0,-1,0), Transform = (new Geometry.Point(0,0,0), 0 ) } } };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSquareShankGroovingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not SquareShankGroovingHolder)
                throw new ArgumentException("Argument must be SquareShankGroovingHolder");

            // Safe to cast after the type check, since `is not` already excluded other types.
            Absorb(other as SquareShankGroovingHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public override double GetBottomWidth()
        {
            // With the defaults: 26.5 - 25/2 = 14.
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>()/2;
        }

        public override double GetDepth()
        {
            // Depth is the square shank's width, 25 by default.
            return Parameters.Get<ShankWidth>();
        }

        public SquareShankGroovingHolder Clone()
        {
            var object_ = new SquareShankGroovingHolder();
            object_.Absorb(this);
            return object_;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the defaults: x = 26.5 - 12.5 - 4/2 = 12, y = 43 + 84 = 127 (the same as
                // TotalLength), z = 12.5. Unlike the cylindrical holder, the half insert width is
                // taken off x rather than y.
                var connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this)
                {
                    Direction = new Geometry.Vector(0,-1,0),
                    Transform = (new Geometry.Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2 - Parameters.Get<ExpectedInsertWidth>() / 2,Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>(), Parameters.Get<ShankWidth>() / 2), 0),
                    ChildConnectionTransforms = this.connections["Cutter"].ChildConnectionTransforms
                } } };
                // The stored dictionary is the source of ChildConnectionTransforms on the next
                // read.
                this.connections = connections;
                return connections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
