// Stand-in for BatteryDLL.dll, the vendor library that reports the battery charge, the AC line
// and the remaining time. It reads them from the Windows power status as the framework gives it
// (System.Windows.Forms.SystemInformation.PowerStatus).
using System;
using System.Windows.Forms;

namespace BatteryDLL
{
    public class BatInfo
    {
        /// <summary>
        /// Charge in percent, "0" to "100".
        /// </summary>
        public string BatteryLifePercent()
        {
            return ((int)Math.Round(SystemInformation.PowerStatus.BatteryLifePercent * 100)).ToString();
        }

        /// <summary>
        /// "1" on AC power, "0" on battery, "255" when unknown.
        /// </summary>
        public string ACLineStatus()
        {
            return ((int)SystemInformation.PowerStatus.PowerLineStatus).ToString();
        }

        /// <summary>
        /// Remaining seconds on battery, -1 when unknown (as on AC power).
        /// </summary>
        public int BatteryLifeTime()
        {
            return SystemInformation.PowerStatus.BatteryLifeRemaining;
        }

        /// <summary>
        /// Seconds a full charge lasts, -1 when unknown.
        /// </summary>
        public int BatteryFullLifeTime()
        {
            return SystemInformation.PowerStatus.BatteryFullLifetime;
        }
    }
}
