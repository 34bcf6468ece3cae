/*
 * Holds constant tables shared by the application: tri-state and enable values, RGB keyboard zone
 * modes, and evenly spaced coordinate sets grouped by color, brightness and fan level. It also
 * holds power plan and customer IDs, switch values, display settings, one display device path and
 * Intel tuning IDs. The classes have no behavior and only hold const fields, so a changed value
 * takes effect only in code compiled against it.
 */
namespace GamingCenter
{
    public class MyDefine
    {
        /// <summary>
        /// Three states: -1 marks a feature as unavailable, separate from the on and off values 1
        /// and 0.
        /// </summary>
        public const int status_disable = -1;
        public const int status_on = 1;
        public const int status_off = 0;
        /// <summary>
        /// enable is 1, which MyKBBL uses as the default Power value when its registry read fails.
        /// </summary>
        public const int enable = 1;
        public const int disable = 0;
        /// <summary>
        /// Zone modes run from 0 to 4 without gaps.
        /// </summary>
        public const int rgbkb_normal = 0;
        public const int rgbkb_single_zone = 1;
        public const int rgbkb_four_zone = 2;
        public const int rgbkb_full_zone = 3;
        public const int rgbkb_multiple_zone = 4;
    }
    public class brightness_ball_margin
    {
        /// <summary>
        /// Brightness levels are 34 apart on x: level n = 529 + 34n, so level 3 is 631.
        /// </summary>
        public const double height = 179;
        public const double level0_x = 529;
        public const double level1_x = 563;
        public const double level2_x = 597;
        public const double level3_x = 631;
        public const double level4_x = 665;
    }

    public class red_ball_margin
    {
        public const double height = 179;
        /// <summary>
        /// The red, green and blue sets share the same x values, level n = 70 + 31n, so level 9 is
        /// 349. Only the heights differ: 179, 219 and 259, each 40 apart.
        /// </summary>
        public const double level0_x = 70;
        public const double level1_x = 101;
        public const double level2_x = 132;
        public const double level3_x = 163;
        public const double level4_x = 194;
        public const double level5_x = 225;
        public const double level6_x = 256;
        public const double level7_x = 287;
        public const double level8_x = 318;
        public const double level9_x = 349;
    }
    public class green_ball_margin
    {
        public const double height = 219;
        public const double level0_x = 70;
        public const double level1_x = 101;
        public const double level2_x = 132;
        public const double level3_x = 163;
        public const double level4_x = 194;
        public const double level5_x = 225;
        public const double level6_x = 256;
        public const double level7_x = 287;
        public const double level8_x = 318;
        public const double level9_x = 349;
    }
    public class blue_ball_margin
    {
        public const double height = 259;
        public const double level0_x = 70;
        public const double level1_x = 101;
        public const double level2_x = 132;
        public const double level3_x = 163;
        public const double level4_x = 194;
        public const double level5_x = 225;
        public const double level6_x = 256;
        public const double level7_x = 287;
        public const double level8_x = 318;
        public const double level9_x = 349;
    }
    public class fan_tem_ball_margin
    {
        /// <summary>
        /// The five Left columns are 67 or 68 apart. The y values fall by 33 per level, level n =
        /// 412 - 33n, so a higher level has a smaller y.
        /// </summary>
        public const double Left1 = 248;
        public const double Left2 = 316;
        public const double Left3 = 383;
        public const double Left4 = 451;
        public const double Left5 = 518;
        public const double level0_y = 412;
        public const double level1_y = 379;
        public const double level2_y = 346;
        public const double level3_y = 313;
        public const double level4_y = 280;
        public const double level5_y = 247;
    }
    public class FanLevelRange
    {
        /// <summary>
        /// Each level here is 4 less than the fan_tem_ball_margin y at the same level; for example,
        /// level 2 is 342 against 346.
        /// </summary>
        public const double level0 = 408;
        public const double level1 = 375;
        public const double level2 = 342;
        public const double level3 = 309;
        public const double level4 = 276;
        public const double level5 = 243;
    }

