// Stand-in for the vendor battery-model library that reports the battery health. It divides the
// full-charge capacity by the design capacity, both as Windows reports them through WMI
// (root\WMI BatteryFullChargedCapacity and BatteryStaticData).
using System;
using System.Management;

namespace BatteryModel
{
    public class BM_Manager
    {
        /// <summary>
        /// Health of the first battery as a ratio, 1 for as new. Throws when Windows reports no
        /// battery capacities.
        /// </summary>
        public void GetBatteryLife(out double capacity)
        {
            double full = ReadFirst("SELECT FullChargedCapacity FROM BatteryFullChargedCapacity", "FullChargedCapacity");
            double design = ReadFirst("SELECT DesignedCapacity FROM BatteryStaticData", "DesignedCapacity");
            if (design <= 0)
                throw new InvalidOperationException("No battery design capacity");
            capacity = full / design;
        }

        private static double ReadFirst(string query, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", query))
            {
                foreach (ManagementObject battery in searcher.Get())
                    return Convert.ToDouble(battery[property]);
            }
            throw new InvalidOperationException("No battery reported");
        }
    }
}
