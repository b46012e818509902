/*
 * Defines the W-insert variant of the external turning D holder. It registers its own parameters
 * with defaults and supplies its constraint provider and validator. It copies state through Absorb
 * and places the cutter mount from a small trigonometric construction based on the expected
 * cutting edge length. Every read of Connections rebuilds the "Cutter" entry from the current
 * parameters, so edits to ShankWidth, TotalLength or ExpectedCuttingEdgeLength show up on the next
 * read. Child transforms from the previous entry are carried over.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningDHolderW : ExternalTurningDHolder, ICloneable<ExternalTurningDHolderW>
    {
        public override string Name => Resources.ExternalTurningDHolderW;
        public override string Keyword => "TURNING HOLDER D W";

        public override string ShapeCode => "D2";

        public override Type DefaultCutter => typeof(TurningInsertW);

        /// <summary>
        /// Each parameter is declared valid before its default is created. The defaults are an 8.7
        /// edge length, a 17 shank width, a 20 head length and left orientation.
        /// </summary>
        public ExternalTurningDHolderW()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<ExpectedCuttingEdgeLength>();

            Parameters.Create<HeadLength>(20);
            Parameters.Create<ExpectedCuttingEdgeLength>(8.7);
            Parameters.Create<ShankWidth>(17);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
        }

        /// <summary>
        /// A new provider and validator are built on every access, so each one sees the holder's
        /// current parameters.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningDHolderW(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Accepts only this exact holder type and throws ArgumentException for anything else,
        /// before any state is copied.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningDHolderW))
                throw new ArgumentException("Argument must be ExternalTurningDHolderW");

            Absorb(other as ExternalTurningDHolderW);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// Builds a fresh instance with its own defaults, then overwrites them from this one
        /// through Absorb.
        /// </summary>
        public ExternalTurningDHolderW Clone()
        {
            var clone = new ExternalTurningDHolderW();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// The top width is half the shank width, so the default 17 gives 8.5.
        /// </summary>
        public override double GetTopWidth()
        {
            return this.Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                var lengthOfInsert = Parameters.Get<ExpectedCuttingEdgeLength>();
                // The tool angle is fixed at 45 here. Only the edge length comes from parameters.
                var toolAngleKd = 45.0;

                var toolAngleKdComplement = 120.0 - toolAngleKd;
                var adjacentAngle = toolAngleKdComplement - 20.0;

                // Angles are in degrees. With the defaults, the complement is 75 and the adjacent
                // angle is 55. That gives adjacentSide = cos75 × 8.7 ≈ 2.25 and xExtent = cos55 ×
                // 8.7 ≈ 4.99, so the mount X is 7.24 − 8.5 ≈ −1.26.
                var adjacentSide = Math.Cos(toolAngleKdComplement.ToRad()) * lengthOfInsert;
                var xExtent = Math.Cos(adjacentAngle.ToRad()) * lengthOfInsert;


                // The initializer reads connections["Cutter"] before the new dictionary is
                // assigned. This keeps the old entry's ChildConnectionTransforms, so a "Cutter"
                // entry must already exist or the indexer throws. The rotation is fixed at 65.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(adjacentSide + xExtent - Parameters.Get<ShankWidth>() / 2,
                                Parameters.Get<TotalLength>(),
                                Parameters.Get<ShankWidth>() / 2),
                            65),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }
    }
}
