/*
 * Draws editable overlays on a WinForms chart hosted in a WPF user control, and lets the user drag
 * round handles to change the tool parameters behind them. Each overlay object holds ToolParameter
 * references and turns their values into pixels through the static chartGraphics field, which only
 * the PostPaint handler sets, so every draw and position method depends on a paint having run
 * first. PostPaint lets each handle widen the axes, then clips to the visible view and draws the
 * windows, curve bands, angle-force windows, back-angle lines and, last, the handles. MouseDown
 * marks the handle under the pointer, MouseMove passes the pointer to the handles, which turn
 * pixel distances into parameter steps, and MouseUp ends the drag. The Paint handler keeps the
 * secondary Y axis grid lined up with the primary Y grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Input;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace toolmanager.Frontend.CustomControls
{
    // the WinForms chart, not toolmanager.Frontend.Chart
    using Chart = System.Windows.Forms.DataVisualization.Charting.Chart;

    /// <summary>
    /// Interaction logic for ChartContainer.xaml
    /// </summary>
    public partial class ChartContainer : UserControl
    {
        #region variablen
        /// <summary>
        /// Three-step counter for mainChart_Paint: 0 recomputes the secondary Y interval, 1
        /// reapplies it, 2 only resets to 0. A full recompute therefore happens on one unzoomed
        /// paint out of every three.
        /// </summary>
        private int echo;
        /// <summary>
        /// Grid, tick and label interval chosen for AxisY2 in state 0 of mainChart_Paint. It is
        /// kept between paints so that state 1 can write the same value again.
        /// </summary>
        private double interval;
        /// <summary>
        /// Ratio of the AxisY2 interval to the AxisY interval, for example 10 / 20 = 0.5. It maps a
        /// zoomed Y view onto Y2. It stays 0 until state 0 has run once with distinct Y minimum and
        /// maximum.
        /// </summary>
        private double faktor;
        /// <summary>
        /// Static, so every ChartContainer and every nested overlay class shares one value. It is
        /// replaced on each chart-level PostPaint and is null before the first one, so any pixel
        /// conversion made before then fails.
        /// </summary>
        private static System.Windows.Forms.DataVisualization.Charting.ChartGraphics chartGraphics;
        /// <summary>
        /// Last pointer position in chart pixel coordinates. It is updated on every move, whether
        /// or not a drag is active.
        /// </summary>
        private System.Drawing.PointF mousePos = new System.Drawing.PointF(0, 0);

        /// <summary>
        /// Draggable handles. They are hit-tested in list order, so when handles overlap, the
        /// earliest one in the list takes the mouse-down.
        /// </summary>
        public List<pullElement> pullElements;
        public List<WindowRectangle> windowElements;
        /// <summary>
        /// Tolerance bands drawn around a line from (X0, Y0) to (X1, Y1). They are painted after
        /// windowElements and before the handles, so the handles stay on top.
        /// </summary>
        public List<CurveLines> curveElements;
        public List<BackAngleLines> backAngleElements;
        /// <summary>
        /// Windows bounded by angle and force. They are drawn in PostPaint, but PostPaint's
        /// early-exit check does not count them.
        /// </summary>
        public List<WindowAngleForce> windowAngleForceElements;
        /// <summary>
        /// True from a mouse-down on a handle until the next mouse-up. While it is set, MouseMove
        /// drives the handles instead of updating the hover cursor.
        /// </summary>
        private bool isDragged;
        #endregion
        #region Listenklassen
        /// <summary>
        /// A round drag handle bound to a pair of points (X0, Y0) and (X1, Y1) given as
        /// ToolParameters. calculatePixelPosition places it according to its ELEMENT_TYPE, draw
        /// paints it and records its hit rectangle, and goToMouse writes the pointer movement back
        /// into one or two parameters. All positions use realValue, while drags change numberValue.
        /// The five constructors differ only in which optional inputs they take: a plot offset, a
        /// second offset chosen by offsetVariant, a second activity flag with the begin, Fmax and
        /// Amax box, and limit parameters that follow X1 or Y1.
        /// </summary>
        public class pullElement
        {
            /// <summary>
            /// Pixel position of the handle, relative to the chart surface. It keeps its previous
            /// value whenever calculatePixelPosition has no case for the type, or when a W handle
            /// is inactive.
            /// </summary>
            public System.Drawing.PointF centerPoint { get; set; }
            /// <summary>
            /// Set by the container's MouseDown for the one handle that was hit. goToMouse does
            /// nothing while it is false.
            /// </summary>
            public bool dragged { get; set; }
            public ELEMENT_TYPE type { get; set; }
            private Chart chart;
            private toolmanager.Parameter.ToolParameter activeParam;
            private toolmanager.Parameter.ToolParameter activeParam2;
            /// <summary>
            /// Pixel position of the value (off, 0), stored by calculatePixelPosition. goToMouse
            /// measures the handle's distance from this point to convert pixels into parameter
            /// units.
            /// </summary>
            private System.Drawing.PointF pointZero;
            /// <summary>
            /// Hit area for containsPosition. Only draw sets it, so it is empty until the first
            /// draw and keeps the last drawn area on any frame where draw returns early.
            /// </summary>
            private System.Drawing.RectangleF elementRectangle;

            private toolmanager.Parameter.ToolParameter parameterX0;
            private toolmanager.Parameter.ToolParameter parameterY0;
            private toolmanager.Parameter.ToolParameter parameterX1;
            private toolmanager.Parameter.ToolParameter parameterY1;
            private toolmanager.Parameter.ToolParameter parameterYLimit;
            private toolmanager.Parameter.ToolParameter parameterXLimit;
            /// <summary>
            /// Percentage of the handle's distance from the zero point used to shift C2/C3 and
            /// CH2/CH3 handles. Their drags step its numberValue by whole units.
            /// </summary>
            private toolmanager.Parameter.ToolParameter tolerance;
            private toolmanager.Parameter.ToolParameter orientation;
            /// <summary>
            /// When not null, its numberValue picks the X shift: 0 selects offset, any other value
            /// selects offsetP1.
            /// </summary>
            private toolmanager.Parameter.ToolParameter offsetVariant;
            /// <summary>
            /// X shift added to X0 and X1 before conversion to pixels. The RW types instead
            /// subtract X0 or X1 from it.
            /// </summary>
            private float offset;
            private float offsetP1;
            /// <summary>
            /// Together with Fmax and Amax, this defines a box from (begin, 0) to (Amax, Fmax). W
            /// handles use the box only when activeParam2 is set and its numberValue is not 1. All
            /// three stay 0 unless the constructor receives them.
            /// </summary>
            private float begin;
            private float Fmax;
            private float Amax;
            
            /// <summary>
            /// Plain handle with no offset. activeParam2, the limit parameters and offsetVariant
            /// stay null, so W handles always use the X0..Y1 rectangle.
            /// </summary>
            public pullElement(
                Chart chart,
                toolmanager.Parameter.ToolParameter activeParam,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                ELEMENT_TYPE type)
            {
                this.chart = chart;
                this.activeParam = activeParam;
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.type = type;
                this.dragged = false;
                this.offset = 0;
                this.Fmax = 0;
                this.Amax = 0;
                this.begin = 0;
                this.activeParam2 = null;
                this.parameterXLimit = null;
                this.parameterYLimit = null;
            }

            /// <summary>
            /// Same as the first constructor, but every X position is shifted by offset.
            /// </summary>
            public pullElement(
                Chart chart,
                toolmanager.Parameter.ToolParameter activeParam,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                ELEMENT_TYPE type,
                float offset)
            {
                this.chart = chart;
                this.activeParam = activeParam;
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.type = type;
                this.dragged = false;
                this.offset = offset;
                this.Fmax = 0;
                this.Amax = 0;
                this.begin = 0;
                this.activeParam2 = null;
                this.parameterXLimit = null;
                this.parameterYLimit = null;
            }

            /// <summary>
            /// Adds offsetVariant and a second shift offsetP1. calculatePixelPosition,
            /// checkBoundaries and C1 drags consult offsetVariant, while the RW cases use offset
            /// directly.
            /// </summary>
            public pullElement(
                Chart chart,
                toolmanager.Parameter.ToolParameter activeParam,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                toolmanager.Parameter.ToolParameter offsetVariant,
                ELEMENT_TYPE type,
                float offset,
                float offsetP1)
            {
                this.chart = chart;
                this.activeParam = activeParam;
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.offsetVariant = offsetVariant;
                this.type = type;
                this.dragged = false;
                this.offset = offset;
                this.offsetP1 = offsetP1;
                this.Fmax = 0;
                this.Amax = 0;
                this.begin = 0;
                this.activeParam2 = null;
                this.parameterXLimit = null;
                this.parameterYLimit = null;
            }

            /// <summary>
            /// Adds activeParam2 and the begin/Fmax/Amax box. When activeParam2's numberValue is
            /// not 1, W handles are placed on the box instead of on the X0..Y1 rectangle.
            /// </summary>
            public pullElement(
                Chart chart,
                toolmanager.Parameter.ToolParameter activeParam,
                toolmanager.Parameter.ToolParameter activeParam2,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                ELEMENT_TYPE type,
                float offset,
                float begin,
                float Fmax,
                float Amax)
            {
                this.chart = chart;
                this.activeParam = activeParam;
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.type = type;
                this.dragged = false;
                this.offset = offset;
                this.Fmax = Fmax;
                this.Amax = Amax;
                this.begin = begin;
                this.activeParam2 = activeParam2;
                this.parameterXLimit = null;
                this.parameterYLimit = null;
               
            }

            /// <summary>
            /// Like the previous constructor, plus parameterXLimit and parameterYLimit. W1 and W3
            /// drags copy the new X1 or Y1 numberValue into these.
            /// </summary>
            public pullElement(
                Chart chart,
                toolmanager.Parameter.ToolParameter activeParam,
                toolmanager.Parameter.ToolParameter activeParam2,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter parameterXLimit,
                toolmanager.Parameter.ToolParameter parameterYLimit,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                ELEMENT_TYPE type,
                float offset,
                float begin,
                float Fmax,
                float Amax)
            {
                this.chart = chart;
                this.activeParam = activeParam;
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.type = type;
                this.dragged = false;
                this.offset = offset;
                this.Fmax = Fmax;
                this.Amax = Amax;
                this.begin = begin;
                this.activeParam2 = activeParam2;
                this.parameterXLimit = parameterXLimit;
                this.parameterYLimit = parameterYLimit;
            }

            /// <summary>
            /// Recomputes centerPoint and pointZero from the current parameter values and the
            /// shared chartGraphics. Each value goes from axis value to relative chart position
            /// (GetPositionFromAxis) to pixels (GetAbsolutePoint). draw, checkBoundaries,
            /// stepTolerance and goToMouse all call it, so it must run after chartGraphics has been
            /// set by a paint.
            /// </summary>
            public void calculatePixelPosition()
            {
                float off;
                #region variable offset
                // Same offset choice as in checkBoundaries and CurveLines.draw. A handle and its
                // band therefore shift together when they are built with the same parameters.
                if (this.offsetVariant != null)
                {
                    if (this.offsetVariant.numberValue == 0)
                    {
                        off = this.offset;
                    }
                    else 
                    {
                        off = this.offsetP1;
                    }
                }
                else 
                {
                    off = this.offset;
                }
                #endregion
                // The two defining corners in pixels. Screen Y grows downward, so a larger Y value
                // gives a smaller pixel Y.
                System.Drawing.PointF point0 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX0.realValue + (float)off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF point1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX1.realValue + (float)off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY1.realValue)));
                // Pixel origin of this element, at X = off and Y = 0. The tolerance shifts and the
                // drag scale are measured from here.
                this.pointZero = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, 0)));
                // Top corner of the force/angle box, at (Amax, Fmax). With the default zeros it
                // falls on the chart origin.
                System.Drawing.PointF pointF = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, Amax), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, Fmax)));
                // Start of the force/angle box on the Y = 0 line.
                System.Drawing.PointF pointF2 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, begin), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, 0)));

                // W0/W1 sit at the middle of the left or right edge, W2/W3 at the middle of the Y0
                // or Y1 edge, C0/C1 on a corner, C2/C3/CH2/CH3 on a tolerance edge, and RW11/RW12
                // on a mirrored X. RW21, RW22 and the later enum values have no case, so their
                // centerPoint is not changed here.
                switch (type)
                {
                    #region W0
                    case ELEMENT_TYPE.W0:
                        // An inactive W handle keeps its old centerPoint. draw does not show it
                        // anyway, because draw returns when activeParam is 0.
                        if (activeParam.numberValue == 1)
                        {
                            // A missing second flag counts as active. This keeps handles from the
                            // first three constructors on the X0..Y1 rectangle.
                            if (activeParam2 == null || activeParam2.numberValue == 1)
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                    point0.X,
                                    (point0.Y + point1.Y) / 2f);
                            }
                            else
                            {
                                // With the box in use, the X still comes from X0 but the height is
                                // centred between Fmax and zero. For example, Fmax at pixel Y 100
                                // and zero at pixel Y 400 give a centre Y of 250.
                                this.centerPoint = new System.Drawing.PointF(
                                    point0.X,
                                    (pointF.Y + pointZero.Y) / 2f);
                            }
                        }
                        break;
                    #endregion
                    #region W1
                    case ELEMENT_TYPE.W1:
                        if (activeParam.numberValue == 1)
                        {
                            if (activeParam2 == null || activeParam2.numberValue == 1)
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                    point1.X,
                                    (point0.Y + point1.Y) / 2f);
                            }
                            else
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                    point1.X,
                                    (pointF.Y + pointZero.Y) / 2f);
                            }
                        }
                        break;
                    #endregion
                    #region W2
                    // W2 and W3 share the X midpoint. W2 sits on the Y0 edge, W3 on the Y1 edge.
                    case ELEMENT_TYPE.W2:
                        if (activeParam.numberValue == 1)
                        {
                            if (activeParam2 == null || activeParam2.numberValue == 1)
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                (point0.X + point1.X) / 2f,
                                point0.Y);
                            }
                            else
                            {
                                // With the box in use, the X midpoint is taken between begin and
                                // Amax instead of between X0 and X1.
                                this.centerPoint = new System.Drawing.PointF(
                                (pointF.X + pointF2.X) / 2f,
                                point0.Y);
                            }
                        }
                        break;
                    #endregion
                    #region W3
                    case ELEMENT_TYPE.W3:
                        if (activeParam.numberValue == 1)
                        {
                            if (activeParam2 == null || activeParam2.numberValue == 1)
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                (point0.X + point1.X) / 2f,
                                point1.Y);
                            }
                            else
                            {
                                this.centerPoint = new System.Drawing.PointF(
                                (pointF.X + pointF2.X) / 2f,
                                point1.Y);
                            }
                        }
                        break;
                    #endregion
                    #region C0
                    // Corner handles: C0 sits directly on (X0, Y0) and C1 on (X1, Y1), each
                    // including the offset.
                    case ELEMENT_TYPE.C0:
                        this.centerPoint = point0;
                        break;
                    #endregion
                    #region C1
                    case ELEMENT_TYPE.C1:
                        this.centerPoint = point1;
                        break;
                    #endregion
                    #region C2
                    case ELEMENT_TYPE.C2:
                        // Midpoint of the curve, moved left by tolerance percent of point0's pixel
                        // distance from the zero point. For example, point0.X 300, point1.X 500,
                        // pointZero.X 100 and tolerance 10 give 400 − 200·10/100 = 380. C3 gives
                        // 420.
                        this.centerPoint = new System.Drawing.PointF((float)((point0.X + point1.X) / 2f - (point0.X - pointZero.X) * tolerance.realValue / 100), (point0.Y + point1.Y) / 2f);
                        break;
                    #endregion
                    #region C3
                    case ELEMENT_TYPE.C3:
                        this.centerPoint = new System.Drawing.PointF((float)((point0.X + point1.X) / 2f + (point0.X - pointZero.X) * tolerance.realValue / 100), (point0.Y + point1.Y) / 2f);
                        break;
                    #endregion
                    #region CH2
                    case ELEMENT_TYPE.CH2:
                        // The vertical version of C2. point0 is usually above the zero line, so
                        // point0.Y − pointZero.Y is negative and the minus sign moves CH2 down on
                        // screen. For example, Y pixels 200 and 100 with zero at 400 and tolerance
                        // 10 give 150 + 20 = 170 for CH2 and 130 for CH3.
                        this.centerPoint = new System.Drawing.PointF((point0.X + point1.X) / 2f, (float)((point0.Y + point1.Y) / 2f - (point0.Y - pointZero.Y) * tolerance.realValue / 100));
                        break;
                    #endregion
                    #region CH3
                    case ELEMENT_TYPE.CH3:
                        this.centerPoint = new System.Drawing.PointF((point0.X + point1.X) / 2f, (float)((point0.Y + point1.Y) / 2f + (point0.Y - pointZero.Y) * tolerance.realValue / 100));
                        break;
                    #endregion
                    #region RW11
                    // Mirrored X: the handle sits at offset − X0 at height Y0, so larger X0 values
                    // move it left of the zero point.
                    case ELEMENT_TYPE.RW11:
                        this.centerPoint = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, offset - (float)(parameterX0.realValue)), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                        break;
                    #endregion
                    #region RW12
                    // Uses X1 but keeps Y0 for the height, so both RW handles stay on one
                    // horizontal line.
                    case ELEMENT_TYPE.RW12:
                        this.centerPoint = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, offset - (float)(parameterX1.realValue)), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                        break;
                        #endregion
                }
            }

            /// <summary>
            /// Tests against the rectangle from the last draw, not against the current centerPoint.
            /// </summary>
            public bool containsPosition(System.Drawing.PointF position)
            {
                return this.elementRectangle.Contains(position);
            }

            /// <summary>
            /// Moves the tolerance numberValue by step and repositions the handle. It returns
            /// whether centerPoint actually moved, which the C2/C3/CH2/CH3 loops in goToMouse use
            /// as their stop condition.
            /// </summary>
            private bool stepTolerance(int step)
            {
                System.Drawing.PointF before = this.centerPoint;
                // Downward steps stop once the tolerance is at 0 or below. This keeps the drag
                // loop from pushing it negative.
                if (step < 0 && tolerance.numberValue <= 0) { return false; }
                tolerance.numberValue = tolerance.numberValue + step;
                this.calculatePixelPosition();
                // False when the new value leaves the handle in place. This also ends the drag
                // loop if the parameter does not take the new value.
                return this.centerPoint != before;
            }

            /// <summary>
            /// Grows the X and Y axis maxima in whole major-grid steps until both defining points
            /// of an active, visible handle fit. PostPaint calls it for every handle before drawing
            /// anything.
            /// </summary>
            public void checkBoundaries()
            {
                float off;
                #region variable offset
                if (this.offsetVariant != null)
                {
                    if (this.offsetVariant.numberValue == 0)
                    {
                        off = this.offset;
                    }
                    else
                    {
                        off = this.offsetP1;
                    }
                }
                else
                {
                    off = this.offset;
                }
                #endregion
                // The checks below skip exactly the handles that draw() does not paint, plus the
                // RW types, so only visible, non-mirrored handles change the axes.
                if (this.activeParam.numberValue == 0) { return; }
                #region if orientation == horizontal  and Type == CH2 || CH3
                // Together with the next check, orientation 0 keeps only C2/C3 handles and
                // orientation 1 keeps only CH2/CH3 handles. This matches the band direction in
                // CurveLines.draw.
                if (this.type == ELEMENT_TYPE.CH2 || this.type == ELEMENT_TYPE.CH3)
                {
                    if (this.orientation.numberValue == 0)
                    {
                        return;
                    }
                }
                #endregion
                #region if orientation == vertical and Type == C2 || C3
                if (this.type == ELEMENT_TYPE.C2 || this.type == ELEMENT_TYPE.C3)
                {
                    if (this.orientation.numberValue == 1)
                    {
                        return;
                    }
                }
                #endregion
                #region  if Type == RW11 || RW12 || RW21 || RW22
                // The RW handles use offset − X, so adding off to X0/X1 as below would not
                // describe their position.
                if (this.type == ELEMENT_TYPE.RW11 || this.type == ELEMENT_TYPE.RW12 || this.type == ELEMENT_TYPE.RW21 || this.type == ELEMENT_TYPE.RW22)
                {
                    return;
                }
                #endregion
                // Refreshes pointZero and centerPoint with the current axes before any maximum is
                // changed.
                this.calculatePixelPosition();
                // Adds one MajorGrid interval per pass. For example, a maximum of 100, an interval
                // of 20 and X0 + off = 135 go 100 → 120 → 140. X0 is checked before X1, and the
                // result is the smallest multiple step that holds both.
                while (this.parameterX0.realValue + off > chart.ChartAreas[0].AxisX.Maximum)
                {
                    chart.ChartAreas[0].AxisX.Maximum = chart.ChartAreas[0].AxisX.Maximum + chart.ChartAreas[0].AxisX.MajorGrid.Interval;
                }
                while (this.parameterX1.realValue + off > chart.ChartAreas[0].AxisX.Maximum)
                {
                    chart.ChartAreas[0].AxisX.Maximum = chart.ChartAreas[0].AxisX.Maximum + chart.ChartAreas[0].AxisX.MajorGrid.Interval;
                }
                // Y needs no offset. Only maxima grow here, never minima.
                while (this.parameterY0.realValue > chart.ChartAreas[0].AxisY.Maximum)
                {
                    chart.ChartAreas[0].AxisY.Maximum = chart.ChartAreas[0].AxisY.Maximum + chart.ChartAreas[0].AxisY.MajorGrid.Interval;
                }
                while (this.parameterY1.realValue > chart.ChartAreas[0].AxisY.Maximum)
                {
                    chart.ChartAreas[0].AxisY.Maximum = chart.ChartAreas[0].AxisY.Maximum + chart.ChartAreas[0].AxisY.MajorGrid.Interval;
                }
            }

            /// <summary>
            /// Paints the handle as a black disc 16 px across with an 8 px white centre, and
            /// records a 20 px hit square around it. Inactive handles and those hidden by
            /// orientation return before anything is recomputed or drawn.
            /// </summary>
            public void draw()
            {
                if (this.activeParam.numberValue == 0) { return; }
                #region if orientation == horizontal  and Type == CH2 || CH3
                if (this.type == ELEMENT_TYPE.CH2 || this.type == ELEMENT_TYPE.CH3)
                {
                    if (this.orientation.numberValue == 0)
                    {
                        return;
                    }
                }
                #endregion
                #region if orientation == vertical and Type == C2 || C3
                if (this.type == ELEMENT_TYPE.C2 || this.type == ELEMENT_TYPE.C3)
                {
                    if (this.orientation.numberValue == 1)
                    {
                        return;
                    }
                }
                #endregion
                // The position must be current before painting, because the parameters may have
                // changed since the last drag or paint.
                this.calculatePixelPosition();
                // The coordinates are truncated to whole pixels, so the disc can sit up to one
                // pixel off the exact centre.
                ChartContainer.chartGraphics.Graphics.FillEllipse(System.Drawing.Brushes.Black, new System.Drawing.RectangleF((int)(this.centerPoint.X - 8f), (int)(this.centerPoint.Y - 8f), 16, 16));
                ChartContainer.chartGraphics.Graphics.FillEllipse(System.Drawing.Brushes.White, new System.Drawing.RectangleF((int)(this.centerPoint.X - 4f), (int)(this.centerPoint.Y - 4f), 8, 8));
                // The hit area is 2 px larger on each side than the visible disc, which makes the
                // handle easier to grab.
                this.elementRectangle = new System.Drawing.RectangleF((int)(this.centerPoint.X - 10f), (int)(this.centerPoint.Y - 10f), 20, 20);
            }

            /// <summary>
            /// Turns the pointer movement into changes of the handle's parameters, then recomputes
            /// centerPoint. Point handles scale the pixel distance by the current value per pixel.
            /// Tolerance handles step the tolerance until the handle passes the pointer. Any
            /// exception from the switch is swallowed, so a failed step leaves the parameters as
            /// far as they got.
            /// </summary>
            public void goToMouse(System.Drawing.PointF mousePos)
            {
                int inc = 0;
                // MouseMove calls this on every handle, and only the one marked by MouseDown
                // reacts.
                if (!dragged) { return; }
                // Minimum gap, in numberValue units, kept between the two coordinates of a pair
                // during a drag.
                const int boundFaktor = 3;
                try
                {
                    // Scale used by the point handles: current numberValue ÷ pixel distance from
                    // pointZero gives units per pixel. The pointer's pixel offset from the handle
                    // times that gives inc, truncated toward zero, so moves worth less than one
                    // unit give 0.
                    switch (type)
                    {
                        #region W0
                        case ELEMENT_TYPE.W0:
                            try
                            {
                                // A zero distance means the value sits on the origin, so there is
                                // no scale. One unit is added instead, which lets the next move
                                // compute a real scale.
                                if (pointZero.X - centerPoint.X != 0)
                                {
                                    // Example: numberValue 200, handle at X 300 px and pointZero
                                    // at 100 px give 1 unit per pixel. A pointer at 320 px then
                                    // gives inc = 20·200/200 = 20.
                                    inc = (int)(((mousePos.X - centerPoint.X) * (parameterX0.numberValue)) / (-(pointZero.X - centerPoint.X)));
                                }
                                else { inc = 1; }
                                // The new X0 must stay more than 3 units below X1. Otherwise the
                                // step is dropped entirely, not shortened.
                                if (parameterX0.numberValue + inc + boundFaktor < parameterX1.numberValue)
                                {
                                    parameterX0.numberValue = parameterX0.numberValue + inc;
                                }
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterX0.numberValue.ToString());
                            }
                            break;
                        #endregion
                        #region W1
                        case ELEMENT_TYPE.W1:
                            // Same scale as W0, applied to X1. This case has no zero-distance
                            // fallback.
                            inc = (int)(((mousePos.X - centerPoint.X) * (parameterX1.numberValue)) / (-(pointZero.X - centerPoint.X)));

                            // The new X1 must stay more than 3 units above X0.
                            if (parameterX1.numberValue + inc - boundFaktor > parameterX0.numberValue)
                            {
                                parameterX1.numberValue = parameterX1.numberValue + inc;
                                // The limit parameter follows the new X1, and it is only written
                                // when the move is accepted.
                                if (parameterXLimit != null)
                                {
                                    parameterXLimit.numberValue = parameterX1.numberValue;
                                } 
                            }
                            break;
                        #endregion
                        #region W2
                        case ELEMENT_TYPE.W2:
                            // Vertical scale. Screen Y grows downward, so the result is negated: a
                            // pointer above the handle gives a positive inc.
                            if (pointZero.Y - centerPoint.Y != 0)
                            {
                                // Example: numberValue 100, pointZero.Y 400 and centerPoint.Y 300
                                // give 1 unit per pixel. A pointer at Y 290 gives −(−10·100/100) =
                                // 10.
                                inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY0.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                            }
                            else
                            {
                                // With the value at zero, moving down gives no change and any
                                // other move adds one unit.
                                if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                else { inc = 1; }
                            }
                            // The new Y0 must stay more than 3 units below Y1.
                            if (parameterY0.numberValue + inc + boundFaktor < parameterY1.numberValue)
                            {
                                parameterY0.numberValue = parameterY0.numberValue + inc;
                            }
                            break;
                        #endregion
                        #region W3
                        case ELEMENT_TYPE.W3:
                            try
                            {
                                if (pointZero.Y - centerPoint.Y != 0)
                                {
                                    inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY1.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                                }
                                else
                                {
                                    if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                    else { inc = 1; }
                                }
                                // The new Y1 must stay more than 3 units above Y0. When the step
                                // is accepted, parameterYLimit follows it.
                                if (parameterY1.numberValue + inc - boundFaktor > parameterY0.numberValue)
                                {
                                    parameterY1.numberValue = parameterY1.numberValue + inc;
                                    if (parameterYLimit != null)
                                    {
                                        parameterYLimit.numberValue = parameterY1.numberValue;
                                    }
                                }
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterY1.numberValue.ToString());
                            }
                            break;
                        #endregion
                        #region C0
                        // C0 changes X0 with no bound against X1. Only its Y step is checked
                        // further down.
                        case ELEMENT_TYPE.C0:
                            //x-koordinate
                            try
                            {
                                if (pointZero.X - centerPoint.X != 0)
                                {
                                    inc = (int)(((mousePos.X - centerPoint.X) * (parameterX0.numberValue)) / (-(pointZero.X - centerPoint.X)));
                                }
                                else
                                {
                                    inc = 1;
                                }
                                parameterX0.numberValue = parameterX0.numberValue + inc;
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterX0.numberValue.ToString());
                            }
                            // y-koordinate
                            try
                            {       
                                if (pointZero.Y - centerPoint.Y != 0)
                                {
                                    inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY0.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                                }
                                else
                                {
                                    if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                    else { inc = 1; }
                                }
                                // For C0 the gap rule is reversed from W2: Y0 must stay more than
                                // 3 units above Y1.
                                if (parameterY0.numberValue + inc - boundFaktor > parameterY1.numberValue)
                                {
                                    parameterY0.numberValue = parameterY0.numberValue + inc;
                                }
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterY0.numberValue.ToString());
                            }
                            break;
                        #endregion
                        #region C1
                        case ELEMENT_TYPE.C1:
                            //x-koordinate
                            try
                            {
                                if (pointZero.X - centerPoint.X != 0)
                                {
                                    inc = (int)(((mousePos.X - centerPoint.X) * (parameterX1.numberValue)) / (-(pointZero.X - centerPoint.X)));
                                }
                                else
                                {
                                    inc = 1;
                                }
                                // When offsetVariant selects offsetP1 (numberValue 1), the X step
                                // is computed but not written, so the handle only moves
                                // vertically.
                                if (offsetVariant == null || offsetVariant.numberValue != 1)
                                {
                                    this.parameterX1.numberValue = this.parameterX1.numberValue + inc;
                                }
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterX1.numberValue.ToString());
                            }
                            // y-koordinate
                            try
                            {
                                if (pointZero.Y - centerPoint.Y != 0)
                                {
                                    inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY1.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                                }
                                else
                                {
                                    if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                    else { inc = 1; }
                                }
                                // The mirror of C0: Y1 must stay more than 3 units below Y0.
                                if (parameterY1.numberValue + inc + boundFaktor < parameterY0.numberValue)
                                {
                                    parameterY1.numberValue = parameterY1.numberValue + inc;
                                }
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterY1.numberValue.ToString());
                            }
                            break;
                        #endregion
                        #region C2
                        case ELEMENT_TYPE.C2:
                            // A tolerance handle is moved by stepping the tolerance one unit at a
                            // time and recomputing the handle position until it passes the mouse.
                            // For C2 the handle sits left of the curve middle, so a larger
                            // tolerance moves it left. The loop ends once the handle position
                            // has crossed the mouse, or when a step no longer moves it.
                            if (mousePos.X > centerPoint.X)
                            {
                                while (mousePos.X > centerPoint.X)
                                {
                                    if (!stepTolerance(-1)) { break; }
                                }
                            }
                            else
                            {
                                while (mousePos.X < centerPoint.X)
                                {
                                    if (!stepTolerance(1)) { break; }
                                }
                            }
                            break;
                        #endregion
                        #region C3
                        // Mirror image of C2: larger tolerance moves C3 right, so a pointer to the
                        // right steps up and a pointer to the left steps down.
                        case ELEMENT_TYPE.C3:
                            if (mousePos.X > centerPoint.X)
                            {
                                while (mousePos.X > centerPoint.X)
                                {
                                    if (!stepTolerance(1)) { break; }
                                }
                            }
                            else
                            {
                                while (mousePos.X < centerPoint.X)
                                {
                                    if (!stepTolerance(-1)) { break; }
                                }
                            }
                            break;
                        #endregion
                        #region CH2
                        // Larger tolerance moves CH2 down on screen, so a pointer below the handle
                        // steps up until the handle reaches or passes it.
                        case ELEMENT_TYPE.CH2:
                            if (mousePos.Y > centerPoint.Y)
                            {
                                while (mousePos.Y > centerPoint.Y)
                                {
                                    if (!stepTolerance(1)) { break; }
                                }
                            }
                            else
                            {
                                while (mousePos.Y < centerPoint.Y)
                                {
                                    if (!stepTolerance(-1)) { break; }
                                }
                            }
                            break;
                        #endregion
                        #region CH3
                        // CH3 moves up as tolerance grows, so the step directions are swapped
                        // compared with CH2.
                        case ELEMENT_TYPE.CH3:
                            if (mousePos.Y > centerPoint.Y)
                            {
                                while (mousePos.Y > centerPoint.Y)
                                {
                                    if (!stepTolerance(-1)) { break; }
                                }
                            }
                            else
                            {
                                while (mousePos.Y < centerPoint.Y)
                                {
                                    if (!stepTolerance(1)) { break; }
                                }
                            }
                            break;
                        #endregion
                        #region RW11
                        // The mirrored counterpart of C0, with no gap rules. Both X0 and Y0 take
                        // the whole increment.
                        case ELEMENT_TYPE.RW11:
                            //x-koordinate
                            try
                            {
                                if (pointZero.X - centerPoint.X != 0)
                                {
                                    // The handle sits at offset − X0, so centerPoint.X −
                                    // pointZero.X is negative. Dragging left therefore gives a
                                    // positive inc and increases X0.
                                    inc = (int)(((mousePos.X - centerPoint.X) * (parameterX0.numberValue)) / (-(pointZero.X - centerPoint.X)));
                                }
                                else
                                {
                                    inc = 1;
                                }
                                parameterX0.numberValue = parameterX0.numberValue + inc;
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterX0.numberValue.ToString());
                            }
                            // y-koordinate
                            {
                                // Unlike the X step, this block has no try of its own. An
                                // exception here reaches the outer catch and skips nothing else,
                                // because this is the last step of the case.
                                if (pointZero.Y - centerPoint.Y != 0)
                                {
                                    inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY0.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                                }
                                else
                                {
                                    if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                    else { inc = 1; }
                                }
                                parameterY0.numberValue = parameterY0.numberValue + inc;
                            }
                            break;
                        #endregion
                        #region RW12
                        // Same as RW11, but X1 is moved while the height again comes from Y0.
                        case ELEMENT_TYPE.RW12:
                            //x-koordinate
                            try
                            {
                                if (pointZero.X - centerPoint.X != 0)
                                {
                                    inc = (int)(((mousePos.X - centerPoint.X) * (parameterX1.numberValue)) / (-(pointZero.X - centerPoint.X)));
                                }
                                else
                                {
                                    inc = 1;
                                }
                                parameterX1.numberValue = parameterX1.numberValue + inc;
                            }
                            catch
                            {
                                Trace.WriteLine("Inkrement: " + inc.ToString() + "   Parameter-Wert: " + parameterX0.numberValue.ToString());
                            }
                            // y-koordinate
                            {
                                if (pointZero.Y - centerPoint.Y != 0)
                                {
                                    inc = -(int)(((mousePos.Y - centerPoint.Y) * (parameterY0.numberValue)) / ((pointZero.Y - centerPoint.Y)));
                                }
                                else
                                {
                                    if (mousePos.Y - centerPoint.Y > 0) { inc = 0; }
                                    else { inc = 1; }
                                }
                                parameterY0.numberValue = parameterY0.numberValue + inc;
                            }
                            break;
                            #endregion
                    }
                }
                catch
                { }
                // Runs even after a swallowed exception, so centerPoint always matches the
                // parameters as they now stand.
                this.calculatePixelPosition();
            }
        }

        /// <summary>
        /// Selects the behaviour of a pullElement. Positioning and dragging handle W0–W3, C0–C3,
        /// CH2, CH3, RW11 and RW12. RW21 and RW22 are only excluded from checkBoundaries. The
        /// values from PULLAVGLOW onward have no case in calculatePixelPosition or goToMouse.
        /// </summary>
        public enum ELEMENT_TYPE : byte
        { 
            W0 = 0, 
            W1 = 1,
            W2 = 2,    
            W3 = 3,
            C0 = 4,
            C1 = 5,
            C2 = 6,
            C3 = 7,
            CH2 = 8,
            CH3 = 9,
            RW11 = 10,
            RW12 = 11,
            RW21 = 12,
            RW22 = 13,
            PULLAVGLOW = 14,
            PULLLINELOW = 15,
            PULLAVGHIGH = 16,
            PULLLINEHIGH = 17,
            CURVE_ROTLEFT = 18,
            CURVE_ROTRIGHT = 19,
            CURVE_TOLERANCEUPPER = 20,
            CURVE_TOLERANCELOWER = 21,
            CURVE_ANGLEUPPER = 22,
            CURVE_ANGLELOWER = 23,
            BACKANGLE_TOLERANCEUPPER = 24,
            BACKANGLE_ANGLEUPPER = 25

    
        }

        /// <summary>
        /// A static rectangular window from (X0, Y0) to (X1, Y1), drawn with a faint green fill, a
        /// dark green border and its number. It has no handles of its own, so any handles for it
        /// must be separate pullElements.
        /// </summary>
        public class WindowRectangle
        {
            private toolmanager.Parameter.ToolParameter isActive;
            private toolmanager.Parameter.ToolParameter parameterX0;
            private toolmanager.Parameter.ToolParameter parameterY0;
            private toolmanager.Parameter.ToolParameter parameterX1;
            private toolmanager.Parameter.ToolParameter parameterY1;
            private int number;

            public WindowRectangle(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                int number)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.number = number;
                this.isActive = isActive;
            }

            /// <summary>
            /// The rectangle's top-left corner is (X0 pixel, Y1 pixel), because pixel Y grows
            /// downward. Width and height are point1.X − point0.X and point0.Y − point1.Y, so the
            /// drawing assumes X1 &gt; X0 and Y1 &gt; Y0.
            /// </summary>
            public void draw()
            {
                // An inactive window is not drawn at all, and no pixel conversion is done.
                if (isActive.numberValue == 0) { return; }
                System.Drawing.PointF point0 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX0.realValue), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF point1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX1.realValue), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY1.realValue)));
                try
                {
                    System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2);
                    System.Drawing.Brush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(7, 0, 205, 102));
                    // The fill has alpha 7, so many overlapping windows add up gradually instead
                    // of hiding the curve beneath.
                    chartGraphics.Graphics.FillRectangle(brush1, (int)point0.X, (int)point1.Y, (int)(point1.X - point0.X), (int)(point0.Y - point1.Y));
                    chartGraphics.Graphics.DrawRectangle(pen1, (int)point0.X, (int)point1.Y, (int)(point1.X - point0.X), (int)(point0.Y - point1.Y));
                    // The number is placed at the rectangle's top-left corner.
                    chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF(point0.X, point1.Y));
                    pen1.Dispose();
                    brush1.Dispose();
                }
                catch
                {
                    Trace.WriteLine("Ups!");
                }
            }

        }

        /// <summary>
        /// A window whose shaded area depends on two flags, one for the angle (X) limit and one for
        /// the force (Y) limit. It combines the X0..Y1 rectangle with the box from (begin, 0) to
        /// (Amax, Fmax). There is no early return, so draw always converts its points even when
        /// both flags are off.
        /// </summary>
        public class WindowAngleForce
        {
            private toolmanager.Parameter.ToolParameter isActiveA;
            private toolmanager.Parameter.ToolParameter isActiveF;
            private toolmanager.Parameter.ToolParameter parameterX0;
            private toolmanager.Parameter.ToolParameter parameterY0;
            private toolmanager.Parameter.ToolParameter parameterX1;
            private toolmanager.Parameter.ToolParameter parameterY1;
            private int number;
            private float offset;
            private float begin;
            private float Fmax;
            private float Amax;

            public WindowAngleForce(toolmanager.Parameter.ToolParameter isActiveA,
                toolmanager.Parameter.ToolParameter isActiveF,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                int number,
                float offset,
                float begin,
                float Fmax,
                float Amax)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.number = number;
                this.isActiveA = isActiveA;
                this.isActiveF = isActiveF;
                this.offset = offset;
                this.begin = begin;
                this.Fmax = Fmax;
                this.Amax = Amax;
            }

            /// <summary>
            /// Converts the corners, the begin point on the zero line and the (Amax, Fmax) corner
            /// to pixels, then fills according to which of isActiveA and isActiveF equal 1.
            /// </summary>
            public void draw()
            {
                System.Drawing.PointF point0 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX0.realValue + offset), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF point1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX1.realValue + offset), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY1.realValue)));
                // pfBegin.Y is the pixel Y of the zero line, which the fills below use as their
                // lower edge.
                System.Drawing.PointF pfBegin = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, begin), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, 0)));
                System.Drawing.PointF pfMax = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, Amax), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, Fmax)));
                try
                {
                    System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2);
                    System.Drawing.Brush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(45, 0, 255, 127));
                    
                    // Both flags on: two fills and the outlined window. Angle only: the X0..X1
                    // strip from the zero line up to Fmax. Force only: the begin..Amax strip
                    // between Y1 and Y0. Both off: nothing is drawn.
                    if (isActiveA.numberValue == 1)
                    {
                        if (isActiveF.numberValue == 1)
                        {
                            // A band from begin to X1 between Y1 and Y0, followed by a column from
                            // X0 to X1 between Y1 and the zero line. The area where they cross is
                            // painted twice with the alpha-45 brush and looks darker.
                            chartGraphics.Graphics.FillRectangle(brush1, (int)pfBegin.X, (int)point1.Y, (int)(point1.X - pfBegin.X), (int)(point0.Y - point1.Y));
                            chartGraphics.Graphics.FillRectangle(brush1, (int)point0.X, (int)point1.Y, (int)(point1.X - point0.X), (int)(pfBegin.Y - point1.Y));
                            chartGraphics.Graphics.DrawRectangle(pen1, (int)point0.X, (int)point1.Y, (int)(point1.X - point0.X), (int)(point0.Y - point1.Y));
                            chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF(point0.X, point1.Y));
                        }
                        else
                        {
                            // Height runs from the Fmax pixel down to the zero line, so the strip
                            // reaches the maximum force regardless of Y0 and Y1.
                            chartGraphics.Graphics.FillRectangle(brush1, (int)point0.X, (int)pfMax.Y, (int)(point1.X - point0.X), (int)(pfBegin.Y - pfMax.Y));
                        }
                    }
                    else
                    {
                        if (isActiveF.numberValue == 1)
                        {
                            // Width runs from begin to Amax, so the band covers the whole angle
                            // range at the Y0..Y1 height.
                            chartGraphics.Graphics.FillRectangle(brush1, (int)pfBegin.X, (int)point1.Y, (int)(pfMax.X - pfBegin.X), (int)(point0.Y - point1.Y));
                        }
                    }
                        pen1.Dispose();
                    brush1.Dispose();
                }
                catch
                {
                    Trace.WriteLine("Ups!");
                }
            }

        }

        /// <summary>
        /// A line from (X0, Y0) to (X1, Y1) with a tolerance band around it. The band is horizontal
        /// when orientation is 0 and vertical otherwise. Its shift formula matches the one for the
        /// C2/C3 and CH2/CH3 handles, so a handle built from the same parameters sits at the middle
        /// of one band edge.
        /// </summary>
        public class CurveLines
        {
            private toolmanager.Parameter.ToolParameter isActive;
            private toolmanager.Parameter.ToolParameter parameterX0;
            private toolmanager.Parameter.ToolParameter parameterY0;
            private toolmanager.Parameter.ToolParameter parameterX1;
            private toolmanager.Parameter.ToolParameter parameterY1;
            private toolmanager.Parameter.ToolParameter tolerance;
            private toolmanager.Parameter.ToolParameter orientation;
            private toolmanager.Parameter.ToolParameter offsetVariant;
            private int number;
            private float offset;
            private float offsetP1;

            /// <summary>
            /// Band with no X shift. offsetVariant stays null, so draw always uses offset, which is
            /// 0 here.
            /// </summary>
            public CurveLines(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                int number)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.number = number;
                this.isActive = isActive;
                this.offset = 0;
            }

            public CurveLines(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                int number,
                float offset)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.number = number;
                this.isActive = isActive;
                this.offset = offset;
            }

            /// <summary>
            /// Adds offsetVariant, so draw chooses between offset and offsetP1 on every paint using
            /// the variant's current numberValue.
            /// </summary>
            public CurveLines(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                toolmanager.Parameter.ToolParameter offsetVariant,
                int number,
                float offset,
                float offsetP1)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.offsetVariant = offsetVariant;
                this.number = number;
                this.isActive = isActive;
                this.offset = offset;
                this.offsetP1 = offsetP1;
            }

            /// <summary>
            /// Draws the gray centre line with an arrow head, the two dark green edge lines, the
            /// faint fill between them and the number. The band width is tolerance percent of
            /// point0's pixel distance from pointZero.
            /// </summary>
            public void draw()
            {
                if (isActive.numberValue == 0) { return; }
                float off;
                #region variable offset
                if (this.offsetVariant != null)
                {
                    if (this.offsetVariant.numberValue == 0)
                    {
                        off = this.offset;
                    }
                    else
                    {
                        off = this.offsetP1;
                    }
                }
                else
                {
                    off = this.offset;
                }
                #endregion
                System.Drawing.PointF point0 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX0.realValue + (float)off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF point1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)parameterX1.realValue + (float)off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY1.realValue)));
                System.Drawing.PointF pointZero = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, off), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, 0)));
                try
                {
                    System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.Gray, 1);
                    // The cap path is a V in line-cap coordinates. Set as CustomEndCap, it forms
                    // an arrow head at the end of the line.
                    using (System.Drawing.Drawing2D.GraphicsPath capPath = new GraphicsPath())
                    {
                        capPath.AddLine(-5, -10, 0, -5);
                        capPath.AddLine(0, -5, 5, -10);
                        pen1.CustomEndCap = new System.Drawing.Drawing2D.CustomLineCap(null, capPath);
                        // The line is always drawn from the smaller to the larger pixel X, so the
                        // arrow head points right whatever the order of the points.
                        if (point0.X < point1.X) { chartGraphics.Graphics.DrawLine(pen1, point0, point1); } else { chartGraphics.Graphics.DrawLine(pen1, point1, point0); }
                    }
                    System.Drawing.Brush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(7, 0, 205, 102));

                    // Orientation 0 shifts the line sideways. For example, point0.X 300,
                    // pointZero.X 100 and tolerance 5 give d = 200·5/100 = 10 px, so the edges lie
                    // 10 px left and right.
                    if (this.orientation.numberValue == 0)
                    {
                        chartGraphics.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2), new System.Drawing.PointF((float)(point0.X - ((point0.X - pointZero.X) * tolerance.realValue / 100)), point0.Y), new System.Drawing.PointF((float)(point1.X - ((point0.X - pointZero.X) * tolerance.realValue / 100)), point1.Y));
                        chartGraphics.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2), new System.Drawing.PointF((float)(point0.X + ((point0.X - pointZero.X) * tolerance.realValue / 100)), point0.Y), new System.Drawing.PointF((float)(point1.X + ((point0.X - pointZero.X) * tolerance.realValue / 100)), point1.Y));
                        // The polygon follows the left edge from point1 to point0, then the right
                        // edge back, and closes on its first point, which fills exactly the band
                        // between the two lines.
                        chartGraphics.Graphics.FillPolygon(brush1, new System.Drawing.PointF[]{
                        new System.Drawing.PointF((float)(point1.X-(point0.X-pointZero.X)*tolerance.realValue/100),point1.Y), 
                        new System.Drawing.PointF((float)(point0.X-(point0.X-pointZero.X)*tolerance.realValue/100),point0.Y), 
                        new System.Drawing.PointF((float)(point0.X+(point0.X-pointZero.X)*tolerance.realValue/100),point0.Y), 
                        new System.Drawing.PointF((float)(point1.X+(point0.X-pointZero.X)*tolerance.realValue/100),point1.Y), 
                        new System.Drawing.PointF((float)(point1.X-(point0.X-pointZero.X)*tolerance.realValue/100),point1.Y)});
                        // The label goes outside the right edge at point0 when the line runs
                        // leftward, and 10 px left of the left edge otherwise.
                        if (point0.X > point1.X) { chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF((float)
                            (point0.X + ((point0.X - pointZero.X) * tolerance.realValue / 100)),
                            (point0.Y))); }
                        else { chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF((float)(point0.X - ((point0.X - pointZero.X) * tolerance.realValue / 100) - 10), point0.Y)); }
                    }
                    else
                    {
                        // Vertical version: the shift is tolerance percent of point0's pixel
                        // height above the zero line, applied to Y at both ends.
                        chartGraphics.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2), new System.Drawing.PointF(point0.X, (float)(point0.Y - ((point0.Y - pointZero.Y) * tolerance.realValue / 100))), new System.Drawing.PointF(point1.X, (float)(point1.Y - ((point0.Y - pointZero.Y) * tolerance.realValue / 100))));
                        chartGraphics.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 2), new System.Drawing.PointF(point0.X, (float)(point0.Y + ((point0.Y - pointZero.Y) * tolerance.realValue / 100))), new System.Drawing.PointF(point1.X, (float)(point1.Y + ((point0.Y - pointZero.Y) * tolerance.realValue / 100))));
                        chartGraphics.Graphics.FillPolygon(brush1, new System.Drawing.PointF[]{
                        new System.Drawing.PointF(point1.X,(float)(point1.Y-(point0.Y-pointZero.Y)*tolerance.realValue/100)), 
                        new System.Drawing.PointF(point0.X,(float)(point0.Y-(point0.Y-pointZero.Y)*tolerance.realValue/100)), 
                        new System.Drawing.PointF(point0.X,(float)(point0.Y+(point0.Y-pointZero.Y)*tolerance.realValue/100)), 
                        new System.Drawing.PointF(point1.X,(float)(point1.Y+(point0.Y-pointZero.Y)*tolerance.realValue/100)), 
                        new System.Drawing.PointF(point1.X,(float)(point1.Y-(point0.Y-pointZero.Y)*tolerance.realValue/100))});
                        // Label at point0, on the lower or upper edge depending on the line's
                        // direction. In the second case it is moved 10 px left.
                        if (point0.X > point1.X) { chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF(point0.X, (float)(point0.Y + ((point0.Y - pointZero.Y) * tolerance.realValue / 100)))); }
                        else { chartGraphics.Graphics.DrawString(number.ToString(), new System.Drawing.Font("Arial", (float)12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF((float)(point0.X - 10), (float)(point0.Y - ((point0.Y - pointZero.Y) * tolerance.realValue / 100)))); }
                    }
                    pen1.Dispose();
                    brush1.Dispose();
                }
                catch
                {
                    Trace.WriteLine("Ups!");
                }
            }
        }

        /// <summary>
        /// A thick horizontal bar between the mirrored X positions offset − X0 and offset − X1 at
        /// height Y0, with a translucent red strip 15 px tall beside it. It matches the positions
        /// of the RW11/RW12 handles, which use the same offset − X mapping.
        /// </summary>
        public class BackAngleLines
        {
            private toolmanager.Parameter.ToolParameter isActive;
            private toolmanager.Parameter.ToolParameter parameterX0;
            private toolmanager.Parameter.ToolParameter parameterY0;
            private toolmanager.Parameter.ToolParameter parameterX1;
            private toolmanager.Parameter.ToolParameter parameterY1;
            private toolmanager.Parameter.ToolParameter tolerance;
            private toolmanager.Parameter.ToolParameter orientation;
            private int number;
            private float offset;

            public BackAngleLines(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                int number)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.number = number;
                this.isActive = isActive;
                this.offset = 0;
            }

            public BackAngleLines(toolmanager.Parameter.ToolParameter isActive,
                toolmanager.Parameter.ToolParameter parameterX0,
                toolmanager.Parameter.ToolParameter parameterY0,
                toolmanager.Parameter.ToolParameter parameterX1,
                toolmanager.Parameter.ToolParameter parameterY1,
                toolmanager.Parameter.ToolParameter tolerance,
                toolmanager.Parameter.ToolParameter orientation,
                int number,
                float offset)
            {
                this.parameterX0 = parameterX0;
                this.parameterY0 = parameterY0;
                this.parameterX1 = parameterX1;
                this.parameterY1 = parameterY1;
                this.tolerance = tolerance;
                this.orientation = orientation;
                this.number = number;
                this.isActive = isActive;
                this.offset = offset;
            }

            public void draw()
            {
                if (isActive.numberValue == 0) { return; }
                // Both ends use Y0. Larger X values map further left, the same as RW11/RW12.
                System.Drawing.PointF point0 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, offset - (float)parameterX0.realValue), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF point1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, offset - (float)parameterX1.realValue), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)parameterY0.realValue)));
                System.Drawing.PointF pointZero = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, offset), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)(0))));
                try
                {
                    // The 6 px bar is drawn before the strip, so the translucent strip lies over
                    // half of the bar.
                    chartGraphics.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 6), point0, point1);
                    System.Drawing.Brush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(64, 255, 0, 0));
                    // Number 0 puts the strip above the line and any other number puts it below.
                    // The width is point1.X − point0.X.
                    if (this.number == 0)
                    {
                        chartGraphics.Graphics.FillRectangle(brush1, point0.X, point0.Y - 15, point1.X - point0.X, 15);
                    }
                    else
                    {
                        chartGraphics.Graphics.FillRectangle(brush1, point0.X, point0.Y, point1.X - point0.X, 15);
                    }
                }
                catch
                {
                    Trace.WriteLine("Ups!");
                }
            }
        }
        #endregion

        /// <summary>
        /// All five overlay lists start empty and are filled by whoever owns the control. PostPaint
        /// and the mouse handlers read them as they are at each event.
        /// </summary>
        public ChartContainer()
        {
            InitializeComponent();
            this.pullElements = new List<pullElement>();
            this.windowElements = new List<WindowRectangle>();
            this.curveElements = new List<CurveLines>();
            this.windowAngleForceElements = new List<WindowAngleForce>();
            this.backAngleElements = new List<BackAngleLines>();
        }

        /// <summary>
        /// Runs after each chart element is painted and only acts for the chart itself. It stores
        /// the frame's ChartGraphics in the shared static field before any overlay is touched, lets
        /// handles extend the axes, then clips to the visible plot area and draws every overlay
        /// list.
        /// </summary>
        public void mainChart_PostPaint(object sender, ChartPaintEventArgs e)
        {
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Postpaint " + e.ChartElement.ToString());
            // PostPaint also fires for other elements such as chart areas. Drawing only once per
            // chart paint keeps overlays from being painted several times in one frame.
            if (e.ChartElement is Chart)
            {
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Postpaint wird ausgeführt");
                
                

                // Only the window, curve and pull lists are counted. If all three are empty,
                // nothing is drawn, including any angle-force or back-angle items.
                if (this.windowElements.Count == 0 && this.curveElements.Count == 0 && this.pullElements.Count == 0) { return; }
                try
                {
                    if (e != null)
                    {
                        // This must precede checkBoundaries and every draw call, since they all
                        // convert values through chartGraphics.
                        chartGraphics = e.ChartGraphics;
                    }
                    else { return; }
                    // Axis maxima may change here while the frame is being painted. The overlays
                    // below are then converted with the graphics of this frame.
                    foreach (pullElement pe in this.pullElements)
                    {
                        pe.checkBoundaries();
                    }
                    var chart = (Chart)sender;
                    // The visible range of the current scale view. When the chart is zoomed, this
                    // is the zoomed window rather than the full axis.
                    var xMin = mainChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                    var yMin = mainChart.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                    var xMax = mainChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                    var yMax = mainChart.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

                    // position1 is the bottom-left of the view in pixels and position2 the
                    // top-right. Pixel Y grows downward, so the rectangle's top is position2.Y and
                    // its height is position1.Y − position2.Y.
                    System.Drawing.PointF position1 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)xMin), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)yMin)));
                    System.Drawing.PointF position2 = chartGraphics.GetAbsolutePoint(new System.Drawing.PointF((float)chartGraphics.GetPositionFromAxis("Default", AxisName.X, (float)xMax), (float)chartGraphics.GetPositionFromAxis("Default", AxisName.Y, (float)yMax)));
                    System.Drawing.Region oldClip = chartGraphics.Graphics.Clip;
                    // The clip keeps overlays, including handles, from painting over axes and
                    // labels when values lie outside the zoomed view.
                    chartGraphics.Graphics.Clip = new System.Drawing.Region(new System.Drawing.RectangleF(position1.X, position2.Y, position2.X - position1.X, position1.Y - position2.Y));
                    // The drawing order sets the stacking: windows, curve bands, angle-force
                    // windows, back-angle bars, and then handles on top.
                    foreach (WindowRectangle we in this.windowElements)
                    {
                        we.draw();
                    }
                    foreach (CurveLines cdl in this.curveElements)
                    {
                        cdl.draw();
                    }
                    foreach (WindowAngleForce war in this.windowAngleForceElements)
                    {
                        war.draw();
                    }
                    foreach (BackAngleLines bal in this.backAngleElements)
                    {
                        bal.draw();
                    }
                    // Handles are drawn last, so they sit above every band and window and their
                    // hit rectangles are refreshed this frame.
                    foreach (pullElement pe in this.pullElements)
                    {
                        pe.draw();
                    }
                    // The previous clip is restored so that later chart painting is not limited to
                    // the plot view.
                    chartGraphics.Graphics.Clip = oldClip;
                }
                catch
                {
                    Trace.WriteLine("Fehler");
                }
            }
        }

        /// <summary>
        /// Starts a drag on the first handle whose last drawn hit rectangle holds the pointer. It
        /// sets both the handle's flag and the container's isDragged.
        /// </summary>
        public void mainChart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                var xy = new System.Drawing.PointF((float)(e.X), (float)(e.Y));
                // The break after a hit means only one handle is dragged, even where hit areas
                // overlap.
                foreach (pullElement pe in pullElements)
                {
                    if (pe.containsPosition(xy))
                    {
                        pe.dragged = true;
                        Trace.WriteLine("Im Rechteck " + pe.type.ToString());
                        isDragged = true;

                        // Turning off the user cursor and range selection on both axes stops the
                        // chart from moving its cursor or selecting a range while the handle
                        // follows the mouse. MouseUp turns them back on.
                        mainChart.ChartAreas[0].CursorX.IsUserEnabled = false; //turn off cursor handles
                        mainChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
                        mainChart.ChartAreas[0].CursorY.IsUserEnabled = false; //turn off cursor handles
                        mainChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
                        break;
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Records the pointer. During a drag it moves the dragged handle and requests a redraw.
        /// Otherwise it switches the mouse cursor to a hand when hovering over a handle.
        /// </summary>
        public void mainChart_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.mousePos = new System.Drawing.PointF((float)(e.X), (float)(e.Y));
            // isDragged is cleared only by MouseUp, so moves continue to drive the handle even
            // after the pointer leaves it.
            if (this.isDragged)
            {
                // Every handle gets the position, but goToMouse returns at once unless that
                // handle's dragged flag is set.
                foreach (pullElement pe in pullElements)
                {
                    pe.goToMouse(mousePos);
                }
                // Adding and at once removing a series named "Dummy" leaves the series list as it
                // was. The same pair follows text changes, and it is what runs after each drag
                // step so that PostPaint can draw the new values.
                mainChart.Series.Add(new Series("Dummy"));
                mainChart.Series.Remove(mainChart.Series["Dummy"]);
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                // The cursor is cleared for each handle that misses until one hits, then set to a
                // hand and the loop stops. The result is a hand over any handle and the default
                // elsewhere. With no handles, the cursor is left as it is.
                foreach (pullElement pe in pullElements)
                {
                    if (pe.containsPosition(this.mousePos))
                    {
                        if (System.Windows.Input.Mouse.OverrideCursor != System.Windows.Input.Cursors.Hand)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
                        }
                        break;
                    }
                    else
                    {
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Ends any drag: every handle's flag is cleared, not only the dragged one, and the chart
        /// cursor and selection are turned back on even if no drag was active.
        /// </summary>
        public void mainChart_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
                this.isDragged = false;
                foreach (pullElement pe in pullElements)
                {
                    pe.dragged = false;
                }
                mainChart.ChartAreas[0].CursorX.IsUserEnabled = true; //turn on cursor handles
                mainChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
                mainChart.ChartAreas[0].CursorY.IsUserEnabled = true; //turn on cursor handles
                mainChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
        }
        
        /// <summary>
        /// Uses the same add-and-remove series pair as MouseMove, so a text edit brings the
        /// overlays up to date with the changed parameters.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            mainChart.Series.Add(new Series("Dummy"));
            mainChart.Series.Remove(mainChart.Series["Dummy"]);
        }

        /// <summary>
        /// Keeps the secondary Y axis (Y2) aligned with the primary Y axis. While Y is unzoomed, it
        /// picks a Y2 grid interval so that Y2's grid lines fall on Y's. While Y is zoomed, it
        /// zooms Y2 by the same ratio. Nothing happens until the chart has at least one area and
        /// one series.
        /// </summary>
        public void mainChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Paint Echo-Nr. "+echo.ToString());
            if (mainChart.ChartAreas.Count != 0 && mainChart.Series.Count != 0)
            {
                // The unzoomed path covers both sizing and resetting Y2: any leftover Y2 zoom is
                // removed before its range is recomputed.
                if (mainChart.ChartAreas[0].AxisY.ScaleView.IsZoomed == false)
                {
                    if (mainChart.ChartAreas[0].AxisY2.ScaleView.IsZoomed == true)
                    {
                        mainChart.ChartAreas[0].AxisY2.ScaleView.ZoomReset();
                    } 
                    // Only state 0 recomputes. State 1 writes the stored interval again and state
                    // 2 just returns to 0, so the expensive step runs on one paint out of three.
                    switch (echo)
                    {
                        case 0:
                            lock(mainChart){
                                try
                                { 
                                if (mainChart.ChartAreas[0].AxisY.Maximum != mainChart.ChartAreas[0].AxisY.Minimum)
                                {
                                    // Equal limits would give no Y range to match, so that case
                                    // keeps the current Y2 interval.
                                    double YMax = mainChart.ChartAreas[0].AxisY.Maximum;  //Y-Maximum bestimmen
                                    double YMin = mainChart.ChartAreas[0].AxisY.Minimum;
                                    // Counts of Y grid steps above and below zero. For example, Y
                                    // from −20 to 100 with interval 20 gives 5 above and 1 below.
                                    // Both counts use magnitudes.
                                    double YMaxZaehler = Math.Round(Math.Abs(YMax) / mainChart.ChartAreas[0].AxisY.MajorGrid.Interval); //Kleinster Chartoptimaler YMax-Zaehler
                                    double YMinZaehler = Math.Round(Math.Abs(YMin) / mainChart.ChartAreas[0].AxisY.MajorGrid.Interval); // Kleinster Chartoptimaler YMin-Zaehler
                                    double Y2Min = mainChart.ChartAreas[0].AxisY2.Minimum;  //Y2-Minimum bestimmen
                                    double Y2Max = mainChart.ChartAreas[0].AxisY2.Maximum;
                                    // The Y2 range that the same counts would cover at the current
                                    // Y2 interval. With the example counts and a Y2 interval of 5,
                                    // that is −5 to 25.
                                    double Y2MinNeu = -1 * YMinZaehler * mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval;//Kleinster Y2Min ohne skipintervall
                                    double Y2MaxNeu = YMaxZaehler * mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval;
                                    // If that range does not hold Y2's current limits, the
                                    // interval is doubled up to 8 times its value. For example, Y2
                                    // from −3 to 35: 25 < 35, so it grows. Doubled, it covers −10
                                    // to 50, which holds the limits, so the interval becomes 10.
                                    if (Y2MinNeu > Y2Min || Y2MaxNeu < Y2Max)
                                    {
                                        if (Y2MinNeu * 2 > Y2Min || Y2MaxNeu * 2 < Y2Max)
                                        {
                                            if (Y2MinNeu * 4 > Y2Min || Y2MaxNeu * 4 < Y2Max)
                                            {
                                                interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval * 8;
                                            }
                                            else { interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval * 4; }
                                        }
                                        else { interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval * 2; }
                                    }
                                    else if (Y2MinNeu / 2 <= Y2Min && Y2MaxNeu / 2 >= Y2Max)
                                    {
                                        // If half the interval still covers Y2's limits, the
                                        // interval is halved so that the labels are not spaced
                                        // wider than needed.
                                        interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval / 2;
                                    }
                                    else {interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval;}
                                    // Y2 is placed at the same grid counts as Y, so each Y grid
                                    // line meets a Y2 grid line. In the example, Y2 becomes −10 to
                                    // 50, matching Y's −20 to 100.
                                    mainChart.ChartAreas[0].AxisY2.Minimum = -1 * YMinZaehler * interval;  // Y2-Minimum neu setzen
                                    mainChart.ChartAreas[0].AxisY2.Maximum = YMaxZaehler * interval;

                                    // In the example, 10 / 20 = 0.5. The zoomed branch uses this
                                    // to map Y view values onto Y2.
                                    faktor = interval / mainChart.ChartAreas[0].AxisY.MajorGrid.Interval;
                                }
                                else
                                {
                                    // With Y's limits equal, the interval stays as it is and
                                    // faktor keeps its previous value.
                                    interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval;
                                }
                                } catch {interval = mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval;}

                                // Grid, tick marks and labels all receive the same interval so
                                // that they stay in step. If anything above threw, the catch
                                // restores the current interval and it is written back unchanged.
                                mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval = interval;
                                mainChart.ChartAreas[0].AxisY2.MajorTickMark.Interval = interval;
                                mainChart.ChartAreas[0].AxisY2.LabelStyle.Interval = interval;
                                echo = 1;
                            }
                            break;
                        // The second pass applies the stored interval again without recomputing,
                        // then moves on to state 2.
                        case 1:
                            lock (mainChart)
                            {
                                echo = 2;
                                mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval = interval;
                                mainChart.ChartAreas[0].AxisY2.MajorTickMark.Interval = interval;
                                mainChart.ChartAreas[0].AxisY2.LabelStyle.Interval = interval;
                            }
                            break;
                        // The third pass only resets the counter, so the next unzoomed paint
                        // recomputes.
                        case 2:
                            lock (mainChart)
                            {
                                echo= 0;
                            }
                            break;
                        default:
                            break;
                    }

                    
                }
                else
                {
                    // Zooms Y2 to the Y view scaled by faktor. For example, a Y view of 20 to 60
                    // with faktor 0.5 gives a Y2 view of 10 to 30. The echo counter does not
                    // advance while Y is zoomed.
                    mainChart.ChartAreas[0].AxisY2.ScaleView.Zoom(mainChart.ChartAreas[0].AxisY.ScaleView.ViewMinimum * faktor, mainChart.ChartAreas[0].AxisY.ScaleView.ViewMaximum * faktor);
                }
            }
        }
    }
}
