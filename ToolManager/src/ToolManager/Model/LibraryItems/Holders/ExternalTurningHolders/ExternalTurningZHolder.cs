/*
 * External turning holder of shape code Z with a TurningInsertS default cutter. The constructor
 * adds functional width, orientation and head width, sets their defaults plus a head length of 35,
 * and seeds a "Cutter" connection at angle -10. Widths are measured from the shank centre line by
 * subtracting half the shank width. On each read, the Connections getter rebuilds the cutter seat
 * from the current parameters at a fixed -45.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningZHolder : ExternalTurningHolder, ICloneable<ExternalTurningZHolder>
    {
        public override string Name => Resources.ExternalTurningZHolder;
        public override string Keyword => "TURNING HOLDER Z";
        public override string ShapeCode => "Z";
        public override Type DefaultCutter => typeof(TurningInsertS);

        public ExternalTurningZHolder()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<HeadWidth>();

            Parameters.Create<HeadLength>(35);
            Parameters.Create<FunctionalWidth>(34);
            Parameters.Create<HeadWidth>(25);
            Parameters.Create<Orientation>(EOrientation.Left);

            // Only this entry's ChildConnectionTransforms survive the first Connections read; its
            // point and -10 angle are replaced there.
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this) {Direction = new Vector(0,-1,0), Transform = (new Point(0, 0, 0), -10)}}
            };
        }

        /// <summary>
        /// New objects on each access, the validator with its own provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningZHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Head width less half the shank width: with a shank width of 20, 25 - 10 = 15.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<HeadWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        /// <summary>
        /// Functional width less half the shank width: with a shank width of 20, 34 - 10 = 24.
        /// </summary>
        public override double GetMaxWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other type, or null, throws ArgumentException.
            if (!(other is ExternalTurningZHolder))
                throw new ArgumentException("Argument must be ExternalTurningZHolder");

            Absorb(other as ExternalTurningZHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public new ExternalTurningZHolder Clone()
        {
            // Absorb overwrites the constructor defaults from this item.
            ExternalTurningZHolder c = new ExternalTurningZHolder();
            c.Absorb(this);
            return c;
        }

        /// <summary>
        /// y is TotalLength pulled back by how much the functional width exceeds the head width, 34
        /// - 25 = 9 by default. x matches the maximum width and z is the shank half-width.
        /// </summary>
        public override IDictionary<string, Connection> Connections => connections =
            new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (
                            new Point(
                                Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2,
                                Parameters.Get<TotalLength>() - (Parameters.Get<FunctionalWidth>() - Parameters.Get<HeadWidth>()),
                                Parameters.Get<ShankWidth>() / 2),
                            -45),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                }
            };

        public override bool IsSupported
        {
            get => base.IsSupported;
        }
    }
}
