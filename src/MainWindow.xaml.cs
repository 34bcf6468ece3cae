using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// The main window: it reads the machine's values, creates every page, shows one page at a
    /// time from the category buttons, and hands power, sleep and window-state changes on to the
    /// pages.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set first in the constructor; every page reads it while it is constructed.
        /// </summary>
        public static MainWindow instance;

        #region Tables used by the fan pages
        public enum fanMode_t
        {
            Gaming = 0,
            Office = 1,
            Turbo = 2,
        }

        /// <summary>
        /// Office option (Basic / advanced), also the advanced power sub-mode (ECO / Standard).
        /// </summary>
        public enum officeMode_t
        {
            Basic = 1,
            PerfEnhanced = 2,
        }

        public enum turboMode_t
        {
            LowSpeed = 1,
            Recommended = 2,
            Aggressive = 3,
            FullSpeed = 4,
        }

        public enum turboSupport_t
        {
            NotSupport = 0,
            Support = 1,
        }

        /// <summary>
        /// Same values as g_ACLineStatus.
        /// </summary>
        public enum powerMode_t
        {
            DC = 0,
            AC = 1,
        }

        public enum modeAutoSave_t
        {
            Disable = 0,
            Enable = 1,
        }

        public enum showAllFanModes_t
        {
            Disable = 0,
            Enable = 1,
        }

        public enum officeFanTable_t
        {
            Type1 = 1,
            Type2 = 2,
        }

        /// <summary>
        /// Fan mode stored for the tray monitor (\OEM\GamingCenter\Monitor\FanMode "mode"); the
        /// same numbers as fanMode_t.
        /// </summary>
        public enum CONTROL_MODE
        {
            Gaming = (int)fanMode_t.Gaming,
            Office = (int)fanMode_t.Office,
            Turbo = (int)fanMode_t.Turbo,
        }

        /// <summary>
        /// CustomizeTarget ids under the fan page's names. GARNELIA_1 is the PRIVARIO target (the fan
        /// page logs it so). BRABEVIA has no id in MyDefine's Customize; it takes the next free one.
        /// </summary>
        public enum CUSTOMIZE
        {
            GARNELIA_1 = Customize.PRIVARIO,
            BRABEVIA = 18,
        }

        /// <summary>
        /// AppType values besides MyDefine's AppType (Gaming 1, COML 2).
        /// </summary>
        public enum appType_t
        {
            Platform = 3,
        }
        #endregion

        #region Machine values
        public int m_ProjectID = 0;
        public int CustomizeTarget = 0;
        public int AppType = GamingCenter.AppType.Gaming;
        public int SupportMyFan3 = 1;
        public int SupportRGBLB = 255;
        public int SupportLightbar = 0;
        public int SupportKBLSupport = 0;
        public int SupportSingleColorKeyboard = 0;
        public int SupportAnimation = 1;
        public bool HasDGPU = false;
        /// <summary>
        /// Power line: 0 battery, 1 mains (255 unknown), as SystemInformation reports it.
        /// </summary>
        public int g_ACLineStatus = 1;
        /// <summary>
        /// Keyboard backlight and light bar: -1 none, 0 off, 1 on.
        /// </summary>
        public int g_KBBLOnOff = MyDefine.status_disable;
        public int g_LightBarOnOff = MyDefine.status_disable;
        /// <summary>
        /// Light-bar page title in the current language (SetLightBarBtnLanguage).
        /// </summary>
        public string g_RGBLBSetting = "";
        /// <summary>
        /// False while SetPowerOnHiddenTimer holds the keyboard switch off.
        /// </summary>
        public bool PowerOn_Flag = true;
        /// <summary>
        /// Shown category: 1 Fast Switch, 2 Light Settings, 3 Fan Management, 4 Computer Monitor.
        /// </summary>
        public int MainBtnNum = 0;
        /// <summary>
        /// Disk data ComputerMonitorPage reads from DiskInfo.xml: nine slots each, "null" until
        /// the first read.
        /// </summary>
        public string[] SSDInfo = NewDiskInfo();
        public string[] SSDInfo2 = NewDiskInfo();
        public string[] HDDInfo = NewDiskInfo();
        public OnScreenDisplay.OSD osd = new OnScreenDisplay.OSD();
        public GMCustomize GmCustomize;
        #endregion

        #region Pages
        public FastSwitchPage cFastSwitchPage;
        public MyKBBL cMyKBBL;
        public MyLightBar cMyLightBar;
        public FanPowerSettingPage cFanPowerSettingPage;
        public FanManagementPage2 cFanManagementPage2;
        public FanManagementPage cFanManagementPage;
        public ComputerMonitorPage cComputerMonitorPage;
        #endregion

        private UserActivityMonitor userActivityMonitor;
        private DispatcherTimer PowerOnHiddenTimer = new DispatcherTimer();

        public MainWindow()
        {
            instance = this;
            Utility.Log("[MainWindow] Start");
            InitializeComponent();

            LoadRegistry();
            g_ACLineStatus = GetACLineStatus();
            uint gpuCount = 0;
            try
            {
                CPUInfoDLL.GPUInfo.GetNVGpuCount(ref gpuCount);
            }
            catch
            {
                Utility.Log("[MainWindow] GetNVGpuCount Exception");
            }
            HasDGPU = gpuCount > 0;
            SetLanguageDictionary();

            // The pages read the customized names while they are constructed.
            GmCustomize = new GMCustomize();
            GmCustomize.GetCustomizeReg();

            CreatePages();
            if (!HasKeyboardPage() && cMyLightBar == null)
            {
                Btn_LightSettings.Visibility = Visibility.Collapsed;
            }

            if (cMyLightBar != null)
            {
                SetLightBarBtnLanguage();
                cMyLightBar.SetLightBarSettingLanguage();
            }
            Set_Light_OnOff_Layout(0, g_KBBLOnOff);
            Set_Light_OnOff_Layout(1, g_LightBarOnOff);

            // The layout merges this window's resources into the pages, so it runs after they
            // exist. The three values are those SettingPage tells apart.
            string Target = "Welvolin";
            try
            {
                Target = (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Target", "Welvolin");
            }
            catch
            {
            }
            if (Target.Equals("STD"))
            {
                GmCustomize.SetSTDLayout(this);
            }
            else if (Target.Equals("Welvolin"))
            {
                GmCustomize.SetWelvolinLayout(this);
            }
            else
            {
                GmCustomize.SetCustomizeLayout(this);
            }

            cComputerMonitorPage.Init();

            PowerOnHiddenTimer.Tick += PowerOnHiddenTimer_Tick;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            userActivityMonitor = new UserActivityMonitor();
            userActivityMonitor.Start();
            // App ends the receiver at exit; a BIOS without the event class only loses the events.
            try
            {
                WMIEC.StartWMIRecieveEvent();
            }
            catch (Exception e)
            {
                Utility.Log("[MainWindow] StartWMIRecieveEvent Exception " + e.Message);
            }

            Btn_FastSwitch.IsChecked = true;
            ShowCategory(1);
            Utility.Log("[MainWindow] End");
        }

        private static string[] NewDiskInfo()
        {
            string[] info = new string[9];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = "null";
            }
            return info;
        }

        private static int ReadRegistryInt(string path, string name, int defaultValue)
        {
            try
            {
                return (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, path, name, defaultValue);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// ProjectID and the Support values are those start-up (InitGamingCenter) stores; the
        /// feature switches sit under Features like the fan pages' ones. AppType follows the names:
        /// project 9 is the platform project (its "_PF_Platform" texts), targets 4 and 17 are the
        /// COML ones.
        /// </summary>
        private void LoadRegistry()
        {
            m_ProjectID = ReadRegistryInt("\\OEM\\GamingCenter", "ProjectID", 0);
            CustomizeTarget = ReadRegistryInt("\\OEM\\GamingCenter", "CustomizeTarget", 0);
            SupportLightbar = ReadRegistryInt("\\OEM\\GamingCenter\\Support", "LightBar", 0);
            SupportRGBLB = ReadRegistryInt("\\OEM\\GamingCenter\\Support", "RGBLB", 255);
            SupportMyFan3 = ReadRegistryInt("\\OEM\\GamingCenter\\Features", "SupportMyFan3", 1);
            SupportAnimation = ReadRegistryInt("\\OEM\\GamingCenter\\Features", "SupportAnimation", 1);
            SupportKBLSupport = ReadRegistryInt("\\OEM\\GamingCenter\\Features", "SupportKBLSupport", 0);
            SupportSingleColorKeyboard = ReadRegistryInt("\\OEM\\GamingCenter\\Features", "SupportSingleColorKeyboard", 0);

            if (m_ProjectID == 9)
            {
                AppType = (int)appType_t.Platform;
            }
            else if (CustomizeTarget == Customize.Welvolin_COML || CustomizeTarget == Customize.DaldeRen_COML)
            {
                AppType = GamingCenter.AppType.COML;
            }

            // Neither a light bar nor an RGB light bar: no light to switch.
            if (SupportLightbar == 0 && SupportRGBLB == 255)
            {
                g_LightBarOnOff = MyDefine.status_disable;
            }
            else
            {
                g_LightBarOnOff = ReadRegistryInt("\\OEM\\GamingCenter", "LightBarOnOff", MyDefine.status_on);
            }
            Utility.Log(String.Format("[MainWindow] ProjectID[{0}], CustomizeTarget[{1}], AppType[{2}], LightBar[{3}], RGBLB[{4}], MyFan3[{5}]",
                m_ProjectID, CustomizeTarget, AppType, SupportLightbar, SupportRGBLB, SupportMyFan3));
        }

        private static int GetACLineStatus()
        {
            return (int)System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus;
        }

        /// <summary>
        /// The fan page needs the power setting page; FastSwitchPage reads the keyboard state, so
        /// the keyboard page comes before it. Project 9 has neither the keyboard nor the light-bar
        /// page, and SupportRGBLB 255 means no light-bar page.
        /// </summary>
        private void CreatePages()
        {
            cFanPowerSettingPage = new FanPowerSettingPage();
            if (SupportMyFan3 == 0)
            {
                cFanManagementPage = new FanManagementPage();
            }
            else
            {
                cFanManagementPage2 = new FanManagementPage2();
            }

            if (m_ProjectID != 9)
            {
                cMyKBBL = new MyKBBL();
                if (SupportRGBLB != 255)
                {
                    cMyLightBar = new MyLightBar();
                }
            }
            g_KBBLOnOff = HasKeyboardPage() ? cMyKBBL.ReadKBBLOnOffRegistry() : MyDefine.status_disable;

            cFastSwitchPage = new FastSwitchPage();
            cComputerMonitorPage = new ComputerMonitorPage();
        }

        private bool HasKeyboardPage()
        {
            return cMyKBBL != null && cMyKBBL.control_RGBKB.IsEnabled;
        }

        #region Language
        /// <summary>
        /// Merges the dictionary of the stored "Language" (the same files and targets as
        /// SettingPage); each call adds one more, and the last one added wins.
        /// </summary>
        public void SetLanguageDictionary()
        {
            string Language = "en-US";
            int LanguageType = 0;
            try
            {
                LanguageType = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter", "Language", 0);
            }
            catch
            {
            }

            ResourceDictionary Dictionary = new ResourceDictionary();
            switch (LanguageType)
            {
                case 0:
                    Dictionary.Source = new Uri(CustomizeTarget == Customize.BRATEVEL ? @"..\Language\en-US-BRATEVEL.xaml" : @"..\Language\en-US.xaml", UriKind.Relative);
                    Language = "en-US";
                    break;
                case 1:
                    Dictionary.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    Language = "zh-CN";
                    break;
                case 2:
                    Dictionary.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    Language = "tr-TR";
                    break;
                case 3:
                    Dictionary.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    Language = "zh-TW";
                    break;
                case 4:
                    Dictionary.Source = new Uri(CustomizeTarget == Customize.BRATEVEL ? @"..\Language\de-DE-BRATEVEL.xaml" : @"..\Language\de-DE.xaml", UriKind.Relative);
                    Language = "de-DE";
                    break;
                case 5:
                    Dictionary.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    Language = "hu-HU";
                    break;
                case 6:
                    Dictionary.Source = new Uri(@"..\Language\ko-KR.xaml", UriKind.Relative);
                    Language = "ko-KR";
                    break;
                case 7:
                    Dictionary.Source = new Uri(CustomizeTarget == Customize.DNS ? @"..\Language\ru-RU-DNS.xaml" : @"..\Language\ru-RU.xaml", UriKind.Relative);
                    Language = "ru-RU";
                    break;
                case 8:
                    Dictionary.Source = new Uri(CustomizeTarget == Customize.SOLRELOR ? @"..\Language\ja-JP-SOLRELOR.xaml" : @"..\Language\ja-JP.xaml", UriKind.Relative);
                    Language = "ja-JP";
                    break;
                case 9:
                    Dictionary.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    Language = "pl-PL";
                    break;
                default:
                    Dictionary.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    Language = "en-US";
                    break;
            }

            if (CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(Language, ref Dictionary, "GamingCenter");
            }

            this.Resources.MergedDictionaries.Add(Dictionary);
        }

        /// <summary>
        /// Titles the light-bar item; MyLightBar.SetLightBarSettingLanguage takes g_RGBLBSetting
        /// for its heading.
        /// </summary>
        public void SetLightBarBtnLanguage()
        {
            g_RGBLBSetting = (string)FindResource("strLightBar");
            text_LightBarItem.Text = g_RGBLBSetting;
        }
        #endregion

        #region Keyboard backlight and light bar
        /// <summary>
        /// Shows the on/off state of the keyboard backlight (target 0) or the light bar (target 1)
        /// on its item; -1 (none) shows nothing.
        /// </summary>
        public void Set_Light_OnOff_Layout(int target, int onOff)
        {
            TextBlock indicator = (target == 0) ? text_KBBLOnOff : text_LightBarOnOff;
            if (onOff == MyDefine.status_on)
            {
                indicator.SetResourceReference(TextBlock.TextProperty, "strOn");
            }
            else if (onOff == MyDefine.status_off)
            {
                indicator.SetResourceReference(TextBlock.TextProperty, "strOff");
            }
            else
            {
                indicator.ClearValue(TextBlock.TextProperty);
            }
        }

        /// <summary>
        /// Switches the keyboard backlight (target 0, stored by the keyboard control) or the light
        /// bar (target 1, EC 0x748 bit 2) on or off.
        /// </summary>
        public void Set_Light_OnOff(int target, int onOff)
        {
            if (target == 0)
            {
                cMyKBBL.control_RGBKB.PowerOn(onOff == MyDefine.status_on, true);
            }
            else if (target == 1)
            {
                cMyLightBar.SetMyLightBarOnOff(onOff);
            }
        }

        /// <summary>
        /// Holds PowerOn_Flag false for the given seconds, so the keyboard switch ignores clicks
        /// while the backlight changes.
        /// </summary>
        public void SetPowerOnHiddenTimer(int seconds)
        {
            PowerOn_Flag = false;
            PowerOnHiddenTimer.Stop();
            PowerOnHiddenTimer.Interval = TimeSpan.FromSeconds(seconds);
            PowerOnHiddenTimer.Start();
        }

        private void PowerOnHiddenTimer_Tick(object sender, EventArgs e)
        {
            PowerOnHiddenTimer.Stop();
            PowerOn_Flag = true;
        }

        private void Btn_LightBarDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            cMyLightBar.Default(g_ACLineStatus);
        }

        private void Btn_LightBarSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            cMyLightBar.Save(g_ACLineStatus);
        }

        private void Btn110_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid button = (Grid)sender;
            ((Image)button.Children[0]).SetResourceReference(Image.SourceProperty, "Btn110_h");
            ((TextBlock)button.Children[1]).SetResourceReference(TextBlock.ForegroundProperty, "BtnTextColor_h");
        }

        private void Btn110_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid button = (Grid)sender;
            ((Image)button.Children[0]).SetResourceReference(Image.SourceProperty, "Btn110_n");
            ((TextBlock)button.Children[1]).SetResourceReference(TextBlock.ForegroundProperty, "BtnTextColor_n");
        }
        #endregion

        #region Categories and pages
        private void CategoryButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender == Btn_FastSwitch)
            {
                ShowCategory(1);
            }
            else if (sender == Btn_LightSettings)
            {
                ShowCategory(2);
            }
            else if (sender == Btn_FanManagement)
            {
                ShowCategory(3);
            }
            else if (sender == Btn_ComputerMonitor)
            {
                ShowCategory(4);
            }
        }

        /// <summary>
        /// The bottom button's image follows its state: _f checked, _h under the pointer, _n
        /// otherwise.
        /// </summary>
        private void BottomButton_StateChanged(object sender, RoutedEventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            string state = (button.IsChecked == true) ? "_f" : (button.IsMouseOver ? "_h" : "_n");
            ((Image)((StackPanel)button.Content).Children[0]).SetResourceReference(Image.SourceProperty, "BtnBottom" + button.Tag + state);
        }

        public void ShowFanManagementPage()
        {
            ShowCategory(3);
        }

        /// <summary>
        /// Shows the category's first page and its items. The power setting item shows only in
        /// the fan page's office advanced mode, as the fan page itself sets it.
        /// </summary>
        private void ShowCategory(int num)
        {
            MainBtnNum = num;
            Btn_KBBLItem.Visibility = (num == 2 && HasKeyboardPage()) ? Visibility.Visible : Visibility.Collapsed;
            Btn_LightBarItem.Visibility = (num == 2 && cMyLightBar != null) ? Visibility.Visible : Visibility.Collapsed;
            Btn_FanSettingItem.Visibility = (num == 3 && SupportMyFan3 == 1) ? Visibility.Visible : Visibility.Collapsed;
            Btn_PowerSettingItem.Visibility = (num == 3 && cFanManagementPage2 != null
                && cFanManagementPage2.g_FanMode == (int)fanMode_t.Office
                && cFanManagementPage2.g_FanOfficeMode == (int)officeMode_t.PerfEnhanced) ? Visibility.Visible : Visibility.Hidden;

            string icon = "";
            string title = "";
            switch (num)
            {
                case 1:
                    icon = GmCustomize.category_FastSwitch;
                    title = "strFastSwitch";
                    ShowPage(cFastSwitchPage);
                    break;
                case 2:
                    icon = GmCustomize.category_LightSetting;
                    title = "strLightEffect";
                    if (HasKeyboardPage())
                        ShowPage(cMyKBBL);
                    else
                        ShowPage(cMyLightBar);
                    break;
                case 3:
                    icon = GmCustomize.category_FanManagement;
                    title = "strFanManagement";
                    if (SupportMyFan3 == 0)
                        ShowPage(cFanManagementPage);
                    else
                        ShowPage(cFanManagementPage2);
                    break;
                case 4:
                    icon = GmCustomize.category_ComputerMonitor;
                    title = "strComputerInfo";
                    ShowPage(cComputerMonitorPage);
                    break;
            }
            text_category.SetResourceReference(TextBlock.TextProperty, title);
            try
            {
                img_category.Source = BitmapFrame.Create(new Uri(GmCustomize.path + "\\logo\\" + icon));
            }
            catch (Exception e)
            {
                Utility.CustomizeLog("[MainWindow] category image fail, " + e.Message);
            }
        }

        private void SubItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender == Btn_KBBLItem)
            {
                ShowPage(cMyKBBL);
            }
            else if (sender == Btn_LightBarItem)
            {
                ShowPage(cMyLightBar);
            }
            else if (sender == Btn_FanSettingItem)
            {
                ShowPage(cFanManagementPage2);
            }
            else if (sender == Btn_PowerSettingItem)
            {
                ShowPage(cFanPowerSettingPage);
            }
        }

        /// <summary>
        /// Shows one page. The monitor page's timer runs only while it is shown; each showing also
        /// starts a disk read. The light-bar Default and Save buttons belong to the light-bar page.
        /// </summary>
        private void ShowPage(UserControl page)
        {
            if (pageTransitionControl1.CurrentPage == cComputerMonitorPage && page != cComputerMonitorPage)
            {
                cComputerMonitorPage.StopTimer();
            }
            pageTransitionControl1.ShowPage(page);
            if (page == cComputerMonitorPage)
            {
                cComputerMonitorPage.GetDiskInfo();
                cComputerMonitorPage.StartTimer();
            }
            panel_LightBarButtons.Visibility = (cMyLightBar != null && page == cMyLightBar) ? Visibility.Visible : Visibility.Collapsed;

            Grid item = null;
            if (page == cMyKBBL)
                item = Btn_KBBLItem;
            else if (page == cMyLightBar)
                item = Btn_LightBarItem;
            else if (page == cFanManagementPage2)
                item = Btn_FanSettingItem;
            else if (page == cFanPowerSettingPage)
                item = Btn_PowerSettingItem;
            SelectSubItem(item);
        }

        /// <summary>
        /// The selected item takes the btn_category_f image and category_font_color_f, the others
        /// the _n ones.
        /// </summary>
        private void SelectSubItem(Grid selected)
        {
            foreach (Grid item in panel_SubItems.Children)
            {
                bool focus = (item == selected);
                try
                {
                    ((Image)item.Children[0]).Source = BitmapFrame.Create(new Uri(GmCustomize.path + "\\logo\\" + (focus ? GmCustomize.btn_category_f : GmCustomize.btn_category_n)));
                    ((TextBlock)item.Children[1]).Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(focus ? GmCustomize.category_font_color_f : GmCustomize.category_font_color_n);
                }
                catch (Exception e)
                {
                    Utility.CustomizeLog("[MainWindow] category item fail, " + e.Message);
                }
            }
        }
        #endregion

        #region Setting page
        private void imgSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            imgSetting.SetResourceReference(Image.SourceProperty, "BtnInfo_h");
        }

        private void imgSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            imgSetting.SetResourceReference(Image.SourceProperty, "BtnInfo_n");
        }

        /// <summary>
        /// SettingPage hides the mask when it closes.
        /// </summary>
        private void imgSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RecMaskBG.Visibility = Visibility.Visible;
            SettingPage settingPage = new SettingPage();
            settingPage.ShowDialog();
        }
        #endregion

        #region Power and window events
        /// <summary>
        /// SystemEvents may raise this on its own thread; the pages are run on this window's
        /// thread, before the system sleeps.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                int status = GetACLineStatus();
                switch (e.Mode)
                {
                    case PowerModes.Suspend:
                        Utility.Log("[MainWindow] Suspend");
                        cMyLightBar?.Suspend();
                        cMyKBBL?.Suspend();
                        break;
                    case PowerModes.Resume:
                        Utility.Log("[MainWindow] Resume");
                        bool changed = (status != g_ACLineStatus);
                        g_ACLineStatus = status;
                        cFastSwitchPage.Resume();
                        cMyLightBar?.Resume();
                        cMyKBBL?.Resume();
                        Set_Light_OnOff_Layout(0, g_KBBLOnOff);
                        cFanManagementPage2?.Resume();
                        if (changed)
                        {
                            cFanManagementPage2?.PowerModeChanged(status);
                        }
                        break;
                    case PowerModes.StatusChange:
                        if (status != g_ACLineStatus)
                        {
                            Utility.Log("[MainWindow] ACLineStatus " + status);
                            g_ACLineStatus = status;
                            cMyLightBar?.PowerModeChanged(status);
                            cFanManagementPage2?.PowerModeChanged(status);
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Only while the fan page is shown: its gauges stop when the window is minimized and
        /// start again when it is restored.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (cFanManagementPage2 != null && cFanManagementPage2.IsVisible)
            {
                cFanManagementPage2.WindowStateChanged(this.WindowState);
            }
        }

        /// <summary>
        /// The display that FastSwitchPage's Display Off button turned off comes back with the
        /// next input, and the button works again.
        /// </summary>
        private void Window_PreviewInput(object sender, InputEventArgs e)
        {
            cFastSwitchPage.btnDisplay.IsEnabled = true;
        }

        /// <summary>
        /// FastSwitchPage's display-setting windows exist from the start and are never closed, so
        /// the program ends here rather than when the last window closes; App's exit sequence
        /// follows.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            cComputerMonitorPage.StopTimer();
            userActivityMonitor.Dispose();
            Utility.Log("[MainWindow] Closed");
            Application.Current.Shutdown();
        }
        #endregion
    }
}
