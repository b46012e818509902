/*
 * Builds the dimension rulers drawn over threading, thread-milling and parting insert sketches,
 * reading sizes through GetValue and TryGetValue and returning a list of Ruler objects. The
 * triangular layout is built once in GenerateTriangleThreadingInsertRulers. There, each thread
 * mark is made for one edge, moved to the first thread start and then copied by rotating it +120
 * and -120 degrees about the inscribed circle centre, so it appears on all three edges. The
 * external and internal triangle variants reuse that list and shift every ruler left by the
 * inscribed radius; the internal one also turns and mirrors the thread-related rulers. The square,
 * multi-point and parting methods build their rulers directly from their own parameter names.
 */
namespace ToolManager.ViewModel.Ruler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model.Geometry;
    using Model.Parameters;
    using Render;
    using Extensions;
    using Helpers;

    using Point = System.Windows.Point;

    public abstract partial class RulerGenerator
    {
        /// <summary>
        /// Produces the rulers for a triangular threading insert in its own coordinates, where the
        /// inscribed circle centre sits at (ICCenterX, ICCenterY). The list order is fixed:
        /// inscribed diameter, ProfileDistanceEx, pitch, fixing hole, cutting edge length,
        /// ProfileDistanceEy, teeth count, and the corner radius only when UnifiedRound is 1. The
        /// external and internal variants depend on this list and on each ruler's RulerParameter.
        /// </summary>
        public virtual IList<Ruler> GenerateTriangleThreadingInsertRulers()
        {
            // The diameter ruler runs along the horizontal line through the circle centre, from x
            // = 0 to x = InscribedCircleDiameter. Its third argument is set two RulerDistance
            // steps past the cutting edge length, so it sits clear of the triangle.
            var lenght = HorizontalCustomRuler<InscribedCircleDiameter>(new Model.Geometry.Point(0, GetValue("ICCenterY")),
                    new Model.Geometry.Point(GetValue<InscribedCircleDiameter>(), GetValue("ICCenterY")),
                    GetValue<TheoreticalCuttingEdgeLength>() + RulerDistance * 2,
                    false);
            // Every rotated copy below turns about this point, which is what keeps the three
            // copies spaced evenly around the insert.
            var internalCenter = new Model.Geometry.Point(GetValue("ICCenterX"), GetValue("ICCenterY"));
            // The circle is added to the same ruler so the diameter value and the circle it
            // measures are shown together.
            lenght.Add(CreateCircularRuler(internalCenter, GetValue<InscribedCircleDiameter>() / 2));

            // Starts empty with no elements, so the variable is never null. It is only added to
            // the result when UnifiedRound is 1.
            var roundness = new Ruler(typeof(CornerRadius), null);
            // A zero corner radius skips the arrows and the circle, leaving this ruler with no
            // elements.
            if (TryGetValue<CornerRadius>() != 0)
            {
                var triagelRoundnessInternalGroupUp = new Ruler(typeof(CornerRadius), null);
                var triagelRoundnessInternalGroupLeft = new Ruler(typeof(CornerRadius), null);
                var triagelRoundnessInternalGroupRight = new Ruler(typeof(CornerRadius), null);

                // The three arrows start identical at the tooth point, pointing at 90 degrees.
                // They become distinct only through the different transforms applied below.
                var firstUp = new Arrow(new Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                   90, RulerDistance);
                var firstLeft = new Arrow(new Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                      90, RulerDistance);
                var firstRight = new Arrow(new Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                       90, RulerDistance);

                triagelRoundnessInternalGroupUp.Add(firstUp);
                triagelRoundnessInternalGroupLeft.Add(firstLeft);
                triagelRoundnessInternalGroupRight.Add(firstRight);

                // The transforms return a ruler that is assigned back, so each group must be
                // reassigned or the move is lost. All three groups get the same translation to the
                // first thread start before the left and right groups are rotated about the
                // centre.
                triagelRoundnessInternalGroupUp = triagelRoundnessInternalGroupUp.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
                triagelRoundnessInternalGroupLeft = triagelRoundnessInternalGroupLeft.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY")).RotateRuler(120, internalCenter);
                triagelRoundnessInternalGroupRight = triagelRoundnessInternalGroupRight.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY")).RotateRuler(-120, internalCenter);

                // The merged ruler takes its parameter type from the up group. Union drops
                // elements that compare equal, so any coinciding elements from the three groups
                // appear only once.
                roundness = new Ruler(triagelRoundnessInternalGroupUp.RulerParameter,
                    triagelRoundnessInternalGroupUp.RulerRenderElements.Union(triagelRoundnessInternalGroupLeft.RulerRenderElements).Union(triagelRoundnessInternalGroupRight.RulerRenderElements).ToList());


                // The circle centre is the tooth point moved to the first thread start and raised
                // by one radius, so the circle touches the tooth tip. It is added once, on the
                // first edge only, not on the rotated copies.
                var centerRounding = new Model.Geometry.Point(GetValue("ThreadToothPointX") + GetValue("Thread1StartX"),
                                                                GetValue("ThreadToothPointY") + GetValue("Thread1StartY") + GetValue<CornerRadius>());
                roundness.Add(CreateCircularRuler(centerRounding, GetValue<CornerRadius>()));
            }

            // The three ProfileDistanceEx rulers are built identically from the thread start point
            // to the tooth point. They are placed one RulerDistance below the tooth point's Y, and
            // are only told apart by the transforms that follow.
            var toothHeightUpLengthInternalGroup = HorizontalCustomRuler<ProfileDistanceEx>(new Model.Geometry.Point(GetValue("ThreadStartPointX"), GetValue("ThreadStartPointY")),
                                                                                    new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                                                    GetValue("ThreadToothPointY") - RulerDistance,
                                                                                    false);
            var toothHeightUpLengthInternalGroupLeft = HorizontalCustomRuler<ProfileDistanceEx>(new Model.Geometry.Point(GetValue("ThreadStartPointX"), GetValue("ThreadStartPointY")),
                                                                                    new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                                                    GetValue("ThreadToothPointY") - RulerDistance,
                                                                                    false);
            var toothHeightUpLengthInternalGroupRight = HorizontalCustomRuler<ProfileDistanceEx>(new Model.Geometry.Point(GetValue("ThreadStartPointX"), GetValue("ThreadStartPointY")),
                                                                                    new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")),
                                                                                    GetValue("ThreadToothPointY") - RulerDistance,
                                                                                    false);
            // The translation must come before the rotation. Rotating about internalCenter assumes
            // the ruler is already in insert coordinates; in the reverse order, the copies would
            // land off the other two edges.
            toothHeightUpLengthInternalGroup = toothHeightUpLengthInternalGroup.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            toothHeightUpLengthInternalGroupLeft = toothHeightUpLengthInternalGroupLeft.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            toothHeightUpLengthInternalGroupRight = toothHeightUpLengthInternalGroupRight.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            toothHeightUpLengthInternalGroupLeft = toothHeightUpLengthInternalGroupLeft.RotateRuler(120, internalCenter);
            toothHeightUpLengthInternalGroupRight = toothHeightUpLengthInternalGroupRight.RotateRuler(-120, internalCenter);

            // The three ProfileDistanceEx copies become one ruler, so the parameter is listed once
            // but drawn on every edge.
            var toothHeightUp = new Ruler(toothHeightUpLengthInternalGroup.RulerParameter,
                toothHeightUpLengthInternalGroup.RulerRenderElements.Union(toothHeightUpLengthInternalGroupLeft.RulerRenderElements).Union(toothHeightUpLengthInternalGroupRight.RulerRenderElements).ToList());


            // The pitch ruler spans one pitch centred on the tooth tip's X. For example, with
            // ThreadToothPointX 5 and pitch 1.5, it runs from 4.25 to 5.75 at the thread start Y.
            var pitch = HorizontalCustomRuler<ThreadPitch>(new Model.Geometry.Point(GetValue("ThreadToothPointX") - GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              new Model.Geometry.Point(GetValue("ThreadToothPointX") + GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              GetValue("ThreadToothPointY") - RulerDistance,
                                              false);
            var pitchL = HorizontalCustomRuler<ThreadPitch>(new Model.Geometry.Point(GetValue("ThreadToothPointX") - GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              new Model.Geometry.Point(GetValue("ThreadToothPointX") + GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              GetValue("ThreadToothPointY") - RulerDistance,
                                              false);
            var pitchR = HorizontalCustomRuler<ThreadPitch>(new Model.Geometry.Point(GetValue("ThreadToothPointX") - GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              new Model.Geometry.Point(GetValue("ThreadToothPointX") + GetValue<ThreadPitch>() / 2, GetValue("ThreadStartPointY")),
                                              GetValue("ThreadToothPointY") - RulerDistance,
                                              false);

            // Same pattern as ProfileDistanceEx: translate all three to the first thread start,
            // then rotate the left and right copies by ±120 degrees about the centre.
            pitch = pitch.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            pitchL = pitchL.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            pitchR = pitchR.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            pitchL = pitchL.RotateRuler(120, internalCenter);
            pitchR = pitchR.RotateRuler(-120, internalCenter);

            var pitchUp = new Ruler(pitch.RulerParameter, pitch.RulerRenderElements.Union(pitchL.RulerRenderElements).Union(pitchR.RulerRenderElements).ToList());

            // The ruler runs right to left across the hole, centred on half the inscribed diameter
            // and placed at half the cutting edge height. For example, with diameter 9.525 and
            // hole 3.8, it spans x from 6.6625 to 2.8625.
            var fixingLength = HorizontalCustomRuler<FixingHoleDiameter>(new Model.Geometry.Point(GetValue<InscribedCircleDiameter>() / 2.0 + GetValue<FixingHoleDiameter>() / 2.0, GetValue<TheoreticalCuttingEdgeLength>() / 2.0),
                                                     new Model.Geometry.Point(GetValue<InscribedCircleDiameter>() / 2.0 - GetValue<FixingHoleDiameter>() / 2.0, GetValue<TheoreticalCuttingEdgeLength>() / 2.0),
                                                     GetValue<TheoreticalCuttingEdgeLength>() + RulerDistance * 2.0,
                                                     false);

            // The cutting edge ruler is vertical along x = 0, from y = 0 to the edge length. It is
            // pushed three RulerDistance steps to the left so it clears the ProfileDistanceEy
            // ruler, which sits one step in.
            var heightOfCuttingEdgeAngle = VerticalCustomRuler<TheoreticalCuttingEdgeLength>(new Model.Geometry.Point(0, 0),
                                                               new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()),
                                                               -RulerDistance * 3,
                                                               false);

            // These three dashed segments trace the triangle outline: from the origin to
            // (TriangleWidth, ICCenterY), back to (0, edge length), and closing at the origin.
            heightOfCuttingEdgeAngle.Add(new Dashes(new Model.Geometry.Point(0, 0).ToWPoint(),
                                                    new Model.Geometry.Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint(),
                                                    true));
            heightOfCuttingEdgeAngle.Add(new Dashes(new Model.Geometry.Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint(),
                                                    new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()).ToWPoint(),
                                                    true));
            heightOfCuttingEdgeAngle.Add(new Dashes(new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()).ToWPoint(),
                                                    new Model.Geometry.Point(0, 0).ToWPoint(),
                                                    true));

            // The ProfileDistanceEy rulers measure from the origin to the tooth tip in insert
            // coordinates, which already include Thread1StartY. For that reason, unlike the other
            // thread rulers, they are rotated but never translated.
            var profileDistanceEy = VerticalCustomRuler<ProfileDistanceEy>(new Model.Geometry.Point(0, 0),
                                                               new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("Thread1StartY") + GetValue("ThreadToothPointY")),
                                                               -RulerDistance*1,
                                                               false);
            var profileDistanceEyL = VerticalCustomRuler<ProfileDistanceEy>(new Model.Geometry.Point(0, 0),
                                                                new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("Thread1StartY") + GetValue("ThreadToothPointY")),
                                                                -RulerDistance*1,
                                                                false);
            var profileDistanceEyR = VerticalCustomRuler<ProfileDistanceEy>(new Model.Geometry.Point(0, 0),
                                                                new Model.Geometry.Point(GetValue("ThreadToothPointX"), GetValue("Thread1StartY") + GetValue("ThreadToothPointY")),
                                                                -RulerDistance*1,
                                                                false);

            profileDistanceEyL = profileDistanceEyL.RotateRuler(120, internalCenter);
            profileDistanceEyR = profileDistanceEyR.RotateRuler(-120, internalCenter);

            var profileDistanceEyUp = new Ruler(profileDistanceEy.RulerParameter,
                profileDistanceEy.RulerRenderElements.Union(profileDistanceEyL.RulerRenderElements).Union(profileDistanceEyR.RulerRenderElements).ToList());
            // The same dashed triangle outline as on the cutting edge ruler is drawn again here,
            // so it also appears when this ruler is shown.
            profileDistanceEyUp.Add(new Dashes(new Model.Geometry.Point(0, 0).ToWPoint(), new Model.Geometry.Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint(), true));
            profileDistanceEyUp.Add(new Dashes(new Model.Geometry.Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint(), new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()).ToWPoint(), true));
            profileDistanceEyUp.Add(new Dashes(new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()).ToWPoint(), new Model.Geometry.Point(0, 0).ToWPoint(), true));

            // The loop draws one arrow per tooth on each edge. It steps left by one pitch from the
            // tooth point, half a RulerDistance below it. For example, with 3 teeth, pitch 1.5 and
            // ThreadToothPointX 5, the arrows sit at x = 5, 3.5 and 2. A count of zero or less
            // leaves all three rulers empty.
            var numberOfThreadsTeeth = GetValue<NumberOfThreadTeeth>();
            var startX = GetValue("ThreadToothPointX");
            var startY = GetValue("ThreadToothPointY") - RulerDistance / 2;

            var numberOfThreadsTeethCellUp = new Ruler(typeof(NumberOfThreadTeeth), null);
            var numberOfThreadsTeethCellLeft = new Ruler(typeof(NumberOfThreadTeeth), null);
            var numberOfThreadsTeethCellRight = new Ruler(typeof(NumberOfThreadTeeth), null);
            for (int i = 0; i < numberOfThreadsTeeth; i++)
            {
                var thethUp = new Arrow(new Point(startX, startY), 90, RulerDistance);
                var cellLeft = new Arrow(new Point(startX, startY), 90, RulerDistance);
                var cellRight = new Arrow(new Point(startX, startY), 90, RulerDistance);

                numberOfThreadsTeethCellUp.Add(thethUp);
                numberOfThreadsTeethCellLeft.Add(cellLeft);
                numberOfThreadsTeethCellRight.Add(cellRight);

                startX -= GetValue<ThreadPitch>();
            }

            // Unlike the other thread marks, the left and right cells are rotated with no centre
            // given and are then moved to their own thread starts (Thread2 and Thread3), rather
            // than being rotated about internalCenter.
            numberOfThreadsTeethCellUp = numberOfThreadsTeethCellUp.TranslateRuler(GetValue("Thread1StartX"), GetValue("Thread1StartY"));
            numberOfThreadsTeethCellLeft = numberOfThreadsTeethCellLeft.RotateRuler(120).TranslateRuler(GetValue("Thread2StartX"), GetValue("Thread2StartY"));
            numberOfThreadsTeethCellRight = numberOfThreadsTeethCellRight.RotateRuler(-120).TranslateRuler(GetValue("Thread3StartX"), GetValue("Thread3StartY"));

            // AddMany appends all elements from each edge. Unlike the Union merges above, it is
            // not said to drop equal elements.
            var cellAll = new Ruler(numberOfThreadsTeethCellUp.RulerParameter, null);
            cellAll.AddMany(numberOfThreadsTeethCellUp.RulerRenderElements);
            cellAll.AddMany(numberOfThreadsTeethCellLeft.RulerRenderElements);
            cellAll.AddMany(numberOfThreadsTeethCellRight.RulerRenderElements);

            var result = new List<Ruler>()
            {
                // InscribedCircleDiameter
                lenght,
                // ProfileDistanceEx
                toothHeightUp,
                // ThreadPitch
                pitchUp,
                // FixingHoleDiameter
                fixingLength,
                // TheoreticalCuttingEdgeLength
                heightOfCuttingEdgeAngle,
                // ProfileDistanceEy
                profileDistanceEyUp,
                //NumberOfThreadTeeth
                cellAll
            }; 

            // The corner radius ruler is appended last and only when UnifiedRound equals exactly
            // 1. Its presence shifts nothing before it in the list.
            if (GetValue("UnifiedRound") == 1)
            {
                result.Add(roundness);
            }

            return result;
        }
        /// <summary>
        /// Reuses the full triangular list and shifts every ruler left by the inscribed radius. For
        /// example, a 9.525 diameter moves everything by −4.7625 along X, centring the insert
        /// horizontally on the circle.
        /// </summary>
        public virtual IList<Ruler> GenerateExternalTriangleThreadingInsertRulers()
        {
            var inscribedCircleRadius = GetValue<InscribedCircleDiameter>() / 2;
            return GenerateTriangleThreadingInsertRulers()
                .Select(r => r.TranslateRuler(-inscribedCircleRadius, 0)).ToList();
        }
        /// <summary>
        /// Starts from the same triangular list. Thread-related rulers are turned 60 degrees and
        /// mirrored, then every ruler gets the same leftward shift as the external variant. Rulers
        /// are matched by RulerParameter, so a ruler whose type is not listed, such as the fixing
        /// hole or the inscribed diameter, is only shifted.
        /// </summary>
        public virtual IList<Ruler> GenerateInternalTriangleThreadingInsertRulers()
        {
            var inscribedCircleRadius = GetValue<InscribedCircleDiameter>() / 2;
            var internalUnits = GenerateTriangleThreadingInsertRulers();

            for (int i = 0; i < internalUnits.Count(); ++i)
            {
                if (internalUnits[i].RulerParameter == typeof(ProfileDistanceEx) ||
                    internalUnits[i].RulerParameter == typeof(ProfileDistanceEy) ||
                    internalUnits[i].RulerParameter == typeof(ThreadPitch) ||
                    internalUnits[i].RulerParameter == typeof(CornerRadius) ||
                    internalUnits[i].RulerParameter == typeof(NumberOfThreadTeeth))
                {
                    // The order is rotate, then mirror, then translate; changing it would put the
                    // thread marks in a different place. RotateRuler is given no centre here.
                    internalUnits[i] = internalUnits[i].RotateRuler(60);
                    internalUnits[i] = internalUnits[i].MirrorRuler(true, false);
                }
                internalUnits[i] = internalUnits[i].TranslateRuler(-inscribedCircleRadius, 0);
            }

            // Returns a new list copied from the updated one, with the rulers in the same order.
            return internalUnits.ToList();
        }
        /// <summary>
        /// Builds the rulers for a square threading insert laid out from the origin, with its width
        /// along X and the cutting edge along Y. At the end, every ruler is shifted left by half
        /// the insert width.
        /// </summary>
        public virtual IList<Ruler> GenerateExternalSquareThreadingInsert()
        {
            var insertWidthRadius = GetValue<InsertWidth>() / 2;
            // The fixing hole ruler is centred on (CenterX, CenterY). It is placed above the
            // cutting edge length plus the thread depth threadYLength, plus one RulerDistance.
            var fixingHole = HorizontalCustomRuler<FixingHoleDiameter>(new Model.Geometry.Point(GetValue("CenterX") - GetValue<FixingHoleDiameter>() / 2, GetValue("CenterY")),
                                                   new Model.Geometry.Point(GetValue("CenterX") + GetValue<FixingHoleDiameter>() / 2, GetValue("CenterY")),
                                                   GetValue<TheoreticalCuttingEdgeLength>() + GetValue("threadYLength") + RulerDistance,
                                                   false);
            // The left vertical ruler spans the full cutting edge length at x = 0. The cross
            // marker at the origin is merged into it, so both are shown as one ruler.
            var lenghtOfTheCuttingEdgeLeft = VerticalLeftRuler<TheoreticalCuttingEdgeLength>(new Model.Geometry.Point(0, 0),
                                                     new Model.Geometry.Point(0, GetValue<TheoreticalCuttingEdgeLength>()));
            lenghtOfTheCuttingEdgeLeft.AddMany(CrossRuler<TheoreticalCuttingEdgeLength>(new Model.Geometry.Point(0, 0)).RulerRenderElements);

            // The right-hand ruler is typed InsertWidth, although it is vertical at x =
            // InsertWidth. It runs from the thread depth up to the cutting edge length.
            var lenghtOfTheCuttingEdgeRight = VerticalRightRuler<InsertWidth>(new Model.Geometry.Point(GetValue<InsertWidth>(), GetValue("threadYLength")),
                                                                 new Model.Geometry.Point(GetValue<InsertWidth>(), GetValue<TheoreticalCuttingEdgeLength>()));
            // Both ProfileDistanceEx rulers are built from the origin down to the thread depth.
            // The first is then lifted by threadYLength. The second is turned 180 degrees and
            // moved to the opposite corner (InsertWidth, edge length), so a mark appears on both
            // sides.
            var profileDistanceEx = HorizontalCustomRuler<ProfileDistanceEx>(new Model.Geometry.Point(0, 0),
                                                            new Model.Geometry.Point(GetValue<ProfileDistanceEx>(), -GetValue("threadYLength")),
                                                            -GetValue("threadYLength") - RulerDistance, 
                                                            false);
            var profileDistanceExL = HorizontalCustomRuler<ProfileDistanceEx>(new Model.Geometry.Point(0, 0),
                                                            new Model.Geometry.Point(GetValue<ProfileDistanceEx>(), -GetValue("threadYLength")),
                                                            -GetValue("threadYLength") - RulerDistance,
                                                            false);

            profileDistanceEx = profileDistanceEx.TranslateRuler(0, GetValue("threadYLength"));
            profileDistanceExL = profileDistanceExL.RotateRuler(180);
            profileDistanceExL = profileDistanceExL.TranslateRuler(GetValue<InsertWidth>(), GetValue<TheoreticalCuttingEdgeLength>());
            // The two copies are merged with Union into one ruler typed from the first copy.
            var profileDistanceExUp = new Ruler(profileDistanceEx.RulerParameter, profileDistanceEx.RulerRenderElements.Union(profileDistanceExL.RulerRenderElements).ToList());

            var internalUnits = new List<Ruler>()
            {
                fixingHole,
                lenghtOfTheCuttingEdgeLeft,
                lenghtOfTheCuttingEdgeRight,
                // ProfileDistanceEx
                profileDistanceExUp
            };

            // Every ruler is shifted by the same amount. For example, with width 12.7 each moves
            // 6.35 to the left.
            return internalUnits.Select(r => r.TranslateRuler(-insertWidthRadius, 0)).ToList();
        }
        /// <summary>
        /// Lays out a multi-point milling insert centred on X. Every X value is shifted left by
        /// TriangleWidth, and the teeth hang below y = −InsertWidth.
        /// </summary>
        public virtual IList<Ruler> GenerateMultiPointThreadMillingInsert()
        {

            var fixingHole = HorizontalCustomRuler<FixingHoleDiameter>(new Model.Geometry.Point(-GetValue<FixingHoleDiameter>() / 2 - GetValue("TriangleWidth"), GetValue("CenterY")),
                                                   new Model.Geometry.Point(GetValue<FixingHoleDiameter>() / 2 - GetValue("TriangleWidth"), GetValue("CenterY")),
                                                   RulerDistance,
                                                   false);
            // The length ruler is given its points right to left, from +InsertLength/2 to
            // −InsertLength/2, both shifted by TriangleWidth and placed at y = −TriangleHeight.
            var lengthTriangle = HorizontalCustomRuler<InsertLength>(new Model.Geometry.Point(GetValue<InsertLength>() / 2 - GetValue("TriangleWidth"), -GetValue("TriangleHeight")),
                                                       new Model.Geometry.Point(-GetValue<InsertLength>() / 2 - GetValue("TriangleWidth"), -GetValue("TriangleHeight")),
                                                       RulerDistance,
                                                       false);
            // The vertical width ruler runs from the lower right at −InsertWidth up to y = 0. Its
            // upper point is one further TriangleWidth to the left.
            var toothWidthTriangleLength = VerticalRightRuler<InsertWidth>(new Model.Geometry.Point(GetValue<InsertLength>() / 2 - GetValue("TriangleWidth"), -GetValue<InsertWidth>()),
                                                              new Model.Geometry.Point(GetValue<InsertLength>() / 2 - 2 * GetValue("TriangleWidth"), 0));
            // The pitch ruler starts at the insert's left edge and spans exactly one pitch. It
            // sits below the tooth height plus one RulerDistance.
            var pitch = HorizontalCustomRuler<ThreadPitch>(new Model.Geometry.Point(-GetValue<InsertLength>() / 2 - GetValue("TriangleWidth"), -GetValue<InsertWidth>()),
                                              new Model.Geometry.Point(-GetValue<InsertLength>() / 2 + GetValue<ThreadPitch>() - GetValue("TriangleWidth"), -GetValue<InsertWidth>()),
                                              -GetValue<InsertWidth>() - GetValue("ToothHeight") - RulerDistance,
                                              false);
            // Unlike the triangular case, this corner radius ruler is always returned. When
            // TryGetValue gives zero, it is returned with no elements.
            var toothHeightTriangle = new Ruler(typeof(CornerRadius), null);
            if (TryGetValue<CornerRadius>() != 0)
            {
                // The arrow points at the first tooth tip, half a pitch in from the left edge at y
                // = −InsertWidth − ToothHeight.
                var first = new Arrow(new Point(-GetValue<InsertLength>() / 2 - GetValue("TriangleWidth") + GetValue<ThreadPitch>() / 2, -GetValue<InsertWidth>() - GetValue("ToothHeight")),
                                           90,
                                           RulerDistance);
                toothHeightTriangle.Add(first);

                // The circle centre is one radius above the tooth tip, so a circle of that radius
                // touches the tip.
                var unifiedRound = new Model.Geometry.Point(-GetValue<InsertLength>() / 2 - GetValue("TriangleWidth") + GetValue<ThreadPitch>() / 2, -GetValue<InsertWidth>() - GetValue("ToothHeight") + GetValue<CornerRadius>());
                toothHeightTriangle.Add(CreateCircularRuler(unifiedRound, GetValue<CornerRadius>()));
            }

            return new List<Ruler>()
            {
                // FixingHoleDiameter
                fixingHole,
                // 	InsertLength
                lengthTriangle,
                // 	InsertWidth
                toothWidthTriangleLength,
                // ThreadPitch
                pitch,
                // CornerRadius
                toothHeightTriangle                              
            };
        }
        /// <summary>
        /// Builds parting insert rulers with the insert width at y = 0 and the cutting tip at y =
        /// −InsertLength. Each ruler honours IsInsertFlipped: the linear rulers receive it as their
        /// last argument, and the angle ruler is mirrored.
        /// </summary>
        public virtual IList<Ruler> GeneratePartingInsertStandardRulers()
        {
            List<Ruler> rulers = new List<Ruler>();
            var length = GetValue<InsertLength>();

            rulers.Add(this.HorizontalCustomRuler<InsertWidth>(new Model.Geometry.Point(-GetValue<InsertWidth>() / 2, 0, 0), new Model.Geometry.Point(GetValue<InsertWidth>() / 2, 0, 0), RulerDistance, IsInsertFlipped()));
            // The cutting width ruler's right point is raised by HeightOfCuttingEdgeAngleTriangle,
            // so it follows the slanted cutting edge rather than a flat line. It is placed one
            // RulerDistance below the tip.
            rulers.Add(this.HorizontalCustomRuler<CuttingWidth>(new Model.Geometry.Point(-GetValue<CuttingWidth>() / 2, -length, 0), new Model.Geometry.Point(GetValue<CuttingWidth>() / 2, -length + GetValue("HeightOfCuttingEdgeAngleTriangle"), 0), -length - RulerDistance, IsInsertFlipped()));
            // The length ruler joins the left end of the insert width to the left end of the
            // cutting width. It is placed one RulerDistance left of the cutting width edge.
            rulers.Add(this.VerticalCustomRuler<InsertLength>(new Model.Geometry.Point(-GetValue<InsertWidth>() / 2, 0, 0), new Model.Geometry.Point(-GetValue<CuttingWidth>() / 2, -length, 0), -GetValue<CuttingWidth>() / 2 - RulerDistance, IsInsertFlipped()));

            // The angle arc is centred at the tip's left corner with radius CuttingWidth/2. It
            // runs from the +X axis to the direction at CuttingEdgeAngleMajor, converted to
            // radians with ToRad. For example, 45 degrees gives the vector (0.707, 0.707).
            var cuttingEdgeAngle = new Ruler(typeof(CuttingEdgeAngleMajor), CreateAngular(new Point(-GetValue<CuttingWidth>() / 2, -length), new System.Windows.Vector(1, 0), new System.Windows.Vector(Math.Cos(GetValue<CuttingEdgeAngleMajor>().ToRad()), Math.Sin(GetValue<CuttingEdgeAngleMajor>().ToRad())), GetValue<CuttingWidth>() / 2));

            // Only the angle ruler is mirrored here, because the other rulers already received the
            // flip flag when they were created.
            if (IsInsertFlipped())
            {
                cuttingEdgeAngle = cuttingEdgeAngle.MirrorRuler(true, false);
            }

            rulers.Add(cuttingEdgeAngle);

            return rulers;
        }
    }
}
