/*
 * Shows live CPU, GPU, memory, battery, network and disk readings on a WPF page and switches the
 * machine between four power plans. The constructor first adjusts the layout for the hardware and
 * the customize target. It then snapshots the resulting margins and prepares the disk-tool process
 * and the timer. Init is called separately: it starts background threads that create the CPU
 * sensor object and pick a network adapter, then loads the language, the plan GUIDs and the
 * battery and fan flags. Once StartTimer is called, each two-second tick polls CPU, GPU or battery
 * in turn, checks for overheating, measures network speed and pushes the cached fields into the
 * controls through updateComponent. Disk temperatures come from OutputDiskInfo.exe, whose Exited
 * handler parses DiskInfo.xml and updates the controls through the Dispatcher.
 */
using CPUInfoDLL;
using MySettingDLL;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Xml;
using BatteryDLL;
using BatteryModel;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows;
using Microsoft.Win32;

namespace GamingCenter
{
    public partial class ComputerMonitorPage : UserControl
    {

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed page; other code
        /// can reach the page through it.
        /// </summary>
        public static ComputerMonitorPage instance;
        /// <summary>
        /// Tick period in milliseconds; TimerIntervalInSeconds evaluates to 2. GetNetwork divides
        /// each byte delta by TimerIntervalInSeconds to get bytes per second over this period.
        /// </summary>
        const int TimerInterval = 2000, TimerIntervalInSeconds = TimerInterval / 1000;
        /// <summary>
        /// Power-plan helper. It supplies the four plan GUIDs, reads the active scheme, writes the
        /// default plan name when Guid.txt is missing, and activates the plan chosen in
        /// SetPerfMode.
        /// </summary>
        MySetting Mysetting = new MySetting();
        /// <summary>
        /// A WinForms timer raises Tick on the thread that created it, here the UI thread running
        /// the constructor, so timer_Tick can write to controls without going through the
        /// Dispatcher. InitTimer configures it; StartTimer and StopTimer start and stop it.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Created on the CreateCPUInfo thread. It stays null until that thread succeeds, or for
        /// good if both attempts fail; GetCPUInfo reads nothing while it is null.
        /// </summary>
        CPUInfo CpuInfo;
        /// <summary>
        /// Whole degrees as truncated by GetCPUInfo, 0 until the first successful read.
        /// updateComponent picks the thermometer icon from it and Abnormal compares it with 90.
        /// </summary>
        private int CPUCurrentTemp;
        /// <summary>
        /// Percentage from CpuInfo.GetCPUUsage, animated into the CPU gauge ring by
        /// ImageRingAnimation on every updateComponent.
        /// </summary>
        private int CPUCurrentUsage;

        /// <summary>
        /// GPU count written by reference in GPUInfo.GetNVGpuCount. GetGPUInfo loops over that many
        /// indexes, and the count keeps its previous value, 0 at the start, when the call throws.
        /// </summary>
        private uint count;
        /// <summary>
        /// The per-GPU arrays have two slots. updateComponent and Abnormal read only slot 0, and a
        /// temperature of 0 there is displayed as N/A.
        /// </summary>
        private uint[] GPUCurrentTemp = new uint[2];
        private uint[] GPUCurrentUsage = new uint[2];
        public uint[] GraphicsClock = new uint[2];
        public uint[] GPUMemClock = new uint[2];
        public uint[] GPUpstate = new uint[2];
        private ulong[] GPUMemSize = new ulong[2];
        private uint[] type = new uint[2];
        private string[] GPURamType = new string[2];

        /// <summary>
        /// Percentage from CpuInfo.GetMemoryUsage, truncated to int and animated into the memory
        /// ring.
        /// </summary>
        private int MemoryCurrentUsage;

        /// <summary>
        /// Current plan as a PowerPlan constant. It starts at Balance and is replaced by
        /// LoadActivePowerScheme and SetPerfMode. The hover and press handlers of the mode buttons
        /// compare against it to choose focused or normal artwork.
        /// </summary>
        private int PowerOption = PowerPlan.Balance;//Gaming=1, High=2, Balanced=3, Saving=4;
        /// <summary>
        /// Plan GUIDs parsed in LoadSetting from MySetting.GetGuid, all Guid.Empty until then.
        /// LoadActivePowerScheme matches the active scheme against them, and SetPerfMode passes the
        /// chosen one to MySetting for activation.
        /// </summary>
        private System.Guid High;
        private System.Guid Balanced;
        private System.Guid Saving;
        private System.Guid GamingMode;
        /// <summary>
        /// Raw strings from BatInfo. BatPercent is shown with "%" appended, so before the first
        /// read the label shows only "%".
        /// </summary>
        private string BatPercent = "";
        private string BatACLineStatus = "";
        /// <summary>
        /// Read from Bat.BatteryLifeTime. updateComponent treats -1 as unknown and otherwise
        /// divides by 60 to show minutes.
        /// </summary>
        private int BatLifeTime;
        private int BatFullLifeTime;
        /// <summary>
        /// Battery warning code: 0 normal, 1 no or unknown battery, 2 capacity ratio below 0.5, 3
        /// nonzero byte from the App.IOdrvEC read. GetBatteryInfo uses it to choose between warning
        /// text and readings, and btnBatAbnormal_Click passes it to BatteryAbnormal.
        /// </summary>
        public int BatAbnormal;
        /// <summary>
        /// Holds the byte read in ECBatteryAlert, widened to ulong before the nonzero test.
        /// </summary>
        private ulong BatECStatusBuffer;
        BatInfo Bat = new BatInfo();
        /// <summary>
        /// Captured once when the page is built. GetBatteryInfo reads BatteryChargeStatus from this
        /// same object on every call.
        /// </summary>
        private System.Windows.Forms.PowerStatus BatteryStatus = System.Windows.Forms.SystemInformation.PowerStatus;
        /// <summary>
        /// Read once during Init by GetBatteryLifeCapacity, which compares the capacity ratio it
        /// returns with 0.5.
        /// </summary>
        BM_Manager BatManager = new BM_Manager();
        /// <summary>
        /// One Process object reused for every OutputDiskInfo.exe run. InitGetDiskInfoProcess
        /// configures it, GetDiskInfo starts it, and proc_Exited handles each exit.
        /// </summary>
        Process oProcess;
        /// <summary>
        /// Startup folder, set in the constructor before any other use. The batch file, the disk
        /// tool, Guid.txt and DiskInfo.xml are all looked up here.
        /// </summary>
        private string path = "";
        /// <summary>
        /// Nine slots each, filled in document order by proc_Exited from the Data attributes in
        /// DiskInfo.xml. Because they are static, every instance of the page shares them.
        /// </summary>
        private static string[] SSDInfo = new string[9];
        /// <summary>
        /// Pre-filled with the text "null", the same marker proc_Exited treats as an absent drive,
        /// so SSD_Lang sees no second SSD before the first parse. SSDInfo and HDDInfo start with
        /// null elements instead.
        /// </summary>
        private static string[] SSDInfo2 = new string[9] { "null", "null", "null", "null", "null", "null", "null", "null", "null" };
        private static string[] HDDInfo = new string[9];
        /// <summary>
        /// True while no disk-tool run is in flight. GetDiskInfo starts a run only when it is true,
        /// clears it after Start, and proc_Exited sets it back.
        /// </summary>
        private bool DiskProcessExit = true;
        /// <summary>
        /// Set in proc_Exited when the SSD2 node names a drive, and never cleared in this class.
        /// From then on every Language_Layout case moves the HDD row 21 down.
        /// </summary>
        private bool hasSSD2 = false;

        /// <summary>
        /// AbnormalCPU and AbnormalGPU are the first constructor argument of AbnormalWindow and the
        /// ...Num fields the second. Abnormal sets AbnormalCPUNum to 3 for a fan fault and to 1 for
        /// a temperature over 90, and sets AbnormalGPUNum to 1.
        /// </summary>
        private int AbnormalCPU;
        private int AbnormalGPU = 1;
        private int AbnormalGPUNum;
        private int AbnormalCPUNum = 1;
        /// <summary>
        /// Set once by isDeviceError during Init. While it is 1, the CPU warning button stays
        /// visible whatever the temperature.
        /// </summary>
        private int FanAbnormal;

        private int preDisplayMode;
        private bool GamingFlag = false;
        private bool HighPerfFlag = false;
        private bool BalancedFlag = false;
        private bool SavingFlag = false;

        /// <summary>
        /// Test switches flipped by the CPU and GPU test buttons. While one is true, Abnormal keeps
        /// the matching warning button visible even at a normal temperature. testC and testG mirror
        /// them as 0 or 1.
        /// </summary>
        private bool testAbnormalCPU = false;
        private int testC = 0;
        private bool testAbnormalGPU = false;
        private int testG = 0;

        private int counter = 0;

        /// <summary>
        /// Rotation position for timer_Tick: 0 polls the CPU, 1 the GPU, 2 the battery, then it
        /// wraps back to 0.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Language number read from the registry in SetLanguageDictionary; 0 to 9 select the known
        /// language files and layouts.
        /// </summary>
        private int g_Lang = 1;
        /// <summary>
        /// Four GUID strings from MySetting.GetGuid. LoadSetting parses them in the order gaming,
        /// high, balanced, saving.
        /// </summary>
        private string[] guid = new string[4];

        CustomAnimation Animation = new CustomAnimation();

