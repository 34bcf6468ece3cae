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
        /// Takes the main window's language and images, as GMCustomize merges them into every page;
        /// SettingPage calls this after the main window's language changed.
        /// </summary>
        public void SetLanguageDictionary()
        {
            this.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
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
