/*
 * Fixed-number enums for device models, interface languages, kinds of transferred files and send
 * outcomes. Each member carries a Description string read through System.ComponentModel. The
 * numbers are set explicitly, so reordering members changes nothing but renumbering does.
 */
using System.ComponentModel;

namespace WpfAppUpdate.ComEnum
{
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// The Description keeps the hyphenated model name, since an identifier such as H_OS18
        /// cannot contain a hyphen.
        /// </summary>
        [Description("SI701")]
        SI701 = 1,
        [Description("H-OS18")]
        H_OS18 = 2,
        [Description("SO801")]
        SO801 = 3,
        [Description("SIA01")]
        SIA01 = 4,
        [Description("SO001")]
        SO001 = 5,
        [Description("H-OS22")]
        H_OS22 = 6,
        [Description("S7")]
        S7 = 7
    }
    public enum LanguageTypeEnum
    {
    
        /// <summary>
        /// Numbers 0 to 7 and Description texts match LanguageToWebTypeEnum member for member, so a
        /// value can be cast between the two enums.
        /// </summary>
        [Description("English")] EN_US = 0,
        [Description("简体中文")] ZH_CN = 1,
        [Description("繁体中文")] ZH_TW = 2,
        [Description("Italiano")] IT_IT = 3,
        [Description("Español")] ES_ES = 4,
        [Description("Français")] FR_FR = 5,
        [Description("Deutsch")] DE_DE = 6,
        [Description("עברית ")] HE_IL = 7
    }
    public enum LanguageToWebTypeEnum
    {

        /// <summary>
        /// Casting a LanguageTypeEnum value gives the matching member here; for example, 3 is IT_IT
        /// there and it here.
        /// </summary>
        [Description("English")] en_US = 0,
        [Description("简体中文")] zh_CN = 1,
        [Description("繁体中文")] zh_TW = 2,
        [Description("Italiano")] it = 3,
        [Description("Español")] es = 4,
        [Description("Français")] fr = 5,
        [Description("Deutsch")] de = 6,
        [Description("עברית ")] he = 7
    }
    /// <summary>
    /// 发送类型
    /// </summary>
    public enum SendTypeEnum
    {
        /// <summary>
        /// Program packages use 1 to 4 and the other file kinds start at 10. These names, except
        /// Theme and the Program ones, are also keys of ResourceType.resourceTypeKeyValues.
        /// </summary>
        [Description("lang2023030159")] Program_APK = 1,
        [Description("lang2023030160")] Program_BIN = 2,
        [Description("lang2023030161")] Program_IMG = 3,
        [Description("lang2023092101")] Program_ZIP = 4,
        [Description("lang2023030162")] AddressBook = 10,
        [Description("lang2023030163")] Logo = 11,
        [Description("lang2023030164")] BootLogo = 12,
        [Description("lang2023030165")] Screensaver = 13,
        [Description("lang2023030166")] Wallpaper = 14,
        [Description("lang2023030167")] Ringtone = 15,
        [Description("lang2023040601")] DevConfig = 16,
        [Description("lang2023040602")] SmarthomeConfig = 17,
        [Description("lang2023040603")] Theme=18,
        [Description("lang2023062601")] NameList=19,
    }

    /// <summary>
    /// 发送操作结果
    /// </summary>
    public enum SendResultEnum
    {
        /// <summary>
        /// Zero is what a default-initialised field of this type holds before any send starts.
        /// </summary>
        [Description("lang2023030168")]
        Zero = 0,
        [Description("lang2023030169")]
        Ongoing = 1,
        [Description("lang2023030170")]
        Success = 2,
        [Description("lang2023030171")]
        Fail = 3
    }
}
