using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace GamingCenter
{
    /// <summary>
    /// Registry, log and small helpers shared by every page. Registry paths start with "\" and are
    /// relative to SOFTWARE of the given hive, e.g. @"\OEM\GamingCenter" is
    /// HKLM\SOFTWARE\OEM\GamingCenter.
    /// </summary>
    public static class Utility
    {
        private static bool m_LogEnabled = false;
        private static readonly object m_LogLock = new object();

        private static string SoftwarePath(string path)
        {
            return "SOFTWARE" + path.TrimEnd('\\');
        }

        /// <summary>
        /// Returns the stored value (a DWORD as a boxed int, a string as string). A missing key or
        /// value gives the default; a numeric default comes back as a boxed int.
        /// </summary>
        public static object RegistrySoftwareKeyRead(RegistryHive hive, string path, string valueName, object defaultValue)
        {
            if (defaultValue != null && !(defaultValue is string))
            {
                defaultValue = unchecked((int)Convert.ToInt64(defaultValue));
            }
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(SoftwarePath(path)))
            {
                if (key == null)
                {
                    return defaultValue;
                }
                return key.GetValue(valueName, defaultValue);
            }
        }

        /// <summary>
        /// Writes the value, creating missing keys. A DWORD takes int and uint values alike.
        /// </summary>
        public static void RegistrySoftwareKeyWrite(RegistryHive hive, string path, string valueName, object value, RegistryValueKind kind)
        {
            if (kind == RegistryValueKind.DWord)
            {
                value = unchecked((int)Convert.ToInt64(value));
            }
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.CreateSubKey(SoftwarePath(path)))
            {
                key.SetValue(valueName, value, kind);
            }
        }

        /// <summary>
        /// Adds the strings stored for the culture under HKLM\SOFTWARE\OEM\&lt;appName&gt;\Language\&lt;culture&gt;
        /// to the dictionary, over the entries of the same key.
        /// </summary>
        public static void LoadLanguageFromRegistry(string culture, ref ResourceDictionary dict, string appName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SoftwarePath(@"\OEM\" + appName + @"\Language\" + culture)))
            {
                if (key == null)
                {
                    return;
                }
                foreach (string name in key.GetValueNames())
                {
                    dict[name] = key.GetValue(name).ToString();
                }
            }
        }

        public static Thickness MarginOffset(Thickness margin, double left, double top, double right, double bottom)
        {
            return new Thickness(margin.Left + left, margin.Top + top, margin.Right + right, margin.Bottom + bottom);
        }

        public static int GetBitFromByte(byte value, int bitIndex)
        {
            return (value >> bitIndex) & 0x01;
        }

        public static bool CheckFilePath(string path)
        {
            return File.Exists(path);
        }

        public static string GetTime()
        {
            return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff");
        }

        /// <summary>
        /// Logging stays off until this is called; the logs go to the Log folder beside the program.
        /// </summary>
        public static void EnableLog()
        {
            m_LogEnabled = true;
        }

        public static void Log(string message)
        {
            WriteLog("GamingCenter.log", message);
        }

        public static void MyLightBarLog(string message)
        {
            WriteLog("MyLightBar.log", message);
        }

        public static void ComputerMonitorLog(string message)
        {
            WriteLog("ComputerMonitor.log", message);
        }

        public static void FastSwitchLog(string message)
        {
            WriteLog("FastSwitch.log", message);
        }

        public static void CustomizeLog(string message)
        {
            WriteLog("Customize.log", message);
        }

        private static void WriteLog(string fileName, string message)
        {
            if (!m_LogEnabled)
            {
                return;
            }
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (m_LogLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, fileName), message + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// The command-line state: "-i" starts the silent light-bar restore.
    /// </summary>
    public static class Arguments
    {
        public static bool SilientMode { get; set; }
    }
}
