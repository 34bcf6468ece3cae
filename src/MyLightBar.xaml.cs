/*
 * Backs the light-bar settings page. It keeps AC and DC red, green and blue levels (0 to 9 each)
 * and the welcome and breathing switches in fields, mirrors them in the registry and pushes them
 * to embedded-controller registers 0x748 to 0x74B. Slider and checkbox handlers change the fields
 * and write the EC at once when the edited page matches the current power source; Save copies the
 * fields to the registry and the firmware service. The constructor, Resume and Default reload the
 * registry and re-apply the bits and the current source's levels. MainWindow.instance must already
 * exist, since its power status, switch and theme are read throughout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using System.Diagnostics;


namespace GamingCenter
{
    /// <summary>
    /// MyLightBar.xaml 的互動邏輯
    /// </summary>
    public partial class MyLightBar : UserControl
    {
        /// <summary>
        /// Set by the constructor so other code can reach the live page; the most recently
        /// constructed page replaces any earlier one.
        /// </summary>
        public static MyLightBar instance = null;
		/// <summary>
		/// Order matters here. The helpers below depend on values that earlier calls load, and the
		/// last call redraws the sliders once the stored levels are in the fields.
		/// </summary>
		public MyLightBar()
        {
            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");

            InitializeComponent();
            instance = this;
            // Must run before SetLanguageDictionary, which restores the font sizes from the values
            // captured here; run later, it would capture whatever size the language had already
            // set.
            PreserveComponentGeometry();
            // Redraws the sliders too, but LoadRegistry has not run yet, so they show the field
            // defaults (9 on AC, 0 on DC) until PowerModeChanged redraws them at the end.
            SetLanguageDictionary();

            // Stores the service mode in the registry before LoadRegistry reads OemsvcMode back.
            UpdateOemsvcMode();
            LoadRegistry();

            // Must precede every RGBLightBarTable.GetTable call, which SetOEMService makes in
            // normal mode and PowerModeChanged makes for every level.
            RGBLightBarTable.Init(MyLightBarDefault.GetProjectIdFromEC());

            // Sets bit 0 of 0x748 before the on/off, welcome and breathing bits are adjusted.
            SetApExist(1);
            SetMyLightBarOnOff(MainWindow.instance.g_LightBarOnOff);
            // Runs after LoadRegistry so normal mode sends the stored AC levels.
            SetOEMService(MainWindow.instance.g_LightBarOnOff, g_WelcomeMode);
            // Writes the EC bit and syncs the checkbox; the checkbox change re-runs the handler
            // with the same value.
            UpdateWelcomeMode(g_WelcomeMode);
            UpdateBreathingLightEffect(g_BreathingLightEffect);
            // Writes the level set that matches the current power source and redraws the sliders
            // with the stored levels.
            PowerModeChanged(MainWindow.instance.g_ACLineStatus);
        }

        private MySettingDLL.MySetting Mysetting = new MySettingDLL.MySetting();

		/// <summary>
		/// AC (mains) levels, 0 to 9, default 9 until LoadRegistry fills them; they also supply the
		/// fixed colour that SetOEMService sends in normal mode.
		/// </summary>
		public uint g_red_level = 9;
		public uint g_green_level = 9;
		public uint g_blue_level = 9;
		/// <summary>
		/// DC (battery) levels, same 0 to 9 range, default 0.
		/// </summary>
		public uint g_red_level_dc = 0;
		public uint g_green_level_dc = 0;
		public uint g_blue_level_dc = 0;
        /// <summary>
        /// 1 means welcome mode on, 0 off; the checkbox changes it at once, but only Save stores
        /// it.
        /// </summary>
        public uint g_WelcomeMode = 1;
        /// <summary>
        /// 1 means breathing on, 0 off; SetMyLightBarOnOff turns breathing back on only when this
        /// is 1.
        /// </summary>
        private uint g_BreathingLightEffect = 1;
        /// <summary>
        /// Service mode as returned by SetOEMService_New or _Old: 0 for bar off, 1 for welcome, 254
        /// for fixed colour; UpdateOemsvcMode leaves 255 when the dump can't be read.
        /// </summary>
        private uint g_OemsvcMode = 1;
        /// <summary>
        /// Feature flags from the Features registry key. 0 hides the matching checkbox and, for
        /// welcome mode, skips storing the mode on Save.
        /// </summary>
        private int g_SupportRGBLightBarWelcomeMode = 1;
        private int g_SupportRGBLightBarBreathEffect = 1;

		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

		/// <summary>
		/// Reloads only the six levels from the registry, then writes the set for the given source
		/// to the EC: 0 (battery) writes the DC levels, 1 (mains) the AC levels, any other value
		/// writes nothing. Because the fields are reloaded, slider edits not yet saved are dropped
		/// on every call.
		/// </summary>
		public void PowerModeChanged(int mode)
        {
            LoadRegistryForLineStatus();

            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_red_level = {0}", g_red_level));
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_green_level = {0}", g_green_level));
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_blue_level = {0}", g_blue_level));
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_red_level_dc = {0}", g_red_level_dc));
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_green_level_dc = {0}", g_green_level_dc));
            Utility.MyLightBarLog(String.Format("[PowerModeChanged] g_blue_level_dc = {0}", g_blue_level_dc));

            if (mode == 0)
            {
                Utility.MyLightBarLog(String.Format("[PowerModeChanged] OffLine"));

                SetRedLevel(g_red_level_dc, true);
                SetGreenLevel(g_green_level_dc, true);
                SetBlueLevel(g_blue_level_dc, true);
            }
            else
            if(mode == 1)
            {
                Utility.MyLightBarLog(String.Format("[PowerModeChanged] OnLine"));

                SetRedLevel(g_red_level, true);
                SetGreenLevel(g_green_level, true);
                SetBlueLevel(g_blue_level, true);
            }

            // Redrawn after the reload so the sliders show the stored levels rather than the
            // discarded edits.
            UpdatePageLayout(PageFlag);
        }
        
        /// <summary>
        /// Welcome mode and breathing go to the registry only when their feature flag is 1. The bar
        /// state goes to the firmware through SetOEMService, which also stores the mode it gets
        /// back, and all six levels are written unconditionally. Each registry helper swallows its
        /// own failure, so Save never reports one.
        /// </summary>
        public void Save(int mode)
        {
            Utility.MyLightBarLog("[Save] Start");

            if (g_SupportRGBLightBarWelcomeMode == 1)
            {
                SetWelcomeMode_Registry();
            }
            // Runs before the AC levels are stored but reads them from the fields, so normal mode
            // sends the levels the user just set.
            SetOEMService(MainWindow.instance.g_LightBarOnOff, g_WelcomeMode);
            if (g_SupportRGBLightBarBreathEffect == 1)
            {
                SetBreathingLightEffect_Registry();
            }
            SetRedLevel_dc_Registry();
            SetGreenLevel_dc_Registry();
            SetBlueLevel_dc_Registry();

            SetRedLevelRegistry();
            SetGreenLevelRegistry();
            SetBlueLevelRegistry();

            Utility.MyLightBarLog("[Save] End");
        }

        /// <summary>
        /// Drops unsaved edits by reloading every field from the registry, then re-applies the EC
        /// bits and the levels for the given power mode; nothing is written to the registry or the
        /// firmware service.
        /// </summary>
        public void Default(int mode)
        {
            Utility.MyLightBarLog("[Default] Start");

            LoadRegistry();
            SetMyLightBarOnOff(MainWindow.instance.g_LightBarOnOff);
            UpdateWelcomeMode(g_WelcomeMode);
            UpdateBreathingLightEffect(g_BreathingLightEffect);
            PowerModeChanged(mode);
            
            Utility.MyLightBarLog("[Default] End");

        }
        
        /// <summary>
        /// Re-applies the stored state after the system resumes, following the constructor's
        /// sequence without reloading the language or calling the firmware service.
        /// </summary>
        public void Resume()
        {
            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog("Resume");

            LoadRegistry();

            SetApExist(1);
            SetMyLightBarOnOff(MainWindow.instance.g_LightBarOnOff);
            UpdateWelcomeMode(g_WelcomeMode);
            UpdateBreathingLightEffect(g_BreathingLightEffect);
            PowerModeChanged(MainWindow.instance.g_ACLineStatus);
        }

        /// <summary>
        /// Only logs; nothing is saved or changed before sleep.
        /// </summary>
        public void Suspend()
        {
            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog("Suspend");
        }

        /// <summary>
        /// Refreshes the service mode from the dump, then sets the EC registers to match it. Mode 0
        /// clears the three colour registers and writes 8 to 0x748. Mode 1 writes 0x80 to 0x748 and
        /// clears the colours. Mode 254 writes the stored AC colours and then 0 to 0x748. Unlike
        /// the bit helpers, each case overwrites 0x748 whole, dropping bits set earlier. For 255,
        /// left by a failed dump, or any other value, no register is written.
        /// </summary>
        public void SetApExitFromOemMode()
        {
            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog("[SetApExitFromOemMode] Start");

            uint rLevel = 9;
            uint gLevel = 9;
            uint bLevel = 9;

            UpdateOemsvcMode();

            switch (g_OemsvcMode)
            {
                case 0:
                    App.IOdrvEC.WRITE(0x749, (byte)(0));
                    App.IOdrvEC.WRITE(0x74A, (byte)(0));
                    App.IOdrvEC.WRITE(0x74B, (byte)(0));
                    // 8 is the 0x08 bit that SetBreathingLightEffect sets to turn breathing off;
                    // it is written after the colours are zeroed.
                    App.IOdrvEC.WRITE(0x748, (byte)(8));

                    Utility.MyLightBarLog("[SetApExitFromOemMode] Set RGB Light Bar off");
                    break;
                case 1:
                    // 0x80 is the bit that SetWelcomeMode sets for welcome on; here it is written
                    // before the colours are cleared.
                    App.IOdrvEC.WRITE(0x748, (byte)(0x80));
                    App.IOdrvEC.WRITE(0x749, (byte)(0));
                    App.IOdrvEC.WRITE(0x74A, (byte)(0));
                    App.IOdrvEC.WRITE(0x74B, (byte)(0));

                    Utility.MyLightBarLog("[SetApExitFromOemMode] Welcome mode");
                    break;
                case 254:
                    try
                    {
                        // Reads the AC levels from the registry, not the fields, so a level
                        // changed but not saved is ignored. All three reads come before the first
                        // write, so a failed read or cast leaves every register untouched.
                        rLevel = (uint)(int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", 9u);
                        gLevel = (uint)(int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", 9u);
                        bLevel = (uint)(int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", 9u);

                        UInt64 table = 0;
                        // The byte cast writes only the low 8 bits of each table value.
                        table = RGBLightBarTable.GetTable("Red", rLevel);
                        App.IOdrvEC.WRITE(0x749, (byte)(table));
                        table = RGBLightBarTable.GetTable("Green", gLevel);
                        App.IOdrvEC.WRITE(0x74A, (byte)(table));
                        table = RGBLightBarTable.GetTable("Blue", bLevel);
                        App.IOdrvEC.WRITE(0x74B, (byte)(table));
                        // Written last, once the colours are in place.
                        App.IOdrvEC.WRITE(0x748, (byte)(0));

                        Utility.MyLightBarLog("[SetApExitFromOemMode] Set RGB Light Bar on");
                    }
                    catch
                    {
                        Utility.MyLightBarLog("[SetApExitFromOemMode] case 0xFE Exception.");
                    }
                    break;
            }

            Utility.MyLightBarLog("[SetApExitFromOemMode] End");
        }

        /// <summary>
        /// Sends the bar state to the firmware and records the mode it reports in g_OemsvcMode and
        /// the registry; normal mode always uses the AC levels.
        /// </summary>
        public void SetOEMService(Int32 _LightBarOnOff, uint _WelcomeMode)
        {
            Utility.MyLightBarLog("[SetOEMService] Start by AcpiODM");

            g_OemsvcMode = SetOEMService_New(_LightBarOnOff, _WelcomeMode);
            SetOemsvcMode_Registry();
        }

        /// <summary>
        /// Builds one WMIEC argument. On with welcome passes 32 and 1 and returns 1. On without
        /// welcome passes 33 and the AC table bytes and returns 254. Off passes 32 and 0 and
        /// returns 0. Only a ManagementException from the WMI write triggers the command-line
        /// fallback, whose mode replaces this one; other exceptions reach the caller.
        /// </summary>
        private uint SetOEMService_New(Int32 _LightBarOnOff, uint _WelcomeMode)
        {
            uint mode = 1;
            byte red = 0;
            byte green = 0;
            byte blue = 0;

            UInt64 arg = 0;
            if (_LightBarOnOff == 1)
            {
                if (_WelcomeMode == 1)  // welcome mode
                {
                    arg = WMIEC.Combine(32,1,0,0,0,0,0,0);
                    mode = 1;
                }
                else  // normal mode
                {
                    // Byte casts keep the low 8 bits of each table value.
                    red = (byte)RGBLightBarTable.GetTable("Red", g_red_level);
                    green = (byte)RGBLightBarTable.GetTable("Green", g_green_level);
                    blue = (byte)RGBLightBarTable.GetTable("Blue", g_blue_level);
                    arg = WMIEC.Combine(33, red, green, blue, 0,0,0,0);
                    mode = 254;
                }
            }
            else
            {
                arg = WMIEC.Combine(32, 0, 0, 0, 0,0,0,0);
                mode = 0;
            }
            try
            {
                WMIEC.WMIWriteBiosRAM(arg);

            }
            catch (System.Management.ManagementException ex)
            {
                Utility.MyLightBarLog("[SetOEMService_New] WMIWriteBiosRAM : Failed" + ex.Message);
                // Gets the same inputs, so both paths choose the same mode for the same settings.
                mode = SetOEMService_Old(_LightBarOnOff, _WelcomeMode);
            }

            return mode;
        }

        /// <summary>
        /// Sends the same choice as text commands through OemServiceWinApp.exe: "RGBLB /setmode 1",
        /// "RGBLB /setrgb r g b" or "RGBLB /setmode 0". Write reports nothing back, so the returned
        /// mode depends only on the inputs, not on whether the command took effect.
        /// </summary>
        private uint SetOEMService_Old(Int32 _LightBarOnOff, uint _WelcomeMode)
        {
            string rgbCMD = "";
            string redRGB = "";
            string greenRGB = "";
            string blueRGB = "";
            UInt64 result = 0;
            uint mode = 1;
            if (_LightBarOnOff == 1)
            {
                if (_WelcomeMode == 1)  // welcome mode
                {
                    rgbCMD = "RGBLB /setmode 1";
                    Write(rgbCMD);
                    mode = 1;
                }
                else  // normal mode
                {
                    // Table values are printed in decimal by ToString; for example, values 12, 0
                    // and 255 give "RGBLB /setrgb 12 0 255".
                    result = RGBLightBarTable.GetTable("Red", g_red_level);
                    redRGB = result.ToString();


                    result = RGBLightBarTable.GetTable("Green", g_green_level);
                    greenRGB = result.ToString();
                    result = RGBLightBarTable.GetTable("Blue", g_blue_level);
                    blueRGB = result.ToString();

                    rgbCMD = "RGBLB /setrgb " + redRGB + " " + greenRGB + " " + blueRGB;
                    Write(rgbCMD);
                    mode = 254;
                }
            }
            else
            {
                rgbCMD = "RGBLB /setmode 0";
                Write(rgbCMD);
                mode = 0;
            }

            return mode;
        }

        /// <summary>
        /// Starts OemServiceWinApp.exe hidden with cmd as its arguments and this assembly's folder
        /// as the working directory, then waits up to 5 seconds. Start or wait failures are logged
        /// and swallowed. The exit code and output are not read, and the success log line is
        /// written even when the wait times out.
        /// </summary>
        private void Write(String cmd)
        {
            try
            {
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "OemServiceWinApp.exe";
                startInfo.Arguments = cmd;


                string dirInfo = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;
                startInfo.WorkingDirectory = @dirInfo;
                process.StartInfo = startInfo;

                process.Start();                            // start process
                process.WaitForExit(5000);                  // wait responding
                process.Dispose();

                Utility.MyLightBarLog("[Write] OemServiceWinApp.exe " + cmd);
            }
            catch (Exception ex)
            {
                Utility.MyLightBarLog(String.Format("[Write] Write OemService Data Failed {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Applies one level change: key picks the colour, PageFlag picks the AC (0) or DC (1) set.
        /// The field and slider always take the new level. The EC is written only when the shown
        /// page matches the power source, battery (g_ACLineStatus 0) with the DC page or mains with
        /// the AC page. Editing the other set changes only what Save will store. With
        /// isCheckACLineStatus false nothing happens; an unknown key or PageFlag is ignored.
        /// </summary>
        private void UserSet(Boolean  isCheckACLineStatus, String key,uint level)
        {
			if (isCheckACLineStatus)
			{
				if (MainWindow.instance.g_ACLineStatus == 0) // offline
				{
					// AC
					if (PageFlag == 0)
					{
						// For example, on battery, dragging red to 4 on the AC page moves the
						// thumb and sets g_red_level to 4 but leaves register 0x749 unchanged.
						switch (key)
						{
							case "RED":
								SetRedLayout(level);
								SetRedLevel(level, false);
								g_red_level = level;
								break;
							case "GREEN":
								SetGreenLayout(level);
								SetGreenLevel(level, false);
								g_green_level = level;
								break;
							case "BLUE":
								SetBlueLayout(level);
								SetBlueLevel(level, false);
								g_blue_level = level;
								break;
						}
					}
					else
					// DC
					if (PageFlag == 1)
					{
						switch (key)
						{
							case "RED":
								SetRedLayout(level);
								SetRedLevel(level, true);
								g_red_level_dc = level;
								break;
							case "GREEN":
								SetGreenLayout(level);
								SetGreenLevel(level, true);
								g_green_level_dc = level;
								break;
							case "BLUE":
								SetBlueLayout(level);
								SetBlueLevel(level, true);
								g_blue_level_dc = level;
								break;
						}
					}
				}
				else
				// online
				{
					// AC
					if (PageFlag == 0)
					{
						// On mains the AC page drives the EC, the reverse of the battery case
						// above.
						switch (key)
						{
							case "RED":
								SetRedLayout(level);
								SetRedLevel(level, true);
								g_red_level = level;
								break;
							case "GREEN":
								SetGreenLayout(level);
								SetGreenLevel(level, true);
								g_green_level = level;
								break;
							case "BLUE":
								SetBlueLayout(level);
								SetBlueLevel(level, true);
								g_blue_level = level;
								break;
						}
					}
					else
					// DC
					if (PageFlag == 1)
					{
						switch (key)
						{
							case "RED":
								SetRedLayout(level);
								SetRedLevel(level, false);
								g_red_level_dc = level;
								break;
							case "GREEN":
								SetGreenLayout(level);
								SetGreenLevel(level, false);
								g_green_level_dc = level;
								break;
							case "BLUE":
								SetBlueLayout(level);
								SetBlueLevel(level, false);
								g_blue_level_dc = level;
								break;
						}
					}
				}
			}
        }
        #region init


        // font size is modified in code behind to minimize steps to test foreign language
        // reset it to original in XAML once it is ready
        double orgFontSize_text_AC;
        /// <summary>
        /// Captured once so that every language except Russian and Japanese can put the XAML text
        /// sizes back after those two change them.
        /// </summary>
        double orgFontSize_text_DC;
        /// <summary>
        /// Called by the constructor before the first SetLanguageDictionary.
        /// </summary>
        private void PreserveComponentGeometry()
        {
            orgFontSize_text_AC = this.text_AC.FontSize;
            orgFontSize_text_DC = this.text_DC.FontSize;
        }

        /// <summary>
        /// Picks the language dictionary from the Language registry value and merges it into this
        /// page's resources. Some languages use a variant file chosen by
        /// MainWindow.instance.CustomizeTarget (9, 12 or 11). Russian and Japanese get fixed text
        /// sizes of 14 and 14.5, and unknown values fall back to en-US. Each call adds another
        /// dictionary rather than replacing the last; WPF uses the last merged dictionary that
        /// defines a key, so the newest language wins.
        /// </summary>
        public void SetLanguageDictionary()
        {
            String locale = "en-US";
            int lang_value = 1;
            try
            {
                // If the read or the int cast fails, lang_value stays 1, which selects zh-CN.
                lang_value = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 1);
            }
            catch
            {
            }
            ResourceDictionary dict = new ResourceDictionary();
            int sys_id;
            switch (lang_value)
            {
                case 0:
                    sys_id = MainWindow.instance.CustomizeTarget;
                    if (sys_id == Customize.BRATEVEL)
                        dict.Source = new Uri("..\\Language\\en-US-BRATEVEL.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);

                    locale = "en-US";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 1:
                    dict.Source = new Uri("..\\Language\\zh-CN.xaml", UriKind.Relative);
                    locale = "zh-CN";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 2:
                    dict.Source = new Uri("..\\Language\\tr-TR.xaml", UriKind.Relative);
                    locale = "tr-TR";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 3:
                    dict.Source = new Uri("..\\Language\\zh-TW.xaml", UriKind.Relative);
                    locale = "zh-TW";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 4:
                    sys_id = MainWindow.instance.CustomizeTarget;
                    if (sys_id == Customize.BRATEVEL)
                        dict.Source = new Uri("..\\Language\\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri("..\\Language\\de-DE.xaml", UriKind.Relative);

                    locale = "de-DE";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 5:
                    dict.Source = new Uri("..\\Language\\hu-HU.xaml", UriKind.Relative);
                    locale = "hu-HU";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 6:
                    dict.Source = new Uri("..\\Language\\ko-KR.xaml", UriKind.Relative);
                    locale = "ko-KR";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                case 7:
                    sys_id = MainWindow.instance.CustomizeTarget;
                    if (sys_id == Customize.DNS)
                        dict.Source = new Uri("..\\Language\\ru-RU-DNS.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri("..\\Language\\ru-RU.xaml", UriKind.Relative);

                    locale = "ru-RU";
                    this.text_AC.FontSize = 14;
                    this.text_DC.FontSize = 14;
                    break;
                case 8:
                    sys_id = MainWindow.instance.CustomizeTarget;
                    if (sys_id == Customize.SOLRELOR)
                        dict.Source = new Uri("..\\Language\\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri("..\\Language\\ja-JP.xaml", UriKind.Relative);

                    locale = "ja-JP";
                    this.text_AC.FontSize = 14.5;
                    this.text_DC.FontSize = 14.5;
                    break;
                case 9:
                    dict.Source = new Uri("..\\Language\\pl-PL.xaml", UriKind.Relative);
                    locale = "pl-PL";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
                default:
                    dict.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);
                    locale = "en-US";
                    this.text_AC.FontSize = orgFontSize_text_AC;
                    this.text_DC.FontSize = orgFontSize_text_DC;
                    break;
            }
            // For CustomizeTarget 16, dict is passed by ref to Utility.LoadLanguageFromRegistry
            // with the chosen locale before it is merged.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
                Utility.LoadLanguageFromRegistry(locale, ref dict, "GamingCenter");
            this.Resources.MergedDictionaries.Add(dict);
            // Redraws tab colours and sliders with whatever levels the fields hold at the time.
            UpdatePageLayout(PageFlag);
        }


        #endregion
        #region misc

        /// <summary>
        /// Loads every setting from the MyLightBar key and its Features subkey, with defaults of 9
        /// for AC levels, 0 for DC levels and 1 for the rest. Out-of-range values are rewritten in
        /// the registry and replaced in memory: levels outside 0..9, welcome and breathing outside
        /// -1..1, OemsvcMode outside 0..255, feature flags outside 0..1. If any read, cast or write
        /// throws, the catch replaces every field with values from MyLightBarDefault.
        /// </summary>
        private void LoadRegistry()
        {
            try
            {
                int tmpRedLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", 9u);
                int tmpGreenLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", 9u);
                int tmpBlueLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", 9u);
                int tmpRedLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel_dc", 0u);
                int tmpGreenLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel_dc", 0u);
                int tmpBlueLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel_dc", 0u);
                int tmpWelcomeMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "WelcomeMode", 1);
                int tmpBreathingLightEffect = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BreathingLightEffect", 1);
                int tmpOemsvcMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "OemsvcMode", 1);
                
                int tmpSupportRGBLightBarWelcomeMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar\\Features", "SupportRGBLightBarWelcomeMode",1);
                int tmpSupportRGBLightBarBreathEffect = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar\\Features", "SupportRGBLightBarBreathEffect",1);

                // For example, RedLevel stored as 12 fails the 0..9 check, so 9 is written back
                // and used; a DC level of 12 becomes 0 instead.
                if (!(tmpRedLevel >= 0 && tmpRedLevel <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", 9u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpRedLevel = 9;
                }
                if (!(tmpGreenLevel >= 0 && tmpGreenLevel <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", 9u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpGreenLevel = 9;
                }
                if (!(tmpBlueLevel >= 0 && tmpBlueLevel <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", 9u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpBlueLevel = 9;
                }
                if (!(tmpRedLevel_dc >= 0 && tmpRedLevel_dc <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel_dc", 0u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpRedLevel_dc = 0;
                }
                if (!(tmpGreenLevel_dc >= 0 && tmpGreenLevel_dc <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel_dc", 0u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpGreenLevel_dc = 0;
                }
                if (!(tmpBlueLevel_dc >= 0 && tmpBlueLevel_dc <= 9))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel_dc", 0u, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpBlueLevel_dc = 0;
                }

                if (!(tmpWelcomeMode >= -1 && tmpWelcomeMode <= 1))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "WelcomeMode", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpWelcomeMode = 1;
                }
                if (!(tmpBreathingLightEffect >= -1 && tmpBreathingLightEffect <= 1))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BreathingLightEffect", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpBreathingLightEffect = 1;
                }
                // 255 passes this check, so the value UpdateOemsvcMode stores after a failed dump
                // is kept.
                if (!(tmpOemsvcMode >= 0 && tmpOemsvcMode <= 255))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "OemsvcMode", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpOemsvcMode = 1;
                }
                if (!(tmpSupportRGBLightBarWelcomeMode >= 0 && tmpSupportRGBLightBarWelcomeMode <= 1))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar\\Features", "SupportRGBLightBarWelcomeMode", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpSupportRGBLightBarWelcomeMode = 1;
                }
                if (!(tmpSupportRGBLightBarBreathEffect >= 0 && tmpSupportRGBLightBarBreathEffect <= 1))
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar\\Features", "SupportRGBLightBarBreathEffect", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tmpSupportRGBLightBarBreathEffect = 1;
                }

                // Fields are assigned only after every read and check has passed, so the try never
                // leaves them partly updated.
                this.g_red_level = (uint)tmpRedLevel;
                this.g_green_level = (uint)tmpGreenLevel;
                this.g_blue_level = (uint)tmpBlueLevel;
                this.g_red_level_dc = (uint)tmpRedLevel_dc;
                this.g_green_level_dc = (uint)tmpGreenLevel_dc;
                this.g_blue_level_dc = (uint)tmpBlueLevel_dc;
                this.g_WelcomeMode = (uint)tmpWelcomeMode;
                this.g_BreathingLightEffect = (uint)tmpBreathingLightEffect;
                this.g_OemsvcMode = (uint)tmpOemsvcMode;
                this.g_SupportRGBLightBarWelcomeMode = tmpSupportRGBLightBarWelcomeMode;
                this.g_SupportRGBLightBarBreathEffect = tmpSupportRGBLightBarBreathEffect;

            }
            catch
            {
                // Defaults depend on the project ID read from the EC and on the customize target;
                // RecoverReg runs before the fields are copied from MyLightBarDefault.
                MyLightBarDefault.UpdateParams(MyLightBarDefault.GetProjectIdFromEC(), MyLightBarDefault.GetCustomizeTarget());
                MyLightBarDefault.RecoverReg();

                this.g_red_level = MyLightBarDefault.m_nRedLevel;
                this.g_green_level = MyLightBarDefault.m_nGreenLevel;
                this.g_blue_level = MyLightBarDefault.m_nBlueLevel;
                this.g_red_level_dc = MyLightBarDefault.m_nRedLevel_dc;
                this.g_green_level_dc = MyLightBarDefault.m_nGreenLevel_dc;
                this.g_blue_level_dc = MyLightBarDefault.m_nBlueLevel_dc;
                this.g_WelcomeMode = MyLightBarDefault.m_nWelcomeMode;
                this.g_BreathingLightEffect = MyLightBarDefault.m_nBreathingLightEffect;
                this.g_OemsvcMode = MyLightBarDefault.m_nOemsvcMode;
                this.g_SupportRGBLightBarWelcomeMode = MyLightBarDefault.m_nSupportRGBLightBarWelcomeMode;
                this.g_SupportRGBLightBarBreathEffect = MyLightBarDefault.m_nSupportRGBLightBarBreathEffect;
            }
        }

        /// <summary>
        /// Reloads just the six levels, without range checks or default recovery. Assignment starts
        /// only after the last read, so a failed read is logged and all six fields keep their
        /// previous values.
        /// </summary>
        private void LoadRegistryForLineStatus()
        {
            try
            {
                int tmpRedLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", 9u);
                int tmpGreenLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", 9u);
                int tmpBlueLevel = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", 9u);
                int tmpRedLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel_dc", 0u);
                int tmpGreenLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel_dc", 0u);
                int tmpBlueLevel_dc = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel_dc", 0u);
                this.g_red_level = (uint)tmpRedLevel;
                this.g_green_level = (uint)tmpGreenLevel;
                this.g_blue_level = (uint)tmpBlueLevel;
                this.g_red_level_dc = (uint)tmpRedLevel_dc;
                this.g_green_level_dc = (uint)tmpGreenLevel_dc;
                this.g_blue_level_dc = (uint)tmpBlueLevel_dc;
            }
            catch
            {
                Utility.MyLightBarLog("[LoadRegistryForLineStatus] failed.");
            }
        }

        /// <summary>
        /// Copies the heading text held by MainWindow into this page's title.
        /// </summary>
        public void SetLightBarSettingLanguage()
        {
            this.text_RGBLBSetting.Text = MainWindow.instance.g_RGBLBSetting;
        }

        /// <summary>
        /// Always looks up the table value for the level, but writes its low byte to register 0x749
        /// only when bWriteToECRam is true; with false the call changes nothing. The green and blue
        /// versions below do the same for 0x74A and 0x74B.
        /// </summary>
        private void SetRedLevel(uint level,bool bWriteToECRam)
        {
            UInt64 table = 0;
            table = RGBLightBarTable.GetTable("Red", level);
            if (bWriteToECRam)
            {
                Utility.MyLightBarLog(String.Format("SetRedLevel level = {0}", level));
                Utility.MyLightBarLog(String.Format("0x0749h = {0}", table));

                App.IOdrvEC.WRITE(0x749, (byte)(table));
            }
        }

        /// <summary>
        /// Same pattern as SetRedLevel, for register 0x74A.
        /// </summary>
        private void SetGreenLevel(uint level, bool bWriteToECRam)
        {
            UInt64 table = 0;
            table = RGBLightBarTable.GetTable("Green", level);
            if (bWriteToECRam)
            {
                Utility.MyLightBarLog(String.Format("SetGreenLevel level = {0}", level));
                Utility.MyLightBarLog(String.Format("0x074Ah = {0}", table));
                App.IOdrvEC.WRITE(0x74A, (byte)(table));
            }
        }

        /// <summary>
        /// Same pattern as SetRedLevel, for register 0x74B.
        /// </summary>
        private void SetBlueLevel(uint level,bool bWriteToECRam)
        {
            UInt64 table = 0;
            table = RGBLightBarTable.GetTable("Blue", level);
            if (bWriteToECRam)
            {
                Utility.MyLightBarLog(String.Format("SetBlueLevel level = {0}", level));
                Utility.MyLightBarLog(String.Format("0x074Bh = {0}", table));
                App.IOdrvEC.WRITE(0x74B, (byte)(table));
            }
        }

        /// <summary>
        /// Each registry writer stores one field as a DWORD and swallows any failure, so callers
        /// cannot tell whether the value was saved.
        /// </summary>
        private void SetRedLevelRegistry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", g_red_level, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {
                
            }
        }

        private void SetGreenLevelRegistry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", g_green_level, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }

        private void SetBlueLevelRegistry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", g_blue_level, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }
        /// <summary>
        /// DC levels use their own value names with the _dc suffix, read back by LoadRegistry with
        /// a default of 0.
        /// </summary>
        private void SetRedLevel_dc_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel_dc", g_red_level_dc, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }

        private void SetGreenLevel_dc_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel_dc", g_green_level_dc, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }

        private void SetBlueLevel_dc_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel_dc", g_blue_level_dc, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }

        private void SetWelcomeMode_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "WelcomeMode", g_WelcomeMode, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {
            }
        }
        private void SetBreathingLightEffect_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BreathingLightEffect", g_BreathingLightEffect, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Called after every service-mode refresh or change, so the registry follows g_OemsvcMode,
        /// including 255 after a failed dump.
        /// </summary>
        private void SetOemsvcMode_Registry()
        {
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "OemsvcMode", g_OemsvcMode, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Read-modify-write of bit 0 of register 0x748: mode 0 clears it with 0xFE, any other mode
        /// sets it with 0x01, and the other bits stay as read. For example, a read of 0x84 becomes
        /// 0x85 with mode 1. Failures go to the console, not to the light-bar log.
        /// </summary>
        private void SetApExist(int mode)
        {
            try
            {
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("[SetApExist] Before SetApExist, AP read 0x0748h = 0x{0:X}", result));
                if (mode == 0)
                {
                    result = (byte)(result & 0xFE);
                }
                else
                {
                    result = (byte)(result | 0x01);
                }
                App.IOdrvEC.WRITE(0x748, result);
                // The "After" line logs the value written, not a fresh read.
                Utility.MyLightBarLog(String.Format("[SetApExist] After SetApExist, AP read 0x0748h = 0x{0:X}", result));
            }
            catch
            {
                System.Console.WriteLine("[SetApExist] SetApExist failed.");
            }
            
        }

        /// <summary>
        /// Switches the bar through bit 2 of 0x748: mode 1 clears it with 0xFB, mode 0 sets it with
        /// 0x04, other values write nothing. For example, a read of 0x8D with mode 1 writes 0x89.
        /// Breathing then follows: off always forces breathing off, on restores it only when
        /// g_BreathingLightEffect is 1. The breathing step runs outside the try, so its EC failures
        /// reach the caller.
        /// </summary>
        public void SetMyLightBarOnOff(int mode)
        {
            try
            {
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("[SetMyLightBarOnOff] Before SetMyLightBarOnOff, AP read 0x0748h = 0x{0:X}", result));
                if (mode == 1)
                {
                    result = (byte)(result & 0xFB);
                    App.IOdrvEC.WRITE(0x748, result);
                }
                else
                    if (mode == 0)
                    {
                        result = (byte)(result | 0x04);
                        App.IOdrvEC.WRITE(0x748, result);
                    }
                Utility.MyLightBarLog(String.Format("[SetMyLightBarOnOff] After SetMyLightBarOnOff, AP read 0x0748h = 0x{0:X}", result));
            }
            catch
            {
                System.Console.WriteLine("[SetMyLightBarOnOff] SetMyLightBarOnOff failed.");
            }

            // Decides by mode, but SetBreathingLightEffect(1) still returns early while
            // MainWindow.instance.g_LightBarOnOff is 0.
            if (mode == 0)
            {
                SetBreathingLightEffect(0);
            }
            else
            {
                if (g_BreathingLightEffect == 1)
                {
                    SetBreathingLightEffect(1);
                }
            }
        }
		public void SetPowerSaveMode(int mode)
		{


		}
		public void SetTriggerBit4()
		{


		}
		public void SetTriggerBit5()
		{


		}
		#endregion


        #region WelcomeMode
        /// <summary>
        /// Maps the box state to g_WelcomeMode (checked 1, unchecked 0) and writes it to the EC at
        /// once; the registry and the firmware service get it only on Save.
        /// </summary>
        private void Handle_Checkbox_WelcomeMode(CheckBox cb)
        {
            Boolean isChecked = cb.IsChecked.Value;

            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog("[Handle_Checkbox_WelcomeMode] Start");

            if (isChecked == false)
            {
                Utility.MyLightBarLog(String.Format("CheckBox OFF"));
                g_WelcomeMode = 0;
            }
            else
            {
                Utility.MyLightBarLog(String.Format("CheckBox ON"));
                g_WelcomeMode = 1;
            }
            SetWelcomeMode(g_WelcomeMode);

            Utility.MyLightBarLog("[Handle_Checkbox_WelcomeMode] End");
        }

        /// <summary>
        /// Checked and Unchecked share one handler, which reads the box's new state.
        /// </summary>
        private void CheckBox_WelcomeMode_Checked(object sender, RoutedEventArgs e)
        {
            Handle_Checkbox_WelcomeMode(sender as CheckBox);
        }

        private void CheckBox_WelcomeMode_Unchecked(object sender, RoutedEventArgs e)
        {
            Handle_Checkbox_WelcomeMode(sender as CheckBox);
        }

        /// <summary>
        /// Setting IsChecked to a different value raises Checked or Unchecked, so this also runs
        /// Handle_Checkbox_WelcomeMode and writes the EC again with the same value.
        /// </summary>
        private void SetWelcomeMode_Layout(uint mode)
        {
            if (mode == 1)
            {
                CheckBox_WelcomeMode.IsChecked = true;
            }
            else
            {
                CheckBox_WelcomeMode.IsChecked = false;
            }
        }

        /// <summary>
        /// Bit 7 of 0x748: mode 1 sets it with 0x80, anything else clears it with 0x7f, so 0x05
        /// becomes 0x85 for mode 1. There is no try here, so an EC failure reaches the caller.
        /// </summary>
        private void SetWelcomeMode(uint mode)
        {
            if (mode == 1)
            {
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("Before SetWelcomeMode, AP read 0x0748h = 0x{0:X}", result));
                
                byte write = (byte)(result | 0x80);
                App.IOdrvEC.WRITE(0x748, write);
                Utility.MyLightBarLog(String.Format("0x0748.7 = 1 WelcomeMode ON"));
                Utility.MyLightBarLog(String.Format("After SetWelcomeMode, AP read 0x0748h = 0x{0:X}", write));
            }
            else
            {
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("Before SetWelcomeMode, AP read 0x0748h = 0x{0:X}", result));

                byte write = (byte)(result & 0x7f);
                App.IOdrvEC.WRITE(0x748, write);
                Utility.MyLightBarLog(String.Format("0x0748.7 = 0 WelcomeMode OFF"));
                Utility.MyLightBarLog(String.Format("After SetWelcomeMode, AP read 0x0748h = 0x{0:X}", write));
            }
        }

        /// <summary>
        /// The EC bit is written even when the feature is unsupported; only the checkbox depends on
        /// the flag, synced when supported and hidden otherwise.
        /// </summary>
        private void UpdateWelcomeMode(uint mode)
        {
            SetWelcomeMode(mode);
            if (this.g_SupportRGBLightBarWelcomeMode == 1)
            {
                SetWelcomeMode_Layout(mode);
            }
            else
            {
                CheckBox_WelcomeMode.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region BreathingLightEffect
        /// <summary>
        /// Same pattern as welcome mode: checked 1, unchecked 0, written to the EC at once, stored
        /// only on Save.
        /// </summary>
        private void Handle_Checkbox_BreathingLightEffect(CheckBox cb)
        {
            Boolean isChecked = cb.IsChecked.Value;

            Utility.MyLightBarLog("---------------" + Utility.GetTime() + "---------------");
            Utility.MyLightBarLog("[Handle_Checkbox_BreathingLightEffect] Start");

            if (isChecked == false)
            {
                Utility.MyLightBarLog(String.Format("CheckBox OFF"));
                g_BreathingLightEffect = 0;
            }
            else
            {
                Utility.MyLightBarLog(String.Format("CheckBox ON"));
                g_BreathingLightEffect = 1;
            }
            SetBreathingLightEffect(g_BreathingLightEffect);

            Utility.MyLightBarLog("[Handle_Checkbox_BreathingLightEffect] End");
        }

        private void CheckBox_BreathingLightEffect_Checked(object sender, RoutedEventArgs e)
        {
            Handle_Checkbox_BreathingLightEffect(sender as CheckBox);
        }

        private void CheckBox_BreathingLightEffect_Unchecked(object sender, RoutedEventArgs e)
        {
            Handle_Checkbox_BreathingLightEffect(sender as CheckBox);
        }

        /// <summary>
        /// As with SetWelcomeMode_Layout, a change here raises the handler, which re-applies the
        /// same value.
        /// </summary>
        private void SetBreathingLightEffect_Layout(uint mode)
        {
            if (mode == 1)
            {
                CheckBox_BreathingLightEffect.IsChecked = true;
            }
            else
            {
                CheckBox_BreathingLightEffect.IsChecked = false;
            }
        }

        /// <summary>
        /// Bit 3 of 0x748 is inverted: mode 0 sets it with 0x08 to turn breathing off, any other
        /// mode clears it with 0xf7 to turn it on. For example, 0x81 with mode 0 becomes 0x89.
        /// </summary>
        private void SetBreathingLightEffect(uint mode)
        {
            if (mode == 0)
            {
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("Before SetBreathingLightEffect, AP read 0x0748h = 0x{0:X}", result));
                
                byte write = (byte)(result | 0x08);
                App.IOdrvEC.WRITE(0x748, write);
                Utility.MyLightBarLog(String.Format("0x0748.3 = 1 BreathingLightEffect OFF"));
                Utility.MyLightBarLog(String.Format("After SetBreathingLightEffect, AP read 0x0748h = 0x{0:X}", write));
            }
            else
            {
                // Turning breathing on is skipped while the bar is switched off; the off path has
                // no such check, so breathing can always be turned off.
                if (MainWindow.instance.g_LightBarOnOff == MyDefine.status_off)
                {
                    return;
                }
                byte value = 0;
                App.IOdrvEC.READ(0x748, ref value);
                byte result = (byte)(Convert.ToUInt64(value) & 0xff);
                Utility.MyLightBarLog(String.Format("Before SetBreathingLightEffect, AP read 0x0748h = 0x{0:X}", result));

                byte write = (byte)(result & 0xf7);
                App.IOdrvEC.WRITE(0x748, write);
                Utility.MyLightBarLog(String.Format("0x0748.3 = 0 BreathingLightEffect ON"));
                Utility.MyLightBarLog(String.Format("After SetBreathingLightEffect, AP read 0x0748h = 0x{0:X}", write));
            }
        }

        /// <summary>
        /// Writes the EC bit first, then syncs the box when supported or hides it otherwise.
        /// </summary>
        private void UpdateBreathingLightEffect(uint mode)
        {
            SetBreathingLightEffect(mode);
            if (this.g_SupportRGBLightBarBreathEffect == 1)
            {
                SetBreathingLightEffect_Layout(mode);
                if (this.g_SupportRGBLightBarWelcomeMode == 0)
                {
                    // With the welcome box hidden, the breathing box moves up to 70,320, the spot
                    // the welcome box has in the XAML.
                    CheckBox_BreathingLightEffect.Margin = new Thickness(70, 320, 0, 0);
                }

            }
            else
            {
                CheckBox_BreathingLightEffect.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        /// <summary>
        /// Runs "OemServiceWinApp.exe RGBLB /DUMP" with output redirected and takes the service
        /// mode from the two hex characters starting at character 256 of the output. If the process
        /// fails to start, the output is shorter than 258 characters, or the pair is not hex, the
        /// error is logged and the mode stays 255. The result is always stored in g_OemsvcMode and
        /// the registry.
        /// </summary>
        private void UpdateOemsvcMode()
        {
            uint oemsvc_mode = 255;
            try
            {
                Utility.MyLightBarLog("[UpdateOemsvcMode] OemServiceWinApp.exe RGBLB /DUMP Start");

                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "OemServiceWinApp.exe";
                process.StartInfo = startInfo;


                startInfo.Arguments = "RGBLB /DUMP";
                // Redirecting output needs UseShellExecute false, which is set below before Start.
                startInfo.RedirectStandardOutput = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;

                process.Start();                            // start process
                // The output is read to the end before WaitForExit, so a child that fills the pipe
                // is not left waiting for a reader.
                string result = process.StandardOutput.ReadToEnd();
                Console.WriteLine(result);
                process.WaitForExit(5000);                  // wait responding
                process.Dispose();

                Utility.MyLightBarLog("[UpdateOemsvcMode] OemServiceWinApp.exe RGBLB /DUMP End");

                // Two characters parsed as base 16; for example "FE" gives 254 and "01" gives 1.
                oemsvc_mode = Convert.ToUInt16(result.Substring(256, 2), 16);
                Utility.MyLightBarLog(String.Format("mode = 0x{0:X}", oemsvc_mode));
            }
            catch (Exception ex)
            {
                Utility.MyLightBarLog(String.Format("Read OemService Data Failed {0}", ex.ToString()));
            }
            this.g_OemsvcMode = oemsvc_mode;
            SetOemsvcMode_Registry();
        }


        #region L1L2
        /// <summary>
        /// Hover uses GmCustomize's _h colour and image; image paths are relative, under
        /// GmCustomize.path\logo.
        /// </summary>
        private void border_AC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.text_AC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_h));
            this.img_AC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
        }

        /// <summary>
        /// On leave, the AC tab returns to _f when AC is the selected page (PageFlag 0) and to _n
        /// otherwise.
        /// </summary>
        private void border_AC_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PageFlag == 0)
            {
                this.text_AC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                this.img_AC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
            }
            else
            if (PageFlag == 1)
            {
                this.text_AC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                this.img_AC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same hover styling as the AC tab.
        /// </summary>
        private void border_DC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.text_DC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_h));
            this.img_DC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
        }

        /// <summary>
        /// Mirror of the AC tab: _n when AC is selected, _f when DC is.
        /// </summary>
        private void border_DC_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PageFlag == 0)
            {
                this.text_DC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                this.img_DC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
            }
            else
            if (PageFlag == 1)
            {
                this.text_DC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                this.img_DC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
            }
        }

        /// <summary>
        /// Shared by the AC and DC image and border; the sender's name picks the page. Any other
        /// sender leaves PageFlag unchanged but still triggers a redraw.
        /// </summary>
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement _target = (FrameworkElement)sender;

            if (_target.Name == "border_AC" || _target.Name == "img_AC") 
            {
                PageFlag = 0;
            }
            else
            if (_target.Name == "border_DC" || _target.Name == "img_DC") 
            {
                PageFlag = 1;
            }
            UpdatePageLayout(PageFlag);
        }

        /// <summary>
        /// Gives the selected tab the _f colour and image and the other tab the _n ones, then moves
        /// the three sliders to the selected set's levels; the selection follows PageFlag.
        /// </summary>
        private void UpdatePageLayout(uint page)
        {
            if (PageFlag == 0)
            {
                this.text_AC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                this.img_AC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                this.text_DC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                this.img_DC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));


                SetRedLayout(this.g_red_level);
                SetGreenLayout(this.g_green_level);
                SetBlueLayout(this.g_blue_level);
            }
            else
            if (PageFlag == 1)
            {
                this.text_AC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_n));
                this.img_AC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                this.text_DC.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.BtnTextColor_f));
                this.img_DC.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));


                SetRedLayout(this.g_red_level_dc);
                SetGreenLayout(this.g_green_level_dc);
                SetBlueLayout(this.g_blue_level_dc);
            }
        }


        #endregion

        #region slider red
        /// <summary>
        /// 0 is the AC page and 1 the DC page; it decides which level set the sliders show and
        /// edit. The page starts on AC.
        /// </summary>
        uint PageFlag = 0;
        /// <summary>
        /// The thumb's left margin in its grid is level × 50 + 10, so level 0 sits at 10 and level
        /// 9 at 460, where the 20-wide thumb ends at the track's right edge, 480.
        /// </summary>
        private const int sliderRedThumb_MinX = 10;
        private const int sliderRedThumb_MaxX = 460;
        private const int sliderRed_divide = 9;
        private const double sliderRed_ratio = 50.0;
        /// <summary>
        /// Centres the 56-wide tooltip over the 20-wide thumb: 10 − 28 = −18.
        /// </summary>
        private const int sliderRedThumbTooltipOffset = -18;
        /// <summary>
        /// Drag state shared by all three sliders: the thumb margin and pointer position at
        /// mouse-down, and the thumb position computed during a move. Each mouse-down overwrites
        /// it.
        /// </summary>
        double MouseX;
        double MouseY;
        double ImageX;
        double ImageY;
        double ChangeImageX;
        private bool sliderRedThumbDown = false;
        /// <summary>
        /// Converts a grid position to a level by truncating (x − 10) / 50; positions left of 10
        /// give 0. For example, 260 gives 5, 309 gives 5.98, which truncates to 5, and 460 gives 9.
        /// </summary>
        private int ImageLocationToRed(double x)
        {
            if (x < sliderRedThumb_MinX)
                return (0);

            return (int)((x - sliderRedThumb_MinX) / sliderRed_ratio);
        }

        /// <summary>
        /// Inverse used for drawing: level 5 gives 5 × 50 + 10 = 260.
        /// </summary>
        private int RedToThumbLocation(uint x)
        {
            return (int)(x * sliderRed_ratio + sliderRedThumb_MinX);
        }

        /// <summary>
        /// The tooltip sits in the outer grid, so its margin adds gridRed's left margin to the
        /// thumb's.
        /// </summary>
        private void sliderRedThumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridRedTooltip.Margin = new Thickness(gridRed.Margin.Left + this.sliderRedThumb.Margin.Left + sliderRedThumbTooltipOffset, this.gridRedTooltip.Margin.Top, 0, 0);
            this.gridRedTooltip.Visibility = Visibility.Visible;
        }

        private void sliderRedThumb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridRedTooltip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Captures the mouse so moves keep arriving after the pointer leaves the thumb, and
        /// records the start margin and pointer position relative to the page.
        /// </summary>
        private void sliderRedThumb_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderRedThumb.CaptureMouse();
            this.sliderRedThumbDown = true;
            Point p = e.GetPosition(this);
            this.ImageX = this.sliderRedThumb.Margin.Left;
            this.ImageY = this.sliderRedThumb.Margin.Top;
            this.MouseX = p.X;
            this.MouseY = p.Y;
            Utility.Log("[sliderRedThumb_MouseDown] ImageX=" + this.ImageX + ", MouseX=" + this.MouseX);
        }
        /// <summary>
        /// Moves by the pointer's offset from mouse-down, so the grab point stays under the
        /// pointer; for example, start margin 260 plus a 60-pixel move gives 320, level 6. Every
        /// move event calls UserSet, even when the level is unchanged.
        /// </summary>
        private void sliderRedThumb_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.sliderRedThumbDown)
            {
                int level;

                Point p = e.GetPosition(this);
                this.ChangeImageX = this.ImageX + (p.X - this.MouseX);
                // Passed through LimitToRange with the thumb's 10 and 460 bounds before
                // conversion.
                this.ChangeImageX = this.ChangeImageX.LimitToRange(sliderRedThumb_MinX, sliderRedThumb_MaxX);
				
                level = ImageLocationToRed(this.ChangeImageX);
                UserSet(true, "RED", (uint)level);
			}
        }

        /// <summary>
        /// Releases the capture taken at mouse-down and ends the drag.
        /// </summary>
        private void sliderRedThumb_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderRedThumb.ReleaseMouseCapture();
            this.sliderRedThumbDown = false;
        }

        /// <summary>
        /// The position is relative to the track image, which starts at the grid's left edge, so it
        /// shares the thumb's coordinates; the 480-wide track maps to levels 0 to 9, with 479
        /// giving 9.38, truncated to 9.
        /// </summary>
        private void sliderRedTrack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level;
            Image img = (Image)sender;
            Point p = e.GetPosition(img);
            level = ImageLocationToRed(p.X);
            UserSet(true, "RED", (uint)level);
        }

        #region SET LAYOUT
        /// <summary>
        /// Moves the thumb, tooltip and number for the level; it never touches the fields or the
        /// EC.
        /// </summary>
        private void SetRedLayout(uint level)
        {
            this.sliderRedThumb.Margin = new Thickness(RedToThumbLocation(level), this.sliderRedThumb.Margin.Top, 0, 0);
            this.gridRedTooltip.Margin = new Thickness(gridRed.Margin.Left + this.sliderRedThumb.Margin.Left + sliderRedThumbTooltipOffset, this.gridRedTooltip.Margin.Top, 0, 0);
            this.txtRedNum.Text = level.ToString();
        }
        #endregion

        /// <summary>
        /// Steps from the level the thumb shows, not from a field, so it works on whichever page is
        /// displayed; nothing happens at 0.
        /// </summary>
        private void sliderRedSub_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToRed(this.sliderRedThumb.Margin.Left);
            if (level <= 0)
            {
                return;
            }
            level = level - 1;
            UserSet(true, "RED", (uint)level);
        }

        /// <summary>
        /// Same stepping rule as the minus button; nothing happens at 9.
        /// </summary>
        private void sliderRedAdd_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToRed(this.sliderRedThumb.Margin.Left);
            if (level >= 9)
            {
                return;
            }
            level = level + 1;
            UserSet(true, "RED", (uint)level);
        }

        private void sliderRedSub_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        #endregion

        #region slider green
        /// <summary>
        /// Green uses the same geometry as red: level × 50 + 10, from 10 to 460.
        /// </summary>
        private const int sliderGreenThumb_MinX = 10;
        private const int sliderGreenThumb_MaxX = 460;
        private const int sliderGreen_divide = 9;
        private const double sliderGreen_ratio = 50.0;
        private const int sliderGreenThumbTooltipOffset = -18;

        private bool sliderGreenThumbDown = false;

        /// <summary>
        /// Same truncating conversion as ImageLocationToRed: 260 gives 5.
        /// </summary>
        private int ImageLocationToGreen(double x)
        {
            if (x < sliderGreenThumb_MinX)
                return (0);

            return (int)((x - sliderGreenThumb_MinX) / sliderGreen_ratio);
        }

        private int GreenToThumbLocation(uint x)
        {
            return (int)(x * sliderGreen_ratio + sliderGreenThumb_MinX);
        }

        private void sliderGreenThumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridGreenTooltip.Margin = new Thickness(gridGreen.Margin.Left + this.sliderGreenThumb.Margin.Left + sliderGreenThumbTooltipOffset, this.gridGreenTooltip.Margin.Top, 0, 0);
            this.gridGreenTooltip.Visibility = Visibility.Visible;
        }

        private void sliderGreenThumb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridGreenTooltip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Overwrites the shared drag fields, replacing any values a red or blue drag left behind.
        /// </summary>
        private void sliderGreenThumb_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderGreenThumb.CaptureMouse();
            this.sliderGreenThumbDown = true;
            Point p = e.GetPosition(this);
            this.ImageX = this.sliderGreenThumb.Margin.Left;
            this.ImageY = this.sliderGreenThumb.Margin.Top;
            this.MouseX = p.X;
            this.MouseY = p.Y;
            Utility.Log("[sliderGreenThumb_MouseDown] ImageX=" + this.ImageX + ", MouseX=" + this.MouseX);
        }
        /// <summary>
        /// Same offset-and-clamp drag as red, ending in UserSet for GREEN.
        /// </summary>
        private void sliderGreenThumb_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.sliderGreenThumbDown)
            {
                int level;
                Point p = e.GetPosition(this);
                this.ChangeImageX = this.ImageX + (p.X - this.MouseX);
                this.ChangeImageX = this.ChangeImageX.LimitToRange(sliderGreenThumb_MinX, sliderGreenThumb_MaxX);
                level = ImageLocationToGreen(this.ChangeImageX);
                UserSet(true, "GREEN", (uint)level);
			}
        }

        private void sliderGreenThumb_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderGreenThumb.ReleaseMouseCapture();
            this.sliderGreenThumbDown = false;
        }

        /// <summary>
        /// Track-relative click, as for red.
        /// </summary>
        private void sliderGreenTrack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level;
            Image img = (Image)sender;
            Point p = e.GetPosition(img);
            level = ImageLocationToGreen(p.X);
            UserSet(true, "GREEN", (uint)level);
        }

        #region SET LAYOUT
        /// <summary>
        /// Updates only the thumb, tooltip and number, as SetRedLayout does.
        /// </summary>
        private void SetGreenLayout(uint level)
        {
            this.sliderGreenThumb.Margin = new Thickness(GreenToThumbLocation(level), this.sliderGreenThumb.Margin.Top, 0, 0);
            this.gridGreenTooltip.Margin = new Thickness(gridGreen.Margin.Left + this.sliderGreenThumb.Margin.Left + sliderGreenThumbTooltipOffset, this.gridGreenTooltip.Margin.Top, 0, 0);
            this.txtGreenNum.Text = level.ToString();
        }
        #endregion

        /// <summary>
        /// Steps down from the thumb's shown level; nothing happens at 0.
        /// </summary>
        private void sliderGreenSub_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToGreen(this.sliderGreenThumb.Margin.Left);
            if (level <= 0)
            {
                return;
            }
            level = level - 1;
            UserSet(true, "GREEN", (uint)level);
        }

        /// <summary>
        /// Nothing happens at 9.
        /// </summary>
        private void sliderGreenAdd_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToGreen(this.sliderGreenThumb.Margin.Left);
            if (level >= 9)
            {
                return;
            }
            level = level + 1;
            UserSet(true, "GREEN", (uint)level);
        }

        #endregion

        #region slider blue
        /// <summary>
        /// Blue uses the same geometry as red and green.
        /// </summary>
        private const int sliderBlueThumb_MinX = 10;
        private const int sliderBlueThumb_MaxX = 460;
        private const int sliderBlue_divide = 9;
        private const double sliderBlue_ratio = 50.0;
        private const int sliderBlueThumbTooltipOffset = -18;

        private bool sliderBlueThumbDown = false;

        /// <summary>
        /// Same truncating conversion: (x − 10) / 50, with 0 left of 10.
        /// </summary>
        private int ImageLocationToBlue(double x)
        {
            if (x < sliderBlueThumb_MinX)
                return (0);

            return (int)((x - sliderBlueThumb_MinX) / sliderBlue_ratio);
        }

        private int BlueToThumbLocation(uint x)
        {
            return (int)(x * sliderBlue_ratio + sliderBlueThumb_MinX);
        }

        private void sliderBlueThumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridBlueTooltip.Margin = new Thickness(gridBlue.Margin.Left + this.sliderBlueThumb.Margin.Left + sliderBlueThumbTooltipOffset, this.gridBlueTooltip.Margin.Top, 0, 0);
            this.gridBlueTooltip.Visibility = Visibility.Visible;
        }

        private void sliderBlueThumb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gridBlueTooltip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Overwrites the shared drag fields, as the other two sliders do.
        /// </summary>
        private void sliderBlueThumb_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderBlueThumb.CaptureMouse();
            this.sliderBlueThumbDown = true;
            Point p = e.GetPosition(this);
            this.ImageX = this.sliderBlueThumb.Margin.Left;
            this.ImageY = this.sliderBlueThumb.Margin.Top;
            this.MouseX = p.X;
            this.MouseY = p.Y;
            Utility.Log("[sliderBlueThumb_MouseDown] ImageX=" + this.ImageX + ", MouseX=" + this.MouseX);
        }
        /// <summary>
        /// Same offset-and-clamp drag, ending in UserSet for BLUE.
        /// </summary>
        private void sliderBlueThumb_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.sliderBlueThumbDown)
            {
                int level;
                Point p = e.GetPosition(this);
                this.ChangeImageX = this.ImageX + (p.X - this.MouseX);
                this.ChangeImageX = this.ChangeImageX.LimitToRange(sliderBlueThumb_MinX, sliderBlueThumb_MaxX);
                level = ImageLocationToBlue(this.ChangeImageX);
                UserSet(true, "BLUE", (uint)level);

            }
        }

        private void sliderBlueThumb_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.sliderBlueThumb.ReleaseMouseCapture();
            this.sliderBlueThumbDown = false;
        }

        /// <summary>
        /// Track-relative click, as for red.
        /// </summary>
        private void sliderBlueTrack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level;
            Image img = (Image)sender;
            Point p = e.GetPosition(img);
            level = ImageLocationToBlue(p.X);
            UserSet(true, "BLUE", (uint)level);
        }

        #region SET LAYOUT
        /// <summary>
        /// Updates only the thumb, tooltip and number.
        /// </summary>
        private void SetBlueLayout(uint level)
        {
            this.sliderBlueThumb.Margin = new Thickness(BlueToThumbLocation(level), this.sliderBlueThumb.Margin.Top, 0, 0);
            this.gridBlueTooltip.Margin = new Thickness(gridBlue.Margin.Left + this.sliderBlueThumb.Margin.Left + sliderBlueThumbTooltipOffset, this.gridBlueTooltip.Margin.Top, 0, 0);
            this.txtBlueNum.Text = level.ToString();
        }
        #endregion

        /// <summary>
        /// Steps down from the thumb's shown level; nothing happens at 0.
        /// </summary>
        private void sliderBlueSub_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToBlue(this.sliderBlueThumb.Margin.Left);
            if (level <= 0)
            {
                return;
            }
            level = level - 1;
            UserSet(true, "BLUE", (uint)level);
        }

        /// <summary>
        /// Nothing happens at 9.
        /// </summary>
        private void sliderBlueAdd_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int level = ImageLocationToBlue(this.sliderBlueThumb.Margin.Left);
            if (level >= 9)
            {
                return;
            }
            level = level + 1;
            UserSet(true, "BLUE", (uint)level);
        }
        #endregion



        #region Custom components
        /// <summary>
        /// Shared by all six step buttons: the name picks the left (L) or right (R) hover image;
        /// other names are ignored.
        /// </summary>
        private void sliderSub_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Image img = (Image)sender;
            if (img.Name == "sliderRedSub" || img.Name == "sliderGreenSub" || img.Name == "sliderBlueSub")
            {
                img.Source = new BitmapImage(new Uri("..\\Image\\GM_DisplaySetting\\btn-pbar-L-h.png", UriKind.Relative));
            }
            else
            if (img.Name == "sliderRedAdd" || img.Name == "sliderGreenAdd" || img.Name == "sliderBlueAdd")
            {
                img.Source = new BitmapImage(new Uri("..\\Image\\GM_DisplaySetting\\btn-pbar-R-h.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Restores the normal (n) image for the same six buttons.
        /// </summary>
        private void sliderSub_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Image img = (Image)sender;
            if (img.Name == "sliderRedSub" || img.Name == "sliderGreenSub" || img.Name == "sliderBlueSub")
            {
                img.Source = new BitmapImage(new Uri("..\\Image\\GM_DisplaySetting\\btn-pbar-L-n.png", UriKind.Relative));
            }
            else
            if (img.Name == "sliderRedAdd" || img.Name == "sliderGreenAdd" || img.Name == "sliderBlueAdd")
            {
                img.Source = new BitmapImage(new Uri("..\\Image\\GM_DisplaySetting\\btn-pbar-R-n.png", UriKind.Relative));
            }
        }
        #endregion

    }
}
