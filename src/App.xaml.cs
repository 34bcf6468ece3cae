/*
 * Drives an embedded controller through the shared IOdrvEC driver object for the life of a
 * single-instance WPF application. On startup it takes a named mutex and loads the driver. It then
 * either runs a silent pass that restores light-bar colours and exits, or sets bit 0 of register
 * 0x741 and starts a one-minute timer that sets it again on five more ticks before the main window
 * opens. On exit it ends WMI event handling, writes the light-bar state named by a registry value,
 * clears bit 0 and writes the fan default mode. It unloads the driver last, because every earlier
 * step writes through it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// Holds only static state, so the timer and counter are shared by every call from App.
    /// </summary>
    public static class AppAction
    {
        /// <summary>
        /// The interval is in milliseconds: 60 * 1000 = 60000, so ticks come one minute apart.
        /// </summary>
        private const int TimerInterval = 60 * 1000; // 60sec

        /// <summary>
        /// With System.Windows.Forms imported, this is the WinForms timer, whose Tick is raised
        /// through the UI thread's message loop.
        /// </summary>
        private static Timer timer = new Timer();
        /// <summary>
        /// Counts the ticks left that set the bit again; with a 60-second interval the bit is
        /// refreshed for about five minutes.
        /// </summary>
        private static int m_counter = 5; // 5 min

        // BIOS remove 60min limit, 2022/5/17 <---
        private static void Set_APExistToEC(bool bExist)
        {
            // Setting is a read-modify-write that touches only bit 0 and writes only when the bit
            // is clear: reading 0x84 writes 0x85, while reading 0x85 writes nothing.
            if (bExist)
            {
                byte myData = 0;
                App.IOdrvEC.READ(0x741, ref myData);
                Utility.Log(String.Format("AppAction|Set_APExistToEC: READ 0x741:{0}", myData));
                //bit0=1
                byte newData = (byte)(myData | 0x01);
                if (((byte)(myData & 0x01)) != 0x01)
                {
                    Utility.Log("AppAction|Set_APExistToEC: WRITE 0x741 bit0=1");
                    App.IOdrvEC.WRITE(0x741, (newData));
                }
            }
            else
            {
                byte myData = 0;
                App.IOdrvEC.READ(0x741, ref myData);
                // Masking with 0xFE clears bit 0 and keeps bits 1-7, so 0x85 becomes 0x84; this
                // write is made without checking the old value.
                byte newData = (byte)(myData & 0xFE);
                App.IOdrvEC.WRITE(0x741, (newData));
            }
        }
        // 2022/5/17 --->

        public static void StartTimer_APExistToEC()
        {
            Utility.Log("AppAction|StartTimer_APExistToEC");
            // BIOS remove 60min limit, 2022/5/17 <---
            Set_APExistToEC(true);
            // The count is reset before the timer starts, so each start gets all five refreshes.
            m_counter = 5; // 5 min
            timer.Interval = TimerInterval; // 60 sec
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Called from Application_Exit before the driver is unloaded, since clearing the bit
        /// writes to the controller.
        /// </summary>
        public static void StopTimer_APExistToEC()
        {
            Utility.Log("AppAction|StopTimer_APExistToEC");
            // BIOS remove 60min limit, 2022/5/17 <---
            Set_APExistToEC(false);
            timer.Stop();
        }

        private static void timer_Tick(object sender, System.EventArgs e)
        {
            // Trace: ticks at minutes 1 to 5 take the counter from 5 to 0 and set the bit each
            // time; at minute 6 the counter is 0, so the timer stops.
            if (m_counter > 0)
            {
                Utility.Log(String.Format("AppAction|timer_Tick: counter:{0}", m_counter));
                m_counter--;
                Set_APExistToEC(true);
            }
            else
            {
                timer.Stop();
            }
        }
        // 2022/5/17 --->

        public static void SetFanDefaultMode()
        {
            // SupportMyFan3 is checked first and uses the second fan page's DefaultMode, then the
            // first page's new-rule flag; a DefaultMode other than 0 or 1 writes nothing. It reads
            // MainWindow.instance, so it is reached only after the main window exists.
            if (MainWindow.instance.SupportMyFan3 == 1)
            {
                if (MainWindow.instance.cFanManagementPage2.DefaultMode == 0)
                {
                    App.IOdrvEC.WRITE(0x0751, 0xA0); //Advance mode
                }
                else if (MainWindow.instance.cFanManagementPage2.DefaultMode == 1)
                {
                    App.IOdrvEC.WRITE(0x0751, 0x00); //Quite mode
                }
            }
            else if (MainWindow.instance.cFanManagementPage.SupportMyFan2NewRule)
            {
                if (MainWindow.instance.cFanManagementPage.DefaultMode == 0)
                {
                    App.IOdrvEC.WRITE(0x0751, 0xA0); //Advance mode
                }
                else if (MainWindow.instance.cFanManagementPage.DefaultMode == 1)
                {
                    App.IOdrvEC.WRITE(0x0751, 0x00); //Quite mode
                }
            }
            else
            {
                // Set MyFan2 to quite mode
                App.IOdrvEC.WRITE(0x0751, 0x00);
            }
        }

    }

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Static so that AppAction can reach the driver; it is loaded in OnStartup and unloaded
        /// either by the silent pass or at the end of Application_Exit.
        /// </summary>
        public static IOdriverEC IOdrvEC = new IOdriverEC();
        public bool MainWindowUpdateLanguage { get; set; }

        // Enforce single instance
        private static bool OneInstOwned;
        private static System.Threading.Mutex OneInstMutex = new System.Threading.Mutex(true, "{AFFA9096-402A-4449-937A-315748804A23}", out OneInstOwned);

        protected override void OnStartup(StartupEventArgs e)
        {
            // The static mutex asks for initial ownership, which is granted only when this call
            // created it; that ownership is released here and retaken with a zero-timeout wait.
            // false means another instance holds it and this one shuts down. The running instance
            // keeps it until it exits.
            if (OneInstOwned)
                OneInstMutex.ReleaseMutex();
            if (OneInstMutex.WaitOne(TimeSpan.Zero, true))
            {
                base.OnStartup(e);
                Utility.EnableLog();
                Utility.Log("---------------" + Utility.GetTime() + "---------------");
                Utility.Log("[OnStartup] Start");

                //Read registry
                InitGamingCenter.Init();

                Utility.Log("[OnStartup] LoadDrv");
                // Loaded before the argument check, because the silent pass also writes light-bar
                // registers.
                IOdrvEC.LoadDrv();

                if (e.Args.Count() > 0)
                {
                    // Silent mode is chosen only when "-i" is among the arguments; it applies the
                    // saved light-bar colours, unloads the driver and shuts down before any window
                    // is set as the startup URI. Other arguments start the main window as usual.
                    Arguments.SilientMode = e.Args.Contains("-i") ? true : false;
                    if (Arguments.SilientMode)
                    {
                        Utility.Log("[OnStartup] SilientMode Start");
                        MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false);
                        Utility.Log("[OnStartup] SilientMode End");

                        Utility.Log("[OnStartup] UnloadDrv");
                        IOdrvEC.UnloadDrv();
                        System.Windows.Application.Current.Shutdown();
                        return;
                    }
                }
                // Reached whenever the silent pass did not return; the bit is set and the timer
                // started before StartupUri loads the main window.
                if (!Arguments.SilientMode)
                {
                    // BIOS remove sleep 2 second, 2022/5/17 <--
                    AppAction.StartTimer_APExistToEC();
                    // 2022/5/17 -->
                    this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.RelativeOrAbsolute);
                }
            }
            else
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Silent mode returns at once because its pass already unloaded the driver. The WMI and
        /// light-bar steps each sit in their own try block, so a failure there still lets the bit
        /// be cleared, the fan mode be written and the driver be unloaded.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            Utility.Log("[Application_Exit] Start");
            if (Arguments.SilientMode)
            {
                Utility.Log("[Application_Exit] End");
                return;
            }
            try
            {
                WMIEC.EndWMIRecieveEvent();
            }
            catch
            { }

            try
            {
                // If the registry value is missing, mode stays 0xff and falls to the default case,
                // which writes nothing; 9 is the fallback level for each colour.
                uint mode = 0xff;
                uint Red = 9;
                uint Green = 9;
                uint Blue = 9;

                // Red, green, blue
                mode = (uint)(int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "OemsvcMode", 0xff);
                switch (mode)
                {
                    // Turn light off
                    case 0:
                        // Off clears the three colour registers before writing 0x08 to 0x748,
                        // while welcome mode writes 0x80 to 0x748 first.
                        IOdrvEC.WRITE(0x0749, 0);
                        IOdrvEC.WRITE(0x074A, 0);
                        IOdrvEC.WRITE(0x074B, 0);
                        IOdrvEC.WRITE(0x0748, 0x08);
                        Utility.Log("[Application_Exit] Set RGB Light Bar off");
                        break;

                    // Welcome mode
                    case 1:
                        IOdrvEC.WRITE(0x0748, 0x80);
                        IOdrvEC.WRITE(0x0749, 0);
                        IOdrvEC.WRITE(0x074A, 0);
                        IOdrvEC.WRITE(0x074B, 0);
                        Utility.Log("[Application_Exit] Welcome mode");
                        break;

                    // Customized mode
                    case 0xfe:
                        try
                        {
                            int tmpR, tmpG, tmpB;
                            // Each level is read with a default of 9u, cast to int and then to
                            // uint before the lookup.
                            tmpR = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "RedLevel", 9u);
                            tmpG = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "GreenLevel", 9u);
                            tmpB = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, "\\OEM\\GamingCenter\\MyLightBar", "BlueLevel", 9u);
                            Red = (uint)tmpR;
                            Green = (uint)tmpG;
                            Blue = (uint)tmpB;

                            ulong value = 0;

                            // Each channel's level is mapped through its own table and only the
                            // low byte is written. A failure is logged and ends the case without
                            // rethrowing.
                            value = RGBLightBarTable.GetTable("Red", Red);
                            IOdrvEC.WRITE(0x0749, (byte)value);
                            value = RGBLightBarTable.GetTable("Green", Green);
                            IOdrvEC.WRITE(0x074A, (byte)value);
                            value = RGBLightBarTable.GetTable("Blue", Blue);
                            IOdrvEC.WRITE(0x074B, (byte)value);
                            IOdrvEC.WRITE(0x0748, 0x00);
                            Utility.Log("[Application_Exit] Set RGB Light Bar on");
                        }
                        catch
                        {
                            Utility.Log("[Application_Exit] case 0xFE Exception.");
                        }
                        break;

                    // Not Support
                    default:
                        break;
                }
            }
            catch
            { }
            // Runs after the light-bar writes, whichever case was taken, and clears bit 0 of
            // 0x741.
            AppAction.StopTimer_APExistToEC();

            AppAction.SetFanDefaultMode();

            Utility.Log("[Application_Exit] UnloadDrv");
            // Unloaded last, because SetFanDefaultMode and the writes before it all go through the
            // driver.
            IOdrvEC.UnloadDrv();
            Utility.Log("[Application_Exit] End");
        }
    }
}
