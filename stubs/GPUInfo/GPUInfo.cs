// Stand-in for GPUInfo, the vendor wrapper over the NVIDIA driver (NVAPI) that reads the NVIDIA
// GPU count, temperature and load. This machine has no NVIDIA GPU, so the stand-in models one
// GPU: its load is what Windows reports for the 3D engines ("GPU Engine" performance counters,
// 0 where Windows has none), and its temperature follows that load with a thermal lag, from
// 40 °C idle towards 85 °C at full load. Its graphics and memory clocks rise with that load from
// idle to boost, and its P-state falls from P8 (idle) to P0 (full load).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CPUInfoDLL
{
    public static class GPUInfo
    {
        private const int StatusOk = 0;
        private const int StatusDeviceNotFound = -6;
        private const uint GpuCount = 1;
        private const double IdleTemperature = 40, FullLoadRise = 45, ThermalTimeConstantSeconds = 30;
        private const uint IdleGraphicsClock = 210, BoostGraphicsClock = 1800, IdleMemoryClock = 405, BoostMemoryClock = 7000, IdlePstate = 8;

        private static readonly object sync = new object();
        private static Dictionary<string, CounterSample> lastSamples = new Dictionary<string, CounterSample>();
        private static uint load;
        private static double temperature = IdleTemperature;
        private static DateTime lastTemperatureTime = DateTime.Now;

        public static int GetNVGpuCount(ref uint count)
        {
            count = GpuCount;
            return StatusOk;
        }

        public static int GetNVTemperature(uint gpuIndex, ref uint tempC)
        {
            if (gpuIndex >= GpuCount)
                return StatusDeviceNotFound;
            lock (sync)
            {
                DateTime now = DateTime.Now;
                double seconds = (now - lastTemperatureTime).TotalSeconds;
                lastTemperatureTime = now;
                double target = IdleTemperature + FullLoadRise * load / 100.0;
                temperature += (target - temperature) * (1 - Math.Exp(-seconds / ThermalTimeConstantSeconds));
                tempC = (uint)Math.Round(temperature);
            }
            return StatusOk;
        }

        public static int GetNVGpuUsage(uint gpuIndex, ref uint usagePercent)
        {
            if (gpuIndex >= GpuCount)
                return StatusDeviceNotFound;
            lock (sync)
            {
                load = Read3DEngineLoad();
                usagePercent = load;
            }
            return StatusOk;
        }

        /// <summary>
        /// Sum of the 3D engine utilization since the previous call, over all processes.
        /// </summary>
        private static uint Read3DEngineLoad()
        {
            double total = 0;
            Dictionary<string, CounterSample> samples = new Dictionary<string, CounterSample>();
            try
            {
                if (PerformanceCounterCategory.Exists("GPU Engine"))
                {
                    InstanceDataCollection data = new PerformanceCounterCategory("GPU Engine").ReadCategory()["Utilization Percentage"];
                    foreach (InstanceData instance in data.Values)
                    {
                        if (!instance.InstanceName.EndsWith("engtype_3D"))
                            continue;
                        samples[instance.InstanceName] = instance.Sample;
                        CounterSample previous;
                        if (lastSamples.TryGetValue(instance.InstanceName, out previous))
                            total += CounterSample.Calculate(previous, instance.Sample);
                    }
                }
            }
            catch
            {
            }
            lastSamples = samples;
            return (uint)Math.Max(0, Math.Min(100, Math.Round(total)));
        }
    
        /// <summary>
        /// Graphics and memory clocks in MHz at the load last read by GetNVGpuUsage.
        /// </summary>
        public static int GetNVClocks(uint gpuIndex, ref uint graphicsClockMHz, ref uint memoryClockMHz)
        {
            if (gpuIndex >= GpuCount)
                return StatusDeviceNotFound;
            lock (sync)
            {
                graphicsClockMHz = IdleGraphicsClock + (BoostGraphicsClock - IdleGraphicsClock) * load / 100;
                memoryClockMHz = IdleMemoryClock + (BoostMemoryClock - IdleMemoryClock) * load / 100;
            }
            return StatusOk;
        }

        /// <summary>
        /// Performance state at the load last read by GetNVGpuUsage: P8 idle down to P0 at full load.
        /// </summary>
        public static int GetNVPstate(uint gpuIndex, ref uint pstate)
        {
            if (gpuIndex >= GpuCount)
                return StatusDeviceNotFound;
            lock (sync)
            {
                pstate = IdlePstate - IdlePstate * load / 100;
            }
            return StatusOk;
        }
    }
}
