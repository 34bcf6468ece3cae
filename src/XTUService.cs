using System;
using System.Diagnostics;
using System.IO;

namespace GamingCenter
{
    /// <summary>
    /// Runs the Intel Extreme Tuning Utility command-line tool (XtuCLI.exe). FanManagementPage2
    /// sets the PL1 time window (Tau, control id 66) through it.
    /// </summary>
    public static class XTUService
    {
        private const string XtuCLIFolder = @"Intel\Intel(R) Extreme Tuning Utility\Client";
        private const string XtuCLIName = "XtuCLI.exe";

        /// <summary>
        /// Starts XtuCLI.exe hidden with the given arguments, e.g. "-t -id 66 -v 56", and does not
        /// wait for it. Where the tool is not installed, or does not start, this only logs, so the
        /// caller goes on.
        /// </summary>
        public static void XtuCLI_Command(string arguments)
        {
            string cliPath = FindXtuCLI();
            if (cliPath == null)
            {
                Utility.Log("[XTUService] XtuCLI not found, skip: " + arguments);
                return;
            }

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = cliPath;
                startInfo.Arguments = arguments;
                startInfo.WorkingDirectory = Path.GetDirectoryName(cliPath);
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);

                Utility.Log("[XTUService] XtuCLI " + arguments);
            }
            catch (Exception ex)
            {
                Utility.Log("[XTUService] XtuCLI " + arguments + " failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Full path of XtuCLI.exe in the Intel install folder under Program Files (x86) or
        /// Program Files, or null when it is in neither.
        /// </summary>
        private static string FindXtuCLI()
        {
            Environment.SpecialFolder[] roots = { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles };
            foreach (Environment.SpecialFolder root in roots)
            {
                string rootPath = Environment.GetFolderPath(root);
                if (rootPath.Length == 0)
                    continue;
                string cliPath = Path.Combine(rootPath, XtuCLIFolder, XtuCLIName);
                if (File.Exists(cliPath))
                    return cliPath;
            }
            return null;
        }
    }
}
