/*
 * Two enums give fixed integer values to operation kinds and resource-update kinds; the numbers
 * are explicit, and OperateTypeEnum skips 1, so WaitPasswordConfig is 2.
 */
namespace ComFun
{
    /// <summary>
    /// 操作类型：myTabControl 的页面索引
    /// </summary>
    public enum OperateTypeEnum
    {
        UpdateProgram = 0,
        WaitPasswordConfig = 2
    }

    /// <summary>
    /// 资源更新类型：ResourceTabControl 的页面索引
    /// </summary>
    public enum ResourceUpdateTypeEnum
    {
        AddressBook = 0,
        Logo = 1,
        StartScreen = 2,
        ScreenSaver = 3,
        Wallpaper = 4,
        Bell = 5,
        ConfigFile = 6,
        SmartHomeConfigFile = 7,
        EuphonyNameList = 8
    }
}
