using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using GamingCenter;
using LightingModel;

namespace RGBKeyboardView
{
    /// <summary>
    /// RGB keyboard backlight settings, hosted by MyKBBL. The settings are kept in a Layout and sent
    /// to the keyboard controller through LightingModel. The normal profile is stored beside the
    /// Power value and read back at start. The control disables itself when no controller is found.
    /// </summary>
    public partial class RGBKeyboard : UserControl
    {
        // Brightness and speed levels run 0..4 (MyDefine's brightness_ball_margin has five levels).
        const uint LightMax = 4;
        const uint SpeedMax = 4;
        const int NormalProfile = 0;
        const int GamingProfile = 1;
        const string RegPath = @"\OEM\GamingCenter\RGBKeyboardView";
        // A stored layout of another version is not read.
        const string RegVersion = "1";

        LM_Manager m_LM = new LM_Manager();
        Layout m_Layout;

        public RGBKeyboard()
        {
            InitializeComponent();

            if (!m_LM.LM_Init(Event_LM))
            {
                IsEnabled = false;
                return;
            }
            m_Layout = DefaultLayout();
            if ((Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, RegPath, "reg_version", "") as string) == m_Layout.reg_version)
            {
                LoadLayout();
            }
            radio_Lighting.IsChecked = true;
        }

        /// <summary>
        /// Controller events are received here but ignored.
        /// </summary>
        public void Event_LM(RGBKB_Event_Data event_data)
        {

        }

        /// <summary>
        /// Every mode offers every effect. The normal profile holds the scheme DefaultRGBKB stores for
        /// the machine's customer (the generic one is the effects' defaults); the gaming profile
        /// lights every key red at full brightness, as DefaultRGBKB does for ZenviLor.
        /// </summary>
        Layout DefaultLayout()
        {
            Layout layout = new Layout();
            layout.reg_version = RegVersion;
            int customizeTarget = MainWindow.instance.CustomizeTarget;
            layout.custom_code = Enum.IsDefined(typeof(CustomCode), customizeTarget) ? (CustomCode)customizeTarget : CustomCode.NA;
            layout.current_profile = NormalProfile;
            layout.trigger = LayoutTrigger.User;
            Profile normal = NewProfile(NormalProfile, "Normal");
            Profile gaming = NewProfile(GamingProfile, "Gaming");
            layout.list_profile = new List<Profile> { normal, gaming };

            switch (layout.custom_code)
            {
                case CustomCode.Lormemex:
                    Choose(normal, LayoutMode.Welcome, LayoutEffect.Rainbow);
                    Choose(normal, LayoutMode.Lighting, LayoutEffect.Rainbow);
                    break;
                case CustomCode.WelvolinComl:
                    Fill(Choose(normal, LayoutMode.Welcome, LayoutEffect.Wave), 0, 255, 255);
                    Fill(Choose(normal, LayoutMode.Lighting, LayoutEffect.Single), 0, 255, 255);
                    break;
                case CustomCode.DaldeRen:
                    Fill(Choose(normal, LayoutMode.Welcome, LayoutEffect.Wave), 243, 152, 0);
                    Fill(Choose(normal, LayoutMode.Lighting, LayoutEffect.Single), 243, 152, 0);
                    break;
                case CustomCode.ZenviLor:
                    Fill(Choose(normal, LayoutMode.Welcome, LayoutEffect.RippleO), 243, 152, 0);
                    Fill(Choose(normal, LayoutMode.Lighting, LayoutEffect.Single), 255, 0, 0).light = 4;
                    break;
            }
            Fill(Choose(gaming, LayoutMode.Lighting, LayoutEffect.Single), 255, 0, 0).light = LightMax;
            return layout;
        }

        static void SetColor(RGB_S[] color, int index, byte r, byte g, byte b)
        {
            color[index].R = r;
            color[index].G = g;
            color[index].B = b;
        }

