/*
 * Shows a small dialog with the power-on count, power-on time and interface for up to three
 * drives: one HDD slot and two SSD slots, read from arrays held by MainWindow.instance. The
 * constructor picks a language resource dictionary from a registry value and, in the same step,
 * places each label and value row at positions suited to that language. InitDiskInfo must then be
 * called to pull the drive arrays in and fill or hide the rows. updateComponent depends on the
 * margins SetLanguageDictionary has already set, because it moves the SSD blocks up into the HDD
 * block's place when the HDD slot is empty. Closing hides MainWindow's mask overlay and, when
 * animation is enabled, fades the window out before it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using System.Windows.Media.Animation;

using Microsoft.Win32;

using System.Management;
using System.ComponentModel;
using MySettingDLL;


namespace GamingCenter
{
    /// <summary>
    /// DiskMoreInfoWindow.xaml 的互動邏輯
    /// </summary>
    public partial class DiskMoreInfoWindow : Window
    {
        /// <summary>
        /// Per-drive string arrays. updateComponent reads index 5 as power-on hours, index 6 as a
        /// power count and index 2 as the interface text. Index 5 holding the literal string "null"
        /// marks the drive as absent. InitDiskInfo replaces these references with
        /// MainWindow.instance's arrays, so the nine-element arrays created here are dropped once
        /// that call runs.
        /// </summary>
        private string[] SSDInfo = new string[9];
        private string[] SSDInfo2 = new string[9];
        private string[] HDDInfo = new string[9];

        /// <summary>
        /// Power-on time split into whole days and leftover hours. updateComponent fills these from
        /// index 5 of the matching array, and they stay 0 for a drive marked absent.
        /// </summary>
        private int HDDPowerDay;
        private int HDDPowerHour;
        private int SSDPowerDay;
        private int SSDPowerHour;
        private int SSD2PowerDay;
        private int SSD2PowerHour;

        private string path = System.Windows.Forms.Application.StartupPath;
        /// <summary>
        /// Animation helper; the constructor runs its WindowOpen80Percent on this window.
        /// </summary>
        CustomAnimation Animation = new CustomAnimation();

        /// <summary>
        /// InitializeComponent must run before SetLanguageDictionary, because that method sets
        /// margins and font sizes on named elements that do not exist until the XAML is loaded.
        /// MainWindow.instance must already be set, since SetLanguageDictionary reads its
        /// CustomizeTarget. The constructor does not load any drive data; the caller must call
        /// InitDiskInfo afterwards to fill the rows.
        /// </summary>
        public DiskMoreInfoWindow()
        {
            Utility.ComputerMonitorLog("--------  DiskMoreInfoWindow  --------");
            this.InitializeComponent();
            SetLanguageDictionary();

            Animation.WindowOpen80Percent(this);

            CustomizeTitle();
        }

        /// <summary>
        /// Picks a XAML resource dictionary and a culture name from the stored language code. It
        /// gives the nine label/value rows fixed margins and font sizes for that language, then
        /// merges the dictionary into this window's resources. The merge is the last step, so
        /// resource strings looked up with FindResource are available only after this method has
        /// returned.
        /// </summary>
        public void SetLanguageDictionary()
        {
            // Starting values for the culture name and language code. Every case reassigns
            // cultureName, including default, so this initial value is never the one used.
            string cultureName = "en-US";
            int languageCode = 0;
            try
            {
                // A missing value or failed read leaves languageCode at 0, so the window falls back
                // to English.
                languageCode = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 0);
            }
            catch
            {
            }
            
            ResourceDictionary dict = new ResourceDictionary();
            // Codes 0 to 9 each have their own case. Any other number, including a negative one,
            // goes to default. That branch loads the English dictionary and leaves the row
            // positions and font sizes as the XAML declares them.
            switch (languageCode)
            {
                // English uses the narrow layout. Each drive block is three rows 36 units apart;
                // the HDD rows sit at tops 234, 270 and 306. Blocks start 118 units apart, at 234,
                // 352 and 470. Labels sit at left 68 and values at left 200, which leaves 132
                // units for the label text. One customization target gets its own English
                // dictionary file.
                case 0:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {
                        dict.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    }
                    cultureName = "en-US";

                    // The heading is set to 24 here; the Russian and Japanese cases use 20
                    // instead.
                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(200, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(200, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(200, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(68, 234, 0, 0);
                    // Only the HDD label texts get an explicit font size in each case. The SSD
                    // label texts keep whatever size the XAML gives them.
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(68, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(68, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(200, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(200, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(200, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(68, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(68, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(68, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(200, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(200, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(200, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(68, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(68, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(68, 542, 0, 0);
                    break;
                // Simplified Chinese uses the same narrow layout and font sizes as English, with a
                // single dictionary file.
                case 1:
                    dict.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    cultureName = "zh-CN";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(200, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(200, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(200, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(68, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(68, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(68, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(200, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(200, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(200, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(68, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(68, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(68, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(200, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(200, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(200, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(68, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(68, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(68, 542, 0, 0);
                    break;
                // Turkish also uses the narrow layout: labels at 68, values at 200.
                case 2:
                    dict.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    cultureName = "tr-TR";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(200, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(200, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(200, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(68, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(68, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(68, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(200, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(200, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(200, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(68, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(68, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(68, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(200, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(200, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(200, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(68, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(68, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(68, 542, 0, 0);
                    break;
                // Traditional Chinese uses the narrow layout with the same row tops as the other
                // cases.
                case 3:
                    dict.Source = new Uri(@"..\Language\zh-TW.xaml", UriKind.Relative);
                    cultureName = "zh-TW";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(200, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(200, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(200, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(68, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(68, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(68, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(200, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(200, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(200, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(68, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(68, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(68, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(200, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(200, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(200, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(68, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(68, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(68, 542, 0, 0);
                    break;
                // German switches to the wide layout. Labels move left to 25 and values right to
                // 240, which gives the label column 215 units instead of 132, while every row top
                // stays the same. One customization target gets its own German dictionary file.
                case 4:
                    if (MainWindow.instance.CustomizeTarget == Customize.BRATEVEL)
                    {
                        dict.Source = new Uri(@"..\Language\de-DE-BRATEVEL.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\de-DE.xaml", UriKind.Relative);
                    }
                    cultureName = "de-DE";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(240, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(240, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(240, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(25, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(25, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(25, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(240, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(240, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(240, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(25, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(25, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(25, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(240, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(240, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(240, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(25, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(25, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(25, 542, 0, 0);
                    break;
                // Hungarian reuses the wide layout from the German case.
                case 5:
                    dict.Source = new Uri(@"..\Language\hu-HU.xaml", UriKind.Relative);
                    cultureName = "hu-HU";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(240, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(240, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(240, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(25, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(25, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(25, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(240, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(240, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(240, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(25, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(25, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(25, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(240, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(240, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(240, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(25, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(25, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(25, 542, 0, 0);
                    break;
                // Korean also uses the wide layout. The culture name is passed on in lowercase as
                // "ko-kr".
                case 6:
                    dict.Source = new Uri(@"..\Language\ko-kr.xaml", UriKind.Relative);
                    cultureName = "ko-kr";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(240, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(240, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(240, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(25, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(25, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(25, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(240, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(240, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(240, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(25, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(25, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(25, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(240, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(240, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(240, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(25, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(25, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(25, 542, 0, 0);
                    break;
                // Russian lowers the heading to 20 and the HDD label texts to 11 in both variants.
                // The customization target checked here selects its own dictionary and an even
                // wider split: labels at 15 and values at 250, giving 235 units for labels.
                case 7:
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                    {
                        dict.Source = new Uri(@"..\Language\ru-RU-DNS.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\ru-RU.xaml", UriKind.Relative);
                    }
                    cultureName = "ru-RU";

                    // The same customization target is tested twice, once for the dictionary and
                    // once for the layout, so the two choices always agree.
                    if (MainWindow.instance.CustomizeTarget == Customize.DNS)
                    {
                        text_DiskInfo.FontSize = 20;

                        GridHDDPowerCount.Margin = new System.Windows.Thickness(250, 234, 0, 0);
                        GridHDDPowerHour.Margin = new System.Windows.Thickness(250, 270, 0, 0);
                        GridHDDInterface.Margin = new System.Windows.Thickness(250, 306, 0, 0);
                        text_HDDPowerCount.Margin = new System.Windows.Thickness(15, 234, 0, 0);
                        text_HDDPowerCount.FontSize = 11;
                        text_HDDTime.Margin = new System.Windows.Thickness(15, 270, 0, 0);
                        text_HDDTime.FontSize = 11;
                        text_HDDInterface.Margin = new System.Windows.Thickness(15, 306, 0, 0);

                        GridSSDPowerCount.Margin = new System.Windows.Thickness(250, 352, 0, 0);
                        GridSSDPowerHour.Margin = new System.Windows.Thickness(250, 388, 0, 0);
                        GridSSDInterface.Margin = new System.Windows.Thickness(250, 424, 0, 0);
                        text_SSDPowerCount.Margin = new System.Windows.Thickness(15, 352, 0, 0);
                        text_SSDTime.Margin = new System.Windows.Thickness(15, 388, 0, 0);
                        text_SSDInterface.Margin = new System.Windows.Thickness(15, 424, 0, 0);


                        GridSSD2PowerCount.Margin = new System.Windows.Thickness(250, 470, 0, 0);
                        GridSSD2PowerHour.Margin = new System.Windows.Thickness(250, 506, 0, 0);
                        GridSSD2Interface.Margin = new System.Windows.Thickness(250, 542, 0, 0);
                        text_SSD2PowerCount.Margin = new System.Windows.Thickness(15, 470, 0, 0);
                        text_SSD2Time.Margin = new System.Windows.Thickness(15, 506, 0, 0);
                        text_SSD2Interface.Margin = new System.Windows.Thickness(15, 542, 0, 0);
                    }
                    else
                    {
                        text_DiskInfo.FontSize = 20;

                        GridHDDPowerCount.Margin = new System.Windows.Thickness(240, 234, 0, 0);
                        GridHDDPowerHour.Margin = new System.Windows.Thickness(240, 270, 0, 0);
                        GridHDDInterface.Margin = new System.Windows.Thickness(240, 306, 0, 0);
                        text_HDDPowerCount.Margin = new System.Windows.Thickness(25, 234, 0, 0);
                        text_HDDPowerCount.FontSize = 11;
                        text_HDDTime.Margin = new System.Windows.Thickness(25, 270, 0, 0);
                        text_HDDTime.FontSize = 11;
                        text_HDDInterface.Margin = new System.Windows.Thickness(25, 306, 0, 0);

                        GridSSDPowerCount.Margin = new System.Windows.Thickness(240, 352, 0, 0);
                        GridSSDPowerHour.Margin = new System.Windows.Thickness(240, 388, 0, 0);
                        GridSSDInterface.Margin = new System.Windows.Thickness(240, 424, 0, 0);
                        text_SSDPowerCount.Margin = new System.Windows.Thickness(25, 352, 0, 0);
                        text_SSDTime.Margin = new System.Windows.Thickness(25, 388, 0, 0);
                        text_SSDInterface.Margin = new System.Windows.Thickness(25, 424, 0, 0);


                        GridSSD2PowerCount.Margin = new System.Windows.Thickness(240, 470, 0, 0);
                        GridSSD2PowerHour.Margin = new System.Windows.Thickness(240, 506, 0, 0);
                        GridSSD2Interface.Margin = new System.Windows.Thickness(240, 542, 0, 0);
                        text_SSD2PowerCount.Margin = new System.Windows.Thickness(25, 470, 0, 0);
                        text_SSD2Time.Margin = new System.Windows.Thickness(25, 506, 0, 0);
                        text_SSD2Interface.Margin = new System.Windows.Thickness(25, 542, 0, 0);
                    }
                    break;
                // Japanese uses the wide layout (25 and 240) with the smaller fonts: 20 for the
                // heading and 11 for the HDD labels. One customization target gets its own
                // Japanese dictionary file.
                case 8:
                    if (MainWindow.instance.CustomizeTarget == Customize.SOLRELOR)
                    {
                        dict.Source = new Uri(@"..\Language\ja-JP-SOLRELOR.xaml", UriKind.Relative);
                    }
                    else
                    {
                        dict.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    }


                    cultureName = "ja-JP";

                    text_DiskInfo.FontSize = 20;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(240, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(240, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(240, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(25, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 11;
                    text_HDDTime.Margin = new System.Windows.Thickness(25, 270, 0, 0);
                    text_HDDTime.FontSize = 11;
                    text_HDDInterface.Margin = new System.Windows.Thickness(25, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(240, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(240, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(240, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(25, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(25, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(25, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(240, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(240, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(240, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(25, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(25, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(25, 542, 0, 0);
                    break;
                // Polish goes back to the narrow English layout and font sizes.
                case 9:
                    dict.Source = new Uri(@"..\Language\pl-PL.xaml", UriKind.Relative);
                    cultureName = "pl-PL";

                    text_DiskInfo.FontSize = 24;

                    GridHDDPowerCount.Margin = new System.Windows.Thickness(200, 234, 0, 0);
                    GridHDDPowerHour.Margin = new System.Windows.Thickness(200, 270, 0, 0);
                    GridHDDInterface.Margin = new System.Windows.Thickness(200, 306, 0, 0);
                    text_HDDPowerCount.Margin = new System.Windows.Thickness(68, 234, 0, 0);
                    text_HDDPowerCount.FontSize = 14;
                    text_HDDTime.Margin = new System.Windows.Thickness(68, 270, 0, 0);
                    text_HDDTime.FontSize = 14;
                    text_HDDInterface.Margin = new System.Windows.Thickness(68, 306, 0, 0);

                    GridSSDPowerCount.Margin = new System.Windows.Thickness(200, 352, 0, 0);
                    GridSSDPowerHour.Margin = new System.Windows.Thickness(200, 388, 0, 0);
                    GridSSDInterface.Margin = new System.Windows.Thickness(200, 424, 0, 0);
                    text_SSDPowerCount.Margin = new System.Windows.Thickness(68, 352, 0, 0);
                    text_SSDTime.Margin = new System.Windows.Thickness(68, 388, 0, 0);
                    text_SSDInterface.Margin = new System.Windows.Thickness(68, 424, 0, 0);


                    GridSSD2PowerCount.Margin = new System.Windows.Thickness(200, 470, 0, 0);
                    GridSSD2PowerHour.Margin = new System.Windows.Thickness(200, 506, 0, 0);
                    GridSSD2Interface.Margin = new System.Windows.Thickness(200, 542, 0, 0);
                    text_SSD2PowerCount.Margin = new System.Windows.Thickness(68, 470, 0, 0);
                    text_SSD2Time.Margin = new System.Windows.Thickness(68, 506, 0, 0);
                    text_SSD2Interface.Margin = new System.Windows.Thickness(68, 542, 0, 0);
                    break;
                // Unknown codes fall back to the English file. No margins or font sizes are
                // touched here, so the XAML layout applies.
                default:
                    dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    cultureName = "en-US";
                    break;
            }
            // For CustomizeTarget 16, dict is passed by ref to Utility.LoadLanguageFromRegistry
            // together with the culture name chosen above. The dictionary actually merged is
            // whatever that call leaves in dict.
            if (MainWindow.instance.CustomizeTarget == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(cultureName, ref dict, "GamingCenter");
            }
            // In WPF, the dictionary added last to MergedDictionaries wins when keys overlap.
            // Calling this method again would add a second dictionary on top of the first rather
            // than replace it.
            this.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Takes the three drive arrays from MainWindow.instance as shared references, so the
        /// window reads whatever those arrays hold when updateComponent runs. This must be called
        /// after construction, because updateComponent relies on the margins and merged strings
        /// that SetLanguageDictionary has set up.
        /// </summary>
        public void InitDiskInfo()
        {
            this.SSDInfo = MainWindow.instance.SSDInfo;
            this.SSDInfo2 = MainWindow.instance.SSDInfo2;
            this.HDDInfo = MainWindow.instance.HDDInfo;
            updateComponent();
        }

        /// <summary>
        /// Fills each drive block from its array or hides it, and moves the SSD blocks up when the
        /// HDD slot is empty. It ends by applying the SSD label texts from resources, which happens
        /// only when a second SSD is present.
        /// </summary>
        private void updateComponent()
        {
            // The days/hours split comes from integer / and % by 24. For example, "1000" gives 41
            // days (41 × 24 = 984) and 16 hours (1000 − 984). A value that is not a decimal
            // integer makes int.Parse throw FormatException. A null element, rather than the
            // string "null", throws on the Equals call.
            if (!HDDInfo[5].Equals("null"))
            {
                HDDPowerDay = int.Parse(HDDInfo[5]) / 24;
                HDDPowerHour = int.Parse(HDDInfo[5]) % 24;
            }
            if (!SSDInfo[5].Equals("null"))
            {
                SSDPowerDay = int.Parse(SSDInfo[5]) / 24;
                SSDPowerHour = int.Parse(SSDInfo[5]) % 24;
            }
            if (!SSDInfo2[5].Equals("null"))
            {
                SSD2PowerDay = int.Parse(SSDInfo2[5]) / 24;
                SSD2PowerHour = int.Parse(SSDInfo2[5]) % 24;
            }

            // When the HDD slot is empty, its six elements are hidden and both SSD blocks move up
            // one block. Each keeps its own left margin and takes its top from the block above.
            // SSD2 must copy the SSD tops before those are overwritten with the HDD tops; in the
            // reverse order SSD2 would land on the HDD rows. In the narrow layout, SSD2's count
            // row moves from 470 to 352 and SSD's from 352 to 234.
            if (HDDInfo[5].Equals("null"))
            {
                lblHDDPowerCount.Visibility = System.Windows.Visibility.Hidden;
                lblHDDPowerHour.Visibility = System.Windows.Visibility.Hidden;
                lblHDDInterface.Visibility = System.Windows.Visibility.Hidden;
                text_HDDPowerCount.Visibility = System.Windows.Visibility.Hidden;
                text_HDDTime.Visibility = System.Windows.Visibility.Hidden;
                text_HDDInterface.Visibility = System.Windows.Visibility.Hidden;

                GridSSD2PowerCount.Margin = new System.Windows.Thickness(GridSSD2PowerCount.Margin.Left, GridSSDPowerCount.Margin.Top, 0, 0);
                GridSSD2PowerHour.Margin = new System.Windows.Thickness(GridSSD2PowerHour.Margin.Left, GridSSDPowerHour.Margin.Top, 0, 0);
                GridSSD2Interface.Margin = new System.Windows.Thickness(GridSSD2Interface.Margin.Left, GridSSDInterface.Margin.Top, 0, 0);

                text_SSD2PowerCount.Margin = new System.Windows.Thickness(text_SSD2PowerCount.Margin.Left, text_SSDPowerCount.Margin.Top, 0, 0);
                text_SSD2Time.Margin = new System.Windows.Thickness(text_SSD2Time.Margin.Left, text_SSDTime.Margin.Top, 0, 0);
                text_SSD2Interface.Margin = new System.Windows.Thickness(text_SSD2Time.Margin.Left, text_SSDInterface.Margin.Top, 0, 0);

                GridSSDPowerCount.Margin = new System.Windows.Thickness(GridSSDPowerCount.Margin.Left, GridHDDPowerCount.Margin.Top, 0, 0);
                GridSSDPowerHour.Margin = new System.Windows.Thickness(GridSSDPowerHour.Margin.Left, GridHDDPowerHour.Margin.Top, 0, 0);
                GridSSDInterface.Margin = new System.Windows.Thickness(GridSSDInterface.Margin.Left, GridHDDInterface.Margin.Top, 0, 0);

                text_SSDPowerCount.Margin = new System.Windows.Thickness(text_SSDPowerCount.Margin.Left, text_HDDPowerCount.Margin.Top, 0, 0);
                text_SSDTime.Margin = new System.Windows.Thickness(text_SSDTime.Margin.Left, text_HDDTime.Margin.Top, 0, 0);
                text_SSDInterface.Margin = new System.Windows.Thickness(text_SSDInterface.Margin.Left, text_HDDInterface.Margin.Top, 0, 0);
            }
            else
            {
                // The count label is index 6 followed by the text of text_Times. The interface
                // label is index 2 shown as is. The time label reads day count, day text, hour
                // count and hour text, for example "41 <day> 16 <hour>" for 1000 hours.
                lblHDDPowerCount.Content = (HDDInfo[6] + " " + text_Times.Text);
                lblHDDInterface.Content = HDDInfo[2];
                if (HDDPowerHour < 10)
                {
                    lblHDDPowerHour.Content = HDDPowerDay + " " + text_Day.Text + " " + (HDDPowerHour) + " " + text_Hour.Text;
                }
                else
                {
                    lblHDDPowerHour.Content = HDDPowerDay + " " + text_Day.Text + " " + (HDDPowerHour) + " " + text_Hour.Text;
                }
            }

            // An empty SSD slot only hides its own six elements. The SSD2 block is not moved up,
            // so its rows keep their current tops.
            if (SSDInfo[5].Equals("null"))
            {
                lblSSDPowerCount.Visibility = System.Windows.Visibility.Hidden;
                lblSSDPowerHour.Visibility = System.Windows.Visibility.Hidden;
                lblSSDInterface.Visibility = System.Windows.Visibility.Hidden;
                text_SSDPowerCount.Visibility = System.Windows.Visibility.Hidden;
                text_SSDTime.Visibility = System.Windows.Visibility.Hidden;
                text_SSDInterface.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Same pattern as the HDD block: index 6 with the text_Times text for the count,
                // index 2 for the interface, and the day/hour split for the time.
                lblSSDPowerCount.Content = (SSDInfo[6] + " " + text_Times.Text);
                lblSSDInterface.Content = SSDInfo[2];
                if (SSDPowerHour < 10)
                {
                    lblSSDPowerHour.Content = SSDPowerDay + " " + text_Day.Text + " " + (SSDPowerHour) + " " + text_Hour.Text;
                }
                else
                {
                    lblSSDPowerHour.Content = SSDPowerDay + " " + text_Day.Text + " " + (SSDPowerHour) + " " + text_Hour.Text;
                }
            }

            // With no second SSD, its elements are hidden, the window height is set to 460 and the
            // method returns early. The resource lookups below then never run, so the SSD label
            // texts keep their XAML values in that case.
            if (SSDInfo2[5].Equals("null"))
            {
                lblSSD2PowerCount.Visibility = System.Windows.Visibility.Hidden;
                lblSSD2PowerHour.Visibility = System.Windows.Visibility.Hidden;
                lblSSD2Interface.Visibility = System.Windows.Visibility.Hidden;
                text_SSD2PowerCount.Visibility = System.Windows.Visibility.Hidden;
                text_SSD2Time.Visibility = System.Windows.Visibility.Hidden;
                text_SSD2Interface.Visibility = System.Windows.Visibility.Hidden;
                this.Height = 460;
                return;
            }
            else
            {
                // Same formatting as the other two drives, using SSDInfo2 and the SSD2 day/hour
                // fields.
                lblSSD2PowerCount.Content = (SSDInfo2[6] + " " + text_Times.Text);
                lblSSD2Interface.Content = SSDInfo2[2];
                if (SSD2PowerHour < 10)
                {
                    lblSSD2PowerHour.Content = SSD2PowerDay + " " + text_Day.Text + " " + (SSD2PowerHour) + " " + text_Hour.Text;
                }
                else
                {
                    lblSSD2PowerHour.Content = SSD2PowerDay + " " + text_Day.Text + " " + (SSD2PowerHour) + " " + text_Hour.Text;
                }
            }

            // FindResource searches this window's resources, including the merged language
            // dictionary. It throws ResourceReferenceKeyNotFoundException if a key is missing, and
            // the cast throws if the resource found is not a string.
            text_SSDInterface.Text = (string)this.FindResource("strSSD1Interface");
            text_SSDPowerCount.Text = (string)this.FindResource("strSSD1PowerCount");
            text_SSDTime.Text = (string)this.FindResource("strSSD1PowerHour");

            text_SSD2Interface.Text = (string)this.FindResource("strSSD2Interface");
            text_SSD2PowerCount.Text = (string)this.FindResource("strSSD2PowerCount");
            text_SSD2Time.Text = (string)this.FindResource("strSSD2PowerHour");
        }

        /// <summary>
        /// Lets the user drag the window by its background. WPF's DragMove throws
        /// InvalidOperationException unless the left mouse button is pressed.
        /// </summary>
        private void BackgroundGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Swaps in the hover image for the close button. The URI is relative, so it resolves
        /// against the application's base location.
        /// </summary>
        private void Btn_close_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-h.png", UriKind.Relative));
        }

        /// <summary>
        /// Restores the normal close-button image when the pointer leaves.
        /// </summary>
        private void Btn_close_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_close.Source = new BitmapImage(new Uri(@"..\Image\GM_DisplaySetting\btn-pop-close-n.png", UriKind.Relative));
        }

        /// <summary>
        /// Hides MainWindow's mask overlay first, so it disappears as soon as the button is
        /// pressed, even during a fade. A SupportAnimation value of exactly 1 selects the fade; any
        /// other value closes at once.
        /// </summary>
        private void Btn_close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility= System.Windows.Visibility.Hidden;
            if (MainWindow.instance.SupportAnimation == 1)
                WindowCloseAnimation(this);
            else
                this.Close();
        }

        /// <summary>
        /// Animates the window's opacity from 1 to 0 over 0.6 seconds; TimeSpan.Parse reads
        /// "0:0:0.6" as hours:minutes:seconds. The window stays open during the fade and is closed
        /// only by the Completed handler.
        /// </summary>
        private void WindowCloseAnimation(Window window)
        {
            DoubleAnimation myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.From = 1.0;
            myDoubleAnimation.To = 0;
            myDoubleAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0.6"));
            myDoubleAnimation.Completed += new EventHandler(closeWindow_Completed);

            window.BeginAnimation(UIElement.OpacityProperty, myDoubleAnimation);

        }

        /// <summary>
        /// Runs when the fade ends and performs the actual Close, which raises the Closing event
        /// handled below.
        /// </summary>
        private void closeWindow_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Hides the mask again while the window closes. This covers the animated path, where Close
        /// is called from the animation's Completed handler rather than from the button.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.instance.RecMaskBG.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Builds the title image path from GmCustomize.path, a "logo" subfolder and the
        /// Window_Title_BG_400 file name, then loads it with BitmapFrame.Create. Any exception
        /// while building or loading it is swallowed, so imgTitle keeps its XAML source.
        /// </summary>
        private void CustomizeTitle()
        {
            try
            {
                imgTitle.Source = BitmapFrame.Create(new Uri(@MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.Window_Title_BG_400, UriKind.Relative));
            }
            catch{}
            
        }
    }
}
