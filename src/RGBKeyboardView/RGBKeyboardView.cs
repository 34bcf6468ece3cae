/*
 * Models keyboard lighting settings as a tree: a Layout holds profiles, each profile holds modes,
 * and each mode holds effects, with each parent recording which child is current. The lookup
 * methods walk this tree with List.Find, matching the stored current key at each level. A missing
 * match yields null, and a deeper lookup then throws when it dereferences that null.
 */
using System.Collections.Generic;

namespace RGBKeyboardView
{
    internal class Effect
    {
        internal LayoutEffect effect;
        internal uint color_block;
        internal LightingModel.RGB_S[] color;
        internal uint light;
        internal uint speed;
        internal LayoutDirection direction;
        internal uint light_DC;
    }

    internal class Mode
    {
        internal LayoutMode mode;
        internal LayoutEffect current_effect;
        internal List<Effect> list_effect;
    }

    internal class Profile
    {
        internal int proflie;
        internal string profileName;
        internal LayoutMode current_mode;
        internal List<Mode> list_mode;
    }

    internal class Layout
    {
        internal LightingStatus lighting_status = LightingStatus.on;
        internal string reg_version;
        internal string custom_name;
        internal CustomCode custom_code;
        internal Microsoft.Win32.PowerModes system_power_mode = Microsoft.Win32.PowerModes.Resume;
        internal LayoutPower power_status;
        internal int current_profile;
        internal List<Profile> list_profile;
        internal LayoutTrigger trigger;

        internal Profile GetCurrentPorfile()
        {
            // Matches on the stored profile number, not the list index; if two profiles share a
            // number, the first one in the list wins.
            return list_profile.Find(x => x.proflie == current_profile);
        }

        internal Mode GetCurrentMode()
        {
            var profile = GetCurrentPorfile();
            return profile.list_mode.Find(x => x.mode == profile.current_mode);
        }

        internal Effect GetCurrentEffect()
        {
            var mode = GetCurrentMode();
            return mode.list_effect.Find(x => x.effect == mode.current_effect);
        }

        internal Effect GetCurrentLightingEffect()
        {
            // Fetches the Lighting mode whatever profile.current_mode says, then uses that mode's
            // own current_effect.
            var mode = GetCurrentPorfile().list_mode.Find(x => x.mode == LayoutMode.Lighting);
            return mode.list_effect.Find(x => x.effect == mode.current_effect);
        }

        internal Effect GetCurrentWelcomeEffect()
        {
            // Does the same as the method above, but for the Welcome mode.
            var mode = GetCurrentPorfile().list_mode.Find(x => x.mode == LayoutMode.Welcome);
            return mode.list_effect.Find(x => x.effect == mode.current_effect);
        }
    }
}
