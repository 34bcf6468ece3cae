// Stand-in for SingleColorKeyboardCtrl of the vendor's OEM_Service_API library, which drives the
// single-colour keyboard backlight: its power, its level, and the copy of the level the EC keeps.
// It keeps the power state and both levels; no hardware is touched.
namespace OEM_Service_API
{
    public static class SingleColorKeyboardCtrl
    {
        private static readonly object sync = new object();
        private static int power;
        private static int backlightLevel;
        private static int ecBacklightLevel;

        /// <summary>
        /// 1 turns the backlight on, 0 off.
        /// </summary>
        public static void SetPower(int onOff)
        {
            lock (sync)
            {
                power = onOff;
            }
        }

        public static int BacklightLevel
        {
            get
            {
                lock (sync)
                {
                    return backlightLevel;
                }
            }
            set
            {
                lock (sync)
                {
                    backlightLevel = value;
                }
            }
        }

        /// <summary>
        /// The level handed to the EC.
        /// </summary>
        public static int EcBacklightLevel
        {
            set
            {
                lock (sync)
                {
                    ecBacklightLevel = value;
                }
            }
        }
    }
}
