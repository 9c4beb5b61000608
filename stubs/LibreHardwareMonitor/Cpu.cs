// Part of the LibreHardwareMonitorLib stand-in (see Computer.cs): the processor, with a load
// sensor for the whole CPU and each core, and a temperature sensor for each thermal zone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LibreHardwareMonitor.Hardware
{
    public class Cpu
    {
        private const string ThermalDirectory = "/sys/class/thermal";

        private readonly Dictionary<string, long[]> previousTimes = new Dictionary<string, long[]>();
        private readonly Dictionary<string, Sensor> loads = new Dictionary<string, Sensor>();
        private readonly Dictionary<string, Sensor> temperatures = new Dictionary<string, Sensor>();

        public HardwareType HardwareType => HardwareType.Cpu;

        public string Name { get; }

        public Sensor[] Sensors => loads.Values.Concat(temperatures.Values).ToArray();

        public Cpu()
        {
            var info = File.Exists("/proc/cpuinfo") ? File.ReadAllLines("/proc/cpuinfo") : new string[0];
            Name = Field(info, "model name")
                ?? string.Join(" ", new[] { "CPU implementer", "CPU part" }.Select(k => Field(info, k)).Where(v => v != null));
            foreach (var zone in ThermalZones())
            {
                var name = File.ReadAllText(Path.Combine(zone, "type")).Trim();
                temperatures[zone] = new Sensor(SensorType.Temperature, name);
            }
            foreach (var line in StatLines())
            {
                var name = line[0] == "cpu" ? "CPU Total" : "CPU Core #" + (int.Parse(line[0].Substring(3)) + 1);
                loads[line[0]] = new Sensor(SensorType.Load, name);
            }
        }

        /// <summary>
        /// Load is the busy share of the time since the previous Update, or since boot the first
        /// time; temperatures are read in millidegrees and given in degrees Celsius.
        /// </summary>
        public void Update()
        {
            foreach (var line in StatLines())
            {
                var times = line.Skip(1).Select(long.Parse).ToArray();
                long[] previous;
                previousTimes.TryGetValue(line[0], out previous);
                previous = previous ?? new long[times.Length];
                previousTimes[line[0]] = times;
                // idle and iowait are the fourth and fifth fields.
                var total = times.Sum() - previous.Sum();
                var idle = times[3] + times[4] - previous[3] - previous[4];
                Sensor sensor;
                if (total > 0 && loads.TryGetValue(line[0], out sensor))
                {
                    sensor.Value = 100f * (total - idle) / total;
                }
            }
            foreach (var zone in temperatures)
            {
                var milli = File.ReadAllText(Path.Combine(zone.Key, "temp")).Trim();
                zone.Value.Value = float.Parse(milli, CultureInfo.InvariantCulture) / 1000f;
            }
        }

        private static string Field(string[] info, string key)
        {
            return info.Where(l => l.StartsWith(key) && l.Contains(':'))
                .Select(l => l.Substring(l.IndexOf(':') + 1).Trim())
                .FirstOrDefault();
        }

        private static IEnumerable<string> ThermalZones()
        {
            if (!Directory.Exists(ThermalDirectory))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetDirectories(ThermalDirectory, "thermal_zone*").OrderBy(d => d);
        }

        private static IEnumerable<string[]> StatLines()
        {
            return File.ReadAllLines("/proc/stat")
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length > 5 && f[0].StartsWith("cpu"));
        }
    }
}
