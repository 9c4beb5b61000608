// Stand-in for LibreHardwareMonitorLib (not served here; it reads sensors through Windows
// drivers). It holds only the members HardwareMonitor calls and reads what this machine gives:
// the CPU's name and load from /proc, its temperatures from /sys/class/thermal.
using System.Collections.Generic;

namespace LibreHardwareMonitor.Hardware
{
    public class Computer
    {
        private readonly List<Cpu> hardware = new List<Cpu>();
        private bool isOpen;
        private bool isCpuEnabled;

        public IList<Cpu> Hardware => hardware;

        public bool IsCpuEnabled
        {
            get { return isCpuEnabled; }
            set
            {
                isCpuEnabled = value;
                hardware.Clear();
                if (isOpen && value)
                {
                    hardware.Add(new Cpu());
                }
            }
        }

        public void Open()
        {
            isOpen = true;
        }

        public void Close()
        {
            isOpen = false;
            hardware.Clear();
        }
    }
}
