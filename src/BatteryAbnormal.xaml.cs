/*
 * Shows a battery alert window whose message is picked by an error code, with text from a language
 * resource dictionary chosen by a registry value. The constructor merges that dictionary before
 * InitComponent looks up the message, then loads a title image from the executable's folder and
 * runs the opening animations. Through MainWindow.instance it shares the main window's RecMaskBG,
 * which the close button, the confirm button and the Closing handler all hide. No result is
 * returned to the caller; the window only informs and closes.
 */
namespace GamingCenter
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for BatteryAbnormal.xaml
    /// </summary>
    public partial class BatteryAbnormal : Window
    {
        /// <summary>
        /// Animation: initial instance.
        /// </summary>
        private CustomAnimation Animation = new CustomAnimation();
        /// <summary>
        /// The executable's folder, used by CustomizeTitle to build an absolute path to the title
        /// image under logo.
        /// </summary>
        private string path = System.Windows.Forms.Application.StartupPath;
        /// <summary>
        /// InitComponent must run after SetLanguageDictionary, because the message strings live in
        /// the merged dictionary and FindResource throws when a key is missing. InitializeComponent
        /// must come first so the named elements exist.
        /// </summary>
        public BatteryAbnormal(int errorNum)
        {
            Utility.ComputerMonitorLog("--------  BatteryAbnormal  --------");            
            this.InitializeComponent();
            this.SetLanguageDictionary();            
            this.InitComponent(errorNum);
            this.CustomizeTitle();
            this.StartAnimation();
            this.Animation.WindowOpen80Percent(this);
            InitCustomizedLayout();
        }

        /// <summary>
        /// Sets the language dictionary.
        /// </summary>
        public void SetLanguageDictionary()
        {
            string languageSelected = "en-US";
            int showLanguage = 0;
            // A failed registry read or a stored value that cannot be cast to int leaves
            // showLanguage at 0, which selects English.
            try
            {
                showLanguage = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 0);
            }
            catch
            {
            }

            ResourceDictionary dict = new ResourceDictionary();

            // Values 0 to 9 pick a culture file under Language, and anything else falls back to
            // en-US. For 0, 4, 7 and 8, a matching CustomizeTarget swaps in a variant file. For
            // example, 4 loads de-DE.xaml or its variant, and languageSelected is "de-DE" in both
            // cases.
            switch (showLanguage)
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                        dict.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    languageSelected = "en-US";
                    break;
                case 1:
                    dict.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    languageSelected = "zh-CN";
                    break;
                case 2:
                    dict.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    languageSelected = "tr-TR";
                    break;
                case 3:
                    dict.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    languageSelected = "zh-TW";
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                        dict.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    languageSelected = "de-DE";
                    break;
                case 5:
                    dict.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    languageSelected = "hu-HU";
                    break;
                case 6:
                    dict.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    languageSelected = "ko-KR";
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                        dict.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    languageSelected = "ru-RU";
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                        dict.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    else
                        dict.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    languageSelected = "ja-JP";
                    break;
                case 9:
                    dict.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    languageSelected = "pl-PL";
                    break;
                default:
                    dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    languageSelected = "en-US";
                    break;
            }

            // dict is passed by ref, so for this target the dictionary merged below can be
            // one the call substitutes, chosen by languageSelected.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(languageSelected, ref dict, "GamingCenter");
            }

            // The dictionary is merged into this window's Resources, so its keys resolve only for
            // this window.
            Resources.MergedDictionaries.Add(dict);
        }

        private void Btn_close_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover image; MouseLeave puts back the normal image.
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-h.png", UriKind.Relative));
        }

        private void Btn_close_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-n.png", UriKind.Relative));
        }

        private void Btn_close_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Hides the main window's RecMaskBG before closing so that window is not left covered.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;//close
            this.Close();
        }

        private void BackgroundGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Moves the window while the pointer is pressed on the background grid.
            this.DragMove();
        }

        private void InitComponent(int error)
        {
            // Only codes 1, 2 and 3 set a message. Any other code, including 0, leaves
            // txtBatErrorInfo with the text the XAML gives it.
            if (error == 1)
            {
                txtBatErrorInfo.Text = (string)this.FindResource("strabnormalSysNoBat");
            }
            else if (error == 2)
            {
                txtBatErrorInfo.Text = (string)this.FindResource("strabnormalBatYear");
            }
            else if (error == 3)
            {
                txtBatErrorInfo.Text = (string)this.FindResource("strabnormalBatCharge");
            }
        }

        private void StartAnimation()
        {
            // The icon animates only when SupportAnimation equals 1.
            if (MainWindow.instance.SupportAnimation == 1)
            {
                this.Animation.ImageOpacityAnimation(this.imgBatteryIcon);
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Confirming only closes the alert and clears the mask; no other state changes.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;//close
            this.Close();
        }

        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires for every close path, not only the two buttons, so the mask is always
            // hidden when the window goes.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Hidden;
        }

        private void CustomizeTitle()
        {
            try
            {
                // Any failure building the URI or loading the file, such as a missing logo file or
                // a null GMCustomize.instance, is swallowed and leaves imgTitle.Source unchanged.
                this.imgTitle.Source = BitmapFrame.Create(new Uri(this.path + @"\logo\" + GMCustomize.instance.Window_Title_BG_400, UriKind.Absolute));
            }
            catch
            {
            }
        }

        private void InitCustomizedLayout()
        {

        }
    }
}
