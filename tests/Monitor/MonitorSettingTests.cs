using ScreenMonitor.Common;
using Xunit;

namespace Tests.Monitor
{
    public class MonitorSettingTests
    {
        [Fact]
        public void ShippedMonitorSettingReadsIntoMonitorScaleModels()
        {
            Assert.Equal("1", MonitorSetting.monitorScaleF.num);
            MonitorScaleModel line = MonitorSetting.monitorScaleF.monitorScales[0];
            Assert.Equal("127.0.0.1", line.IP);
            Assert.Equal(1883, line.port);
            Assert.Equal("Y", line.mainShow);
            Assert.Equal(new[] { "L", "N", "N", "N" }, line.scaleTypes[1]);
        }
    }
}
