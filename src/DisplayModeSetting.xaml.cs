using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using MySettingDLL;

namespace GamingCenter
{
    /// <summary>
    /// Advanced setting window of one display performance mode, opened from that mode's gear icon
    /// on FastSwitchPage. Each mode keeps contrast, gamma and red, green and blue brightness under
    /// \OEM\GamingCenter\DisplayPerformance, named with the mode as prefix (e.g. GamingContrast).
    /// Moving a slider stores its value and applies the mode at once. FastSwitchPage keeps one
    /// instance per mode and shows it again, so closing only hides the window.
    /// </summary>
    public partial class DisplayModeSetting : Window
    {
        MySetting Mysetting = new MySetting();
        // registry value prefix: Gaming, Video, Read, Custom
        string m_Mode;
        Slider[] m_Sliders;
        // in the order of m_Sliders: contrast, gamma, R, G, B
        int[] m_Defaults;
        // set while sliders are filled from the registry, so nothing is written back
        bool m_Loading = true;

        /// <summary>
        /// Runs in FastSwitchPage's field initialisers, so MainWindow.instance must already be set.
        /// </summary>
        protected DisplayModeSetting(string mode, string titleKey, int defaultR, int defaultG, int defaultB)
        {
            InitializeComponent();
            m_Mode = mode;
            m_Sliders = new Slider[] { slider_Contrast, slider_Gamma, slider_R, slider_G, slider_B };
            m_Defaults = new int[] { DisplayPerformance.Contrast, DisplayPerformance.Gamma, defaultR, defaultG, defaultB };
            text_Title.SetResourceReference(TextBlock.TextProperty, titleKey);
            SetLanguageDictionary();
            m_Loading = false;
        }

        #region add language file
        /// <summary>
        /// Takes the main window's language and images, which FastSwitchPage also merges in before
        /// showing the window; SettingPage calls this after the main window's language changed.
        /// </summary>
        public void SetLanguageDictionary()
        {
            this.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
        }
        #endregion

        /// <summary>
        /// Reads this mode's values (MyDefine's DisplayPerformance defaults for missing ones),
        /// shows them and applies the mode to the display.
        /// </summary>
        public void LoadSetting()
        {
            m_Loading = true;
            for (int i = 0; i < m_Sliders.Length; i++)
            {
                int value = m_Defaults[i];
                try
                {
                    value = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", m_Mode + (string)m_Sliders[i].Tag, m_Defaults[i]);
                }
                catch
                {
                    Utility.FastSwitchLog("DisplayModeSetting | " + m_Mode + " | read " + (string)m_Sliders[i].Tag + " fail");
                }
                m_Sliders[i].Value = value;
            }
            m_Loading = false;
            ApplySetting();
        }

        void ApplySetting()
        {
            Utility.FastSwitchLog("DisplayModeSetting | " + m_Mode + " | Contrast " + slider_Contrast.Value + ", Gamma " + slider_Gamma.Value + ", RGB " + slider_R.Value + "," + slider_G.Value + "," + slider_B.Value);
            Mysetting.SetContrast((int)slider_Contrast.Value);
            Mysetting.SetGamma((int)slider_Gamma.Value);
            Mysetting.SetBrightness((int)slider_R.Value, (int)slider_G.Value, (int)slider_B.Value);
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (m_Loading)
            {
                return;
            }
            Slider slider = sender as Slider;
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\DisplayPerformance", m_Mode + (string)slider.Tag, (int)slider.Value, RegistryValueKind.DWord);
            ApplySetting();
        }

        private void BackgroundGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Btn_close_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-h.png", UriKind.Relative));
        }

        private void Btn_close_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-n.png", UriKind.Relative));
        }

        private void Btn_close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Every close path only hides the window, so FastSwitchPage can show the same instance
        /// again, and hides the main window's mask.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility = System.Windows.Visibility.Hidden;
            e.Cancel = true;
            this.Hide();
        }
    }

    public class DisplayGamingModeSetting : DisplayModeSetting
    {
        public DisplayGamingModeSetting()
            : base("Gaming", MainWindow.instance.m_ProjectID == 9 ? "strGame_PF_Platform" : "strGame", DisplayPerformance.BrightRGB, DisplayPerformance.BrightRGB, DisplayPerformance.BrightRGB)
        {
        }
    }

    public class DisplayVideoModeSetting : DisplayModeSetting
    {
        public DisplayVideoModeSetting()
            : base("Video", "strVideo", DisplayPerformance.ColorTempR, (int)DisplayPerformance.ColorTempG, (int)DisplayPerformance.ColorTempB)
        {
        }
    }

    public class DisplayReadModeSetting : DisplayModeSetting
    {
        public DisplayReadModeSetting()
            : base("Read", "strRead", DisplayPerformance.R, DisplayPerformance.G, DisplayPerformance.ReadModeBlue)
        {
        }
    }

    public class DisplayCustomModeSetting : DisplayModeSetting
    {
        public DisplayCustomModeSetting()
            : base("Custom", "strCustomize", DisplayPerformance.R, DisplayPerformance.G, DisplayPerformance.B)
        {
        }
    }
}
