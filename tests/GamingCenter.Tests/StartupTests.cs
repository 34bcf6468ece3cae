using System;
using System.IO;
using GamingCenter;
using Microsoft.Win32;
using Xunit;

namespace GamingCenter.Tests
{
    // The start-up steps that run before any window: feature detection through the BIOS tool
    // (its stand-in answers from OemServiceWinApp.ini beside it) and EC access through ECIO.
    [Collection("registry and EC")]
    public class StartupTests : IDisposable
    {
        static readonly string Ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OemServiceWinApp.ini");
        readonly string savedIni = File.ReadAllText(Ini);

        public StartupTests()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter", false);
        }

        public void Dispose()
        {
            File.WriteAllText(Ini, savedIni);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter", false);
        }

        static void SetStatus(string flags, string projectId, string kbType, string rgblbMode)
        {
            File.WriteAllText(Ini, "Flags=" + flags + "\nProjectID=" + projectId + "\nKBType=" + kbType
                + "\nRGBLBMode=" + rgblbMode + "\nRed=10\nGreen=20\nBlue=30\n");
        }

        static object Read(string path, string name)
        {
            return Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, path, name, "missing");
        }

        [Fact]
        public void InitStoresTheFeatureFlagsTheBiosReports()
        {
            // offset2 4: RGB keyboard; offset1 A: Win key and fan boost, no light bar; offset0 8: macro key.
            SetStatus("04A8", "1A", "03", "FE");

            InitGamingCenter.Init();

            Assert.Equal(0x1A, Read(@"\OEM\GamingCenter", "ProjectID"));
            Assert.Equal(3, Read(@"\OEM\GamingCenter", "KBTypeID"));
            Assert.Equal(1, Read(@"\OEM\GamingCenter\Support", "MacroKey"));
            Assert.Equal(1, Read(@"\OEM\GamingCenter\Support", "WinKey"));
            Assert.Equal(0, Read(@"\OEM\GamingCenter\Support", "LightBar"));
            Assert.Equal(1, Read(@"\OEM\GamingCenter\Support", "FanBoost"));
            Assert.Equal(1, Read(@"\OEM\GamingCenter\Support", "RGBKeyboard"));
            Assert.Equal(0xFE, Read(@"\OEM\GamingCenter\Support", "RGBLB"));
        }

        [Fact]
        public void ProjectsBelowThreeHaveNoRgbLightBar()
        {
            SetStatus("0000", "02", "00", "01");

            InitGamingCenter.Init();

            Assert.Equal(2, Read(@"\OEM\GamingCenter", "ProjectID"));
            Assert.Equal(0xFF, Read(@"\OEM\GamingCenter\Support", "RGBLB"));
        }

        [Fact]
        public void ARejectedStatusWritesNoFlagsAndNoLightBar()
        {
            SetStatus("04A8", "ZZ", "03", "FE");

            InitGamingCenter.Init();

            foreach (string name in new[] { "ProjectID", "KBTypeID" })
                Assert.Equal("missing", Read(@"\OEM\GamingCenter", name));
            foreach (string name in new[] { "MacroKey", "WinKey", "LightBar", "FanBoost", "RGBKeyboard" })
                Assert.Equal("missing", Read(@"\OEM\GamingCenter\Support", name));
            Assert.Equal(0xFF, Read(@"\OEM\GamingCenter\Support", "RGBLB"));
        }

        [Fact]
        public void EcAddressesSplitIntoPageAndAddress()
        {
            IOdriverEC ec = new IOdriverEC();
            byte data = 0;

            ec.WRITE(0x0748, 0x5A);
            ec.Read(0x07, 0x48, ref data);
            Assert.Equal(0x5A, data);

            ec.Write(0x04, 0x68, 0x33);
            ec.READ(0x0468, ref data);
            Assert.Equal(0x33, data);
        }

        [Fact]
        public void EcAccessGoesOnWhenAnotherHolderKeepsTheLockPastTheWait()
        {
            IOdriverEC ec = new IOdriverEC();
            byte data = 0;
            var held = new System.Threading.ManualResetEvent(false);
            var done = new System.Threading.ManualResetEvent(false);
            var holder = new System.Threading.Thread(() =>
            {
                using (var other = new System.Threading.Mutex(false, "GamingCenter"))
                {
                    other.WaitOne();
                    held.Set();
                    done.WaitOne();
                    other.ReleaseMutex();
                }
            });
            holder.Start();
            held.WaitOne();

            try
            {
                ec.WRITE(0x0749, 0x21);
                ec.READ(0x0749, ref data);
            }
            finally
            {
                done.Set();
                holder.Join();
            }

            Assert.Equal(0x21, data);
        }

        [Fact]
        public void AStoppedActivityMonitorCanStillBeDisposed()
        {
            UserActivityMonitor monitor = new UserActivityMonitor();
            monitor.Stop();

            monitor.Dispose();
        }
    }
}
