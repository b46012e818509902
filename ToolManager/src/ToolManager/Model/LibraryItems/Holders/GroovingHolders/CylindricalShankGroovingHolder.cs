/*
 * Defines a concrete internal grooving holder with a cylindrical shank (shape code "C"). The
 * constructor sets defaults for the shank, head, insert and width parameters. It also seeds the
 * connections field with a placeholder "Cutter" entry at the origin. The Connections getter reads
 * that entry to carry ChildConnectionTransforms over, and swaps in a freshly positioned connection
 * on each read. Depth comes from the shank diameter, and the bottom width from FunctionalWidth.
 * Cloning goes through a new instance plus Absorb. AbsorbAsBase rejects other types.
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
    public class CylindricalShankGroovingHolder : InternalGroovingHolder, ICloneable<CylindricalShankGroovingHolder>
    {
        public override string Name => Resources.CylindricalShankGroovingHolder;

        public override string Keyword => "GROOVING HOLDER CYLINDER";

        public override string ShapeCode => "C";

        public override Type DefaultCutter => typeof(Cutters.GroovingInserts.SingleEndedGroovingInsert);

        public CylindricalShankGroovingHolder() : base()
        {
            // UpperHeadWidth is the only parameter this class adds to the validity set. The others
            // it creates below are registered by the base classes.
            ValidParameters.Add<UpperHeadWidth>();

            Parameters.Create<ShankDiameter>(24);
            Parameters.Create<HeadLength>(64);
            Parameters.Create<ShankLength>(186);
            Parameters.Create<ExpectedInsertWidth>(4.5);
            Parameters.Create<CuttingDepthMaximum>(7);
            Parameters.Create<FunctionalWidth>(19);
            Parameters.Create<UsableLength>(40);
            Parameters.Create<UpperHeadWidth>(7);
            Parameters.Create<Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // The placeholder entry is required: the Connections getter indexes
            // this.connections["Cutter"] and would throw if it were missing.
            connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this) { Direction = new Geometry.Vector(0,-1,0), Transform = (new Geometry.Point(0,0,0), 0 ) } } };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderCylindricalShankGroovingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not CylindricalShankGroovingHolder)
                throw new ArgumentException("Argument must be CylindricalShankGroovingHolder");

            // The type check above guarantees the cast is non-null.
            Absorb(other as CylindricalShankGroovingHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        
        public override double GetBottomWidth()
        {
            // Overrides GroovingHolder's bottom width of 0. With the defaults it is 19.
            return Parameters.Get<FunctionalWidth>();
        }

        public CylindricalShankGroovingHolder Clone()
        {
            // Constructor defaults are replaced by this item's state through Absorb.
            var object_ = new CylindricalShankGroovingHolder();
            object_.Absorb(this);
            return object_;
        }

        public override double GetDepth()
        {
            // Depth equals the shank diameter, 24 by default.
            return Parameters.Get<ShankDiameter>();
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the defaults the mount point is x = 19, y = 64 + 186 - 4.5/2 = 247.75, z =
                // 24/2 = 12. The insert is centred half its width below the total length, with no
                // rotation.
                var connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this)
                {
                    Direction = new Geometry.Vector(0,-1,0),
                    Transform = (new Geometry.Point(Parameters.Get<FunctionalWidth>(), Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>() - Parameters.Get<ExpectedInsertWidth>() / 2, Parameters.Get<ShankDiameter>() / 2), 0),
                    ChildConnectionTransforms = this.connections["Cutter"].ChildConnectionTransforms
                } } };
                // The next read copies ChildConnectionTransforms from this new dictionary.
                this.connections = connections;
                return connections;
            }
        }

        /// <summary>
        /// Passes through to the base, which allows the item only in Milling or Turning mode.
        /// </summary>
        public override bool IsSupported => base.IsSupported;
    }
}
