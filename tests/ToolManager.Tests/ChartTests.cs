using System;
using System.Collections.Generic;
using System.Linq;
using toolmanager;
using toolmanager.Frontend;
using toolmanager.Frontend.MV3;
using toolmanager.Parameter;
using toolmanager.Threads;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>Curves and the MV3 calibration: the computations behind these screens (no window). The statistic
    /// screen computes nothing outside its controls (its filter reads the combo boxes of StatisticFilter).</summary>
    public class ChartTests
    {
        static string Check(double target, double value, double tolMin, double tolMax, double absMin, double absMax)
        {
            TestItem item = new TestItem { valueTarget = target, value = value, toleranceMin = tolMin, toleranceMax = tolMax, absMin = absMin, absMax = absMax };
            item.checkValue();
            return item.result;
        }

        // The calibration report rates every measured value against its target band.
        [Fact]
        public void CalibrationValueIsOkInsideTheToleranceBandAroundItsTarget()
        {
            Assert.Equal("OK", Check(5.0, 4.9, -0.2, 0.2, 0, 0));
            Assert.Equal("NOK", Check(5.0, 4.7, -0.2, 0.2, 0, 0));
            Assert.Equal("NOK", Check(5.0, 5.3, -0.2, 0.2, 0, 0));
        }

        [Fact]
        public void CalibrationLimitsOfZeroAreOffAndAbsoluteLimitsHoldWithoutTarget()
        {
            Assert.Equal("OK", Check(0, 99, -0.2, 0.2, 0, 0));      // no target: no relative check
            Assert.Equal("NOK", Check(0, 5.3, -0.2, 0.2, 4.8, 5.2));
            Assert.Equal("NOK", Check(0, 4.7, -0.2, 0.2, 4.8, 5.2));
            Assert.Equal("OK", Check(5.0, 5.1, 0, 0, 4.8, 5.2));     // relative limits off
        }
    

        // A curve block as the program holds one read back from a tool file (FileThread.ReadFromFileThread):
        // a block of the schema, its parameters set by name as telegram values, the raw curve slots in
        // optionalData. Chart.Reading then links it to the row shown for it and gives it its calculation object.
        static DataStruct Curve(Tool tool, string name, string parameters, params int[][] slots)
        {
            OwnDispatcher();
            DataStruct curve = new DataStruct(name, null);
            foreach (string p in parameters.Split(' '))
                curve.getGuiParameter(p.Split('=')[0]).telegramValue = p.Split('=')[1];
            curve.optionalData = new List<List<int>>();
            foreach (int[] slot in slots)
                curve.optionalData.Add(new List<int>(slot));
            curve.state = STATE.SYNCRONIZED;
            DataStruct row = new DataStruct("CHARTSTEP:0:0", null);
            row.optionalDataGraph = new GraphCalculatedData(null);
            curve.fake_for_GUI = row;
            curve.optionalDataGraph = new GraphCalculatedData(tool) { status = THREAD_STATE.READY };
            return curve;
        }

        // A WPF DependencyObject (Tool, GraphCalculatedData) takes its thread's dispatcher, making one;
        // Mono's only finds one the thread already has.
        static void OwnDispatcher()
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.GetType();
        }

        static Tool Prog3(params string[] steps)
        {
            OwnDispatcher();
            Tool tool = new Tool();
            tool.stringToolType = "PROG3";
            App.ccurrentTool = tool;
            for (int i = 0; i < steps.Length; i++)
            {
                tool.addNewStruct("CHARTSTEP:4:" + i);
                foreach (string p in steps[i].Split(' '))
                    tool.getParameter("CHARTSTEP:4:" + i, p.Split('=')[0]).telegramValue = p.Split('=')[1];
            }
            return tool;
        }

        static GraphCalculatedData Nutrunner(DataStruct curve)
        {
            ChartMaths.calcDiagramNutrunner(curve);
            return (GraphCalculatedData)curve.optionalDataGraph;
        }

        static readonly int[] Torque = { 100, 250, 400, 500 }, Angle = { 40, 40, 40, 52 }, Min = { 300, 300, 300, 300 }, Max = { 600, 600, 600, 600 };
        const string Prog3Curve = "STEPS_COUNT=1 SCREW_ABS_NUMBER=4 START_POINTER=1000 WRITE_RATIO=2 ANGLE_RESOLUTION=1";

        // A nutrunner curve: time axis from the zero point in the step's sample period, torque, angle in
        // quarter degrees with repeated raw angles spread to the next one, speed in rpm, limits, columns.
        [Fact]
        public void NutrunnerCurveGivesTimeTorqueAngleSpeedLimitsAndColumns()
        {
            Tool tool = Prog3("START_POINTER=1000 RESERVE_01=0");
            GraphCalculatedData graph = Nutrunner(Curve(tool, "CHART:4", Prog3Curve + " COLUMN_COUNT=6 COLUMN_VIEW=1",
                Torque, Angle, Min, Max, new[] { 250 }, new[] { 1234 }));

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.Equal(new[] { 1.0, 1.002, 1.004, 1.006 }, graph.xValues);
            Assert.Equal(new[] { 1.0, 2.5, 4.0, 5.0 }, graph.yValues[0][0]);
            Assert.Equal(new[] { 10.0, 11.0, 12.0, 13.0 }, graph.yValues[1][0]);
            Assert.Equal(new[] { 83.33, 83.33, 83.33, 83.33 }, graph.yValues[2][0]);   // 1 degree per 2 ms
            Assert.Equal(new[] { 3.0, 3.0, 3.0, 3.0 }, graph.yValues[3][0]);
            Assert.Equal(new[] { 6.0, 6.0, 6.0, 6.0 }, graph.yValues[4][0]);
            Assert.Equal(new[] { 2.5 }, graph.yValues[5][0]);
            Assert.Equal(new[] { 12.34 }, graph.yValues[6][0]);
            Assert.Equal(10.0, graph.angleMin);
            Assert.Equal(13.0, graph.angleMax);
        }

        [Fact]
        public void NutrunnerColumnCountDropsThatSlotAndEveryOneAfterIt()
        {
            Tool tool = Prog3("START_POINTER=1000 RESERVE_01=0");
            GraphCalculatedData graph = Nutrunner(Curve(tool, "CHART:4", Prog3Curve + " COLUMN_COUNT=3 COLUMN_VIEW=1",
                Torque, Angle, Min, Max, new[] { 250 }, new[] { 1234 }));

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.NotNull(graph.yValues[3][0]);
            Assert.Null(graph.yValues[4][0]);
            Assert.Null(graph.yValues[5][0]);
            Assert.Null(graph.yValues[6][0]);
        }

        // The zero point lies in step 0; once the time reaches step 1's start it snaps to it and runs in
        // step 1's own period.
        [Fact]
        public void NutrunnerTimeAxisSnapsToTheNextStepStartAndTakesItsPeriod()
        {
            Tool tool = Prog3("START_POINTER=990 RESERVE_01=0", "START_POINTER=1005 RESERVE_01=5");
            GraphCalculatedData graph = Nutrunner(Curve(tool, "CHART:4", Prog3Curve.Replace("STEPS_COUNT=1", "STEPS_COUNT=2") + " COLUMN_COUNT=2",
                new[] { 1, 2, 3, 4, 5, 6 }, new[] { 1, 2, 3, 4, 5, 6 }, new int[0], new int[0], new int[0], new int[0]));

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.Equal(new[] { 1.0, 1.002, 1.004, 1.005, 1.010, 1.015 }, graph.xValues);
        }

        // Superposed on a step's M start, the curve is shifted by that step's time and angle, and the
        // YIELD_70 columns (raw angle counts) with it.
        [Fact]
        public void NutrunnerSuperposedAtMStartIsShiftedByTheStepsTimeAndAngleWithItsColumns()
        {
            Tool tool = Prog3("START_POINTER=1000 RESERVE_01=0 MSp=1 WSp=10");
            DataStruct curve = Curve(tool, "CHART:4", Prog3Curve + " COLUMN_COUNT=6 COLUMN_VIEW=4",
                Torque, Angle, Min, Max, new int[0], new[] { 48 });
            ((GraphCalculatedData)curve.optionalDataGraph).offsetMethod = SUPERPOS_METHOD.M_START;
            GraphCalculatedData graph = Nutrunner(curve);

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.Equal(new[] { 0.0, 0.002, 0.004, 0.006 }, graph.xValues.Select(x => Math.Round(x, 6)));
            Assert.Equal(new[] { 0.0, 1.0, 2.0, 3.0 }, graph.yValues[1][0]);
            Assert.Equal(new[] { 2.0 }, graph.yValues[6][0]);
        }

        // A curve whose steps are missing can't be laid on a time axis, nor superposed on a step it lacks.
        [Fact]
        public void NutrunnerWithoutStepsOrWithoutTheSuperposedStepTerminates()
        {
            Tool tool = Prog3();
            GraphCalculatedData graph = Nutrunner(Curve(tool, "CHART:4", Prog3Curve.Replace("STEPS_COUNT=1", "STEPS_COUNT=0") + " COLUMN_COUNT=2",
                Torque, Angle, new int[0], new int[0], new int[0], new int[0]));
            Assert.Equal(THREAD_STATE.TERMINATED, graph.status);

            tool = Prog3("START_POINTER=1000 RESERVE_01=0");
            DataStruct curve = Curve(tool, "CHART:4", Prog3Curve + " COLUMN_COUNT=2",
                Torque, Angle, new int[0], new int[0], new int[0], new int[0]);
            ((GraphCalculatedData)curve.optionalDataGraph).offsetMethod = SUPERPOS_METHOD.M_IST;
            ((GraphCalculatedData)curve.optionalDataGraph).offsetStep = 1;
            graph = Nutrunner(curve);
            Assert.Equal(THREAD_STATE.TERMINATED, graph.status);
            Assert.Empty(graph.xValues);
        }

        static GraphCalculatedData Rivet(string dmsAndMode, params int[][] slots)
        {
            OwnDispatcher();
            Tool tool = new Tool();
            tool.stringToolType = "RENRILOR";
            App.ccurrentTool = tool;
            DataStruct curve = Curve(tool, "GRAPH_PRIV:3", dmsAndMode + " START_POINTER=0 WRITE_RATIO=10 ANGLE_RESOLUTION=1", slots);
            ChartMaths.calcDiagramRivet(curve);
            return (GraphCalculatedData)curve.optionalDataGraph;
        }

        static readonly int[] Force = { 150, 300, 450, 600 }, Way = { 1000, 1000, 1000, 1300 }, Stamps = { 5000, 5010, 5020, 5030 };

        // A rivet curve: time axis from the sample time stamps, force, way in quarter hundredths spread
        // over repeated raw values, speed from way per time stamp step, the force limits.
        [Fact]
        public void RivetCurveGivesTimeFromStampsForceWaySpeedAndLimits()
        {
            GraphCalculatedData graph = Rivet("DMS=1 GRAPH_MODE=0", Force, Way, Min, Max, Stamps, new[] { 7, 7, 7, 7 });

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.Equal(new[] { 5.0, 5.01, 5.02, 5.03 }, graph.xValues);
            Assert.Equal(new[] { 1.5, 3.0, 4.5, 6.0 }, graph.yValues[0][0]);
            Assert.Equal(new[] { 2.5, 2.75, 3.0, 3.25 }, graph.yValues[1][0]);
            Assert.Equal(new[] { 25.0, 25.0, 25.0, 25.0 }, graph.yValues[2][0]);   // 0.25 per 10 time units
            Assert.Null(graph.yValues[3][0]);     // calibrated standard graph: no minimum
            Assert.Equal(new[] { 6.0, 6.0, 6.0, 6.0 }, graph.yValues[4][0]);
        }

        [Fact]
        public void RivetDropsTheForceInsteadOfTheMinimumWhenNotCalibrated()
        {
            GraphCalculatedData graph = Rivet("DMS=0 GRAPH_MODE=0", Force, Way, Min, Max, Stamps, new int[0]);

            Assert.Equal(THREAD_STATE.COMPLETE, graph.status);
            Assert.Null(graph.yValues[0][0]);
            Assert.Equal(new[] { 3.0, 3.0, 3.0, 3.0 }, graph.yValues[3][0]);
        }

        [Fact]
        public void RivetWithoutTimeStampsTerminates()
        {
            Assert.Equal(THREAD_STATE.TERMINATED, Rivet("DMS=1 GRAPH_MODE=0", Force, Way, Min, Max, new int[0], new int[0]).status);
        }
    }
}
