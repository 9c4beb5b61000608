using System;
using LibUtilities;
using Xunit;

namespace LibUtilities.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void HardwareMonitorReportsCpuFiguresUntilShutdown()
        {
            var monitor = HardwareMonitor.Instance;

            Assert.True(monitor.IsAvailable);
            Assert.False(string.IsNullOrWhiteSpace(monitor.CpuName));
            var loads = monitor.CpuLoads;
            Assert.Contains("CPU Total", loads.Keys);
            Assert.All(loads.Values, v => Assert.InRange(v, 0f, 100f));
            Assert.Equal(monitor.CpuTempertures.Count, monitor.CpuTempertureNames.Count);

            HardwareMonitor.Shutdown();

            Assert.Null(HardwareMonitor.Instance);
            Assert.False(monitor.IsAvailable);
            Assert.Equal("CPU (Hardware Monitor Unavailable)", monitor.CpuName);
            Assert.Empty(monitor.CpuLoadNames);
        }

        [Fact]
        public void GeoCoordTakesThePositionTheWatcherReports()
        {
            Environment.SetEnvironmentVariable("GEOCOORD_POSITION", "35.5,139.25");

            var position = new GeoCoord();

            Assert.Equal(35.5, position.Latitude);
            Assert.Equal(139.25, position.Longitude);
        }
    }
}
