/*
 * Computes a reference point for the cutter of a tool assembly, in the assembly's own frame, from
 * the holder and cutter placed in the assembly tree. ComputeCutterPoint reads the assembly type
 * and the cutter point index and sends each case to a milling, turning, threading or grooving
 * helper. The turning and grooving helpers take small offset lambdas that decide on which side of
 * a centre point the chosen corner lies. The turning helper finds that centre by walking the
 * strokes of the generated assembly shape for a cutting arc. ComputeOrientedCutterPoint then
 * applies the assembly orientation to the result.
 */
using System;
using System.Linq;
using System.Windows.Media;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.Probe;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;

namespace ToolManager.Helpers
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// Finds the centre of a cutting arc in the generated assembly outline, or the origin
        /// (0,0,0) when no stroke is an arc that can cut.
        /// </summary>
        public static Point ComputeCircleCenter(Assembly assembly, Holder holder, Cutter cutter)
        {
            var point = new Point(0, 0, 0);
            // The outline is flattened two levels: the top composite, then its child composites,
            // then the strokes of each Shape among their children. Children that are not Shape are
            // dropped by OfType.
            var linearStrokes = ((ShapeComposite)assembly.GenerateShape()).SelectMany(sc => (sc as ShapeComposite)).OfType<Shape>().Select(s => s.strokes).SelectMany(s => s);

            foreach (var e in linearStrokes.WithIndex())
            {
                var stroke = e.Item1;
                var idx = e.Item2;

                var arc = stroke as Arc;
                if (arc != null && arc.CanBeCuttingArc)
                {
                    // The centre is computed from the end of the stroke just before the arc in the
                    // flattened sequence. ElementAt re-runs the lazy query up to that index.
                    var prevStroke = linearStrokes.ElementAt(idx - 1);
                    point = arc.GetCenter(prevStroke.EndPoint);

                    // && binds tighter than ||, so the scan goes on only for a C turning insert in
                    // a B, K, H-standard or R external holder, for any square-shank grooving
                    // holder, or for a grooving insert in a parting holder. For these pairings the
                    // last cutting arc wins; for every other pairing the first one does.
                    if (!(cutter is TurningInsertC && (holder is ExternalTurningBHolder || holder is ExternalTurningKHolder || holder is ExternalTurningHHolderStandard || holder is ExternalTurningRHolder) || 
                        holder is SquareShankGroovingHolder || cutter is GroovingInsert && holder is PartingHolder))
                        break;
                }
            }

            return point;
        }
        /// <summary>
        /// Turning corner point: the cutting-arc centre, moved by the cutter radius through the two
        /// offset functions, each called as (centre coordinate, radius). With centre (10, 5),
        /// radius 0.8 and the upper-right pair a+b and a-b, the point is (10.8, 4.2).
        /// </summary>
        private static Point ComputeTurningCutterPoint(Assembly assembly, Func<double, double, double> XOffset, Func<double, double, double> YOffset)
        {
            // The holder is the root component and the cutter is its child under the "Cutter" key.
            // Without both there is no point, and null is returned.
            var holderComponent = assembly.Root.Component;
            if (holderComponent == null)
                return null;

            var cutterComponent = assembly.Root["Cutter"]?.Component;
            if (cutterComponent == null)
                return null;

            // The "as" casts give null for components that are not Holder or Cutter.
            // ComputeCircleCenter then matches none of its special pairings.
            var point = ComputeCircleCenter(assembly, holderComponent as Holder, cutterComponent as Cutter);

            var x = 0.0;
            var y = 0.0;
            // The radius is CornerRadius when the cutter has one, otherwise half the inscribed
            // circle diameter. For example, IC 12.7 gives 6.35. A cutter with neither (a custom
            // lathe tool) counts as radius 0, so its point is the centre itself.
            if (cutterComponent.ValidParameters.Contains<CornerRadius>())
            {
                // ValidParameters tells whether the cutter type supports a corner radius, so Get
                // is called here without a Has check on the stored parameters.
                x = XOffset(point.X, cutterComponent.Parameters.Get<CornerRadius>());
                y = YOffset(point.Y, cutterComponent.Parameters.Get<CornerRadius>());
            }
            else
            {
                var radius = cutterComponent.Parameters.Has<InscribedCircleDiameter>() ? cutterComponent.Parameters.Get<InscribedCircleDiameter>() / 2 : 0;
                x = XOffset(point.X, radius);
                y = YOffset(point.Y, radius);

            }

            return new Point(x, y, 0);
        }
        /// <summary>
        /// Threading point: the insert's place on the holder's "Cutter" connection, less its tip
        /// offset, moved along X by the tooth profile and mirrored for a left-hand holder. It takes
        /// no offset functions, so every corner index gives the same point.
        /// </summary>
        private static Point ComputeThreadingCutterPoint(Assembly assembly)
        {
            var holderComponent = assembly.Root.Component;
            if (holderComponent == null)
                return null;

            var cutterComponent = assembly.Root["Cutter"]?.Component as ThreadingInsert;
            if (cutterComponent == null)
                return null;

            double x = 0;
            double y = 0;

            // Item1 of the connection transform serves as the insert's placement point.
            var coord = holderComponent.Connections["Cutter"].GetTransform(cutterComponent).Item1;

            // The value is +1 for a right-hand holder and -1 otherwise. It multiplies the whole X
            // sum below, so a left-hand holder mirrors the point across the Y axis.
            var orientationSign = holderComponent.Parameters.Get<Orientation>(EUnitSystem.Metric) == EOrientation.Right ? 1 : -1;

            coord -= cutterComponent.TipPointOffset(holderComponent);
            // insert center line coordinate
            if (cutterComponent is InternalTriangleThreadingInsert)
            {
                // A missing corner radius counts as 0 in the tooth height, which is derived from
                // the thread standard and pitch.
                var cornerRadius = (cutterComponent.Parameters.Has<CornerRadius>()) ? cutterComponent.Parameters.Get<CornerRadius>() : 0;
                var toothHeight = ShapeGenerator.GetToothHeight(cutterComponent.Parameters.Get<ThreadStandard>(EUnitSystem.Metric),  cutterComponent.Parameters.Get<ThreadPitch>(),  false, cornerRadius);
                x = orientationSign * (coord.X + toothHeight);
                y = coord.Y;
            }
            else if (cutterComponent is ExternalTriangleThreadingInsert)
            {
                x = orientationSign * (coord.X + cutterComponent.Parameters.Get<ProfileDistanceEx>());
                y = coord.Y;
            }

            // A threading insert of neither triangle kind leaves x and y at 0 and yields the
            // origin.
            return new Point(x, y, 0);
        }
        /// <summary>
        /// Grooving point: starts at the insert centre on the connection, less the tip offset, then
        /// moves by half the cutting width toward the chosen corner. Only X is mirrored by the
        /// holder hand, and X's offset also flips with the orientation quadrant.
        /// </summary>
        private static Point ComputeGroovingCutterPoint(Assembly assembly, Func<double, double, double> XOffset, Func<double, double, double> YOffset)
        {
            var holderComponent = assembly.Root.Component;
            if (holderComponent == null)
                return null;

            var cutterComponent = assembly.Root["Cutter"]?.Component as GroovingInsert;
            if (cutterComponent == null)
                return null;

            var circleCenter = holderComponent.Connections["Cutter"].GetTransform(cutterComponent).Item1;

            var orientation = assembly.Parameters.Get<AssemblyOrientation>();

            var orientationSign = holderComponent.Parameters.Get<Orientation>(EUnitSystem.Metric) == EOrientation.Right ? 1 : -1;           

            circleCenter -= cutterComponent.TipPointOffset(holderComponent);

            var width = cutterComponent.Parameters.Get<CuttingWidth>();
            var cornerRadius = cutterComponent.Parameters.Get<CornerRadius>();

            double x = 0;
            double y = 0;

            // The sign is +1 when the orientation is in [0, 90) or [180, 270) degrees and -1
            // otherwise, which includes negative angles and angles of 360 or more.
            var sign = ((0 <= orientation) && (orientation < 90) || (180 <= orientation) && (orientation < 270)) ? 1 : -1;
            if (holderComponent is ExternalGroovingHolder)
            {
                // With centre (20, 3), corner radius 0.4, width 3, a right-hand holder,
                // orientation 0 and the upper-right pair a-b and a+b, x goes 20 + 0.4 - 1.5 =
                // 18.9, then 18.9 - 1.5 = 17.4. y goes 3 - 1.5 = 1.5, then 1.5 + 1.5 = 3.
                x = circleCenter.X + cornerRadius - width / 2;
                y = circleCenter.Y - width / 2;
                x = XOffset(orientationSign * x, sign * width / 2);
                y = YOffset(y,width/2);
            }
            else if (holderComponent is InternalGroovingHolder)
            {
                // For an internal holder the axes trade roles: the corner radius moves Y instead
                // of X, X goes through YOffset, and Y goes through XOffset with the quadrant sign
                // negated.
                x = orientationSign * (circleCenter.X - width / 2);
                y = circleCenter.Y + cornerRadius - width / 2;
                x = YOffset(x,orientationSign*width/2);
                y = XOffset(y,sign*(-width/2));
            }

            // Holders that are neither external nor internal grooving holders give the origin.
            return new Point(x, y, 0);
        }
        /// <summary>
        /// Milling point on the tool axis: x is 0 and y is the functional length plus yOffset of a
        /// length taken from the tip, such as a ball radius, corner radius, chamfer or cone height.
        /// The first matching type test wins, and cutter types not listed count as 0.
        /// </summary>
        private static Point ComputeMillingCutterPoint(Assembly assembly, Func<double, double> yOffset)
        {
            var holderComponent = assembly.Root.Component;
            if (holderComponent == null)
                return null;

            var cutterComponent = assembly.Root["Cutter"]?.Component;
            if (cutterComponent == null)
                return null;

            var y = 0.0;
            double functionalPartLength = 0.0;

            if (cutterComponent is CommonProbe || cutterComponent is BallMill || cutterComponent is Counterbore)
                functionalPartLength = cutterComponent.Parameters.Get<FluteDiameter>() / 2;
            else if (cutterComponent is BullNoseMill || cutterComponent is DoveMill || cutterComponent is FaceMill || cutterComponent is RadiusMill || cutterComponent is TaperMill)
                functionalPartLength = cutterComponent.Parameters.Get<CornerRadius>();
            else if (cutterComponent is ChamferMill)
            {
                double fluteRadius = cutterComponent.Parameters.Get<FluteDiameter>() / 2;
                double tipRadius = cutterComponent.Parameters.Get<TipDiameter>() / 2;
                // For a chamfer mill, flute diameter 12 and tip diameter 2 give 6 - 1 = 5.
                functionalPartLength = fluteRadius - tipRadius;
            }
            else if (cutterComponent is LollipopMill)
                functionalPartLength = cutterComponent.Parameters.Get<FluteDiameter>() / 2;
            else if (cutterComponent is Reamer)
                functionalPartLength = cutterComponent.Parameters.Get<ChamferDistance>();
            else if (cutterComponent is EndMill)
            {
                var cornerType = cutterComponent.Parameters.Get<EndMillCornerType>(EUnitSystem.Metric);
                functionalPartLength = (cornerType == EEndMillCornerType.Chamfer) ? cutterComponent.Parameters.Get<ChamferDistance>() : cutterComponent.Parameters.Get<CornerRadius>();
            }
            else if (cutterComponent is SlotMill)
            {
                var cornerType = cutterComponent.Parameters.Get<CornerType>(EUnitSystem.Metric);
                functionalPartLength = (cornerType == ECornerType.Chamfer) ? cutterComponent.Parameters.Get<ChamferDistance>() : cutterComponent.Parameters.Get<CornerRadius>();
            }
            else if ((cutterComponent is CenterDrill) || (cutterComponent is CommonDrill) || (cutterComponent is Countersink) || (cutterComponent is SpotDrill))
                functionalPartLength = cutterComponent.Parameters.Get<FluteDiameter>() / 2 / System.Math.Tan((cutterComponent.Parameters.Get<TipAngle>() / 2).ToRad());

            // For the drill group the length is the cone height: flute radius over the tangent of
            // half the tip angle. Diameter 10 at 118 degrees gives 5 / tan 59° ≈ 3.0.
            // MillingCenter passes d => -d and so subtracts this length from the functional
            // length; MillingDown passes 0 and keeps y at the functional length.
            y = assembly.Parameters.Get<FunctionalLength>() + yOffset(functionalPartLength);

            return new Point(0, y, 0);
        }
        /// <summary>
        /// Returns null when the index parameter is not an ECutterPointIndex, when its value has no
        /// case below, or when the index does not suit the assembly type.
        /// </summary>
        public static Point ComputeCutterPoint(this Assembly assembly)
        {
            var assemblyType = assembly.Parameters.Get<AssemblyType>(EUnitSystem.Metric);

            var cutterPointIndex = assembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric);
            if (cutterPointIndex is ECutterPointIndex)
            {
                switch ((ECutterPointIndex)cutterPointIndex)
                {
                    case ECutterPointIndex.MillingCenter:
                        // Milling and lathe-drilling assemblies get a point only for MillingCenter
                        // and for the shared MillingDown/TurningDown case. Every other index
                        // returns null for them.
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                                return ComputeMillingCutterPoint(assembly, d => -d);
                        return null;
                    case ECutterPointIndex.TurningUpperRight:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        // Threading ignores which corner was asked for. Grooving passes a
                        // per-corner pair in which Y always adds and only X's sign changes.
                        if (assemblyType == EAssemblyType.Threading)
                            return ComputeThreadingCutterPoint(assembly);
                        if (assemblyType == EAssemblyType.Grooving)
                            return ComputeGroovingCutterPoint(assembly, (a, b) => a - b, (a, b) => a + b);
                        // In the turning pairs, X adds the radius for right corners and subtracts
                        // it for left ones. Y subtracts it for upper corners and adds it for lower
                        // ones.
                        return ComputeTurningCutterPoint(assembly, (a, b) => a + b, (a, b) => a - b);
                    case ECutterPointIndex.TurningUpperLeft:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        if (assemblyType == EAssemblyType.Threading)
                            return ComputeThreadingCutterPoint(assembly);
                        if (assemblyType == EAssemblyType.Grooving)
                            return ComputeGroovingCutterPoint(assembly, (a, b) => a + b, (a, b) => a + b);
                        return ComputeTurningCutterPoint(assembly, (a, b) => a - b, (a, b) => a - b);
                    case ECutterPointIndex.TurningLowerLeft:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        if (assemblyType == EAssemblyType.Threading)
                            return ComputeThreadingCutterPoint(assembly);
                        if (assemblyType == EAssemblyType.Grooving)
                            return ComputeGroovingCutterPoint(assembly, (a, b) => a - b, (a, b) => a + b);
                        return ComputeTurningCutterPoint(assembly, (a, b) => a - b, (a, b) => a + b);
                    case ECutterPointIndex.TurningLowerRight:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        if (assemblyType == EAssemblyType.Threading)
                            return ComputeThreadingCutterPoint(assembly);
                        if (assemblyType == EAssemblyType.Grooving)
                            return ComputeGroovingCutterPoint(assembly, (a, b) => a + b, (a, b) => a + b);
                        return ComputeTurningCutterPoint(assembly, (a, b) => a + b, (a, b) => a + b);
      
                    // Side indices offset along one axis only. Threading and grooving assemblies
                    // get no special case from here on and go through the turning helper.
                    case ECutterPointIndex.TurningLeft:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        return ComputeTurningCutterPoint(assembly, (a, b) => a - b, (a, b) => a);
                    case ECutterPointIndex.TurningUp:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        return ComputeTurningCutterPoint(assembly, (a, b) => a, (a, b) => a - b);
                    case ECutterPointIndex.TurningRight:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        return ComputeTurningCutterPoint(assembly, (a, b) => a + b, (a, b) => a);
                    // TurningDown and MillingDown share this case, and the assembly type decides
                    // which helper runs.
                    case ECutterPointIndex.TurningDown:
                    case ECutterPointIndex.MillingDown:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return ComputeMillingCutterPoint(assembly, _ => 0);
                        return ComputeTurningCutterPoint(assembly, (a, b) => a, (a, b) => a + b);
                    case ECutterPointIndex.TurningCenter:
                        if (assemblyType == EAssemblyType.Milling || assemblyType == EAssemblyType.LatheDrilling)
                            return null;
                        return ComputeTurningCutterPoint(assembly, (a, b) => a, (a, b) => a);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the cutter point turned by the assembly orientation. Milling assemblies and null
        /// points come back exactly as ComputeCutterPoint gave them.
        /// </summary>
        public static Point ComputeOrientedCutterPoint(this Assembly assembly)
        {
            int orientation = assembly.Parameters.Get<AssemblyOrientation>();
            var pnt = ComputeCutterPoint(assembly);
            if (assembly.IsMilling || pnt == null)
                return pnt;
            pnt = Transformer.RotatePoint(pnt, orientation);
            // The arc centre found here is the pivot for the turning branch. It is computed for
            // every non-milling assembly, even where it goes unused.
            var origin = ComputeCircleCenter(assembly, assembly.Root.Component as Holder, assembly.Root["Cutter"].Component as Cutter);
                        
            System.Windows.Point wp;

            // Rotating a point about itself leaves it in place, so for lathe drilling wp equals
            // the already rotated pnt.
            if (assembly.Parameters.Get<AssemblyType>(EUnitSystem.Metric) == EAssemblyType.LatheDrilling)
            {
                RotateTransform rt = new RotateTransform(-orientation, pnt.X, pnt.Y);
                wp = rt.Transform(pnt.ToWPoint());
            }
            else
            {
                // The pivot is the unrotated threading point turned by +orientation about the
                // origin. pnt is then turned by -orientation about that pivot, so at orientation 0
                // both transforms are identities and wp equals pnt.
                if (assembly.Parameters.Get<AssemblyType>(EUnitSystem.Metric) == EAssemblyType.Threading)
                {
                    var threadingPoint = ComputeThreadingCutterPoint(assembly);
                    var cntr = new RotateTransform(+orientation).Transform(new System.Windows.Point(threadingPoint.X, threadingPoint.Y));
                    var rt = new RotateTransform(-orientation, cntr.X, cntr.Y);

                    wp = rt.Transform(pnt.ToWPoint());
                }
                else if (assembly.Parameters.Get<AssemblyType>(EUnitSystem.Metric) == EAssemblyType.Grooving)
                {                    
                    // Grooving points get only the Transformer rotation, with no pivot step.
                    wp = pnt.ToWPoint();
                }
                else
                {
                    // Turning uses the same two-step rotation as threading, with the cutting-arc
                    // centre as the pivot.
                    var cntr = new RotateTransform(+orientation).Transform(new System.Windows.Point(origin.X, origin.Y));
                    var rt = new RotateTransform(-orientation, cntr.X, cntr.Y);
                    wp = rt.Transform(pnt.ToWPoint());
                }
            }

            // Only X and Y are carried back; Z is set to 0.
            return new Point(wp.X, wp.Y, 0);
        }
    }
}
