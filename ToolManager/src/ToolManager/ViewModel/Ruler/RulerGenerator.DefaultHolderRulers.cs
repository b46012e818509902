/*
 * Builds the default measurement annotations for tool holder and assembly drawings: dimension
 * rulers, cutter-point crosses, angle arcs and an insert circle. Each method reads parameter
 * values through GetValue or TryGetValue, either by parameter type or by string key. It turns them
 * into anchor points plus an offset and hands these to VerticalCustomRuler, HorizontalCustomRuler,
 * CreateAngular or CreateCircularRuler. Results are rotated by AssemblyOrientation or mirrored
 * when the Orientation value converts to true. Offsets push each ruler outward by RulerDistance,
 * and the list builders gather several rulers for one holder type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using Point = ToolManager.Model.Geometry.Point;
using Vector = System.Windows.Vector;

namespace ToolManager.ViewModel.Ruler
{

    /// <summary>
    /// Estructura básica de un generador de reglas desde un modelo
    /// </summary>
    public abstract partial class RulerGenerator
    {

        #region MillHolder
        #region Ruler Generators
        /// <summary>
        /// Vertical TotalLength ruler on the left side, from the top edge at -TopWidth/2 to the
        /// bottom edge at -BottomWidth/2. It sits left of the widest part: MaxWidth 40 and
        /// RulerDistance 5 put it at x = -25. It is neither rotated nor mirrored.
        /// </summary>
        protected Ruler DefaultMillingHolderTotalLengthRuler()
        {
            return VerticalCustomRuler<TotalLength>(new Point(-GetValue("TopWidth")/2, 0, 0),
                new Point(-GetValue("BottomWidth")/2, GetValue<TotalLength>(), 0),
                -GetValue("MaxWidth")/2 - RulerDistance, false);
        }
        #endregion
        #endregion
        #region MillingTool
        /// <summary>
        /// Mirror image of the milling holder ruler, on the right side at +MaxWidth/2 +
        /// RulerDistance. It measures FunctionalLength and is then rotated to the assembly's
        /// orientation.
        /// </summary>
        protected Ruler DefaultMillingAssemblyFunctionalLengthRuler()
        {
            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("BottomWidth")/2, GetValue<FunctionalLength>(), 0),
                GetValue("MaxWidth")/2 + RulerDistance, false).RotateRuler(GetValue<AssemblyOrientation>());
        }
        #endregion
        #region LatheHolder
        #region Ruler Generators
        /// <summary>
        /// The ruler ends at the tip marker (TipRulerX, TipRulerY) rather than at FunctionalLength
        /// straight below the top.
        /// </summary>
        protected Ruler DefaultTurningAssemblyFunctionalLengthRuler()
        {
            // A flipped assembly takes the absolute value of its leftmost bound, so the x stays
            // positive. For example, MinBoundX -30 with RulerDistance 5 gives 35. Otherwise the
            // rightmost bound is used.
            var rulerX = Convert.ToBoolean(TryGetValue<Orientation>()) ? Math.Abs(GetValue("MinBoundX")) : GetValue("MaxBoundX");
            rulerX += RulerDistance;

            // The same Orientation flag goes in as the last argument, and the result is rotated by
            // AssemblyOrientation.
            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("TipRulerX"), GetValue("TipRulerY"), 0), rulerX,
                Convert.ToBoolean(TryGetValue<Orientation>())).RotateRuler(GetValue<AssemblyOrientation>());
        }

        /// <summary>
        /// Same placement rule as the turning assembly: bound-based x plus RulerDistance, ending at
        /// the tip marker, with the Orientation flag passed through.
        /// </summary>
        protected Ruler DefaultThreadingAssemblyFunctionalLengthRuler()
        {
            var rulerX = Convert.ToBoolean(TryGetValue<Orientation>()) ? Math.Abs(GetValue("MinBoundX")) : GetValue("MaxBoundX");
            rulerX += RulerDistance;

            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("TipRulerX"), GetValue("TipRulerY"), 0), rulerX,
                Convert.ToBoolean(TryGetValue<Orientation>())).RotateRuler(GetValue<AssemblyOrientation>());
        }

        /// <summary>
        /// Same placement rule as the turning assembly, applied to grooving assemblies.
        /// </summary>
        protected Ruler DefaultGroovingAssemblyFunctionalLengthRuler()
        {
            var rulerX = Convert.ToBoolean(TryGetValue<Orientation>()) ? Math.Abs(GetValue("MinBoundX")) : GetValue("MaxBoundX");
            rulerX += RulerDistance;

            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("TipRulerX"), GetValue("TipRulerY"), 0), rulerX,
                Convert.ToBoolean(TryGetValue<Orientation>())).RotateRuler(GetValue<AssemblyOrientation>());
        }

        /// <summary>
        /// Unlike the other lathe rulers, this one reads no bounds or tip marker and never passes
        /// the Orientation flag. The offset uses the full MaxWidth, not half: MaxWidth 20 with
        /// RulerDistance 5 gives x = 25.
        /// </summary>
        protected Ruler DefaultLatheDrillingAssemblyFunctionalLengthRuler()
        {

            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("BottomWidth")/2, GetValue<FunctionalLength>(), 0),
                GetValue("MaxWidth") + RulerDistance, false).RotateRuler(GetValue<AssemblyOrientation>());
        }

        /// <summary>
        /// Same placement rule as the turning assembly, applied to parting assemblies.
        /// </summary>
        protected Ruler DefaultPartingAssemblyFunctionalLengthRuler()
        {
            var rulerX = Convert.ToBoolean(TryGetValue<Orientation>()) ? Math.Abs(GetValue("MinBoundX")) : GetValue("MaxBoundX");
            rulerX += RulerDistance;

            return VerticalCustomRuler<FunctionalLength>(new Point(GetValue("TopWidth")/2, 0, 0),
                new Point(GetValue("TipRulerX"), GetValue("TipRulerY"), 0), rulerX,
                Convert.ToBoolean(TryGetValue<Orientation>())).RotateRuler(GetValue<AssemblyOrientation>());
        }
        #endregion
        #endregion
        #region Component Ruler Generators

        /// <summary>
        /// Marks the cutter point with a cross whose size is half of RulerDistance, tagged as a
        /// CutterPoint ruler.
        /// </summary>
        protected Ruler DefaultLatheDrillingCutterPointRuler()
        {
            // Read by string key here, while the length rulers read it through
            // GetValue<AssemblyOrientation>().
            double actualOrientation = GetValue("AssemblyOrientation");

            var cutterPoint = new Point(GetValue("CutterPointX"), GetValue("CutterPointY"));

            cutterPoint = Transformer.RotatePoint(cutterPoint, actualOrientation);
            // The WPF RotateTransform takes degrees. It pivots on the already rotated cutter point
            // and turns by the negative orientation.
            var myTransf = new RotateTransform(-actualOrientation, cutterPoint.X, cutterPoint.Y);
            var transformed = myTransf.Transform(cutterPoint.ToWPoint());
            return new Ruler(typeof(CutterPoint), new List<IRulerRenderElement>
            {
                new Cross(transformed, RulerDistance/2)
            });
        }

        /// <summary>
        /// Only rotates the cutter point by the assembly orientation through
        /// Transformer.RotatePoint, with no WPF counter-rotation.
        /// </summary>
        protected Ruler DefaultThreadingCutterPointRuler()
        {
            var actualOrientation = GetValue("AssemblyOrientation");

            var transformedPoint =
                Transformer.RotatePoint(new Point(GetValue("CutterPointX"), GetValue("CutterPointY")), actualOrientation)
                    .ToWPoint();
            return new Ruler(typeof(CutterPoint), new List<IRulerRenderElement>
            {
                new Cross(transformedPoint, RulerDistance/2)
            });
        }

        /// <summary>
        /// Rotates the cutter point by the orientation, then turns it back by the same angle around
        /// a rotated CPCenter pivot.
        /// </summary>
        protected Ruler DefaultCutterPointRuler()
        {
            var actualOrientation = GetValue("AssemblyOrientation");

            var cutterPoint = new Point(GetValue("CutterPointX"), GetValue("CutterPointY"));

            cutterPoint = Transformer.RotatePoint(cutterPoint, actualOrientation);
            // The CPCenter point is rotated about the origin. With 90 degrees, (10, 0) becomes (0,
            // 10). If both CPCenter values read 0, the pivot stays at the origin.
            var cpCenter = new RotateTransform(actualOrientation)
                .Transform(new System.Windows.Point(TryGetValue("CPCenterX"), TryGetValue("CPCenterY")));
            var myTransf = new RotateTransform(-actualOrientation, cpCenter.X, cpCenter.Y);
            var transformed = myTransf.Transform(cutterPoint.ToWPoint());
            return new Ruler(typeof(CutterPoint), new List<IRulerRenderElement>
            {
                new Cross(transformed, RulerDistance/2)
            });
        }

        /// <summary>
        /// Same as the threading cutter point: a single rotation, then a cross.
        /// </summary>
        protected Ruler DefaultMillingCutterPointRuler()
        {
            var actualOrientation = GetValue("AssemblyOrientation");

            var transformedPoint =
                Transformer.RotatePoint(new Point(GetValue("CutterPointX"), GetValue("CutterPointY")), actualOrientation)
                    .ToWPoint();
            return new Ruler(typeof(CutterPoint), new List<IRulerRenderElement>
            {
                new Cross(transformedPoint, RulerDistance/2)
            });
        }

        /// <summary>
        /// Same as the threading cutter point: a single rotation, then a cross.
        /// </summary>
        protected Ruler DefaultGroovingCutterPointRuler()
        {
            var actualOrientation = GetValue("AssemblyOrientation");

            var transformedPoint =
                Transformer.RotatePoint(new Point(GetValue("CutterPointX"), GetValue("CutterPointY")), actualOrientation)
                    .ToWPoint();

            return new Ruler(typeof(CutterPoint), new List<IRulerRenderElement>
            {
                new Cross(transformedPoint, RulerDistance/2)
            });
        }

        #region ShankWidth
        /// <summary>
        /// The shank is centered on x = 0, so the ruler spans from +ShankWidth/2 to -ShankWidth/2
        /// at y = 0; ShankWidth 20 spans 10 to -10. The ruler is placed RulerDistance below the
        /// base.
        /// </summary>
        protected Ruler DefaultShankWidthRuler()
        {
            return HorizontalCustomRuler<ShankWidth>(new Point(GetValue<ShankWidth>()/2, 0, 0),
                new Point(-GetValue<ShankWidth>()/2, 0, 0),
                -RulerDistance, false);
        }
        #endregion
        #region ShankDiameter
        /// <summary>
        /// Same as the shank width ruler, using ShankDiameter for round shanks.
        /// </summary>
        protected Ruler DefaultShankDiameterRuler()
        {
            return HorizontalCustomRuler<ShankDiameter>(new Point(GetValue<ShankDiameter>()/2, 0, 0),
                new Point(-GetValue<ShankDiameter>()/2, 0, 0),
                -RulerDistance, false);
        }
        #endregion
        #region HeadTopAngle
        protected Ruler DefaultHeadTopAngleRuler(double cuttingAngle)
        {
            // Falls back through the widths: FunctionalWidth if nonzero, else HeadWidth, else
            // ShankWidth, else ShankDiameter.
            var width = TryGetValue<FunctionalWidth>() == 0
                ? (TryGetValue<HeadWidth>() == 0
                    ? (TryGetValue<ShankWidth>() == 0 ? GetValue<ShankDiameter>() : GetValue<ShankWidth>())
                    : GetValue<HeadWidth>())
                : GetValue<FunctionalWidth>();
            // cuttingAngle is in radians, since it is subtracted from PI alongside the converted
            // HeadTopAngle. For example, cuttingAngle PI/2 and HeadTopAngle 30 degrees give PI/3,
            // that is 60 degrees.
            var angle1 =
                Math.PI -
                cuttingAngle -
                GetValue<HeadTopAngle>().ToRad();
            // The shank is either round or square. A zero diameter means the width is used, and
            // half of it is the distance from the centerline to the shank's left edge.
            var offsetX = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();

            // The apex is at the top of the head, measured from the shank's left edge. The arc
            // opens between direction angle1 and the cutting-edge direction, and its radius term
            // scales with ShankLength.
            var ruler1 = new Ruler(typeof(HeadTopAngle), CreateAngular(
                new System.Windows.Point(width - offsetX/2,
                    GetValue<HeadLength>() + GetValue<ShankLength>()),
                new Vector(Math.Cos(angle1), Math.Sin(angle1)),
                new Vector(-Math.Cos(cuttingAngle), Math.Sin(cuttingAngle)),
                -0.15*GetValue<ShankLength>()));
            // Flipped holders get the mirrored ruler, so the arc lands on the drawn side.
            if (Convert.ToBoolean(TryGetValue<Orientation>()))
                ruler1 = ruler1.MirrorRuler(true, false);
            return ruler1;
        }
        #endregion
        #region HeadSideAngle
        protected Ruler DefaultHeadSideAngleRuler()
        {
            // Uses the same round-or-square shank choice as the top angle ruler.
            var offsetX = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();
            // Arc between the horizontal leftward direction and the HeadTopAngle slope, with its
            // apex at the head's top corner (HeadWidth from the shank's left edge). It is tagged
            // with the HeadTopAngle type.
            var ruler2 = new Ruler(typeof(HeadTopAngle), CreateAngular(
                new System.Windows.Point(GetValue<HeadWidth>() - offsetX/2,
                    GetValue<HeadLength>() + GetValue<ShankLength>()),
                new Vector(-1, 0),
                new Vector(-Math.Cos(GetValue<HeadTopAngle>().ToRad()), -Math.Sin(GetValue<HeadTopAngle>().ToRad())),
                0));
            if (Convert.ToBoolean(TryGetValue<Orientation>()))
                ruler2 = ruler2.MirrorRuler(true, false);
            return ruler2;
        }
        #endregion
        protected Ruler DefaultShankLengthRuler()
        {
            // The ruler runs along the shank's right edge, from ShankLength down to 0, and is
            // offset RulerDistance further right.
            var offsetX = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();
            return VerticalCustomRuler<ShankLength>(new Point(offsetX/2, GetValue<ShankLength>(), 0),
                new Point(offsetX/2, 0, 0), offsetX/2 + RulerDistance, false);
        }
        #region FunctionalWidthAngleDefined
        protected Ruler DefaultFunctionalWidthAngleDefinedRuler(double cuttingAngle)
        {
            // Same angle as in the top angle ruler, in radians.
            var angle1 =
                Math.PI -
                cuttingAngle -
                GetValue<HeadTopAngle>().ToRad();
            var offsetY = GetValue<ShankLength>() + GetValue<HeadLength>();
            // Despite its name, this value is a vertical drop: the rise of the slope across
            // FunctionalWidth. An angle1 of PI/4 with FunctionalWidth 25 gives 25. Values of
            // angle1 near PI/2 make it very large.
            var offsetX = Math.Tan(angle1)*GetValue<FunctionalWidth>();
            var subOffsetX = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();
            // Spans from the shank's left edge, lowered by the drop, to the functional tip at the
            // top of the head. The ruler line sits RulerDistance above the head.
            return HorizontalCustomRuler<FunctionalWidth>(new Point(-subOffsetX/2, offsetY - offsetX, 0),
                new Point(GetValue<FunctionalWidth>() - subOffsetX/2, offsetY, 0),
                offsetY + RulerDistance, Convert.ToBoolean(TryGetValue<Orientation>()));
        }
        #endregion
        #region FunctionalWidthValueDefined
        protected Ruler DefaultFunctionalWidthValueDefinedRuler(double offsetY)
        {
            // Head top height. The caller supplies the vertical drop directly instead of deriving
            // it from the angle.
            var altura = GetValue<ShankLength>() + GetValue<HeadLength>();
            var subOffsetX = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();
            return HorizontalCustomRuler<FunctionalWidth>(new Point(-subOffsetX/2, altura - offsetY, 0),
                new Point(GetValue<FunctionalWidth>() - subOffsetX/2, altura, 0),
                altura + RulerDistance, Convert.ToBoolean(TryGetValue<Orientation>()));
        }
        #endregion

        protected Ruler DefaultHolderTotalLengthRuler()
        {
            // Flipped holders draw on the negative side. TopWidth, BottomWidth and MaxWidth are
            // used whole here, not halved as in the milling ruler. MaxWidth 30 with RulerDistance
            // 5, flipped, gives x = -35.
            var direction = Convert.ToBoolean(TryGetValue<Orientation>()) ? -1 : 1;
            return VerticalCustomRuler<TotalLength>(new Point(direction*GetValue("TopWidth"), 0, 0),
                new Point(direction*GetValue("BottomWidth"), GetValue<TotalLength>(), 0),
                direction*(GetValue("MaxWidth") + RulerDistance), false);
        }

        protected List<Ruler> DefaultHeadTopAngleHolderRulers(double cuttingAngle)
        {
            // cuttingAngle is passed to the head width, top angle and angle-defined functional
            // width rulers. The head length ruler gets 0.
            return new List<Ruler>
            {
                DefaultHeadLengthRuler(0),
                DefaultHeadWidthRuler(cuttingAngle),
                DefaultHeadTopAngleRuler(cuttingAngle),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultFunctionalWidthAngleDefinedRuler(cuttingAngle),
                DefaultHolderTotalLengthRuler()
            };
        }

        /// <summary>
        /// Places an empty, centered text a step away from p along the angle, given in degrees. The
        /// step is wider horizontally (2.2 x RulerDistance) than vertically (1.5 x RulerDistance);
        /// 90 degrees moves only 1.5 x RulerDistance in y. Point is a struct, so the Offset changes
        /// only this local copy.
        /// </summary>
        protected Render.Text ArrowText(System.Windows.Point p, double angle)
        {
            p.Offset(Math.Cos(angle.ToRad())*RulerDistance*2.2,
                -Math.Sin(angle.ToRad())*RulerDistance*1.5);
            return new Render.Text(p, ETextPosition.Center, "");
        }

        #region insertR helpers
        /// <summary>
        /// Nonzero Orientation means the holder is drawn mirrored.
        /// </summary>
        private bool IsHolderFlipped()
        {
            return Convert.ToBoolean(TryGetValue<Orientation>());
        }

        /// <summary>
        /// Reads the same Orientation value as IsHolderFlipped, but is visible to derived classes.
        /// </summary>
        protected bool IsInsertFlipped()
        {
            return Convert.ToBoolean(TryGetValue<Orientation>());
        }

        protected List<Ruler> InsertRHolderGS()
        {
            var list = new List<Ruler>();

            // Height of the head's top, the reference for every ruler below.
            var cuttingDepthFinishing = GetValue<HeadLength>() + GetValue<ShankLength>();
            var heightOfHeadBackTriangle = GetValue("HeightOfHeadBackTriangle");
            // Half the expected insert diameter, used as the circle radius throughout.
            var diameter = GetValue<ExpectedInsertDiameter>()/2;
            var heightOfHeadTopTriangle = GetValue("HeightOfHeadTopTriangle");
            var heightOfUpperHeadTopTriangle = GetValue("HeightOfUpperHeadTopTriangle");

            // All width rulers start at the shank's left edge, at a base height derived from the
            // triangle heights. With top 100 and heights 10, 4 and 6, the base is 100 - 10 + 4 - 6
            // = 88. The secondary width ends 6 higher, at 94.
            list.Add(HorizontalCustomRuler<FunctionalWidthSecondary>(
                new Point(-GetValue<ShankWidth>()/2,
                    cuttingDepthFinishing - heightOfHeadTopTriangle + heightOfUpperHeadTopTriangle - heightOfHeadBackTriangle,
                    0),
                new Point(GetValue<FunctionalWidthSecondary>() - GetValue<ShankWidth>()/2,
                    cuttingDepthFinishing - heightOfHeadTopTriangle + heightOfUpperHeadTopTriangle, 0), cuttingDepthFinishing + RulerDistance, IsHolderFlipped()));

            // The head width ends below the insert circle's center, lowered further by
            // InsertRHeightOfFrontTriangle.
            list.Add(HorizontalCustomRuler<HeadWidth>(
                new Point(-GetValue<ShankWidth>()/2, cuttingDepthFinishing - heightOfHeadTopTriangle + heightOfUpperHeadTopTriangle - heightOfHeadBackTriangle,
                    0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>()/2,
                    cuttingDepthFinishing - diameter - GetValue("InsertRHeightOfFrontTriangle"), 0),
                cuttingDepthFinishing + RulerDistance, IsHolderFlipped()));

            // The functional width ends at the height of the insert circle's center.
            list.Add(HorizontalCustomRuler<FunctionalWidth>(
                new Point(-GetValue<ShankWidth>()/2,
                    cuttingDepthFinishing - heightOfHeadTopTriangle + heightOfUpperHeadTopTriangle - heightOfHeadBackTriangle,
                    0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2,
                    cuttingDepthFinishing - diameter, 0), cuttingDepthFinishing + RulerDistance, IsHolderFlipped()));

            // Runs from the head's base corner to the top of the head above the circle center. It
            // is offset past the functional width edge.
            list.Add(VerticalCustomRuler<HeadLength>(
                new Point(-GetValue<ShankWidth>()/2 + GetValue<HeadWidth>(), GetValue<ShankLength>(), 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - diameter, cuttingDepthFinishing, 0),
                GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 + RulerDistance, IsHolderFlipped()));

            // Ends below the insert circle's center, at TotalLength. TopWidth is used unhalved as
            // the start x.
            list.Add(VerticalCustomRuler<TotalLength>(new Point(GetValue("TopWidth"), 0, 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - diameter, GetValue<TotalLength>(), 0),
                GetValue("BottomWidth") + RulerDistance, IsHolderFlipped()));


            //Circular to represent Radius
            var circleCenterY = cuttingDepthFinishing - diameter;
            // Sets the circle inside the functional extent, with its right edge at FunctionalWidth
            // - ShankWidth/2 and its top at the head's top. FunctionalWidth 30, ShankWidth 20 and
            // diameter 12 give radius 6 and center x 14.
            var circleCenterX = GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - diameter;

            // Diameter ruler across the circle center, built unflipped. The circle is added to it
            // first, so the mirroring below moves both together.
            var expectedInsertRadiusRuler = HorizontalCustomRuler<ExpectedInsertDiameter>(new Point(circleCenterX - diameter, circleCenterY, 0),
                new Point(circleCenterX + diameter, circleCenterY, 0),
                cuttingDepthFinishing + RulerDistance, false);
            var center = new Point(circleCenterX, circleCenterY, 0);
            expectedInsertRadiusRuler.Add(CreateCircularRuler(center, diameter));
            if (IsHolderFlipped())
                expectedInsertRadiusRuler = expectedInsertRadiusRuler.MirrorRuler(true, false);
            list.Add(expectedInsertRadiusRuler);
            // Arc at the functional tip, raised by the upper top triangle's height. It opens
            // between straight down and the (90 - HeadTopAngle) degree direction, with a radius
            // that grows with that height.
            var ruler1 = new Ruler(typeof(HeadTopAngle), CreateAngular(
                new System.Windows.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2,
                    GetValue<ShankLength>() + GetValue<HeadLength>() + heightOfUpperHeadTopTriangle),
                new Vector(0, -1),
                new Vector(-Math.Cos((90 - GetValue<HeadTopAngle>()).ToRad()),
                    -Math.Sin((90 - GetValue<HeadTopAngle>()).ToRad())),
                heightOfUpperHeadTopTriangle*1.2 + RulerDistance*3));
            if (IsHolderFlipped())
                ruler1 = ruler1.MirrorRuler(true, false);
            list.Add(ruler1);
            return list;
        }

        protected List<Ruler> InsertRHolderADO()
        {
            var list = new List<Ruler>();

            // Half the difference between the two functional widths; FunctionalWidth 30 and
            // FunctionalWidthSecondary 20 give 5. The rulers use it to pull the tip in from the
            // outer width and down from the head top.
            var offset = (GetValue<FunctionalWidth>() - GetValue<FunctionalWidthSecondary>())/2;

            // Each width ruler starts at the shank's left edge at the top of the shank. All of
            // them are drawn RulerDistance above the head.
            list.Add(HorizontalCustomRuler<HeadWidth>(new Point(-GetValue<ShankWidth>()/2, GetValue<ShankLength>(), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>()/2, GetValue<ShankLength>(), 0),
                GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()));

            // Ends at the outer functional edge, lowered by the offset.
            list.Add(HorizontalCustomRuler<FunctionalWidth>(new Point(-GetValue<ShankWidth>()/2, GetValue<ShankLength>(), 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2, GetValue<ShankLength>() + GetValue<HeadLength>() - offset, 0),
                GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()));

            // Ends at the secondary width, at the same lowered height as the outer width.
            list.Add(HorizontalCustomRuler<FunctionalWidthSecondary>(new Point(-GetValue<ShankWidth>()/2, GetValue<ShankLength>(), 0),
                new Point(GetValue<FunctionalWidthSecondary>() - GetValue<ShankWidth>()/2,
                    GetValue<ShankLength>() + GetValue<HeadLength>() - offset, 0),
                GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()));

            // From the tip point, moved in by the offset at the head top, down to the head's base
            // corner. It is placed right of HeadWidth.
            list.Add(VerticalCustomRuler<HeadLength>(
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - offset,
                    GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>()/2, GetValue<ShankLength>(), 0),
                GetValue<HeadWidth>() - GetValue<ShankWidth>()/2 + RulerDistance, IsHolderFlipped()));

            // Measures the maximum cutting depth straight down from the head top at the outer
            // functional edge. It starts from the same tip point as the head length ruler.
            list.Add(VerticalCustomRuler<CuttingDepthMaximum>(
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - offset,
                    GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2,
                    GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue<CuttingDepthMaximum>(), 0),
                GetValue<HeadWidth>() - GetValue<ShankWidth>()/2 + RulerDistance, IsHolderFlipped()));

            // Ends at TotalLength below the tip point and is placed right of the unhalved
            // MaxWidth.
            list.Add(VerticalCustomRuler<TotalLength>(new Point(GetValue("TopWidth"), 0, 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>()/2 - offset, GetValue<TotalLength>(), 0),
                GetValue("MaxWidth") + RulerDistance, IsHolderFlipped()));

            return list;
        }

        #endregion
        #endregion
    }
}
