/*
 * Defines the Y boring bar, built like the X bar but larger, with the cutter turned by the head
 * top angle alone. Its constructor sets defaults and seeds a placeholder "Cutter" connection.
 * Every read of Connections recomputes that connection from the current shank, head, length and
 * width parameters. It reuses the previous entry's child connection transforms and writes the new
 * dictionary back into the field.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// An Y boring bar
    /// </summary>
    public class BoringBarY : BoringBar, ICloneable<BoringBarY>
    {
       
        public override string Name => Resources.BoringBarY;

        public override string Keyword => "BORING BAR Y";
        public override string ShapeCode => "Y";
        public override Type DefaultCutter => typeof(TurningInsertD);
        
        public BoringBarY()
        {
            ValidParameters.Add<Orientation>();

            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<OverallLength>();
            ValidParameters.Add<CuttingDepthRadialMaximum>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<HeadTopAngle>();

            Parameters.Create<ShankLength>(165);
            Parameters.Create<ShankDiameter>(28);
            Parameters.Create<UpperHeadWidth>(24);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
            Parameters.Create<HeadLength>(12);
            Parameters.Create<FunctionalWidth>(26);
            Parameters.Create<CuttingDepthRadialMaximum>(12);
            Parameters.Create<OverallLength>(195);
            Parameters.Create<HeadTopAngle>(55);
            
            // The first Connections read copies ChildConnectionTransforms from
            // connections["Cutter"], so this entry must be in place beforehand. Its origin
            // transform is replaced on that read.
            connections = new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0,-1,0),
                        Transform = (new Point(0, 0,0), 0)
                    }
                }
            };
        }
        
        /// <summary>
        /// A new provider is built on every access, and ParameterValidator reads this property, so
        /// it builds another.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBoringBarY(this);
        
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
        
        
        /// <summary>
        /// Any item that is not a BoringBarY, null included, raises ArgumentException.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is BoringBarY))
                throw new ArgumentException("Argument must be BoringBarY");
            Absorb(other as BoringBarY);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public BoringBarY Clone()
        {
            BoringBarY other = new BoringBarY();
            other.Absorb(this);
            return other;
        }
        
        
        /// <summary>
        /// With the defaults this is 28 / 2 + 12 = 26.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<ShankDiameter>() / 2 + Parameters.Get<CuttingDepthRadialMaximum>();

        /// <summary>
        /// With the defaults this is 28 / 2 + 26 = 40.
        /// </summary>
        public override double GetMaxWidth() => Parameters.Get<ShankDiameter>() / 2 + Parameters.Get<FunctionalWidth>();

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                double shankRadius = Parameters.Get<ShankDiameter>() / 2;
                double functionalWidth = Parameters.Get<FunctionalWidth>();


                double overallLength = Parameters.Get<OverallLength>();
                double shankLength = Parameters.Get<ShankLength>();
                double headLength = Parameters.Get<HeadLength>();
                // By default buffer = 195 − 165 − 12 = 18, so overallLength − buffer is
                // shankLength + headLength = 177.
                double buffer = (overallLength - shankLength) - headLength;

                // The default point is (26, 177, 14) and the rotation is −55°, the negated head
                // top angle without the extra 40° the X bar subtracts.
                Dictionary<string, Connection> newConnections = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                            Transform = (new Point(functionalWidth, overallLength - buffer, shankRadius),  - Parameters.Get<HeadTopAngle>())
                        }
                    }
                };
                // Each read overwrites the field, so the following read takes its child transforms
                // from this dictionary.
                connections = newConnections;
                return newConnections;
            }
            
        }
        
        
        
        public override bool IsSupported => base.IsSupported;
    }
}