        static RGB_S[] RainbowColors()
        {
            RGB_S[] rainbow = new RGB_S[7];
            SetColor(rainbow, 0, 255, 0, 0);
            SetColor(rainbow, 1, 255, 128, 0);
            SetColor(rainbow, 2, 255, 255, 0);
            SetColor(rainbow, 3, 0, 255, 0);
            SetColor(rainbow, 4, 0, 0, 255);
            SetColor(rainbow, 5, 0, 255, 255);
            SetColor(rainbow, 6, 255, 0, 255);
            return rainbow;
        }

        /// <summary>
        /// Single is one blue block, Wave and RippleO the seven rainbow colours, Rainbow has none;
        /// Welcome shows Wave and Lighting shows Single.
        /// </summary>
        static List<Effect> NewEffects()
        {
            RGB_S[] blue = new RGB_S[1];
            SetColor(blue, 0, 0, 0, 255);
            return new List<Effect>
            {
                new Effect { effect = LayoutEffect.Single, color_block = 1, color = blue, light = 3, speed = 2, direction = LayoutDirection.None },
                new Effect { effect = LayoutEffect.Wave, color_block = 7, color = RainbowColors(), light = 3, speed = 2, direction = LayoutDirection.LeftRight },
                new Effect { effect = LayoutEffect.Rainbow, color_block = 0, color = new RGB_S[0], light = 3, speed = 2, direction = LayoutDirection.None },
                new Effect { effect = LayoutEffect.RippleO, color_block = 7, color = RainbowColors(), light = 3, speed = 2, direction = LayoutDirection.LeftRight }
            };
        }

        static Profile NewProfile(int number, string name)
        {
            return new Profile
            {
                proflie = number,
                profileName = name,
                current_mode = LayoutMode.Lighting,
                list_mode = new List<Mode>
                {
                    new Mode { mode = LayoutMode.Welcome, current_effect = LayoutEffect.Wave, list_effect = NewEffects() },
                    new Mode { mode = LayoutMode.Lighting, current_effect = LayoutEffect.Single, list_effect = NewEffects() }
                }
            };
        }

        /// <summary>
        /// Makes the effect the mode's current one and returns it.
        /// </summary>
        static Effect Choose(Profile profile, LayoutMode mode, LayoutEffect effect)
        {
            Mode layoutMode = profile.list_mode.Find(x => x.mode == mode);
            layoutMode.current_effect = effect;
            return layoutMode.list_effect.Find(x => x.effect == effect);
        }

        /// <summary>
        /// Gives every colour block of the effect one colour and returns the effect.
        /// </summary>
        static Effect Fill(Effect effect, byte r, byte g, byte b)
        {
            for (int i = 0; i < effect.color.Length; i++)
            {
                SetColor(effect.color, i, r, g, b);
            }
            return effect;
        }

