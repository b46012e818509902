/*
 * Builds the lists of dimension rulers drawn next to turning inserts, tool assemblies and milling
 * tools. Each public virtual Generate method reads parameter values either by name, as in
 * GetValue("SideLength"), or by parameter type, as in GetValue<InsertWidth>(), and works out ruler
 * endpoints in tool coordinates. It then hands those endpoints, with an offset built on
 * RulerDistance, to the ruler factory helpers of this partial class and returns a new list on
 * every call. The C, D, S and V inserts share GenerateRhombusInsertRulers and differ only in how
 * far the cutting-edge ruler is rotated. The assembly methods pick their rulers from the
 * IsIncomplete flag, and subclasses must supply CreateCornerRadiusRuler.
 */
#region Using directives

using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Shapes.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Point = ToolManager.Model.Geometry.Point;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;
using Vector = System.Windows.Vector;

#endregion

namespace ToolManager.ViewModel.Ruler {
    [Guid("11DFB0E7-7B64-46ED-B179-D9C25370419D")]
    public abstract partial class RulerGenerator {
        /// <summary>
        /// Distance between tool and the ruler.
        /// </summary>
        public double RulerDistance { get; protected set; }

        /// <summary>
        /// Gets the value from the tool view model that is responsible for @<paramref name="propertyName"/>.
        /// </summary>
        /// <remarks>Because this generator is going to be a chile of the respective tool view model, the View model should pass the method which is needed to obtain the values from its properties.</remarks>
        public Func<string, double?> ValueLookup { get; set; }

        /// <summary>Creates the corner radius ruler.</summary>
        /// <param name="points">The points of the corner radius</param>
        /// <param name="angles">The angles of the corner radius</param>
        /// <param name="bound">The bound of the main shape (needed to position the corner radius ruler text)</param>
        /// <param name="textPosition">The position of the ruler text</param>
        /// <param name="isTopCornerRadius">True if it is the ruler of the top corner radius, false otherwise</param>
        protected abstract ToolManager.ViewModel.Ruler.Ruler CreateCornerRadiusRuler(IEnumerable<System.Windows.Point> points, IEnumerable<double> angles,
            System.Windows.Point bound, ETextPosition textPosition, bool isTopCornerRadius);

        #region Turning insert holder rulers

        /// <summary>
        /// B insert, with three rulers. The length ruler runs from (0, CornerWidth) to the far
        /// corner (InsertLength, InsertWidth). The width ruler drops from that corner to the x-axis
        /// at InsertLength minus TriangleWidth. The fixing-hole ruler is centred on
        /// (InsertLength/2, InsertWidth/2). For example, with length 20, width 10 and hole 4, the
        /// hole ruler runs from (8, 5) to (12, 5). The horizontal rulers are offset by InsertWidth
        /// plus RulerDistance so that they clear the top edge.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertBRulers() {

            return new List<ToolManager.ViewModel.Ruler.Ruler>() {
                HorizontalCustomRuler<InsertLength>(new Point(0, GetValue("CornerWidth"), 0), new Point(GetValue<InsertLength>(), GetValue<InsertWidth>(), 0),  GetValue<InsertWidth>() + RulerDistance, false),
                VerticalCustomRuler<InsertWidth> (new Point(GetValue<InsertLength>(), GetValue<InsertWidth>(), 0), new Point(GetValue<InsertLength>() - GetValue("TriangleWidth"), 0, 0), RulerDistance + GetValue<InsertLength>(), false),
                HorizontalCustomRuler<FixingHoleDiameter> (new Point(GetValue<InsertLength>() / 2 - GetValue<FixingHoleDiameter>() / 2, GetValue<InsertWidth>() / 2, 0), new Point(GetValue<InsertLength>() / 2 + GetValue<FixingHoleDiameter>() / 2, GetValue<InsertWidth>() / 2, 0),  GetValue<InsertWidth>() + RulerDistance, false),

            };
        }

        /// <summary>
        /// The argument is the rotation handed to Transformer.RotateRuler for the cutting-edge
        /// ruler. C uses 10, D uses 35, S uses 0 and V uses 55.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertCRulers() =>
            GenerateRhombusInsertRulers(10);

        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertDRulers() =>
            GenerateRhombusInsertRulers(35);

