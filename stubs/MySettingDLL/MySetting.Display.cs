// Stand-in for the display part of MySettingDLL.dll, the vendor library that sets the panel's
// contrast level, gamma level and red/green/blue brightness (the display performance modes) and
// turns the monitor off. It keeps what was set last, shared by every MySetting instance, starting
// from the standard levels with the monitor on; the real display is not touched.
namespace MySettingDLL
{
    public partial class MySetting
    {
        // SC_MONITORPOWER states: -1 on, 1 low power, 2 off
        private const int MonitorOn = -1;

        private static readonly object displaySync = new object();
        private static int contrastLevel = 2;
        private static int gammaLevel = 4;
        private static int brightnessR, brightnessG, brightnessB;
        private static int monitorState = MonitorOn;

        public void SetContrast(int level)
        {
            lock (displaySync)
            {
                contrastLevel = level;
            }
        }

        public void SetGamma(int level)
        {
            lock (displaySync)
            {
                gammaLevel = level;
            }
        }

        public void SetBrightness(int r, int g, int b)
        {
            lock (displaySync)
            {
                brightnessR = r;
                brightnessG = g;
                brightnessB = b;
            }
        }

        /// <summary>
        /// Sets the monitor power state; 2 turns it off.
        /// </summary>
        public void DisplayOnOff(int state)
        {
            lock (displaySync)
            {
                monitorState = state;
            }
        }
    }
}
