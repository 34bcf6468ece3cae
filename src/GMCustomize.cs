/*
 * Reads branding settings from the registry and applies them to the main window and its pages:
 * image file names, title text, and colour strings for each button state. GetCustomizeReg fills
 * the fields and has to run before any Set...Layout method, because SetCustomizeImage builds every
 * image path from those fields under path\logo. The three Set...Layout entry points share one
 * order: images and resources first, then text and layout tweaks for the target, then the COML
 * overrides last. ApplyResource swaps an existing WPF resource for a new value of the same kind,
 * in either the main window or the RGB keyboard control. TryLoadImage replaces an Image's source
 * only when the file exists.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Controls.Primitives;

namespace GamingCenter
{
    public class GMCustomize
    {
        /// <summary>
        /// Set by the constructor, so it holds whichever instance was built last; the class itself
        /// never reads it.
        /// </summary>
        public static GMCustomize instance;

        /// <summary>
        /// Chooses the resource dictionary ApplyResource writes into. Unassigned lets ApplyResource
        /// decide from the file path; the other two values force the choice.
        /// </summary>
        public enum ApplyTarget
        {
            Unassigned,
            MainWindow,
            RGBKeyboard,
        }

        /// <summary>
        /// Static and read by SetCustomizeLayout and SetCOML_Layout. A value of 2 shows AppName as
        /// the logo text. Under COML, a value of 1 binds the text to a resource string instead. Any
        /// other value leaves the logo text unchanged. Its default of 1 holds until GetCustomizeReg
        /// overwrites it.
        /// </summary>
        public static int TitleNameType = 1;
        /// <summary>
        /// Text shown as the logo title when TitleNameType is 2, loaded from the "MyAppName"
        /// registry value.
        /// </summary>
        static string AppName = "";

        /// <summary>
        /// These private names are image file names, not paths; SetCustomizeImage joins each one to
        /// path plus "\logo\" before loading it.
        /// </summary>
        string IconName = "";
        string BannerName = "";
        string TitleName = "";
        string TitleLogoName = "";
        string BottomName = "";
        string BackgroundName = "";
        /// <summary>
        /// The public fields below are also filled by GetCustomizeReg. Image entries are file names
        /// relative to the logo folder, some with an RGBKeyboard subfolder prefix, and colour
        /// entries are hex strings such as "#FF50BCA7" that BrushConverter or ColorConverter parse.
        /// </summary>
        public string Window_Title_BG_400 = "";
        public string Window_Title_BG_500 = "";
        public string category_Background = "";
        public string category_FastSwitch = "";
        public string category_LightSetting = "";
        public string category_FanManagement = "";
        public string category_ComputerMonitor = "";
        public string toggleBarOn = "";
        public string toggleBarOff = "";
        public string radioBtnFocus = "";
        public string radioBtnUnSelect = "";
        public string radioBtnDisable = "";
        public string BottomBtnBg_f = "";
        public string BottomBtnBg_h = "";
        public string BottomBtnBg_n = "";
        public string BottomBtnSwitch_f = "";
        public string BottomBtnSwitch_h = "";
        public string BottomBtnSwitch_n = "";
        public string BottomBtnLight_f = "";
        public string BottomBtnLight_h = "";
        public string BottomBtnLight_n = "";
        public string BottomBtnFan_f = "";
        public string BottomBtnFan_h = "";
        public string BottomBtnFan_n = "";
        public string BottomBtnMonitor_f = "";
        public string BottomBtnMonitor_h = "";
        public string BottomBtnMonitor_n = "";
        public string BtnBottomTextColor_f = "";
        public string BtnBottomTextColor_h = "";
        public string BtnBottomTextColor_n = "";
        public string checkBoxBtn = "";
        public string ImgBtn_d = "";
        public string ImgBtn_f = "";
        public string ImgBtn_h = "";
        public string ImgBtn_n = "";
        public string BtnTextColor_f = "";
        public string BtnTextColor_h = "";
        public string BtnTextColor_n = "";
        public string ImgFanTurboMode_f = "";
        public string ImgFanTurboMode_h = "";
        public string ImgFanTurboMode_n = "";
        public string ImgFanGamngMode_f = "";
        public string ImgFanOfficeMode_f = "";
        public string ImgFanGamngMode_h = "";
        public string ImgFanOfficeMode_h = "";
        public string ImgFanGamngMode_n = "";
        public string ImgFanOfficeMode_n = "";
        public string btn_mode_f = "";
        public string btn_mode_fh = "";
        public string btn_mode_ff = "";
        public string btn_mode_h = "";
        public string btn_mode_n = "";
        public string mode_font_color_n = "";
        public string mode_font_color_nh = "";
        public string mode_font_color_f = "";
        public string mode_font_color_fh = "";
        public string btn_info_d = "";
        public string btn_info_h = "";
        public string btn_info_n = "";
        public string btn_popup_close_h = "";
        public string btn_popup_close_n = "";
        public string btn_category_f = "";
        public string btn_category_n = "";
        public string category_font_color_n = "";
        public string category_font_color_f = "";
        public string text_display_save_color_h = "";
        public string text_display_save_color_n = "";
        public string computer_monitor_info_text_color = "";
        public string horizontal_separation_line_color1 = "";
        public string horizontal_separation_line_color2 = "";
        public string vertical_separation_line_color = "";
        public string btn_screensetting_h = "";
        public string btn_checkbox_checked = "";
        public string btn_checkbox_unchecked = "";
        public string btn_edit_color = "";
        public string drop_down_menu_d = "";
        public string drop_down_menu_h = "";
        public string drop_down_menu_n = "";
        public string img_tip = "";
        public string color_box_bg = "";
        /// <summary>
        /// Folder of the running executable. Every image path in this class is this value plus
        /// "\logo\" plus a file name.
        /// </summary>
        public string path = System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Publishes the new object through the static instance field; the branding fields stay at
        /// their initial values until GetCustomizeReg is called.
        /// </summary>
        public GMCustomize()
        {
            instance = this;
        }

        /// <summary>
        /// Standard branding: loads all images and resources, then applies the COML title and
        /// fan-page changes when the app type is COML. It adds no per-target layout changes.
        /// </summary>
        public void SetSTDLayout(Window window)
        {
            SetCustomizeImage(window);
            if (MainWindow.instance.AppType == AppType.COML)
            {
                SetCOML_Layout();
            }

        }

        /// <summary>
        /// Same as SetSTDLayout, but also swaps the logo text for one target between loading the
        /// images and the COML step.
        /// </summary>
        public void SetWelvolinLayout(Window window)
        {
            SetCustomizeImage(window);
            SetVelbelioStringLayout();
            if (MainWindow.instance.AppType == AppType.COML)
            {
                SetCOML_Layout();
            }

        }

        public void SetVelbelioStringLayout()
        {
            try
            {
                // Only the Welvolin_COML target gets the alternate logo string; for every other
                // target this method does nothing.
                if (MainWindow.instance.CustomizeTarget == Customize.Welvolin_COML)
                {
                    // FindResource throws when the key is missing, and the empty catch swallows
                    // that, leaving the logo text as it was.
                    MainWindow.instance.text_logo_Daltania.Text = (string)MainWindow.instance.FindResource("strDaltaniaZ2LogoTitle");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Full per-target branding. SetCustomizeLayout() may set the logo text to AppName, and
        /// SetCOML_Layout runs afterwards so its title and text take precedence for COML builds.
        /// </summary>
        public void SetCustomizeLayout(Window window)
        {
            SetCustomizeImage(window);
            SetCustomizeLayout();
            if (MainWindow.instance.AppType == AppType.COML)
            {
                SetCOML_Layout();
            }
        }

        public void SetBaseCustomize(Window window)
        {
        }

        /// <summary>
        /// Each read passes a value name and a fallback, which is the default file name or colour.
        /// All reads sit in one try block, so the first failing read or cast stops the rest. Fields
        /// assigned before the failure keep their new values, and the later ones keep whatever they
        /// held before, which is empty on first use.
        /// </summary>
        public void GetCustomizeReg()
        {
            try
            {
                // The icon comes from the parent \OEM\GamingCenter key, not the Customize subkey,
                // and its value name is spelled "MyAppIocn".
                IconName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter", "MyAppIocn", "logo.ico");
                BannerName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Banner Name", "img-edm.png");
                TitleName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Title Name", "bg-title.png");
                TitleLogoName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Title Logo Name", "logo-myapp.png");
                // Unboxes to int, so a registry value stored as text makes this cast throw and
                // aborts every read after it.
                TitleNameType = (int)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "TitleNameType", 1);
                AppName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "MyAppName", "Gaming Center");
                Window_Title_BG_400 = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Window Title 400x40", "windowTitle 400x40.png");
                Window_Title_BG_500 = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Window Title 500x40", "windowTitle 500x40.png");
                BottomName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Bottom Name", "bg-bottom.png");
                BackgroundName = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "Background Name", "bg-content.png");
                category_Background = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_Background", "bg-side-bg.png");
                category_FastSwitch = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_FastSwitch", "icon-switch.png");
                category_LightSetting = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_LightSetting", "icon-light.png");
                category_FanManagement = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_FanManagement", "icon-fan.png");
                category_ComputerMonitor = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_ComputerMonitor", "icon-category.png");
                toggleBarOn = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "toggleBarOn", "toggle-on.png");
                toggleBarOff = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "toggleBarOff", "toggle-off.png");
                radioBtnFocus = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "radioBtnFocus", "btn-radio-focus.png");
                radioBtnUnSelect = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "radioBtnUnSelect", "btn-radio-unselected.png");
                radioBtnDisable = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "radioBtnDisable", "btn-radio-disable.png");
                BottomBtnBg_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnBg_f", "btn-bottom-bg-f.png");
                BottomBtnBg_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnBg_h", "btn-bottom-bg-h.png");
                BottomBtnBg_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnBg_n", "btn-bottom-bg-n.png");
                BottomBtnSwitch_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnSwitch_f", "btn-bottom-switch-f.png");
                BottomBtnSwitch_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnSwitch_h", "btn-bottom-switch-h.png");
                BottomBtnSwitch_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnSwitch_n", "btn-bottom-switch-n.png");
                BottomBtnLight_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnLight_f", "btn-bottom-light-f.png");
                BottomBtnLight_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnLight_h", "btn-bottom-light-h.png");
                BottomBtnLight_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnLight_n", "btn-bottom-light-n.png");
                BottomBtnFan_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnFan_f", "btn-bottom-fan-f.png");
                BottomBtnFan_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnFan_h", "btn-bottom-fan-h.png");
                BottomBtnFan_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnFan_n", "btn-bottom-fan-n.png");
                BottomBtnMonitor_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnMonitor_f", "btn-bottom-monitor-f.png");
                BottomBtnMonitor_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnMonitor_h", "btn-bottom-monitor-h.png");
                BottomBtnMonitor_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BottomBtnMonitor_n", "btn-bottom-monitor-n.png");
                // Colour defaults are ARGB hex strings; "#FFFFB83B" is fully opaque because of the
                // leading FF alpha byte.
                BtnBottomTextColor_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BtnBottomTextColor_f", "#FFFFB83B");  //選取時字體顏色
                BtnBottomTextColor_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BtnBottomTextColor_h", "#FFFFB83B");  //滑鼠移入按鈕時字體顏色
                BtnBottomTextColor_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "BtnBottomTextColor_n", "#FF50BCA7");  //非選取時字體顏色
                ImgBtn_d = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgBtn_d", "btn-d.png");
                ImgBtn_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgBtn_f", "btn-f.png");
                ImgBtn_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgBtn_h", "btn-h.png");
                ImgBtn_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgBtn_n", "btn-n.png");
                BtnTextColor_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_text_color_f", "#FFFFB83B");  //選取時字體顏色
                BtnTextColor_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_text_color_h", "#FFFFB83B");  //滑鼠移入按鈕時字體顏色
                BtnTextColor_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_text_color_n", "#FF50BCA7");  //非選取時字體顏色
                ImgFanTurboMode_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanTurboMode_f", "btn-turbomode-f.png");
                ImgFanTurboMode_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanTurboMode_h", "btn-turbomode-h.png");
                ImgFanTurboMode_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanTurboMode_n", "btn-turbomode-n.png");
                ImgFanGamngMode_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanGamngMode_f", "btn-autofan-f.png");
                ImgFanOfficeMode_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanOfficeMode_f", "btn-userfan-f.png");
                ImgFanGamngMode_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanGamngMode_h", "btn-autofan-h.png");
                ImgFanOfficeMode_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanOfficeMode_h", "btn-userfan-h.png");
                ImgFanGamngMode_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanGamngMode_n", "btn-autofan-n.png");
                ImgFanOfficeMode_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "ImgFanOfficeMode_n", "btn-userfan-n.png");
                btn_mode_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_mode_f", "btn-mode-f.png");
                btn_mode_ff = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_mode_ff", "btn-mode-ff.png");
                btn_mode_fh = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_mode_fh", "btn-mode-fh.png");
                btn_mode_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_mode_h", "btn-mode-h.png");
                btn_mode_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_mode_n", "btn-mode-n.png");
                mode_font_color_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "mode_font_color_n", "#FF4E4E4E");  //非選取時字體顏色
                mode_font_color_nh = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "mode_font_color_nh", "#FFFFB83B");  //非選取時 滑鼠移入 字體顏色
                mode_font_color_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "mode_font_color_f", "#FF3674FF");  //選取時字體顏色
                mode_font_color_fh = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "mode_font_color_fh", "#FF14CBFF");  //選取時 滑鼠移入 字體顏色
                btn_info_d = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_info_d", "btn-info-d.png");
                btn_info_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_info_h", "btn-info-h.png");
                btn_info_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_info_n", "btn-info-n.png");
                btn_popup_close_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_popup_close_h", "btn-pop-close-h.png");
                btn_popup_close_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_popup_close_n", "btn-pop-close-n.png");
                btn_category_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_category_f", "btn-category-f.png");
                btn_category_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_category_n", "btn-category-n.png");
                category_font_color_f = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_font_color_f", "#FF0C7EFE");  //選取時字體顏色
                category_font_color_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "category_font_color_n", "#FF181818");  //非選取時字體顏色
                text_display_save_color_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "text_display_save_color_h", "#FFFFB83B");  //滑鼠移入按鈕時字體顏色
                text_display_save_color_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "text_display_save_color_n", "#FF50BCA7");  //非選取時字體顏色
                computer_monitor_info_text_color = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "computer_monitor_info_text_color", "#FF50BCA7");  //電腦資訊字體顏色
                btn_screensetting_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_screensetting_h", "btn-screensetting-h.png");
                btn_checkbox_checked = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_checkbox_checked", "btn-checkbox-checked.png");
                btn_checkbox_unchecked = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_checkbox_unchecked", "btn-checkbox-unchecked.png");
                // These defaults start with "RGBKeyboard\". When ApplyResource is called without a
                // target, a path containing that text is written to the keyboard control's
                // resources instead of the main window's.
                btn_edit_color = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "btn_edit_color", @"RGBKeyboard\btn-edit-color-nhpd.png");
                drop_down_menu_d = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "drop_down_menu_d", @"RGBKeyboard\drop-down-menu-d.png");
                drop_down_menu_h = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "drop_down_menu_h", @"RGBKeyboard\drop-down-menu-h.png");
                drop_down_menu_n = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "drop_down_menu_n", @"RGBKeyboard\drop-down-menu-n.png");
                img_tip = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "img_tip", @"RGBKeyboard\icon-question.png");
                color_box_bg = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "color_box_bg", @"RGBKeyboard\box-full-color.png");
                horizontal_separation_line_color1 = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "horizontal_separation_line_color1", "#FF518982");  //電腦資訊 水平分隔線1顏色
                horizontal_separation_line_color2 = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "horizontal_separation_line_color2", "#FF1C5454");  //電腦資訊 水平分隔線2顏色
                vertical_separation_line_color = (string)Utility.RegistrySoftwareKeyRead(Microsoft.Win32.RegistryHive.LocalMachine, @"\OEM\GamingCenter\Customize", "vertical_separation_line_color", "#FF50BCA7");  //電腦資訊 垂直分隔線顏色
            }
            catch
            {
                // Only the fact of a failure is logged, not the exception, so the log does not
                // show which value caused it.
                Utility.CustomizeLog("Registry Exception");
            }
        }

        /// <summary>
        /// Loads branding images into named controls and replaces styled resources, then merges the
        /// main window's resources into each page so they pick up the new values. A few direct
        /// BitmapFrame.Create loads have no existence check. If one of them throws, the single
        /// catch logs it, and every later step is skipped, including the dictionary merges.
        /// </summary>
        public void SetCustomizeImage(Window window)
        {

            try
            {
                // Unlike TryLoadImage, these loads do no file check, so a missing icon, banner,
                // title, logo or bottom image ends the whole method at this point.
                window.Icon = BitmapFrame.Create(new Uri(path + "\\logo\\" + IconName, UriKind.Relative));
                MainWindow.instance.img_Banner.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + BannerName, UriKind.Relative));
                MainWindow.instance.imgTitle.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + TitleName, UriKind.Relative));
                MainWindow.instance.imgLogo.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + TitleLogoName, UriKind.Relative));
                MainWindow.instance.img_Bottom_bg.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + BottomName, UriKind.Relative));
                // Background and side images go through TryLoadImage, so a missing file keeps the
                // built-in image and the method carries on.
                TryLoadImage(MainWindow.instance.img_Background, BackgroundName);
                TryLoadImage(MainWindow.instance.img_side_bg, category_Background);
                // 圖片
                MainWindow.instance.img_category.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + category_FastSwitch, UriKind.Relative));
                //ToggleButton 的選取按鈕 圖片
                ApplyResource("RadioButton1_d", path + "\\logo\\" + radioBtnDisable);
                ApplyResource("RadioButton1_f", path + "\\logo\\" + radioBtnFocus);
                ApplyResource("RadioButton1_u", path + "\\logo\\" + radioBtnUnSelect);

                // Color
                ApplyResource("BtnTextColor_f", BtnTextColor_f);
                ApplyResource("BtnTextColor_h", BtnTextColor_h);
                ApplyResource("BtnTextColor_n", BtnTextColor_n);
                ApplyResource("Btn110_d", path + "\\logo\\" + ImgBtn_d);
                ApplyResource("Btn110_f", path + "\\logo\\" + ImgBtn_f);
                ApplyResource("Btn110_h", path + "\\logo\\" + ImgBtn_h);
                ApplyResource("Btn110_n", path + "\\logo\\" + ImgBtn_n);
                // The ImgBtn file names, such as the default "btn-d.png", do not contain
                // "RGBKeyboard", so inference would route them to the main window. The explicit
                // target sends the same four files to the keyboard control under its own key
                // names.
                ApplyResource("ImageBtnD", path + "\\logo\\" + ImgBtn_d, ApplyTarget.RGBKeyboard);
                ApplyResource("ImageBtnH", path + "\\logo\\" + ImgBtn_h, ApplyTarget.RGBKeyboard);
                ApplyResource("ImageBtnN", path + "\\logo\\" + ImgBtn_n, ApplyTarget.RGBKeyboard);
                ApplyResource("ImageBtnP", path + "\\logo\\" + ImgBtn_f, ApplyTarget.RGBKeyboard);

                //BottomBtn底圖更換
                MainWindow.instance.Resources["BtnBottomBg_f"] = new ImageBrush(new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnBg_f))); //選取時的底圖
                MainWindow.instance.Resources["BtnBottomBg_h"] = new ImageBrush(new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnBg_h)));//滑鼠移入按鈕時底圖
                MainWindow.instance.Resources["BtnBottomBg_n"] = new ImageBrush(new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnBg_n))); //非選取時底圖
                MainWindow.instance.Resources["BtnBottomFastSwitch_f"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnSwitch_f));   // 選取時 快速切換 圖片
                MainWindow.instance.Resources["BtnBottomFastSwitch_h"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnSwitch_h));   // 滑鼠移入按鈕時 快速切換 圖片
                MainWindow.instance.Resources["BtnBottomFastSwitch_n"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnSwitch_n));   // 非選取時 快速切換 圖片
                MainWindow.instance.Resources["BtnBottomLightSettings_f"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnLight_f));   // 選取時 燈光設定 圖片
                MainWindow.instance.Resources["BtnBottomLightSettings_h"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnLight_h));   // 滑鼠移入時 燈光設定 圖片
                MainWindow.instance.Resources["BtnBottomLightSettings_n"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnLight_n));   // 非選取時 燈光設定 圖片
                MainWindow.instance.Resources["BtnBottomFanManagement_f"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnFan_f));   // 選取時 溫控風扇 圖片
                MainWindow.instance.Resources["BtnBottomFanManagement_h"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnFan_h));   // 滑鼠移入時 溫控風扇 圖片
                MainWindow.instance.Resources["BtnBottomFanManagement_n"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnFan_n));   // 非選取時 溫控風扇 圖片
                MainWindow.instance.Resources["BtnBottomComputerMonitor_f"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnMonitor_f));  // 選取時 電腦資訊圖片
                MainWindow.instance.Resources["BtnBottomComputerMonitor_h"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnMonitor_h));  // 滑鼠移入時 電腦資訊圖片
                MainWindow.instance.Resources["BtnBottomComputerMonitor_n"] = new BitmapImage(new Uri(path + "\\logo\\" + BottomBtnMonitor_n));  // 非選取時 電腦資訊圖片
                // BrushConverter parses strings such as "#FFFFB83B" into a SolidColorBrush; a
                // string it cannot parse throws and ends the method.
                MainWindow.instance.Resources["BtnBottomTextBrush_f"] = (SolidColorBrush)new BrushConverter().ConvertFrom(BtnBottomTextColor_f);  // 選取時字體
                MainWindow.instance.Resources["BtnBottomTextBrush_h"] = (SolidColorBrush)new BrushConverter().ConvertFrom(BtnBottomTextColor_h);  // 滑鼠移入時字體
                MainWindow.instance.Resources["BtnBottomTextBrush_n"] = (SolidColorBrush)new BrushConverter().ConvertFrom(BtnBottomTextColor_n);  // 非選取時字體

                ApplyResource("BtnInfo_d", path + "\\logo\\" + btn_info_d);
                ApplyResource("BtnInfo_h", path + "\\logo\\" + btn_info_h);
                ApplyResource("BtnInfo_n", path + "\\logo\\" + btn_info_n);
                ApplyResource("BtnPopupClose_h", path + "\\logo\\" + btn_popup_close_h);
                ApplyResource("BtnPopupClose_n", path + "\\logo\\" + btn_popup_close_n);
                ApplyResource("Checkbox_c", path + "\\logo\\" + btn_checkbox_checked);
                ApplyResource("Checkbox_u", path + "\\logo\\" + btn_checkbox_unchecked);
                // With the default "RGBKeyboard\btn-edit-color-nhpd.png", the path contains
                // "RGBKeyboard", so this resource and the drop-down and tip images below go to the
                // keyboard control.
                ApplyResource("BtnEditColor", path + "\\logo\\" + btn_edit_color);
                ApplyResource("DropDownMenuD", path + "\\logo\\" + drop_down_menu_d);
                ApplyResource("DropDownMenuH", path + "\\logo\\" + drop_down_menu_h);
                // The pressed-state key reuses the hover file, so both keys show the same image.
                ApplyResource("DropDownMenuHP", path + "\\logo\\" + drop_down_menu_h);
                ApplyResource("DropDownMenuN", path + "\\logo\\" + drop_down_menu_n);
                ApplyResource("ImgTip", path + "\\logo\\" + img_tip);
                
                ApplyResource("ColorBoxBg", path + "\\logo\\" + color_box_bg);

                // Computermonitor
                ApplyResource("ComputerMonitorInfoTextColor", computer_monitor_info_text_color);
                ApplyResource("horizontal_separation_line_color1", horizontal_separation_line_color1);
                ApplyResource("horizontal_separation_line_color2", horizontal_separation_line_color2);
                ApplyResource("vertical_separation_line_color", vertical_separation_line_color);

                // Slider Styles
                ApplyResource("Slider480TrackR", path + @"\logo\pbar-480-R.png");
                ApplyResource("Slider480TrackG", path + @"\logo\pbar-480-G.png");
                ApplyResource("Slider480TrackB", path + @"\logo\pbar-480-B.png");
                ApplyResource("Slider280Full", path + @"\logo\pbar-280-full.png");
                ApplyResource("Slider280TrackTemp", path + @"\logo\pbar-280-temp.png");
                ApplyResource("Slider280TrackR", path + @"\logo\pbar-280-R.png");
                ApplyResource("Slider280TrackG", path + @"\logo\pbar-280-G.png");
                ApplyResource("Slider280TrackB", path + @"\logo\pbar-280-B.png");
                ApplyResource("SliderThumb2", path + @"\logo\itm-pbar-marker.png");
                ApplyResource("SliderThumb2", path + @"\logo\itm-pbar-marker.png");
                ApplyResource("SliderBtnDecrease", path + @"\logo\btn-pbar-decline-n.png");
                ApplyResource("SliderBtnIncrease", path + @"\logo\btn-pbar-add-n.png");
                ApplyResource("SliderSub", path + @"\logo\btn-pbar-L-n.png");
                ApplyResource("SliderAdd", path + @"\logo\btn-pbar-R-n.png");
                // Project 9 has no RGB keyboard, so the keyboard control is not touched. The check
                // also applies only when the control is enabled.
                if (MainWindow.instance.m_ProjectID != 9)
                {
                    if (MyKBBL.instance.control_RGBKB.IsEnabled)
                    {
                        // RGB keyboard slider 形狀，與主畫面樣式不共用
                        string filename;
                        // Takes the file name of the image the bar shows now, via its Source URI,
                        // and reloads that same name from the logo folder. A branded copy with the
                        // same name then replaces the built-in bar. A null Source throws here, and
                        // the outer catch logs it.
                        filename = System.IO.Path.GetFileName(MainWindow.instance.cMyKBBL.control_RGBKB.img_brightness_bar.Source.ToString());
                        TryLoadImage(MainWindow.instance.cMyKBBL.control_RGBKB.img_brightness_bar, filename);
                        filename = System.IO.Path.GetFileName(MainWindow.instance.cMyKBBL.control_RGBKB.img_speed_bar.Source.ToString());
                        TryLoadImage(MainWindow.instance.cMyKBBL.control_RGBKB.img_speed_bar, filename);
                    }
                }
                // These keyboard-only slider buttons are always sent to the keyboard control.
                // ApplyResource still skips them on project 9.
                ApplyResource("SliderBtnDecreaseD", path + @"\logo\btn-pbar-decline-d.png", ApplyTarget.RGBKeyboard);
                ApplyResource("SliderBtnDecreaseH", path + @"\logo\btn-pbar-decline-h.png", ApplyTarget.RGBKeyboard);
                ApplyResource("SliderBtnDecreaseN", path + @"\logo\btn-pbar-decline-n.png", ApplyTarget.RGBKeyboard);
                ApplyResource("SliderBtnIncreaseD", path + @"\logo\btn-pbar-add-d.png", ApplyTarget.RGBKeyboard);
                ApplyResource("SliderBtnIncreaseH", path + @"\logo\btn-pbar-add-h.png", ApplyTarget.RGBKeyboard);
                ApplyResource("SliderBtnIncreaseN", path + @"\logo\btn-pbar-add-n.png", ApplyTarget.RGBKeyboard);

                // Runs after every resource has been replaced, so each page's lookups fall through
                // to the main window's updated dictionary.
                MainWindow.instance.cComputerMonitorPage.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                // Only the fan page in use gets the merge: the first page when SupportMyFan3 is 0,
                // otherwise the second.
                if (MainWindow.instance.SupportMyFan3 == 0)
                {
                    MainWindow.instance.cFanManagementPage.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                }
                else
                {
                    MainWindow.instance.cFanManagementPage2.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                }
                MainWindow.instance.cFanPowerSettingPage.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                MainWindow.instance.cFastSwitchPage.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                // The light-bar control is merged only when it exists, that is, not on project 9
                // and with SupportRGBLB not equal to 255.
                if (MainWindow.instance.m_ProjectID != 9 && MainWindow.instance.SupportRGBLB != 255)
                {
                    MainWindow.instance.cMyLightBar.Resources.MergedDictionaries.Add(MainWindow.instance.Resources);
                }
            }
            catch(Exception e)
            {
                // Logs the full exception text, which shows which load or conversion stopped the
                // method.
                Utility.CustomizeLog("Set Customize Exception " + e.ToString());
            }
        }

        /// <summary>
        /// Applies per-target text and geometry after the images are in place. Targets without a
        /// case keep the default layout apart from the optional AppName title.
        /// </summary>
        public void SetCustomizeLayout()
        {
            if (TitleNameType == 2)
            {
                MainWindow.instance.text_logo.Text = AppName;
            }

            // Each case changes only the controls it names; the page transition style is the one
            // setting shared by both listed targets.
            switch (MainWindow.instance.CustomizeTarget)
            {
                case Customize.Zenvalio:
                    // The keyboard welcome-mode text is replaced only when the keyboard control is
                    // enabled.
                    if(MainWindow.instance.cMyKBBL.control_RGBKB.IsEnabled)
                        MainWindow.instance.cMyKBBL.control_RGBKB.text_WelcomeMode.Text = (string)MainWindow.instance.cMyKBBL.control_RGBKB.FindResource("strIxridexWelcomeMode");
                    MainWindow.instance.cComputerMonitorPage.text_DiskDetail.Visibility = Visibility.Hidden;
                    // The 39-pixel top margin and 91-pixel height override the banner's default
                    // placement for this target only.
                    MainWindow.instance.img_Banner.Margin = new Thickness(0, 39, 0, 0);
                    MainWindow.instance.img_Banner.Height = 91;
                    MainWindow.instance.pageTransitionControl1.TransitionType = WpfPageTransitions.PageTransitionType.SlideLeftAndFadeIn;
                    break;
                case Customize.solsanor:
                    MainWindow.instance.pageTransitionControl1.TransitionType = WpfPageTransitions.PageTransitionType.SlideLeftAndFadeIn;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs last in every layout path and renames the window to "Control Center".
        /// SetResourceReference keeps the logo text bound to the resource key, so a language
        /// dictionary swapped in later updates it.
        /// </summary>
        void SetCOML_Layout()
        {
            MainWindow.instance.Title = "Control Center";
            if (TitleNameType == 1)
            {
                MainWindow.instance.text_logo.SetResourceReference(TextBlock.TextProperty, "strLogoTitleControlCenter");
            }
            else if (TitleNameType == 2)
            {
                MainWindow.instance.text_logo.Text = AppName;
            }
            // On the first fan page, the cold-mode and question buttons are hidden; the second fan
            // page is left as it is.
            if(MainWindow.instance.SupportMyFan3 == 0)
            {
                MainWindow.instance.cFanManagementPage.btnColdMode.Visibility = Visibility.Hidden;
                MainWindow.instance.cFanManagementPage.Btn_Question.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Apply resource
        /// </summary>
        /// <param name="resourceKey">資源名稱</param>
        /// <param name="resourceData">資源</param>
        /// <param name="target">資源套用目標</param>
        public void ApplyResource(string resourceKey, string resourceData, ApplyTarget target = ApplyTarget.Unassigned)
        {
            // Replaces an existing resource with a value built from resourceData, which is either
            // a file path or a colour string. The key must already exist, and the type of its
            // current value decides what gets built. Every failure is logged rather than thrown: a
            // key not found, a missing file, an unhandled type, or an exception. In each of these
            // cases nothing is written and the old value stays.
            bool isRGBKBResource = false;
            switch (target)
            {
                case ApplyTarget.Unassigned:
                    // Inference by substring: for example,
                    // "...\logo\RGBKeyboard\drop-down-menu-n.png" goes to the keyboard control,
                    // while "...\logo\btn-n.png" goes to the main window.
                    isRGBKBResource = resourceData.Contains("RGBKeyboard");
                    break;
                case ApplyTarget.MainWindow:
                    isRGBKBResource = false;
                    break;
                case ApplyTarget.RGBKeyboard:
                    isRGBKBResource = true;
                    break;
                default:
                    break;
            }

            try
            {
                object res;
                if (isRGBKBResource)
                {
                    // Project 9 has no keyboard control, so keyboard-bound resources are dropped
                    // with a log line.
                    if (MainWindow.instance.m_ProjectID == 9)
                    {
                        Utility.CustomizeLog("[ApplyResource] No RGBKeyboard, skip apply " + resourceKey);
                        return;
                    }
                    // TryFindResource returns null instead of throwing when the key is missing,
                    // and it also finds keys defined higher up, such as in application resources.
                    res = MainWindow.instance.cMyKBBL.control_RGBKB.TryFindResource(resourceKey);
                }
                else
                {
                    res = MainWindow.instance.TryFindResource(resourceKey);
                }

                // A key absent from both dictionaries is never created here; only keys defined in
                // XAML or added earlier can be restyled.
                if (res == null)
                {
                    Utility.CustomizeLog("[ApplyResource] key: " + resourceKey + " not found");
                    return;
                }
                
                object resultRes = null;
                // Matches on the runtime type name, so a subclass of a listed type falls to the
                // default case and is not replaced.
                switch (res.GetType().Name)
                {
                    case "ImageBrush":
                        // Image resources need the file on disk; colour resources below skip the
                        // check because their data is a colour string, not a path.
                        if (File.Exists(resourceData))
                        {
                            resultRes = new ImageBrush(new BitmapImage(new Uri(resourceData)));
                        }
                        else
                        {
                            Utility.CustomizeLog("[ApplyResource] file for resource " + resourceKey + " not exist, file: " + resourceData);
                            return;
                        }
                        break;
                    // Covers resources whose runtime type is named BitmapFrameDecode; the
                    // replacement is built with BitmapFrame.Create so the stored type stays the
                    // same.
                    case "BitmapFrameDecode":
                        if (File.Exists(resourceData))
                        {
                            resultRes = BitmapFrame.Create(new Uri(resourceData));
                        }
                        else
                        {
                            Utility.CustomizeLog("[ApplyResource] file for resource " + resourceKey + " not exist, file: " + resourceData);
                            return;
                        }
                        break;
                    case "BitmapImage":
                        if (File.Exists(resourceData))
                        {
                            resultRes = new BitmapImage(new Uri(resourceData));
                        }
                        else
                        {
                            Utility.CustomizeLog("[ApplyResource] file for resource " + resourceKey + " not exist, file: " + resourceData);
                            return;
                        }
                        break;
                    // For example, "#FF50BCA7" becomes an opaque brush. An unparsable string
                    // throws, the catch logs it, and the old brush stays.
                    case "SolidColorBrush":
                        resultRes = (SolidColorBrush)new BrushConverter().ConvertFrom(resourceData);
                        break;
                    case "Color":
                        // Plain Color resources, as opposed to brushes, are parsed with
                        // ColorConverter so bindings expecting a Color still get one.
                        resultRes = (Color)ColorConverter.ConvertFromString(resourceData);
                        break;
                    default:
                        // Other resource kinds, such as styles, are left unchanged, and their type
                        // name is logged.
                        Utility.CustomizeLog("[ApplyResource] unhandled resource type, key: " + resourceKey + ", type: " + res.GetType().Name);
                        return;
                }

                // The write goes into the chosen element's own dictionary. If the key was found in
                // a parent or in application resources, the new entry shadows it for this element
                // and its children.
                if (isRGBKBResource)
                {
                    MainWindow.instance.cMyKBBL.control_RGBKB.Resources[resourceKey] = resultRes;
                }
                else
                {
                    MainWindow.instance.Resources[resourceKey] = resultRes;
                }

            }
            catch (Exception e)
            {
                // Exceptions from file decoding, URI building or colour conversion end up here, so
                // a bad value never stops the caller's later ApplyResource calls.
                Utility.CustomizeLog("[ApplyResource] fail, key: " + resourceKey + ", " + e.ToString());
            }
        }

        /// <summary>
        /// Replaces an Image's source with path\logo\filename when that file exists. If the file is
        /// missing, the image is left unchanged and the miss is logged. If loading throws, the
        /// earlier source is put back.
        /// </summary>
        public void TryLoadImage(System.Windows.Controls.Image Img, string filename)
        {
            // Captured before any change so the catch can restore exactly what was shown.
            ImageSource defaultImg = Img.Source;
            try
            {
                // The existence check means a missing file is an ordinary logged case rather than
                // an exception.
                if (File.Exists(path + "\\logo\\" + filename))
                {
                    Img.Source = BitmapFrame.Create(new Uri(path + "\\logo\\" + filename, UriKind.Relative));
                }
                else
                {
                    Utility.CustomizeLog("[TryLoadImage] file not exist, " + filename);
                }
            }
            catch (Exception e)
            {
                // Restoring here guarantees the control never keeps a half-applied source after a
                // decode failure.
                Img.Source = defaultImg;
                Utility.CustomizeLog("[TryLoadImage] fail, " + e.Message);
            }
        }
    }
}