    public class PowerPlan
    {
        /// <summary>
        /// Power plans are numbered 1 to 4; no constant uses 0.
        /// </summary>
        public const int Gaming = 1;
        public const int High = 2;
        public const int Balance = 3;
        public const int Saving = 4;
    }


    /// <summary>
    /// These IDs are compared with MainWindow.instance.CustomizeTarget. MyKBBL checks BRATEVEL,
    /// DNS, SOLRELOR and Intel, so values must stay unique.
    /// </summary>
    public class Customize
    {
        public const int Standard = 1;
        public const int Custom = 2;
        public const int Zenvalio = 3;
        public const int Welvolin_COML = 4;
        public const int Briratix = 5;
        public const int DaldeRen = 6;
        public const int ZenviLor = 7;
        public const int Monster = 8;
        public const int BRATEVEL = 9;
        public const int PRIVARIO = 10;
        public const int SOLRELOR = 11;
        public const int DNS = 12;
        public const int Rentedor = 13;
        public const int PRIDEFEN = 14;
        public const int solsanor = 15;   
        public const int Intel = 16;                             
        public const int DaldeRen_COML = 17;
    }
    public class AppType
    {
        public const int Gaming = 1;
        public const int COML = 2;
    }
    public class OverGPUCore
    {
        public const int GPUOverSW = 0;
    }

    public class OverGPUMem
    {
        public const int GPUOverSW = 0;
    }

    public class FastSwitch
    {
        /// <summary>
        /// Several names share a value: every On constant and ON are 1, and every Off constant
        /// except DisplayOff, plus OFF, is 0. A stored value alone therefore does not show which
        /// switch it belongs to. DisplayOff at 2 is the only value outside 0 and 1.
        /// </summary>
        public const int SilentModeOn = 1;
        public const int SilentModeOff = 0;
        public const int USBChargerOff = 0;
        public const int USBChargerOn = 1;
        public const int DisplayOff = 2;
        public const int dGPUOn = 1;
        public const int dGPUOff = 0;
        public const int ON = 1;
        public const int OFF = 0;
    }

    public class DisplayPerformance
    {
        public const int Contrast = 2;
        public const int R = 30;
        public const int G = 30;
        public const int B = 30;
        public const int ColorTempR = 40;
        public const double ColorTempG = 10;
        public const double ColorTempB = 0;
        public const int Gamma = 4;
        public const int BrightRGB = 90;
        public const int ReadModeBlue = 0;
    }

    public class DisplayMode
    {
        /// <summary>
        /// Display modes run from 0 to 4 without gaps.
        /// </summary>
        public const int Stadard = 0;
        public const int Gaming = 1;
        public const int Video = 2;
        public const int Read = 3;
        public const int Custom = 4;
    }
    public class GamingCenterShow
    {
        public const int Visible = 1;
        public const int Hidden = 0;
    }
    public class PnpID
    {
        /// <summary>
        /// The second segment of this device path equals MonitorID.CMN15D7.
        /// </summary>
        public const string CMN157D = @"DISPLAY\CMN15D7\4&300D7CCD&2&UID265988";
    }
    public class MonitorID
    {
        public const string CMN15D7 = "CMN15D7";
    }
    public class IntelTunningID
    {
        public const uint PROCESSOR_VOLTAGE_OVERRIDE_TAGET = 0x02;   
        public const uint PROCESSOR_VOLTAGE_OFFSET = 0x22;

        public const uint SHORT_WINDOW_PACKAGE_TOTAL_DESIGN_POWER_LIMIT = 0x2F;
        /// <summary>
        /// Each PL name is an alias with the same value as the long name above it (0x2F, 0x30 and
        /// 0x31), so either name can be used.
        /// </summary>
        public const uint PL2 = 0x2F;

        public const uint EXTENDED_WINDOW_PACKAGE_TOTAL_DESIGN_POWER_LIMIT = 0x30;
        public const uint PL1 = 0x30;

        public const uint SHORT_WINDOW_PACKAGE_TOTAL_DESIGN_POWER_ENABLE = 0x31;
        public const uint PL2_ENABLE = 0x31;

        public const uint PL1_TAU = 0x42;
        public const uint PL2_TAU = 0x43;
    }
}
