/*
 * Backs a WPF panel of quick toggles and display presets. It reads saved choices from the
 * local-machine registry, shows them on toggle and radio-button images, and applies them through
 * embedded-controller reads and writes, the single-color keyboard control, the main window's light
 * routines and MySetting display calls. The constructor's order matters: rows are pruned first,
 * then the language dictionary is merged, then settings are loaded, because settings and labels
 * depend on which grids are visible and which resources exist. Most click handlers change the
 * image, write the registry value and apply the hardware change, which keeps the registry, the
 * fields and the images in step. Much shared state lives on MainWindow.instance, which must exist
 * before this page is built.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Threading;
using System.Management;
using System.Windows.Resources;
using Microsoft.Win32;
using System.IO;
// for RGBKB/lightbar control
using OEM_Service_API;
using MySettingDLL;
using NVCtrlTray;

namespace GamingCenter
{
    public partial class FastSwitchPage : UserControl
    {
        /// <summary>
        /// Set in the constructor to the most recently built page, so other code can reach it
        /// without holding a reference. It stays null until a page has been built.
        /// </summary>
        public static FastSwitchPage instance;

        /// <summary>
        /// Receives every display call on this page: the contrast, gamma and brightness presets and
        /// the display on/off request.
        /// </summary>
        MySetting Mysetting = new MySetting();
        //timer
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer timer2 = new System.Windows.Forms.Timer();
        // registry value
        int RegdGPU;
        /// <summary>
        /// Raw registry value read by LoadSetting and Resume. 1 means USB charging is on; any other
        /// value is treated as off.
        /// </summary>
        int RegUSBCharger;
        /// <summary>
        /// 1 sets OSDSW and stops MainWindow.instance.osd; any other value starts it.
        /// </summary>
        int OSD_Status;
        /// <summary>
        /// Assigned only in LoadSetting, from bit 0 of EC offset 1896.
        /// </summary>
        public bool WinKeySW;
        bool LightBarSw;
        /// <summary>
        /// Toggle states that the click handlers flip. Each one starts from its registry value in
        /// LoadSetting.
        /// </summary>
        bool dGPUSw;
        bool USBCharge;
        public bool OSDSW;
        public bool RGBLB_S3_SW = false;
        /// <summary>
        /// True while display presets are enabled. LoadSetting, DisplayFeatureOn and
        /// DisplayFeatureOff keep it equal to RegDisplayFeatureStatus == 1.
        /// </summary>
        public bool DisplayFeatureSW = false;
        /// <summary>
        /// Selected preset. It is loaded from the registry and kept while presets are switched off,
        /// so re-enabling them restores it. Values outside 0 to 4 select nothing.
        /// </summary>
        public int cDisplayMode = 0;
        //0: standard, 1: gaming, 2: video, 3: read, 4: custom
        int RegDisplayFeatureStatus = 1;
        /// <summary>
        /// One object per non-standard mode, created with the page and reused. LoadSetting is
        /// called when its mode is picked, and ShowDialog is called when its settings icon is
        /// clicked.
        /// </summary>
        public DisplayGamingModeSetting cDisplayGamingModeSetting = new DisplayGamingModeSetting();
        public DisplayVideoModeSetting cDisplayVideoModeSetting = new DisplayVideoModeSetting();
        public DisplayReadModeSetting cDisplayReadModeSetting = new DisplayReadModeSetting();
        public DisplayCustomModeSetting cDisplayCustomModeSetting = new DisplayCustomModeSetting();
        public int SingleColorKBBLOnOff = 1;// 0:off, 1:on, -1:none
        /// <summary>
        /// Language index set by SetLanguageDictionary. AdjustDisplayPerfBtnSpace picks the row
        /// width from it, so it must be set before that method runs.
        /// </summary>
        int g_Lang;
        public FastSwitchPage()
        {
            InitializeComponent();
            Utility.FastSwitchLog("----------" + Utility.GetTime() + "----------");
            // Sets bits 0 and 1 at EC offset 1894 before any other EC access on this page.
            Write_Support_BYTE();
            instance = this;

            // Must run before LoadSetting. LoadSetting checks whether grid_KBL is still visible to
            // decide whether to collapse the whole light-effect group.
            CustomizeLayout();

            // The dictionary must be merged before SetLightBarTextBlockName, whose FindResource
            // calls throw when a key is missing.
            SetLanguageDictionary();
            LoadSetting();
            SetLightBarTextBlockName();
            CustomizeInit();
        }
        /// <summary>
        /// Only collapses rows, based on project and support flags on MainWindow.instance. Nothing
        /// here makes a row visible again.
        /// </summary>
        void CustomizeLayout()
        {
            if (MainWindow.instance.m_ProjectID == 9)//N150ZU
            {
                // SetResourceReference is a dynamic lookup, so it resolves even though the
                // language dictionary is merged later in the constructor.
                this.text_KBL.SetResourceReference(TextBlock.TextProperty, "strKBLight_PF_Platform");
                this.text_KBLInfo.SetResourceReference(TextBlock.TextProperty, "strKBLightInfo_PF_Platform");
                // When the keyboard light is supported but there is no single-color keyboard, this
                // project hides the keyboard row. If the light bar is also absent, the whole
                // light-effect group is removed and the display group loses its margin so it moves
                // up.
                if (MainWindow.instance.SupportKBLSupport == 1 && MainWindow.instance.SupportSingleColorKeyboard == 0)
                {
                    this.grid_KBL.Visibility = System.Windows.Visibility.Collapsed;
                    if (MainWindow.instance.SupportLightbar == 0 && MainWindow.instance.SupportRGBLB == 255)//hide LIGHT EFFECT
                    {
                        this.grid_LightEffect.Visibility = System.Windows.Visibility.Collapsed;
                        this.grid_Display.Margin = new Thickness(0, 0, 0, 0);
                    }
                }
            }

            // Applies to one customize target on any project, after the project 9 checks above
            // have run.
            if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)//customized chassis
            {
                this.grid_KBL.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Without a discrete GPU the row is collapsed, so imgdGPU_MouseDown cannot be reached
            // from it.
            if(MainWindow.instance.HasDGPU == false)
            {
                this.grid_DGPU.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        public void SetLanguageDictionary()
        {
            string cultureName = "en-US";//language string
            // RegLang starts at 1 and the read's own default is also 1. A missing or unreadable
            // value therefore loads the zh-CN dictionary, while any value outside 0 to 9 falls to
            // en-US.
            int RegLang = 1;
            try
            {
                RegLang = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 1);
            }
            catch
            { }
            ResourceDictionary dict = new ResourceDictionary();
            g_Lang = RegLang;
            // Cases 0, 4, 7 and 8 choose a variant file when CustomizeTarget matches, but they
            // still report the base culture name. Logging and the registry overlay use that name.
            switch (RegLang)//register
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)//customized chassis
                    {
                        dict.Source = new Uri("..\\Language\\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);
                    }
                    cultureName = "en-US";
                    break;
                case 1:
                    dict.Source = new Uri("..\\Language\\zh-CN.xaml", UriKind.Relative);
                    cultureName = "zh-CN";
                    break;
                case 2:
                    dict.Source = new Uri("..\\Language\\tr-TR.xaml", UriKind.Relative);
                    cultureName = "tr-TR";
                    break;
                case 3:
                    dict.Source = new Uri("..\\Language\\zh-TW.xaml", UriKind.Relative);
                    cultureName = "zh-TW";
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)//customized chassis
                    {
                        dict.Source = new Uri("..\\Language\\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri("..\\Language\\de-DE.xaml", UriKind.Relative);
                    }
                    cultureName = "de-DE";
                    break;
                case 5:
                    dict.Source = new Uri("..\\Language\\hu-HU.xaml", UriKind.Relative);
                    cultureName = "hu-HU";
                    break;
                case 6:
                    dict.Source = new Uri("..\\Language\\ko-KR.xaml", UriKind.Relative);
                    cultureName = "ko-KR";
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                    {
                        dict.Source = new Uri("..\\Language\\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri("..\\Language\\ru-RU.xaml", UriKind.Relative);
                    }
                    cultureName = "ru-RU";
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                    {
                        dict.Source = new Uri("..\\Language\\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri("..\\Language\\ja-JP.xaml", UriKind.Relative);
                    }
                    cultureName = "ja-JP";
                    break;
                case 9:
                    dict.Source = new Uri("..\\Language\\pl-PL.xaml", UriKind.Relative);
                    cultureName = "pl-PL";
                    break;
                default://english
                    dict.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);
                    cultureName = "en-US";
                    break;
            }
            
            // For one customize target, the chosen dictionary is passed by ref to
            // Utility.LoadLanguageFromRegistry together with the culture name, after the
            // file-based selection.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)//load language file from registry
            {
                Utility.LoadLanguageFromRegistry(cultureName, ref dict, "GamingCenter");
            }

            // Each call adds another merged dictionary. WPF resolves a key against the most
            // recently added merged dictionary first, so a later call's language wins.
            this.Resources.MergedDictionaries.Add(dict);
            if (MainWindow.instance.m_ProjectID == 9)
            {
                // FindResource copies the string once, so this label does not follow a later
                // change of dictionary the way dynamic references do.
                text_Gaming.Text = this.FindResource("strGame_PF_Platform").ToString();
            }
            Utility.FastSwitchLog("FastSwitch | SetLanguageDictionary | strLang: " + cultureName);

            // Runs after g_Lang is set. Before the first layout pass the button widths are 0, so
            // only MinWidth changes here.
            AdjustDisplayPerfBtnSpace();
        }
        void LoadSetting()
        {
            Utility.FastSwitchLog("------LoadSetting()------");
            // One try covers all the reads, so the first failure skips the rest. Fields read
            // before it keep their values and later ones keep their defaults. The catch then
            // writes defaults for every key, including SilentMode and RGBLB_S3, which this method
            // never reads.
            try
            {
                // use LocalMachine
                RegUSBCharger = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "USBCharger", 0);
                RegdGPU = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "dGPU", 0);
                cDisplayMode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 0);
                OSD_Status = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "OSD_Status", 0);
                RegDisplayFeatureStatus = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayFeatureStatus", 1);
                // The single-color keyboard state is read only on project 9 with that keyboard;
                // elsewhere SingleColorKBBLOnOff stays 1.
                if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)
                {
                    SingleColorKBBLOnOff = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "SingleColorKBBLOnOff", 1);
                }
            }
            catch
            {
                RegDisplayFeatureStatus = 1;
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "SilentMode", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "USBCharger", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "dGPU", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "OSD_Status", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "RGBLB_S3", 0, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayFeatureStatus", 1, RegistryValueKind.DWord);
                if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)
                {
                    Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "SingleColorKBBLOnOff", 1, RegistryValueKind.DWord);
                    SingleColorKBBLOnOff = 1;
                }
            }

            byte status = 0;
            // The Windows-key lock shown here comes from the EC, not the registry, so it reflects
            // the hardware at load time.
            App.IOdrvEC.READ(1896, ref status);
            //Bit0: WINKEY_MODE_STS
            //Bit1: LIGHT_LOGO_STS

            if ((status & 0x01) == 0x1)
            {
                Utility.FastSwitchLog("WinKey Lock");
                WinKeySW = true;
                imgWinKey.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
            }
            else
            {
                Utility.FastSwitchLog("WinKey UnLock");
                WinKeySW = false;
                imgWinKey.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
            }
            // InitKBL and InitLightBar set their images before the check below. The light-effect
            // group collapses when both rows are anything other than Visible, so Hidden counts
            // too.
            InitKBL();
            if (MainWindow.instance.SupportLightbar == 0 && MainWindow.instance.SupportRGBLB == 255)//hide LIGHT EFFECT
            {
                this.grid_LB.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                InitLightBar();
            }
            if (this.grid_KBL.Visibility != System.Windows.Visibility.Visible && this.grid_LB.Visibility != System.Windows.Visibility.Visible)
            {
                this.grid_LightEffect.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The EC bit is written in both states, so the hardware matches the registry after
            // every load.
            if (RegUSBCharger == 1)
            {
                imgUSBCharge.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                USBChargeOn();
                USBCharge = true;
            }
            else
            {
                imgUSBCharge.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                USBChargeOff();
                USBCharge = false;
            }

            // Only the image and the field are restored for the discrete GPU; no SetNVCtrlPanel
            // call is made here.
            if (RegdGPU == 1)
            {
                Utility.FastSwitchLog("dGPU ON");
                dGPUSw = true;
                imgMaxGPU.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
            }
            else
            {
                Utility.FastSwitchLog("dGPU OFF");
                dGPUSw = false;
                imgMaxGPU.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
            }

            // Uses the same mapping as GridOSD_MouseDown: 1 stops the osd object and 0 starts it.
            if (OSD_Status == 1)
            {
                OSDSW = true;
                imgOSD.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                MainWindow.instance.osd.Stop();
            }
            else
            {
                OSDSW = false;
                imgOSD.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                MainWindow.instance.osd.Start();
            }

            if (RegDisplayFeatureStatus == 1)
            {
                DisplayFeatureSW = true;
                imgDisplayFeature.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
            }
            else
            {
                DisplayFeatureSW = false;
                imgDisplayFeature.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
            }

            Utility.FastSwitchLog("Dispaly Mode " + cDisplayMode.ToString());
            // With presets on, only the saved mode's radio image is set to focus, and that preset
            // is applied. Mode 0 is applied directly; modes 1 to 4 go through their dialog's
            // LoadSetting. With presets off, DisplayFeatureDisable greys all five and no preset is
            // applied.
            if (RegDisplayFeatureStatus == 1)
            {
                switch (cDisplayMode)//0: standard, 1: gaming, 2: video, 3: read, 4: custom
                {
                    case 0:
                        imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                        SetDisplayStandardMode();
                        break;
                    case 1:
                        imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                        cDisplayGamingModeSetting.LoadSetting();
                        break;
                    case 2:
                        imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                        cDisplayVideoModeSetting.LoadSetting();
                        break;
                    case 3:
                        imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                        cDisplayReadModeSetting.LoadSetting();
                        break;
                    case 4:
                        imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                        cDisplayCustomModeSetting.LoadSetting();
                        break;
                }
            }
            else
            {
                DisplayFeatureDisable();
            }
            // Must come after the mode and feature reads, because it decides from cDisplayMode and
            // RegDisplayFeatureStatus which settings icon to show.
            ToggleDisplayAdvancedSettingVisibility();

            // Project 9 never shows the game-mode row, so btnGameModeOn_Click and
            // btnGameModeOff_Click cannot be reached from it there.
            if(MainWindow.instance.m_ProjectID == 9)
            {
                this.grid_GameMode.Visibility = Visibility.Collapsed;
            }
        }
        #region Write_Support_BYTE
        /// <summary>
        /// ORs 0x03 into EC offset 1894 and keeps the other bits. For example, 0x44 becomes 0x47,
        /// and a byte that already has both bits is written back unchanged.
        /// </summary>
        void Write_Support_BYTE()
        {
            byte current = 0;
            App.IOdrvEC.READ(1894, ref current);
            byte outbyte = (byte)(current | (byte)(0x03));
            App.IOdrvEC.WRITE(1894, outbyte);
        }
        #endregion
        #region USBChargeOn
        /// <summary>
        /// Read-modify-write of bit 4 (0x10) at EC offset 1895. The bit is cleared and then added
        /// back, so 0x25 is written as 0x35 and the other bits survive.
        /// </summary>
        void USBChargeOn()
        {
            byte current = 0;
            App.IOdrvEC.READ(1895, ref current);
            byte tmp = (byte)(current & ~(0x10));
            App.IOdrvEC.WRITE(1895, (byte)(0x10 + tmp));
        }
        #endregion
        #region USBChargeOff
        /// <summary>
        /// Clears bit 4 at offset 1895 and writes the rest back, so 0x35 becomes 0x25. If the bit
        /// is already clear, the same byte is written.
        /// </summary>
        void USBChargeOff()
        {
            byte current = 0;
            App.IOdrvEC.READ(1895, ref current);
            byte tmp = (byte)(current & ~(0x10));
            App.IOdrvEC.WRITE(1895, tmp);
        }
        #endregion
        #region WinKeyOnOff
        /// <summary>
        /// Clears and then adds bit 0 at offset 1895, so the written byte always has bit 0 set:
        /// 0x30 becomes 0x31. Callers read the lock state from bit 0 at offset 1896, not from this
        /// byte.
        /// </summary>
        void WinKeyOnOff()
        {
            byte current = 0;
            App.IOdrvEC.READ(1895, ref current);
            byte tmp = (byte)(current & ~(0x01));
            App.IOdrvEC.WRITE(1895, (byte)(0x01 + tmp));
        }
        #endregion
        #region LightBarOnOff
        /// <summary>
        /// Same pattern with bit 1 (0x02) at offset 1895, so 0x30 is written as 0x32. InitLightBar
        /// shows the light from bit 1 at offset 1896, not from this byte.
        /// </summary>
        void LightBarOnOff()
        {
            byte current = 0;
            App.IOdrvEC.READ(1895, ref current);
            byte tmp = (byte)(current & ~(0x02));
            App.IOdrvEC.WRITE(1895, (byte)(0x02 + tmp));
        }
        #endregion
        #region InitKBL()
        /// <summary>
        /// Sets the keyboard-light image. For the single-color keyboard it also drives the
        /// hardware. The RGB path only mirrors MainWindow.instance.g_KBBLOnOff, and returns without
        /// touching the image when that value is status_disable.
        /// </summary>
        public void InitKBL()
        {
            if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)
            {
                if (SingleColorKBBLOnOff == 1)
                {
                    imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                }
                else
                {
                    imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                }
                Utility.FastSwitchLog("FastSwitch | InitKBL | call SetPower()");
                // Power is applied from SingleColorKBBLOnOff on every call, whatever state the
                // keyboard is already in.
                SingleColorKeyboardCtrl.SetPower(SingleColorKBBLOnOff);
                if (SingleColorKBBLOnOff == 1)
                {
                    // Assigning BacklightLevel to itself runs its getter and then its setter, so
                    // the stored level is written again after power-on. EcBacklightLevel then
                    // receives the same value.
                    SingleColorKeyboardCtrl.BacklightLevel = SingleColorKeyboardCtrl.BacklightLevel;
                    SingleColorKeyboardCtrl.EcBacklightLevel = SingleColorKeyboardCtrl.BacklightLevel;
                }
            }
            else
            {
                if (MainWindow.instance.g_KBBLOnOff == MyDefine.status_disable)
                {
                    return;
                }
                if (MainWindow.instance.g_KBBLOnOff == MyDefine.status_on)
                {
                    imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                }
                else
                {
                    imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                }
            }
        }
        #endregion
        #region Resume()
        public void Resume()
        {
            Utility.FastSwitchLog("----------" + Utility.GetTime() + "----------");
            Utility.FastSwitchLog("Resume");
            // A read failure is only logged. The fields keep their previous values, so USB
            // charging is re-applied from the last known state.
            try
            {
                RegdGPU = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "dGPU", 0);
                RegUSBCharger = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "USBCharger", 0);
            }
            catch
            {
                Utility.FastSwitchLog("Resume read registry fail");
            }
            // The support bits are set again before any other EC write in this method.
            Write_Support_BYTE();
            // Only the on state is pushed again; when charging is off, the EC bit is left as it
            // is.
            if (RegUSBCharger == 1)
            {
                USBChargeOn();
            }
            // InitLightBar only refreshes the image; it does not drive the light bar.
            InitLightBar();
            if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)
            {
                try
                {
                    // If the read fails, SingleColorKBBLOnOff keeps its current value, and InitKBL
                    // re-applies power and level from it.
                    SingleColorKBBLOnOff = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "SingleColorKBBLOnOff", 1);
                }
                catch { }
                InitKBL();
            }
        }
        #endregion
        #region InitLightBar
        /// <summary>
        /// With SupportRGBLB 255 the image follows bit 1 of EC offset 1896. Otherwise it follows
        /// g_LightBarOnOff, and any value other than status_on, including status_disable, shows as
        /// off.
        /// </summary>
        public void InitLightBar()
        {
            if (MainWindow.instance.SupportRGBLB == 255)
            {
                byte status = 0;
                App.IOdrvEC.READ(1896, ref status);
                if ((status & 0x2) == 0x2)
                {
                    imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                }
                else
                {
                    imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                }
            }
            else
            {
                if (MainWindow.instance.g_LightBarOnOff == MyDefine.status_on)
                {
                    imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                }
                else
                {
                    imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                }
            }
        }
        #endregion
        /// <summary>
        /// Sends the Windows-key request bit through WinKeyOnOff; imgWinKey and WinKeySW are
        /// assigned only in LoadSetting, from the EC.
        /// </summary>
        private void imgWinKey_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("----------" + Utility.GetTime() + "----------");
            Utility.FastSwitchLog("WinKey Down");
            WinKeyOnOff();
        }
        #region imgKBL_SetUiStatus()
        /// <summary>
        /// Updates the image, the field and the registry for the single-color keyboard without
        /// calling SetPower. A status other than 0 or 1 leaves the field unchanged and writes that
        /// old value again. On other hardware the method does nothing.
        /// </summary>
        public void imgKBL_SetUiStatus(int status)//0:off, 1:on
        {
            if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)//N150ZU
            {
                switch (status)
                {
                    case 0:
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                        SingleColorKBBLOnOff = 0;
                        break;
                    case 1:
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                        SingleColorKBBLOnOff = 1;
                        break;
                }
                SetSingleColorKBBLOnOff_Registry(SingleColorKBBLOnOff);//write registry setting
            }
        }
        #endregion
        private void imgKBL_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored unless MainWindow.instance.PowerOn_Flag is true.
            if (MainWindow.instance.PowerOn_Flag == true)
            {
                Utility.FastSwitchLog("[imgKBL_MouseDown]");
                // Single-color path: flip the field, save it, set power, and on turn-on read the
                // level and assign it back so the stored level is applied again.
                if (MainWindow.instance.m_ProjectID == 9 && MainWindow.instance.SupportSingleColorKeyboard == 1)
                {
                    // Any value other than 1, including -1, counts as off, so a click from that
                    // state turns the keyboard on.
                    if (SingleColorKBBLOnOff != 1)//turn keyboard on
                    {
                        Utility.FastSwitchLog("[imgKBL_MouseDown] SingleColorKeyboard ON");
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                        SingleColorKBBLOnOff = 1;
                    }
                    else//turn keyboard off
                    {
                        Utility.FastSwitchLog("[imgKBL_MouseDown] SingleColorKeyboard OFF");
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                        SingleColorKBBLOnOff = 0;
                    }
                    SetSingleColorKBBLOnOff_Registry(SingleColorKBBLOnOff);
                    SingleColorKeyboardCtrl.SetPower(SingleColorKBBLOnOff);
                    if (SingleColorKBBLOnOff == 1)
                    {
                        Utility.FastSwitchLog("[imgKBL_MouseDown] | get BacklightLevel ----------------");
                        int backlevel = SingleColorKeyboardCtrl.BacklightLevel;
                        Utility.FastSwitchLog("[imgKBL_MouseDown] | set BacklightLevel ----------------");
                        SingleColorKeyboardCtrl.BacklightLevel = backlevel;
                    }
                }
                else
                {
                    if (MainWindow.instance.g_KBBLOnOff == MyDefine.status_disable)
                    {
                        return;
                    }
                    if (MainWindow.instance.g_KBBLOnOff == MyDefine.status_on)//turn keyboard off
                    {
                        Utility.FastSwitchLog("[imgKBL_MouseDown] RGB Keyboard OFF");
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                        MainWindow.instance.g_KBBLOnOff = MyDefine.status_off;
                    }
                    else//turn keyboard on
                    {
                        Utility.FastSwitchLog("[imgKBL_MouseDown] RGB Keyboard ON");
                        imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                        MainWindow.instance.g_KBBLOnOff = MyDefine.status_on;
                    }
                    // The first argument 0 selects the keyboard light; imgLightBar_MouseDown
                    // passes 1 to the same two calls. SetPowerOnHiddenTimer(1) is called only on
                    // this RGB path.
                    MainWindow.instance.Set_Light_OnOff_Layout(0, MainWindow.instance.g_KBBLOnOff);
                    MainWindow.instance.Set_Light_OnOff(0, MainWindow.instance.g_KBBLOnOff);
                    MainWindow.instance.SetPowerOnHiddenTimer(1);
                }
            }
        }
        private void imgLightBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("[imgLightBar_MouseDown]");
            // With SupportRGBLB 255 the click only writes the EC bit. The image is not changed
            // here, and g_LightBarOnOff keeps its value.
            if (MainWindow.instance.SupportRGBLB == 255)
            {
                if (MainWindow.instance.g_LightBarOnOff == MyDefine.status_disable)
                {
                    return;//don't change imgSource
                }
                // Any exception from the EC write is caught and only written to console output,
                // and the registry write below still runs.
                try
                {
                    LightBarOnOff();
                }
                catch
                {
                    Console.WriteLine("BarScroll_MyLightBarOnOff_Click failed");
                }
            }
            else
            {
                if (MainWindow.instance.g_LightBarOnOff == MyDefine.status_disable)
                {
                    return;//don't change imgsource
                }
                else
                {
                    if (MainWindow.instance.g_LightBarOnOff == MyDefine.status_on)//turn lightbar off
                    { 
                        MainWindow.instance.g_LightBarOnOff = MyDefine.status_off; 
                        imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative)); 
                    }
                    else//turn lightbar on
                    { 
                        MainWindow.instance.g_LightBarOnOff = MyDefine.status_on; 
                        imgLightBar.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative)); 
                    }
                    // Layout, light state and the OEM service all take the new g_LightBarOnOff;
                    // the welcome mode comes from MyLightBar.instance.
                    MainWindow.instance.Set_Light_OnOff_Layout(1, MainWindow.instance.g_LightBarOnOff);
                    MainWindow.instance.Set_Light_OnOff(1, MainWindow.instance.g_LightBarOnOff);
                    MyLightBar.instance.SetOEMService(MainWindow.instance.g_LightBarOnOff, MyLightBar.instance.g_WelcomeMode);
                }
            }
            // Reached on both paths unless status_disable returned early. On the 255 path the
            // unchanged g_LightBarOnOff is saved.
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "LightBarOnOff", MainWindow.instance.g_LightBarOnOff, RegistryValueKind.DWord);   
        }
        private void imgUSBCharge_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("USB Charger");
            // Each branch saves the new value before writing the EC bit, so the next LoadSetting
            // or Resume applies the same state. The field flips last.
            if (USBCharge == false)
            {
                Utility.FastSwitchLog("USB Charger ON");
                imgUSBCharge.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "USBCharger", 1, RegistryValueKind.DWord);
                USBChargeOn();
                USBCharge = true;
            }
            else
            {
                Utility.FastSwitchLog("USB Charger OFF");
                imgUSBCharge.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "USBCharger", 0, RegistryValueKind.DWord);
                USBChargeOff();
                USBCharge = false;
            }
        }
        private void imgdGPU_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("dGPU");
            // Turning on calls SetNVCtrlPanel(1) and saves 1; turning off calls it with 0 and
            // saves 0. In both cases the panel call comes before the image and registry updates.
            if (dGPUSw == false)
            {
                Utility.FastSwitchLog("dGPU ON");
                NVControlSetting.SetNVCtrlPanel(1);
                imgMaxGPU.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "dGPU", 1, RegistryValueKind.DWord);
                dGPUSw = true;
            }
            else
            {
                Utility.FastSwitchLog("dGPU OFF");
                NVControlSetting.SetNVCtrlPanel(0);
                imgMaxGPU.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "dGPU", 0, RegistryValueKind.DWord);
                dGPUSw = false;
            }
        }

        // button for Display performance
        public void SetDisplayStandardMode()
        {
            // Fixed standard preset: contrast 2, gamma 4, brightness (0, 0, 0). It is used for
            // mode 0, when presets are switched off, and by DisableGamingMode through the mode-0
            // replay in DisplayFeatureOn.
            Mysetting.SetContrast(2);
            Mysetting.SetGamma(4);
            Mysetting.SetBrightness(0, 0, 0);
        }
        private void imgStandard_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each preset handler focuses its own radio image, unfocuses the other four, applies
            // the preset, and sets cDisplayMode before ToggleDisplayAdvancedSettingVisibility
            // reads it, then saves the mode. None of them uses its arguments, so
            // DisplayFeatureEnable can call them with null.
            Utility.FastSwitchLog("Display Standard Mode");
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            SetDisplayStandardMode();
            cDisplayMode = 0;
            ToggleDisplayAdvancedSettingVisibility();
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 0, RegistryValueKind.DWord);
        }
        private void imgGaming_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("Display Gaming Mode");
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            // Passes the gaming preset to cDisplayGamingModeSetting.LoadSetting without showing
            // that dialog.
            cDisplayGamingModeSetting.LoadSetting();
            cDisplayMode = 1;
            ToggleDisplayAdvancedSettingVisibility();
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 1, RegistryValueKind.DWord);
        }
        private void imgVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("Display Video Mode");
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            // Same steps as the gaming handler for mode 2, using the video object's LoadSetting.
            cDisplayVideoModeSetting.LoadSetting();
            cDisplayMode = 2;
            ToggleDisplayAdvancedSettingVisibility();
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 2, RegistryValueKind.DWord);
        }
        private void imgRead_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("Display Read Mode");
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            // Same steps for mode 3, using the read object's LoadSetting.
            cDisplayReadModeSetting.LoadSetting();
            cDisplayMode = 3;
            ToggleDisplayAdvancedSettingVisibility();
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 3, RegistryValueKind.DWord);
        }
        private void imgCustomize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("Display Customize Mode");
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            // Same steps for mode 4, using the custom object's LoadSetting.
            cDisplayCustomModeSetting.LoadSetting();
            cDisplayMode = 4;
            ToggleDisplayAdvancedSettingVisibility();
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", 4, RegistryValueKind.DWord);
        }

        public void SetLightBarTextBlockName()
        {
            // With SupportRGBLB 255 the row is labelled with strProjectLight, otherwise with
            // strLightBar. FindResource throws if the key is missing from every merged dictionary.
            if (MainWindow.instance.SupportRGBLB != 255)
            {
                text_LB.Text = (string)this.FindResource("strLightBar");
            }
            else
            {
                text_LB.Text = (string)this.FindResource("strProjectLight");
            }
        }

        // control display signal toggle button
        public void DisPlayOFF()
        {
            // Sends the same DisplayOnOff(2) request as btnDisplay_Click but leaves btnDisplay
            // enabled.
            Mysetting.DisplayOnOff(2);
        }
        public bool BtnDisplayFlag = true;
        double BtnDisplayX, BtnDisplayY;
        private void btnDisplay_Click(object sender, RoutedEventArgs e)
        {
            // MainWindow enables the button again with the next input, which brings the display back.
            btnDisplay.IsEnabled = false;
            Mysetting.DisplayOnOff(2);
        }
        void ToggleDisplayAdvancedSettingVisibility()
        {
            // Hides all four settings icons first, then shows at most one. Hidden keeps each
            // icon's space, so the row does not shift. Mode 0 and any value outside 1 to 4 show
            // none.
            this.img_screensetting_Gaming.Visibility = System.Windows.Visibility.Hidden;
            this.img_screensetting_Video.Visibility = System.Windows.Visibility.Hidden;
            this.img_screensetting_Read.Visibility = System.Windows.Visibility.Hidden;
            this.img_screensetting_Customize.Visibility = System.Windows.Visibility.Hidden;
            if (RegDisplayFeatureStatus == 1)
            {
                switch (cDisplayMode)
                {
                    case 0:
                        break;
                    case 1:
                        this.img_screensetting_Gaming.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 2:
                        this.img_screensetting_Video.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 3:
                        this.img_screensetting_Read.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 4:
                        this.img_screensetting_Customize.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
        }

        private void GridOSD_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Turning OSDSW on stops MainWindow.instance.osd and saves 1; turning it off starts
            // the osd object and saves 0. Each branch also writes ON or OFF to osd.txt.
            if (OSDSW == false)
            {
                MainWindow.instance.osd.Stop();
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "OSD_Status", 1, RegistryValueKind.DWord);
                imgOSD.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                OSDSW = true;
                WriteOSDFile("ON");
            }
            else
            {
                MainWindow.instance.osd.Start();
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "OSD_Status", 0, RegistryValueKind.DWord);
                imgOSD.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
                OSDSW = false;
                WriteOSDFile("OFF");
            }
        }
        void WriteOSDFile(string status)
        {
            // FileMode.Create replaces any existing osd.txt in the shared documents folder, so the
            // file holds only the latest word, written in Encoding.Default.
            FileStream thisFile = new FileStream(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)+"\\osd.txt", FileMode.Create);
            StreamWriter thisWriter = new StreamWriter(thisFile, System.Text.Encoding.Default);
            thisWriter.Write(status);
            thisWriter.Close();
            thisFile.Close();
        }

        // switch screen setting
        private void imgDisplayFeatureSW_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DisplayFeatureSW picks the direction; both paths save the new status before changing
            // the images.
            if (DisplayFeatureSW == false)
            {
                DisplayFeatureOn();
            }
            else
            {
                DisplayFeatureOff();
            }
        }
        void DisplayFeatureDisable()
        {
            // Disabled images get no MouseDown, so no preset can be picked. Standard gets the
            // disabled radio image and the other four the unselected one. cDisplayMode is left
            // alone so it can be restored.
            imgStandard.IsEnabled = false;
            imgGaming.IsEnabled = false;
            imgRead.IsEnabled = false;
            imgVideo.IsEnabled = false;
            imgCustomize.IsEnabled = false;
            imgStandard.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnDisable, UriKind.Relative));
            imgGaming.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgVideo.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgRead.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            imgCustomize.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
        }
        void DisplayFeatureEnable()
        {
            imgStandard.IsEnabled = true;
            imgGaming.IsEnabled = true;
            imgRead.IsEnabled = true;
            imgVideo.IsEnabled = true;
            imgCustomize.IsEnabled = true;
            // Replays the saved mode's click handler, which redraws the radio images, applies the
            // preset, shows its settings icon and saves the mode again. A value outside 0 to 4
            // re-enables the images without selecting any.
            switch (cDisplayMode)
            {
                case 0:
                    imgStandard_MouseDown(imgStandard, null);
                    break;
                case 1:
                    imgGaming_MouseDown(imgGaming, null);
                    break;
                case 2:
                    imgVideo_MouseDown(imgVideo, null);
                    break;
                case 3:
                    imgRead_MouseDown(imgRead, null);
                    break;
                case 4:
                    imgCustomize_MouseDown(imgCustomize, null);
                    break;
            }
        }
        void DisplayFeatureOn()
        {
            // RegDisplayFeatureStatus must be 1 before DisplayFeatureEnable, because the replayed
            // handler calls ToggleDisplayAdvancedSettingVisibility, which shows no icon while it
            // is 0.
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayFeatureStatus", 1, RegistryValueKind.DWord);
            imgDisplayFeature.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
            DisplayFeatureSW = true;
            RegDisplayFeatureStatus = 1;
            DisplayFeatureEnable();
        }
        void DisplayFeatureOff()
        {
            // Saves 0, greys the presets, resets the display to the standard values and hides the
            // settings icons. RegDisplayFeatureStatus is set to 0 before the icon pass so every
            // icon stays hidden.
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayFeatureStatus", 0, RegistryValueKind.DWord);
            imgDisplayFeature.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOff, UriKind.Relative));
            DisplayFeatureSW = false;
            RegDisplayFeatureStatus = 0;
            DisplayFeatureDisable();
            SetDisplayStandardMode();
            ToggleDisplayAdvancedSettingVisibility();
        }

        // control gaming mode
        private void DisableGamingMode()
        {
            // cDisplayMode is set and saved before DisplayFeatureOn replays it. As a result the
            // standard preset is applied and presets are switched on even if they were off.
            cDisplayMode = 0;
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", cDisplayMode, RegistryValueKind.DWord);
            DisplayFeatureOn();
            byte status = 0;
            App.IOdrvEC.READ(1896, ref status);//1 means winkey lock
            // A WinKeyOnOff request is sent only when bit 0 of offset 1896 is set, which the
            // comment above calls locked.
            if ((status & 0x01) == 1)//WINKEY_MODE_CTRL should be unlocked
            {
                Utility.ComputerMonitorLog("[SetPerfMode] WinKey OFF");
                WinKeyOnOff();
            }
            #region backlight
            if (MainWindow.instance.m_ProjectID != 9)//bypass this section for N15BT0(ProjectID=9)
            {
                if (MainWindow.instance.cMyKBBL != null)
                {
                    // The RGB keyboard leaves gaming mode only when its control is enabled and the
                    // keyboard is on; otherwise nothing is sent to it.
                    if (MainWindow.instance.cMyKBBL.control_RGBKB.IsEnabled && MainWindow.instance.g_KBBLOnOff == MyDefine.status_on)
                    {
                        MainWindow.instance.cMyKBBL.control_RGBKB.EnableGamingMode(false);
                    }
                }
                else
                {
                    Utility.FastSwitchLog("DisableGamingMode: Error: kbbl page null");
                }
            }
            #endregion
            #region fan
            // The fan page is switched with arguments (1, 1) here and (0, 0) in EnableGamingMode,
            // and the power plan then goes to Balance.
            MainWindow.instance.cFanManagementPage2.SwithcToMode(1, 1);
            #endregion
            #region computermonitor
            if (MainWindow.instance.cComputerMonitorPage != null)
            {
                MainWindow.instance.cComputerMonitorPage.SetPerfMode(PowerPlan.Balance);
            }
            else
            {
                Utility.FastSwitchLog("DisableGamingMode: Error: computer monitor page null");
            }
            #endregion
        }
        private void EnableGamingMode()
        {
            // Mirror of DisableGamingMode: mode 1 is saved and replayed through DisplayFeatureOn,
            // so the gaming preset applies and presets are switched on.
            cDisplayMode = 1;
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", "DisplayMode", cDisplayMode, RegistryValueKind.DWord);
            DisplayFeatureOn();
            byte status = 0;
            App.IOdrvEC.READ(1896, ref status);//0 means winkey unlock
            // A WinKeyOnOff request is sent only when bit 0 is clear, so a key that is already
            // locked gets no request.
            if ((status & 0x01) == 0)
            {
                Utility.ComputerMonitorLog("[SetPerfMode] WinKey ON");
                WinKeyOnOff();
            }
            #region backlight
            if (MainWindow.instance.m_ProjectID != 9)//bypass this section for N15BT0(ProjectID=9)
            {
                if (MainWindow.instance.cMyKBBL != null)
                {
                    if (MainWindow.instance.cMyKBBL.control_RGBKB.IsEnabled)
                    {
                        // A keyboard that is off is first switched on through PowerOn(true, true),
                        // with its image and g_KBBLOnOff updated, before EnableGamingMode(true) is
                        // called.
                        if (MainWindow.instance.g_KBBLOnOff == MyDefine.status_off)
                        {
                            MainWindow.instance.g_KBBLOnOff = MyDefine.status_on;
                            imgKBL.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.toggleBarOn, UriKind.Relative));
                            MainWindow.instance.cMyKBBL.control_RGBKB.PowerOn(true, true);
                        }
                        MainWindow.instance.cMyKBBL.control_RGBKB.EnableGamingMode(true);
                    }
                }
                else
                {
                    Utility.FastSwitchLog("EnableGamingMode: Error: kbbl page null");
                }
            }
            #endregion
            #region fan
            MainWindow.instance.cFanManagementPage2.SwithcToMode(0, 0);
            #endregion
            #region computermonitor
            if (MainWindow.instance.cComputerMonitorPage != null)
            {
                MainWindow.instance.cComputerMonitorPage.SetPerfMode(PowerPlan.Gaming);
            }
            else
            {
                Utility.FastSwitchLog("EnableGamingMode: Error: computer monitor page null");
            }
            #endregion
        }
        /// <summary>
        /// Neither button checks the current mode, so a repeated click runs every step again,
        /// including the EC and registry writes.
        /// </summary>
        private void btnGameModeOn_Click(object sender, RoutedEventArgs e)
        {
            EnableGamingMode();
        }
        private void btnGameModeOff_Click(object sender, RoutedEventArgs e)
        {
            DisableGamingMode();
        }      

        #region customize
        void CustomizeInit()
        {

        }
        #endregion

        #region img_screensetting
        void img_screensetting_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shared by the four settings icons; the sender is the icon under the pointer. The
            // customized hover image is used when Utility.CheckFilePath finds it, otherwise the
            // built-in one.
            Image img = sender as Image;
            string imgPath = MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_screensetting_h;
            if (Utility.CheckFilePath(imgPath))
            {
                img.Source = BitmapFrame.Create(new Uri(imgPath, UriKind.Relative));
            }
            else
            {
                img.Source = new BitmapImage(new Uri("..\\Image\\GM\\btn-screensetting-h.png", UriKind.Relative));
            }
        }
        void img_screensetting_MouseLeave(object sender, MouseEventArgs e)
        {
            Image img = sender as Image;
            // Always restores the built-in normal image, even when a customized hover image was
            // shown.
            img.Source = new BitmapImage(new Uri("..\\Image\\GM\\btn-screensetting-n.png", UriKind.Relative));
        }
        void img_screensetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Utility.FastSwitchLog("Display Advanced Setting");
            // Shows the main window's mask, then opens the current mode's dialog modally;
            // ShowDialog blocks until it closes. Each open merges MainWindow.instance.Resources
            // into the dialog again, so repeated opens add more merged entries.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            Utility.FastSwitchLog("Display Mode " + cDisplayMode.ToString());
            // There is no case for mode 0, whose icon ToggleDisplayAdvancedSettingVisibility keeps
            // hidden.
            switch (cDisplayMode)//0: standard, 1: gaming, 2: video, 3: read, 4: custom
            {
                case 1:
                    cDisplayGamingModeSetting.LoadSetting();
                    cDisplayGamingModeSetting.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                    cDisplayGamingModeSetting.ShowDialog();
                    break;
                case 2:
                    cDisplayVideoModeSetting.LoadSetting();
                    cDisplayVideoModeSetting.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                    cDisplayVideoModeSetting.ShowDialog();
                    break;
                case 3:
                    cDisplayReadModeSetting.LoadSetting();
                    cDisplayReadModeSetting.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                    cDisplayReadModeSetting.ShowDialog();
                    break;
                case 4:
                    cDisplayCustomModeSetting.LoadSetting();
                    cDisplayCustomModeSetting.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                    cDisplayCustomModeSetting.ShowDialog();
                    break;
            }
        }
        #endregion
        #region set SingleColorKBBLOnOff registry
        void SetSingleColorKBBLOnOff_Registry(int status)
        {
            // Failures are swallowed, so the field and image can differ from the registry until
            // the next successful write.
            try
            {
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\FastSwitch", "SingleColorKBBLOnOff", status, RegistryValueKind.DWord);
            }
            catch
            {
            }
        }
        #endregion
        private void spDisplayPerfBtn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputes the gaps whenever the button row is resized. This also covers the first
            // layout, which the constructor's call sees with zero widths.
            AdjustDisplayPerfBtnSpace();
        }
        void AdjustDisplayPerfBtnSpace()
        {
            // Row width by language index: 670 for 0, 4, 5, 6 and 8; 645 for 1 to 3; 730 for 7, 9
            // and any other value. Where a customize target is checked, both branches give the
            // same width.
            switch (g_Lang)
            {
                case 0:

                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)//customized chassis
                        spDisplayPerf.MinWidth = 670;
                    else
                        spDisplayPerf.MinWidth = 670;//en-US

                    break;
                case 1:
                    spDisplayPerf.MinWidth = 645;//zh-CN
                    break;
                case 2:
                    spDisplayPerf.MinWidth = 645;//tr-TR
                    break;
                case 3:
                    spDisplayPerf.MinWidth = 645;//zh-TW
                    break;
                case 4:

                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)//customized chassis
                        spDisplayPerf.MinWidth = 670;
                    else
                        spDisplayPerf.MinWidth = 670;//de-DE

                    break;
                case 5:
                    spDisplayPerf.MinWidth = 670;//hu-HU
                    break;
                case 6:
                    spDisplayPerf.MinWidth = 670;//ko-KR
                    break;
                case 7:

                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                        spDisplayPerf.MinWidth = 730;
                    else
                        spDisplayPerf.MinWidth = 730;//ru-RU

                    break;
                case 8:

                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                        spDisplayPerf.MinWidth = 670;
                    else
                        spDisplayPerf.MinWidth = 670;//ja-JP

                    break;
                case 9:
                    spDisplayPerf.MinWidth = 730;//pl-PL
                    break;
                default:
                    spDisplayPerf.MinWidth = 730;//others
                    break;
            }

            // Before the first layout RenderSize.Width is 0, so the margins are left untouched
            // until a later call.
            if (spDisplayPerf_Standard.RenderSize.Width!=0)//if has outbound issue
            {
                // Spreads the width left over after the five buttons across the four gaps between
                // them. For example, MinWidth 670 with widths 120, 110, 100, 100 and 120 leaves
                // 120, giving a gap of 30.
                double _space = (spDisplayPerf.MinWidth - spDisplayPerf_Standard.RenderSize.Width - spDisplayPerf_Gaming.RenderSize.Width - spDisplayPerf_Video.RenderSize.Width - spDisplayPerf_Read.RenderSize.Width - spDisplayPerf_Customize.RenderSize.Width) / 4;
                // Longer text can push the buttons past MinWidth. The gap is then logged and
                // clamped to 0 instead of becoming a negative margin.
                if (_space < 0)
                {
                    Utility.FastSwitchLog("FastSwitch | AdjustDisplayPerfBtnSpace | g_Lang = " + g_Lang + ", _space = " + _space + ", set _space = 0");
                    _space = 0;
                }
                // The left margin goes on the last four buttons only, so Standard stays at the
                // start of the row.
                spDisplayPerf_Gaming.Margin = spDisplayPerf_Video.Margin = spDisplayPerf_Read.Margin = spDisplayPerf_Customize.Margin = new Thickness(_space, 0, 0, 0);
            }
        }
    }
}
