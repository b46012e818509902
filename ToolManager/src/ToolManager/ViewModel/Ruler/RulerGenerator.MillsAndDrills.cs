/*
 * Builds the dimension rulers drawn over mill, drill, probe and counterbore tool outlines. Each
 * Generate method reads parameters through GetValue<T>() or GetValue by string key, works out a
 * few offsets, and returns a new list of Ruler objects. Most entries come from the Default*Ruler
 * helpers, which take an inset. The rest give explicit endpoints to VerticalCustomRuler,
 * HorizontalCustomRuler, VerticalLeftRuler, CreateTaperAngleRuler or CreateAngular. In these
 * endpoints x is the offset from the tool axis, negative to the left, y is 0 at the shaft end and
 * BodyLength at the tip, so lengths are measured down from y = BodyLength.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using ToolManager.Extensions;
using System.Windows.Media;
using Point = ToolManager.Model.Geometry.Point;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;
using Vector = System.Windows.Vector;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {
        #region GenerateRulers

        /// <summary>
        /// Endpoints come straight from the parameters. The BodyLength ruler runs from the tip edge
        /// to the shaft edge at y = 0 and sits right of the widest part. ShoulderLength is placed
        /// at half MaxWidth to the left, and FluteLength just outside the inscribed circle.
        /// </summary>
        public virtual IList<Ruler> GenerateRadiusMillRulers()
        {
            // Width across the tip including both corner radii. For example, TipDiameter 6 and
            // CornerRadius 2 give 6 + 4 = 10.
            var inscribedCircle = GetValue<TipDiameter>() + GetValue<CornerRadius>() * 2;
            // The wider of the corner profile and the shaft. With the 10 above and ShaftDiameter 8
            // this is 10, so the shoulder ruler ends at x = -5.
            var diameter = Math.Max(inscribedCircle, GetValue<ShaftDiameter>());
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                HorizontalRuler<TipDiameter>(
                    new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>())),//TipDiameter
                 VerticalCustomRuler<BodyLength>(
                    new Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(GetValue<ShaftDiameter>() / 2, 0),
                    (Math.Max(inscribedCircle, GetValue<ShaftDiameter>()) / 2) + RulerDistance,false),//BodyLength
                 VerticalCustomRuler<ShoulderLength>(
                    new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(-diameter / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    -GetValue("MaxWidth") / 2 - RulerDistance,false),//ShoulderLength
                 VerticalCustomRuler<FluteLength>(
                    new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(-inscribedCircle / 2, GetValue<BodyLength>() - GetValue<FluteLength>()),
                    -inscribedCircle / 2 - RulerDistance,false), //FluteLength
            };


        }

        /// <summary>
        /// ChamferDistance is the inset for both the flute diameter ruler and the body length
        /// ruler. The FluteLength ruler starts ChamferDistance inside the flute edge at the tip. It
        /// ends at the larger of the flute and shaft radius, FluteLength back from the tip.
        /// </summary>
        public virtual IList<Ruler> GenerateReamerRulers()
        {
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultFluteDiameterRuler(GetValue<ChamferDistance>()), //FluteDiameter
                DefaultChamferDistanceRuler(), // ChamferDistance
                DefaultBodyLengthRuler(GetValue<ChamferDistance>()), //BodyLength
                VerticalCustomRuler<FluteLength>(
                    new Point(-Math.Max(GetValue<FluteDiameter>(), GetValue<ShaftDiameter>()) / 2, GetValue<BodyLength>() - GetValue<FluteLength>()),
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue<ChamferDistance>(), GetValue<BodyLength>()),
                    - RulerDistance - GetValue("MaxWidth") / 2, false),// FluteLength
            };
        }


        /// <summary>
        /// The bottom corner size is CornerRadius when "CornerIsRound" equals 1 and ChamferDistance
        /// for any other value. The same choice is repeated for the flute diameter inset, the
        /// FluteLength start and the body length inset. The TaperLength ruler spans from the shaft
        /// radius, ShoulderLength + TaperLength behind the tip, to the shoulder radius at the end
        /// of the shoulder.
        /// </summary>
        public virtual IList<Ruler> GenerateSlotMillRulers()
        {
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(), // ShaftDiameter
                VerticalCustomRuler<ShoulderLength>(
                    new Point(-GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue<ChamferDistance>(), GetValue<BodyLength>()),
                    - RulerDistance- GetValue("MaxWidth") / 2, false), //ShaftLength
                HorizontalCustomRuler<ShoulderDiameter>(
                    new Point(GetValue<ShoulderDiameter>()/ 2, GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    new Point(-GetValue<ShoulderDiameter>()/ 2, GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    GetValue<BodyLength>() + RulerDistance, false), //ShoulderDiameter
                VerticalLeftRuler<TaperLength>(
                    new Point(-GetValue<ShaftDiameter>()/ 2, GetValue<BodyLength>() - GetValue<ShoulderLength>()- GetValue<TaperLength>()),
                    new Point(-GetValue<ShoulderDiameter>()/ 2, GetValue<BodyLength>() - GetValue<ShoulderLength>())), // TaperLength
                DefaultFluteDiameterRuler(GetValue("CornerIsRound")==1 ? GetValue<CornerRadius>() : GetValue<ChamferDistance>()), //FluteDiameter
                DefaultChamferDistanceRuler(), //ChamferDistance
                VerticalLeftRuler<TopChamferDistance>(
                    new Point(-GetValue<FluteDiameter>()/ 2 + GetValue<TopChamferDistance>(), GetValue<BodyLength>()- GetValue<FluteLength>()),
                    new Point(-GetValue<FluteDiameter>()/ 2, GetValue<BodyLength>()- GetValue<FluteLength>() + GetValue<TopChamferDistance>())), //TopChamferDistance
                VerticalCustomRuler<FluteLength>(
                    new Point(-Math.Max(GetValue<FluteDiameter>() / 2 - (GetValue("TopCornerIsRound")==1 ? GetValue<TopCornerRadius>() : GetValue<TopChamferDistance>()), GetValue<ShaftDiameter>()/ 2), GetValue<BodyLength>()- GetValue<FluteLength>()),
                    new Point(-GetValue<FluteDiameter>() / 2 + (GetValue("CornerIsRound") == 1 ? GetValue<CornerRadius>() : GetValue<ChamferDistance>()), GetValue<BodyLength>()),
                    - RulerDistance- GetValue("MaxWidth") / 2, false), // FluteLength
                DefaultBodyLengthRuler(GetValue("CornerIsRound")==1 ? GetValue<CornerRadius>() : GetValue<ChamferDistance>()) // BodyLength
            };
        }



        /// <summary>
        /// Length rulers start where the corner radius meets the tip face and end on the tapered
        /// flank. They sit RulerDistance beyond tanMaxLength.
        /// </summary>
        public virtual IList<Ruler> GenerateTaperMillRulers()
        {
            // The doubled plus is a unary plus, so this is 90 + TaperAngle: the included angle
            // between the flat tip and the tapered flank.
            var tanAngle = 90 + +GetValue<TaperAngle>();

            // Corner radius divided by the tangent of half that angle. For example, TaperAngle 10
            // and CornerRadius 1 give tan(50°) ≈ 1.192 and a length of ≈ 0.839. The result is the
            // inset for the body length ruler and the x start of both length rulers.
            var length = GetValue<CornerRadius>() / Math.Tan((tanAngle / 2).ToRad());

            // Radius of the taper at the end of the flute. For example, FluteDiameter 10,
            // TaperAngle 10 and FluteLength 20 give 5 + 0.1763 × 20 ≈ 8.53.
            var tanLength = GetValue<FluteDiameter>() / 2 + Math.Tan((GetValue<TaperAngle>()).ToRad()) * GetValue<FluteLength>();

            // Same radius measured at ShoulderLength, but never less than the shaft radius. It
            // marks the shoulder end point and the left-hand offset shared by both length rulers.
            var tanMaxLength = Math.Max(GetValue<FluteDiameter>() / 2 + Math.Tan((GetValue<TaperAngle>()).ToRad()) * GetValue<ShoulderLength>() , GetValue<ShaftDiameter>() / 2);
            return new List<Ruler>
            {
                 DefaultShaftDiameterRuler(), //ShaftDiameter
                 DefaultBodyLengthRuler(length), //BodyLength
                 HorizontalCustomRuler<FluteDiameter>(
                    new Point(-GetValue<FluteDiameter>()/ 2, GetValue("FluteDiameterRulerPointY")),
                    new Point(GetValue<FluteDiameter>()/ 2, GetValue("FluteDiameterRulerPointY")),
                    GetValue<BodyLength>() + RulerDistance, false), //FluteDiameter
                DefaultTaperAngleRuler(), //TaperAngle
                VerticalCustomRuler<FluteLength>(
                    new Point(-GetValue<FluteDiameter>() / 2 + length, GetValue<BodyLength>()),
                    new Point(-tanLength, GetValue<BodyLength>() - GetValue<FluteLength>()),
                    -tanMaxLength-RulerDistance,false), // Flute length
                VerticalCustomRuler<ShoulderLength>(
                    new Point(-GetValue<FluteDiameter>() / 2 + length, GetValue<BodyLength>()),
                    new Point(-tanMaxLength, GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    -tanMaxLength - RulerDistance,false), // Shoulder length
            };
                
        }

        /// <summary>
        /// The value read as "ThreadHeight" is the inset for body, shoulder and flute lengths. Half
        /// the ThreadPitch is the flute diameter inset. The pitch and teeth rulers both stand
        /// ThreadHeight inside the flute edge and share the offset RulerDistance left of the flute
        /// radius.
        /// </summary>
        public virtual IList<Ruler> GenerateThreadMillRulers()
        {
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultFluteDiameterRuler(GetValue<ThreadPitch>() / 2), //FluteDiameter
                DefaultBodyLengthRuler(GetValue("ThreadHeight")), //BodyLength
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()), // ShoulderDiameter
                DefaultShoulderLengthRuler(GetValue("ThreadHeight"), 0), // Shoulder length
                DefaultTaperLengthRuler(), //TaperLength
                DefaultFluteLengthRuler(GetValue("ThreadHeight"), GetValue("ThreadHeight"), 0), // FluteLength
                VerticalCustomRuler<ThreadPitch>(
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue("ThreadHeight"), GetValue<BodyLength>()),
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue("ThreadHeight"), GetValue<BodyLength>() - GetValue<ThreadPitch>()),
                    -GetValue<FluteDiameter>() / 2  - RulerDistance, false), //ThreadPitch
                VerticalCustomRuler<NumberOfThreadTeeth>(
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue("ThreadHeight"), GetValue<BodyLength>() - GetValue<NumberOfThreadTeeth>() * GetValue<ThreadPitch>()),
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue("ThreadHeight"), GetValue<BodyLength>()),
                    -GetValue<FluteDiameter>() / 2  - RulerDistance, false), //NumberOfThreadTeeth
            };
        }
        
        /// <summary>
        /// Uses ShankDiameter where the other shapes use ShaftDiameter and calls none of the
        /// Default helpers. Each of the five rulers is built from explicit points taken from the
        /// flute and shank radii.
        /// </summary>
        public virtual IList<Ruler> GenerateCustomToolRulers()
        {
            // All length rulers here sit half of MaxWidth plus RulerDistance left of the axis. Both
            // diameter rulers are measured at the tip height.
            return new List<Ruler>
            {
                VerticalCustomRuler<BodyLength>(
                    new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(-GetValue<ShankDiameter>() / 2, 0),
                    -GetValue("MaxWidth") / 2 - RulerDistance, false), //BodyLength
                VerticalCustomRuler<FluteLength>(
                    new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(-GetValue<FluteDiameter>() / 2 , GetValue<BodyLength>() - GetValue<FluteLength>()),
                    -GetValue("MaxWidth") / 2 - RulerDistance, false),//FluteLength
                 VerticalCustomRuler<ShoulderLength>(
                    new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(-GetValue<ShankDiameter>() / 2 , GetValue<BodyLength>() - GetValue<ShoulderLength>()),
                    -GetValue("MaxWidth") / 2 - RulerDistance, false),//ShoulderLength
                HorizontalCustomRuler<FluteDiameter>(
                    new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>()),
                    GetValue<BodyLength>()+ RulerDistance, false), //FluteDiameter
                HorizontalCustomRuler<ShankDiameter>(
                    new Point(-GetValue<ShankDiameter>() / 2, GetValue<BodyLength>()),
                    new Point(GetValue<ShankDiameter>() / 2, GetValue<BodyLength>()),
                    GetValue<BodyLength>()+ RulerDistance, false) //ShankDiameter
            };
        }
        #endregion

        #region GenerateSpecificCaseRulers

        /// <summary>
        /// Half the flute diameter is the ball radius. It is the tip inset for the flute diameter,
        /// body length and flute length rulers.
        /// </summary>
        public virtual IList<Ruler> GenerateBallMillRulers()
        {
            var sphereCenter = GetValue<FluteDiameter>() / 2;
            var shoulderCenter = GetValue<ShoulderDiameter>() / 2;

            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultFluteDiameterRuler(sphereCenter), //FluteDiameter
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()), //ShoulderDiameter
                DefaultShoulderLengthRuler(sphereCenter, sphereCenter - shoulderCenter), //ShoulderLength
                DefaultBodyLengthRuler(sphereCenter), //BodyLength
                DefaultTaperLengthRuler(), // TaperLength
                DefaultFluteLengthRuler(sphereCenter, 0, 0), // FluteLength

            };
        }
        /// <summary>
        /// The inset sphereCenter - top is the flute radius minus the tip radius. For example,
        /// FluteDiameter 12 and TipDiameter 4 give 4. After the list, a ProfileRadius ruler made of
        /// one arrow and one text item is appended.
        /// </summary>
        public virtual IList<Ruler> GenerateBarrelFormRulers()
        {
            var sphereCenter = GetValue<FluteDiameter>() / 2;
            var top = GetValue<TipDiameter>() / 2;
            var shoulderCenter = GetValue<ShoulderDiameter>() / 2;


            var rulers = new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultBodyLengthRuler(sphereCenter - top), //BodyLength
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()), //ShoulderDiameter
                DefaultFluteLengthRuler(sphereCenter - top, sphereCenter - shoulderCenter, 0), // FluteLength
                DefaultTaperLengthRuler(), // TaperLength
                DefaultShoulderLengthRuler(sphereCenter - top, 0), // ShoulderLength
                DefaultTipDiameterRuler(), // Top
                DefaultFluteDiameterRuler(GetValue("ProfileRadiusY")) // _profileRadiusY
            };
            #region ProfileRadius

            // Arrow start on the flute edge, the "ProfileRadiusY" value back from the tip. This
            // matches the inset given to the flute diameter ruler.
            var start = new System.Windows.Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue("ProfileRadiusY"));
            // Label goes two RulerDistance to the right of the arrow start and half a
            // RulerDistance toward the tip. It is created with an empty string.
            var textPoint = new System.Windows.Point(GetValue<FluteDiameter>() / 2 + 2 * RulerDistance,
                GetValue<BodyLength>() - GetValue("ProfileRadiusY") + RulerDistance * 0.5);
            // Angle handed to Arrow together with RulerDistance as its length.
            var angle = -5;
            var profileRadius = new Ruler(typeof(ProfileRadius));
            var textPosition = ETextPosition.Top;
            profileRadius.Add(new Arrow(start, angle, RulerDistance));
            profileRadius.Add(new Text(textPoint, textPosition, ""));

            rulers.Add(profileRadius);

            #endregion

            return rulers;
        }

        /// <summary>
        /// The shoulder diameter ruler gets inset 0, unlike the ball and barrel forms. The flute
        /// diameter ruler uses the "CornerEndY" value.
        /// </summary>
        public virtual IList<Ruler> GenerateLensFormRulers()
        {
            var sphereCenter = GetValue<FluteDiameter>() / 2;
            var top = GetValue<TipDiameter>() / 2;


            var rulers = new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultBodyLengthRuler(sphereCenter - top), //BodyLength
                DefaultShoulderDiameterRuler(0), //ShoulderDiameter
                DefaultFluteLengthRuler(sphereCenter - top,0, 0), // Flute
                DefaultShoulderLengthRuler(sphereCenter - top, 0), // Shoulder
                DefaultTipDiameterRuler(), // Top
                DefaultFluteDiameterRuler(GetValue("CornerEndY")) // ProfileRadiusY
            };
            #region ProfileRadius

            // The arrow starts on the axis exactly at the tip.
            var point = new System.Windows.Point(0, GetValue<BodyLength>());
            // The label is centred on the axis, RulerDistance beyond the tip, and is placed with
            // ETextPosition.Bottom.
            var textPoint = new System.Windows.Point(
                x: 0,
                y: GetValue<BodyLength>() + RulerDistance);
            // Angle of -90 passed to Arrow, as opposed to the -5 used by the barrel and oval
            // forms.
            var angle = -90;
            var profileRadius = new Ruler(typeof(ProfileRadius));
            var textPosition = ETextPosition.Bottom;
            profileRadius.Add(new Arrow(point, angle, RulerDistance));
            profileRadius.Add(new Text(textPoint, textPosition, ""));

            rulers.Add(profileRadius);

            #endregion

            return rulers;
        }

        /// <summary>
        /// Same list pattern as the ball mill, without a taper length ruler. The flute diameter
        /// ruler uses the "ProfileEndY" inset.
        /// </summary>
        public virtual IList<Ruler> GenerateOvalFormRulers()
        {
            var sphereCenter = GetValue<FluteDiameter>() / 2;

            var rulers = new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultBodyLengthRuler(sphereCenter), //BodyLength
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()), //ShoulderDiameter
                DefaultFluteLengthRuler(sphereCenter, 0, 0), // Flute
                DefaultShoulderLengthRuler(sphereCenter, 0), // Shoulder
                 DefaultFluteDiameterRuler(GetValue("ProfileEndY")), // ProfileRadiusY
            };

            #region ProfileRadius

            // The arrow starts at the point read from "ProfileThroughX" and "ProfileThroughY",
            // measured back from the tip. Its label sits two RulerDistance to the right and half a
            // RulerDistance toward the tip.
            var point = new System.Windows.Point(GetValue("ProfileThroughX"), GetValue<BodyLength>() - GetValue("ProfileThroughY"));
            var textPoint = new System.Windows.Point(
                GetValue("ProfileThroughX") + 2 * RulerDistance,
                GetValue<BodyLength>() - GetValue("ProfileThroughY") + RulerDistance * 0.5);
            var angle = -5;
            var profileRadius = new Ruler(typeof(ProfileRadius));
            var textPosition = ETextPosition.Top;
            profileRadius.Add(new Arrow(point, angle, RulerDistance));
            profileRadius.Add(new Text(textPoint, textPosition, ""));

            rulers.Add(profileRadius);

            #endregion

            return rulers;
        }

        /// <summary>
        /// Besides the listed rulers, an angular TaperAngle ruler is appended, so the result holds
        /// two rulers of type TaperAngle.
        /// </summary>
        public virtual IList<Ruler> GenerateCenterDrillRulers()
        {
            // Height of the tip cone: the flute radius divided by the tangent of half TipAngle.
            // For example, FluteDiameter 4 and TipAngle 120 give 2 / 1.732 ≈ 1.155. It is used
            // only as the flute diameter ruler's inset.
            var shaftDiameter = GetValue<FluteDiameter>()/2 / Math.Tan((GetValue<TipAngle>()/ 2).ToRad());

            // Complement of TaperAngle, so its tangent converts a radial step into an axial
            // length.
            var fluteAngle = 90 - GetValue<TaperAngle>();
            double length;
            // Plain steps from the flute diameter to the shaft diameter. Any other value steps to
            // the bell diameter. The resulting length places the taper angle ruler and the bell
            // diameter ruler TipLength + length behind the tip.
            if (GetValue<CenterDrillType>() == (int)ECenterDrillType.Plain)
            {
                // Radial step from the flute to the shaft.
                var tanRad = GetValue<ShaftDiameter>() / 2 - GetValue<FluteDiameter>() / 2;
                var tanAngle = fluteAngle.ToRad();
                // Math.Abs keeps the length positive whichever radius is larger. For example,
                // ShaftDiameter 10, FluteDiameter 4 and TaperAngle 60 give 3 / tan(30°) ≈ 5.196.
                length = Math.Abs(tanRad) / Math.Tan(tanAngle);
            }
            else
            {
                // Radial step from the flute to the bell diameter.
                var tanRad2 = GetValue<BellDiameter>() / 2 - GetValue<FluteDiameter>() / 2;
                var tanAngle2 = fluteAngle.ToRad();
                length = Math.Abs(tanRad2) / Math.Tan(tanAngle2);
            }

            var rulers = new List<Ruler>
            {
                DefaultShaftDiameterRuler(), //ShaftDiameter
                DefaultFluteDiameterRuler(shaftDiameter), //FluteDiameter
                DefaultBodyLengthRuler(GetValue<FluteDiameter>() / 2), //BodyLength
                DefaultTipAngleRuler(), //TipAngle
                VerticalCustomRuler<FluteLength>(
                    new Point(0, GetValue<BodyLength>()),
                    new Point(- GetValue<ShaftDiameter>()/2, GetValue<BodyLength>() - GetValue<FluteLength>()),
                    -RulerDistance - GetValue<ShaftDiameter>() / 2, false),//FluteLength
                VerticalCustomRuler<TipLength>(
                    new Point(0, GetValue<BodyLength>()),
                    new Point(- GetValue<FluteDiameter>()/2, GetValue<BodyLength>() - GetValue<TipLength>()),
                    - RulerDistance - GetValue<ShaftDiameter>()/2, false),//TipLength
                CreateTaperAngleRuler(
                    new System.Windows.Point(-GetValue<BellDiameter>() / 2, GetValue<BodyLength>() - (GetValue<TipLength>() + length)),
                    new System.Windows.Point(+GetValue<BellDiameter>() / 2, GetValue<BodyLength>() - (GetValue<TipLength>() + length)),
                    true), //TaperAngle
                HorizontalCustomRuler<BellDiameter>(
                    new Point(-GetValue<BellDiameter>() / 2, GetValue<BodyLength>() - (GetValue<TipLength>() + length)),
                    new Point(+GetValue<BellDiameter>() / 2, GetValue<BodyLength>() - (GetValue<TipLength>() + length)),
                    GetValue<BodyLength>() + RulerDistance, false) // BellDiameter

            };



            #region Test

            // Builds the two arms of the taper angle at the TipLength station. 90 + fluteAngle
            // converted with ToRad gives the direction of the left flank.
            var toPi = (90 + fluteAngle).ToRad();
            var returnPi = (-90 - fluteAngle).ToRad();
            // For fluteAngle 30, toPi is 120°, so this vector is (-0.5, -0.866).
            var anglePoint1 = new Vector(Math.Cos(toPi),-Math.Sin(toPi));
            // Because cos(-a) = cos a and sin(-a) = -sin a, this is the mirror of anglePoint1
            // about the axis, (0.5, -0.866) for the same example.
            var anglePoint2 = new Vector(-Math.Cos(returnPi), Math.Sin(returnPi));
            var vct1 = new Vector(1,0);
            var vct2 = new Vector(-1,0);

            // Both arcs sit on the flute edges at y = BodyLength - TipLength.
            var rulerPoint1 = new System.Windows.Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue<TipLength>());
            var rulerPoint2 = new System.Windows.Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue<TipLength>());

            // The right arc spans from anglePoint2 to the +x unit vector, and the left arc from
            // the -x unit vector to anglePoint1. LINQ Union joins both item sets and drops
            // duplicates before they become one ruler.
            var mainRuler = new Ruler(typeof(TaperAngle), 
                CreateAngular(rulerPoint2, anglePoint2,vct1)
                    .Union(CreateAngular(rulerPoint1, vct2, anglePoint1)).ToList());
            
            rulers.Add(mainRuler);

            #endregion

            return rulers;

        }
        
        /// <summary>
        /// Same layout as the ball mill, but the flute diameter inset is the tip cone height and a
        /// tip angle ruler is added.
        /// </summary>
        public virtual IList<Ruler> GenerateCommonDrillRulers()
        {
            // For example, FluteDiameter 10 and TipAngle 118 give 5 / tan(59°) ≈ 3.004.
            var length = GetValue<FluteDiameter>() / 2 / Math.Tan((GetValue<TipAngle>()/ 2).ToRad());
            return new List<Ruler>
            {
                 DefaultShaftDiameterRuler(), //ShaftDiameter
                 DefaultFluteDiameterRuler(length), //FluteDiameter
                 DefaultBodyLengthRuler(GetValue<FluteDiameter>() / 2), //BodyLength
                 DefaultShoulderDiameterRuler(GetValue<FluteLength>()), //ShoulderDiameter
                 DefaultShoulderLengthRuler(GetValue<FluteDiameter>() / 2, 0), //ShoulderLength
                 DefaultTaperLengthRuler(), //TaperLength
                 DefaultFluteLengthRuler(GetValue<FluteDiameter>() / 2, 0, 0), //FluteLength
                 DefaultTipAngleRuler() //TipAngle
            };
        }

        /// <summary>
        /// Only three rulers, each with an inset of half the flute diameter.
        /// </summary>
        public virtual IList<Ruler> GenerateCommonProbeRulers()
        {
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(),//ShaftDiameter
                DefaultFluteDiameterRuler(GetValue<FluteDiameter>() / 2),//FluteDiameter
                DefaultBodyLengthRuler(GetValue<FluteDiameter>() / 2),//BodyLength
            };
        }

        /// <summary>
        /// All insets are 0, so every ruler is measured from the outline corners at the tip.
        /// </summary>
        public virtual IList<Ruler> GenerateCounterBoreRulers()
        {
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(),//ShaftDiameter
                DefaultFluteDiameterRuler(0), //FluteDiameter
                DefaultShoulderLengthRuler(0,0), //ShoulderLength
                DefaultBodyLengthRuler(0), //BodyLength
                DefaultFluteLengthRuler(0,0,0) //FluteLength
            };
        }
        #endregion 
    }
}
