// Stand-in for OemServiceWinApp.exe, the vendor's BIOS tool. It answers the commands GamingCenter
// sends with the values of OemServiceWinApp.ini beside it, printed at the character positions that
// GamingCenter reads:
//   setapctrl /GetStatus  flags at 281-284, project ID at 288-289, keyboard type at 293-294
//   RGBLB /DUMP           light-bar mode at 256-257, red at 280-281, green at 292-293, blue at 303-304
//   RGBLB /setmode N      stores mode N
//   RGBLB /setrgb R G B   stores the colour (decimal values) and the customised-colour mode FE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OemServiceWinApp
{
    static class Program
    {
        static readonly string SettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OemServiceWinApp.ini");

        static int Main(string[] args)
        {
            string command = string.Join(" ", args);
            Dictionary<string, string> settings = ReadSettings();

            if (command.Equals("setapctrl /GetStatus", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("setapctrl /GetStatus".PadRight(281) + settings["Flags"] + " ID" + settings["ProjectID"] + " KB" + settings["KBType"] + Environment.NewLine);
            }
            else if (command.Equals("RGBLB /DUMP", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("RGBLB /DUMP".PadRight(256) + settings["RGBLBMode"] + " Red".PadRight(22) + settings["Red"]
                    + " Green".PadRight(10) + settings["Green"] + " Blue".PadRight(9) + settings["Blue"] + Environment.NewLine);
            }
            else if (args.Length == 3 && args[0] == "RGBLB" && args[1] == "/setmode")
            {
                settings["RGBLBMode"] = Hex(args[2]);
                WriteSettings(settings);
            }
            else if (args.Length == 5 && args[0] == "RGBLB" && args[1] == "/setrgb")
            {
                settings["Red"] = Hex(args[2]);
                settings["Green"] = Hex(args[3]);
                settings["Blue"] = Hex(args[4]);
                settings["RGBLBMode"] = "FE";
                WriteSettings(settings);
            }
            else
            {
                Console.Error.WriteLine("Unknown command: " + command);
                return 1;
            }
            return 0;
        }

        static string Hex(string value)
        {
            return byte.Parse(value).ToString("X2");
        }

        static Dictionary<string, string> ReadSettings()
        {
            return File.ReadAllLines(SettingsPath)
                .Where(line => line.Contains("=") && !line.StartsWith(";"))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
        }

        // Rewrites the values in place, keeping the comments.
        static void WriteSettings(Dictionary<string, string> settings)
        {
            string[] lines = File.ReadAllLines(SettingsPath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("=") && !lines[i].StartsWith(";"))
                {
                    string key = lines[i].Substring(0, lines[i].IndexOf('=')).Trim();
                    lines[i] = key + "=" + settings[key];
                }
            }
            File.WriteAllLines(SettingsPath, lines);
        }
    }
}
