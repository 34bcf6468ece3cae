/*
 * Runs the fan-mode page: it loads the user's fan settings from the MyFan3 registry key and the
 * default PL, Tau and PWM values from EC addresses through App.IOdrvEC, then applies Gaming,
 * Office or Turbo by writing EC bytes and passing Tau to XTUService. The g_ fields hold the
 * current choice and are the shared state every path reads. A change normally goes through
 * SetFanModeLayout for images, enabled controls and the power-setting page, then SetFanMode for
 * the EC and PL writes, then a registry setter to persist it. The constructor, Resume and Default
 * all end in Init, which re-applies the fields after LoadRegistry or LoadFanDefault has filled
 * them. PowerMode (AC or DC) picks between zero and default PL values, and five gauges edit
 * per-slot fan levels that stay ordered from slot 1 to slot 5.
 */
using CPUInfoDLL;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GamingCenter
{
    /// <summary>
    /// FanManagementPage2.xaml 的互動邏輯
    /// </summary>
    public partial class FanManagementPage2 : UserControl
    {
        /// <summary>
        /// Set in the constructor to the most recently built page, giving other code a static way
        /// to reach it.
        /// </summary>
        public static FanManagementPage2 instance;
        /// <summary>
        /// Log prefix built by reflection from the declaring type's name, e.g.
        /// "[FanManagementPage2] ", and put in front of every Utility.Log line in this class.
        /// </summary>
        String className = "[" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "] ";

        /// <summary>
        /// Checked against fanMode_t everywhere; LoadRegistry keeps it between Gaming and Office,
        /// or up to Turbo when Turbo is supported, and replaces anything outside that with
        /// DefaultMode.
        /// </summary>
        public uint g_FanMode;  // 0:Gaming mode, 1:Office mode, 2:Turbo mode
        /// <summary>
        /// Office sub-mode, an officeMode_t value Basic or PerfEnhanced; Basic drives the five
        /// level slots with fixed levels 1 to 5, PerfEnhanced with the user's g_FanLeveTem values.
        /// </summary>
        public uint g_FanOfficeMode = 2;
        /// <summary>
        /// Chooses the AC PL set inside Office PerfEnhanced: Basic gives 25, 25 and the office PL4
        /// default, PerfEnhanced gives all three office defaults; changed only by the imgAdvEco and
        /// imgAdvStd handlers.
        /// </summary>
        public uint g_FanOfficeAdvancedMode = 2;
        /// <summary>
        /// Per-slot fan levels 0 to 5 for the five EC slots; PWM2Byte turns each into a byte from
        /// DefaultPWM, and the gauge handlers keep them non-decreasing from slot 1 to slot 5.
        /// </summary>
        public uint g_FanLeveTem1 = 0x01;
        public uint g_FanLeveTem2 = 0x02;
        public uint g_FanLeveTem3 = 0x03;
        public uint g_FanLeveTem4 = 0x04;
        public uint g_FanLeveTem5 = 0x05;
        /// <summary>
        /// Turbo sub-mode, a turboMode_t value from LowSpeed to FullSpeed, turned into bits 2 and 3
        /// of EC 0x78C by SetTurboMode.
        /// </summary>
        public uint g_FanTurboMode = 2;

        /// <summary>
        /// Bounds for every level, used by LoadRegistry's clamping and as the outer limits of
        /// gauges 1 and 5.
        /// </summary>
        public const uint g_FanLeveTemMin = 0x00;
        public const uint g_FanLeveTemMax = 0x05;
        /// <summary>
        /// One flag shared by all five gauges, true only between a gauge's PreviewMouseDown and
        /// PreviewMouseUp, so ValueChanged stores and applies a value only during a drag and not
        /// when code assigns Value.
        /// </summary>
        private bool IsUserInput;

        /// <summary>
        /// Start values only; LoadRegistry overwrites the six PL fields from EC 0x730 to 0x732 and
        /// 0x734 to 0x736, and both Tau fields from EC 0x738, before any mode is applied.
        /// </summary>
        private uint GamingMode_PL1_Default = 0;
        private uint GamingMode_PL2_Default = 0;
        private uint GamingMode_PL4_Default = 0;
        private uint GamingMode_Tau_Default = 56;
        private uint OfficeMode_PL1_Default = 5;
        private uint OfficeMode_PL2_Default = 5;
        private uint OfficeMode_PL4_Default = 5;
        private uint OfficeMode_Tau_Default = 56;

        /// <summary>
        /// Set to 1 by btnFanEnhanced in Gaming mode, selecting 0x40 instead of 0x00 for EC 0x751;
        /// kept only in memory and reset to 0 by LoadFanDefault.
        /// </summary>
        private int FanEnhanced = 0;
        /// <summary>
        /// When Enable, each fan-mode switch writes FanMode to the registry through
        /// SetFanModeRegistry; Save toggles it and the save buttons on both pages change look with
        /// it.
        /// </summary>
        public int FanModeAutoSave = 0;
        /// <summary>
        /// Read from the Features registry key; at Disable only the active mode's grid is shown and
        /// the mode images ignore hover and clicks.
        /// </summary>
        public int ShowAllFanModes = 0;

        /// <summary>
        /// AC or DC power state, first taken from MainWindow.g_ACLineStatus and later set by
        /// PowerModeChanged; SetFanMode sends all-zero PL1, PL2 and PL4 under DC.
        /// </summary>
        private int PowerMode;
        /// <summary>
        /// Gaming or Office as read from bit 0x10 of EC 0x782; used in place of a stored mode out
        /// of range and as the fallback when Turbo is not supported.
        /// </summary>
        public int DefaultMode;
        /// <summary>
        /// turboSupport_t value read from EC 0x49F in the constructor; decides whether Turbo is a
        /// valid mode and whether the Turbo grid is shown.
        /// </summary>
        public int TurboModeSupport = 0;

        /// <summary>
        /// Five PWM bytes from EC 0x786 to 0x78A, replaced wholesale in LoadRegistry; entry n-1 is
        /// the byte sent for level n.
        /// </summary>
        private int[] DefaultPWM = new int[5];

        /// <summary>
        /// The order matters. The dictionary must be merged before any text lookup. Turbo support
        /// must be known before LoadRegistry clamps the mode and Init shows or hides the turbo
        /// grid; so must DefaultMode, which replaces a stored mode out of range. LoadRegistry must
        /// fill the fields before Init applies them to the EC.
        /// </summary>
        public FanManagementPage2()
        {
            instance = this;
            InitializeComponent();
            SetLanguageDictionary();
            CheckTurboSupport();
            DefaultMode = GetDefaultMode();
            LoadRegistry();

            // PowerMode must be known before Init, because SetFanMode picks zero or default PL
            // values by it; MainWindow.instance must already exist here, as the language and
            // customisation lookups above also need it.
            PowerMode = MainWindow.instance.g_ACLineStatus;

            // CustomizeInit runs before Init so the mode images start in their normal look, or
            // with their cursors set, before Init marks the active mode.
            CustomizeInit();
            Init();

            // Remove disabled element, option not exist
            btn_test_0xB0.Visibility = Visibility.Hidden;
            this.Height = 516;
        }

        /// <summary>
        /// Chooses one language XAML from the Language registry value and merges it into this
        /// page's resources, which the label texts and resource references on this page then
        /// resolve from.
        /// </summary>
        public void SetLanguageDictionary()
        {
            string defaultCulInfo = "en-US";    //  default display software language
            int Language = 0;
            try
            {
                // A failed read leaves Language at 0, so the page falls back to English.
                Language = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 0);
            }
            catch { }

            ResourceDictionary rd = new ResourceDictionary();
            // Languages 0 to 9 each pick one file, three of them with a variant for a
            // customisation target; each also sets the default button's font size and the info
            // text height, e.g. 12 for Turkish and a 35 high info box for Japanese. Any other
            // value loads en-US and leaves both sizes unchanged.
            switch (Language)
            {
                case 0: // English (en-US)
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                        rd.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    else
                        rd.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 1: // Chinese (zh-CN)
                    rd.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 2: // Turkish (tr-TR)
                    rd.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 12;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 3: // Chinese (zh-TW)
                    rd.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 4: // German
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                        rd.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    else
                        rd.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 5: // Hungarian
                    rd.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 6: // Korean (ko-KR)
                    rd.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 7: // Russian (ru-RU)
                    if(MainWindow.instance.CustomizeTarget == Customize.DNS)
                        rd.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    else
                        rd.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                case 8: // Japanese (ja-JP)
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                        rd.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    else
                        rd.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 35;
                    break;
                case 9: // Polish (pl-PL)
                    rd.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    Btn_FanSetting_Default.FontSize = 14;
                    text_GamingModeInfo.Height = 30;
                    break;
                default:
                    rd.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    break;
            }

            // For this one customisation target the helper receives the dictionary by ref with
            // en-US as the default culture, so it may replace the file chosen above before the
            // merge.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
                Utility.LoadLanguageFromRegistry(defaultCulInfo, ref rd, @"GamingCenter");

            // Each call appends another merged dictionary, and in WPF a later merged dictionary
            // wins when keys repeat.
            this.Resources.MergedDictionaries.Add(rd);

            // For the Platform app type three labels get alternate texts; FindResource throws when
            // a key is missing, so every language file used here must define all three keys.
            if (MainWindow.instance.AppType.Equals((int)MainWindow.appType_t.Platform))
            {
                text_GamingMode.Text = this.FindResource("strSmartMode_PF_Platform").ToString();
                text_Office.Text = this.FindResource("strCustomize_PF_Platform").ToString();
                text_TurboMode.Text = this.FindResource("strTurboMode_PF_Platform").ToString();
            }
        }

        /// <summary>
        /// Loads user fan settings from the MyFan3 registry key into the g_ fields and the EC
        /// default tables into the private default fields. Any exception, including the one thrown
        /// on a PL default mismatch, lands in the catch, which stores the current EC PL defaults
        /// and resets all user settings through LoadFanDefault.
        /// </summary>
        void LoadRegistry()
        {
            int FanMode = 0;
            int OfficeMode = 0;
            int OfficeAdvancedMode = 0;
            int FanLevel1 = 0;
            int FanLevel2 = 0;
            int FanLevel3 = 0;
            int FanLevel4 = 0;
            int FanLevel5 = 0;
            int TurboMode = 0;
            int FanMode_AutoSave = 0;
            int ShowAllFanModes = 0;

            int GamingMode_PL1_Registry = 0;
            int GamingMode_PL2_Registry = 0;
            int GamingMode_PL4_Registry = 0;
            int OfficeMode_PL1_Registry = 0;
            int OfficeMode_PL2_Registry = 0;
            int OfficeMode_PL4_Registry = 0;

            try
            {
                // EC defaults are read first: PWM2Byte needs DefaultPWM, and the mismatch test
                // below compares the EC PL defaults with the copies stored on an earlier run.
                DefaultPWM = GetFanTablePWMDefault();

                GetGamingPLDefaultValue(ref GamingMode_PL1_Default, ref GamingMode_PL2_Default, ref GamingMode_PL4_Default);
                GetOfficePLDefaultValue(ref OfficeMode_PL1_Default, ref OfficeMode_PL2_Default, ref OfficeMode_PL4_Default);
                GamingMode_Tau_Default = GetTauDefaultValue();
                // Office mode has no Tau of its own; both modes use the EC Tau, where a 0 becomes
                // 56.
                OfficeMode_Tau_Default = GamingMode_Tau_Default;

                FanMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanMode", 1u);

                // For BRABEVIA OfficeMode is not read and stays 0 until the range clamp and the
                // BRABEVIA special case further down.
                if (MainWindow.instance.CustomizeTarget != (int)MainWindow.CUSTOMIZE.BRABEVIA)
                {
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                        OfficeMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeMode", 1u);
                    else
                        OfficeMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeMode", 2u);
                }

                OfficeAdvancedMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeAdvancedMode", 2u);

                FanLevel1 = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp1", 1u);
                FanLevel2 = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp2", 2u);
                FanLevel3 = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp3", 3u);
                FanLevel4 = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp4", 4u);
                FanLevel5 = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp5", 5u);

                TurboMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "TurboMode", 2u);

                FanMode_AutoSave = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanModeAutoSave", 0);

                GamingMode_PL1_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL1", 0);
                GamingMode_PL2_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL2", 0);
                GamingMode_PL4_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL4", 0);
                OfficeMode_PL1_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL1", 0);
                OfficeMode_PL2_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL2", 0);
                OfficeMode_PL4_Registry = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL4", 0);

                // Any difference between the six EC PL defaults and the six stored copies, e.g. EC
                // 0x730 reading 45 while GamingModePL Default_PL1 holds 40, throws to the catch
                // and resets every user setting.
                if (GamingMode_PL1_Default != (uint)GamingMode_PL1_Registry || GamingMode_PL2_Default != (uint)GamingMode_PL2_Registry || GamingMode_PL4_Default != (uint)GamingMode_PL4_Registry || OfficeMode_PL1_Default != (uint)OfficeMode_PL1_Registry || OfficeMode_PL2_Default != (uint)OfficeMode_PL2_Registry || OfficeMode_PL4_Default != (uint)OfficeMode_PL4_Registry)
                {
                    Utility.Log(className + " LoadRegistry: Power limit default values mismatch, restore default");
                    throw new System.Exception();
                }
                else
                {
                    // Fields are assigned only after the check passes, so a reset never mixes
                    // stored and default values.
                    g_FanMode = (uint)FanMode;
                    g_FanOfficeMode = (uint)OfficeMode;
                    g_FanOfficeAdvancedMode = (uint)OfficeAdvancedMode;
                    g_FanLeveTem1 = (uint)FanLevel1;
                    g_FanLeveTem2 = (uint)FanLevel2;
                    g_FanLeveTem3 = (uint)FanLevel3;
                    g_FanLeveTem4 = (uint)FanLevel4;
                    g_FanLeveTem5 = (uint)FanLevel5;
                    g_FanTurboMode = (uint)TurboMode;
                    FanModeAutoSave = FanMode_AutoSave;

                    Utility.Log(className + "[LoadRegistry]        g_FanMode=" + g_FanMode + ", " + FanModeString(g_FanMode));
                    // The valid mode range depends on turbo support: with Turbo supported a stored
                    // Turbo is kept, without it the upper bound is Office.
                    uint modeMin = (int)MainWindow.fanMode_t.Gaming;
                    uint modeMax = (int)MainWindow.fanMode_t.Office;
                    if (TurboModeSupport == (int)MainWindow.turboSupport_t.Support)
                        modeMax = (int)MainWindow.fanMode_t.Turbo;
                    // Example: a stored Turbo on a machine without turbo support exceeds modeMax
                    // and becomes DefaultMode, Gaming or Office from EC 0x782.
                    if (g_FanMode < modeMin || g_FanMode > modeMax)
                    {
                        g_FanMode = (uint)DefaultMode;
                        Utility.Log(className + "[LoadRegistry] limited g_FanMode=" + g_FanMode + ", " + FanModeString(g_FanMode));
                    }
                    // Check range value and limit range
                    g_FanOfficeMode = InputExtensions.LimitToRange(g_FanOfficeMode, (uint)MainWindow.officeMode_t.Basic, (uint)MainWindow.officeMode_t.PerfEnhanced);
                    g_FanOfficeAdvancedMode = InputExtensions.LimitToRange(g_FanOfficeAdvancedMode, (uint)MainWindow.officeMode_t.Basic, (uint)MainWindow.officeMode_t.PerfEnhanced);
                    // Each level is clamped to 0 to 5 on its own; the ordering between slots is
                    // not checked here, only while the gauges are dragged.
                    g_FanLeveTem1 = InputExtensions.LimitToRange(g_FanLeveTem1, g_FanLeveTemMin, g_FanLeveTemMax);
                    g_FanLeveTem2 = InputExtensions.LimitToRange(g_FanLeveTem2, g_FanLeveTemMin, g_FanLeveTemMax);
                    g_FanLeveTem3 = InputExtensions.LimitToRange(g_FanLeveTem3, g_FanLeveTemMin, g_FanLeveTemMax);
                    g_FanLeveTem4 = InputExtensions.LimitToRange(g_FanLeveTem4, g_FanLeveTemMin, g_FanLeveTemMax);
                    g_FanLeveTem5 = InputExtensions.LimitToRange(g_FanLeveTem5, g_FanLeveTemMin, g_FanLeveTemMax);
                    // The turbo sub-mode is clamped even when Turbo is unsupported, so a later
                    // switch to Turbo finds a value in range.
                    g_FanTurboMode = InputExtensions.LimitToRange(g_FanTurboMode, (uint)MainWindow.turboMode_t.LowSpeed, (uint)MainWindow.turboMode_t.FullSpeed);
                    FanModeAutoSave = InputExtensions.LimitToRange(FanModeAutoSave, (int)MainWindow.modeAutoSave_t.Disable, (int)MainWindow.modeAutoSave_t.Enable);
                    this.ShowAllFanModes = InputExtensions.LimitToRange(this.ShowAllFanModes, (int)MainWindow.showAllFanModes_t.Disable, (int)MainWindow.showAllFanModes_t.Enable);

                    // Customize special: heavy
                    if (MainWindow.instance.CustomizeTarget == (int)MainWindow.CUSTOMIZE.BRABEVIA)
                        g_FanOfficeMode = (uint)MainWindow.officeMode_t.Basic;
                }
            }
            catch
            {
                // Catch path: the six current EC PL defaults become the stored reference, so the
                // next LoadRegistry passes the check unless the EC values change again.
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL1", this.GamingMode_PL1_Default, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL2", this.GamingMode_PL2_Default, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\GamingModePL", "Default_PL4", this.GamingMode_PL4_Default, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL1", this.OfficeMode_PL1_Default, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL2", this.OfficeMode_PL2_Default, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3\OfficeModePL", "Default_PL4", this.OfficeMode_PL4_Default, Microsoft.Win32.RegistryValueKind.DWord);

                // LoadFanDefault rewrites the user settings both in the fields and in the
                // registry, and leaves the EC to the following Init.
                LoadFanDefault();
            }

            try
            {
                // Read in its own try, so a failure here leaves the ShowAllFanModes field as it
                // was and cannot trigger a settings reset.
                ShowAllFanModes = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Features", "ShowAllFanModes", 0);
                this.ShowAllFanModes = ShowAllFanModes;
            }
            catch { }
        }

        /// <summary>
        /// Persists FanMode only while AutoSave is Enable; with it disabled the stored mode stays
        /// whatever was last written, so later starts do not follow the user's switches.
        /// </summary>
        public void SetFanModeRegistry(uint FanMode, int AutoSave)
        {
            if (AutoSave == (int)MainWindow.modeAutoSave_t.Enable)
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanMode", FanMode, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        void SetFanGamingModeRegistry(uint GamingMode)
        {
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "GamingMode", GamingMode, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Called on every office sub-mode change, regardless of FanModeAutoSave.
        /// </summary>
        void SetFanOfficeModeRegistry(uint OfficeMode)
        {
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeMode", OfficeMode, Microsoft.Win32.RegistryValueKind.DWord);
        }

        void SetFanOfficeAdvancedModeRegistry(uint OfficeAdvancedMode)
        {
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeAdvancedMode", OfficeAdvancedMode, Microsoft.Win32.RegistryValueKind.DWord);
        }

        void SetFanAutoSaveRegistry(int AutoSave)
        {
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanModeAutoSave", AutoSave, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Writes the field that matches Key, which every caller also passes as LevelTem; an
        /// unknown key writes nothing.
        /// </summary>
        void SetAdvancedTempLevelRegistry(string Key, uint LevelTem)
        {
            switch (Key)
            {
                case "LevelTemp1":
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp1", g_FanLeveTem1, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case "LevelTemp2":
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp2", g_FanLeveTem2, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case "LevelTemp3":
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp3", g_FanLeveTem3, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case "LevelTemp4":
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp4", g_FanLeveTem4, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case "LevelTemp5":
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp5", g_FanLeveTem5, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Like the office sub-mode, the turbo sub-mode is saved on every change and not only under
        /// autosave.
        /// </summary>
        void SetFanTurboModeRegistry(uint TurboMode)
        {
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "TurboMode", TurboMode, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Brings the UI and the EC in line with the g_ fields; called from the constructor after
        /// LoadRegistry, from Resume and from Default. It applies the mode to the EC before the
        /// layout, while the click handlers do the layout first.
        /// </summary>
        void Init()
        {
            /* Initialize Turbo Mode Grid Layout */
            if (TurboModeSupport == (int)MainWindow.turboSupport_t.Support)
            {
                Utility.Log(className + "[Init] show Turbo mode grid");
                gridTurboMode.Visibility = Visibility.Visible;
            }
            else
            {
                Utility.Log(className + "[Init] hide Turbo mode grid");
                gridTurboMode.Visibility = Visibility.Collapsed;
            }
            // Customize special: heavy
            if (MainWindow.instance.CustomizeTarget == (int)MainWindow.CUSTOMIZE.BRABEVIA)
            {
                // Both office sub-mode options are hidden for BRABEVIA, whose office sub-mode
                // LoadRegistry and LoadFanDefault hold at Basic.
                grid_OfficeBasic.Visibility = Visibility.Hidden;
                grid_OfficePerfEnhanced.Visibility = Visibility.Hidden;
            }

            /* Initialize Fan Mode Grid Layout */
            if (g_FanMode == (int)MainWindow.fanMode_t.Office)
            {
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Gaming)
            {
                SetFanMode(g_FanMode, 0);
                SetFanModeLayout(g_FanMode, 0);
                // The Gaming branch of SetFanModeLayout does not touch the advanced gauge grid, so
                // its visibility is set here from the office sub-mode; for BRABEVIA it is not made
                // visible.
                if (g_FanOfficeMode == (int)MainWindow.officeMode_t.Basic)
                {
                    grid_AdvancedFanSpeed.Visibility = Visibility.Collapsed;
                }
                else if (g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
                {
                    if(MainWindow.instance.CustomizeTarget != (int)MainWindow.CUSTOMIZE.BRABEVIA)
                        grid_AdvancedFanSpeed.Visibility = Visibility.Visible;
                }
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
            {
                SetFanMode(g_FanMode, g_FanTurboMode);
                SetFanModeLayout(g_FanMode, g_FanTurboMode);
            }
            // The gauges get the stored levels in every mode; IsUserInput is false here, so any
            // ValueChanged these assignments raise cannot write the EC or registry and can only
            // pull a gauge back between its neighbours.
            SetAdvancedFanSpeedLayout();

            /* Initialize others */
            if (FanModeAutoSave == (int)MainWindow.modeAutoSave_t.Enable)
            {
                // The save button on this page and on the power-setting page shows the focus
                // colour and image while autosave is on and the normal ones otherwise, both taken
                // from GmCustomize.
                text_FanSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.text_PowerSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                MainWindow.instance.cFanPowerSettingPage.img_PowerSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
            }
            else
            {
                text_FanSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.text_PowerSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                MainWindow.instance.cFanPowerSettingPage.img_PowerSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
            }

            // No code in this class makes btnFanEnhanced visible again, so once hidden here it
            // stays hidden for the life of the page.
            if (GetQkeyDefine() == 1)   // Qkey is FanBoost function
            {
                Utility.Log(className + "[Init] Qkey is FanBoost function, hide FanBoost button");
                btnFanEnhanced.Visibility = Visibility.Hidden;
            }

            // Projects with m_ProjectID below 9 also hide the toggle for two customisation
            // targets.
            if (MainWindow.instance.m_ProjectID < 9)
            {
                if (MainWindow.instance.CustomizeTarget == (int)MainWindow.CUSTOMIZE.GARNELIA_1)
                {
                    Utility.Log(className + "[Init] Customer PRIVARIO, hide FanBoost button");
                    btnFanEnhanced.Visibility = Visibility.Hidden;
                }
                if (MainWindow.instance.CustomizeTarget == (int)MainWindow.CUSTOMIZE.BRABEVIA)
                {
                    btnFanEnhanced.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Resets the user settings in memory and in the registry but writes nothing to the EC;
        /// Default follows it with Init, and after LoadRegistry's catch the constructor or Resume
        /// calls Init.
        /// </summary>
        void LoadFanDefault()
        {
            // This local hides the DefaultMode field and reads EC 0x782 afresh. The mode set is
            // the other of the two: an EC default of Gaming gives Office and an EC default of
            // Office gives Gaming; Turbo is never chosen here.
            int DefaultMode = GetDefaultMode();
            if (DefaultMode == (int)MainWindow.fanMode_t.Gaming)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Office;
            }
            else if (DefaultMode == (int)MainWindow.fanMode_t.Office)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Gaming;
            }
            // Both office selections reset to PerfEnhanced and the levels to 1 through 5, so in
            // Office PerfEnhanced the slots get DefaultPWM in table order.
            g_FanOfficeMode = (int)MainWindow.officeMode_t.PerfEnhanced;
            g_FanOfficeAdvancedMode = (int)MainWindow.officeMode_t.PerfEnhanced;
            g_FanLeveTem1 = 1;
            g_FanLeveTem2 = 2;
            g_FanLeveTem3 = 3;
            g_FanLeveTem4 = 4;
            g_FanLeveTem5 = 5;
            g_FanTurboMode = (int)MainWindow.turboMode_t.Recommended;
            FanEnhanced = 0;
            FanModeAutoSave = (int)MainWindow.modeAutoSave_t.Enable;

            // Customize special: heavy
            if (MainWindow.instance.CustomizeTarget == (int)MainWindow.CUSTOMIZE.BRABEVIA)
                g_FanOfficeMode = (int)MainWindow.officeMode_t.Basic;

            // BRATEVEL overrides two values after the BRABEVIA case: autosave off and the Basic
            // office sub-mode.
            if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
            {
                FanModeAutoSave = (int)MainWindow.modeAutoSave_t.Disable;
                g_FanOfficeMode = (int)MainWindow.officeMode_t.Basic;
            }

            // FanMode is written directly here, not through SetFanModeRegistry, so it is stored
            // even when FanModeAutoSave ends up Disable.
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanMode", g_FanMode, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeMode", g_FanOfficeMode, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "OfficeAdvancedMode", g_FanOfficeAdvancedMode, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp1", g_FanLeveTem1, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp2", g_FanLeveTem2, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp3", g_FanLeveTem3, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp4", g_FanLeveTem4, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "LevelTemp5", g_FanLeveTem5, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "TurboMode", g_FanTurboMode, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\MyFan3", "FanModeAutoSave", FanModeAutoSave, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Re-reads the registry and EC defaults and re-applies everything, the same path as
        /// construction without the language, turbo detection and CustomizeInit steps.
        /// </summary>
        public void Resume()
        {
            Utility.Log(className + "[Resume]");
            LoadRegistry();
            Init();
        }

        /// <summary>
        /// Reacts to an AC or DC change: updates PowerMode, sets the Turbo grid's visibility,
        /// updates the office advanced buttons on the power-setting page, then re-applies the
        /// current mode so the PL values match the new power source.
        /// </summary>
        public void PowerModeChanged(int mode)
        {
            PowerMode = mode;
            Utility.Log(className + "[PowerModeChanged] PowerMode=" + PowerMode);

            if (TurboModeSupport == (int)MainWindow.turboSupport_t.Support)
            {
                Utility.Log(className + "[PowerModeChanged] show turbo mode");
                gridTurboMode.Visibility = Visibility.Visible;
            }
            else
            {
                Utility.Log(className + "[PowerModeChanged] hide turbo mode");
                gridTurboMode.Visibility = Visibility.Collapsed;
                // Without turbo support a current Turbo falls back to DefaultMode before the mode
                // is re-applied below, so the EC leaves Turbo.
                if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
                {
                    Utility.Log(className + "[PowerModeChanged] Turbo mode fallback to DefaultMode=" + DefaultMode + " " + FanModeString((uint)DefaultMode));
                    g_FanMode = (uint)DefaultMode;
                }
            }

            // Under DC the advanced buttons are set up as for Gaming; under AC they are enabled
            // only when Office is active.
            if (mode == (int)MainWindow.powerMode_t.DC)
            {
                Utility.Log(className + "[PowerModeChanged] DC Mode");
                DisableOfficeAdvancedMode();
            }
            else if (mode == (int)MainWindow.powerMode_t.AC)
            {
                Utility.Log(className + "[PowerModeChanged] AC Mode");
                if (g_FanMode == (int)MainWindow.fanMode_t.Office)
                {
                    EnableOfficeAdvancedMode();
                }
            }

            // Example: Office PerfEnhanced with the advanced Basic choice moving from DC to AC
            // changes PL1, PL2 and PL4 from 0, 0, 0 to 25, 25 and the office PL4 default.
            if (g_FanMode == (int)MainWindow.fanMode_t.Gaming)
            {
                Utility.Log(className + "[PowerModeChanged] AC, Gaming mode");
                SetFanMode(g_FanMode, 0);
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Office)
            {
                Utility.Log(className + "[PowerModeChanged] AC, Office mode");
                SetFanMode(g_FanMode, g_FanOfficeMode);
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
            {
                Utility.Log(className + "[PowerModeChanged] AC, Turbo mode");
                SetFanMode(g_FanMode, g_FanTurboMode);
            }
        }

        /// <summary>
        /// Updates the page and related state, writing no EC bytes itself: mode images (focus for
        /// the active mode, normal for the others), enabled controls per mode, the tray monitor
        /// value and the power-setting page. item is the office sub-mode in Office and is ignored
        /// in the other modes.
        /// </summary>
        public void SetFanModeLayout(uint mode, uint item)
        {
            if (mode == (int)MainWindow.fanMode_t.Gaming)
            {
                // Gaming Mode    Active
                // Office Mode    Enable
                // Turbo Mode     Enable
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_f, UriKind.Relative));   // when turen on gaming mode
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_n, UriKind.Relative));
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_n, UriKind.Relative));

                EnableGamingMode();
                DisableOfficeMode();
                DisableTurboMode();

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Gaming);

                // In Gaming the power-setting page is told Gaming and its power-setting entry in
                // the main window is hidden.
                MainWindow.instance.cFanPowerSettingPage.SetBtnStatus((int)MainWindow.fanMode_t.Gaming, g_FanOfficeAdvancedMode, PowerMode);

                // With ShowAllFanModes at Disable only the active mode's grid is visible, so the
                // three grids behave as one panel whose content follows the mode.
                if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                {
                    gridGamingMode.Visibility = Visibility.Visible;
                    grid_OfficeMode.Visibility = Visibility.Collapsed;
                    gridTurboMode.Visibility = Visibility.Collapsed;
                }

                MainWindow.instance.Btn_PowerSettingItem.Visibility = Visibility.Hidden;
            }
            else if (mode == (int)MainWindow.fanMode_t.Office)
            {
                // Gaming Mode    Enable
                // Office Mode    Active
                // Turbo Mode     Enable
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_n, UriKind.Relative));
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_f, UriKind.Relative));   // when turen on office mode
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_n, UriKind.Relative));

                DisableGamingMode();
                EnableOfficeMode();
                DisableTurboMode();

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Office);

                // Office Basic sets up the power-setting page as for Gaming; only PerfEnhanced
                // passes Office to SetBtnStatus and may show Btn_PowerSettingItem, and then only
                // when MainBtnNum is 3.
                if (item == (int)MainWindow.officeMode_t.Basic)
                {
                    imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                    imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                    grid_AdvancedFanSpeed.Visibility = Visibility.Collapsed;
                    MainWindow.instance.cFanPowerSettingPage.SetBtnStatus((int)MainWindow.fanMode_t.Gaming, g_FanOfficeAdvancedMode, PowerMode);
                    MainWindow.instance.Btn_PowerSettingItem.Visibility = Visibility.Hidden;
                }
                else if (item == (int)MainWindow.officeMode_t.PerfEnhanced)
                {
                    imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                    imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                    if (MainWindow.instance.CustomizeTarget != (int)MainWindow.CUSTOMIZE.BRABEVIA)
                        grid_AdvancedFanSpeed.Visibility = Visibility.Visible;
                    MainWindow.instance.cFanPowerSettingPage.SetBtnStatus((int)MainWindow.fanMode_t.Office, g_FanOfficeAdvancedMode, PowerMode);
                    if(MainWindow.instance.MainBtnNum == 3)
                        MainWindow.instance.Btn_PowerSettingItem.Visibility = Visibility.Visible;
                }

                if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                {
                    gridGamingMode.Visibility = Visibility.Collapsed;
                    grid_OfficeMode.Visibility = Visibility.Visible;
                    gridTurboMode.Visibility = Visibility.Collapsed;
                }
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
            {
                // Gaming Mode    Enable
                // Office Mode    Enable
                // Turbo Mode     Active
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_n, UriKind.Relative));
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_n, UriKind.Relative));
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_f, UriKind.Relative));  // when turen on turbo mode
                DisableGamingMode();
                DisableOfficeMode();
                EnableTurboMode();

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Turbo);

                MainWindow.instance.Btn_PowerSettingItem.Visibility = Visibility.Hidden;

                if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                {
                    gridGamingMode.Visibility = Visibility.Collapsed;
                    grid_OfficeMode.Visibility = Visibility.Collapsed;
                    gridTurboMode.Visibility = Visibility.Visible;
                }
            }

            // Cursors are refreshed after every layout change so the active mode image shows an
            // arrow.
            SetFanModeBtnCursor();
        }

        /// <summary>
        /// Acts only when all modes are shown: the active image gets an arrow and the other two a
        /// hand. Cases 0, 1 and 2 follow the g_FanMode numbering, and any other value changes
        /// nothing.
        /// </summary>
        void SetFanModeBtnCursor()
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Enable)
            {
                switch (g_FanMode)
                {
                    case 1:
                        imgOfficeMode.Cursor = Cursors.Arrow;
                        imgGamingMode.Cursor = Cursors.Hand;
                        imgTurboMode.Cursor = Cursors.Hand;
                        break;
                    case 0:
                        imgOfficeMode.Cursor = Cursors.Hand;
                        imgGamingMode.Cursor = Cursors.Arrow;
                        imgTurboMode.Cursor = Cursors.Hand;
                        break;
                    case 2:
                        imgOfficeMode.Cursor = Cursors.Hand;
                        imgGamingMode.Cursor = Cursors.Hand;
                        imgTurboMode.Cursor = Cursors.Arrow;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes PL1, PL2 and PL4 to EC 0x783, 0x784 and 0x785, each cut to its low byte, then
        /// sends Tau through SetTauValue; e.g. 0, 0, 0, 56 under DC.
        /// </summary>
        void SetPL124Tau(uint PL1, uint PL2, uint PL4, uint Tau)
        {
            SetPL1Value(PL1);
            SetPL2Value(PL2);
            SetPL4Value(PL4);
            SetTauValue(Tau);
        }

        /// <summary>
        /// Writes the hardware side of a mode: the mode byte at EC 0x751, the five level slots
        /// where the mode uses them, the turbo bits, and PL1, PL2, PL4 and Tau chosen by mode,
        /// sub-mode and PowerMode. type is the office sub-mode in Office, the turbo sub-mode in
        /// Turbo, and ignored in Gaming.
        /// </summary>
        public void SetFanMode(uint mode, uint type)
        {
            Utility.Log(className + "[SetFanMode] mode=" + mode + ", type=" + type + ", PowerMode=" + PowerMode);

            if (mode == (int)MainWindow.fanMode_t.Gaming)
            {
                // EC 0x751 takes 0x40 with FanEnhanced and 0x00 without; Gaming writes no level
                // slots.
                if (FanEnhanced == 1)
                {
                    App.IOdrvEC.WRITE((ushort)0x751, 0x40);//0x07, 0x51, // -> 0x40
                }
                else
                {
                    App.IOdrvEC.WRITE((ushort)0x751, 0x00);//0x07, 0x51, // -> 0x00
                }

                // Every DC case sends 0 for all three PL values and keeps the mode's Tau default.
                if (PowerMode == (int)MainWindow.powerMode_t.DC)
                {
                    Utility.Log(className + "[SetFanMode] DC, Gaming mode, Set PL124Tau to 0,0,0," + GamingMode_Tau_Default);
                    SetPL124Tau(0, 0, 0, GamingMode_Tau_Default);
                }
                else
                {
                    Utility.Log(className + "[SetFanMode] AC, Gaming mode, Set PL124Tau to default: " + GamingMode_PL1_Default + "," + GamingMode_PL2_Default + "," + GamingMode_PL4_Default + "," + GamingMode_Tau_Default);
                    SetPL124Tau(GamingMode_PL1_Default, GamingMode_PL2_Default, GamingMode_PL4_Default, GamingMode_Tau_Default);
                }
            }
            else if (mode == (int)MainWindow.fanMode_t.Office)
            {
                // Office Basic writes the fixed levels 1 to 5, so slot n gets DefaultPWM[n-1]
                // whatever the user set on the gauges.
                if (type == (int)MainWindow.officeMode_t.Basic)
                {
                    App.IOdrvEC.WRITE((ushort)0x751, 0xA0);//0x07, 0x51, // -> 0xA0

                    //SET Fan level
                    SetFan_L1_PWM(1);
                    SetFan_L2_PWM(2);
                    SetFan_L3_PWM(3);
                    SetFan_L4_PWM(4);
                    SetFan_L5_PWM(5);

                    if (PowerMode == (int)MainWindow.powerMode_t.DC)
                    {
                        Utility.Log(className + "[SetFanMode] DC, Office Basic mode, Set PL124Tau to 0,0,0," + OfficeMode_Tau_Default);
                        SetPL124Tau(0, 0, 0, OfficeMode_Tau_Default);
                    }
                    else
                    {
                        Utility.Log(className + "[SetFanMode] AC, Office Basic mode, Set PL124Tau to default: " + OfficeMode_PL1_Default + "," + OfficeMode_PL2_Default + "," + OfficeMode_PL4_Default + "," + OfficeMode_Tau_Default);
                        SetPL124Tau(OfficeMode_PL1_Default, OfficeMode_PL2_Default, OfficeMode_PL4_Default, OfficeMode_Tau_Default);
                    }
                }
                else if (type == (int)MainWindow.officeMode_t.PerfEnhanced)
                {
                    // PerfEnhanced writes the user levels; e.g. levels 0, 2, 2, 4, 5 send 0,
                    // DefaultPWM[1], DefaultPWM[1], DefaultPWM[3] and DefaultPWM[4] to EC 0x743 to
                    // 0x747.
                    App.IOdrvEC.WRITE((ushort)0x751, 0xA0);//0x07, 0x51, // -> 0xA0

                    //SET Fan level
                    SetFan_L1_PWM(g_FanLeveTem1);
                    SetFan_L2_PWM(g_FanLeveTem2);
                    SetFan_L3_PWM(g_FanLeveTem3);
                    SetFan_L4_PWM(g_FanLeveTem4);
                    SetFan_L5_PWM(g_FanLeveTem5);

                    // The advanced choice decides only the AC PL set; in Office a type other than
                    // Basic or PerfEnhanced writes nothing at all.
                    if (g_FanOfficeAdvancedMode == (int)MainWindow.officeMode_t.Basic)
                    {
                        if (PowerMode == (int)MainWindow.powerMode_t.DC)
                        {
                            Utility.Log(className + "[SetFanMode] DC, Office Advanced ECO mode, Set PL124Tau to 0,0,0," + OfficeMode_Tau_Default);
                            SetPL124Tau(0, 0, 0, OfficeMode_Tau_Default);
                        }
                        else
                        {
                            Utility.Log(className + "[SetFanMode] AC, Office Advanced ECO mode, Set PL124Tau to 25/25/default/default : 25,25," + OfficeMode_PL4_Default + "," + OfficeMode_Tau_Default);
                            SetPL124Tau(25, 25, OfficeMode_PL4_Default, OfficeMode_Tau_Default);
                        }
                    }
                    else if (g_FanOfficeAdvancedMode == (int)MainWindow.officeMode_t.PerfEnhanced)
                    {
                        if (PowerMode == (int)MainWindow.powerMode_t.DC)
                        {
                            Utility.Log(className + "[SetFanMode] DC, Office Advanced Standard mode, Set PL124Tau to 0,0,0," + OfficeMode_Tau_Default);
                            SetPL124Tau(0, 0, 0, OfficeMode_Tau_Default);
                        }
                        else
                        {
                            Utility.Log(className + "[SetFanMode] AC, Office Advanced Standard mode, Set PL124Tau to default : " + OfficeMode_PL1_Default + "," + OfficeMode_PL2_Default + "," + OfficeMode_PL4_Default + "," + OfficeMode_Tau_Default);
                            SetPL124Tau(OfficeMode_PL1_Default, OfficeMode_PL2_Default, OfficeMode_PL4_Default, OfficeMode_Tau_Default);
                        }
                    }
                }
            }
            else if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
            {
                // Turbo does not look at PowerMode: it sets the turbo bits from type and then
                // always sends 0, 0, 0 with the gaming Tau.
                Utility.Log(className + "[SetFanMode] Turbo mode, Set ECRAM 0x" + ((ushort)0x751).ToString("X") + " = 0x" + ((byte)0x10).ToString("X2"));
                App.IOdrvEC.WRITE((ushort)0x751, 0x10);//0x07, 0x51, // -> 0x10 
                SetTurboMode(type);
                SetPL124Tau(0,0,0,GamingMode_Tau_Default);
            }

        }

        /// <summary>
        /// Hover image only when all modes are shown; MouseLeave restores the focus or normal look
        /// depending on whether Turbo is active.
        /// </summary>
        private void imgTurboMode_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_h, UriKind.Relative));
        }

        private void imgTurboMode_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            if (g_FanMode == (int)MainWindow.fanMode_t.Turbo)
            {
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_f, UriKind.Relative));
            }
            else
            {
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_n, UriKind.Relative));
            }
        }

        /// <summary>
        /// Clicking the mode that is already active does nothing. Otherwise the order is layout,
        /// EC, then registry, with FanMode persisted only under autosave.
        /// </summary>
        private void imgTurboMode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            if (g_FanMode != (int)MainWindow.fanMode_t.Turbo)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Turbo;
                SetFanModeLayout(g_FanMode, g_FanTurboMode);
                SetFanMode(g_FanMode, g_FanTurboMode);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Turbo);
            }
        }

        /// <summary>
        /// Each turbo radio button sets its sub-mode, applies it to EC 0x78C at once and saves it;
        /// they can only be clicked in Turbo, because DisableTurboMode disables them in the other
        /// modes and a disabled WPF button raises no Click.
        /// </summary>
        private void RBtn_TurboMode1_Click(object sender, RoutedEventArgs e)
        {
            g_FanTurboMode = (int)MainWindow.turboMode_t.LowSpeed;
            SetTurboMode(g_FanTurboMode);
            SetFanTurboModeRegistry(g_FanTurboMode);
        }

        private void RBtn_TurboMode2_Click(object sender, RoutedEventArgs e)
        {
            g_FanTurboMode = (int)MainWindow.turboMode_t.Recommended;
            SetTurboMode(g_FanTurboMode);
            SetFanTurboModeRegistry(g_FanTurboMode);
        }

        private void RBtn_TurboMode3_Click(object sender, RoutedEventArgs e)
        {
            g_FanTurboMode = (int)MainWindow.turboMode_t.Aggressive;
            SetTurboMode(g_FanTurboMode);
            SetFanTurboModeRegistry(g_FanTurboMode);
        }

        private void RBtn_TurboMode4_Click(object sender, RoutedEventArgs e)
        {
            g_FanTurboMode = (int)MainWindow.turboMode_t.FullSpeed;
            SetTurboMode(g_FanTurboMode);
            SetFanTurboModeRegistry(g_FanTurboMode);
        }

        /// <summary>
        /// Enable and Disable both re-check the button matching g_FanTurboMode, so the selection
        /// stays in view across mode changes; an out-of-range value leaves the checks as they were.
        /// </summary>
        void DisableTurboMode()
        {
            RBtn_TurboMode1.IsEnabled = false;
            RBtn_TurboMode2.IsEnabled = false;
            RBtn_TurboMode3.IsEnabled = false;
            RBtn_TurboMode4.IsEnabled = false;
            SetTurboModeOptionsChecked();
        }

        void EnableTurboMode()
        {
            RBtn_TurboMode1.IsEnabled = true;
            RBtn_TurboMode2.IsEnabled = true;
            RBtn_TurboMode3.IsEnabled = true;
            RBtn_TurboMode4.IsEnabled = true;
            SetTurboModeOptionsChecked();
        }

        void SetTurboModeOptionsChecked()
        {
            switch (g_FanTurboMode)
            {
                case (int)MainWindow.turboMode_t.LowSpeed:
                    RBtn_TurboMode1.IsChecked = true;
                    break;
                case (int)MainWindow.turboMode_t.Recommended:
                    RBtn_TurboMode2.IsChecked = true;
                    break;
                case (int)MainWindow.turboMode_t.Aggressive:
                    RBtn_TurboMode3.IsChecked = true;
                    break;
                case (int)MainWindow.turboMode_t.FullSpeed:
                    RBtn_TurboMode4.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the Turbo image handlers, applied to the Gaming image.
        /// </summary>
        private void imgGamingMode_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_h, UriKind.Relative));
        }

        private void imgGamingMode_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            if (g_FanMode == (int)MainWindow.fanMode_t.Gaming)
            {
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_f, UriKind.Relative));
            }
            else
            {
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_n, UriKind.Relative));
            }
        }

        private void imgGamingMode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            // Gaming passes 0 as the sub-mode, which SetFanModeLayout and SetFanMode ignore for
            // Gaming.
            if (g_FanMode != (int)MainWindow.fanMode_t.Gaming)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Gaming;
                SetFanModeLayout(g_FanMode, 0);
                SetFanMode(g_FanMode, 0);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Gaming);
            }
        }

        /// <summary>
        /// Flips FanEnhanced and re-applies the mode with sub-mode 0; the button is enabled only in
        /// Gaming, so the new EC 0x751 value takes effect at once. The flag is not saved to the
        /// registry.
        /// </summary>
        private void btnFanEnhanced_Click(object sender, RoutedEventArgs e)
        {
            if (FanEnhanced == 0)
                FanEnhanced = 1;
            else
                FanEnhanced = 0;

            SetFanModeLayout(g_FanMode, 0);
            SetFanMode(g_FanMode, 0);
        }

        void DisableGamingMode()
        {
            btnFanEnhanced.IsEnabled = false;
        }

        /// <summary>
        /// Syncs the toggle's check state with FanEnhanced each time Gaming becomes active.
        /// </summary>
        void EnableGamingMode()
        {
            btnFanEnhanced.IsEnabled = true;
            if (FanEnhanced == 1)
                btnFanEnhanced.IsChecked = true;
            else
                btnFanEnhanced.IsChecked = false;
        }

        /// <summary>
        /// Same hover pattern for the Office image, using its own _h, _f and _n images.
        /// </summary>
        private void imgOfficeMode_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_h, UriKind.Relative));
        }

        private void imgOfficeMode_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            if (g_FanMode == (int)MainWindow.fanMode_t.Office)
            {
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_f, UriKind.Relative));
            }
            else
            {
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_n, UriKind.Relative));
            }
        }

        private void imgOfficeMode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
                return;

            // Office reuses the stored office sub-mode, so switching back restores Basic or
            // PerfEnhanced as last chosen.
            if (g_FanMode != (int)MainWindow.fanMode_t.Office)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Office;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);

                SetRegistry_TrayMonitor((int)MainWindow.CONTROL_MODE.Office);
            }
        }

        /// <summary>
        /// The sub-mode images are disabled outside Office, so this runs only in Office; the layout
        /// first switches gauges and radio images, then the EC gets the fixed levels, then the
        /// choice is saved.
        /// </summary>
        private void imgBasicSetting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (g_FanOfficeMode != (int)MainWindow.officeMode_t.Basic){
                g_FanOfficeMode = (int)MainWindow.officeMode_t.Basic;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanOfficeModeRegistry(g_FanOfficeMode);
            }
        }

        /// <summary>
        /// Choosing PerfEnhanced sends the user levels to the EC and, when the page is visible,
        /// starts the gauges through EnableOfficeMode.
        /// </summary>
        private void imgAdvancedSetting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (g_FanOfficeMode != (int)MainWindow.officeMode_t.PerfEnhanced)
            {
                g_FanOfficeMode = (int)MainWindow.officeMode_t.PerfEnhanced;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanOfficeModeRegistry(g_FanOfficeMode);
            }
        }

        /// <summary>
        /// Greys out the office options when another mode becomes active: the selected option shows
        /// the disabled radio image, the gauges stop, and in PerfEnhanced the power-setting page's
        /// advanced buttons are set up as for Gaming.
        /// </summary>
        public void DisableOfficeMode()
        {
            imgBasicSetting.IsEnabled = false;
            imgAdvancedSetting.IsEnabled = false;
            Utility.Log(className + " DisableOfficeMode | call DisableAdvancedFanSpeed");
            DisableAdvancedFanSpeed();
            if (g_FanOfficeMode == (int)MainWindow.officeMode_t.Basic)
            {
                imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnDisable, UriKind.Relative));
                imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            }
            else if (g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
            {
                imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnDisable, UriKind.Relative));
                DisableOfficeAdvancedMode();
            }
        }

        /// <summary>
        /// The gauges start only while the page is visible; afterwards IsVisibleChanged and
        /// WindowStateChanged start and stop them under the same Office PerfEnhanced condition.
        /// </summary>
        public void EnableOfficeMode()
        {
            imgBasicSetting.IsEnabled = true;
            imgAdvancedSetting.IsEnabled = true;

            if (g_FanOfficeMode == (int)MainWindow.officeMode_t.Basic)
            {
                imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                Utility.Log(className + " EnableOfficeMode | basic mode, call DisableAdvancedFanSpeed");
                DisableAdvancedFanSpeed();
            }
            else if (g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
            {
                imgBasicSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                imgAdvancedSetting.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                EnableOfficeAdvancedMode();
                if (this.IsVisible)
                {
                    Utility.Log(className + " EnableOfficeMode | IsVisible=" + IsVisible + ", call EnableAdvancedFanSpeed");
                    EnableAdvancedFanSpeed();
                }
                else
                {
                    Utility.Log(className + " | EnableOfficeMode | IsVisible=" + IsVisible + ", call DisableAdvancedFanSpeed");
                    DisableAdvancedFanSpeed();
                }
            }
        }

        /// <summary>
        /// Both pass g_FanOfficeAdvancedMode and PowerMode along and differ only in reporting
        /// Gaming or Office as the mode to SetBtnStatus.
        /// </summary>
        void DisableOfficeAdvancedMode()
        {
            MainWindow.instance.cFanPowerSettingPage.SetBtnStatus((int)MainWindow.fanMode_t.Gaming, g_FanOfficeAdvancedMode, PowerMode);
        }

        void EnableOfficeAdvancedMode()
        {
            MainWindow.instance.cFanPowerSettingPage.SetBtnStatus((int)MainWindow.fanMode_t.Office, g_FanOfficeAdvancedMode, PowerMode);
        }

        /// <summary>
        /// Public mode switch, also used by the cycling test button. Gaming ignores type; Office
        /// stores type as the office sub-mode and Turbo as the turbo sub-mode, both saved
        /// regardless of autosave while FanMode follows autosave. It re-applies even when the mode
        /// is already active, and an unknown mode does nothing.
        /// </summary>
        public void SwithcToMode(uint mode, uint type)
        {
            if (mode == (int)MainWindow.fanMode_t.Gaming)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Gaming;
                SetFanModeLayout(g_FanMode, 0);
                SetFanMode(g_FanMode, 0);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);
            }
            else if (mode == (int)MainWindow.fanMode_t.Office)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Office;
                g_FanOfficeMode = type;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);
                SetFanOfficeModeRegistry(g_FanOfficeMode);
            }
            else if (mode == (int)MainWindow.fanMode_t.Turbo)
            {
                g_FanMode = (int)MainWindow.fanMode_t.Turbo;
                g_FanTurboMode = type;
                SetFanModeLayout(g_FanMode, g_FanTurboMode);
                SetFanMode(g_FanMode, g_FanTurboMode);
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);
                SetFanTurboModeRegistry(g_FanTurboMode);
            }
        }

        /// <summary>
        /// The five slot setters write PWM2Byte(level) to EC 0x743 to 0x747, one address per slot;
        /// the table bytes were masked to 0xFF, so the byte cast loses nothing.
        /// </summary>
        public void SetFan_L1_PWM(uint level)
        {
            App.IOdrvEC.WRITE((ushort)0x743, (byte)PWM2Byte(level));//0x07, 0x43
        }

        public void SetFan_L2_PWM(uint level)
        {
            App.IOdrvEC.WRITE((ushort)0x744, (byte)PWM2Byte(level));//0x07, 0x44
        }

        public void SetFan_L3_PWM(uint level)
        {
            App.IOdrvEC.WRITE((ushort)0x745, (byte)PWM2Byte(level));//0x07, 0x45
        }

        public void SetFan_L4_PWM(uint level)
        {
            App.IOdrvEC.WRITE((ushort)0x746, (byte)PWM2Byte(level));//0x07, 0x46
        }

        public void SetFan_L5_PWM(uint level)
        {
            App.IOdrvEC.WRITE((ushort)0x747, (byte)PWM2Byte(level));//0x07, 0x47
        }

        /// <summary>
        /// Maps a level to a PWM byte: 0 gives 0x00, 1 to 5 give DefaultPWM[level-1], and any other
        /// level also gives 0. Example: level 3 sends the byte read from EC 0x788.
        /// </summary>
        ulong PWM2Byte(uint level)
        {
            ulong pwmByte = 0;
            switch (level)
            {
                case 0:
                    pwmByte = 0x00;
                    break;
                case 1:
                    pwmByte = (ulong)DefaultPWM[0];
                    break;
                case 2:
                    pwmByte = (ulong)DefaultPWM[1];
                    break;
                case 3:
                    pwmByte = (ulong)DefaultPWM[2];
                    break;
                case 4:
                    pwmByte = (ulong)DefaultPWM[3];
                    break;
                case 5:
                    pwmByte = (ulong)DefaultPWM[4];
                    break;
                default:
                    break;
            }
            return pwmByte;
        }

        /// <summary>
        /// Copies the five stored levels onto the gauges; called only from Init.
        /// </summary>
        void SetAdvancedFanSpeedLayout()
        {
            Utility.Log(className + " SetAdvancedFanSpeedLayout");
            FanSpeedGauge1.Value = g_FanLeveTem1;
            FanSpeedGauge2.Value = g_FanLeveTem2;
            FanSpeedGauge3.Value = g_FanLeveTem3;
            FanSpeedGauge4.Value = g_FanLeveTem4;
            FanSpeedGauge5.Value = g_FanLeveTem5;
        }

        /// <summary>
        /// Disables all five gauges and calls Stop on each; EnableAdvancedFanSpeed is the
        /// counterpart that enables them and calls Begin.
        /// </summary>
        private void DisableAdvancedFanSpeed()
        {
            Utility.Log(className + " DisableAdvancedFanSpeed");
            FanSpeedGauge1.IsEnabled = false;
            FanSpeedGauge2.IsEnabled = false;
            FanSpeedGauge3.IsEnabled = false;
            FanSpeedGauge4.IsEnabled = false;
            FanSpeedGauge5.IsEnabled = false;
            FanSpeedGauge1.Stop();
            FanSpeedGauge2.Stop();
            FanSpeedGauge3.Stop();
            FanSpeedGauge4.Stop();
            FanSpeedGauge5.Stop();
        }

        private void EnableAdvancedFanSpeed()
        {
            Utility.Log(className + " EnableAdvancedFanSpeed");
            FanSpeedGauge1.IsEnabled = true;
            FanSpeedGauge2.IsEnabled = true;
            FanSpeedGauge3.IsEnabled = true;
            FanSpeedGauge4.IsEnabled = true;
            FanSpeedGauge5.IsEnabled = true;
            FanSpeedGauge1.Begin();
            FanSpeedGauge2.Begin();
            FanSpeedGauge3.Begin();
            FanSpeedGauge4.Begin();
            FanSpeedGauge5.Begin();
        }

        /// <summary>
        /// Mouse down and up on any gauge set and clear the same shared IsUserInput flag.
        /// </summary>
        private void FanSpeedGauge1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = true;
        }

        private void FanSpeedGauge1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = false;
        }

        /// <summary>
        /// Slot 1 may range from 0 up to slot 2. An out-of-range value is written back onto the
        /// gauge and the handler returns without storing; an in-range value during a drag is cut to
        /// a whole level, stored, sent to EC 0x743 and saved. Example: with slot 2 at 3, a drag to
        /// 2.8 stores level 2.
        /// </summary>
        private void FanSpeedGauge1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FanSpeedGauge gauge = sender as FanSpeedGauge;
            double value = gauge.Value;
            uint min = g_FanLeveTemMin;
            uint max = g_FanLeveTem2; // Level2 > Level1, Capped at Level2 value
            if (value < min)
            {
                gauge.Value = min;
                return;
            }
            else if (value > max)
            {
                gauge.Value = max;
                return;
            }
            else
            {
                if (IsUserInput)
                {
                    g_FanLeveTem1 = (uint)value;
                    SetFan_L1_PWM(g_FanLeveTem1);

                    SetAdvancedTempLevelRegistry("LevelTemp1", g_FanLeveTem1);
                }
            }
        }

        private void FanSpeedGauge2_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = true;
        }

        private void FanSpeedGauge2_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = false;
        }

        /// <summary>
        /// Slot 2 lies between slots 1 and 3, equal values allowed; e.g. with slots 1 and 3 at 2
        /// and 4, a drag to 4.5 puts the gauge back to 4 and stores nothing for that change.
        /// </summary>
        private void FanSpeedGauge2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FanSpeedGauge gauge = sender as FanSpeedGauge;
            double value = gauge.Value;
            uint min = g_FanLeveTem1; // Level1 < Level2, Capped at Level1 value
            uint max = g_FanLeveTem3; // Level3 > Level2, Capped at Level3 value
            if (value < min)
            {
                gauge.Value = min;
                return;
            }
            else if (value > max)
            {
                gauge.Value = max;
                return;
            }
            else
            {
                if (IsUserInput)
                {
                    g_FanLeveTem2 = (uint)value;
                    SetFan_L2_PWM(g_FanLeveTem2);

                    SetAdvancedTempLevelRegistry("LevelTemp2", g_FanLeveTem2);
                }
            }
        }

        private void FanSpeedGauge3_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = true;
        }

        private void FanSpeedGauge3_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = false;
        }

        /// <summary>
        /// Same rule for slot 3, bounded by slots 2 and 4 and written to EC 0x745.
        /// </summary>
        private void FanSpeedGauge3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FanSpeedGauge gauge = sender as FanSpeedGauge;
            double value = gauge.Value;
            uint min = g_FanLeveTem2; // Level2 < Level3, Capped at Level2 value
            uint max = g_FanLeveTem4; // Level4 > Level3, Capped at Level4 value
            if (value < min)
            {
                gauge.Value = min;
                return;
            }
            else if (value > max)
            {
                gauge.Value = max;
                return;
            }
            else
            {
                if (IsUserInput)
                {
                    g_FanLeveTem3 = (uint)value;
                    SetFan_L3_PWM(g_FanLeveTem3);

                    SetAdvancedTempLevelRegistry("LevelTemp3", g_FanLeveTem3);
                }
            }
        }

        private void FanSpeedGauge4_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = true;
        }

        private void FanSpeedGauge4_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = false;
        }

        /// <summary>
        /// Same rule for slot 4, bounded by slots 3 and 5 and written to EC 0x746.
        /// </summary>
        private void FanSpeedGauge4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FanSpeedGauge gauge = sender as FanSpeedGauge;
            double value = gauge.Value;
            uint min = g_FanLeveTem3; // Level3 < Level4, Capped at Level3 value
            uint max = g_FanLeveTem5; // Level5 > Level4, Capped at Level5 value
            if (value < min)
            {
                gauge.Value = min;
                return;
            }
            else if (value > max)
            {
                gauge.Value = max;
                return;
            }
            else
            {
                if (IsUserInput)
                {
                    g_FanLeveTem4 = (uint)value;
                    SetFan_L4_PWM(g_FanLeveTem4);

                    SetAdvancedTempLevelRegistry("LevelTemp4", g_FanLeveTem4);
                }
            }
        }

        private void FanSpeedGauge5_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = true;
        }

        private void FanSpeedGauge5_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IsUserInput = false;
        }

        /// <summary>
        /// Slot 5 runs from slot 4 up to g_FanLeveTemMax, which is 5, and goes to EC 0x747.
        /// </summary>
        private void FanSpeedGauge5_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FanSpeedGauge gauge = sender as FanSpeedGauge;
            double value = gauge.Value;
            uint min = g_FanLeveTem4; // Level4 < Level5, Capped at Level4 value
            uint max = g_FanLeveTemMax;
            if (value < min)
            {
                gauge.Value = min;
                return;
            }
            else if (value > max)
            {
                gauge.Value = max;
                return;
            }
            else
            {
                if (IsUserInput)
                {
                    g_FanLeveTem5 = (uint)value;
                    SetFan_L5_PWM(g_FanLeveTem5);

                    SetAdvancedTempLevelRegistry("LevelTemp5", g_FanLeveTem5);
                }
            }
        }


        // OfficeMode_PL1
        private void img_OfficeMode_PL1_Ball_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void img_OfficeMode_PL1_Ball_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void img_OfficeMode_PL1_Ball_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        //OfficeMode_PL2
        private void img_OfficeMode_PL2_Ball_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void img_OfficeMode_PL2_Ball_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void img_OfficeMode_PL2_Ball_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        //OfficeMode_Tau
        private void img_OfficeMode_Tau_Ball_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void img_OfficeMode_Tau_Ball_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void img_OfficeMode_Tau_Ball_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Turbo counts as supported when Utility.GetBitFromByte reports bit 1 of EC 0x49F as 1;
        /// otherwise the result is NotSupport.
        /// </summary>
        public int GetTurboModeSupport()
        {
            int Status = (int)MainWindow.turboSupport_t.NotSupport;
            Byte readata = 0;
            App.IOdrvEC.READ(0x49F, ref readata);
            if (Utility.GetBitFromByte(readata, 1) == 1)
            {
                Status = (int)MainWindow.turboSupport_t.Support;
            }
            return Status;
        }

        /// <summary>
        /// Stores the support flag and points btnFanEnhanced's content at one of two resource keys,
        /// so the button text differs on machines with Turbo.
        /// </summary>
        public void CheckTurboSupport()
        {
            TurboModeSupport = GetTurboModeSupport();
            Utility.Log(className + "TurboModeSupport=" + TurboModeSupport);
            if (TurboModeSupport == (int)MainWindow.turboSupport_t.NotSupport)
            {
                btnFanEnhanced.SetResourceReference(ContentProperty, "strFanEnhanced");
            }
            else
            {
                btnFanEnhanced.SetResourceReference(ContentProperty, "strFanEnhanced_TurboModeSupport");
            }
        }

        /// <summary>
        /// Replaces bits 2 and 3 of EC 0x78C with the sub-mode: mask 0xF3 clears them and data
        /// fills only them, so the addition acts as an OR. Example: 0x78C reading 0xF1 with
        /// Aggressive gives (0xF1 &amp; 0xF3) + 0x08 = 0xF9. An unknown type writes 00 into those
        /// bits, the same as LowSpeed.
        /// </summary>
        public void SetTurboMode(uint type)
        {
            byte readdata = 0;
            byte mask = 0xF3;
            byte data = 0;
            byte setdata = 0;

            switch (type)
            {
                case (int)MainWindow.turboMode_t.LowSpeed:
                    data = 0x00;
                    break;
                case (int)MainWindow.turboMode_t.Recommended:
                    data = 0x04;
                    break;
                case (int)MainWindow.turboMode_t.Aggressive:
                    data = 0x08;
                    break;
                case (int)MainWindow.turboMode_t.FullSpeed:
                    data = 0x0C;
                    break;
                default:
                    break;
            }

            App.IOdrvEC.READ(0x78C, ref readdata);
            setdata = (byte)((readdata & mask) + data);

            Utility.Log(className + "[SetTurboMode] Turbo mode type " + type + ", Set ECRAM 0x" + ((ushort)0x78C).ToString("X") + " = 0x" + setdata.ToString("X2"));
            App.IOdrvEC.WRITE((ushort)0x78C, setdata);
        }

        /// <summary>
        /// EC 0x782 holds several flags tested with masks in this class: 0x02 here, 0x04 for the
        /// office fan table and 0x10 for the default mode. Example: 0x16 has all three set.
        /// </summary>
        public uint GetQkeyDefine()
        {
            byte value = 0;
            App.IOdrvEC.READ((ushort)0x782, ref value);
            if ((Byte)(Convert.ToUInt64(value) & 0x02) == 0x02){
                return 1;   // Qkey is FanBoost
            }
            return 0;   // Qkey default behavior
        }

        /// <summary>
        /// Bit 0x04 of EC 0x782 set gives Type2; clear gives Type1.
        /// </summary>
        int GetOfficeModeFanTableType()
        {
            int FanTable = 0;
            byte value = 0;
            App.IOdrvEC.READ((ushort)0x782, ref value);

            if ((Byte)(Convert.ToUInt64(value) & 0x04) == 0x04)
            {
                FanTable = (int)MainWindow.officeFanTable_t.Type2;
            }
            else
            {
                FanTable = (int)MainWindow.officeFanTable_t.Type1;
            }
            return FanTable;
        }

        /// <summary>
        /// Masking with 0x10 leaves only two outcomes, so the result is Gaming or Office and never
        /// Turbo.
        /// </summary>
        int GetDefaultMode()
        {
            int FanMode = (int)MainWindow.fanMode_t.Gaming;
            byte value = 0;
            App.IOdrvEC.READ((ushort)0x782, ref value);
            byte DefaultModeBit = (Byte)(Convert.ToUInt64(value) & 0x10);
            if (DefaultModeBit == 0x00)//0x00: Gaming mode first
            {
                FanMode = (int)MainWindow.fanMode_t.Gaming;
            }
            else if (DefaultModeBit == 0x10)//0x10: Office mode first
            {
                FanMode = (int)MainWindow.fanMode_t.Office;
            }
            return FanMode;
        }

        /// <summary>
        /// Reads the gaming PL1, PL2 and PL4 bytes from EC 0x730 to 0x732 into the ref arguments;
        /// the 0xFF mask keeps each byte as it is.
        /// </summary>
        void GetGamingPLDefaultValue(ref uint PL1, ref uint PL2, ref uint PL4)
        {
            byte valuePL1 = 0;
            App.IOdrvEC.READ((ushort)0x730, ref valuePL1);

            byte valuePL2 = 0;
            App.IOdrvEC.READ((ushort)0x731, ref valuePL2);

            byte valuePL4 = 0;
            App.IOdrvEC.READ((ushort)0x732, ref valuePL4);

            PL1 = (uint)(Convert.ToUInt64(valuePL1) & 0xFF);
            PL2 = (uint)(Convert.ToUInt64(valuePL2) & 0xFF);
            PL4 = (uint)(Convert.ToUInt64(valuePL4) & 0xFF);
        }

        /// <summary>
        /// Same for the office set at EC 0x734 to 0x736.
        /// </summary>
        void GetOfficePLDefaultValue(ref uint PL1, ref uint PL2, ref uint PL4)
        {
            byte valuePL1 = 0;
            App.IOdrvEC.READ((ushort)0x734, ref valuePL1);

            byte valuePL2 = 0;
            App.IOdrvEC.READ((ushort)0x735, ref valuePL2);

            byte valuePL4 = 0;
            App.IOdrvEC.READ((ushort)0x736, ref valuePL4);

            PL1 = (uint)(Convert.ToUInt64(valuePL1) & 0xFF);
            PL2 = (uint)(Convert.ToUInt64(valuePL2) & 0xFF);
            PL4 = (uint)(Convert.ToUInt64(valuePL4) & 0xFF);
        }

        /// <summary>
        /// Each PL write keeps only the low byte of its argument, e.g. 300 would go out as 44.
        /// </summary>
        void SetPL1Value(ulong PL1)
        {
            App.IOdrvEC.WRITE((ushort)0x783, (byte)(PL1));
        }

        void SetPL2Value(ulong PL2)
        {
            App.IOdrvEC.WRITE((ushort)0x784, (byte)(PL2));
        }

        void SetPL4Value(ulong PL4)
        {
            App.IOdrvEC.WRITE((ushort)0x785, (byte)(PL4));
        }

        /// <summary>
        /// A 0 at EC 0x738 is replaced by 56, the same value the Tau fields start with.
        /// </summary>
        uint GetTauDefaultValue()
        {
            uint Tau = 0;
            byte valueTau = 0;
            App.IOdrvEC.READ((ushort)0x738, ref valueTau);
            Tau = (uint)(Convert.ToUInt64(valueTau) & 0xFF);
            if (Tau == 0)
                Tau = 56;
            return Tau;
        }

        /// <summary>
        /// Returns a new five-element array from EC 0x786 to 0x78A, entry n-1 being the PWM byte
        /// for level n.
        /// </summary>
        int[] GetFanTablePWMDefault()
        {
            byte value1 = 0;
            byte value2 = 0;
            byte value3 = 0;
            byte value4 = 0;
            byte value5 = 0;
            int[] FanPWM = new int[5];

            App.IOdrvEC.READ((ushort)0x786, ref value1);
            App.IOdrvEC.READ((ushort)0x787, ref value2);
            App.IOdrvEC.READ((ushort)0x788, ref value3);
            App.IOdrvEC.READ((ushort)0x789, ref value4);
            App.IOdrvEC.READ((ushort)0x78A, ref value5);
            FanPWM[0] = (int)(Convert.ToUInt64(value1) & 0xFF);
            FanPWM[1] = (int)(Convert.ToUInt64(value2) & 0xFF);
            FanPWM[2] = (int)(Convert.ToUInt64(value3) & 0xFF);
            FanPWM[3] = (int)(Convert.ToUInt64(value4) & 0xFF);
            FanPWM[4] = (int)(Convert.ToUInt64(value5) & 0xFF);
            return FanPWM;
        }

        /// <summary>
        /// Converts a slider offset to a whole value: the distance from miniLeft is scaled by
        /// (maxWatt - 5) / 140, cut toward zero, and 5 is added. Example: maxWatt 75, miniLeft 20
        /// and moveLeft 120 give 100 * 0.5 = 50, plus 5 = 55.
        /// </summary>
        uint LocationToWatt(uint maxWatt, double moveLeft, double miniLeft)
        {
            double ratioWatt, MaxMini;
            double _TAU_MAX = 140;
            int Mini = 5;

            MaxMini = maxWatt - Mini;
            ratioWatt = MaxMini / _TAU_MAX; //Calculate Ratio for TAU
            return (uint)(((int)((moveLeft - miniLeft) * ratioWatt)) + Mini); //Calculate for TAU
        }

        /// <summary>
        /// Reverse of LocationToWatt without the cut: Watt 55 with maxWatt 75 and miniLeft 20 gives
        /// 50 / 0.5 + 20 = 120. Watt - 5 is unsigned arithmetic, so a Watt below 5 wraps to a value
        /// near 4.29e9 before the division.
        /// </summary>
        double WattToLocation(uint maxWatt, uint Watt, double miniLeft)
        {
            double ratioWatt, MaxMini;
            double _TAU_MAX = 140;
            int Mini = 5;
            MaxMini = maxWatt - Mini;
            ratioWatt = MaxMini / _TAU_MAX; //Calculate Ratio for TAU
            return (((Watt - (uint)Mini) / ratioWatt) + miniLeft);
        }

        /// <summary>
        /// Tau is not written to the EC; its decimal value is appended to a command string passed
        /// to XTUService.XtuCLI_Command.
        /// </summary>
        void SetTauValue(uint value)
        {
            XTUService.XtuCLI_Command("-t -id 66 -v " + value.ToString());
        }

        int GetTauValue()
        {
            return 0;
        }

        /// <summary>
        /// Cycles the fan mode through SwithcToMode: Gaming, Office and back without Turbo, or
        /// Gaming, Office, Turbo and back with it. The button is hidden in the constructor.
        /// </summary>
        private void btn_test_0xB0_Click(object sender, RoutedEventArgs e)
        {
            string tmpName = className + "[btn_test_0xB0_Click] ";
            uint FanMode = 0;
            uint OfficeMode = 0;

            if (TurboModeSupport == (int)MainWindow.turboSupport_t.NotSupport)
            {//  Without Turbo      Gaming ->   Office      ->   Gaming
                switch (g_FanMode)
                {
                    case (int)MainWindow.fanMode_t.Gaming:
                        FanMode = (int)MainWindow.fanMode_t.Office;
                        OfficeMode = g_FanOfficeMode;   // Gaming -> Office, backup g_FanOfficeMode
                        break;
                    case (int)MainWindow.fanMode_t.Office:
                        FanMode = (int)MainWindow.fanMode_t.Gaming; // Office -> Gaming
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (g_FanMode)
                {// With Turbo   Gaming ->   Office      ->   Turbo   ->   Gaming
                    case (int)MainWindow.fanMode_t.Gaming:
                        FanMode = (int)MainWindow.fanMode_t.Office;
                        OfficeMode = g_FanOfficeMode;   // Gaming -> Office, backup g_FanOfficeMode
                        break;
                    case (int)MainWindow.fanMode_t.Office:
                        FanMode = (int)MainWindow.fanMode_t.Turbo;  // Office -> Turbo
                        break;
                    case (int)MainWindow.fanMode_t.Turbo:
                        FanMode = (int)MainWindow.fanMode_t.Gaming; // Turbo -> Gaming
                        break;
                    default:
                        break;
                }
            }


            // On the Gaming-to-Office step OfficeMode carries the current office sub-mode; on
            // every other step it stays 0, which SwithcToMode ignores for Gaming and stores as the
            // turbo sub-mode for Turbo.
            Utility.Log(tmpName + "Turbo mode support = " + TurboModeSupport + ", Fan mode " + FanModeString(g_FanMode) + " => " + FanModeString(FanMode));
            SwithcToMode(FanMode, OfficeMode);  // toggle for more than 2 fan modes
        }

        /// <summary>
        /// Maps levels 0 to 19 onto a stepped table: 1 to 8 map to themselves, then steps of 2 up
        /// to 16, steps of 4 up to 32 and steps of 8 up to 56. Levels 0 and 1 both give 1, and any
        /// other level gives 0.
        /// </summary>
        int LevelToTau(int level)
        {
            int index = 0;

            switch (level)
            {
                case 0:
                    index = 1;
                    break;
                case 1:
                    index = 1;
                    break;
                case 2:
                    index = 2;
                    break;
                case 3:
                    index = 3;
                    break;
                case 4:
                    index = 4;
                    break;
                case 5:
                    index = 5;
                    break;
                case 6:
                    index = 6;
                    break;
                case 7:
                    index = 7;
                    break;
                case 8:
                    index = 8;
                    break;
                case 9:
                    index = 10;
                    break;
                case 10:
                    index = 12;
                    break;
                case 11:
                    index = 14;
                    break;
                case 12:
                    index = 16;
                    break;
                case 13:
                    index = 20;
                    break;
                case 14:
                    index = 24;
                    break;
                case 15:
                    index = 28;
                    break;
                case 16:
                    index = 32;
                    break;
                case 17:
                    index = 40;
                    break;
                case 18:
                    index = 48;
                    break;
                case 19:
                    index = 56;
                    break;
                default:
                    break;
            }

            return index;
        }

        /// <summary>
        /// Reverse of LevelToTau over the same table; a value not in it, such as 0 or 9, gives
        /// level 0, and 1 gives level 1, so level 0 does not survive a round trip.
        /// </summary>
        int TauToLevel(int Tau)
        {
            int level = 0;
            switch (Tau)
            {
                case 1:
                    level = 1;
                    break;
                case 2:
                    level = 2;
                    break;
                case 3:
                    level = 3;
                    break;
                case 4:
                    level = 4;
                    break;
                case 5:
                    level = 5;
                    break;
                case 6:
                    level = 6;
                    break;
                case 7:
                    level = 7;
                    break;
                case 8:
                    level = 8;
                    break;
                case 10:
                    level = 9;
                    break;
                case 12:
                    level = 10;
                    break;
                case 14:
                    level = 11;
                    break;
                case 16:
                    level = 12;
                    break;
                case 20:
                    level = 13;
                    break;
                case 24:
                    level = 14;
                    break;
                case 28:
                    level = 15;
                    break;
                case 32:
                    level = 16;
                    break;
                case 40:
                    level = 17;
                    break;
                case 48:
                    level = 18;
                    break;
                case 56:
                    level = 19;
                    break;

            }
            return level;
        }

        //ADV ECO
        public void imgAdvEco_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // ECO and Standard act only on AC, in Office, and when the choice changes, and the
            // choice is always saved. It alters the PL values only in Office PerfEnhanced, because
            // SetFanMode ignores it in Office Basic.
            if (PowerMode == (int)MainWindow.powerMode_t.AC && g_FanMode == (int)MainWindow.fanMode_t.Office && g_FanOfficeAdvancedMode != (int)MainWindow.officeMode_t.Basic)
            {
                g_FanOfficeAdvancedMode = (int)MainWindow.officeMode_t.Basic;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanOfficeAdvancedModeRegistry(g_FanOfficeAdvancedMode);
            }
        }
        //ADV Standard
        public void imgAdvStd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (PowerMode == (int)MainWindow.powerMode_t.AC && g_FanMode == (int)MainWindow.fanMode_t.Office && g_FanOfficeAdvancedMode != (int)MainWindow.officeMode_t.PerfEnhanced)
            {
                g_FanOfficeAdvancedMode = (int)MainWindow.officeMode_t.PerfEnhanced;
                SetFanModeLayout(g_FanMode, g_FanOfficeMode);
                SetFanMode(g_FanMode, g_FanOfficeMode);
                SetFanOfficeAdvancedModeRegistry(g_FanOfficeAdvancedMode);
            }
        }

        /// <summary>
        /// Runs before Init: with one grid shown all three images start in their normal look; with
        /// all shown the cursors are set for the loaded mode.
        /// </summary>
        void CustomizeInit()
        {
            if (ShowAllFanModes == (int)MainWindow.showAllFanModes_t.Disable)
            {
                imgGamingMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanGamngMode_n, UriKind.Relative));
                imgOfficeMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanOfficeMode_n, UriKind.Relative));
                imgTurboMode.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgFanTurboMode_n, UriKind.Relative));
            }
            else
            {
                SetFanModeBtnCursor();
            }
        }

        /// <summary>
        /// Records the active mode as a CONTROL_MODE value under Monitor\FanMode for the tray
        /// monitor; a failed write is swallowed so it cannot interrupt a mode switch.
        /// </summary>
        public void SetRegistry_TrayMonitor(int SwitchMode)
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Monitor\FanMode", "mode", SwitchMode, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch { }
        }

        /// <summary>
        /// Returns a value limited by its neighbours: "mid" gives B when A &lt;= B &lt;= C and A
        /// otherwise, "left" the smaller of A and B, "right" the larger of B and C, and an unknown
        /// key gives 0. Example: mid with 2, 5, 4 gives 2.
        /// </summary>
        uint Optimize_CustomizeModeTempBar(string key, int A, int B, int C)
        {
            int C_limitValue = 0;
            switch (key)
            {
                case "mid":     //Start > End
                    C_limitValue = B;
                    if (B >= A && B <= C)
                    {
                        C_limitValue = B;
                    }
                    else
                    {
                        C_limitValue = A;
                    }
                    break;
                case "left":
                    C_limitValue = A;
                    if (A <= B)     //Start <= End
                    {
                        C_limitValue = A;
                    }
                    else
                    {
                        C_limitValue = B;
                    }
                    break;
                case "right":
                    C_limitValue = C;
                    if (C >= B)     //Start < End
                    {
                        C_limitValue = C;
                    }
                    else
                    {
                        C_limitValue = B;
                    }
                    break;
                default:
                    break;
            }

            return (uint)C_limitValue;
        }

        /// <summary>
        /// Default button path: resets the stored settings and re-applies them to EC and UI through
        /// Init; the PL defaults and DefaultPWM are not re-read.
        /// </summary>
        public void Default()
        {
            LoadFanDefault();
            Init();
        }

        /// <summary>
        /// Toggles autosave. Turning it on saves the current mode at once. Turning it off first
        /// writes the mode opposite to the EC default while autosave still reads Enable, so that
        /// write happens, e.g. an Office default stores Gaming; then it flips the flag. The flag
        /// itself is saved in both cases.
        /// </summary>
        public void Save()
        {
            if (FanModeAutoSave == (int)MainWindow.modeAutoSave_t.Disable)
            {
                FanModeAutoSave = (int)MainWindow.modeAutoSave_t.Enable;
                // These colours are fixed strings, while Init takes its save-button colours from
                // GmCustomize.
                text_FanSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFB83B"));// Enable: Stress
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.text_PowerSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFB83B"));// Enable: Stress
                MainWindow.instance.cFanPowerSettingPage.img_PowerSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
                SetFanModeRegistry(g_FanMode, FanModeAutoSave);
            }
            else
            {
                int DefaultMode = GetDefaultMode();
                if (DefaultMode == (int)MainWindow.fanMode_t.Gaming)
                {
                    SetFanModeRegistry((int)MainWindow.fanMode_t.Office, FanModeAutoSave);
                }
                else if (DefaultMode == (int)MainWindow.fanMode_t.Office)
                {
                    SetFanModeRegistry((int)MainWindow.fanMode_t.Gaming, FanModeAutoSave);
                }
                FanModeAutoSave = (int)MainWindow.modeAutoSave_t.Disable;
                text_FanSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF50BCA7"));// Disable: Comfort
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.text_PowerSetting_Save.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF50BCA7"));// Disable: Comfort
                MainWindow.instance.cFanPowerSettingPage.img_PowerSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
            }
            SetFanAutoSaveRegistry(FanModeAutoSave);
        }

        private void Btn_FanSetting_Default_Click(object sender, RoutedEventArgs e)
        {
            Default();
        }

        private void Btn_FanSetting_Save_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Hover uses brushes looked up by resource key; MouseLeave picks the focus or normal look
        /// from FanModeAutoSave.
        /// </summary>
        private void Btn_FanSetting_Save_MouseEnter(object sender, MouseEventArgs e)
        {
            text_FanSetting_Save.Foreground = (SolidColorBrush)TryFindResource("BtnTextColor_h");
            img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_h, UriKind.Relative));
        }

        private void Btn_FanSetting_Save_MouseLeave(object sender, MouseEventArgs e)
        {
            if (FanModeAutoSave == (int)MainWindow.modeAutoSave_t.Enable)
            {
                text_FanSetting_Save.Foreground = (SolidColorBrush)TryFindResource("BtnTextColor_f");
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
            }
            else
            {
                text_FanSetting_Save.Foreground = (SolidColorBrush)TryFindResource("BtnTextColor_n");
                img_FanSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
            }
        }

        /// <summary>
        /// Text for log lines only; a value outside the three modes gives an empty string.
        /// </summary>
        public string FanModeString(uint FanMode)
        {
            string stringMode = "";
            switch (FanMode)
            {
                case (int)MainWindow.fanMode_t.Gaming:
                    stringMode = "Gaming mode";
                    break;
                case (int)MainWindow.fanMode_t.Office:
                    stringMode = "Office mode";
                    break;
                case (int)MainWindow.fanMode_t.Turbo:
                    stringMode = "Turbo mode";
                    break;
                default:
                    break;
            }
            return stringMode;
        }

        /// <summary>
        /// Only Office PerfEnhanced runs the gauges, so only then does a visibility change start or
        /// stop them.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (g_FanMode == (int)MainWindow.fanMode_t.Office && g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
            {
                if ((bool)e.NewValue == false)  // Not Visible
                {
                    Utility.Log(className + "UserControl_IsVisibleChanged | false, call DisableAdvancedFanSpeed()");
                    DisableAdvancedFanSpeed();
                }
                else  //Visible
                {
                    Utility.Log(className + "UserControl_IsVisibleChanged | true, call EnableAdvancedFanSpeed()");
                    EnableAdvancedFanSpeed();
                }
            }
        }

        /// <summary>
        /// Minimising stops the gauges and any other window state starts them, under the same
        /// Office PerfEnhanced condition.
        /// </summary>
        public void WindowStateChanged(WindowState state)
        {
            if (state == WindowState.Minimized)
            {
                if (g_FanMode == (int)MainWindow.fanMode_t.Office && g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
                {
                    Utility.Log(className + "WindowStateChanged | state=" + state + ", call DisableAdvancedFanSpeed()");
                    DisableAdvancedFanSpeed();
                }
            }
            else
            {
                if (g_FanMode == (int)MainWindow.fanMode_t.Office && g_FanOfficeMode == (int)MainWindow.officeMode_t.PerfEnhanced)
                {
                    Utility.Log(className + "WindowStateChanged | state=" + state + ", call EnableAdvancedFanSpeed()");
                    EnableAdvancedFanSpeed();
                }
            }
        }

    }
}
