using GamingCenter;
using Microsoft.Win32;
using Xunit;

namespace GamingCenter.Tests
{
    // The registry rules every page relies on: paths under HKLM\SOFTWARE, defaults for what is
    // missing, DWORDs back as int whether written from int or uint.
    [Collection("registry and EC")]
    public class RegistryTests
    {
        const string Path = @"\OEM\GamingCenter\UtilityTest\";

        [Fact]
        public void MissingValuesGiveTheDefaultAndNumericDefaultsComeBackAsInt()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter\UtilityTest", false);

            Assert.Equal(9, Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, Path, "RedLevel", 9u));
            Assert.Equal("Welvolin", Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, Path, "Target", "Welvolin"));
            Assert.Throws<System.InvalidCastException>(() => (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, Path, "DisplayVersion", 0));
        }

        [Fact]
        public void DwordWritesCreateTheKeyAndReadBackAsInt()
        {
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, Path, "Level", 7u, RegistryValueKind.DWord);
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, Path, "OnOff", -1, RegistryValueKind.DWord);

            Assert.Equal(7, Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, Path, "Level", 0));
            Assert.Equal(-1, (int)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\GamingCenter\UtilityTest").GetValue("OnOff"));

            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter\UtilityTest", false);
        }
    }
}
