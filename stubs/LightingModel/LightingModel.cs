// Stand-in for LightingModel, the vendor library that drives the RGB keyboard controller. The
// controller here is the file LightingModel.ini beside the program: it names the controller
// (Solution, Type) and holds what the keyboard keeps in its non-volatile memory, the power status
// and the effect stored for each mode. Without the file, or with a controller it does not name,
// no controller is found and LM_Init fails. LM_SetEffectALL sets one effect for every key of a
// mode and, with RGBKB_NV_SAVE.SAVE, stores it in the file; LM_SetPower sets and stores the power
// status. The controller's own events never happen here, so the LM_Init callback is kept but not
// called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LightingModel
{
    public enum RGBKB_Solution
    {
        ITE
    }

    public enum RGBKB_Type
    {
        MEZone_2nd_101,
        MEZone_2nd_102
    }

    public enum RGBKB_Mode
    {
        Welcome,
        Lighting
    }

    public enum RGBKB_Effect
    {
        Single,
        Wave,
        Rainbow,
        RippleO
    }

    public enum RGBKB_Direction
    {
        None,
        LeftRight
    }

    public enum RGBKB_NV_SAVE
    {
        NOT_SAVE,
        SAVE
    }

    public enum RGBKB_PowerStatus
    {
        Off,
        Welcome_on
    }

    public struct RGB_S
    {
        public byte R;
        public byte G;
        public byte B;
    }

    /// <summary>
    /// The colours of one effect: ColorBuffer holds count entries, all black until set.
    /// </summary>
    public class RGBKB_Color
    {
        public RGB_S[] ColorBuffer;

        public RGBKB_Color(bool multiColor, int count)
        {
            ColorBuffer = new RGB_S[count];
        }
    }

    public class RGBKB_Event_Data
    {
    }

    public class LM_Manager
    {
        static readonly string SettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LightingModel.ini");

        public RGBKB_Solution m_KB_Solution;
        public RGBKB_Type m_KB_Type;

        Action<RGBKB_Event_Data> m_Callback;
        bool m_Initialized = false;
        // The effect each mode shows now, saved or not.
        Dictionary<RGBKB_Mode, string> m_CurrentEffect = new Dictionary<RGBKB_Mode, string>();
        RGBKB_PowerStatus m_Power;

        public bool LM_Init(Action<RGBKB_Event_Data> callback)
        {
            m_Callback = callback;
            if (!File.Exists(SettingsPath))
            {
                return false;
            }
            Dictionary<string, string> settings = ReadSettings();
            string solution, type;
            m_Initialized = settings.TryGetValue("Solution", out solution) && Enum.TryParse(solution, out m_KB_Solution)
                && settings.TryGetValue("Type", out type) && Enum.TryParse(type, out m_KB_Type);
            return m_Initialized;
        }

        /// <summary>
        /// Stores the effect as "effect light speed direction RRGGBB,RRGGBB,...".
        /// </summary>
        public bool LM_SetEffectALL(RGBKB_Mode mode, RGBKB_Effect effect, uint light, uint speed, RGBKB_Direction direction, RGBKB_Color color, RGBKB_NV_SAVE save)
        {
            if (!m_Initialized)
            {
                return false;
            }
            string colors = string.Join(",", color.ColorBuffer.Select(c => c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2")));
            m_CurrentEffect[mode] = string.Join(" ", effect, light, speed, direction, colors).TrimEnd();
            if (save == RGBKB_NV_SAVE.SAVE)
            {
                WriteSetting(mode.ToString(), m_CurrentEffect[mode]);
            }
            return true;
        }

        public bool LM_SetPower(RGBKB_PowerStatus status)
        {
            if (!m_Initialized)
            {
                return false;
            }
            m_Power = status;
            WriteSetting("Power", m_Power.ToString());
            return true;
        }

        static Dictionary<string, string> ReadSettings()
        {
            return File.ReadAllLines(SettingsPath)
                .Where(line => line.Contains("=") && !line.StartsWith(";"))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
        }

        // Replaces the value in place, keeping the comments, or appends it.
        static void WriteSetting(string key, string value)
        {
            List<string> lines = File.ReadAllLines(SettingsPath).ToList();
            int index = lines.FindIndex(line => !line.StartsWith(";") && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim() == key);
            if (index < 0)
            {
                lines.Add(key + "=" + value);
            }
            else
            {
                lines[index] = key + "=" + value;
            }
            File.WriteAllLines(SettingsPath, lines);
        }
    }
}
