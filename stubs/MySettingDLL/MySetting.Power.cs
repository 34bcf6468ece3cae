// Stand-in for the power-plan part of MySettingDLL.dll, the vendor library that creates the custom
// gaming (or office) power scheme, lists the scheme GUIDs in Guid.txt beside the program and
// switches the active Windows power scheme. It keeps a plain table of schemes (the three Windows
// schemes and the custom one) and the active scheme, which it keeps across starts in
// ActivePowerScheme.txt beside the program as Windows keeps its own; the system's power settings
// are not touched.
using System;
using System.Collections.Generic;
using System.IO;

namespace MySettingDLL
{
    public partial class MySetting
    {
        private const uint PowerSchemeOk = 0, PowerSchemeNotFound = 2;
        private static readonly Guid HighPerformanceScheme = new Guid("8c5e7fda-e8bf-4a96-9a85-a6e23a8c635c");
        private static readonly Guid BalancedScheme = new Guid("381b4222-f694-41f0-9685-6ee1d9e5bf93");
        private static readonly Guid PowerSaverScheme = new Guid("a1841308-3541-4fab-bc81-f71556f20b4a");

        private static readonly object powerSync = new object();
        private static readonly Dictionary<Guid, string> powerSchemes = new Dictionary<Guid, string>
        {
            { HighPerformanceScheme, "High performance" },
            { BalancedScheme, "Balanced" },
            { PowerSaverScheme, "Power saver" }
        };
        private static string GuidFilePath
        {
            get { return Path.Combine(System.Windows.Forms.Application.StartupPath, "Guid.txt"); }
        }

        private static string ActiveSchemeFilePath
        {
            get { return Path.Combine(System.Windows.Forms.Application.StartupPath, "ActivePowerScheme.txt"); }
        }

        /// <summary>
        /// Creates the custom scheme, or renames the one Guid.txt already lists, and writes Guid.txt
        /// as one "GUID<TAB>name" line each for gaming, high performance, balanced and power saver.
        /// </summary>
        public void WritePowerOptionName(string name)
        {
            lock (powerSync)
            {
                Guid custom = File.Exists(GuidFilePath) ? new Guid(ReadGuidFile()[0]) : Guid.NewGuid();
                powerSchemes[custom] = name;
                Guid[] order = { custom, HighPerformanceScheme, BalancedScheme, PowerSaverScheme };
                string[] lines = new string[order.Length];
                for (int i = 0; i < order.Length; i++)
                    lines[i] = order[i].ToString() + "\t" + powerSchemes[order[i]];
                File.WriteAllLines(GuidFilePath, lines);
            }
        }

        /// <summary>
        /// The GUIDs listed in Guid.txt: gaming, high performance, balanced, power saver.
        /// </summary>
        public string[] GetGuid()
        {
            lock (powerSync)
            {
                return ReadGuidFile();
            }
        }

        public Guid GetActivePowerSchemeGuid()
        {
            lock (powerSync)
            {
                return File.Exists(ActiveSchemeFilePath) ? new Guid(File.ReadAllText(ActiveSchemeFilePath).Trim()) : BalancedScheme;
            }
        }

        /// <summary>
        /// Friendly name of a scheme, empty for an unknown one.
        /// </summary>
        public string ReadPowerOptionName(Guid scheme)
        {
            lock (powerSync)
            {
                ReadGuidFile();
                string name;
                return powerSchemes.TryGetValue(scheme, out name) ? name : string.Empty;
            }
        }

        public uint MyGamingActive(Guid scheme)
        {
            return SetActivePowerScheme(scheme);
        }

        public uint HighPerformanceActive(Guid scheme)
        {
            return SetActivePowerScheme(scheme);
        }

        public uint BalanceActive(Guid scheme)
        {
            return SetActivePowerScheme(scheme);
        }

        public uint PowerSaverActive(Guid scheme)
        {
            return SetActivePowerScheme(scheme);
        }

        /// <summary>
        /// Makes a known scheme the active one; an unknown GUID is refused, as Windows does.
        /// </summary>
        private static uint SetActivePowerScheme(Guid scheme)
        {
            lock (powerSync)
            {
                ReadGuidFile();
                if (!powerSchemes.ContainsKey(scheme))
                    return PowerSchemeNotFound;
                File.WriteAllText(ActiveSchemeFilePath, scheme.ToString());
                return PowerSchemeOk;
            }
        }

        /// <summary>
        /// Reads Guid.txt into the scheme table (when it exists) and returns its GUIDs in file order.
        /// </summary>
        private static string[] ReadGuidFile()
        {
            if (!File.Exists(GuidFilePath))
                return new string[0];
            string[] lines = File.ReadAllLines(GuidFilePath);
            List<string> guids = new List<string>();
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                string[] parts = line.Split('\t');
                guids.Add(parts[0]);
                Guid scheme = new Guid(parts[0]);
                if (!powerSchemes.ContainsKey(scheme) && parts.Length > 1)
                    powerSchemes[scheme] = parts[1];
            }
            return guids.ToArray();
        }
    }
}
