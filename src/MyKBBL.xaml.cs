/*
 * Hosts the RGB keyboard control control_RGBKB and drives its language and power from registry
 * values. The constructor stores itself in the static instance. When control_RGBKB is enabled, it
 * also loads a language resource dictionary chosen by the Language value and
 * MainWindow.instance.CustomizeTarget. Resume reads the stored Power value into
 * MainWindow.instance.g_KBBLOnOff and switches the control to match. Suspend switches the control
 * off without touching that value, so a later Resume restores the stored state.
 * MainWindow.instance must be set before this constructor runs with an enabled control, because
 * SetLanguageDictionary reads it on every path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop; 
using System.Windows.Threading;
using System.Timers;

namespace GamingCenter
{
    /// <summary>
    /// MyKBBL.xaml 的互動邏輯
    /// </summary>
    public partial class MyKBBL : UserControl
    {
        /// <summary>
        /// Set at the end of each constructor call, so it refers to the most recently created
        /// MyKBBL.
        /// </summary>
        public static MyKBBL instance = null;

        public MyKBBL()
        {
            InitializeComponent();

            // When control_RGBKB is disabled, no language dictionary is merged into this control's
            // resources.
            if (control_RGBKB.IsEnabled)
            {
                SetLanguageDictionary();
            }
            instance = this;
        }
        public void SetLanguageDictionary()
        {
            string culture = "en-US";
            int language = 1;
            try
            {
                // Any failure of the read or the int cast is swallowed, leaving language at 1,
                // which selects zh-CN.
                language = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 1);
            }
            catch
            { }

            ResourceDictionary dict = new ResourceDictionary();
            switch (language)
            {
                case 0: //English
                    // customizeId is declared in this case, but its scope is the whole switch
                    // block, so cases 4, 7 and 8 assign it without declaring it again.
                    int customizeId = MainWindow.instance.CustomizeTarget;
                    if (customizeId == Customize.BRATEVEL)
                    {
                        dict.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    }
                    culture = "en-US";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 1: //Chinese
                    dict.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    culture = "zh-CN";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 2: //Turkey
                    dict.Source = new Uri(@"..\Language\tr-Tr.xaml", UriKind.Relative);
                    culture = "tr-TR";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 3: //Chinese_TW
                    dict.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    culture = "zh-TW";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 4: //DE-DE
                    customizeId = MainWindow.instance.CustomizeTarget;
                    if (customizeId == Customize.BRATEVEL)
                    {
                        dict.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    }
                    culture = "de-DE";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 5: //HU-HU
                    dict.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    culture = "hu-HU";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 6: //KO-KR
                    dict.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    culture = "ko-KR";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 7: //RU-RU
                    customizeId = MainWindow.instance.CustomizeTarget;
                    if (customizeId == Customize.DNS)
                    {
                        dict.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    }
                    culture = "ru-RU";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 8: //JA-JP
                    customizeId = MainWindow.instance.CustomizeTarget;
                    if (customizeId == Customize.SOLRELOR)
                    {
                        dict.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    }
                    culture = "ja-JP";
                    control_RGBKB.SetLanguage(culture);
                    break;
                case 9: //PL-PL
                    dict.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    culture = "pl-PL";
                    control_RGBKB.SetLanguage(culture);
                    break;
                // Values outside 0 to 9 fall back to en-US without calling
                // control_RGBKB.SetLanguage, so the child control keeps its current language.
                default:
                    dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    culture = "en-US";
                    break;
            }

            // Runs after the switch, so it receives the dictionary whose Source is already set.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(culture, ref dict, "GamingCenter");
            }

            // Each call adds another dictionary. In WPF the later merged dictionary wins for a
            // duplicate key, so calling this again with a new language overrides the earlier one.
            this.Resources.MergedDictionaries.Add(dict);
        }
        public void Resume()
        {
            // The global flag is updated even when the control is disabled and not switched.
            MainWindow.instance.g_KBBLOnOff = ReadKBBLOnOffRegistry();
            if (control_RGBKB.IsEnabled)
            {
                if (MainWindow.instance.g_KBBLOnOff == MyDefine.enable)
                {
                    control_RGBKB.PowerOn(true, false);
                }
                else
                {
                    control_RGBKB.PowerOn(false, false);
                }
            }
        }
        public void Suspend()
        {
            if (control_RGBKB.IsEnabled)
            {
                control_RGBKB.PowerOn(false, false);
            }
        }
        public int ReadKBBLOnOffRegistry()
        {
            int KBBLOnOffValue = MyDefine.enable;
            try
            {
                // Power is read from the RGBKeyboardView subkey; a missing value or a failed read
                // yields enable (1), so the backlight is treated as on.
                KBBLOnOffValue = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\RGBKeyboardView", "Power", MyDefine.enable);
            }
            catch
            {
            }
            return KBBLOnOffValue;
        }
    }
}
