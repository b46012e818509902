using toolmanager.Frontend.MV3;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>Curves, statistics and the MV3 calibration: the computations behind these screens (no window).</summary>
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
    }
}
