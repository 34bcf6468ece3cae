using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Security.Principal;
using System.Management;
using System.Net.NetworkInformation;


namespace GamingCenter
{
    /// <summary>
    /// Fixed positions for the indicator ball. The height is shared, so only the x value changes
    /// between levels 0 and 9.
    /// </summary>
    public class color_ball_margin
    {
        public const double height = 120;
        /// <summary>
        /// Steps are 30 or 31 apart, averaging 273 / 9 ≈ 30.3 from level0_x to level9_x.
        /// </summary>
        public const double level0_x = 66;
        public const double level1_x = 97;
        public const double level2_x = 127;
        public const double level3_x = 157;
        public const double level4_x = 187;
        public const double level5_x = 218;
        public const double level6_x = 248;
        public const double level7_x = 278;
        public const double level8_x = 309;
        public const double level9_x = 339;


    }
}
