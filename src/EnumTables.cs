namespace GamingCenter
{
    /// <summary>
    /// Stored "Language" codes (the values SettingPage writes) under the names BaseWindow uses.
    /// </summary>
    public enum GMLanguageTable
    {
        English = 0,
        Chinese = 1,
        Türkei = 2,
        Polnisch = 9,
    }

    /// <summary>
    /// Stored "Language" codes 0..9 in SettingPage's order, as FanPowerSettingPage names them.
    /// </summary>
    public enum language
    {
        English,
        SimplifiedChinese,
        Turkish,
        TraditionalChinese,
        German,
        Hungarian,
        Korean,
        Russian,
        Japanese,
        Polish,
    }

    /// <summary>
    /// CustomizeTarget ids under BaseWindow's names; the values are those of MyDefine's Customize.
    /// Norrano1 is the target whose strings come from the registry.
    /// </summary>
    public enum MyCustomTable
    {
        BRATEVEL = Customize.BRATEVEL,
        Norrano1 = Customize.Intel,
    }

    /// <summary>
    /// CustomizeTarget ids under ComputerMonitorPage's names; the values are those of MyDefine's
    /// Customize. Eldevel picks the BRATEVEL language files, SrvCountry is the target whose strings
    /// come from the registry, and BRIVERIA hides the disk "Detail" link as GMCustomize does for
    /// target 3.
    /// </summary>
    public enum CustomizeTargetDef
    {
        BRIVERIA = Customize.Zenvalio,
        Eldevel = Customize.BRATEVEL,
        SOLRELOR = Customize.SOLRELOR,
        DNS = Customize.DNS,
        SrvCountry = Customize.Intel,
    }

    /// <summary>
    /// CustomizeTarget ids under FanPowerSettingPage's names; the values are those of MyDefine's
    /// Customize. OPT is the target whose strings come from the registry.
    /// </summary>
    public enum CSTName
    {
        BRATEVEL = Customize.BRATEVEL,
        SOLRELOR = Customize.SOLRELOR,
        DNS = Customize.DNS,
        OPT = Customize.Intel,
    }

    /// <summary>
    /// FanManagementPage2.FanModeAutoSave values as FanPowerSettingPage names them: NA is auto-save
    /// off.
    /// </summary>
    public enum FanMode_Auto_Save
    {
        NA = (int)MainWindow.modeAutoSave_t.Disable,
    }
}
