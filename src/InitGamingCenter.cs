/*
 * Reads hardware capability data from the text output of OemServiceWinApp.exe and stores it as
 * DWORD values in the registry. Init runs the tool with setapctrl /GetStatus and takes the project
 * ID, keyboard type ID and capability nibbles from fixed character positions. It logs these values
 * and writes them under OEM\GamingCenter and its Support subkey. It then passes the project ID to
 * isSupportRGBLB, which runs the tool again with RGBLB /DUMP and returns a light bar mode that
 * Init writes as RGBLB. Parsing depends entirely on character offsets, so any shift in the tool's
 * output layout moves every field.
 */
using System;
using System.Management;

namespace GamingCenter
{
    class InitGamingCenter
    {
        private uint CalculateCS(uint[] data, uint len)
        {
            uint i;
            uint cs = 0;

            for (i = 0; i < len; ++i)
                cs += (data[i]);

            return 255 - cs;
        }

        private static byte TransCharTobyte(byte ch)
        {
            if (ch >= '0' && ch <= '9')
                return (byte)(ch - '0');
            else if (ch >= 'A' && ch <= 'F')
                return (byte)(ch - 'A' + 10);
            else if (ch >= 'a' && ch <= 'f')
                return (byte)(ch - 'a' + 10);
            else
                return 0;
        }

        private static int TransCharToUInt(byte ch)
        {
            if (ch >= '0' && ch <= '9')
                return ch - '0';
            else
                return 0;
        }
        /// <summary>
        /// Any exception in the first stage is logged, and the rest of that stage's parsing and
        /// registry writes are skipped. Examples are Substring on output shorter than the needed
        /// offset, or a non-hex character passed to Convert.ToInt16. Values already assigned or
        /// written stay. The RGBLB stage always runs afterwards, with projectID still 0 if it was
        /// never parsed.
        /// </summary>
        public static void Init()
        {
            Utility.Log("[InitGamingCenter] Start");
            int projectID = 0;
            int KBTypeID = 0;
            int MK = 0;
            int WK = 0;
            int RGBLB = 255;
            int BL = 0;
            int FB = 0;
            int RGBKB = 0;
            int OC = 0;

            //調用ControlCenter 函式來檢查是否有support項目
            try
            {
                Utility.Log("[InitGamingCenter] OemServiceWinApp.exe setapctrl /GetStatus Start");

                System.Diagnostics.Process process = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                processStartInfo.FileName = "OemServiceWinApp.exe";
                process.StartInfo = processStartInfo;
                processStartInfo.Arguments = "setapctrl /GetStatus";
                processStartInfo.RedirectStandardOutput = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Reading all standard output before WaitForExit keeps the child from blocking on
                // a full pipe. ReadToEnd itself waits until the child closes its output, so the 5
                // s limit only bounds the wait after that, and its result is not checked.
                string output = process.StandardOutput.ReadToEnd();
                Console.WriteLine(output);
                process.WaitForExit(5000);
                process.Dispose();

                Utility.Log("[InitGamingCenter] OemServiceWinApp.exe setapctrl /GetStatus End");

                string hexHighByte = "";
                //Project ID
                if (output.Substring(285, 1) == " ")
                {
                    // The project ID is the two hex digits at positions 288-289, read only when
                    // position 285 is a space; for example "1A" gives 26.
                    projectID = Convert.ToInt16(output.Substring(288, 2), 16);
                    // hexHighByte stays empty when position 285 is not a space, so the KBTypeID
                    // test below fails and both IDs stay 0.
                    hexHighByte = output.Substring(290, 1);
                }
                else
                {
                    projectID = 0;
                }

                //KBType ID
                if (hexHighByte == " ")
                {
                    // The keyboard type is the two hex digits at positions 293-294, read only when
                    // position 290 is a space.
                    KBTypeID = Convert.ToInt16(output.Substring(293, 2), 16);
                }
                else
                {
                    KBTypeID = 0;
                }

                // Each capability offset is one hex digit, taken from right to left: position 284
                // is offset0, 283 offset1 and 282 offset2. For example, a 'C' at 284 (binary 1100)
                // sets both MK and OC to 1.
                int offset0 = Convert.ToInt16(output.Substring(284, 1), 16);
                int offset1 = Convert.ToInt16(output.Substring(283, 1), 16);
                int offset2 = Convert.ToInt16(output.Substring(282, 1), 16);
                Convert.ToInt16(output.Substring(281, 1), 16);

                //offset0 bit2:OC, bit3:MK capability
                //offset1 bit1:WK, bit2:LB, bit3:FB
                //offset2 bit2:RGBKB
                MK = ((offset0 & 0x8) == 0x8) ? 1 : 0;
                WK = ((offset1 & 0x2) == 0x2) ? 1 : 0;
                BL = ((offset1 & 0x4) == 0x4) ? 1 : 0;
                FB = ((offset1 & 0x8) == 0x8) ? 1 : 0;
                OC = ((offset0 & 0x4) == 0x4) ? 1 : 0;
                RGBKB = ((offset2 & 0x4) == 0x4) ? 1 : 0;

                Utility.Log(string.Format("ProjectID[{0}], KBTypeID[{1}], MK[{2}], WK[{3}], BL[{4}], FB[{5}], RGBKB[{6}], OC[{7}]",
                    projectID, KBTypeID, MK, WK, BL, FB, RGBKB, OC));

                // The registry writes run in sequence, so an exception in one leaves every later
                // value unwritten for this run.
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter",
                    "ProjectID", projectID, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter",
                    "KBTypeID", KBTypeID, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "MacroKey", MK, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "WinKey", WK, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "LightBar", BL, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "FanBoost", FB, Microsoft.Win32.RegistryValueKind.DWord);
                Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "RGBKeyboard", RGBKB, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                Utility.Log(string.Format("Read OemService Support Data Failed {0}", e.ToString()));
            }
               
