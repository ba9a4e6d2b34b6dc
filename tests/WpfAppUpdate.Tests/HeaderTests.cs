using WpfAppUpdate;
using WpfAppUpdate.ComEnum;
using Xunit;

namespace WpfAppUpdate.Tests
{
    public class HeaderTests
    {
        [Fact]
        public void Lists_come_from_the_shipped_config_and_follow_the_language()
        {
            Header.LanguageType = LanguageTypeEnum.EN_US;
            Header.Init();
            Assert.Equal("H-OS18", Header.ConnectTypeEnumMarkDc[(int)DeviceTypeEnum.H_OS18]);
            Assert.Equal(7, Header.ConnectTypeEnumMarkList.Count);
            Assert.Equal("Fail", Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
            Header.LanguageType = LanguageTypeEnum.ZH_CN;
            Header.Init();
            Assert.Equal("失败", Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
        }
    }
}
