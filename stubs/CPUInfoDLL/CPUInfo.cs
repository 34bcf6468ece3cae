// Stand-in for CPUInfoDLL.dll, the vendor library that reads the CPU temperature, the total CPU
// load and the physical memory load. It measures them with what Windows offers: the ACPI thermal
// zones through WMI, the "Processor" performance counter and GlobalMemoryStatusEx.
using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;

namespace CPUInfoDLL
{
    public class CPUInfo
    {
        private readonly PerformanceCounter cpuCounter;

        /// <summary>
        /// Throws when the performance counters are broken; the caller then rebuilds them.
        /// </summary>
        public CPUInfo()
        {
            cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            cpuCounter.NextValue();
        }

        /// <summary>
        /// Hottest ACPI thermal zone in °C, or 0 when Windows reports none.
        /// </summary>
        public double GetCPUTemerature()
        {
            double celsius = 0;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
                {
                    foreach (ManagementObject zone in searcher.Get())
                    {
                        // Tenths of a kelvin.
                        double t = Convert.ToDouble(zone["CurrentTemperature"]) / 10.0 - 273.15;
                        if (t > celsius)
                            celsius = t;
                    }
                }
            }
            catch
            {
            }
            return celsius;
        }

        /// <summary>
        /// Total CPU load in percent since the previous call.
        /// </summary>
        public int GetCPUUsage()
        {
            return (int)Math.Round(cpuCounter.NextValue());
        }

        /// <summary>
        /// Physical memory in use, in percent.
        /// </summary>
        public uint GetMemoryUsage()
        {
            MEMORYSTATUSEX status = new MEMORYSTATUSEX();
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (!GlobalMemoryStatusEx(ref status))
                throw new InvalidOperationException("GlobalMemoryStatusEx failed");
            return status.dwMemoryLoad;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
    }
}
