/*
 * Defines the F external turning holder, which holds a C insert. It registers head widths, a top
 * angle and orientation with defaults. The cutter mount X is HeadWidth minus half the ShankWidth,
 * the same value as GetBottomWidth, and the mount rotation follows HeadTopAngle offset by −90.
 * Connections is rebuilt from the current parameters on each read, keeping the child transforms of
 * the previous "Cutter" entry, which the constructor seeds.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningFHolder : ExternalTurningHolder, ICloneable<ExternalTurningFHolder>
    {
        public override string Name => Resources.ExternalTurningFHolder;
        public override string Keyword => "TURNING HOLDER F";

        public override string ShapeCode => "F";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningFHolder()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<Orientation>();

            // The defaults are a 35 head length, a 32 head width, a 24 upper head width and a 90
            // top angle.
            Parameters.Create<HeadLength>(35);
            Parameters.Create<HeadWidth>(32);
            Parameters.Create<UpperHeadWidth>(24);
            Parameters.Create<HeadTopAngle>(90);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // This is the initial "Cutter" entry whose ChildConnectionTransforms the Connections
            // getter copies on its first read.
            connections = new Dictionary<string, Connection>()
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), 0)
                    }
                }
            };
        }
        /// <summary>
        /// This uses HeadWidth, unlike the G and H bases, which use FunctionalWidth. With the
        /// default 32 and a ShankWidth of 20, the result is 22.
        /// </summary>
        public override double GetBottomWidth()
        {
            return this.Parameters.Get<HeadWidth>() - this.Parameters.Get<ShankWidth>() / 2;
        }


        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningFHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Throws ArgumentException for any argument that is not this exact holder type.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningFHolder))
                throw new ArgumentException("Argument must be ExternalTurningFHolder");

            Absorb(other as ExternalTurningFHolder);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// The clone starts from defaults and takes this holder's state through Absorb.
        /// </summary>
        public ExternalTurningFHolder Clone()
        {
            var clone = new ExternalTurningFHolder();
            clone.Absorb(this);
            return clone;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The rotation is HeadTopAngle − 90, so the default 90 gives 0 and a 60 angle
                // gives −30. The old entry is read before reassignment so that its child
                // transforms survive.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(Parameters.Get<HeadWidth>() - Parameters.Get<ShankWidth>() / 2,
                                Parameters.Get<TotalLength>(),
                                Parameters.Get<ShankWidth>() / 2),
                            Parameters.Get<HeadTopAngle>() - 90),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
