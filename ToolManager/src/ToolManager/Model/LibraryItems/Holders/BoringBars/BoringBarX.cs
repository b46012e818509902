/*
 * Defines the X boring bar, whose single "Cutter" connection is placed from its shank, head and
 * width parameters. The constructor fills in defaults and seeds the connections field with a
 * placeholder "Cutter" entry. Each read of Connections rebuilds that entry from the current
 * parameters, keeps the child connection transforms of the previous entry and stores the result
 * back in the field. The width helpers add either the radial cutting depth or the functional width
 * to the shank radius.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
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
    /// An X boring bar
    /// </summary>
    public class BoringBarX : BoringBar, ICloneable<BoringBarX>
    {
       
        public override string Name => Resources.BoringBarX;

        public override string Keyword => "BORING BAR X";
        public override string ShapeCode => "X";

        public override Type DefaultCutter => typeof(TurningInsertD);
        
        public BoringBarX()
        {
            ValidParameters.Add<Orientation>();

            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<OverallLength>();
            ValidParameters.Add<CuttingDepthRadialMaximum>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<HeadTopAngle>();

            Parameters.Create<ShankLength>(165);
            Parameters.Create<ShankDiameter>(24);
            Parameters.Create<UpperHeadWidth>(15);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
            Parameters.Create<HeadLength>(26);
            Parameters.Create<FunctionalWidth>(18);
            Parameters.Create<CuttingDepthRadialMaximum>(10);
            Parameters.Create<OverallLength>(202.9);
            Parameters.Create<HeadTopAngle>(55);
            
            // This placeholder must exist before the first Connections read, which looks up
            // connections["Cutter"] to carry its ChildConnectionTransforms over.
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
        /// Each access builds a new constraint provider, and ParameterValidator builds another one
        /// whenever it is read.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBoringBarX(this);
        
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
        
        
        /// <summary>
        /// Only a BoringBarX passes; any other type, null included, raises ArgumentException.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is BoringBarX))
                throw new ArgumentException("Argument must be BoringBarX");
            Absorb(other as BoringBarX);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public BoringBarX Clone()
        {
            BoringBarX other = new BoringBarX();
            other.Absorb(this);
            return other;
        }
        
        
        /// <summary>
        /// With the defaults this is 24 / 2 + 10 = 22.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<ShankDiameter>() / 2 + Parameters.Get<CuttingDepthRadialMaximum>();

        /// <summary>
        /// With the defaults this is 24 / 2 + 18 = 30.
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
                // overallLength − buffer equals shankLength + headLength, so the cutter sits at
                // the end of the head. With the defaults the buffer is 11.9 and the height is
                // 202.9 − 11.9 = 191.
                double buffer = (overallLength - shankLength) - headLength;

                // By default the point is (18, 191, 12) and the rotation is −(40 + 55) = −95°.
                // Taking ChildConnectionTransforms from the current field entry keeps them across
                // rebuilds.
                Dictionary<string, Connection> newConnections = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                            Transform = (new Point(functionalWidth, overallLength - buffer, shankRadius), -(40 + Parameters.Get<HeadTopAngle>()))
                            
                        }
                    }
                };
                // Reading Connections therefore changes the field, and the next read copies its
                // child transforms from this dictionary.
                connections = newConnections;
                return newConnections;
            }
            
        }

        public override bool IsSupported => base.IsSupported;
    }
}