        #region Network
        /// <summary>
        /// Indexed by the power of 1024 computed in FormatSpeed: index 0 for plain bytes per
        /// second, 1 for multiples of 1024, 2 for 1024², and so on.
        /// </summary>
        private static readonly string[] SizeSuffixes = { "Bps", "KBps", "MBps", "GBps", "TBps", "PBps", "EBps", "ZBps", "YBps" };
        /// <summary>
        /// Index into interfaces of the adapter that GetNetwork measures. speedInit sets it, and it
        /// equals interfaces.Length when no adapter matched.
        /// </summary>
        private static int detectcn = 0;
        /// <summary>
        /// Null until speedInit runs while a network is available. Until then every GetNetwork read
        /// throws and is logged.
        /// </summary>
        private static System.Net.NetworkInformation.NetworkInterface[] interfaces;
        /// <summary>
        /// Counters from the previous GetNetwork call. -1 means there is no baseline, so the next
        /// call only records counters. speedInit and GetNetwork_OnTimerStop reset them.
        /// </summary>
        private static long bytesRX = -1, bytesTX = -1;
        #endregion

        #region Customization
        /// <summary>
        /// Margins captured by PreservceComponentMargin after CustomizeLayout. Language_Layout
        /// always offsets from these copies, not from the current margins, so switching language
        /// more than once does not stack offsets.
        /// </summary>
        Thickness orgMargin_lblCPUUsage;
        Thickness orgMargin_lblCpuPercent;
        Thickness orgMargin_text_CPU;
        Thickness orgMagin_btnGpuDetail;
        Thickness orgMagin_text_GPU;
        Thickness orgMargin_text_MemoryCurrentUsage;

        Thickness orgMargin_gridNetworkSpeedInfo;
        Thickness orgMargin_gridBatteryInfo;
        Thickness orgMargin_text_RemaingTimeValue;
        Thickness orgMargin_text_Remaing;

        Thickness orgMargin_lblBatteryInfo;
        Thickness orgMargin_text_BatAbnormal;

        Thickness orgMargin_gridDiskInfo;
        Thickness orgMargin_text_DiskDetail;
        Thickness orgMargin_lblHDDTemp;
        Thickness orgMargin_lblSSDTemp;
        Thickness orgMargin_lblSSD2Temp;
        Thickness orgMargin_text_HDDTemp;
        Thickness orgMargin_text_SSDTemp;
        Thickness orgMargin_text_SSD2Temp;
        #endregion

        public ComputerMonitorPage()
        {
            // Creates the named controls; every later step in the constructor reads or moves them.
            InitializeComponent();

            instance = this;
            // Application.StartupPath is the folder of the running executable. path must be set
            // before InitGetDiskInfoProcess builds the disk-tool path from it.
            path = System.Windows.Forms.Application.StartupPath;

            // CustomizeLayout must run before PreservceComponentMargin. The snapshot then includes
            // the hardware and target shifts, and the per-language offsets applied later build on
            // top of them.
            CustomizeLayout();
            PreservceComponentMargin();

            // Only prepares the disk-tool process; nothing runs until GetDiskInfo is called.
            InitGetDiskInfoProcess();
            // Hooks the tick handler without starting the timer.
            InitTimer();

            // Test controls start collapsed. BtnHideBatTestBtns later toggles the CPU and GPU test
            // buttons between visible and hidden.
            btnCPUAbnormal_test.Visibility = Visibility.Collapsed;
            btnGPUAbnormal_test.Visibility = Visibility.Collapsed;
            gridBatteryTestButtons.Visibility = Visibility.Collapsed;

            Utility.ComputerMonitorLog("OC feature disable");
            // The overclock button stays hidden, and the log line above records that state.
            btnGpuOverClock.Visibility = System.Windows.Visibility.Hidden;

            CustomizeInit();

            // For CustomizeTargetDef.BRIVERIA the disk detail text is hidden.
            if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.BRIVERIA)
                text_DiskDetail.Visibility = Visibility.Hidden;
        }