        /// <summary>
        /// K insert. Every point is shifted by minus HorizontalDistanceToCorner and minus
        /// VerticalDistanceToCorner, so the rulers follow the shape wherever that corner lies. The
        /// edge ruler ends at SideLength minus the horizontal distance. The width ruler starts at
        /// that same end point and runs to a point InsertWidth lower, along the slope given by
        /// SlopeHorizontal.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertKRulers() {
            // Both distances are read once and reused in every endpoint below.
            var verticalDistance = GetValue("VerticalDistanceToCorner");
            var horizontalDistance = GetValue("HorizontalDistanceToCorner");

            return new List<ToolManager.ViewModel.Ruler.Ruler>() {
                HorizontalCustomRuler<TheoreticalCuttingEdgeLength>(new Point(-GetValue("TangentIntersectLengthAcute"), -verticalDistance, 0), new Point(GetValue("SideLength") - horizontalDistance, -verticalDistance, 0),  RulerDistance, false),
                VerticalCustomRuler<InsertWidth>(new Point(GetValue("SideLength") - horizontalDistance, -verticalDistance, 0), new Point(GetValue("SideLength") + GetValue("SlopeHorizontal") - GetValue("TangentIntersectLengthAcute") - horizontalDistance, -GetValue<InsertWidth>() - verticalDistance, 0), RulerDistance + GetValue("SideLength") + GetValue("SlopeHorizontal") - GetValue<CornerRadius>(), false)
            };
        }

        /// <summary>
        /// R round insert. Both rulers lie on y = 0 and share the offset InscribedCircleDiameter/2
        /// plus RulerDistance. The fixing-hole ruler is centred on D/2: with D = 12 and hole 4 it
        /// runs from x = 8 to x = 4, while the diameter ruler runs from 12 to 0.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertRRulers() {
            // These hold points, not directions, despite their names; each pair gives a ruler's
            // start and end.
            var vector1 = new Point(GetValue<InscribedCircleDiameter>(), 0, 0);
            var vector2 = new Point(0, 0, 0);
            var vector3 = new Point((GetValue<InscribedCircleDiameter>() - GetValue<FixingHoleDiameter>()) / 2, 0, 0);
            var vector4 = new Point(GetValue<InscribedCircleDiameter>() / 2 + GetValue<FixingHoleDiameter>() / 2, 0, 0);

            return new List<ToolManager.ViewModel.Ruler.Ruler>() {
                HorizontalCustomRuler<InscribedCircleDiameter>(vector1, vector2,  GetValue<InscribedCircleDiameter>() / 2 + RulerDistance, false),
                HorizontalCustomRuler<FixingHoleDiameter>(vector4, vector3,  GetValue<InscribedCircleDiameter>() / 2 + RulerDistance, false),
            };
        }

        /// <summary>
        /// L insert. The corner radius is taken off so the rulers line up with the rounded outline.
        /// With width 10, radius 1 and edge length 20, the edge ruler sits at y = 8 and runs from x
        /// = 0 to 20. The width ruler sits at x = 19 and runs from y = -1 to 9, which spans exactly
        /// the width of 10.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertLRulers() {
            var fillet = GetValue<CornerRadius>();
            var insertWidth = GetValue<InsertWidth>();
            var sideLength = GetValue<TheoreticalCuttingEdgeLength>();

            return new List<ToolManager.ViewModel.Ruler.Ruler>() {
                HorizontalCustomRuler<TheoreticalCuttingEdgeLength>(new Point(0, insertWidth - 2 * fillet, 0), new Point(sideLength, insertWidth - 2 * fillet, 0),  RulerDistance + insertWidth - fillet, false),
                VerticalCustomRuler<InsertWidth>(new Point(sideLength - fillet, -fillet, 0), new Point(sideLength - fillet, insertWidth - fillet, 0), RulerDistance + sideLength, false),
            };
        }

        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertSRulers() =>
            GenerateRhombusInsertRulers(0);

        /// <summary>
        /// T insert. The inscribed circle, its diameter ruler and the fixing-hole ruler all centre
        /// on (-SideLength, y), while the cutting-edge ruler runs along the x-axis from the origin
        /// to minus TheoreticalCuttingEdgeLength.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertTRulers() {
            var fixingHoleRadius = GetValue<FixingHoleDiameter>() / 2;
            var inscribedCircleRadius = GetValue<InscribedCircleDiameter>() / 2;
            // Math.Tan takes radians, so CornerAngle must already be in radians here. For example,
            // CornerAngle π/3 with SideLength 10 gives y = -tan(π/6)·10 ≈ -5.77.
            var y = -Math.Tan(GetValue("CornerAngle") / 2) * GetValue("SideLength");

            var rulerAt0 = HorizontalCustomRuler<InscribedCircleDiameter>(new Point(-GetValue("SideLength") - inscribedCircleRadius, y, 0), new Point(-GetValue("SideLength") + inscribedCircleRadius, y, 0),  RulerDistance, false);
            var circleDefaultCentre = new Point(-GetValue("SideLength"), y, 0);
            // The circle is added into the diameter ruler rather than the list, so the list holds
            // three entries and the circle is part of the first one.
            rulerAt0.Add(CreateCircularRuler(circleDefaultCentre, inscribedCircleRadius));

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                rulerAt0,
                HorizontalCustomRuler<FixingHoleDiameter>(new Point(-fixingHoleRadius - GetValue("SideLength"), y, 0), new Point(fixingHoleRadius - GetValue("SideLength"), y, 0), RulerDistance, false),
                HorizontalCustomRuler<TheoreticalCuttingEdgeLength>(new Point(0, 0, 0), new Point(-GetValue<TheoreticalCuttingEdgeLength>(), 0, 0), RulerDistance, false),
            };
        }

        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertVRulers() =>
            GenerateRhombusInsertRulers(55);

        /// <summary>
        /// W insert. The circle centre lies at the end of a side of length SideLength turned 10
        /// degrees, converted through ToRad. With SideLength 10 that gives x ≈ -9.85 and y ≈ 1.74.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningInsertWRulers() {
            var inscribedCircleRadius = GetValue<InscribedCircleDiameter>() / 2;
            var fixingHoleRadius = GetValue<FixingHoleDiameter>() / 2;

            var x = -GetValue("SideLength") * Math.Cos(10.0.ToRad());
            var y = GetValue("SideLength") * Math.Sin(10.0.ToRad());

            // The 1.004 factor widens the diameter ruler and its circle slightly beyond the true
            // radius. The ruler is drawn at y minus that widened radius, and its offset includes
            // y.
            var rulerAt0 = HorizontalCustomRuler<InscribedCircleDiameter>(new Point(-inscribedCircleRadius * 1.004 + x, y - inscribedCircleRadius * 1.004, 0),
                                                                new Point(inscribedCircleRadius * 1.004 + x, y - inscribedCircleRadius * 1.004, 0),  RulerDistance + y, false);
            var circleDefaultCentre = new Point(x, y - inscribedCircleRadius * 1.02, 0);
            rulerAt0.Add(CreateCircularRuler(circleDefaultCentre, inscribedCircleRadius * 1.004));

            var rulerAtX = HorizontalCustomRuler<TheoreticalCuttingEdgeLength>(new Point(x - GetValue<TheoreticalCuttingEdgeLength>(), y, 0), new Point(x, y, 0),  RulerDistance + y, false);
            // The edge ruler is first built level, ending at (x, y), and then turned by 10 about
            // that end so that it follows the same angle used to place x and y.
            rulerAtX = Transformer.RotateRuler(rulerAtX, 10, new Point(x, y, 0));

            // The fixing-hole ruler is centred at x, one inscribed radius below y, and is not
            // rotated.
            var closestArc = HorizontalCustomRuler<FixingHoleDiameter>(new Point(x - fixingHoleRadius, y - inscribedCircleRadius, 0), new Point(x + fixingHoleRadius, y - inscribedCircleRadius, 0),  RulerDistance + y, false);

            return new List<ToolManager.ViewModel.Ruler.Ruler> {
                rulerAt0,
                rulerAtX,
                closestArc,
            };
        }

        /// <summary>
        /// Generates a commonized ruler set of rhombus inserts (C, D, S, V).
        /// </summary>
        protected virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateRhombusInsertRulers(double theoreticalCuttingEdgeRotation = 0) {

            // Inscribed-circle ruler, running from (0, -TangentIntersectLengthAcute) to (-D,
            // -(UpperTriangleHeight + TangentIntersectLengthObtuse)). The circle added to it is
            // centred at (-D/2, -(UpperTriangleHeight + SideLength)/2) with radius D/2.
            var verticalAt0 = HorizontalCustomRuler<InscribedCircleDiameter>(new Point(0, -GetValue("TangentIntersectLengthAcute"), 0),
                                                                new Point(-GetValue<InscribedCircleDiameter>(), -GetValue("UpperTriangleHeight") - GetValue("TangentIntersectLengthObtuse"), 0),  RulerDistance, false);
            verticalAt0.Add(CreateCircularRuler(new Point(-GetValue<InscribedCircleDiameter>() / 2, -(GetValue("UpperTriangleHeight") + GetValue("SideLength")) / 2, 0), GetValue<InscribedCircleDiameter>() / 2));

            // The edge ruler spans from minus TheoreticalCuttingEdgeLength to the origin on the
            // x-axis. Rotating it about the origin keeps its end at the cutting corner; with a
            // rotation of 0, as for S, it stays level.
            var rulerAt0 = HorizontalCustomRuler<TheoreticalCuttingEdgeLength>(new Point(-GetValue<TheoreticalCuttingEdgeLength>(), 0, 0), new Point(0, 0, 0),  RulerDistance, false);
            rulerAt0 = Transformer.RotateRuler(rulerAt0, theoreticalCuttingEdgeRotation, new Point(0, 0, 0));

            // The fixing-hole ruler shares the circle's centre. Its x runs from -D/2 + d/2 to -D/2
            // - d/2, so D = 12 and d = 5 give -3.5 to -8.5. Its y equals the centre's -(SideLength
            // + UpperTriangleHeight)/2.
            var fixingHole = HorizontalCustomRuler<FixingHoleDiameter>(new Point(-GetValue<InscribedCircleDiameter>() / 2 + GetValue<FixingHoleDiameter>() / 2, -GetValue("SideLength") / 2 - GetValue("UpperTriangleHeight") / 2, 0),
                                                           new Point(-GetValue<InscribedCircleDiameter>() / 2 - GetValue<FixingHoleDiameter>() / 2, -GetValue("SideLength") / 2 - GetValue("UpperTriangleHeight") / 2, 0),  RulerDistance, false);

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                verticalAt0,
                rulerAt0,
                fixingHole,
            };
        }

        #endregion Turning insert holder rulers

        #region Assembly rulers

        /// <summary>
        /// IsIncomplete is compared exactly with 0. Any other value keeps only the
        /// functional-length ruler for milling, whereas the other assembly kinds below return an
        /// empty list.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateMillingAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultMillingAssemblyFunctionalLengthRuler(), DefaultMillingCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultMillingAssemblyFunctionalLengthRuler() };

            return mainParameters;
        }

        /// <summary>
        /// A complete turning assembly gets a functional-length ruler and the shared
        /// DefaultCutterPointRuler; an incomplete one gets no rulers.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateTurningAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultTurningAssemblyFunctionalLengthRuler(), DefaultCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler>();

            return mainParameters;
        }

        /// <summary>
        /// Same rule as turning, but with the threading-specific functional-length and cutter-point
        /// rulers.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateThreadingAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultThreadingAssemblyFunctionalLengthRuler(), DefaultThreadingCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler>();

            return mainParameters;
        }

        /// <summary>
        /// Same rule, with the grooving-specific pair of rulers.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateGroovingAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultGroovingAssemblyFunctionalLengthRuler(), DefaultGroovingCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler>();

            return mainParameters;
        }

        /// <summary>
        /// Parting has its own functional-length ruler but reuses DefaultCutterPointRuler, the same
        /// one turning uses.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GeneratePartingAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultPartingAssemblyFunctionalLengthRuler(), DefaultCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler>();

            return mainParameters;
        }

        /// <summary>
        /// Same rule, with the lathe-drilling pair of rulers.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateLatheDrillingAssemblyRulers() {
            var mainParameters = GetValue("IsIncomplete") == 0
                ? new List<ToolManager.ViewModel.Ruler.Ruler> { DefaultLatheDrillingAssemblyFunctionalLengthRuler(), DefaultLatheDrillingCutterPointRuler() }
                : new List<ToolManager.ViewModel.Ruler.Ruler>();

            return mainParameters;
        }

        #endregion Assembly rulers

        #region Mill rulers

        /// <summary>
        /// The corner radius is the horizontal distance between the tool axis and the start of the
        /// flute, and it is passed to most default rulers. The first shoulder-length ruler also
        /// takes the radial step (FluteDiameter - ShoulderDiameter)/2, so 10 and 8 give 1.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateBullNoseMillRulers() {
            var CR = GetValue<CornerRadius>();
            return new List<ToolManager.ViewModel.Ruler.Ruler>()
            {
            DefaultShaftDiameterRuler(),
            DefaultFluteDiameterRuler(CR),
            DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
            DefaultShoulderLengthRuler(CR , (GetValue<FluteDiameter>() - GetValue<ShoulderDiameter>()) / 2),
            DefaultShoulderDiameterRuler(CR),
            DefaultBodyLengthRuler(CR),
            DefaultShoulderLengthRuler(CR , 0),
            DefaultTaperLengthRuler(),
            DefaultFluteLengthRuler(CR , 0 , 0 )
            };
        }

        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateEndMillRulers() {
            // The corner type comes back as a double and is compared with the enum cast to int, so
            // only whole values can match a branch.
            var cornerType = GetValue("EndMillCornerType");
            var sharpOrRadialDistance = 0d; //distance between axis of tool and start of flute
            var customRulers = new List<ToolManager.ViewModel.Ruler.Ruler>();

            // Corner types Ball, Bull and Chamfer take the distance from the flute radius, the
            // corner radius or the chamfer distance. Any other value leaves the distance at 0 and
            // adds no chamfer ruler.
            if (cornerType == (int)EEndMillCornerType.Ball) {
                sharpOrRadialDistance = GetValue<FluteDiameter>() / 2;
            } else if (cornerType == (int)EEndMillCornerType.Bull) {
                sharpOrRadialDistance = GetValue<CornerRadius>();
            } else if (cornerType == (int)EEndMillCornerType.Chamfer) {
                sharpOrRadialDistance = GetValue<ChamferDistance>();
                // Adding the chamfer ruler before AddRange puts it first in the returned list.
                customRulers.Add(DefaultChamferDistanceRuler(0));
            }

            // The same nine default rulers as the bull nose mill. Here the corner-dependent
            // distance from the branches above replaces the fixed corner radius.
            var defaultRulers = new List<ToolManager.ViewModel.Ruler.Ruler>() {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(sharpOrRadialDistance),
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
                DefaultShoulderLengthRuler(sharpOrRadialDistance, 0 ),
                DefaultShoulderDiameterRuler(sharpOrRadialDistance),
                DefaultBodyLengthRuler(sharpOrRadialDistance),
                DefaultShoulderLengthRuler(sharpOrRadialDistance, 0),
                DefaultTaperLengthRuler(),
                DefaultFluteLengthRuler(sharpOrRadialDistance, 0, 0)
            };

            customRulers.AddRange(defaultRulers);
            return customRulers;
        }

        /// <summary>
        /// offsetX is the radial step from the tip to the flute: FluteDiameter 10 and TipDiameter 4
        /// give 3. offsetY is 0 when IsSingleAngled is 1; otherwise it is the flute-to-shaft step.
        /// The taper-angle ruler spans the two tip edges at BodyLength.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateChamferMillRulers() {
            var singelAngle = GetValue("IsSingleAngled");
            var offsetX = (GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2;
            var offsetY = singelAngle == 1 ? 0 : (GetValue<FluteDiameter>() - GetValue<ShaftDiameter>()) / 2;

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultTipDiameterRuler(),
                DefaultBodyLengthRuler(offsetX),
                DefaultShoulderLengthRuler(offsetX, 0),
                DefaultFluteLengthRuler(offsetX, offsetY, 0),
                CreateTaperAngleRuler(
                    new System.Windows.Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    new System.Windows.Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    false)
            };
        }

        /// <summary>
        /// b is the flute radius minus FluteTopRadius, and c is the larger of FluteTopRadius and
        /// the shaft radius. For example, FluteDiameter 20, FluteTopRadius 6 and shaft 8 give b = 4
        /// and c = 6. The shoulder-length ruler ends at x = -c and is pushed left by RulerDistance
        /// plus half of MaxWidth.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateDoveMillRulers() {
            var b = GetValue<FluteDiameter>() / 2 - GetValue("FluteTopRadius");
            var c = Math.Max(GetValue("FluteTopRadius"), GetValue<ShaftDiameter>() / 2);

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(GetValue<CornerRadius>()),
                DefaultBodyLengthRuler(GetValue<CornerRadius>()),
                DefaultFluteLengthRuler(GetValue<CornerRadius>(), b , 0),
                VerticalCustomRuler<ShoulderLength>(
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue<CornerRadius>(), GetValue<BodyLength>(), 0),
                    new Point(-c, GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0), - RulerDistance - GetValue("MaxWidth") / 2, false),
                CreateTaperAngleRuler(
                    new System.Windows.Point(GetValue("TaperStartX"), GetValue<BodyLength>() - GetValue("TaperStartY")),
                    new System.Windows.Point(-GetValue("TaperStartX"), GetValue<BodyLength>() - GetValue("TaperStartY")), false)
            };
        }

        /// <summary>
        /// Flat mill. Every corner offset is 0; only the shoulder-length ruler gets the radial step
        /// between the flute and the shoulder.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateFlatMillRulers() {
            var defaultRulers = new List<ToolManager.ViewModel.Ruler.Ruler> {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(0),
                DefaultBodyLengthRuler(0),
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
                DefaultShoulderLengthRuler(0 , (GetValue<FluteDiameter>() - GetValue<ShoulderDiameter>()) / 2),
                DefaultTaperLengthRuler(),
                DefaultFluteLengthRuler(0 , 0 , 0),
            };
            return defaultRulers;
        }

        /// <summary>
        /// b is the flute radius, and c is the larger of b and the shaft radius. Both vertical
        /// rulers therefore sit at -c - RulerDistance, to the left of whichever is wider. The taper
        /// angle is measured across the flute at BodyLength minus FluteHeightAfterChamfer.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateFaceMillRulers() {
            var b = GetValue<FluteDiameter>() / 2;
            var c = Math.Max(b, GetValue<ShaftDiameter>() / 2);

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(GetValue("FluteHeightAfterChamfer")),
                DefaultBodyLengthRuler(b - GetValue<TipDiameter>() / 2),
                HorizontalCustomRuler<TipDiameter>(new Point(- GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0), new Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0), GetValue<BodyLength>() + RulerDistance, false),
                CreateTaperAngleRuler(new System.Windows.Point(-b, GetValue<BodyLength>() - GetValue("FluteHeightAfterChamfer")), new System.Windows.Point(b, GetValue<BodyLength>() - GetValue("FluteHeightAfterChamfer")), false),
                VerticalCustomRuler<FluteLength>(new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0), new Point(-b, GetValue<BodyLength>() - GetValue<FluteLength>(), 0), - c - RulerDistance, false),
                VerticalCustomRuler<ShoulderLength>(new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0), new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0), - c - RulerDistance, false),
            };
        }

        /// <summary>
        /// diameterOfShaft uses the shoulder diameter when there is a taper and otherwise the wider
        /// of shoulder and shaft. The shoulder-length ruler ends on that width.
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateLollipopMillRulers() {
            var diameterOfShaft = GetValue<TaperLength>() > 0 ? GetValue<ShoulderDiameter>() : Math.Max(GetValue<ShoulderDiameter>(), GetValue<ShaftDiameter>());
            var heightFromSegmentToCenter = GetValue("HeightFromSegmentToCenter");
            // When FluteLength is below FluteDiameter/2 + HeightFromSegmentToCenter, the flute
            // ends on the ball. Its half-chord at depth L in a circle of diameter D is √(L(D−L)),
            // so the offset is the radius minus that. D = 10 and L = 2 give 5 − 4 = 1; in the
            // other case the offset is the flute-to-shoulder step.
            var offset = GetValue<FluteLength>() < GetValue<FluteDiameter>() / 2 + heightFromSegmentToCenter ? GetValue<FluteDiameter>() / 2 - Math.Sqrt(GetValue<FluteLength>() * (GetValue<FluteDiameter>() - GetValue<FluteLength>())) : GetValue<FluteDiameter>() / 2 - GetValue<ShoulderDiameter>() / 2;

            return new List<ToolManager.ViewModel.Ruler.Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultBodyLengthRuler(GetValue<FluteDiameter>() / 2),
                DefaultFluteDiameterRuler(GetValue<FluteDiameter>() / 2),
                DefaultShoulderLengthRuler(GetValue<FluteDiameter>() / 2, 0),
                DefaultFluteLengthRuler(GetValue<FluteDiameter>() / 2, offset, 0),

                VerticalLeftRuler<TaperLength>(new Point(-GetValue<ShaftDiameter>() / 2 , GetValue<BodyLength>() - GetValue<ShoulderLength>() - GetValue<TaperLength>(), 0),
                                                                  new Point(-GetValue<ShoulderDiameter>() / 2 , GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0)),
                VerticalCustomRuler<ShoulderLength>(new Point(0, GetValue<BodyLength>(), 0), new Point(-diameterOfShaft / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0),  - RulerDistance - GetValue("MaxWidth") / 2, false),
                HorizontalCustomRuler<ShoulderDiameter>(new Point(GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - GetValue<FluteDiameter>(), 0), new Point(-GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - GetValue<FluteDiameter>(), 0), GetValue<BodyLength>() + RulerDistance, false)
            };
        }

        #endregion Mill rulers

        #region High feed mill rulers

        /// <summary>
        /// High feed mill. The two angle rulers are built directly from CreateAngular with an apex,
        /// a reference vector, a second vector and a distance of twice RulerDistance. For w1, the
        /// vectors (1, 0) and (cos a, -sin a) enclose UpperTaperAngle a below the horizontal; a =
        /// 30° gives (0.866, -0.5).
        /// </summary>
        public virtual IList<ToolManager.ViewModel.Ruler.Ruler> GenerateHighFeedMillRulers() {
            ToolManager.ViewModel.Ruler.Ruler w1 = new ToolManager.ViewModel.Ruler.Ruler(typeof(UpperTaperAngle),
                CreateAngular(
                    new System.Windows.Point(GetValue("w1"), GetValue<BodyLength>()),
                    new Vector(1, 0),
                    new Vector(Math.Cos(GetValue<UpperTaperAngle>().ToRad()),
                                -Math.Sin(GetValue<UpperTaperAngle>().ToRad())),
                    2 * RulerDistance
            ));

            // The apex sits on the flute radius, h7 below BodyLength. The reference points
            // straight down, and (-sin a, -cos a) is turned by ReliefTaperAngle away from it
            // toward negative x.
            ToolManager.ViewModel.Ruler.Ruler h7 = new ToolManager.ViewModel.Ruler.Ruler(typeof(ReliefTaperAngle),
                CreateAngular(
                    new System.Windows.Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue("h7")),
                    new Vector(0, -1),
                    new Vector(-Math.Sin(GetValue<ReliefTaperAngle>().ToRad()),
                                -Math.Cos(GetValue<ReliefTaperAngle>().ToRad())),
                    2 * RulerDistance
            ));
            // Several rulers take the tip-to-flute radial step FluteDiameter/2 - TipDiameter/2.
            // The flute-length ruler also takes the flute radius minus TopFluteWidth, and the two
            // angle rulers come last.
            return new List<ToolManager.ViewModel.Ruler.Ruler>()
            {
                DefaultShaftDiameterRuler(),
                DefaultTipDiameterRuler(),
                DefaultShoulderDiameterRuler(0),
                DefaultShoulderLengthRuler (GetValue<FluteDiameter>()/2-GetValue<TipDiameter>()/2, 0 ),
                DefaultFluteDiameterRuler(GetValue("h5")),
                DefaultBodyLengthRuler(GetValue<FluteDiameter>()/2-GetValue<TipDiameter>()/2),
                DefaultFluteLengthRuler(GetValue<FluteDiameter>()/2-GetValue<TipDiameter>()/2 , GetValue<FluteDiameter>()/2-GetValue("TopFluteWidth") , 0 ),
                w1,
                h7,
            };
        }

        #endregion High feed mill rulers
    }
}
