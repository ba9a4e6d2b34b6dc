namespace WpfAppUpdate.Transfer.Models
{
    /// <summary>
    /// 枚举 操作结果代码
    /// </summary> 
    public enum EnumResultCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 200,
        /// <summary>
        /// 请求错误 (请求格式错误 | 无效的 JSON 对象 | 缺少传输令牌 | 缺少传输目标 | 缺少传输数据包| 缺少起始行偏移)
        /// </summary>
        Code_400 = 400,
        /// <summary>
        /// 未经授权 (传输令牌非法 | 目标参数非法 | 数据包参数非法 | JSON 参数非法 | 起始行偏移参数非法)
        /// </summary>
        Code_401 = 401,
        /// <summary>
        /// 禁止访问 (传输通道写入失败 | 传输通道状态故障)
        /// </summary>
        Code_403 = 403,
        /// <summary>
        /// 找不到资源或者数据 (找不到传输通道)
        /// </summary>
        Code_404 = 404,
        /// <summary>
        /// 请求超时 (请求档传输任务已结束)
        /// </summary>
        Code_408 = 408,
        /// <summary>
        /// 请求实体太大 (数据包尺寸太大)
        /// </summary>
        Code_413 = 413,
        /// <summary>
        /// 内部服务器错误 (内部服务器错误 | 传输通道读取失败 | 会话对象为空 | 未知的传输请求 | 传输通道故障)
        /// </summary>
        Code_500 = 500
    }
    /// <summary>
    /// UpdateRequest 接口返回 Result 枚举
    /// </summary>
    public enum EnumRequestResult
    {

        /// <summary>
        ///  成功
        /// </summary>
        Success = 0,

        /// <summary>
        ///  失败 未知原因
        /// </summary>
        Unknow = 1,
    }


/// <summary>
/// 枚举 帧类型
/// </summary> 
public enum EnumFrameType
    {
        Request = 0,
        Reply = 1,
        HeartBeat = 2
    }

    //传出结果
    public enum EnumTransferResult
    {
        Success = 0,
        Error = 1
    }

    /// <summary>
    /// 取消结果
    /// </summary>
    public enum EnumUpdateResult
    {
        Success = 0,
        ExceptionStop = 1
    }

    /// <summary>
    /// 设备升级是否可以检测结果
    /// 0：设备符合升级准则，开始传输升级数据包
    /// 1：设备机型不符合升级数据包
    /// 2：设备版本不符合升级数据包 
    /// 3：设备存储空间不足
    /// 4：终端检测协议不支持
    /// 5：设备不支持该升级包类型
    /// </summary>
    public enum EnumUpdateRequestRespResult
    {
        [System.ComponentModel.Description("lang2023030170")]
        Success = 0,
        [System.ComponentModel.Description("lang2023030172")]
        DeviceModelNotMatch = 1,
        [System.ComponentModel.Description("lang2023030173")]
        SoftwareNotMatch = 2,
        [System.ComponentModel.Description("lang2023030174")]
        NotSpace = 3,
        [System.ComponentModel.Description("lang2023030175")]
        ProtocolNotSupport = 4,
        [System.ComponentModel.Description("lang2023030176")]
        DeviceNotSupport = 5
    }
}
