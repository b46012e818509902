using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.LibraryItems.Cutters
{
    /// <summary>
    /// Abstract base class for parametrized cutters to be used with Holders
    /// </summary>
    [Serializable]
    public abstract class Cutter : Component
    {
        public override string Name => Resources.Cutter;
        
        public Cutter()
        {
            ValidParameters.Add<Coolant>();
            ValidParameters.Add<Material>();
            ValidParameters.Add<LengthOffset>();
            ValidParameters.Add<DiameterOffset>();

            
            Parameters.Create<Material>(EMaterial.Unspecified);
            Parameters.Create<Coolant>(ECoolant.Disabled);
            Parameters.Create<LengthOffset>(0);
            Parameters.Create<DiameterOffset>(0);
        }
        
        /// <summary>
        /// For fixed turning cutters, the radius from tip point to cutting edge
        /// </summary>
        public abstract double GetRadiusCompensation();

        public void Absorb(Cutter other)
        {
            // Replaces the whole parameter set, so defaults created by this instance's constructor
            // do not survive.
            Parameters = other.Parameters.Clone(ComputeAllMetaParameters);
            Library = other.Library;
        }
        
        /// <summary>
        /// Returns an angle a shape cut by the cutter would have on a certain radial plane
        /// </summary>
        public double GetEngagementAngle(double optimalLoad)
        {
            // A zero diameter would divide by zero below, so no engagement is reported instead.
            if (Parameters.Get<FluteDiameter>() == 0)
                return 0;
            
            double cutterRadius = Parameters.Get<FluteDiameter>() / 2;
            // Example: a diameter of 10 and a load of 2.5 give acos(2.5 / 5) = 60 degrees. A load
            // of half the diameter gives 90.
            double angle = Math.Acos((cutterRadius - optimalLoad) / cutterRadius) * (180/Math.PI);
            
            // A negative load, or one beyond the diameter, puts the ratio outside [-1, 1], and
            // Acos then returns NaN.
            if (double.IsNaN(angle) || double.IsInfinity(angle))
                return 0;
             
            return angle;
        }
        
        /// <summary>
        /// Returns a list of cutter point indices which cutter points cannot be assigned to due to invalid cutting edges.
        /// Depending on the parent of the cutter, some cutting edges may lead to a collision with the holder
        /// </summary>
        public virtual IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            // Empty means every cutter point may be assigned. A new list is built on each call, so
            // callers may change it.
            return new List<ECutterPointIndex>();
        }

        /// <summary>
        /// Cutters offer no connection points for further children.
        /// </summary>
        public override IDictionary<string, Connection> Connections => new Dictionary<string, Connection>();
        
        
        public override bool IsSupported => base.IsSupported;
        public override bool TypeHasBeenReplaced => base.TypeHasBeenReplaced;
    }
}
