using System;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// Light-bar defaults, and the silent start's restore ("GamingCenter.exe -i") of the saved
    /// light-bar state to EC 0x748 to 0x74B. The silent start has no window, so this class reads
    /// everything from the registry and keeps its own EC access; it writes the registers the way
    /// MyLightBar does for the same values.
    /// </summary>
    public static class MyLightBarDefault
    {
        private const string MyLightBarPath = "\\OEM\\GamingCenter\\MyLightBar";
        private const string FeaturesPath = "\\OEM\\GamingCenter\\MyLightBar\\Features";

        private static IOdriverEC m_IOdrvEC = new IOdriverEC();

        /// <summary>
        /// Defaults filled by UpdateParams: AC levels 9, DC levels 0, the rest 1, the same values
        /// MyLightBar's fields and registry reads start from.
        /// </summary>
        public static uint m_nRedLevel = 9;
        public static uint m_nGreenLevel = 9;
        public static uint m_nBlueLevel = 9;
        public static uint m_nRedLevel_dc = 0;
        public static uint m_nGreenLevel_dc = 0;
        public static uint m_nBlueLevel_dc = 0;
        public static uint m_nWelcomeMode = 1;
        public static uint m_nBreathingLightEffect = 1;
        public static uint m_nOemsvcMode = 1;
        public static int m_nSupportRGBLightBarWelcomeMode = 1;
        public static int m_nSupportRGBLightBarBreathEffect = 1;

        /// <summary>
        /// The customize target from the registry, 0 when none is stored.
        /// </summary>
        public static int GetCustomizeTarget()
        {
            return (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "CustomizeTarget", 0);
        }

        /// <summary>
        /// The project ID that start-up (InitGamingCenter) stored from the BIOS tool, 0 when none
        /// is stored.
        /// </summary>
        public static int GetProjectIdFromEC()
        {
            return (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "ProjectID", 0);
        }

        /// <summary>
        /// No project or target is known to differ, so every one gets the same defaults.
        /// </summary>
        public static void UpdateParams(int projectId, int customizeTarget)
        {
            m_nRedLevel = 9;
            m_nGreenLevel = 9;
            m_nBlueLevel = 9;
            m_nRedLevel_dc = 0;
            m_nGreenLevel_dc = 0;
            m_nBlueLevel_dc = 0;
            m_nWelcomeMode = 1;
            m_nBreathingLightEffect = 1;
            m_nOemsvcMode = 1;
            m_nSupportRGBLightBarWelcomeMode = 1;
            m_nSupportRGBLightBarBreathEffect = 1;
        }

        /// <summary>
        /// Writes the defaults to the MyLightBar key and its Features key; a failure is logged.
        /// </summary>
        public static void RecoverReg()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "RedLevel", m_nRedLevel, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "GreenLevel", m_nGreenLevel, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "BlueLevel", m_nBlueLevel, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "RedLevel_dc", m_nRedLevel_dc, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "GreenLevel_dc", m_nGreenLevel_dc, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "BlueLevel_dc", m_nBlueLevel_dc, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "WelcomeMode", m_nWelcomeMode, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "BreathingLightEffect", m_nBreathingLightEffect, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, MyLightBarPath, "OemsvcMode", m_nOemsvcMode, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, FeaturesPath, "SupportRGBLightBarWelcomeMode", m_nSupportRGBLightBarWelcomeMode, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, FeaturesPath, "SupportRGBLightBarBreathEffect", m_nSupportRGBLightBarBreathEffect, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                Utility.MyLightBarLog("[RecoverReg] failed " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the defaults for the stored project and the given target; bRecoverReg writes them
        /// to the registry first. bWriteToECRam then applies the stored state, the defaults
        /// standing in for missing or out-of-range values, to the EC for the current power source,
        /// where Support\RGBLB names a light bar.
        /// </summary>
        public static void OnDefaultFromCustomize(int customizeTarget, bool bWriteToECRam, bool bRecoverReg)
        {
            OnDefaultFromCustomize(customizeTarget, bWriteToECRam, bRecoverReg,
                System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Offline ? 0 : 1);
        }

        /// <summary>
        /// acLineStatus as MainWindow.g_ACLineStatus: 0 battery (DC levels), 1 mains (AC levels).
        /// </summary>
        internal static void OnDefaultFromCustomize(int customizeTarget, bool bWriteToECRam, bool bRecoverReg, int acLineStatus)
        {
            Utility.MyLightBarLog("[OnDefaultFromCustomize] Start");

            UpdateParams(GetProjectIdFromEC(), customizeTarget);
            if (bRecoverReg)
            {
                RecoverReg();
            }
            // A machine without an RGB light bar (Support\RGBLB 255) keeps its EC as it is.
            if (bWriteToECRam && (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\Support", "RGBLB", 255) != 255)
            {
                try
                {
                    // The light-bar switch that the Fast Switch page stores for MainWindow.
                    int onOff = ReadValue("\\OEM\\GamingCenter", "LightBarOnOff", 1, -1, 1);
                    uint welcomeMode = (uint)ReadValue(MyLightBarPath, "WelcomeMode", (int)m_nWelcomeMode, -1, 1);
                    uint breathing = (uint)ReadValue(MyLightBarPath, "BreathingLightEffect", (int)m_nBreathingLightEffect, -1, 1);
                    uint red, green, blue;
                    if (acLineStatus == 0)
                    {
                        red = (uint)ReadValue(MyLightBarPath, "RedLevel_dc", (int)m_nRedLevel_dc, 0, 9);
                        green = (uint)ReadValue(MyLightBarPath, "GreenLevel_dc", (int)m_nGreenLevel_dc, 0, 9);
                        blue = (uint)ReadValue(MyLightBarPath, "BlueLevel_dc", (int)m_nBlueLevel_dc, 0, 9);
                    }
                    else
                    {
                        red = (uint)ReadValue(MyLightBarPath, "RedLevel", (int)m_nRedLevel, 0, 9);
                        green = (uint)ReadValue(MyLightBarPath, "GreenLevel", (int)m_nGreenLevel, 0, 9);
                        blue = (uint)ReadValue(MyLightBarPath, "BlueLevel", (int)m_nBlueLevel, 0, 9);
                    }

                    RGBLightBarTable.Init(GetProjectIdFromEC());
                    // MyLightBar's order: on/off (with breathing), welcome, breathing, levels.
                    SetMyLightBarOnOff(onOff, breathing);
                    SetWelcomeMode(welcomeMode);
                    SetBreathingLightEffect(breathing, onOff);
                    if (acLineStatus == 0 || acLineStatus == 1)
                    {
                        m_IOdrvEC.WRITE(0x749, (byte)RGBLightBarTable.GetTable("Red", red));
                        m_IOdrvEC.WRITE(0x74A, (byte)RGBLightBarTable.GetTable("Green", green));
                        m_IOdrvEC.WRITE(0x74B, (byte)RGBLightBarTable.GetTable("Blue", blue));
                    }
                }
                catch (Exception ex)
                {
                    Utility.MyLightBarLog("[OnDefaultFromCustomize] failed " + ex.Message);
                }
            }

            Utility.MyLightBarLog("[OnDefaultFromCustomize] End");
        }

        /// <summary>
        /// The stored DWORD, or def when it is missing or outside min..max.
        /// </summary>
        private static int ReadValue(string path, string name, int def, int min, int max)
        {
            int value = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, path, name, def);
            return (value >= min && value <= max) ? value : def;
        }

        /// <summary>
        /// As MyLightBar.SetMyLightBarOnOff: bit 2 of 0x748 set for off, cleared for on; off then
        /// turns breathing off, on turns it back on when breathing is 1.
        /// </summary>
        private static void SetMyLightBarOnOff(int mode, uint breathing)
        {
            byte value = 0;
            m_IOdrvEC.READ(0x748, ref value);
            if (mode == 1)
            {
                m_IOdrvEC.WRITE(0x748, (byte)(value & 0xFB));
            }
            else if (mode == 0)
            {
                m_IOdrvEC.WRITE(0x748, (byte)(value | 0x04));
            }

            if (mode == 0)
            {
                SetBreathingLightEffect(0, mode);
            }
            else if (breathing == 1)
            {
                SetBreathingLightEffect(1, mode);
            }
        }

        /// <summary>
        /// As MyLightBar.SetWelcomeMode: bit 7 of 0x748 set for 1, cleared otherwise.
        /// </summary>
        private static void SetWelcomeMode(uint mode)
        {
            byte value = 0;
            m_IOdrvEC.READ(0x748, ref value);
            m_IOdrvEC.WRITE(0x748, (byte)(mode == 1 ? value | 0x80 : value & 0x7F));
        }

        /// <summary>
        /// As MyLightBar.SetBreathingLightEffect: bit 3 of 0x748 set for 0 (breathing off), cleared
        /// otherwise; turning it on is skipped while the bar is switched off.
        /// </summary>
        private static void SetBreathingLightEffect(uint mode, int lightBarOnOff)
        {
            if (mode != 0 && lightBarOnOff == 0)
            {
                return;
            }
            byte value = 0;
            m_IOdrvEC.READ(0x748, ref value);
            m_IOdrvEC.WRITE(0x748, (byte)(mode == 0 ? value | 0x08 : value & 0xF7));
        }
    }
}
