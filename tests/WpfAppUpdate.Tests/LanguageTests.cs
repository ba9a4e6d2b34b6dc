/*
 * Checks that Header.Init builds its label tables from the shipped configuration in the selected
 * language, and that a record formats its type name and its counts.
 */
using System.IO;
using WpfAppUpdate.ComEnum;
using WpfAppUpdate.Model;
using Xunit;

namespace WpfAppUpdate.Tests
{
    /// <summary>
    /// Header.LanguageType is shared state, so every test that reads texts stays in this class.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void Header_lists_come_from_the_shipped_config_and_follow_the_language()
        {
            Header.LanguageType = LanguageTypeEnum.EN_US;
            string startFolder = Directory.GetCurrentDirectory();
            // Init runs with the temp folder as the working directory, so it must find its
            // configuration without relying on the working directory.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try { Header.Init(); }
            finally { Directory.SetCurrentDirectory(startFolder); }
            Assert.Equal(7, Header.ConnectTypeEnumMarkList.Count);
            Assert.Equal("H-OS18", Header.ConnectTypeEnumMarkDc[(int)DeviceTypeEnum.H_OS18]);
            Assert.Equal("Fail", Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
            Assert.Contains(Header.CboDeviceUpgradeTypeEnumMarkList, p => p.Key == (int)SendTypeEnum.Wallpaper && p.Value == "Wallpaper");

            Header.LanguageType = LanguageTypeEnum.ZH_CN;
            // Init runs again after the switch, rebuilding every table in Chinese.
            Header.Init();
            Assert.Equal("失败", Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
            // Index 3 of the update-request result table is the insufficient-storage text.
            Assert.Equal("设备存储空间不足", Header.EnumUpdateRequestRespResultMarkDc[3]);
            Assert.Equal("壁纸", Header.SendTypeEnumMarkDc[(int)SendTypeEnum.Wallpaper]);
        }

        [Fact]
        public void Record_shows_its_upgrade_type_in_the_language_and_successes_over_failures()
        {
            Header.LanguageType = LanguageTypeEnum.EN_US;
            var record = new SearchDeviceUpgrateRecordInfo { UpgradeType = "1", SuccessNumber = 8, FailNumber = 2 };
            // The code "1" maps to its text in the current language, while the non-numeric value
            // below passes through unchanged.
            Assert.Equal("APK program", record.UpgradeTypeName);
            // Successes and failures are joined with a slash.
            Assert.Equal("8/2", record.SuccessAndFailNumber);
            record.UpgradeType = "Ringtone";
            Assert.Equal("Ringtone", record.UpgradeTypeName);
        }
    }
}
