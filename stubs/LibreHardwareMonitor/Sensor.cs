// Part of the LibreHardwareMonitorLib stand-in (see Computer.cs).
namespace LibreHardwareMonitor.Hardware
{
    public class Sensor
    {
        public SensorType SensorType { get; }

        public string Name { get; }

        /// <summary>
        /// Null until the hardware's next Update after creation or ClearValues.
        /// </summary>
        public float? Value { get; internal set; }

        public Sensor(SensorType sensorType, string name)
        {
            SensorType = sensorType;
            Name = name;
        }

        public void ClearValues()
        {
            Value = null;
        }
    }
}
