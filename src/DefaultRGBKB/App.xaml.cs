/*
 * Startup code that applies a one-time keyboard lighting setup and then exits without showing a
 * window. An optional single command-line argument picks a CustomCode. The CustomCode then picks
 * the Welcome and Lighting effects written through LM_Manager. The manager's solution and
 * keyboard-type fields are read only after LM_Init returns true. Every LM_SetEffectALL call passes
 * RGBKB_NV_SAVE.SAVE, and LM_SetPower runs only after both effects of the chosen branch are
 * written.
 */
using System;
using System.Linq;
using System.Windows;
using LightingModel;

namespace DefaultRGBKB
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Passed to LM_Init as the event callback; its body ignores the event data, so no keyboard
        /// events change what startup does.
        /// </summary>
        public void Event_LM(RGBKB_Event_Data event_data)
        {

        }


        /// <summary>
        /// The whole program runs here; it ends in Shutdown whether or not any lighting was
        /// applied.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LM_Manager Light = new LM_Manager();
            CustomCode custom_code = CustomCode.NA;

            // Only exactly one argument is read. With zero arguments or two or more, custom_code
            // stays NA and the default branch below is used. An argument of "2", "5" or any other
            // unmatched text also leaves NA, so Briratix is never chosen here.
            if (e.Args.Count() == 1)
            {
                if (e.Args[0] == "1") custom_code = CustomCode.Welvolin;
                else if (e.Args[0] == "3") custom_code = CustomCode.Lormemex;
                else if (e.Args[0] == "4") custom_code = CustomCode.WelvolinComl;
                else if (e.Args[0] == "6") custom_code = CustomCode.DaldeRen;
                else if (e.Args[0] == "7") custom_code = CustomCode.ZenviLor;
            }

            // If initialisation fails, nothing is written and control drops straight to Shutdown.
            if (Light.LM_Init(Event_LM))
            {
                // Only the ITE solution with the two MEZone_2nd keyboard types is configured;
                // other hardware gets no effects and no power call.
                if (Light.m_KB_Solution == RGBKB_Solution.ITE)
                {
                    if (Light.m_KB_Type == RGBKB_Type.MEZone_2nd_101 || Light.m_KB_Type == RGBKB_Type.MEZone_2nd_102)
                    {
                        if (custom_code == CustomCode.Lormemex)
                        {
                            // Rainbow is sent with an empty buffer: the second constructor
                            // argument matches how many ColorBuffer slots each branch fills (0, 1
                            // or 7).
                            RGBKB_Color color = new RGBKB_Color(false, 0);
                            // The same Rainbow settings are written for both Welcome and Lighting
                            // modes.
                            Light.LM_SetEffectALL(RGBKB_Mode.Welcome, RGBKB_Effect.Rainbow, 3, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                            Light.LM_SetEffectALL(RGBKB_Mode.Lighting, RGBKB_Effect.Rainbow, 3, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                        }
                        else if (custom_code == CustomCode.WelvolinComl)
                        {
                            // Welcome gets seven identical entries, so the wave shows one color
                            // across every slot.
                            RGBKB_Color color = new RGBKB_Color(true, 7);

                            color.ColorBuffer[0].R = 0; color.ColorBuffer[0].G = 255; color.ColorBuffer[0].B = 255;
                            color.ColorBuffer[1].R = 0; color.ColorBuffer[1].G = 255; color.ColorBuffer[1].B = 255;
                            color.ColorBuffer[2].R = 0; color.ColorBuffer[2].G = 255; color.ColorBuffer[2].B = 255;
                            color.ColorBuffer[3].R = 0; color.ColorBuffer[3].G = 255; color.ColorBuffer[3].B = 255;
                            color.ColorBuffer[4].R = 0; color.ColorBuffer[4].G = 255; color.ColorBuffer[4].B = 255;
                            color.ColorBuffer[5].R = 0; color.ColorBuffer[5].G = 255; color.ColorBuffer[5].B = 255;
                            color.ColorBuffer[6].R = 0; color.ColorBuffer[6].G = 255; color.ColorBuffer[6].B = 255;

                            Light.LM_SetEffectALL(RGBKB_Mode.Welcome, RGBKB_Effect.Wave, 3, 2, RGBKB_Direction.LeftRight, color, RGBKB_NV_SAVE.SAVE);

                            // A new one-slot color object replaces the seven-slot one before the
                            // Lighting call, so Lighting receives only this single entry.
                            color = new RGBKB_Color(false, 1);
                            color.ColorBuffer[0].R = 0; color.ColorBuffer[0].G = 255; color.ColorBuffer[0].B = 255;
                            Light.LM_SetEffectALL(RGBKB_Mode.Lighting, RGBKB_Effect.Single, 3, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                        }
                        else if (custom_code == CustomCode.DaldeRen)
                        {
                            // Same layout as the WelvolinComl branch (seven-slot wave for Welcome,
                            // one-slot Single for Lighting), with every slot set to 243/152/0
                            // instead.
                            RGBKB_Color color = new RGBKB_Color(true, 7);

                            color.ColorBuffer[0].R = 243; color.ColorBuffer[0].G = 152; color.ColorBuffer[0].B = 0;
                            color.ColorBuffer[1].R = 243; color.ColorBuffer[1].G = 152; color.ColorBuffer[1].B = 0;
                            color.ColorBuffer[2].R = 243; color.ColorBuffer[2].G = 152; color.ColorBuffer[2].B = 0;
                            color.ColorBuffer[3].R = 243; color.ColorBuffer[3].G = 152; color.ColorBuffer[3].B = 0;
                            color.ColorBuffer[4].R = 243; color.ColorBuffer[4].G = 152; color.ColorBuffer[4].B = 0;
                            color.ColorBuffer[5].R = 243; color.ColorBuffer[5].G = 152; color.ColorBuffer[5].B = 0;
                            color.ColorBuffer[6].R = 243; color.ColorBuffer[6].G = 152; color.ColorBuffer[6].B = 0;

                            Light.LM_SetEffectALL(RGBKB_Mode.Welcome, RGBKB_Effect.Wave, 3, 2, RGBKB_Direction.LeftRight, color, RGBKB_NV_SAVE.SAVE);

                            color = new RGBKB_Color(false, 1);
                            color.ColorBuffer[0].R = 243; color.ColorBuffer[0].G = 152; color.ColorBuffer[0].B = 0;
                            Light.LM_SetEffectALL(RGBKB_Mode.Lighting, RGBKB_Effect.Single, 3, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                        }
                        else if (custom_code == CustomCode.ZenviLor)
                        {
                            RGBKB_Color color = new RGBKB_Color(true, 7);

                            color.ColorBuffer[0].R = 243; color.ColorBuffer[0].G = 152; color.ColorBuffer[0].B = 0;
                            color.ColorBuffer[1].R = 243; color.ColorBuffer[1].G = 152; color.ColorBuffer[1].B = 0;
                            color.ColorBuffer[2].R = 243; color.ColorBuffer[2].G = 152; color.ColorBuffer[2].B = 0;
                            color.ColorBuffer[3].R = 243; color.ColorBuffer[3].G = 152; color.ColorBuffer[3].B = 0;
                            color.ColorBuffer[4].R = 243; color.ColorBuffer[4].G = 152; color.ColorBuffer[4].B = 0;
                            color.ColorBuffer[5].R = 243; color.ColorBuffer[5].G = 152; color.ColorBuffer[5].B = 0;
                            color.ColorBuffer[6].R = 243; color.ColorBuffer[6].G = 152; color.ColorBuffer[6].B = 0;
                            // Unlike the DaldeRen branch, Welcome here uses RippleO rather than
                            // Wave, with the same seven 243/152/0 entries.
                            Light.LM_SetEffectALL(RGBKB_Mode.Welcome, RGBKB_Effect.RippleO, 3, 2, RGBKB_Direction.LeftRight, color, RGBKB_NV_SAVE.SAVE);

                            color = new RGBKB_Color(false, 1);
                            // Lighting uses a single 255/0/0 entry, different from the Welcome
                            // colors.
                            color.ColorBuffer[0].R = 255; color.ColorBuffer[0].G = 0; color.ColorBuffer[0].B = 0;
                            // The third argument is 4 here, where every other branch passes 3.
                            Light.LM_SetEffectALL(RGBKB_Mode.Lighting, RGBKB_Effect.Single, 4, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                        }
                        else
                        {
                            // Default branch: taken for NA, for Welvolin (argument "1", which has
                            // no branch of its own) and for any unmatched argument. Unlike the
                            // other seven-slot buffers, every entry holds a different color.
                            RGBKB_Color color = new RGBKB_Color(true, 7);

                            color.ColorBuffer[0].R = 255; color.ColorBuffer[0].G = 0; color.ColorBuffer[0].B = 0;
                            color.ColorBuffer[1].R = 255; color.ColorBuffer[1].G = 128; color.ColorBuffer[1].B = 0;
                            color.ColorBuffer[2].R = 255; color.ColorBuffer[2].G = 255; color.ColorBuffer[2].B = 0;
                            color.ColorBuffer[3].R = 0; color.ColorBuffer[3].G = 255; color.ColorBuffer[3].B = 0;
                            color.ColorBuffer[4].R = 0; color.ColorBuffer[4].G = 0; color.ColorBuffer[4].B = 255;
                            color.ColorBuffer[5].R = 0; color.ColorBuffer[5].G = 255; color.ColorBuffer[5].B = 255;
                            color.ColorBuffer[6].R = 255; color.ColorBuffer[6].G = 0; color.ColorBuffer[6].B = 255;

                            Light.LM_SetEffectALL(RGBKB_Mode.Welcome, RGBKB_Effect.Wave, 3, 2, RGBKB_Direction.LeftRight, color, RGBKB_NV_SAVE.SAVE);


                            // As in the other branches, Lighting gets a fresh one-slot color, here
                            // 0/0/255.
                            color = new RGBKB_Color(false, 1);
                            color.ColorBuffer[0].R = 0; color.ColorBuffer[0].G = 0; color.ColorBuffer[0].B = 255;
                            Light.LM_SetEffectALL(RGBKB_Mode.Lighting, RGBKB_Effect.Single, 3, 2, RGBKB_Direction.None, color, RGBKB_NV_SAVE.SAVE);
                        }

                        // Reached after any of the five branches, so Welcome_on is set once both
                        // modes have been written.
                        Light.LM_SetPower(RGBKB_PowerStatus.Welcome_on);
                    }
                }
            }

            // Runs on every path, including failed init and unsupported hardware, so the process
            // always exits after startup.
            App.Current.Shutdown();
        }

        /// <summary>
        /// The numbers must match the argument strings parsed above. Lormemex = 3 skips 2, so the
        /// members after it take 4 to 7 in order. Inserting or reordering members would shift them.
        /// </summary>
        internal enum CustomCode
        {
            /// <summary>
            /// Default when no usable argument is given; it selects the default branch in
            /// Application_Startup.
            /// </summary>
            NA,             // 0
            Welvolin,       // 1
            Lormemex = 3,  // 3
            WelvolinComl,   // 4
            /// <summary>
            /// No argument string maps to this value in Application_Startup, so it is never
            /// assigned there.
            /// </summary>
            Briratix,       // 5
            DaldeRen,    // 6
            ZenviLor        // 7
        }
    }
}
