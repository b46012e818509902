/*
 * Defines a concrete external turning holder with shape code "A1", whose default cutter is
 * TurningInsertR. The constructor registers four width and depth parameters and gives each a
 * default. The Connections getter recomputes the single "Cutter" mount point from the current
 * parameters on every read, then stores the result in the connections field. Clone builds a new
 * instance and copies this item's state into it through Absorb. AbsorbAsBase accepts only this
 * type.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningAHolderR : ExternalTurningAHolder, ICloneable<ExternalTurningAHolderR>
    {
        public override string Name => Resources.ExternalTurningAHolderR;

        public override string Keyword => "TURNING HOLDER A R";

        public override string ShapeCode => "A1";

        public override Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertR);

        public ExternalTurningAHolderR() : base()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<FunctionalWidthSecondary>();
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<HeadWidth>();

            Parameters.Create<CuttingDepthMaximum>(25);
            Parameters.Create<FunctionalWidth>(25);
            Parameters.Create<FunctionalWidthSecondary>(21);
            Parameters.Create<HeadWidth>(25);
        }

        /// <summary>
        /// A new provider bound to this instance is built on each read, so it always sees the
        /// current parameters.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningAHolderR(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                // ConstraintProvider is virtual, so the validator gets whatever provider the most
                // derived type returns.
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // The `is not` test lets subclass instances through, and the cast after it then
            // succeeds.
            if (other is not ExternalTurningAHolderR)
                throw new ArgumentException("Argument must be ExternalTurningAHolderR");

            Absorb(other as ExternalTurningAHolderR);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public override double GetBottomWidth()
        {
            // Example: HeadWidth 25 and ShankWidth 20 give 25 - 20/2 = 15.
            return Parameters.Get<HeadWidth>() - Parameters.Get<ShankWidth>()/2;
        }

        public ExternalTurningAHolderR Clone()
        {
            // The constructor sets the defaults first, and Absorb then overwrites them with this
            // item's values.
            var object_ = new ExternalTurningAHolderR();
            object_.Absorb(this);
            return object_;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The step is half the gap between the two functional widths. With the defaults 25
                // and 21, step = 2.
                var step = (Parameters.Get<FunctionalWidth>() - Parameters.Get<FunctionalWidthSecondary>())/2;

                // With the defaults, x = 25 - 2 - ShankWidth/2 = 23 - ShankWidth/2, the midpoint
                // of the two widths shifted by half the shank. The point sits at height
                // TotalLength and half the shank width deep.
                var point = new Geometry.Point(Parameters.Get<FunctionalWidth>() - step - Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(),Parameters.Get<ShankWidth>() / 2);
                
                // ChildConnectionTransforms are copied from the previous dictionary so child
                // placements survive the recomputation. this.connections must already hold a
                // "Cutter" entry, or the indexer throws.
                var connections = new Dictionary<string, Connection>() { { "Cutter", new Connection(this)
                {
                    Direction = new Geometry.Vector(0,-1,0),
                    Transform = (point, -90),
                    ChildConnectionTransforms = this.connections["Cutter"].ChildConnectionTransforms
                } } };
                // Storing the result means the next read copies the child transforms from this
                // dictionary.
                this.connections = connections;
                return connections;
            }
        }
    }
}
