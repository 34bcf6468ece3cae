using System;
using System.Windows;
using System.Windows.Controls;

namespace GamingCenter
{
    /// <summary>
    /// Fan page of the machines whose SupportMyFan3 is 0 (the MyFan2 fan version). It holds what
    /// the other files use: the exit rule (SupportMyFan2NewRule, DefaultMode), the language
    /// dictionary and the buttons that GMCustomize hides.
    /// </summary>
    public partial class FanManagementPage : UserControl
    {
        /// <summary>
        /// Registry \OEM\GamingCenter\Features "SupportMyFan2NewRule" is 1. App.SetFanDefaultMode
        /// then writes EC 0x751 from DefaultMode on exit; otherwise it writes 0x00.
        /// </summary>
        public bool SupportMyFan2NewRule = false;

        /// <summary>
        /// EC 0x782 bit 0x10, read as FanManagementPage2 does: 0 (Gaming) or 1 (Office).
        /// </summary>
        public int DefaultMode;

        /// <summary>
        /// MainWindow.instance must already be set, because SetLanguageDictionary reads its
        /// CustomizeTarget.
        /// </summary>
        public FanManagementPage()
        {
            InitializeComponent();
            SetLanguageDictionary();

            try
            {
                SupportMyFan2NewRule = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Features", "SupportMyFan2NewRule", 0) == 1;
            }
            catch { }
            DefaultMode = GetDefaultMode();
        }

        /// <summary>
        /// Merges the dictionary for the stored language into this page's resources. Each call
        /// adds one more merged dictionary.
        /// </summary>
        public void SetLanguageDictionary()
        {
            string[] cultures = { "en-US", "zh-CN", "tr-TR", "zh-TW", "de-DE", "hu-HU", "ko-KR", "ru-RU", "ja-JP", "pl-PL" };
            int Language = 0;
            try
            {
                Language = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 0);
            }
            catch { }

            string culture = (Language >= 0 && Language < cultures.Length) ? cultures[Language] : "en-US";
            string file = culture;
            if (MainWindow.instance.CustomizeTarget == 9 && (Language == 0 || Language == 4))
                file += "-BRATEVEL";
            else if (MainWindow.instance.CustomizeTarget == 12 && Language == 7)
                file += "-DNS";
            else if (MainWindow.instance.CustomizeTarget == 11 && Language == 8)
                file += "-SOLRELOR";

            ResourceDictionary rd = new ResourceDictionary();
            rd.Source = new Uri(@"..\Language\" + file + ".xaml", UriKind.Relative);

            if (MainWindow.instance.CustomizeTarget == 16)
                Utility.LoadLanguageFromRegistry(culture, ref rd, @"GamingCenter");

            this.Resources.MergedDictionaries.Add(rd);
        }

        int GetDefaultMode()
        {
            byte value = 0;
            App.IOdrvEC.READ((ushort)0x782, ref value);
            if ((value & 0x10) == 0x10)//0x10: Office mode first
                return (int)MainWindow.fanMode_t.Office;
            return (int)MainWindow.fanMode_t.Gaming;
        }
    }
}
