/*
 * Shows the fan page's power-setting panel. At construction it loads a language resource
 * dictionary. It swaps radio and button images when the state changes or the mouse hovers, and
 * hands clicks on to MainWindow.instance.cFanManagementPage2. Other code pushes the current state
 * in through SetBtnStatus, which sets m_BtnEnable and repaints the Eco and Std radio images. Every
 * image is loaded from GmCustomize.path plus \logo\ and a file name taken from GmCustomize, so
 * MainWindow.instance must be set up before this page is built and used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Drawing;
using System.Windows.Threading;
using Microsoft.Win32;

using CPUInfoDLL;
using System.Resources;
using System.Drawing.Imaging;


namespace GamingCenter
{
    /// <summary>
    /// FanPowerSettingPage.xaml 的互動邏輯
    /// </summary>
    public partial class FanPowerSettingPage : UserControl
    {
        /// <summary>
        /// Gates the Eco and Std image clicks. It starts true, so clicks go through until
        /// SetBtnStatus first turns it off, and only SetBtnStatus changes it.
        /// </summary>
        private bool m_BtnEnable = true;

        public FanPowerSettingPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent because it sets
            // text_PowerSetting_Default.FontSize, and that named element exists only once the XAML
            // has been loaded.
            SetLanguageDictionary();
        }

        #region set brush color and add language file
        /// <summary>
        /// Picks a XAML file under ..\Language by the registry Language value and merges it into
        /// this control's resources. English, German, Russian and Japanese swap in a variant file
        /// when MainWindow.instance.CustomizeTarget equals a given CSTName. MainWindow.instance is
        /// read on every path, so it must be non-null. Each call appends one more dictionary, and
        /// WPF resolves keys from the last merged dictionary first.
        /// </summary>
        public void SetLanguageDictionary()
        {
            // Used only as the argument to Utility.LoadLanguageFromRegistry in the OPT branch
            // below.
            string resKey = "en-US";
            int languageCode = 0;
            // If the registry read throws, languageCode stays 0, and the switch takes whichever
            // case 0 maps to.
            try
            {
                languageCode = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 0);
            }
            catch
            {

            }
            ResourceDictionary rd = new ResourceDictionary();
            // Casting the int to the enum does not throw, so a value that matches no case falls to
            // default and loads en-US.xaml.
            switch ((language)languageCode)
            {
                case language.English:
                    if(MainWindow.instance.CustomizeTarget == (int)CSTName.BRATEVEL)
                    {
                        rd.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        rd.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    }
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.SimplifiedChinese:
                    rd.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.Turkish:
                    rd.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    // Turkish and Hungarian set the Default label to 12 instead of 14.
                    this.text_PowerSetting_Default.FontSize = 12;
                    break;
                case language.TraditionalChinese:
                    rd.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.German:
                    if (MainWindow.instance.CustomizeTarget == (int)CSTName.BRATEVEL)
                    {
                        rd.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        rd.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    }
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.Hungarian:
                    rd.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    this.text_PowerSetting_Default.FontSize = 12;
                    break;
                case language.Korean:
                    rd.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.Russian:
                    if (MainWindow.instance.CustomizeTarget == (int)CSTName.DNS)
                    {
                        rd.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        rd.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    }
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.Japanese:

                    if (MainWindow.instance.CustomizeTarget == (int)CSTName.SOLRELOR)
                    {
                        rd.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        rd.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    }

                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                case language.Polish:
                    rd.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    this.text_PowerSetting_Default.FontSize = 14;
                    break;
                // Unlike every named case, default leaves the label's FontSize at its XAML value.
                default:
                    rd.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    break;
            }
            if (MainWindow.instance.CustomizeTarget == (int)CSTName.OPT)
            {
                // The chosen dictionary is passed by reference, so for the OPT target this call
                // can replace or fill it before it is merged.
                Utility.LoadLanguageFromRegistry(resKey, ref rd, "GamingCenter");
            }
            this.Resources.MergedDictionaries.Add(rd);
        }
        #endregion

        /// <summary>
        /// Only status 1 with PowerMode 1 enables the radios. Status 1 with PowerMode 0, or any
        /// status other than 1, disables them. With status 1 and any other PowerMode, such as 2,
        /// nothing changes: m_BtnEnable and the images keep their last state. FanOfficeAdvancedMode
        /// marks the chosen radio, 1 for Eco and 2 for Std.
        /// </summary>
        public void SetBtnStatus(int status, uint FanOfficeAdvancedMode, int PowerMode)
        {
            if (status == 1)
            {
                if(PowerMode == 1)
                {
                    m_BtnEnable = true;
                    EnableLayout(FanOfficeAdvancedMode);
                }
                else if(PowerMode == 0)
                {
                    m_BtnEnable = false;
                    DisableLayout(FanOfficeAdvancedMode);
                }
            }
            else
            {
                m_BtnEnable = false;
                DisableLayout(FanOfficeAdvancedMode);
            }
        }

        /// <summary>
        /// Shows the chosen radio with radioBtnFocus and the other with radioBtnUnSelect. A mode
        /// other than 1 or 2 leaves both images as they were. The images are set on
        /// MainWindow.instance.cFanPowerSettingPage, not through this.
        /// </summary>
        private void EnableLayout(uint FanOfficeAdvancedMode)
        {
            if (FanOfficeAdvancedMode == 1)
            {
                // Each image is a relative Uri built as path + \logo\ + file name, and
                // BitmapFrame.Create loads it again on every call.
                MainWindow.instance.cFanPowerSettingPage.imgAdvEco.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.imgAdvStd.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            }
            else if (FanOfficeAdvancedMode == 2)
            {
                MainWindow.instance.cFanPowerSettingPage.imgAdvEco.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.imgAdvStd.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnFocus, UriKind.Relative));
            }
        }

        /// <summary>
        /// Shows the chosen radio with radioBtnDisable and the other with radioBtnUnSelect, so the
        /// current choice stays visible while clicks are blocked. Mode 1 greys Eco, mode 2 greys
        /// Std, and any other mode changes nothing.
        /// </summary>
        private void DisableLayout(uint FanOfficeAdvancedMode)
        {
            if (FanOfficeAdvancedMode == 1)
            {
                MainWindow.instance.cFanPowerSettingPage.imgAdvEco.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnDisable, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.imgAdvStd.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
            }
            else if (FanOfficeAdvancedMode == 2)
            {
                MainWindow.instance.cFanPowerSettingPage.imgAdvEco.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnUnSelect, UriKind.Relative));
                MainWindow.instance.cFanPowerSettingPage.imgAdvStd.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.radioBtnDisable, UriKind.Relative));
            }
        }

        private void imgAdvEco_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While the radios are disabled the click is dropped; otherwise the event goes
            // unchanged to cFanManagementPage2.
            if (!m_BtnEnable)
                return;

            MainWindow.instance.cFanManagementPage2.imgAdvEco_MouseDown(sender, e);
        }

        private void imgAdvStd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same gate as the Eco handler, forwarding to the Std handler of cFanManagementPage2.
            if (!m_BtnEnable)
                return;

            MainWindow.instance.cFanManagementPage2.imgAdvStd_MouseDown(sender, e);
        }

        /// <summary>
        /// Unlike the radio images, the Default and Save buttons are not gated by m_BtnEnable.
        /// </summary>
        private void Btn_PowerSetting_Default_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.instance.cFanManagementPage2.Default();
        }

        private void Btn_PowerSetting_Save_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.instance.cFanManagementPage2.Save();
        }

        private void Btn_PowerSetting_Default_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover the button shows the ImgBtn_h image and the label takes the highlight color
            // #FFFFB83B, the same color used by Save's hover and by its non-NA leave state.
            img_PowerSetting_Default.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.ImgBtn_h, UriKind.Relative));
            this.text_PowerSetting_Default.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFB83B"));
        }

        private void Btn_PowerSetting_Default_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the ImgBtn_n image and the #FF50BCA7 label color.
            img_PowerSetting_Default.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
            this.text_PowerSetting_Default.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF50BCA7"));
        }

        private void Btn_PowerSetting_Save_MouseEnter(object sender, MouseEventArgs e)
        {
            img_PowerSetting_Save.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.ImgBtn_h, UriKind.Relative));
            this.text_PowerSetting_Save.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFB83B"));
        }

        private void Btn_PowerSetting_Save_MouseLeave(object sender, MouseEventArgs e)
        {
            // Save does not always go back to normal on leave. While FanModeAutoSave is anything
            // but FanMode_Auto_Save.NA, it shows ImgBtn_f and keeps the highlight color.
            if (MainWindow.instance.cFanManagementPage2.FanModeAutoSave == (int)FanMode_Auto_Save.NA)
            {
                img_PowerSetting_Save.Source = 
                BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.ImgBtn_n, UriKind.Relative));
                this.text_PowerSetting_Save.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF50BCA7"));
            }
            else
            {
                img_PowerSetting_Save.Source = 
                BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + @"\logo\" + MainWindow.instance.GmCustomize.ImgBtn_f, UriKind.Relative));
                this.text_PowerSetting_Save.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFB83B"));
            }
        }


    }
}
