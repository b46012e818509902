/*
 * Defines the W-insert variant of the external turning E holder. It adds an expected cutting edge
 * length with a slimmer default shank and supplies its own constraint and validation objects. The
 * cutter position is derived on each Connections read from a fixed 60° tool angle and the edge
 * length. The entry's child transforms come from the "Cutter" entry seeded by the E base
 * constructor or left by an earlier read.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningEHolderW : ExternalTurningEHolder, ICloneable<ExternalTurningEHolderW>
    {
        public override string Name => Resources.ExternalTurningEHolderW;
        public override string Keyword => "TURNING HOLDER E W";

        public override string ShapeCode => "E1";

        public override Type DefaultCutter => typeof(TurningInsertW);
        public ExternalTurningEHolderW()
        {
            // Orientation and its left default come from the E base constructor. Only the edge
            // length is new here.
            ValidParameters.Add<ExpectedCuttingEdgeLength>();

            // The defaults are a 20 head length, an 8.7 edge length and a 16.8 shank width.
            Parameters.Create<HeadLength>(20);
            Parameters.Create<ExpectedCuttingEdgeLength>(8.7);
            Parameters.Create<ShankWidth>(16.8);
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningEHolderW(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Rejects any other type with ArgumentException before calling the typed Absorb.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningEHolderW))
                throw new ArgumentException("Argument must be ExternalTurningEHolderW");

            Absorb(other as ExternalTurningEHolderW);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// Defaults from the constructor are overwritten by Absorb, so the clone mirrors this
        /// holder's parameters.
        /// </summary>
        public ExternalTurningEHolderW Clone()
        {
            var clone = new ExternalTurningEHolderW();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// Half the shank width, so the default 16.8 gives 8.4.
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
                var toolAngleKd = 60.0;

                // With Kd = 60, the complement is 60 and the adjacent angle is 40, both in
                // degrees.
                var toolAngleKdComplement = 120.0 - toolAngleKd;
                var adjacentAngle = toolAngleKdComplement - 20.0;

                // With the default 8.7 edge length, adjacentSide = 0.5 × 8.7 = 4.35 and xExtent ≈
                // 0.766 × 8.7 ≈ 6.66. The mount X is then 11.01 − 8.4 ≈ 2.61.
                var adjacentSide = Math.Cos(toolAngleKdComplement.ToRad()) * lengthOfInsert;
                var xExtent = Math.Cos(adjacentAngle.ToRad()) * lengthOfInsert;


                // The right-hand side reads the existing "Cutter" entry before assignment, which
                // carries its ChildConnectionTransforms forward. The rotation is fixed at 50.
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
                            50),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }
    }
}