        /// <summary>
        /// The normal profile in the registry: reg_version, each mode's current effect as "Mode",
        /// and each effect as "Mode.Effect" = "light speed direction RRGGBB,...".
        /// </summary>
        void SaveLayout()
        {
            foreach (Mode mode in m_Layout.list_profile.Find(x => x.proflie == NormalProfile).list_mode)
            {
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, RegPath, mode.mode.ToString(), mode.current_effect.ToString(), RegistryValueKind.String);
                foreach (Effect effect in mode.list_effect)
                {
                    string colors = string.Join(",", effect.color.Select(c => c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2")));
                    Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, RegPath, mode.mode + "." + effect.effect,
                        string.Join(" ", effect.light, effect.speed, effect.direction, colors), RegistryValueKind.String);
                }
            }
            Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, RegPath, "reg_version", m_Layout.reg_version, RegistryValueKind.String);
        }

        void LoadLayout()
        {
            foreach (Mode mode in m_Layout.list_profile.Find(x => x.proflie == NormalProfile).list_mode)
            {
                mode.current_effect = (LayoutEffect)Enum.Parse(typeof(LayoutEffect), (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, RegPath, mode.mode.ToString(), ""));
                foreach (Effect effect in mode.list_effect)
                {
                    string[] parts = ((string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, RegPath, mode.mode + "." + effect.effect, "")).Split(' ');
                    effect.light = uint.Parse(parts[0]);
                    effect.speed = uint.Parse(parts[1]);
                    effect.direction = (LayoutDirection)Enum.Parse(typeof(LayoutDirection), parts[2]);
                    string[] colors = parts[3].Split(',');
                    for (int i = 0; i < effect.color.Length; i++)
                    {
                        SetColor(effect.color, i, Convert.ToByte(colors[i].Substring(0, 2), 16), Convert.ToByte(colors[i].Substring(2, 2), 16), Convert.ToByte(colors[i].Substring(4, 2), 16));
                    }
                }
            }
        }

        public void SetLanguage(string culture)
        {
            // The same files as the pages load, including the customer variants.
            string file = culture;
            int customizeId = MainWindow.instance.CustomizeTarget;
            if ((culture == "en-US" || culture == "de-DE") && customizeId == Customize.BRATEVEL)
            {
                file += "-BRATEVEL";
            }
            else if (culture == "ru-RU" && customizeId == Customize.DNS)
            {
                file += "-DNS";
            }
            else if (culture == "ja-JP" && customizeId == Customize.SOLRELOR)
            {
                file += "-SOLRELOR";
            }

            ResourceDictionary dict = new ResourceDictionary();
            dict.Source = new Uri(@"..\Language\" + file + ".xaml", UriKind.Relative);
            if (customizeId == Customize.Intel)
            {
                Utility.LoadLanguageFromRegistry(culture, ref dict, "GamingCenter");
            }
            this.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Switches the backlight. With save, the state is stored as the RGBKeyboardView Power
        /// value, which MyKBBL.ReadKBBLOnOffRegistry reads.
        /// </summary>
        public void PowerOn(bool on, bool save)
        {
            m_Layout.lighting_status = on ? LightingStatus.on : LightingStatus.off;
            m_Layout.power_status = on ? LayoutPower.Welcome_on : LayoutPower.Off;
            m_LM.LM_SetPower((RGBKB_PowerStatus)m_Layout.power_status);
            if (save)
            {
                Utility.RegistrySoftwareKeyWrite(RegistryHive.LocalMachine, @"\OEM\GamingCenter\RGBKeyboardView", "Power", on ? MyDefine.enable : MyDefine.disable, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gaming mode switches to the gaming profile and back, keeping the mode shown. Its lighting
        /// is not stored in the keyboard, so the keyboard keeps the normal lighting after a restart.
        /// </summary>
        public void EnableGamingMode(bool enable)
        {
            LayoutMode shownMode = m_Layout.GetCurrentPorfile().current_mode;
            m_Layout.trigger = enable ? LayoutTrigger.GamingMode : LayoutTrigger.User;
            m_Layout.current_profile = (m_Layout.trigger == LayoutTrigger.GamingMode) ? GamingProfile : NormalProfile;
            m_Layout.GetCurrentPorfile().current_mode = shownMode;
            SetEffect(LayoutMode.Lighting, m_Layout.GetCurrentLightingEffect());
            UpdateBars();
        }

        void SetEffect(LayoutMode mode, Effect effect)
        {
            RGBKB_Color color = new RGBKB_Color(effect.color_block > 1, (int)effect.color_block);
            effect.color.CopyTo(color.ColorBuffer, 0);
            RGBKB_NV_SAVE save = (m_Layout.trigger == LayoutTrigger.GamingMode) ? RGBKB_NV_SAVE.NOT_SAVE : RGBKB_NV_SAVE.SAVE;
            m_LM.LM_SetEffectALL((RGBKB_Mode)mode, (RGBKB_Effect)effect.effect, effect.light, effect.speed, (RGBKB_Direction)effect.direction, color, save);
            if (save == RGBKB_NV_SAVE.SAVE)
            {
                SaveLayout();
            }
        }

        void SetCurrentEffect(uint light, uint speed)
        {
            Effect effect = m_Layout.GetCurrentEffect();
            effect.light = light;
            effect.speed = speed;
            SetEffect(m_Layout.GetCurrentMode().mode, effect);
            UpdateBars();
        }

        void UpdateBars()
        {
            Effect effect = m_Layout.GetCurrentEffect();
            text_brightness_level.Text = effect.light.ToString();
            text_speed_level.Text = effect.speed.ToString();
            btn_brightness_decrease.IsEnabled = effect.light > 0;
            btn_brightness_increase.IsEnabled = effect.light < LightMax;
            btn_speed_decrease.IsEnabled = effect.speed > 0;
            btn_speed_increase.IsEnabled = effect.speed < SpeedMax;
            combo_Effect.SelectedValue = effect.effect.ToString();
            btn_EditColor.IsEnabled = effect.color_block > 0;
        }

        /// <summary>
        /// Full-saturation HSL colour: hue across the box, lightness down it from white through the
        /// full hue to black.
        /// </summary>
        static RGB_S ColorAt(double across, double down)
        {
            RGB_S color = new RGB_S();
            color.R = HslChannel(0, across, 1 - down);
            color.G = HslChannel(8, across, 1 - down);
            color.B = HslChannel(4, across, 1 - down);
            return color;
        }

        static byte HslChannel(double n, double hue, double lightness)
        {
            double k = (n + hue * 12) % 12;
            double a = Math.Min(lightness, 1 - lightness);
            return (byte)Math.Round(255 * (lightness - a * Math.Max(-1, Math.Min(1, Math.Min(k - 3, 9 - k)))));
        }

        /// <summary>
        /// The bar is split into max + 1 equal parts, one per level.
        /// </summary>
        static uint LevelAt(Image bar, MouseButtonEventArgs e, uint max)
        {
            return Math.Min(max, (uint)(e.GetPosition(bar).X * (max + 1) / bar.ActualWidth));
        }

        private void radio_Mode_Checked(object sender, RoutedEventArgs e)
        {
            m_Layout.GetCurrentPorfile().current_mode = (sender == radio_Welcome) ? LayoutMode.Welcome : LayoutMode.Lighting;
            UpdateBars();
        }

        private void btn_brightness_decrease_Click(object sender, RoutedEventArgs e)
        {
            Effect effect = m_Layout.GetCurrentEffect();
            SetCurrentEffect(effect.light - 1, effect.speed);
        }

        private void btn_brightness_increase_Click(object sender, RoutedEventArgs e)
        {
            Effect effect = m_Layout.GetCurrentEffect();
            SetCurrentEffect(effect.light + 1, effect.speed);
        }

        private void img_brightness_bar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetCurrentEffect(LevelAt(img_brightness_bar, e, LightMax), m_Layout.GetCurrentEffect().speed);
        }

        private void btn_speed_decrease_Click(object sender, RoutedEventArgs e)
        {
            Effect effect = m_Layout.GetCurrentEffect();
            SetCurrentEffect(effect.light, effect.speed - 1);
        }

        private void btn_speed_increase_Click(object sender, RoutedEventArgs e)
        {
            Effect effect = m_Layout.GetCurrentEffect();
            SetCurrentEffect(effect.light, effect.speed + 1);
        }

        private void img_speed_bar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetCurrentEffect(m_Layout.GetCurrentEffect().light, LevelAt(img_speed_bar, e, SpeedMax));
        }

        private void combo_Effect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Mode mode = m_Layout.GetCurrentMode();
            LayoutEffect effect = (LayoutEffect)Enum.Parse(typeof(LayoutEffect), (string)combo_Effect.SelectedValue);
            if (effect == mode.current_effect)
            {
                return;
            }
            mode.current_effect = effect;
            SetEffect(mode.mode, m_Layout.GetCurrentEffect());
            UpdateBars();
        }

        private void btn_EditColor_Click(object sender, RoutedEventArgs e)
        {
            img_ColorBox.Visibility = (img_ColorBox.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void img_ColorBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(img_ColorBox);
            RGB_S color = ColorAt(position.X / img_ColorBox.ActualWidth, position.Y / img_ColorBox.ActualHeight);
            Effect effect = m_Layout.GetCurrentEffect();
            Fill(effect, color.R, color.G, color.B);
            img_ColorBox.Visibility = Visibility.Collapsed;
            SetEffect(m_Layout.GetCurrentMode().mode, effect);
        }
    }
}
