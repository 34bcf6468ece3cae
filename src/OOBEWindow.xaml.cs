using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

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
        /// The tour takes the main window's language and images, as the dialogs FastSwitchPage
        /// opens do.
        /// </summary>
        public void SetLanguageDictionary()
        {
            Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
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
