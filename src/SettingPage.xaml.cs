/*
 * Shows a settings dialog where the user picks the interface language, toggles the BootingShow
 * checkbox and sees the installed version, and stores those choices in the machine registry under
 * the OEM GamingCenter key. The constructor reads the registry and merges the matching language
 * resource dictionary. It then adjusts margins and font sizes for that language, hides options
 * according to the Target and CustomizeLang values, and copies the stored state into the controls.
 * Picking a language in the combo box restyles only this dialog. Btn_Save_Click writes the static
 * fields back and asks the main window and its pages to reload their language dictionaries. The
 * close handlers, the OOBE link and window_Closing all hide the main window's RecMaskBG overlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// Interaction logic for SettingPage.xaml
    /// </summary>
    public partial class SettingPage : System.Windows.Window
    {
        #region Calling by Outer Window
        /// <summary>
        /// Appended to the Uninstall key path in LoadRegistry to read the installed DisplayVersion.
        /// </summary>
        private static string SetupKey = "{B62409AB-421C-4004-BDFA-2CE25BDC9EFF}_is1";
        /// <summary>
        /// Version text shown after a "V" prefix; it stays "ERROR" when the registry read fails, so
        /// the label then reads "VERROR".
        /// </summary>
        private static string g_strVersion = "ERROR";
        /// <summary>
        /// Update-check flag; LoadRegistry clamps it to 0 or 1, and Btn_Save_Click writes it back
        /// as CheckUpdates, where any other value falls through the switch without a write.
        /// </summary>
        private static uint g_StartUpdate = 1;
        /// <summary>
        /// Static, so the selected language index outlives a single dialog instance; it is set from
        /// the registry at startup and from the combo box afterward, and is saved as the Language
        /// value.
        /// </summary>
        private static int g_selectedIndex = 0;
        /// <summary>
        /// Bit mask read in CheckCustomize; CustomizeLangType turns each of its low ten bits into
        /// the visibility of one language item.
        /// </summary>
        private int CustomizeLang = 0;
        /// <summary>
        /// Static 0/1 checkbox state. Clicks change it only in memory; it reaches the registry only
        /// when Save is pressed, though the static value carries over to the next dialog either
        /// way.
        /// </summary>
        private static int BootingShow = 0;

        /// <summary>
        /// The steps run in a fixed order. The dictionary and registry values must be loaded before
        /// InitializeComponentLayout copies g_strVersion, g_selectedIndex and BootingShow into the
        /// controls. CheckCustomize must set Target and hide combo items before the selection is
        /// applied, and Btn_Save_Click later relies on that Target. Assigning
        /// Combobox_lang.SelectedIndex there can raise SelectionChanged, which reloads the same
        /// dictionary.
        /// </summary>
        public SettingPage()
        {
            InitializeComponent();
            SetLanguageDictionary();
            LoadRegistry();
            CheckCustomize();
            InitializeComponentLayout();
            // Animation is a field initializer, so it already exists when the constructor body
            // reaches this call.
            Animation.WindowOpen80Percent(this);
            CustomizeTitle();
            InitCustomizedLayout();
        }

        #endregion

        /// <summary>
        /// Reads the Language DWORD and merges the matching XAML dictionary into this window.
        /// Values 0 to 9 each select one file and set g_selectedIndex to that same number. Any
        /// other value falls to the default branch, which is English with index 0. Each case also
        /// shifts left margins and the info font size so that the longer or shorter translated text
        /// fits.
        /// </summary>
        private void SetLanguageDictionary()
        {
            string Language = "en-US";
            int LanguageType = 0;
            try
            {
                // A value that is not an int makes this cast throw. The empty catch then leaves
                // LanguageType at 0, so English is used.
                LanguageType = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter",
                    "Language", 0);
            }
            catch
            {
            }

            ResourceDictionary Dictionary = new ResourceDictionary();

            // Four cases (0, 4, 7, 8) load a variant file when CustomizeTarget equals the enum
            // value named in their condition, but keep the same language code and index. For
            // example, 4 with that target loads de-DE-BRATEVEL.xaml and still records "de-DE" and
            // index 4.
            switch (LanguageType)
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {
                        Dictionary.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    }
                    Language = "en-US";
                    g_selectedIndex = 0;
                    // Most languages use a left margin of 61; only tr-TR uses 33 here. The first
                    // two labels keep their laid-out top margin, while Text_About's top margin is
                    // fixed at 183.
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    // Info font size: 14 for en-US, zh-CN, tr-TR, zh-TW and de-DE; 13 for ja-JP;
                    // 12 for hu-HU, ko-KR, ru-RU and pl-PL.
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 1:
                    Dictionary.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    Language = "zh-CN";
                    g_selectedIndex = 1;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 2:
                    Dictionary.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    Language = "tr-TR";
                    g_selectedIndex = 2;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(33, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(33, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(33, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 3:
                    Dictionary.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    Language = "zh-TW";
                    g_selectedIndex = 3;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {
                        Dictionary.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    }
                    Language = "de-DE";
                    g_selectedIndex = 4;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 5:
                    Dictionary.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    Language = "hu-HU";
                    g_selectedIndex = 5;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 6:
                    Dictionary.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    Language = "ko-KR";
                    g_selectedIndex = 6;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                    {
                        Dictionary.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    }
                    Language = "ru-RU";
                    g_selectedIndex = 7;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                    {
                        Dictionary.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    }
                    Language = "ja-JP";
                    g_selectedIndex = 8;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 13;
                    break;
                case 9:
                    Dictionary.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    Language = "pl-PL";
                    g_selectedIndex = 9;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                default:
                    Dictionary.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    Language = "en-US";
                    g_selectedIndex = 0;
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, text_DisplaySetting.Margin.Top, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
            }

            // For this one customize target, Utility.LoadLanguageFromRegistry adds strings for the
            // chosen language code. The dictionary is passed by ref, so the call may replace the
            // instance that gets merged below.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(Language, ref Dictionary, "GamingCenter");
            }

            // WPF looks up a key in the last-added merged dictionary first, so strings from this
            // dictionary take precedence over any merged earlier.
            this.Resources.MergedDictionaries.Add(Dictionary);
        }

        /// <summary>
        /// Reads the installed version, the CheckUpdates flag and BootingShow in one try block.
        /// </summary>
        private void LoadRegistry()
        {
            int checkUpdate = 1;
            try
            {
                string getver = (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine,
                    "\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + SetupKey, "DisplayVersion", "ERROR");
                checkUpdate = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine,
                    "\\OEM\\GamingCenter", "CheckUpdates", 1);
                BootingShow = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine,
                    "\\OEM\\GamingCenter", "BootingShow", 0);

                // Keeps the flag at 0 or 1. For example, a stored 2 is rewritten as 1 in the
                // registry and used as 1.
                if (checkUpdate < 0 || checkUpdate > 1)
                {
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter",
                        "CheckUpdates", 1, RegistryValueKind.DWord);
                    checkUpdate = 1;
                }

                // The version and update flag are committed only after every read above has
                // succeeded, so a failure leaves neither of them half-updated.
                g_strVersion = getver.ToString();
                g_StartUpdate = (uint)checkUpdate;
            }
            catch
            {
                // On any failure, the registry values CheckUpdates and BootingShow are reset to 1
                // and 0. BootingShow in memory keeps whatever value it held when the exception
                // occurred.
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter",
                    "CheckUpdates", 1, RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter",
                    "BootingShow", 0, RegistryValueKind.DWord);
                g_strVersion = "ERROR";
                g_StartUpdate = 1;
            }
        }

        /// <summary>
        /// Copies the loaded state into the controls. A BootingShow value other than 0 or 1 matches
        /// no case and leaves the checkbox image as laid out in XAML.
        /// </summary>
        private void InitializeComponentLayout()
        {
            text_Version.Text = "V" + g_strVersion; ;
            Combobox_lang.SelectedIndex = g_selectedIndex;
            switch (BootingShow)
            {
                case 0:
                    // TryFindResource returns null instead of throwing when the key is missing, so
                    // a missing image key leaves the control empty.
                    imgCheckBox.Source = (ImageSource)TryFindResource("Checkbox_u");
                    break;
                case 1:
                    imgCheckBox.Source = (ImageSource)TryFindResource("Checkbox_c");
                    break;
            }
        }

        /// <summary>
        /// Lets the user move the dialog by dragging its background.
        /// </summary>
        private void BackgroundGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {

            this.DragMove();
        }

        /// <summary>
        /// This handler and the next swap the close icon between its hover image and its normal
        /// image.
        /// </summary>
        private void imgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            imgClose.Source = (ImageSource)TryFindResource("BtnPopupClose_h");
        }

        private void imgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            imgClose.Source = (ImageSource)TryFindResource("BtnPopupClose_n");
        }

        /// <summary>
        /// Closes without saving, so the registry is unchanged. The static g_selectedIndex and
        /// BootingShow still hold any unsaved choice for the next dialog instance.
        /// </summary>
        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;
            if (MainWindow.instance.SupportAnimation == 1)
            {
                this.Close();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Persists the choices to the registry, refreshes language resources across the main
        /// window and its pages, signals the tray, and closes the dialog.
        /// </summary>
        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;
            // Only 0 and 1 are written; any other value skips the write.
            switch (g_StartUpdate)
            {
                case 0:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "CheckUpdates", 0, RegistryValueKind.DWord);
                    break;
                case 1:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "CheckUpdates", 1, RegistryValueKind.DWord);
                    break;
            }
            // Writes the index under the same 0 to 9 numbering that SetLanguageDictionary reads.
            // An index of -1, meaning no selection, matches no case, so nothing is written.
            switch (g_selectedIndex)
            {
                case 0:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 0, RegistryValueKind.DWord);
                    break;
                case 1:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 1, RegistryValueKind.DWord);
                    break;
                case 2:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 2, RegistryValueKind.DWord);
                    break;
                case 3:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 3, RegistryValueKind.DWord);
                    break;
                case 4:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 4, RegistryValueKind.DWord);
                    break;
                case 5:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 5, RegistryValueKind.DWord);
                    break;
                case 6:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 6, RegistryValueKind.DWord);
                    break;
                case 7:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 7, RegistryValueKind.DWord);
                    break;
                case 8:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 8, RegistryValueKind.DWord);
                    break;
                case 9:
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 9, RegistryValueKind.DWord);
                    break;
            }

            // Written as-is, so whatever value is in memory is stored, including one left over
            // from a failed load.
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "BootingShow", BootingShow, RegistryValueKind.DWord);

            // The registry writes above come first, so every refresh call below runs after the new
            // values are stored.
            MainWindow.instance.SetLanguageDictionary();
            MainWindow.instance.cComputerMonitorPage.SetLanguageDictionary();

            // Project ID 9 skips both the keyboard and the light-bar refresh. Otherwise the
            // keyboard page is refreshed only while its control_RGBKB is enabled, and the light
            // bar only when SupportRGBLB is not 255.
            if (MainWindow.instance.m_ProjectID != 9)
            {
                if (MainWindow.instance.cMyKBBL.control_RGBKB.IsEnabled)
                {
                    MainWindow.instance.cMyKBBL.SetLanguageDictionary();
                }
            }

            if (MainWindow.instance.m_ProjectID != 9)
            {
                if (MainWindow.instance.SupportRGBLB != 255)
                {
                    MainWindow.instance.cMyLightBar.SetLanguageDictionary();
                    MainWindow.instance.SetLightBarBtnLanguage();
                    MyLightBar.instance.SetLightBarSettingLanguage();
                }
            }

            // A SupportMyFan3 value of 1 refreshes the two newer fan pages and 0 refreshes the
            // older one; any other value refreshes neither.
            if (MainWindow.instance.SupportMyFan3 == 1)
            {
                MainWindow.instance.cFanPowerSettingPage.SetLanguageDictionary();
                MainWindow.instance.cFanManagementPage2.SetLanguageDictionary();
            }
            else if (MainWindow.instance.SupportMyFan3 == 0)
            {
                MainWindow.instance.cFanManagementPage.SetLanguageDictionary();
            }

            // The fast-switch page and its four display-mode setting panels are always refreshed,
            // whatever features are supported.
            MainWindow.instance.cFastSwitchPage.SetLanguageDictionary();
            FastSwitchPage.instance.SetLightBarTextBlockName();

            MainWindow.instance.cFastSwitchPage.cDisplayGamingModeSetting.SetLanguageDictionary();
            MainWindow.instance.cFastSwitchPage.cDisplayReadModeSetting.SetLanguageDictionary();
            MainWindow.instance.cFastSwitchPage.cDisplayVideoModeSetting.SetLanguageDictionary();
            MainWindow.instance.cFastSwitchPage.cDisplayCustomModeSetting.SetLanguageDictionary();

            // The Target string read in CheckCustomize decides which customize layout method
            // reapplies its text; any other Target skips both.
            if(Target.Equals("Customize"))
            {
                MainWindow.instance.GmCustomize.SetCustomizeLayout();
            }
            else if (Target.Equals("Welvolin"))
            {
                MainWindow.instance.GmCustomize.SetVelbelioStringLayout();
            }

            // Sets Triggle under TraySetLanguage to 1. A failure is ignored so the dialog still
            // closes.
            try
            {
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\TraySetLanguage",
                    "Triggle", 1, RegistryValueKind.DWord);
            }
            catch
            {
            }

            this.Close();
        }

        /// <summary>
        /// Applies the picked language to this dialog at once; nothing is stored until Save. An
        /// index of -1 matches no case and merges a dictionary with no Source. For the
        /// registry-language target it also passes the initial "en-US" code.
        /// </summary>
        private void Combobox_lang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string Language = "en-US";
            g_selectedIndex = Combobox_lang.SelectedIndex;
            ResourceDictionary Dictionary = new ResourceDictionary();
            switch (g_selectedIndex)
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {
                        Dictionary.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    }
                    Language = "en-US";
                    // Unlike the constructor, this sets text_DisplaySetting's top margin to 85.
                    // Left margins are 61, except 33 for tr-TR and 30 for de-DE.
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 1:
                    Dictionary.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    Language = "zh-CN";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 2:
                    Dictionary.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    Language = "tr-TR";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(33, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(33, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(33, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 3:
                    Dictionary.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    Language = "zh-TW";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {

                        Dictionary.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);

                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    }
                    Language = "de-DE";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(30, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(30, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(30, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 14;
                    break;
                case 5:
                    Dictionary.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    Language = "hu-HU";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 6:
                    Dictionary.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    Language = "ko-KR";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                    {
                        Dictionary.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    }
                    Language = "ru-RU";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                    {
                        Dictionary.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        Dictionary.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    }
                    Language = "ja-JP";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 13;
                    break;
                case 9:
                    Dictionary.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    Language = "pl-PL";
                    text_DisplaySetting.Margin = new System.Windows.Thickness(61, 85, 0, 0);
                    text_Lang.Margin = new System.Windows.Thickness(61, text_Lang.Margin.Top, 0, 0);
                    Text_About.Margin = new System.Windows.Thickness(61, 183, 0, 0);
                    text_DisplaySettingInfo.FontSize = 12;
                    break;
            }

            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(Language, ref Dictionary, "GamingCenter");
            }

            this.Resources.MergedDictionaries.Add(Dictionary);
        }

        /// <summary>
        /// Animates the window's Height from its current value down to 0. The Completed handler
        /// then closes the window.
        /// </summary>
        private void WindowCloseAnimation(Window window)
        {
            DoubleAnimation heightAnimation = new DoubleAnimation();
            heightAnimation.From = window.Height;
            heightAnimation.To = 0;
            // "0:0:0.6" parses as zero hours, zero minutes and 0.6 seconds.
            heightAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0.6"));
            heightAnimation.Completed += new EventHandler(closeWindow_Completed);
            window.BeginAnimation(Window.HeightProperty, heightAnimation);
        }

        private void closeWindow_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the OOBE window: it reuses the existing one when g_OOBEWndFlag is true and
        /// otherwise starts a new run with false. The dialog then hides the overlay and closes
        /// without saving.
        /// </summary>
        private void Text_View_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Utility.Log("Text_View_MouseDown to Launch OOBE");
            if (GMCallOOBE.g_OOBEWndFlag == true)
            {
                GMCallOOBE.cOOBEWnd.Show();
            }
            else
            {
                GMCallOOBE.RunOOBE(false);
            }
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;
            this.Close();
        }

        /// <summary>
        /// Starts empty, so if the registry read in CheckCustomize throws, the final else branch
        /// handles the layout.
        /// </summary>
        private string Target = "";
        private CustomAnimation Animation = new CustomAnimation();
        /// <summary>
        /// Application startup directory, taken from Windows Forms.
        /// </summary>
        private string path = System.Windows.Forms.Application.StartupPath;
        /// <summary>
        /// Reads Target and the CustomizeLang mask, then picks one of three layouts. Because both
        /// reads share one try block, a failure on the first read also leaves CustomizeLang unread.
        /// </summary>
        private void CheckCustomize()
        {
            try
            {
                Target = (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter",
                    "Target", "Welvolin");
                
                CustomizeLang = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\Customize",
                    "CustomizeLang", 0);
            }
            catch
            {
                
            }


            // "STD" hides the OOBE text and link, shrinks the window to 300 high and moves Save up
            // to a top margin of 230.
            if (Target.Equals("STD"))
            {
                Text_OOBE.Visibility = Visibility.Hidden;
                Text_View.Visibility = Visibility.Hidden;
                this.Height = 300;
                Btn_Save.Margin = new Thickness(145, 230, 0, 0);

            }
            else if (Target.Equals("Welvolin"))
            {
                // Shows the OOBE link and collapses language items 3 to 10, leaving only items 1
                // and 2 selectable.
                Text_OOBE.Visibility = Visibility.Visible;
                Text_View.Visibility = Visibility.Visible;
                ComboBoxItem_lang_3.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_4.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_5.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_6.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_7.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_8.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_9.Visibility = Visibility.Collapsed;
                ComboBoxItem_lang_10.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Any other Target, including the empty value after a failed read, gets the STD
                // layout plus mask filtering. If CustomizeLang is still 0, every language item is
                // collapsed.
                Text_OOBE.Visibility = Visibility.Hidden;
                Text_View.Visibility = Visibility.Hidden;
                this.Height = 300;
                Btn_Save.Margin = new Thickness(145, 230, 0, 0);

                CustomizeLangType(CustomizeLang);
            }
        }

        /// <summary>
        /// 語言設定為選項時，點右上角關閉視窗，忽略此選項
        /// </summary>
        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs while the window closes, so the overlay is hidden even on routes that do not
            // hide it themselves.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Builds a relative URI from the customize folder, a logo subfolder and a configured file
        /// name. Any failure, such as a missing file, is swallowed and the title image stays as
        /// laid out.
        /// </summary>
        private void CustomizeTitle()
        {
            try
            {
                imgTitle.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path 
                    + @"\logo\" + MainWindow.instance.GmCustomize.Window_Title_BG_400, UriKind.Relative));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bit n of type (counting from 0) controls ComboBoxItem_lang_(n+1), for bits 0 to 9;
        /// higher bits are ignored. For a negative type, Convert.ToString already returns all 32
        /// two's-complement digits, so the padding adds nothing and the positions still line up.
        /// </summary>
        private void CustomizeLangType(int type)
        {
            // Example: type 5 becomes "101", padded to 32 characters. That gives data[31] = '1'
            // and data[29] = '1', so only items 1 and 3 become visible.
            char[] data = Convert.ToString(type, 2).PadLeft(32, '0').ToArray();

            // Every item is collapsed first, so after the checks below only items whose bit is set
            // are visible.
            ComboBoxItem_lang_1.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_2.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_3.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_4.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_5.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_6.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_7.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_8.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_9.Visibility = Visibility.Collapsed;
            ComboBoxItem_lang_10.Visibility = Visibility.Collapsed;

            if (data[31] == '1')
            {
                ComboBoxItem_lang_1.Visibility = Visibility.Visible;
            }
            if (data[30] == '1')
            {
                ComboBoxItem_lang_2.Visibility = Visibility.Visible;
            }
            if (data[29] == '1')
            {
                ComboBoxItem_lang_3.Visibility = Visibility.Visible;
            }
            if (data[28] == '1')
            {
                ComboBoxItem_lang_4.Visibility = Visibility.Visible;
            }
            if (data[27] == '1')
            {
                ComboBoxItem_lang_5.Visibility = Visibility.Visible;
            }
            if (data[26] == '1')
            {
                ComboBoxItem_lang_6.Visibility = Visibility.Visible;
            }
            if (data[25] == '1')
            {
                ComboBoxItem_lang_7.Visibility = Visibility.Visible;
            }
            if (data[24] == '1')
            {
                ComboBoxItem_lang_8.Visibility = Visibility.Visible;
            }
            if (data[23] == '1')
            {
                ComboBoxItem_lang_9.Visibility = Visibility.Visible;
            }
            if (data[22] == '1')
            {
                ComboBoxItem_lang_10.Visibility = Visibility.Visible;
            }
        }

        private void InitCustomizedLayout()
        {
        }

        /// <summary>
        /// Toggles the checkbox: 1 becomes 0, and any other value becomes 1. The image follows the
        /// new state; the registry is written only by Btn_Save_Click.
        /// </summary>
        private void imgCheckBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BootingShow == 1)
            {
                imgCheckBox.Source = (ImageSource)TryFindResource("Checkbox_u");
                BootingShow = 0;
            }
            else
            {
                imgCheckBox.Source = (ImageSource)TryFindResource("Checkbox_c");
                BootingShow = 1;
            }
        }
    }
}
