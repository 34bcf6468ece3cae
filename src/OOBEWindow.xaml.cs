using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// Interaction logic for OOBEWindow.xaml: the intro tour, one page per part of the
    /// application, stepped through with Back and Next.
    /// </summary>
    public partial class OOBEWindow : Window
    {
        /// <summary>
        /// The string key of each tour page's heading, in tour order: the four parts the main
        /// window's bottom buttons open.
        /// </summary>
        private static readonly string[] PageKeys = { "strFastSwitch", "strLightEffect", "strFanManagement", "strComputerInfo" };
        private int PageIndex = 0;
        private string path = System.Windows.Forms.Application.StartupPath;

        public OOBEWindow()
        {
            InitializeComponent();
            SetLanguageDictionary();
            ShowPage(0);
            CustomizeTitle();
        }

        /// <summary>
        /// Same language choice as the other windows: registry "Language" 0 to 9, anything else
        /// English; CustomizeTarget picks the variant files.
        /// </summary>
        public void SetLanguageDictionary()
        {
            string languageSelected = "en-US";
            int showLanguage = 0;
            try
            {
                showLanguage = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 0);
            }
            catch
            {
            }

            ResourceDictionary ResourceTW = new ResourceDictionary();

            switch (showLanguage)
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == 9)
                        ResourceTW.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    else
                        ResourceTW.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    languageSelected = "en-US";
                    break;
                case 1:
                    ResourceTW.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    languageSelected = "zh-CN";
                    break;
                case 2:
                    ResourceTW.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    languageSelected = "tr-TR";
                    break;
                case 3:
                    ResourceTW.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    languageSelected = "zh-TW";
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == 9)
                        ResourceTW.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    else
                        ResourceTW.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    languageSelected = "de-DE";
                    break;
                case 5:
                    ResourceTW.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    languageSelected = "hu-HU";
                    break;
                case 6:
                    ResourceTW.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    languageSelected = "ko-KR";
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == 12)
                        ResourceTW.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    else
                        ResourceTW.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    languageSelected = "ru-RU";
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == 11)
                        ResourceTW.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    else
                        ResourceTW.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    languageSelected = "ja-JP";
                    break;
                case 9:
                    ResourceTW.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    languageSelected = "pl-PL";
                    break;
                default:
                    ResourceTW.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    languageSelected = "en-US";
                    break;
            }

            if (MainWindow.instance.CustomizeTarget == 16)
            {
                Utility.LoadLanguageFromRegistry(languageSelected, ref ResourceTW, "GamingCenter");
            }

            Resources.MergedDictionaries.Add(ResourceTW);
        }

        /// <summary>
        /// Back is hidden on the first page and Next on the last; the close button ends the tour.
        /// </summary>
        private void ShowPage(int index)
        {
            PageIndex = index;
            text_Page.SetResourceReference(TextBlock.TextProperty, PageKeys[index]);
            text_PageNum.Text = (index + 1) + " / " + PageKeys.Length;
            Btn_Back.Visibility = index > 0 ? Visibility.Visible : Visibility.Hidden;
            Btn_Next.Visibility = index < PageKeys.Length - 1 ? Visibility.Visible : Visibility.Hidden;
        }

        private void Btn_Back_Click(object sender, RoutedEventArgs e)
        {
            if (PageIndex > 0)
                ShowPage(PageIndex - 1);
        }

        private void Btn_Next_Click(object sender, RoutedEventArgs e)
        {
            if (PageIndex < PageKeys.Length - 1)
                ShowPage(PageIndex + 1);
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

        private void BackgroundGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void CustomizeTitle()
        {
            // The tour window is 500 wide, so it takes the 500x40 title image. A missing file
            // leaves the title bar without an image.
            try
            {
                this.imgTitle.Source = BitmapFrame.Create(new Uri(this.path + @"\logo\" + GMCustomize.instance.Window_Title_BG_500, UriKind.Absolute));
            }
            catch
            {
            }
        }
    }
}