        private void CustomizeLayout()
        {
            // Without a discrete GPU, the GPU gauge and GPU temperature are collapsed. The CPU and
            // memory gauges move 90 toward each other to close the gap, and six battery controls
            // move up 60.
            if (!MainWindow.instance.HasDGPU)
            {
                gridCpuGauge.Margin = Utility.MarginOffset(gridCpuGauge.Margin, 90, 0, 0, 0);
                gridGpuGauge.Visibility = System.Windows.Visibility.Collapsed;
                grid_GPUTemp.Visibility = System.Windows.Visibility.Collapsed;
                gridMemGauge.Margin = Utility.MarginOffset(gridMemGauge.Margin, -90, 0, 0, 0);

                text_Battery.Margin = Utility.MarginOffset(text_Battery.Margin, 0, -60, 0, 0);
                text_BatAbnormal.Margin = Utility.MarginOffset(text_BatAbnormal.Margin, 0, -60, 0, 0);
                text_RemaingTime.Margin = Utility.MarginOffset(text_RemaingTime.Margin, 0, -60, 0, 0);
                lblBatteryInfo.Margin = Utility.MarginOffset(lblBatteryInfo.Margin, 0, -60, 0, 0);
                text_Remaing.Margin = Utility.MarginOffset(text_Remaing.Margin, 0, -60, 0, 0);
                text_RemaingTimeValue.Margin = Utility.MarginOffset(text_RemaingTimeValue.Margin, 0, -60, 0, 0);
            }

            // For CustomizeTargetDef.Eldevel, the performance-mode heading and all four plan
            // buttons are collapsed and text_Status takes the heading's margin. The CPU column
            // shifts by -150 and the GPU column by -74, each with its test button and the grid
            // beneath it. Both branches can apply, and their offsets add: gridCpuGauge moves +90,
            // then -150.
            if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.Eldevel)
            {
                text_PerformanceMode.Visibility = Visibility.Collapsed;
                btnGaming.Visibility = Visibility.Collapsed;
                btnHiPerformance.Visibility = Visibility.Collapsed;
                btnBalanced.Visibility = Visibility.Collapsed;
                btnSaving.Visibility = Visibility.Collapsed;
                text_Status.Margin = text_PerformanceMode.Margin;

                gridCpuGauge.Margin = Utility.MarginOffset(gridCpuGauge.Margin, -150, 0, 0, 0);
                gridNetworkSpeedInfo.Margin = Utility.MarginOffset(gridNetworkSpeedInfo.Margin, -150, 0, 0, 0);
                btnCPUAbnormal_test.Margin = Utility.MarginOffset(btnCPUAbnormal_test.Margin, -150, 0, 0, 0);

                gridGpuGauge.Margin = Utility.MarginOffset(gridGpuGauge.Margin, -74, 0, 0, 0);
                gridBatteryInfo.Margin = Utility.MarginOffset(gridBatteryInfo.Margin, -74, 0, 0, 0);
                btnGPUAbnormal_test.Margin = Utility.MarginOffset(btnGPUAbnormal_test.Margin, -74, 0, 0, 0);
            }
        }

        /// <summary>
        /// Must run after CustomizeLayout and before the first Language_Layout call, which happens
        /// in SetLanguageDictionary. Thickness is a struct, so each field keeps its own copy of the
        /// margin.
        /// </summary>
        private void PreservceComponentMargin()
        {
            orgMargin_lblCPUUsage = lblCPUUsage.Margin;
            orgMargin_lblCpuPercent = lblCpuPercent.Margin;
            orgMargin_text_CPU = text_CPU.Margin;
            orgMagin_btnGpuDetail = btnGpuDetail.Margin;
            orgMagin_text_GPU = text_GPU.Margin;
            orgMargin_text_MemoryCurrentUsage = text_MemoryCurrentUsage.Margin;

            orgMargin_gridNetworkSpeedInfo = gridNetworkSpeedInfo.Margin;
            orgMargin_gridBatteryInfo = gridBatteryInfo.Margin;
            orgMargin_text_RemaingTimeValue = text_RemaingTimeValue.Margin;
            orgMargin_text_Remaing = text_Remaing.Margin;

            orgMargin_lblBatteryInfo = lblBatteryInfo.Margin;
            orgMargin_text_BatAbnormal = text_BatAbnormal.Margin;

            orgMargin_gridDiskInfo = gridDiskInfo.Margin;
            orgMargin_text_DiskDetail = text_DiskDetail.Margin;
            orgMargin_lblHDDTemp = lblHDDTemp.Margin;
            orgMargin_lblSSDTemp = lblSSDTemp.Margin;
            orgMargin_lblSSD2Temp = lblSSD2Temp.Margin;
            orgMargin_text_HDDTemp = text_HDDTemp.Margin;
            orgMargin_text_SSDTemp = text_SSDTemp.Margin;
            orgMargin_text_SSD2Temp = text_SSD2Temp.Margin;
        }

        public void Init()
        {
            // CPU sensor creation may run a batch file and wait for it, so it gets its own thread.
            // Until it finishes, GetCPUInfo skips reading and the CPU and memory values stay 0.
            // Threads created this way are foreground threads by default.
            Thread ThCreateCPUInfo = new Thread(CreateCPUInfo);
            ThCreateCPUInfo.Name = "CreateCPUInfoThread";
            ThCreateCPUInfo.Start();

            // speedInit enumerates adapters off the UI thread. GetNetwork fails and logs until it
            // has set interfaces.
            Thread ThSpeedInit = new Thread(speedInit);
            ThSpeedInit.Name = "SpeedInitThread";
            ThSpeedInit.Start();

            // Merges the language resources and applies the language layout before anything reads
            // strings through FindResource.
            SetLanguageDictionary();
            // Reads the plan GUIDs and paints the mode buttons for the active scheme.
            LoadSetting();
            // The two battery checks run in this order, so a nonzero controller byte (code 3)
            // overrides low capacity (code 2) when both apply. GetBatteryInfo later keeps either
            // code unless the system reports no battery.
            GetBatteryLifeCapacity();
            ECBatteryAlert();
            // Fan state is read once here and not polled again.
            isDeviceError();
            // Fills the page at once instead of waiting for the first tick. GetBatteryInfo sees
            // the codes set just above when choosing the battery layout.
            GetAllInformation();
            // Address changes rerun speedInit, so GetNetwork follows the current adapter.
            // NetworkChange raises this event on a thread-pool thread, not the UI thread.
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new System.Net.NetworkInformation.NetworkAddressChangedEventHandler(NetworkAddressChangedCBK);
        }

        /// <summary>
        /// Runs on its own thread. If the CPUInfo constructor throws, RESYNCPERF.bat from the
        /// startup folder is run and awaited. After a 1 s pause the constructor is tried once more;
        /// if that fails too, it is logged and CpuInfo stays null.
        /// </summary>
        private void CreateCPUInfo()
        {
            // Once the object exists, a later call returns without doing anything.
            if (CpuInfo == null)
            {
                try
                {
                    CpuInfo = new CPUInfo();
                }
                catch (Exception ex)
                {
                    Utility.ComputerMonitorLog(Utility.GetTime() + " [CreateCPUInfo] New CPUInfo Exception, " + ex.Message);
                    // cmd /c receives the batch path inside doubled quotes. cmd strips the outer
                    // pair, leaving the path quoted, so spaces in the startup folder survive.
                    ProcessStartInfo execbat = new ProcessStartInfo("cmd.exe", "/c \"\"" + path + "\\RESYNCPERF.bat\"\"");
                    execbat.CreateNoWindow = false;
                    execbat.UseShellExecute = false;
                    Process p = Process.Start(execbat);
                    // Blocks only this worker thread until the batch file finishes; the UI thread
                    // keeps running.
                    p.WaitForExit();
                    p.Dispose();
                    Utility.ComputerMonitorLog(Utility.GetTime() + " [CreateCPUInfo] New CPUInfo Batch file Success");
                    Thread.Sleep(1000);
                    try
                    {
                        CpuInfo = new CPUInfo();
                        Utility.ComputerMonitorLog(Utility.GetTime() + " [CreateCPUInfo] New CPUInfo Success");
                    }
                    catch (Exception ex2)
                    {
                        Utility.ComputerMonitorLog(Utility.GetTime() + " [CreateCPUInfo] New CPUInfo Exception, " + ex2.Message);
                    }
                }
            }
        }

        public void SetLanguageDictionary()
        {
            Utility.ComputerMonitorLog("SetLanguage START");
            string Language = "en-US";

            int Lang = 0;
            try
            {
                // Value Language under HKLM, key \OEM\GamingCenter, default 0. Any exception from
                // the read or the cast is ignored and leaves Lang at 0, so English is used.
                Lang = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine,
                                                 "\\OEM\\GamingCenter",
                                                 "Language",
                                                 0);
            }
            catch
            {
            }
            g_Lang = Lang;
            // The margins depend only on the number, so they are set before the strings load.
            Language_Layout(g_Lang);
            ResourceDictionary rd = new ResourceDictionary();
            // Numbers 0 to 9 each select one XAML file. Cases 0, 4, 7 and 8 switch to a variant
            // file for one customize target, and any other number falls back to en-US. Language
            // keeps the culture name for the registry override below.
            switch (Lang)
            {
                case 0:
                    if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.Eldevel)
                        rd.Source = new Uri("..\\Language\\en-US-BRATEVEL.xaml", System.UriKind.Relative);
                    else
                        rd.Source = new Uri("..\\Language\\en-US.xaml", System.UriKind.Relative);
                    Language = "en-US";
                    break;
                case 1:
                    rd.Source = new Uri("..\\Language\\zh-CN.xaml", System.UriKind.Relative);
                    Language = "zh-CN";
                    break;
                case 2:
                    rd.Source = new Uri("..\\Language\\tr-TR.xaml", System.UriKind.Relative);
                    Language = "tr-TR";
                    break;
                case 3:
                    rd.Source = new Uri("..\\Language\\zh-TW.xaml", System.UriKind.Relative);
                    Language = "zh-TW";
                    break;
                case 4:
                    if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.Eldevel)
                        rd.Source = new Uri("..\\Language\\de-DE-BRATEVEL.xaml", System.UriKind.Relative);
                    else
                        rd.Source = new Uri("..\\Language\\de-DE.xaml", System.UriKind.Relative);
                    Language = "de-DE";
                    break;
                case 5:
                    rd.Source = new Uri("..\\Language\\hu-HU.xaml", System.UriKind.Relative);
                    Language = "hu-HU";
                    break;
                case 6:
                    rd.Source = new Uri("..\\Language\\ko-KR.xaml", System.UriKind.Relative);
                    Language = "ko-KR";
                    break;
                case 7:
                    if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.DNS)
                        rd.Source = new Uri("..\\Language\\ru-RU-DNS.xaml", System.UriKind.Relative);
                    else
                        rd.Source = new Uri("..\\Language\\ru-RU.xaml", System.UriKind.Relative);
                    Language = "ru-RU";
                    break;
                case 8:
                    if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.SOLRELOR)
                        rd.Source = new Uri("..\\Language\\ja-JP-SOLRELOR.xaml", System.UriKind.Relative);
                    else
                        rd.Source = new Uri("..\\Language\\ja-JP.xaml", System.UriKind.Relative);
                    Language = "ja-JP";
                    break;
                case 9:
                    rd.Source = new Uri("..\\Language\\pl-PL.xaml", System.UriKind.Relative);
                    Language = "pl-PL";
                    break;
                default:
                    rd.Source = new Uri("..\\Language\\en-US.xaml", System.UriKind.Relative);
                    Language = "en-US";
                    break;
            }
            // For CustomizeTargetDef.SrvCountry, the dictionary goes by reference to
            // LoadLanguageFromRegistry with the culture name and "GamingCenter", so it may be
            // changed or replaced before it is merged.
            if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.SrvCountry)
                Utility.LoadLanguageFromRegistry(Language, ref rd, "GamingCenter");
            // Dictionaries are appended, not swapped: each call adds one. WPF searches merged
            // dictionaries from last to first, so the newest language's keys win.
            Resources.MergedDictionaries.Add(rd);

            // Project ID 9 uses a separate resource for the gaming mode label.
            if (MainWindow.instance.m_ProjectID == 9 /*PF*/)
                text_Gaming.Text = this.FindResource("strGaming_PF_Platform").ToString();

            // Relabels the SSD rows in the new language when a second SSD has been recorded.
            SSD_Lang();

            // Redraws text that comes from resources, such as the charging strings.
            this.updateComponent();

            Utility.ComputerMonitorLog("SetLanguage END");
        }

        private void StartAnimation()
        {
            // Animates the heading only when MainWindow reports SupportAnimation as 1.
            if (MainWindow.instance.SupportAnimation == 1)
            {
                Animation.txtMoveAnimation(text_ComputerInfo);
            }
        }

        public void InitTimer()
        {
            timer.Interval = TimerInterval;
            // Each call adds another Tick subscription; in this class only the constructor calls
            // it.
            timer.Tick += new EventHandler(timer_Tick);
        }

        public void StartTimer()
        {
            timer.Start();
        }

        public void StopTimer()
        {
            try
            {
                timer.Stop();
                // Dropping the network baseline makes the first tick after a restart only record
                // counters. Without it, traffic from the whole pause would be divided by 2
                // seconds. Exceptions from both calls are ignored.
                GetNetwork_OnTimerStop();
            }
            catch
            {
            }
        }

        public void GetAllInformation()
        {
            // GPU and network are not read here. GPU values wait for the second tick of the
            // rotation, and network speed for the second tick overall, because the first only
            // records a baseline.
            this.GetCPUInfo();
            this.GetBatteryInfo();
            this.updateComponent();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // With the 2000 ms interval, each group is refreshed every third tick, or every 6 s.
            // Ticks 1, 2, 3 and 4 poll CPU, GPU, battery and CPU again.
            switch (index)
            {
                case 0:
                    this.GetCPUInfo();
                    break;
                case 1:
                    this.GetGPUInfo();
                    break;
                case 2:
                    this.GetBatteryInfo();
                    break;
            }

            index++;
            if (index == 3)
                index = 0;
            // Overheat checks run on every tick except for CustomizeTargetDef.BRIVERIA. They use
            // the cached values even on ticks that did not poll that sensor.
            if (MainWindow.instance.CustomizeTarget != (int)CustomizeTargetDef.BRIVERIA)
                this.Abnormal();
            // Network speed is measured on every tick. updateComponent runs last, after every
            // field for this tick is set.
            this.GetNetwork();
            this.updateComponent();
        }

        private ImageSource TemperatureToPicture(int temperature)
        {
            // Integer division picks a tens band; LimitToRange(0, 9) and the two-digit format then
            // give the file number. 57 °C selects icon-temprature-05.png, and 0 °C selects
            // icon-temprature-00.png.
            int temperatureFix = temperature / 10;
            temperatureFix = temperatureFix.LimitToRange(0, 9);
            return new BitmapImage(new Uri(string.Format(@"..\Image\GM\icon-temprature-{0:00}.png", temperatureFix), UriKind.Relative));
        }

        private void updateComponent()
        {
            // Computer Information - CPU, GPU, MEM
            // Layout 1
            this.img_CPUTemp.Source = TemperatureToPicture(CPUCurrentTemp);
            this.text_CPUTemp.Text = CPUCurrentTemp.ToString();

            {
                //Layout 2
                if (GPUCurrentTemp[0] == 0)
                {
                    // A GPU temperature of 0 is treated as no reading. CustomizeTargetDef.BRIVERIA
                    // shows the GPU temperature in the usage label with a °C unit; other targets
                    // show the thermometer icon for 0 and the text N/A.
                    switch (MainWindow.instance.CustomizeTarget)
                    {
                        case (int)CustomizeTargetDef.BRIVERIA:
                            this.lblGpuPercent.Content = "°C";
                            this.lblGPUUsage.Content = "N/A";
                            break;
                        case (int)CustomizeTargetDef.SrvCountry:
                        default:
                            this.img_GPUTemp.Source = TemperatureToPicture((int)GPUCurrentTemp[0]);
                            this.text_GPUTemp.Text = "N/A";
                            break;
                    }
                }
                else
                {
                    // With a reading, CustomizeTargetDef.BRIVERIA puts the number in lblGPUUsage,
                    // while other targets pick the icon band and show the number in text_GPUTemp.
                    switch (MainWindow.instance.CustomizeTarget)
                    {
                        case (int)CustomizeTargetDef.BRIVERIA:
                            this.lblGpuPercent.Content = "°C";
                            this.lblGPUUsage.Content = GPUCurrentTemp[0];
                            break;
                        case (int)CustomizeTargetDef.SrvCountry:
                        default:
                            this.img_GPUTemp.Source = TemperatureToPicture((int)GPUCurrentTemp[0]);
                            this.text_GPUTemp.Text = GPUCurrentTemp[0].ToString();
                            break;
                    }
                }
                // The gauges use GPU slot 0 only, and each ring animates from where it is now to
                // these values.
                this.ImageRingAnimation(CPUCurrentUsage, (int)GPUCurrentUsage[0], MemoryCurrentUsage);
            }

            //Battery
            lblBatteryInfo.Content = BatPercent + "%";
            // Bat.ACLineStatus() is queried again here instead of using BatACLineStatus. "1" shows
            // a charging text, "0" shows the remaining time, and any other result leaves the
            // previous text.
            if (Bat.ACLineStatus().Equals("1"))
            {
                // Full means the exact string "100"; any other percentage, "99" included, shows
                // the charging text.
                if (BatPercent.Equals("100"))
                    text_RemaingTimeValue.Text = (string)FindResource("strFullyCharge");
                else
                    text_RemaingTimeValue.Text = (string)FindResource("strCharge");
            }
            else if (Bat.ACLineStatus().Equals("0"))
            {
                // -1 blanks the value. Otherwise the lifetime is divided by 60 with integer
                // division, so 5400 becomes "90" followed by the strMinutes text. TryFindResource
                // returns null for a missing key, which concatenates as empty.
                if (BatLifeTime == -1)
                {
                    text_RemaingTimeValue.Text = "";
                }
                else
                {
                    text_RemaingTimeValue.Text = (BatLifeTime / 60) + " "
                                                 + (string)TryFindResource("strMinutes");
                }
            }
        }

        /// <summary>
        /// Chooses the interface whose counters GetNetwork reads: the first one that is up, is
        /// Wi-Fi or Ethernet, and has already both sent and received bytes. detectcn counts every
        /// interface passed, so it ends as that interface's index, or as interfaces.Length when
        /// none matches. The method is static and runs on the Init thread and on NetworkChange
        /// threads, touching only static fields. The index is counted in a local and set once, and
        /// the baseline is reset, so GetNetwork never mixes the counters of two interfaces.
        /// </summary>
        private static void speedInit()
        {
            try
            {
                int index = 0;
                // When no network is available, interfaces keeps its previous array and detectcn
                // becomes 0.
                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    System.Net.NetworkInformation.NetworkInterface[] found = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

                    foreach (System.Net.NetworkInformation.NetworkInterface ni in found)
                    {
                        if (ni.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                        {
                            if (ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211 ||
                                ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
                            {
                                System.Net.NetworkInformation.IPv4InterfaceStatistics ipv4 = ni.GetIPv4Statistics();
                                // Requiring traffic in both directions skips adapters that are up
                                // but have not moved any data yet.
                                if (ipv4.BytesReceived > 0 && ipv4.BytesSent > 0)
                                    break;
                            }
                        }
                        // Only non-matching adapters reach this increment, because the break skips
                        // it. For a match at position 2, index ends at 2.
                        index++;
                    }
                    interfaces = found;
                }
                detectcn = index;
                bytesTX = -1;
                bytesRX = -1;
            }
            catch (Exception ex)
            {
                Utility.ComputerMonitorLog("speedInit Exception, " + ex.Message);
            }
        }

        /// <summary>
        /// Converts a bytes-per-second count to a whole number in the largest 1024-based unit. For
        /// example, 1,500,000 gives mag = floor(log1024 1,500,000) = 2 and 1,500,000 / 1,048,576 ≈
        /// 1.43, so size is 1 and unit is "MBps". size is truncated to int, so decimalPlaces only
        /// affects the rollover below, whose value is rounded: 1000 Bps gives 1 KBps.
        /// </summary>
        private static void FormatSpeed(long value, ref int size, ref string unit, int decimalPlaces = 0)
        {
            if (decimalPlaces < 0) { throw new ArgumentOutOfRangeException("decimalPlaces"); }
            // A negative value is formatted by its magnitude and negated afterwards: -2048 gives
            // size -2 and unit KBps.
            if (value < 0) { FormatSpeed(-value, ref size, ref unit, decimalPlaces); size = -size; return; }
            // Zero returns early because Math.Log(0, 1024) is negative infinity.
            if (value == 0) { size = 0; unit = "Bps"; return; }

            // Floor of the base-1024 logarithm. long.MaxValue gives 6 and the rollover can add
            // one, so the index stays within the nine suffixes.
            int mag = (int)Math.Log(value, 1024);
            // 1L << (mag * 10) equals 1024 to the power mag; mag 2 divides by 1,048,576.
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // make adjustment when the value is large enough that
            // it would round up to 1000 or more
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                // Any scaled value that rounds to 1000 or more moves up a unit. 1,048,000 Bps is
                // about 1023.44 KBps, rounds to 1023, and becomes 1 MBps.
                mag += 1;
                adjustedSize = Math.Round(adjustedSize / 1024, decimalPlaces);
            }

            size = (int)adjustedSize;
            unit = SizeSuffixes[mag];
        }

        private void GetNetwork()
        {
            int upsize = 0, downsize = 0;
            string upunit = "Bps", downunit = "Bps";
            try
            {
                // Reads the adapter chosen by speedInit. When interfaces is null, or detectcn
                // equals its length because nothing matched, the read throws: the catch logs it
                // and the labels keep their last values.
                System.Net.NetworkInformation.IPv4InterfaceStatistics IPStatus = interfaces[detectcn].GetIPv4Statistics();
                // A -1 baseline means this call only records the counters.
                if (bytesTX != -1)
                {
                    // Each delta is divided by TimerIntervalInSeconds with integer division. 4096
                    // bytes sent since the last tick gives 2048, shown as 2 KBps.
                    FormatSpeed((IPStatus.BytesSent - bytesTX) / TimerIntervalInSeconds, ref upsize, ref upunit, 0);
                    label_uploadspeed.Content = upsize;
                    label_uploadspeedunit.Content = upunit;
                    FormatSpeed((IPStatus.BytesReceived - bytesRX) / TimerIntervalInSeconds, ref downsize, ref downunit, 0);
                    label_downloadspeed.Content = downsize;
                    label_downloadspeedunit.Content = downunit;
                }
                // The baseline is refreshed on every successful read, so each delta spans exactly
                // one tick.
                bytesTX = IPStatus.BytesSent;
                bytesRX = IPStatus.BytesReceived;
            }
            catch (Exception ex)
            {
                Utility.ComputerMonitorLog("IPv4InterfaceStatistics Exception, " + ex.Message);
            }
        }

        private void GetNetwork_OnTimerStop()
        {
            bytesTX = -1;
            bytesRX = -1;
        }

        private void LoadSetting()
        {
            Utility.ComputerMonitorLog("LoadSetting()");

            // When Guid.txt is missing from the startup folder, a default plan name is written
            // through MySetting. It is "MyOfficeMode" for project ID 9 and "MyGamingMode"
            // otherwise, followed by a 20 ms pause before the GUIDs are read.
            if (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Guid.txt"))
            {
                if (MainWindow.instance.m_ProjectID == 9/*PF*/)
                    Mysetting.WritePowerOptionName("MyOfficeMode");
                else
                    Mysetting.WritePowerOptionName("MyGamingMode");// set to default mode
                Thread.Sleep(20);
            }

            // Writes DWORD 1 to value Once under HKLM \OEM\PowerPlanCheck\Start\ on every call.
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine,
                                             "\\OEM\\PowerPlanCheck\\Start\\",
                                             "Once",
                                             1,
                                             RegistryValueKind.DWord);

            Utility.ComputerMonitorLog("Get PowerPlan GUID");
            // GetGuid must return four strings in the order gaming, high, balanced, saving.
            // System.Guid throws on a null or malformed string, and nothing here catches it, so
            // the exception reaches Init.
            guid = Mysetting.GetGuid();
            GamingMode = new System.Guid(guid[0]);
            High = new System.Guid(guid[1]);
            Balanced = new System.Guid(guid[2]);
            Saving = new System.Guid(guid[3]);
            Utility.ComputerMonitorLog("GamingMode: " + GamingMode.ToString());
            Utility.ComputerMonitorLog("High      : " + High.ToString());
            Utility.ComputerMonitorLog("Balanced  : " + Balanced.ToString());
            Utility.ComputerMonitorLog("Saving    : " + Saving.ToString());

            // The four GUIDs must be set before LoadActivePowerScheme compares against them.
            LoadActivePowerScheme();
        }

        private void LoadActivePowerScheme()
        {
            System.Guid activeGuid;
            try
            {
                // If reading the active scheme throws, the balanced GUID stands in for it.
                activeGuid = Mysetting.GetActivePowerSchemeGuid();
            }
            catch
            {
                activeGuid = Balanced;
            }
            // An active scheme that matches none of the four GUIDs is also shown as Balance. The
            // log line still names it through ReadPowerOptionName.
            if (activeGuid == GamingMode) //Gaming Mode"
                PowerOption = PowerPlan.Gaming;
            else if (activeGuid == High) //High Performance
                PowerOption = PowerPlan.High;
            else if (activeGuid == Balanced) //Balanced
                PowerOption = PowerPlan.Balance;
            else if (activeGuid == Saving) //Power Saver
                PowerOption = PowerPlan.Saving;
            else //Default, use Balanced Mode
                PowerOption = PowerPlan.Balance;
            Utility.ComputerMonitorLog("Active power scheme: " + Mysetting.ReadPowerOptionName(activeGuid) + ", " + activeGuid.ToString());
            PowerPlan_Layout(PowerOption);
        }

        private void GetCPUInfo()
        {
            try
            {
                // CpuInfo is written by the CreateCPUInfo thread. While it is still null nothing
                // is read and the previous values remain.
                if (CpuInfo != null)
                {
                    // The casts truncate fractional readings. If one call throws, the fields
                    // assigned before it keep their new values and the rest keep their old ones.
                    this.CPUCurrentTemp = (int)CpuInfo.GetCPUTemerature();
                    this.CPUCurrentUsage = this.CpuInfo.GetCPUUsage();
                    this.MemoryCurrentUsage = (int)this.CpuInfo.GetMemoryUsage();
                }
            }
            catch
            {
                Utility.ComputerMonitorLog("GetCPUInfo Exception");
            }
        }

        private void GetGPUInfo()
        {
            try
            {
                // count is filled by reference; when this throws it keeps its previous value.
                GPUInfo.GetNVGpuCount(ref count);
            }
            catch
            {
                Utility.ComputerMonitorLog("GetNVGpuCount Exception");
            }

            try
            {
                // Each index writes straight into the two-slot arrays by reference. An exception
                // ends the loop for this tick and is logged, leaving the remaining slots as they
                // were.
                for (uint gpuIndex = 0; gpuIndex < count; gpuIndex++)
                {
                    GPUInfo.GetNVTemperature(gpuIndex, ref this.GPUCurrentTemp[gpuIndex]);
                    GPUInfo.GetNVGpuUsage(gpuIndex, ref this.GPUCurrentUsage[gpuIndex]);
                }
            }
            catch
            {
                Utility.ComputerMonitorLog("GetNV Information Exception");
            }
        }

        private void GetBatteryInfo()
        {
            try
            {
                // If one of these calls throws, the fields not yet assigned keep their previous
                // values.
                BatPercent = Bat.BatteryLifePercent();
                BatACLineStatus = Bat.ACLineStatus();
                BatLifeTime = Bat.BatteryLifeTime();
                BatFullLifeTime = Bat.BatteryFullLifeTime();
            }
            catch
            {
                Utility.ComputerMonitorLog("Get Battery Info Exception");
            }

            try
            {
                // Charge-status enum names are compared as strings. NoSystemBattery or Unknown
                // always sets code 1, overriding a 2 or 3.
                if (BatteryStatus.BatteryChargeStatus.ToString().Equals("NoSystemBattery") ||
                    BatteryStatus.BatteryChargeStatus.ToString().Equals("Unknown"))
                {
                    BatAbnormal = 1;
                    text_BatAbnormal.Visibility = System.Windows.Visibility.Visible;
                    lblBatteryInfo.Visibility = System.Windows.Visibility.Hidden;
                    text_RemaingTimeValue.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (BatAbnormal == 3)
                {
                    // Codes 3 and 2 come from the Init checks or the test buttons. Both are kept
                    // and both show the warning text instead of the readings.
                    text_BatAbnormal.Visibility = System.Windows.Visibility.Visible;
                    lblBatteryInfo.Visibility = System.Windows.Visibility.Hidden;
                    text_RemaingTimeValue.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (BatAbnormal == 2)
                {
                    text_BatAbnormal.Visibility = System.Windows.Visibility.Visible;
                    lblBatteryInfo.Visibility = System.Windows.Visibility.Hidden;
                    text_RemaingTimeValue.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // Any other code, including a 1 left from an earlier call, is reset to 0 once
                    // a battery is reported, and the percentage and time come back.
                    BatAbnormal = 0;
                    text_BatAbnormal.Visibility = System.Windows.Visibility.Hidden;
                    lblBatteryInfo.Visibility = System.Windows.Visibility.Visible;
                    text_RemaingTimeValue.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch
            {
                Utility.ComputerMonitorLog("Battery Layout Exception");
            }
        }

        private void GetBatteryLifeCapacity()
        {
            Utility.ComputerMonitorLog("Battery Life Capacity");
            try
            {
                double batteryLifeCapacity;
                // A capacity ratio below 0.5 sets code 2; at or above 0.5 the code is left as it
                // is. An exception is logged and also leaves the code unchanged.
                BatManager.GetBatteryLife(out batteryLifeCapacity);
                if (batteryLifeCapacity < 0.5)
                {
                    BatAbnormal = 2;
                    Utility.ComputerMonitorLog("Battery Abnormal 2");
                }
            }
            catch
            {
                Utility.ComputerMonitorLog("Get Battery Life Exception");
            }
        }

        private void ECBatteryAlert()
        {
            Utility.ComputerMonitorLog("EC Battery Alert");
            byte o_buff = new byte();
            // Reads one byte at 0x0494 through App.IOdrvEC; any nonzero value sets code 3. No
            // exception is caught here, so a failing read reaches Init.
            App.IOdrvEC.READ(0x0494, ref o_buff);
            BatECStatusBuffer = Convert.ToUInt64(o_buff);
            if (BatECStatusBuffer != 0)
            {
                BatAbnormal = 3;
                Utility.ComputerMonitorLog("Battery Abnormal 3");
            }
        }

        public void InitGetDiskInfoProcess()
        {
            try
            {
                Utility.ComputerMonitorLog("Init GetDiskInfo Process Start");
                oProcess = new Process();
                // The tool is looked up in the startup folder. A missing file surfaces only when
                // GetDiskInfo calls Start, which throws and logs it there.
                oProcess.StartInfo.FileName = path + "\\OutputDiskInfo.exe";
                oProcess.StartInfo.Arguments = "";
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                oProcess.StartInfo.UseShellExecute = false;
                oProcess.StartInfo.CreateNoWindow = true;
                oProcess.StartInfo.RedirectStandardOutput = true;
                // Without EnableRaisingEvents the Exited event, and with it proc_Exited, is never
                // raised.
                oProcess.EnableRaisingEvents = true;
                oProcess.Exited += new EventHandler(proc_Exited);
                Utility.ComputerMonitorLog("Init GetDiskInfo END");
            }
            catch
            {
                Utility.ComputerMonitorLog("Init GetDiskInfo Exception");
            }
        }

        public void GetDiskInfo()
        {
            try
            {
                Utility.ComputerMonitorLog("Get Disk Information");

                Utility.ComputerMonitorLog("Execute OutputDiskInfo.exe");

                // Only one run at a time: a call during a run only logs. Start returns at once,
                // and proc_Exited fills in the data later on another thread.
                if (DiskProcessExit)
                {
                    Utility.ComputerMonitorLog("OutputDiskInfo.exe HasExited = True");
                    // If Start throws, for example because OutputDiskInfo.exe is missing,
                    // DiskProcessExit stays true and the next call tries again.
                    oProcess.Start();
                    DiskProcessExit = false;
                    Utility.ComputerMonitorLog("Execute OutputDiskInfo.exe END");
                }
                else
                {
                    Utility.ComputerMonitorLog("OutputDiskInfo.exe HasExited = False");
                }
            }
            catch
            {
                Utility.ComputerMonitorLog("Get DiskInfo Exception");
            }
        }

        /// <summary>
        /// Runs when OutputDiskInfo.exe exits. Process raises Exited on a thread-pool thread
        /// because no SynchronizingObject is set, so controls are touched only inside
        /// Dispatcher.Invoke. Invoke is synchronous, so each block finishes before the next XML
        /// node is read. DiskInfo.xml in the startup folder must contain /Disk/SSD1, /Disk/HDD and
        /// /Disk/SSD2. The Data attributes of each node's children fill slots 0..8 in document
        /// order. Slot 0 equal to the text "null" marks the drive as absent, and slot 7 is shown as
        /// its temperature. A missing or malformed file is logged, and the next GetDiskInfo runs
        /// the tool again.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {
            try
            {
                // One counter serves all three nodes and is reset before each.
                int i = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(path + "\\DiskInfo.xml");
                XmlNode node = doc.SelectSingleNode("/Disk/SSD1");
                // SelectSingleNode returns null for a missing node, and reading ChildNodes then
                // throws. More than nine children overrun the array. Either way the catch logs it,
                // and the nodes after it are not read.
                foreach (XmlElement xe in node.ChildNodes)
                {
                    SSDInfo[i] = xe.GetAttribute("Data");
                    i++;
                }
                this.Dispatcher.Invoke((Action)(() =>
                {
                    if (SSDInfo[0].Equals("null"))
                    {
                        lblSSDTemp.Visibility = System.Windows.Visibility.Hidden;
                        text_SSDTemp.Visibility = System.Windows.Visibility.Hidden;
                        // With no SSD1, the HDD row moves into the position SSD1 used.
                        lblHDDTemp.Margin = lblSSDTemp.Margin;
                        text_HDDTemp.Margin = text_SSDTemp.Margin;
                    }
                    else
                    {
                        // Slot 7 is shown as is, with a °C suffix.
                        lblSSDTemp.Content = SSDInfo[7] + "°C";
                        lblSSDTemp.Visibility = System.Windows.Visibility.Visible;
                        text_SSDTemp.Visibility = System.Windows.Visibility.Visible;
                    }
                }));

                XmlNode node2 = doc.SelectSingleNode("/Disk/HDD");
                i = 0;
                foreach (XmlElement xe in node2.ChildNodes)
                {
                    HDDInfo[i] = xe.GetAttribute("Data");
                    i++;
                }
                this.Dispatcher.Invoke((Action)(() =>
                {
                    if (HDDInfo[0].Equals("null"))
                    {
                        lblHDDTemp.Visibility = System.Windows.Visibility.Hidden;
                        text_HDDTemp.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        lblHDDTemp.Content = HDDInfo[7] + "°C";
                        lblHDDTemp.Visibility = System.Windows.Visibility.Visible;
                        text_HDDTemp.Visibility = System.Windows.Visibility.Visible;
                    }
                }));

                XmlNode node3 = doc.SelectSingleNode("/Disk/SSD2");
                i = 0;
                foreach (XmlElement xe in node3.ChildNodes)
                {
                    SSDInfo2[i] = xe.GetAttribute("Data");
                    i++;
                }
                this.Dispatcher.Invoke((Action)(() =>
                {
                    if (SSDInfo2[0].Equals("null"))
                    {
                        lblSSD2Temp.Visibility = System.Windows.Visibility.Hidden;
                        text_SSD2Temp.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        // hasSSD2 is written here on the UI thread inside Invoke, the same thread
                        // on which Language_Layout reads it.
                        hasSSD2 = true;
                        lblSSD2Temp.Content = SSDInfo2[7] + "°C";
                        lblSSD2Temp.Visibility = System.Windows.Visibility.Visible;
                        text_SSD2Temp.Visibility = System.Windows.Visibility.Visible;
                        // The HDD row moves 21 below its snapshot, keeping the current left and
                        // setting right and bottom to zero; Language_Layout applies the same +21.
                        lblHDDTemp.Margin = new Thickness(lblHDDTemp.Margin.Left, orgMargin_lblHDDTemp.Top + 21, 0, 0);
                        text_HDDTemp.Margin = new Thickness(text_HDDTemp.Margin.Left, orgMargin_text_HDDTemp.Top + 21, 0, 0);
                        // With two SSDs, both labels switch to numbered texts.
                        text_SSDTemp.Text = (string)this.FindResource("strSSD1Temp");
                        text_SSD2Temp.Text = (string)this.FindResource("strSSD2Temp");
                    }
                }));

                // MainWindow receives the three arrays only after all three nodes were parsed; a
                // failure earlier skips this hand-off.
                MainWindow.instance.SSDInfo = SSDInfo;
                MainWindow.instance.SSDInfo2 = SSDInfo2;
                MainWindow.instance.HDDInfo = HDDInfo;
            }
            catch (Exception ex)
            {
                Utility.ComputerMonitorLog("proc_Exited Exception, " + ex.Message);
            }

            // This is set only after the three nodes are parsed or the parse failed, so GetDiskInfo
            // cannot restart the process while this handler is still reading the XML.
            DiskProcessExit = true;
        }

        private void SSD_Lang()
        {
            try
            {
                // Slot 0 of SSDInfo2 decides whether the numbered SSD labels apply. A missing
                // resource key makes FindResource throw, and that exception is ignored.
                if (!SSDInfo2[0].Equals("null"))
                {
                    text_SSDTemp.Text = (string)this.FindResource("strSSD1Temp");
                    text_SSD2Temp.Text = (string)this.FindResource("strSSD2Temp");
                }
            }
            catch
            {
            }
        }

        private void NetworkAddressChangedCBK(object sender, EventArgs e)
        {
            // Runs on the NetworkChange thread. speedInit touches only static fields and resets
            // the baseline, so the next tick starts a fresh measurement.
            speedInit();
        }

        /// <summary>
        /// Runs every tick except for one customize target. The threshold is strictly above 90 °C;
        /// at or below it the button follows the test flag unless the fan is faulty. The GPU check uses
        /// index 0 only.
        /// </summary>
        private void Abnormal()
        {
            // A fan fault shows the CPU button with code 3 before the temperature is checked.
            if (FanAbnormal == 1)
            {
                AbnormalCPUNum = 3;
                btnCpuAbnormal.Visibility = System.Windows.Visibility.Visible;
            }

            // Above 90 the code becomes 1 even with a fan fault: a faulty fan at 95 °C gives
            // AbnormalCPUNum 1.
            if (CPUCurrentTemp > 90)
            {
                AbnormalCPUNum = 1;
                btnCpuAbnormal.Visibility = System.Windows.Visibility.Visible;
            }
            else if (FanAbnormal != 1)
            {
                if (testAbnormalCPU)
                    btnCpuAbnormal.Visibility = System.Windows.Visibility.Visible;
                else
                    btnCpuAbnormal.Visibility = System.Windows.Visibility.Hidden;
            }
            // The value is unsigned, so the 0 "no reading" never triggers. The GPU has no fan
            // case, and its code is only ever set to 1.
            if (GPUCurrentTemp[0] > 90)
            {
                AbnormalGPUNum = 1;
                btnGpuAbnormal.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                if (testAbnormalGPU)
                    btnGpuAbnormal.Visibility = System.Windows.Visibility.Visible;
                else
                    btnGpuAbnormal.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void isDeviceError()
        {
            Utility.ComputerMonitorLog("Fan Check Error");
            byte o_buff = new byte();
            // Reads one byte at 0x741 through App.IOdrvEC and tests bit 0x20: 0x24 gives
            // FanAbnormal 1, 0x04 gives 0. The 0xff mask leaves the byte unchanged. Exceptions are
            // not caught here and reach Init.
            App.IOdrvEC.READ(0x741, ref o_buff);
            if (((byte)(Convert.ToUInt64(o_buff) & 0xff) & 0x20) == 0x20)
            {
                Utility.ComputerMonitorLog("Fan Abnormal");
                FanAbnormal = 1;
            }
            else
            {
                Utility.ComputerMonitorLog("Fan OK");
                FanAbnormal = 0;
            }
        }

        private void btnCPUAbnormal_Click(object sender, RoutedEventArgs e)
        {
            // Each press flips the test flag, and Abnormal applies it on the next tick. The CPU
            // code is left as it is, so a dialog opened afterwards gets the last value Abnormal
            // set.
            if (testC == 0)
            {
                testAbnormalCPU = true;
                testC = 1;
            }
            else
            {
                testAbnormalCPU = false;
                testC = 0;
            }
        }

        private void btnGPUAbnormal_Click(object sender, RoutedEventArgs e)
        {
            // Turning the test on also sets the GPU code to 1, the only value Abnormal uses for
            // it.
            if (testG == 0)
            {
                testAbnormalGPU = true;
                AbnormalGPUNum = 1;
                testG = 1;
            }
            else
            {
                testAbnormalGPU = false;
                testG = 0;
            }
        }

        private void ImageRingAnimation(int CpuUsage, int GpuUsage, int MemUsage)
        {
            // Each ring starts from its current, possibly still animating, Value and runs for 1 s.
            // BeginAnimation with the default handoff replaces any animation still running on
            // Value; with ticks 2 s apart, each one normally finishes first.
            Int32Animation animCpuUsage = new Int32Animation(CpuUsageGaugeView.Value, CpuUsage, new Duration(TimeSpan.FromSeconds(1)));
            CpuUsageGaugeView.BeginAnimation(RadialGaugeView.ValueProperty, animCpuUsage);

            Int32Animation animGpuUsage = new Int32Animation(GpuUsageGaugeView.Value, GpuUsage, new Duration(TimeSpan.FromSeconds(1)));
            GpuUsageGaugeView.BeginAnimation(RadialGaugeView.ValueProperty, animGpuUsage);

            Int32Animation animMemUsage = new Int32Animation(MemUsageGaugeView.Value, MemUsage, new Duration(TimeSpan.FromSeconds(1)));
            MemUsageGaugeView.BeginAnimation(RadialGaugeView.ValueProperty, animMemUsage);
        }

        private int MaxUsage(int cpu, int gpu, int mem)
        {
            // Returns the largest of the three values: (40, 75, 60) gives 75, and ties keep the
            // earlier argument.
            int maxUsage = 0;
            maxUsage = cpu;
            if (maxUsage < gpu)
                maxUsage = gpu;
            if (maxUsage < mem)
                maxUsage = mem;
            return maxUsage;
        }

        // Performance Mode
        private void btnGaming_Click(object sender, RoutedEventArgs e)
        {
            // Logs and delegates; SetPerfMode activates the plan and repaints all four buttons.
            Utility.ComputerMonitorLog("[btnGaming_Click]");
            this.SetPerfMode(PowerPlan.Gaming);
        }

        private void btnGaming_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseUp fires before Click, while PowerOption still holds the previous plan.
            // It only restores the hover artwork on the button that is already active; a newly
            // chosen button is repainted by PowerPlan_Layout during its Click.
            if (PowerOption == PowerPlan.Gaming) //Gaming Mode
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
        }

        private void btnGaming_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing always shows pressed artwork with the focused font color: btn_mode_ff on
            // the active plan's button and btn_mode_f on any other.
            if (PowerOption == PowerPlan.Gaming) //Gaming Mode
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_ff, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
        }

        private void btnGaming_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hovering uses btn_mode_fh with the fh font color on the active plan's button, and
            // btn_mode_h with the nh color on the others.
            if (PowerOption == PowerPlan.Gaming) //Gaming Mode
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
            else
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_nh));
            }
        }

        private void btnGaming_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving restores the resting look that PowerPlan_Layout uses: btn_mode_f for the
            // active plan and btn_mode_n for the rest.
            if (PowerOption == PowerPlan.Gaming) //Gaming Mode
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
            }
        }

        private void btnHiPerformance_Click(object sender, RoutedEventArgs e)
        {
            // The high-performance handlers follow the same press, hover and leave rules as the
            // gaming button, comparing against PowerPlan.High and drawing on img_HiPerf and
            // text_HiPerf.
            Utility.ComputerMonitorLog("[btnHiPerformance_Click]");
            this.SetPerfMode(PowerPlan.High);
        }

        private void btnHiPerformance_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.High) //High
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_ff, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
        }

        private void btnHiPerformance_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.High) //High
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
        }

        private void btnHiPerformance_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.High) //High
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
            else
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_nh));
            }
        }

        private void btnHiPerformance_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.High) //High
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
            }
        }

        private void btnBalanced_Click(object sender, RoutedEventArgs e)
        {
            // The balanced handlers follow the gaming button's rules, comparing against
            // PowerPlan.Balance and drawing on img_Balanced and text_Balanced.
            Utility.ComputerMonitorLog("[btnBalanced_Click]");
            this.SetPerfMode(PowerPlan.Balance);
        }

        private void btnBalanced_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.Balance) //Balance
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_ff, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
        }

        private void btnBalanced_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.Balance) //Balance
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
        }

        private void btnBalanced_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.Balance) //Balance
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
            else
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_nh));
            }
        }

        private void btnBalanced_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.Balance) //Balance
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
            }
        }

        private void btnSaving_Click(object sender, RoutedEventArgs e)
        {
            // The power-saver handlers follow the gaming button's rules, comparing against
            // PowerPlan.Saving and drawing on img_Saving and text_Saving.
            Utility.ComputerMonitorLog("[btnSaving_Click]");
            this.SetPerfMode(PowerPlan.Saving);
        }

        private void btnSaving_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.Saving) //Saving
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_ff, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
        }

        private void btnSaving_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (PowerOption == PowerPlan.Saving) //Saving
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
        }

        private void btnSaving_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.Saving) //Saving
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_fh, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_fh));
            }
            else
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_h, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_nh));
            }
        }

        private void btnSaving_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PowerOption == PowerPlan.Saving) //Saving
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
            }
            else
            {
                img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
            }
        }

        public void SetPerfMode(int poption)
        {
            // PowerOption is stored first, so the hover and press handlers compare against the new
            // plan. A number that matches no PowerPlan constant is still stored, but it activates
            // nothing and leaves the artwork unchanged in PowerPlan_Layout.
            PowerOption = poption;
            switch (PowerOption)
            {
                // Each plan has its own MySetting activation call, which takes the matching GUID
                // from LoadSetting; before LoadSetting that GUID is Guid.Empty.
                case PowerPlan.Gaming: // "Gaming Mode"
                    Mysetting.MyGamingActive(GamingMode);
                    break;
                case PowerPlan.High: // "High"
                    Mysetting.HighPerformanceActive(High);
                    break;
                case PowerPlan.Balance: // "Balanced"
                    Mysetting.BalanceActive(Balanced);
                    break;
                case PowerPlan.Saving: // "Saving"
                    Mysetting.PowerSaverActive(Saving);
                    break;
            }
            PowerPlan_Layout(PowerOption);
        }

        // Button Click
        private void btnGpuDetail_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[btnGpuDetail_Click]");
            // Shows MainWindow's mask behind the dialog. ShowDialog blocks until the window
            // closes, and this method does not hide the mask itself.
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            GPUMoreWindows GPUDetailsWindows = new GPUMoreWindows();
            // The opening animation runs only when SupportAnimation is 1; the window is shown
            // either way.
            if (MainWindow.instance.SupportAnimation == 1)
            {
                Animation.SelectWindowOpenAnimation(GPUDetailsWindows, 3);
            }
            GPUDetailsWindows.ShowDialog();
        }

        private void btnGpuOverClock_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[btnGpuOverClock_Click]");
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
        }

        private void btnDiskDetail_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[btnDiskDetail_Click]");
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            // Starts a disk-tool run that finishes asynchronously, then opens the window at once.
            // InitDiskInfo may therefore run before the new XML has been parsed.
            GetDiskInfo();
            DiskMoreInfoWindow Diskdetail = new DiskMoreInfoWindow();
            Diskdetail.InitDiskInfo();
            if (MainWindow.instance.SupportAnimation == 1)
            {
                Animation.SelectWindowOpenAnimation(Diskdetail, 3);
            }
            Diskdetail.ShowDialog();
        }

        private void btnCpu_Abnormal_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[btnCpu_Abnormal_Click]");
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            // Modal dialog that receives AbnormalCPU and the code set by Abnormal, 3 for the fan
            // or 1 for temperature.
            AbnormalWindow Abnormal = new AbnormalWindow(AbnormalCPU, AbnormalCPUNum);
            Abnormal.ShowDialog();
        }

        private void btnGpu_Abnormal_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[btnGpu_Abnormal_Click]");
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            AbnormalWindow Abnormal = new AbnormalWindow(AbnormalGPU, AbnormalGPUNum);
            // Show is modeless, unlike the CPU dialog, so this handler returns at once.
            Abnormal.Show();
        }

        private void btnBatAbnormal_Click(object sender, RoutedEventArgs e)
        {
            Utility.ComputerMonitorLog("[ btnBatAbnormal_Click]");
            MainWindow.instance.RecMaskBG.Visibility = Visibility.Visible;
            // Passes the current battery code, 0 to 3, to the dialog.
            BatteryAbnormal BatAbnormalWindow = new BatteryAbnormal(BatAbnormal);
            BatAbnormalWindow.ShowDialog();
        }

        private void BtnBatAlert0_Click(object sender, RoutedEventArgs e)
        {
            // The battery test buttons write the code directly, and GetBatteryInfo applies it on
            // the next battery tick. There codes 0 and 1 may be replaced again: 1 turns back into
            // 0 while a battery is reported.
            BatAbnormal = 0;
        }

        private void BtnBatAlert1_Click(object sender, RoutedEventArgs e)
        {
            BatAbnormal = 1;
        }

        private void BtnBatAlert2_Click(object sender, RoutedEventArgs e)
        {
            BatAbnormal = 2;
        }

        private void BtnBatAlert3_Click(object sender, RoutedEventArgs e)
        {
            BatAbnormal = 3;
        }

        private void BtnSetRemaingTimeFull_Click(object sender, RoutedEventArgs e)
        {
            // Writes the text directly; the next updateComponent, on the following tick, rewrites
            // it whenever the AC status is "1" or "0".
            text_RemaingTimeValue.Text = (string)this.FindResource("strFullyCharge");
        }

        private void BtnSetRemaingTimeCharge_Click(object sender, RoutedEventArgs e)
        {
            text_RemaingTimeValue.Text = (string)this.FindResource("strCharge");
        }

        private void BtnSetRemaingTime1024_Click(object sender, RoutedEventArgs e)
        {
            text_RemaingTimeValue.Text = "1024 " + (string)TryFindResource("strMinutes");
        }

        private void BtnHideBatTestBtns_Click(object sender, RoutedEventArgs e)
        {
            // BtnBatAlert0's visibility holds the toggle state. The other six battery test buttons
            // and the CPU and GPU test buttons follow it, and the caption and colors of the toggle
            // show the action of the next press.
            if (BtnBatAlert0.Visibility == System.Windows.Visibility.Visible)
            {
                BtnBatAlert0.Visibility = System.Windows.Visibility.Hidden;
                BtnBatAlert1.Visibility = System.Windows.Visibility.Hidden;
                BtnBatAlert2.Visibility = System.Windows.Visibility.Hidden;
                BtnBatAlert3.Visibility = System.Windows.Visibility.Hidden;
                BtnSetRemaingTimeFull.Visibility = System.Windows.Visibility.Hidden;
                BtnSetRemaingTimeCharge.Visibility = System.Windows.Visibility.Hidden;
                BtnSetRemaingTime1024.Visibility = System.Windows.Visibility.Hidden;
                BtnHideBatTestBtns.Foreground = Brushes.DimGray;
                BtnHideBatTestBtns.BorderBrush = Brushes.DimGray;
                BtnHideBatTestBtns.Content = "Show";

                btnCPUAbnormal_test.Visibility = System.Windows.Visibility.Hidden;
                btnGPUAbnormal_test.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                BtnBatAlert0.Visibility = System.Windows.Visibility.Visible;
                BtnBatAlert1.Visibility = System.Windows.Visibility.Visible;
                BtnBatAlert2.Visibility = System.Windows.Visibility.Visible;
                BtnBatAlert3.Visibility = System.Windows.Visibility.Visible;
                BtnSetRemaingTimeFull.Visibility = System.Windows.Visibility.Visible;
                BtnSetRemaingTimeCharge.Visibility = System.Windows.Visibility.Visible;
                BtnSetRemaingTime1024.Visibility = System.Windows.Visibility.Visible;
                BtnHideBatTestBtns.Foreground = Brushes.White;
                BtnHideBatTestBtns.BorderBrush = Brushes.White;
                BtnHideBatTestBtns.Content = "Hide";
                btnCPUAbnormal_test.Visibility = System.Windows.Visibility.Visible;
                btnGPUAbnormal_test.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void Language_Layout(int Lang)
        {
            // CustomizeTargetDef.Eldevel uses the Language_Layout_NoPerfModeBtns table instead.
            if (MainWindow.instance.CustomizeTarget == (int)CustomizeTargetDef.Eldevel) //ELDEVEL
            {
                Language_Layout_NoPerfModeBtns(Lang);
                return;
            }

            // Each case sets every listed margin from the snapshots, so a repeated call with the
            // same number gives the same layout; numbers outside 0 to 9 leave the layout as it is.
            // HDD rows add 21 to the top while hasSSD2 is true, matching proc_Exited. Each case
            // ends by sizing the four mode labels.
            switch (Lang)
            {
                case 0: //en-US
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    // For en-US the network grid moves -35 and the battery grid -33 from their
                    // snapshots, and the battery texts are offset inside that.
                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -35, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -33, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 50, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 75, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 13;

                    break;
                case 1: //zh-CN
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = orgMargin_lblBatteryInfo;
                    text_RemaingTimeValue.Margin = orgMargin_text_RemaingTimeValue;
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 16;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 2: //tr-TR
                    // For tr-TR, text_GPU moves by -5, and the GPU detail button moves by 20 and
                    // -2.
                    text_GPU.Margin = Utility.MarginOffset(orgMagin_text_GPU, -5, 0, 0, 0);
                    btnGpuDetail.Margin = Utility.MarginOffset(orgMagin_btnGpuDetail, 20, -2, 0, 0);

                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -35, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -33, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 20, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 65, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 60, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 33, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 33, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 33, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 14;

                    break;
                case 3: //zh-TW
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = orgMargin_lblBatteryInfo;
                    text_RemaingTimeValue.Margin = orgMargin_text_RemaingTimeValue;
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 16;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 4: //de-DE
                    // For de-DE the GPU detail button moves by -25 and 18, and the disk detail
                    // text and the disk temperature labels move right.
                    btnGpuDetail.Margin = Utility.MarginOffset(orgMagin_btnGpuDetail, -25, 18, 0, 0);
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -35, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -33, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 35, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 85, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 85, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 55, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 35, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 35, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 35, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 12;
                    text_Saving.FontSize = 14;

                    break;
                case 5: //hu-HU
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -25, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -27, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 14, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 70, 0, 0, 0);
                    // hu-HU and pl-PL let the remaining-time text wrap with overflow, and ru-RU
                    // uses Wrap; the other languages keep NoWrap.
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 24, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 24, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 24, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 12;

                    break;
                case 6: //ko-KR
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 20, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 20, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, -4, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, -4, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, -4, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 12;

                    break;
                case 7: //ru-RU
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -45, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -43, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 19, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 90, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 90, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.Wrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 25, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 24, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 24, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 24, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    {
                        // For ru-RU under CustomizeTargetDef.DNS all four mode labels drop to 12;
                        // otherwise only Balanced and Saving are 12.
                        switch (MainWindow.instance.CustomizeTarget)
                        {
                            case (int)CustomizeTargetDef.DNS:
                                text_Gaming.FontSize = 12;
                                text_HiPerf.FontSize = 12;
                                text_Balanced.FontSize = 12;
                                text_Saving.FontSize = 12;
                                break;
                            default:
                                text_Gaming.FontSize = 14;
                                text_HiPerf.FontSize = 14;
                                text_Balanced.FontSize = 12;
                                text_Saving.FontSize = 12;
                                break;
                        }
                    }
                    break;
                case 8: //ja-JP
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 25, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 35, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 35, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 53, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 20, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 20, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 20, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 9: //pl-PL
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = Utility.MarginOffset(orgMargin_gridNetworkSpeedInfo, -25, 0, 0, 0);
                    gridBatteryInfo.Margin = Utility.MarginOffset(orgMargin_gridBatteryInfo, -27, 0, 0, 0);
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 14, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 70, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 24, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 24, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 24, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 12;

                    break;
                default:
                    break;
            }
        }

        private void Language_Layout_NoPerfModeBtns(int Lang)
        {
            // Follows the same rules as Language_Layout, but the network and battery grids stay at
            // their snapshots, which already include the Eldevel shifts from CustomizeLayout.
            // Several offsets differ from the main table, for example the battery texts for zh-CN,
            // ru-RU and pl-PL.
            switch (Lang)
            {
                case 0: //en-US
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 50, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 75, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 13;

                    break;
                case 1: //zh-CN
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 10, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 10, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 16;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 2: //tr-TR
                    text_GPU.Margin = Utility.MarginOffset(orgMagin_text_GPU, -5, 0, 0, 0);
                    btnGpuDetail.Margin = Utility.MarginOffset(orgMagin_btnGpuDetail, 20, -2, 0, 0);

                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 20, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 70, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 33, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 33, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 33, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 14;

                    break;
                case 3: //zh-TW
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 10, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 10, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 16;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 4: //de-DE
                    btnGpuDetail.Margin = Utility.MarginOffset(orgMagin_btnGpuDetail, -25, 18, 0, 0);
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 35, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 85, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 85, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 55, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 35, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 35, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 35, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 12;
                    text_Saving.FontSize = 14;

                    break;
                case 5: //hu-HU
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 14, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 70, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 24, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 24, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 24, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 12;

                    break;
                case 6: //ko-KR
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = orgMargin_text_BatAbnormal;
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 20, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 20, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, -4, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, -4, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, -4, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 12;

                    break;
                case 7: //ru-RU
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 24, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 95, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 95, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.Wrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 25, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 24, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 24, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 24, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    {
                        switch (MainWindow.instance.CustomizeTarget)
                        {
                            case (int)CustomizeTargetDef.DNS:
                                text_Gaming.FontSize = 12;
                                text_HiPerf.FontSize = 12;
                                text_Balanced.FontSize = 12;
                                text_Saving.FontSize = 12;
                                break;
                            default:
                                text_Gaming.FontSize = 14;
                                text_HiPerf.FontSize = 14;
                                text_Balanced.FontSize = 12;
                                text_Saving.FontSize = 12;
                                break;
                        }
                    }
                    break;
                case 8: //ja-JP
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 25, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 35, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 35, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = Utility.MarginOffset(orgMargin_text_DiskDetail, 53, 0, 0, 0);
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 20, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = Utility.MarginOffset(orgMargin_lblSSDTemp, 20, 0, 0, 0);
                    lblSSD2Temp.Margin = Utility.MarginOffset(orgMargin_lblSSD2Temp, 20, 0, 0, 0);
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 16;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 16;
                    text_Saving.FontSize = 16;

                    break;
                case 9: //pl-PL
                    btnGpuDetail.Margin = orgMagin_btnGpuDetail;
                    text_GPU.Margin = orgMagin_text_GPU;
                    gridNetworkSpeedInfo.Margin = orgMargin_gridNetworkSpeedInfo;
                    gridBatteryInfo.Margin = orgMargin_gridBatteryInfo;
                    text_BatAbnormal.Margin = Utility.MarginOffset(orgMargin_text_BatAbnormal, 50, 0, 0, 0);
                    lblBatteryInfo.Margin = Utility.MarginOffset(orgMargin_lblBatteryInfo, 75, 0, 0, 0);
                    text_RemaingTimeValue.Margin = Utility.MarginOffset(orgMargin_text_RemaingTimeValue, 75, 0, 0, 0);
                    text_RemaingTimeValue.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    gridDiskInfo.Margin = orgMargin_gridDiskInfo;
                    text_DiskDetail.Margin = orgMargin_text_DiskDetail;
                    lblHDDTemp.Margin = Utility.MarginOffset(orgMargin_lblHDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    lblSSDTemp.Margin = orgMargin_lblSSDTemp;
                    lblSSD2Temp.Margin = orgMargin_lblSSD2Temp;
                    text_HDDTemp.Margin = Utility.MarginOffset(orgMargin_text_HDDTemp, 0, (hasSSD2 == true) ? 21 : 0, 0, 0);
                    text_SSDTemp.Margin = orgMargin_text_SSDTemp;
                    text_SSD2Temp.Margin = orgMargin_text_SSD2Temp;

                    text_Gaming.FontSize = 14;
                    text_HiPerf.FontSize = 14;
                    text_Balanced.FontSize = 14;
                    text_Saving.FontSize = 13;

                    break;
                default:
                    break;
            }
        }

        private void PowerPlan_Layout(int PowerOption)
        {
            // The active plan's button gets btn_mode_f and mode_font_color_f, and the other three
            // get btn_mode_n and mode_font_color_n; an unknown plan number changes nothing. Images
            // are built as a relative Uri from GmCustomize.path, "\logo\" and the file name, so
            // the result must be a valid relative URI. The color strings must be in a form
            // ColorConverter accepts, such as "#FFFFFF".
            switch (PowerOption)
            {
                case PowerPlan.Gaming: // "Gaming Mode"
                    img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                    text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
                    img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    break;

                case PowerPlan.High: // "High"
                    img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                    text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
                    img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    break;

                case PowerPlan.Balance: // "Balanced"
                    img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                    text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
                    img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    break;

                case PowerPlan.Saving: // "Saving"
                    img_Gaming.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Gaming.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_HiPerf.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_HiPerf.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Balanced.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_n, UriKind.Relative));
                    text_Balanced.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_n));
                    img_Saving.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\" + MainWindow.instance.GmCustomize.btn_mode_f, UriKind.Relative));
                    text_Saving.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(MainWindow.instance.GmCustomize.mode_font_color_f));
                    break;
            }

        }

        void CustomizeInit()
        {
        }
    }
}
