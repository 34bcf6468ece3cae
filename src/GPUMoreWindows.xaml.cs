using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CPUInfoDLL;

namespace GamingCenter
{
    /// <summary>
    /// GPU detail dialog opened by the monitor page's Detail button. It reads GPU 0's clocks and
    /// P-state into the page's fields and shows them and uses the language dictionaries the page has merged.
    /// </summary>
    public partial class GPUMoreWindows : Window
    {
        CustomAnimation Animation = new CustomAnimation();

        public GPUMoreWindows()
        {
            Utility.ComputerMonitorLog("--------  GPUMoreWindows  --------");
            this.InitializeComponent();
            foreach (ResourceDictionary dict in ComputerMonitorPage.instance.Resources.MergedDictionaries)
                this.Resources.MergedDictionaries.Add(dict);

            GPUInfo.GetNVClocks(0, ref ComputerMonitorPage.instance.GraphicsClock[0], ref ComputerMonitorPage.instance.GPUMemClock[0]);
            GPUInfo.GetNVPstate(0, ref ComputerMonitorPage.instance.GPUpstate[0]);
            lblGraphicsClock.Content = ComputerMonitorPage.instance.GraphicsClock[0] + " MHz";
            lblGPUMemClock.Content = ComputerMonitorPage.instance.GPUMemClock[0] + " MHz";
            lblGPUpstate.Content = "P" + ComputerMonitorPage.instance.GPUpstate[0];

            Animation.WindowOpen80Percent(this);

            CustomizeTitle();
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
            MainWindow.instance.RecMaskBG.Visibility = System.Windows.Visibility.Hidden;
            if (MainWindow.instance.SupportAnimation == 1)
                WindowCloseAnimation(this);
            else
                this.Close();
        }

        private void WindowCloseAnimation(Window window)
        {
            DoubleAnimation myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.From = 1.0;
            myDoubleAnimation.To = 0;
            myDoubleAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0.6"));
            myDoubleAnimation.Completed += new EventHandler(closeWindow_Completed);

            window.BeginAnimation(UIElement.OpacityProperty, myDoubleAnimation);
        }

        private void closeWindow_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility = System.Windows.Visibility.Hidden;
        }

        private void CustomizeTitle()
        {
            try
            {
                imgTitle.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.Window_Title_BG_400, UriKind.Relative));
            }
            catch{}
        }
    }
}
