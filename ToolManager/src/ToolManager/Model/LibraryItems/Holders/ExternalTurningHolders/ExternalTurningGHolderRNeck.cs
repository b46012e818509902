/*
 * Defines the necked G holder variant for round R inserts. It adds a secondary functional width
 * and a maximum cutting depth. It places the cutter midway between the functional width and the
 * secondary functional width. It also overrides meta-parameter computation so that TotalLength
 * covers the longer of the head and the neck plus the shank. Connections is rebuilt from the
 * current parameters on each read, carrying the child transforms of the seeded "Cutter" entry
 * forward.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningGHolderRNeck : ExternalTurningGHolder, ICloneable<ExternalTurningGHolderRNeck>
    {

        public override string Name => Resources.ExternalTurningGHolderRNeck;
        public override string Keyword => "TURNING HOLDER G R NECK";
        public override string ShapeCode => "G2";

        public override Type DefaultCutter => typeof(TurningInsertR);

        public ExternalTurningGHolderRNeck()
        {
            ValidParameters.Add<FunctionalWidthSecondary>();
            ValidParameters.Add<CuttingDepthMaximum>();

            // The defaults are a 25 secondary functional width and a 25 maximum cutting depth.
            // HeadLength 35 and FunctionalWidth 32 come from the G base.
            Parameters.Create<FunctionalWidthSecondary>(25);
            Parameters.Create<CuttingDepthMaximum>(25);


            // This is the initial "Cutter" entry. The getter keeps only its
            // ChildConnectionTransforms and uses a −90 rotation.
            connections = new Dictionary<string, Connection>()
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), -10)
                    }
                }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningGHolderRNeck(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Rejects any type other than this exact holder with ArgumentException before copying.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningGHolderRNeck))
                throw new ArgumentException("Argument must be ExternalTurningGHolderInsertR");

            Absorb(other as ExternalTurningGHolderRNeck);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// Constructor defaults are overwritten through Absorb.
        /// </summary>
        public ExternalTurningGHolderRNeck Clone()
        {
            var clone = new ExternalTurningGHolderRNeck();
            clone.Absorb(this);
            return clone;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The offset is half the gap between the two functional widths. With the defaults,
                // (32 − 25) / 2 = 3.5, so the mount X is 28.5 − ShankWidth/2.
                var insertOffset = (Parameters.Get<FunctionalWidth>() - Parameters.Get<FunctionalWidthSecondary>()) /2;

                // The previous "Cutter" entry is read before this assignment, which keeps its
                // child transforms. Y is TotalLength, which ComputeMetaParameter derives.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(Parameters.Get<FunctionalWidth>() - insertOffset - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2),
                            -90),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }

        /// <summary>
        /// Handles TotalLength only. Any other parameter type throws ArgumentException.
        /// </summary>
        protected override void ComputeMetaParameter(Parameter param)
        {

            if (param is TotalLength totalLength)
            {
                double insertAngle = 45;
                double headLength = Parameters.Get<HeadLength>();
                double shankLength = Parameters.Get<ShankLength>();

                // If either neck parameter is missing, TotalLength is left unchanged and no
                // exception is raised.
                if (!Parameters.Has<CuttingDepthMaximum>() || !Parameters.Has<FunctionalWidthSecondary>())
                    return;

                double neckDepth = Parameters.Get<CuttingDepthMaximum>();
                double secondaryFunctionalWidth = Parameters.Get<FunctionalWidthSecondary>();
                // tan 45° is 1, so the neck width equals the secondary functional width, 25 by
                // default.
                double neckWidth = secondaryFunctionalWidth * Math.Tan(insertAngle / 180 * Math.PI);
                
                // With the defaults, max(35, 25 + 25) = 50, plus the shank length. The neck only
                // lengthens the tool when width plus depth exceeds HeadLength.
                var total = Math.Max(headLength, neckWidth + neckDepth) + shankLength;

                totalLength.Value = total;
                return;
            }

            throw new ArgumentException("Parameter type not recognized");
        }
    }
}
