using System;
using GamingCenter;
using Microsoft.Win32;
using Xunit;

namespace GamingCenter.Tests
{
    // The silent start ("-i"): with no window, the saved light-bar state goes from the registry to
    // EC 0x748 (bit 2 off, bit 3 breathing off, bit 7 welcome) and 0x749-0x74B (red, green, blue).
    [Collection("registry and EC")]
    public class LightBarTests : IDisposable
    {
        const string LightBar = @"\OEM\GamingCenter\MyLightBar";
        readonly IOdriverEC ec = new IOdriverEC();

        public LightBarTests()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter", false);
            Write(@"\OEM\GamingCenter", "ProjectID", 5);
            Write(@"\OEM\GamingCenter\Support", "RGBLB", 1);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OEM\GamingCenter", false);
        }

        static void Write(string path, string name, int value)
        {
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, path, name, value, RegistryValueKind.DWord);
        }

        void SaveLevels(int r, int g, int b, int rDc, int gDc, int bDc)
        {
            Write(LightBar, "RedLevel", r);
            Write(LightBar, "GreenLevel", g);
            Write(LightBar, "BlueLevel", b);
            Write(LightBar, "RedLevel_dc", rDc);
            Write(LightBar, "GreenLevel_dc", gDc);
            Write(LightBar, "BlueLevel_dc", bDc);
        }

        byte Ec(ushort addr)
        {
            byte value = 0;
            ec.READ(addr, ref value);
            return value;
        }

        void AssertLevels(uint r, uint g, uint b)
        {
            Assert.Equal((byte)RGBLightBarTable.GetTable("Red", r), Ec(0x749));
            Assert.Equal((byte)RGBLightBarTable.GetTable("Green", g), Ec(0x74A));
            Assert.Equal((byte)RGBLightBarTable.GetTable("Blue", b), Ec(0x74B));
        }

        [Fact]
        public void SilentStartOnMainsPutsTheSavedStateOnTheEc()
        {
            SaveLevels(3, 5, 7, 1, 2, 4);
            Write(@"\OEM\GamingCenter", "LightBarOnOff", 1);
            Write(LightBar, "WelcomeMode", 0);
            Write(LightBar, "BreathingLightEffect", 1);
            ec.WRITE(0x748, 0xFF);

            MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false, 1);

            // Bar on, breathing on, welcome off clear bits 2, 3 and 7; the rest stay.
            Assert.Equal(0x73, Ec(0x748));
            AssertLevels(3, 5, 7);
        }

        [Fact]
        public void WithNothingSavedTheProjectDefaultsApply()
        {
            ec.WRITE(0x748, 0x00);

            MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false, 1);

            // Defaults: bar on, welcome on, breathing on, AC levels 9.
            Assert.Equal(0x80, Ec(0x748));
            AssertLevels(9, 9, 9);

            MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false, 0);

            AssertLevels(0, 0, 0);
        }

        [Fact]
        public void OnBatteryWithTheBarOffTheDcLevelsGoOutAndBreathingStaysOff()
        {
            SaveLevels(3, 5, 7, 1, 2, 4);
            Write(@"\OEM\GamingCenter", "LightBarOnOff", 0);
            Write(LightBar, "WelcomeMode", 1);
            Write(LightBar, "BreathingLightEffect", 1);
            ec.WRITE(0x748, 0x00);

            MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false, 0);

            // Off sets bit 2 and breathing-off bit 3; the saved breathing cannot turn it back on.
            Assert.Equal(0x8C, Ec(0x748));
            AssertLevels(1, 2, 4);
        }

        [Fact]
        public void WithoutAnRgbLightBarTheEcIsLeftAlone()
        {
            SaveLevels(3, 5, 7, 1, 2, 4);
            Write(@"\OEM\GamingCenter\Support", "RGBLB", 255);
            ec.WRITE(0x748, 0x5A);
            ec.WRITE(0x749, 0x11);
            ec.WRITE(0x74A, 0x22);
            ec.WRITE(0x74B, 0x33);

            MyLightBarDefault.OnDefaultFromCustomize(MyLightBarDefault.GetCustomizeTarget(), true, false, 1);

            Assert.Equal(new byte[] { 0x5A, 0x11, 0x22, 0x33 }, new[] { Ec(0x748), Ec(0x749), Ec(0x74A), Ec(0x74B) });
        }
    }
}
