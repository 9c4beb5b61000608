// Part of the LibreHardwareMonitorLib stand-in (see Computer.cs).
namespace LibreHardwareMonitor.Hardware
{
    public enum HardwareType
    {
        Cpu,
    }
}
