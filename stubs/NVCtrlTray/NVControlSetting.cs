// Stand-in for NVCtrlTray, the vendor helper that sets the NVIDIA Control Panel's global preferred
// graphics processor (1 = the high-performance NVIDIA processor, 0 = auto-select). It keeps the
// setting made last; no driver profile is changed.
namespace NVCtrlTray
{
    public static class NVControlSetting
    {
        private static readonly object sync = new object();
        private static int preferredGpu;

        public static void SetNVCtrlPanel(int mode)
        {
            lock (sync)
            {
                preferredGpu = mode;
            }
        }
    }
}
