/*
 * Sets up the application window at startup and, in a second class, reports user input activity to
 * the embedded controller. BaseWindow's constructor starts logging, merges a language dictionary
 * chosen from the registry, runs InitGamingCenter.Init, then either closes at once in silent mode
 * or reads version, target and icon settings from the registry and fills in the layout; MainWindow
 * is created only once the window has loaded. UserActivityMonitor hooks mouse and keyboard events,
 * which only raise a flag. A background thread polls that flag every two seconds and, when it is
 * set, writes two values through App.IOdrvEC and clears it. Start must come before Stop, and the
 * thread, its wake-up event and exit flag are static, so all instances share them.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Reflection;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Timers;
using MouseKeyboardLibrary;

namespace GamingCenter
{
    public partial class BaseWindow : Window
    {
        /// <summary>
        /// Assigned in the constructor after the language dictionary is merged and before
        /// InitGamingCenter.Init is called.
        /// </summary>
        public static BaseWindow instance;
        public bool isFirst = true;
        public bool bInitMainWindow_Completed = false;

        /// <summary>
        /// Uninstall subkey under which LoadRegistry looks up DisplayVersion for the version text.
        /// </summary>
        private static string SetupKey = "{B62409AB-421C-4004-BDFA-2CE25BDC9EFF}_is1";
        /// <summary>
        /// Empty until LoadRegistry runs; InitLayout treats only the exact value "Setup" specially.
        /// </summary>
        string Target = "";
        string IconName = "";
        Thread t;
        MainWindow main;

        /// <summary>
        /// Stays "ERROR" if the registry read throws, since the catch in LoadRegistry does not
        /// touch it.
        /// </summary>
        String strVersion = "ERROR";

        GMCustomize GmCustomize = new GMCustomize();
        public BaseWindow()
        {
            Utility.EnableLog();
            Utility.Log("---------------" + Utility.GetTime() + "---------------");
            Utility.Log("[BaseWindow] Start");

            // The dictionary merged next must be in place before InitLayout, whose FindResource
            // calls for strVersion and strDaltaniaLogoTitle depend on it.
            InitializeComponent();
            SetLanguageDictionary();
            BaseWindow.instance = this;
            InitGamingCenter.Init();

            // In silent mode the window closes from inside its own constructor, so the registry
            // settings and the layout are never loaded.
            if (Arguments.SilientMode)
            {
                Utility.Log("SilientMode");
                Utility.Log("[BaseWindow] End");                
                Close();
                return;
            }

            LoadRegistry();
            InitLayout();
        }

        /// <summary>
        /// If the registry read throws, nLanguage stays 0 and the switch still runs on it; any
        /// value matching no case loads en-US.xaml.
        /// </summary>
        public void SetLanguageDictionary()
        {
            String strLanguage = "en-US";
            int nLanguage = 0;
            try
            {
                nLanguage = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Language", 0);
            }
            catch
            {
            }
            ResourceDictionary r = new ResourceDictionary();
            switch (nLanguage)
            {
                case (int)GMLanguageTable.English:
                    // The main window does not exist yet, so the target is read from the registry,
                    // here and again below.
                    int target = MyLightBarDefault.GetCustomizeTarget();
                    if (target == (int)MyCustomTable.BRATEVEL)
                        r.Source = new Uri(@"..\Language\en-US-BRATEVEL.xaml", UriKind.Relative);
                    else
                        r.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    strLanguage = "en-US";
                    break;
                case (int)GMLanguageTable.Chinese:
                    r.Source = new System.Uri(@"..\Language\zh-CN.xaml", System.UriKind.Relative);
                    strLanguage = "zh-CN";
                    break;
                case (int)GMLanguageTable.Türkei:
                    r.Source = new System.Uri(@"..\Language\tr-TR.xaml", System.UriKind.Relative);
                    strLanguage = "tr-TR";
                    break;
                case (int)GMLanguageTable.Polnisch:
                    r.Source = new System.Uri(@"..\Language\pl-PL.xaml", System.UriKind.Relative);
                    strLanguage = "pl-PL";
                    break;
                default:
                    r.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    strLanguage = "en-US";
                    break;
            }
            // For this customize target the dictionary is passed by ref, together with the culture
            // name chosen above, to Utility.LoadLanguageFromRegistry before it is merged.
            if (MyLightBarDefault.GetCustomizeTarget() == (int)MyCustomTable.Norrano1)
            {
                Utility.LoadLanguageFromRegistry(strLanguage, ref r, "GamingCenter");
            }
                
            // Merging into this window's Resources is what lets FindResource in InitLayout resolve
            // the localized strings.
            this.Resources.MergedDictionaries.Add(r);
        }

        /// <summary>
        /// All three reads share one try, so a failure in an earlier read skips the later ones; the
        /// catch only sets IconName, leaving Target at "" and strVersion at its prior value.
        /// </summary>
        private void LoadRegistry()
        {
            try
            {
                strVersion = (String)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\Microsoft\Windows\CurrentVersion\Uninstall\" + SetupKey, "DisplayVersion", "ERROR");
                Target = (String)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\GamingCenter", "Target", "Welvolin");
                IconName = (String)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\GamingCenter", "MyAppIocn", "logo.ico");
            }
            catch
            {
                IconName = "GamingCenter.ico";
            }
        }
        /// <summary>
        /// With Target "Setup" the logo is hidden and GmCustomize takes over; any other value,
        /// including "" after a failed read, shows the logo, sets the title and loads the icon, and
        /// any exception there is swallowed, keeping the previous icon.
        /// </summary>
        private void InitLayout()
        {
            text_Version.Text = (String)FindResource("strVersion") + " " + strVersion;

            if (Target.Equals("Setup"))
            {
                imgLOGO.Visibility = System.Windows.Visibility.Hidden;
                GmCustomize.SetBaseCustomize(this);
            }
            else
            {
                try
                {
                    imgLOGO.Visibility = Visibility.Visible;
                    String path = System.Windows.Forms.Application.StartupPath;
                    text_GamingCenter.Text = (String)FindResource("strDaltaniaLogoTitle");
                    // Example: a startup path of C:\App and an IconName of logo.ico give
                    // C:\App\logo\logo.ico.
                    Icon = BitmapFrame.Create(new Uri(path + "\\logo\\" + IconName, UriKind.Relative));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// MainWindow is built only after this window has loaded, and the new instance is not kept
        /// in the main field.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            new MainWindow();
        }

        public void BaseWindowCustomize()
        {
            try
            {
                int nTarget = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\GamingCenter", "CustomizeTarget", "0");
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Class monitors mouse and keyboard hooks and reports user activity to the embedded controller
    /// </summary>
    class UserActivityMonitor : IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent, so Stop runs at most once through disposal.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Evaluated per instance through reflection and yields "[UserActivityMonitor] " as the log
        /// prefix.
        /// </summary>
        private readonly string ClassName = "[" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "] ";

        private MouseHook mouseHook = null;
        private KeyboardHook keyboardHook = null;

        /// <summary>
        /// Starts true, so the first poll after Start writes once even if no input has arrived;
        /// hook handlers set it and the worker thread clears it.
        /// </summary>
        bool IsActive = true;
        /// <summary>
        /// Static, so every instance shares one event, one exit flag and at most one worker thread.
        /// </summary>
        private static AutoResetEvent Hook_Event = new AutoResetEvent(false);
        private static bool HookThread_Exit = false;
        private static Thread HookThread = null;

        /// <summary>
        /// The hooks are created here but capture nothing until Start calls their Start methods.
        /// </summary>
        public UserActivityMonitor()
        {
            TraceMessage();

            // Instantiate hooks
            mouseHook = new global::MouseKeyboardLibrary.MouseHook();
            keyboardHook = new global::MouseKeyboardLibrary.KeyboardHook();
        }

        /// <summary>
        /// Starts monitoring mouse and keyboard activity;
        /// </summary>
        public void Start()
        {
            TraceMessage();

            // Set up hook event handlers
            mouseHook.MouseMove += new System.Windows.Forms.MouseEventHandler(MouseHook_EventHandler);
            // Every mouse and key event maps to the same flag set, so the event type does not
            // matter.
            mouseHook.MouseDown += new System.Windows.Forms.MouseEventHandler(MouseHook_EventHandler);
            mouseHook.MouseUp += new System.Windows.Forms.MouseEventHandler(MouseHook_EventHandler);
            mouseHook.MouseWheel += new System.Windows.Forms.MouseEventHandler(MouseHook_EventHandler);

            keyboardHook.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyboardHook_EventHandler);
            keyboardHook.KeyUp += new System.Windows.Forms.KeyEventHandler(KeyboardHook_EventHandler);
            keyboardHook.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyboardHook_KeyPress);

            // Start capturing user input
            mouseHook.Start();
            keyboardHook.Start();

            // Runs after the hooks start, so input arriving before the first poll is already
            // recorded.
            CreateInformEcThread();
        }

        /// <summary>
        /// Stops monitoring mouse and keyboard activity;
        /// </summary>
        public void Stop()
        {
            TraceMessage();

            // Stop capturing user input
            mouseHook.Stop();
            keyboardHook.Stop();

            DeleteInformEcThread();
        }

        #region Hooks
        private void MouseHook_EventHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            IsActive = true;
        }

        private void KeyboardHook_EventHandler(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            IsActive = true;
        }

        private void KeyboardHook_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            IsActive = true;
        }
        #endregion

        /// <summary>
        /// A wait that times out and a wait that is signalled both fall through to the flag check.
        /// With continuous input the pair of writes repeats about every 2 s, and when the user is
        /// idle nothing is written after the first pass.
        /// </summary>
        private void HookThreadProc()
        {
            TraceMessage(Utility.GetTime() + " begin");
            
            while (HookThread_Exit == false)
            {
                if (Hook_Event.WaitOne(2000))
                {
                    // The exit flag is checked again after waking, so the final signal does not
                    // cause one more write.
                    if (HookThread_Exit)
                    {
                        TraceMessage(Utility.GetTime() + " exiting");
                        break;
                    }
                }

                if (IsActive)
                {
                    App.IOdrvEC.WRITE(1953, 0);
                    App.IOdrvEC.WRITE(1954, 0);
                    IsActive = false;
                }
            }

            TraceMessage(Utility.GetTime() + " end");
            // Clearing the reference lets CreateInformEcThread create a new thread on the next
            // Start.
            HookThread = null;
        }
        private void CreateInformEcThread()
        {
            TraceMessage();

            // The null check keeps a second Start from launching a second thread while one is
            // still running.
            if (HookThread == null)
            {
                    // Create the thread object. This does not start the thread.
                HookThread_Exit = false;
                HookThread = new System.Threading.Thread(HookThreadProc);
                // Start the worker thread.
                HookThread.Start();
            }
        }

        private void DeleteInformEcThread()
        {
            TraceMessage();
            
            // The exit flag must be set before the event is signalled, so the woken thread sees it
            // when it checks after WaitOne. Waiting for the thread to end lets a later Start create
            // a new one.
            HookThread_Exit = true;
            Hook_Event.Set();
            // The null-conditional call covers the case where no thread exists; otherwise Join
            // waits for any write already in progress to finish.
            HookThread?.Join();
        }

        #region Destructors and IDisposable
        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Only the Dispose path calls Stop; the finalizer passes false, so finalization
                // neither unhooks input nor ends the thread.
                Stop();
            }

            disposed = true;
        }

        ~UserActivityMonitor()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// The compiler fills in memberName at each call site; the file path and line number are
        /// accepted but not written to the log.
        /// </summary>
        public void TraceMessage(string message = "", [CallerMemberName]string memberName = "", [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0)
        {
            Utility.Log(ClassName + "[" + memberName + "] " + message);
        }
    }
}
