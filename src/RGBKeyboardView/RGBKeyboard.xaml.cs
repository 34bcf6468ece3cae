using System;
using System.Collections.Generic;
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
    /// to the keyboard controller through LightingModel. The control disables itself when no
    /// controller is found.
    /// </summary>
    public partial class RGBKeyboard : UserControl
    {
        // Brightness and speed levels run 0..4 (MyDefine's brightness_ball_margin has five levels).
        const uint LightMax = 4;
        const uint SpeedMax = 4;
        const int NormalProfile = 0;
        const int GamingProfile = 1;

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
            radio_Lighting.IsChecked = true;
        }

        /// <summary>
        /// Controller events are received here but ignored.
        /// </summary>
        public void Event_LM(RGBKB_Event_Data event_data)
        {

        }

        /// <summary>
        /// The normal profile holds the scheme DefaultRGBKB stores for most customers; the gaming
        /// profile lights every key red at full brightness, as DefaultRGBKB does for ZenviLor.
        /// </summary>
        Layout DefaultLayout()
        {
            RGB_S[] rainbow = new RGB_S[7];
            SetColor(rainbow, 0, 255, 0, 0);
            SetColor(rainbow, 1, 255, 128, 0);
            SetColor(rainbow, 2, 255, 255, 0);
            SetColor(rainbow, 3, 0, 255, 0);
            SetColor(rainbow, 4, 0, 0, 255);
            SetColor(rainbow, 5, 0, 255, 255);
            SetColor(rainbow, 6, 255, 0, 255);
            RGB_S[] blue = new RGB_S[1];
            SetColor(blue, 0, 0, 0, 255);
            RGB_S[] red = new RGB_S[1];
            SetColor(red, 0, 255, 0, 0);

            Layout layout = new Layout();
            layout.current_profile = NormalProfile;
            layout.trigger = LayoutTrigger.User;
            layout.list_profile = new List<Profile>
            {
                NewProfile(NormalProfile, "Normal", rainbow, new Effect { effect = LayoutEffect.Single, color_block = 1, color = blue, light = 3, speed = 2, direction = LayoutDirection.None }),
                NewProfile(GamingProfile, "Gaming", rainbow, new Effect { effect = LayoutEffect.Single, color_block = 1, color = red, light = LightMax, speed = 2, direction = LayoutDirection.None })
            };
            return layout;
        }

        static void SetColor(RGB_S[] color, int index, byte r, byte g, byte b)
        {
            color[index].R = r;
            color[index].G = g;
            color[index].B = b;
        }

        static Profile NewProfile(int number, string name, RGB_S[] welcomeColor, Effect lighting)
        {
            Effect welcome = new Effect { effect = LayoutEffect.Wave, color_block = (uint)welcomeColor.Length, color = (RGB_S[])welcomeColor.Clone(), light = 3, speed = 2, direction = LayoutDirection.LeftRight };
            return new Profile
            {
                proflie = number,
                profileName = name,
                current_mode = LayoutMode.Lighting,
                list_mode = new List<Mode>
                {
                    new Mode { mode = LayoutMode.Welcome, current_effect = welcome.effect, list_effect = new List<Effect> { welcome } },
                    new Mode { mode = LayoutMode.Lighting, current_effect = lighting.effect, list_effect = new List<Effect> { lighting } }
                }
            };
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
    }
}