            // 讀取RGBLB 顯示模式 在ADDITIONAL/RGBLB/DUMP 的byte256為RGBLB Mode, byte280/292/303為RGB
            RGBLB = isSupportRGBLB(projectID);
           
            // 0xFF here means no mode was read: either the project ID was below 3 or the dump
            // failed before its mode was parsed.
            Utility.Log(string.Format("RGBLB[{0:X}] ", RGBLB));
            Utility.RegistrySoftwareKeyWrite(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Support",
                    "RGBLB", RGBLB, Microsoft.Win32.RegistryValueKind.DWord);
            Utility.Log("Get OemService Data Finshied");

            Utility.Log("[InitGamingCenter] exit");
        }
        /// <summary>
        /// Returns only the mode; red, green and blue are parsed from positions 280, 292 and 303
        /// just for logging. Each field is two hex digits, so "0A" at position 256 gives mode 10.
        /// If a later field fails to parse, the mode already read is still returned.
        /// </summary>
        private static int isSupportRGBLB(int projectID)
        {
            int mode = 0xFF;
            int red = 0;
            int green = 0;
            int blue = 0;
            // A project ID below 3, including the 0 left by a failed status read, skips running
            // the dump and returns 0xFF.
            if (projectID >= 3)
            {
                try
                {
                    Utility.Log("[InitGamingCenter] OemServiceWinApp.exe RGBLB /DUMP Start");

                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                    processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                    processStartInfo.FileName = "OemServiceWinApp.exe";
                    process.StartInfo = processStartInfo;
                    processStartInfo.Arguments = "RGBLB /DUMP";
                    processStartInfo.RedirectStandardOutput = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.Start();
                    string output = process.StandardOutput.ReadToEnd();
                    Console.WriteLine(output);
                    process.WaitForExit(5000);
                    process.Dispose();

                    Utility.Log("[InitGamingCenter] OemServiceWinApp.exe RGBLB /DUMP End");

                    // 讀取RGBLB 顯示模式 在ADDITIONAL/RGBLB/DUMP 的byte256為RGBLB Mode, byte280/292/303為RGB

                    mode = Convert.ToInt16(output.Substring(256, 2), 16);
                    Utility.Log(string.Format("mode = 0x{0:X}", mode));

                    red = Convert.ToInt16(output.Substring(280, 2), 16);
                    Utility.Log(string.Format("R = 0x{0:X}", red));

                    green = Convert.ToInt16(output.Substring(292, 2), 16);
                    Utility.Log(string.Format("G = 0x{0:X}", green));

                    blue = Convert.ToInt16(output.Substring(303, 2), 16);
                    Utility.Log(string.Format("B = 0x{0:X}", blue));
                }
                catch (Exception e)
                {
                    Utility.Log(string.Format("Read OemService RGBLB Support Data Failed {0}", e.ToString()));
                }
            }
            else
            {
                mode = 0xFF;
            }
            return mode;
        }
    }
}
