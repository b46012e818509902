/*
 * Models the 80° insert. Its constructor registers the parameters and fills in defaults, deriving
 * the inscribed circle from the edge length. The insert reports a connection offset and rotation
 * to its holder and computes the tip offset from the rotation the holder's "Cutter" connection
 * gives back. Four external holder families get their own placement, rotated by 80° and measured
 * from the 100° corner. Clone and AbsorbAsBase copy state between inserts of this exact type.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using System.Collections.Generic;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertC : TurningInsert, ICloneable<TurningInsertC>
    {
        /// <summary>
        /// Shared by every C insert and read by the geometry methods, so assigning it changes all
        /// of them at once.
        /// </summary>
        public static double NoseAngle = 80.0;
        public override string Keyword => "INSERT C";

        public override bool IsSupported => base.IsSupported;
        public override string Name => Resources.TurningInsertC;
        public override string ShapeCode => "C";

        public TurningInsertC() : base()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<CornerRadius>();
            
            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();
            
            // Default values
            Parameters.Create<TheoreticalCuttingEdgeLength>(12); 
            // Reads the edge length created just before it, so the order matters: 12 × cos 10° ≈
            // 11.82.
            Parameters.Create<InscribedCircleDiameter>(Parameters.Get<TheoreticalCuttingEdgeLength>(0.0) * Math.Cos(10.0.ToRad()));
            Parameters.Create<CornerRadius>(0.4);
            Parameters.Create<FixingHoleDiameter>(4.5);
        }
        public override double GetRadiusCompensation()
        {
            return Parameters.Get<CornerRadius>(0.0);
        }

        /// <summary>
        /// A new provider is built on each access, and the validator below gets yet another one.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertC(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Anything that is not a TurningInsertC, including null, fails the type test and
            // throws ArgumentException.
            if (!(other is TurningInsertC))
                throw new ArgumentException($"Argument must be {nameof(TurningInsertC)}");


            Absorb(other as TurningInsertC);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertC Clone()
        {
            // The copy first receives the constructor defaults, and Absorb then overwrites them
            // with this insert's state.
            var copy = new TurningInsertC();
            copy.Absorb(this);

            return copy;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            double cuttingEdgeLength = Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            double offsetAngle = 0.0;
            // This is the distance from the sharp corner to where the nose arc touches each edge.
            // With radius 0.4 and an 80° nose it is 0.4 / tan 40° ≈ 0.477.
            double dy = noseRadius / Math.Tan(NoseAngle.ToRad() / 2);
            
            // These holders rotate the insert by 80° and place it from the 100° corner. With
            // radius 0.4 and edge 12, dy = 0.4 / tan 50° ≈ 0.336, giving an offset of (−0.4,
            // −11.66).
            if (parent is ExternalTurningBHolder || parent is ExternalTurningKHolder || parent is ExternalTurningRHolder || parent is ExternalTurningHHolderStandard)
            {
                offsetAngle = 80.0;
                
                var cutterAngle = 100.0;
                
                dy = noseRadius / Math.Tan(cutterAngle.ToRad() / 2);
                
                return(new Point(-noseRadius, dy - cuttingEdgeLength, 0), offsetAngle);
            }
            
            return (new Point(-noseRadius, -dy, 0), offsetAngle);
        }

        public override Point TipPointOffset(Component parent)
        {   
           
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            double noseAngle = NoseAngle.ToRad();
            // Takes the angle from the parent's "Cutter" connection transform, so the parent must
            // expose a connection under that key.
            double cutterAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();
            double cuttingEdgeLength = Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            // Distance from the nose arc centre to the sharp corner: 0.4 / sin 40° ≈ 0.622.
            double r = noseRadius / Math.Sin(noseAngle/2);
            
            if (parent is ExternalTurningBHolder || parent is ExternalTurningKHolder || parent is ExternalTurningRHolder || parent is ExternalTurningHHolderStandard)
            {
                noseAngle = 100.0.ToRad();
                // r is the hypotenuse of the nose radius and the edge length less the 100° tangent
                // distance: √(0.16 + 11.66²) ≈ 11.67. asin(0.4 / 11.67) ≈ 1.96° then tilts the
                // direction.
                r = Math.Sqrt(Math.Pow(noseRadius,2) + Math.Pow(cuttingEdgeLength - noseRadius / Math.Tan(noseAngle / 2.0), 2.0));
                var offsetAngle = Math.Asin(noseRadius / r);
                return new Point(-Math.Cos(cutterAngle - offsetAngle - Math.PI/2) * r, -Math.Sin(cutterAngle - offsetAngle - Math.PI/2)* r - noseRadius, 0);
            }
            
            // With a cutter angle of 0 the direction is 90° − 40° = 50°, giving (0.622 cos 50°,
            // 0.622 sin 50° − 0.4) ≈ (0.40, 0.077).
            return new Point(Math.Cos(Math.PI / 2 + cutterAngle - noseAngle/2) * r,
                Math.Sin(Math.PI / 2 + cutterAngle - noseAngle/2) * r - noseRadius, 0);
        }

        /// <summary>
        /// The parent is not consulted, and a new list is returned on each call.
        /// </summary>
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return new List<ECutterPointIndex>
            {
                ECutterPointIndex.TurningUpperLeft,
                ECutterPointIndex.TurningUp,
                ECutterPointIndex.TurningLeft,
                };
        }
    }
}
