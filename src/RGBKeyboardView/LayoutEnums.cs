namespace RGBKeyboardView
{
    // LayoutEffect, LayoutDirection, LayoutMode and LayoutPower take the values of their
    // LightingModel counterparts, so RGBKeyboard hands them to LM_Manager with a cast.
    internal enum LayoutEffect
    {
        Single = (int)LightingModel.RGBKB_Effect.Single,
        Wave = (int)LightingModel.RGBKB_Effect.Wave,
        Rainbow = (int)LightingModel.RGBKB_Effect.Rainbow,
        RippleO = (int)LightingModel.RGBKB_Effect.RippleO
    }

    internal enum LayoutDirection
    {
        None = (int)LightingModel.RGBKB_Direction.None,
        LeftRight = (int)LightingModel.RGBKB_Direction.LeftRight
    }

    internal enum LayoutMode
    {
        Welcome = (int)LightingModel.RGBKB_Mode.Welcome,
        Lighting = (int)LightingModel.RGBKB_Mode.Lighting
    }

    internal enum LayoutPower
    {
        Off = (int)LightingModel.RGBKB_PowerStatus.Off,
        Welcome_on = (int)LightingModel.RGBKB_PowerStatus.Welcome_on
    }

    internal enum LightingStatus
    {
        off,
        on
    }

    /// <summary>
    /// What chose the current profile: the user, or the Fast Switch page's gaming mode.
    /// </summary>
    internal enum LayoutTrigger
    {
        User,
        GamingMode
    }

    /// <summary>
    /// The customer codes that DefaultRGBKB takes on its command line, with the same numbers.
    /// </summary>
    internal enum CustomCode
    {
        NA,             // 0
        Welvolin,       // 1
        Lormemex = 3,   // 3
        WelvolinComl,   // 4
        Briratix,       // 5
        DaldeRen,       // 6
        ZenviLor        // 7
    }
}
