using System;
using System.Management;
using System.Windows.Media.Imaging;

namespace GamingCenter
{
    /// <summary>
    /// The BIOS's WMI interface: WMIWriteBiosRAM sends a packed light-bar command, and the event
    /// receiver hands the BIOS's hotkey and light events to the Fast Switch page.
    /// </summary>
    public static class WMIEC
    {
        // The BIOS's WMI names (the "AcpiODM" interface MyLightBar's log names), all in one place.
        private const string WmiNamespace = "root\\WMI";
        private const string WmiClass = "AcpiODM";
        private const string WmiWriteMethod = "WriteBiosRAM";
        private const string WmiWriteParameter = "Data";
        private const string WmiEventClass = "AcpiODM_Event";
        private const string WmiEventDataProperty = "Data";

        // Event codes, the low byte of the event's data.
        private const uint EventWinKey = 1;      // Win-key lock changed: EC 0x768 bit 0
        private const uint EventLightBar = 2;    // light bar switched by hotkey
        private const uint EventKBLOff = 3;      // keyboard light switched off by hotkey
        private const uint EventKBLOn = 4;       // keyboard light switched on by hotkey

        private static ManagementEventWatcher m_Watcher = null;

        /// <summary>
        /// Packs eight bytes into the 64-bit WMI argument, b0 the lowest byte.
        /// </summary>
        public static UInt64 Combine(byte b0, byte b1, byte b2, byte b3, byte b4, byte b5, byte b6, byte b7)
        {
            return (UInt64)b0 | ((UInt64)b1 << 8) | ((UInt64)b2 << 16) | ((UInt64)b3 << 24)
                | ((UInt64)b4 << 32) | ((UInt64)b5 << 40) | ((UInt64)b6 << 48) | ((UInt64)b7 << 56);
        }

        /// <summary>
        /// Calls the BIOS's write method with arg. Any failure, including a BIOS without the
        /// interface, throws ManagementException, on which MyLightBar falls back to the BIOS tool.
        /// </summary>
        public static void WMIWriteBiosRAM(UInt64 arg)
        {
            try
            {
                using (ManagementClass mc = new ManagementClass(WmiNamespace, WmiClass, null))
                {
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        ManagementBaseObject inParams = mo.GetMethodParameters(WmiWriteMethod);
                        inParams[WmiWriteParameter] = arg;
                        mo.InvokeMethod(WmiWriteMethod, inParams, null);
                        return;
                    }
                }
            }
            catch (ManagementException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ManagementException(ex.Message, ex);
            }
            throw new ManagementException("No " + WmiClass + " instance");
        }

        /// <summary>
        /// Starts receiving the BIOS's events (MainWindow); throws ManagementException when the
        /// BIOS has no such event class.
        /// </summary>
        public static void StartWMIRecieveEvent()
        {
            EndWMIRecieveEvent();
            m_Watcher = new ManagementEventWatcher(new ManagementScope(WmiNamespace), new WqlEventQuery("SELECT * FROM " + WmiEventClass));
            m_Watcher.EventArrived += WMIEventArrived;
            m_Watcher.Start();
        }

        /// <summary>
        /// Stops receiving (App at exit).
        /// </summary>
        public static void EndWMIRecieveEvent()
        {
            if (m_Watcher != null)
            {
                m_Watcher.Stop();
                m_Watcher.Dispose();
                m_Watcher = null;
            }
        }

        /// <summary>
        /// Runs on a WMI thread, so the page is updated through its Dispatcher; nothing is shown
        /// before the page exists. Failures are logged.
        /// </summary>
        private static void WMIEventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                uint code = Convert.ToUInt32(e.NewEvent[WmiEventDataProperty]) & 0xFF;
                Utility.Log(String.Format("[WMIEC] Event 0x{0:X}", code));
                if (FastSwitchPage.instance == null)
                {
                    return;
                }
                FastSwitchPage.instance.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        FastSwitchPage page = FastSwitchPage.instance;
                        switch (code)
                        {
                            case EventWinKey:
                                // As the page's LoadSetting shows the lock state.
                                byte status = 0;
                                App.IOdrvEC.READ(0x768, ref status);
                                page.WinKeySW = (status & 0x01) == 0x01;
                                page.imgWinKey.Source = BitmapFrame.Create(new Uri(MainWindow.instance.GmCustomize.path + "\\logo\\"
                                    + (page.WinKeySW ? MainWindow.instance.GmCustomize.toggleBarOn : MainWindow.instance.GmCustomize.toggleBarOff), UriKind.Relative));
                                break;
                            case EventLightBar:
                                page.InitLightBar();
                                break;
                            case EventKBLOff:
                                page.imgKBL_SetUiStatus(0);
                                break;
                            case EventKBLOn:
                                page.imgKBL_SetUiStatus(1);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Log("[WMIEC] Event failed " + ex.Message);
                    }
                }));
            }
            catch (Exception ex)
            {
                Utility.Log("[WMIEC] Event failed " + ex.Message);
            }
        }
    }
}
