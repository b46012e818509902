/*
 * Builds the dimension rulers drawn on holder diagrams for boring bars and for threading, grooving
 * and parting holders, with one virtual method per holder type that returns a new list. Each
 * method reads the holder's parameters through GetValue, either by parameter type or by a string
 * key. It works out the two end points of each measured segment in diagram coordinates, with x
 * across the holder, y along its length and z always 0. It then passes them, with a placement
 * coordinate and the IsHolderFlipped() flag, to HorizontalCustomRuler or VerticalCustomRuler. The
 * placement is usually the outermost edge plus RulerDistance, so the ruler sits clear of the
 * outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {


        /// <summary>
        /// Places boring bar rulers around a tip drawn at y = L1 + L2. Every x is shifted by -d2/2,
        /// so the edge where HeadWidth starts lies at -d2/2.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateBoringBarURulers()
        {
            double MinBoreSize = GetValue<HeadWidth>();
            double BarWidthFunc = GetValue<FunctionalWidth>();
            double MaxBoreDepth = GetValue<CuttingDepthRadialMaximum>();
            // This is the furthest reach of the cutting edge from the reference edge. For example,
            // MinBoreSize 16 and MaxBoreDepth 4 give 20.
            double MaxDepthFromAx = MinBoreSize + MaxBoreDepth;
            double L2 = GetValue<HeadLength>();
            double d2 = GetValue<ShankDiameter>();
            double L1 = GetValue<ShankLength>();
            double NominalAngleOfSeat = GetValue<HeadTopAngle>();
            #region calcValues
            //calc values for diagram
            double Angle12 = 3d.ToRad();
            // This is the drop over the functional width along a 3° edge. A width of 10 gives
            // tan(3°)·10 ≈ 0.52.
            double ValueZAngle12 = Math.Tan(Angle12) * BarWidthFunc;
            double AngleXSeat = 45d.ToRad();
            // tan(45°) is 1, so this equals MaxDepthFromAx − BarWidthFunc. With the numbers above
            // that is 20 − 10 = 10.
            double ValuePointLowerSeat = Math.Tan(AngleXSeat) * (MaxDepthFromAx - BarWidthFunc);
            double AngleSeat = (3 + NominalAngleOfSeat).ToRad();
            // The seat line is 3° steeper than the nominal angle. A nominal angle of 5 gives 8°,
            // and 8° over a depth of 4 gives tan(8°)·4 ≈ 0.56.
            double ValuePointUpperSeat = Math.Tan(AngleSeat) * (MaxBoreDepth); 
            #endregion
            List<global::ToolManager.ViewModel.Ruler.Ruler> listOfRulers = new List<global::ToolManager.ViewModel.Ruler.Ruler>
            {
                DefaultShankDiameterRuler(),
                DefaultShankLengthRuler()
            };
            // Math.Max keeps the ruler's end point and placement outside whichever is wider, the
            // head reach or the shank.
            listOfRulers.Add(this.VerticalCustomRuler<HeadLength>(new Point(MaxDepthFromAx - d2 / 2, L1 + L2, 0), new Point(Math.Max(MinBoreSize, d2) - d2 / 2, L1, 0), Math.Max(MaxDepthFromAx, d2) - d2 / 2 + RulerDistance, IsHolderFlipped()));
            // Both ends lie below the tip, on the sloped lower and upper seat edges, so the
            // vertical offsets computed above are subtracted from L1 + L2.
            listOfRulers.Add(this.HorizontalCustomRuler<HeadWidth>(new Point(-d2 / 2, L1 + L2 - ValuePointLowerSeat - ValueZAngle12, 0), new Point(MinBoreSize - d2 / 2, L1 + L2 - ValuePointUpperSeat, 0), L1 + L2 + RulerDistance, IsHolderFlipped()));
            listOfRulers.Add(this.HorizontalCustomRuler<FunctionalWidth>(new Point(MaxDepthFromAx - BarWidthFunc - d2 / 2, L1 + L2 - ValueZAngle12, 0), new Point(MaxDepthFromAx - d2 / 2, L1 + L2, 0), L1 + L2 + RulerDistance, IsHolderFlipped()));
            listOfRulers.Add(this.HorizontalCustomRuler<CuttingDepthRadialMaximum>(new Point(MaxDepthFromAx - MaxBoreDepth - d2 / 2, L1 + L2 - ValuePointUpperSeat, 0), new Point(MaxDepthFromAx - d2 / 2, L1 + L2, 0), L1 + L2 + RulerDistance, IsHolderFlipped()));
            // The total length ruler is added after the head rulers.
            listOfRulers.Add(DefaultHolderTotalLengthRuler());
            // Both direction vectors point left and down from the tip, one at AngleSeat and one at
            // 3° below horizontal. The arc between them therefore spans (3 + nominal) − 3, which
            // is the nominal seat angle, drawn at three ruler distances out. The anchor is a 2D
            // System.Windows.Point, not the model's Point.
            Ruler rulerAngle = new Ruler(typeof(HeadTopAngle), 
                  CreateAngular(new System.Windows.Point(MaxDepthFromAx - d2 / 2, L1 + L2),
                  new System.Windows.Vector(-Math.Cos(-AngleSeat), Math.Sin(-AngleSeat)),
                  new System.Windows.Vector(-Math.Cos(-Angle12), Math.Sin(-Angle12)),
                  RulerDistance * 3));
            // CreateAngular gets no flip flag, unlike the custom rulers, so the angular ruler is
            // mirrored here to match them.
            if (this.IsHolderFlipped())
            {
                rulerAngle = Transformer.MirrorRuler(rulerAngle, true, false);
            }
            listOfRulers.Add(rulerAngle);
            return listOfRulers;
        }

        /// <summary>
        /// The functional width ruler is given the string-keyed value "HeightOfTopBackTriangle".
        /// The head length ruler is given 0.0.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateExternalThreadingHolderRulers()
        {
            return new List<Ruler>()
            {
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfTopBackTriangle")),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultHeadLengthRuler(0.0),
                DefaultHolderTotalLengthRuler()
            };

        }

        /// <summary>
        /// Each GetValue call reads the parameter again, because no value is cached in locals. The
        /// tip sits at y = ShankLength + HeadLength and the functional width is measured from x =
        /// 0.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateInternalThreadingHolderRulers()
        {
            return new List<Ruler>
            {
                DefaultShankLengthRuler(),
                this.HorizontalCustomRuler<FunctionalWidth>(new Point(0.0, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), new Point(GetValue<FunctionalWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), GetValue<ShankLength>() + GetValue<HeadLength>() + RulerDistance, IsHolderFlipped()),
                DefaultShankDiameterRuler(), 
                this.VerticalCustomRuler<HeadLength>(new Point(GetValue<FunctionalWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), new Point(GetValue<FunctionalWidth>(), GetValue<ShankLength>(), 0.0), GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<TotalLength>(new Point(GetValue<FunctionalWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), new Point(GetValue<ShankDiameter>() / 2, 0.0, 0.0), GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped())
            };
        }

        /// <summary>
        /// The shank is centred on x = 0, running from −ShankWidth/2 to +ShankWidth/2, and the
        /// cutting corner lies at x = FunctionalWidth − ShankWidth/2 on the tip line.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateSquareShankGroovingHolderRulers()
        {
            return new List<Ruler>
            {
                this.VerticalCustomRuler<ShankLength>(new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0.0), new Point(GetValue<ShankWidth>() / 2, 0.0, 0.0), GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<FunctionalWidth>(new Point(-GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeightOfBackTriangle") - GetValue<CuttingDepthMaximum>(), 0.0), new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), GetValue<ShankLength>() + GetValue<HeadLength>() + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<ExpectedInsertWidth>(new Point(GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), GetValue<ShankLength>() + GetValue<HeadLength>() + RulerDistance, IsHolderFlipped()),
                DefaultShankWidthRuler(),
                this.VerticalCustomRuler<HeadLength>(new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0.0), new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<CuttingDepthMaximum>(new Point(GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue<CuttingDepthMaximum>(), 0.0), new Point(GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), -GetValue<ShankWidth>() / 2 - RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<TotalLength>(new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0), new Point(GetValue<ShankWidth>() / 2, 0, 0), GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
            };
        }

        /// <summary>
        /// Most positions come from string-keyed values: ShankOffsetX, ShankHandLengthOffset,
        /// BladeOffsetX and HandWidth. The blade tip is at OverallLength + CuttingDepthMaximum.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateSquareShankDeepPartingHolderRulers()
        {
            return new List<Ruler>()
            {
                this.VerticalCustomRuler<ShankLength>(new Point(GetValue("ShankOffsetX"), GetValue("ShankHandLengthOffset"), 0), new Point(GetValue("ShankOffsetX"), GetValue("ShankHandLengthOffset") + GetValue<ShankLength>(), 0),
                GetValue("ShankOffsetX") - RulerDistance, this.IsHolderFlipped()),
                this.HorizontalCustomRuler<ExpectedInsertWidth>(new Point(GetValue("BladeOffsetX"), GetValue<OverallLength>() + GetValue<CuttingDepthMaximum>(), 0), new Point(GetValue("BladeOffsetX") + GetValue<ExpectedInsertWidth>(), GetValue<OverallLength>() + GetValue<CuttingDepthMaximum>(), 0),
                GetValue<OverallLength>() + GetValue<CuttingDepthMaximum>() + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<OverallLength>(new Point(GetValue("HandWidth") / 2, 0.0, 0.0), new Point(GetValue("HandWidth") / 2, GetValue<OverallLength>(), 0), GetValue("HandWidth") / 2 + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<OverallWidth>(new Point(GetValue("HandWidth") / 2, 0.0, 0.0), new Point(GetValue("ShankOffsetX"), GetValue("ShankHandLengthOffset"), 0), -RulerDistance, this.IsHolderFlipped()),
                this.HorizontalCustomRuler<ShankWidth>(new Point(-GetValue("HandWidth") / 2, GetValue("ShankHandLengthOffset"), 0), new Point(GetValue("ShankOffsetX"), GetValue("ShankHandLengthOffset"), 0), -RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<CuttingDepthMaximum>(new Point(GetValue("HandWidth") / 2, GetValue<OverallLength>(), 0), new Point(GetValue("HandWidth") / 2, GetValue<OverallLength>() + GetValue<CuttingDepthMaximum>(), 0), GetValue("HandWidth") / 2 + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<TotalLength>(new Point(GetValue("HandWidth") / 2, 0, 0),
                new Point(GetValue("HandWidth") / 2, GetValue<OverallLength>() + GetValue<CuttingDepthMaximum>(), 0), GetValue("HandWidth") / 2 + RulerDistance, IsHolderFlipped())
            };
        }

        /// <summary>
        /// The cutting tip lies at ShankLength + CuttingDepthMaximum, and the insert width extends
        /// leftwards from the shank's right edge at x = ShankWidth/2.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateSquareShankMediumPartingHolderRulers()
        {
            return new List<Ruler>()
            {
                this.VerticalCustomRuler<ShankLength>(new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0), new Point(GetValue<ShankWidth>() / 2, 0.0, 0.0), GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                DefaultShankWidthRuler(),
                this.HorizontalCustomRuler<ExpectedInsertWidth>(new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<CuttingDepthMaximum>(), 0.0), new Point(GetValue<ShankWidth>() / 2 - GetValue<ExpectedInsertWidth>(), GetValue<ShankLength>() + GetValue<CuttingDepthMaximum>(), 0.0),
                GetValue<ShankLength>() + GetValue<CuttingDepthMaximum>() + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<CuttingDepthMaximum>(new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0.0), new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<CuttingDepthMaximum>(), 0.0), GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<TotalLength>(new Point(GetValue<ShankWidth>() / 2, 0.0, 0.0), new Point(GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<CuttingDepthMaximum>(), 0.0), GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped())
            };
        }

        /// <summary>
        /// The sum is computed once and reused. Some rulers below still recompute it inline, which
        /// gives the same value.
        /// </summary>
        public virtual IList<global::ToolManager.ViewModel.Ruler.Ruler> GenerateCylindricalShankGroovingHolderRulers()
        {
            double shankAndHeadLength = GetValue<ShankLength>() + GetValue<HeadLength>();
            return new List<Ruler>
            {
                this.VerticalCustomRuler<ShankLength>(new Point(GetValue<ShankDiameter>() / 2, GetValue<ShankLength>(), 0.0), new Point(GetValue<ShankDiameter>() / 2, 0.0, 0.0), GetValue<ShankDiameter>() / 2 + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<FunctionalWidth>(new Point(0.0, shankAndHeadLength, 0), new Point(GetValue<FunctionalWidth>(), shankAndHeadLength, 0.0), shankAndHeadLength + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<ExpectedInsertWidth>(new Point(GetValue<FunctionalWidth>(), shankAndHeadLength, 0), new Point(GetValue<FunctionalWidth>(), shankAndHeadLength - GetValue<ExpectedInsertWidth>(), 0.0), GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<ShankDiameter>(new Point(-GetValue<ShankDiameter>() / 2, 0, 0), new Point(GetValue<ShankDiameter>() / 2, 0.0, 0), -RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<HeadLength>(new Point(GetValue<ShankDiameter>() / 2, GetValue<ShankLength>(), 0), new Point(GetValue<FunctionalWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>(), 0.0), GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<CuttingDepthMaximum>(new Point(GetValue<FunctionalWidth>(), shankAndHeadLength - GetValue<ExpectedInsertWidth>(), 0), new Point(GetValue<FunctionalWidth>() - GetValue<CuttingDepthMaximum>(), shankAndHeadLength - GetValue<ExpectedInsertWidth>(), 0), shankAndHeadLength - GetValue<ExpectedInsertWidth>() - RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<TotalLength>(new Point(GetValue<FunctionalWidth>(), shankAndHeadLength, 0), new Point(GetValue<ShankDiameter>() / 2, 0.0, 0.0), GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()),
                this.HorizontalCustomRuler<UpperHeadWidth>(new Point(-GetValue<UpperHeadWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeightOfUpperBackTriangle"), 0), new Point(0, shankAndHeadLength, 0), shankAndHeadLength + RulerDistance, IsHolderFlipped()),
                this.VerticalCustomRuler<UsableLength>(new Point(0, shankAndHeadLength, 0), new Point(-GetValue<UpperHeadWidth>(), GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue<UsableLength>(), 0), -GetValue<UpperHeadWidth>() - RulerDistance, IsHolderFlipped())
            };
        }
    }
}
