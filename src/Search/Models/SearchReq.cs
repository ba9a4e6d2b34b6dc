namespace WpfAppUpdate.Search.Models
{
    /// <summary>
    /// 设备搜索
    /// </summary>
    public class SearchReq
    {
        /// <summary>
        /// 请求报文版本
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 网关下发的唤醒码标识
        /// </summary>
        public string head { get; set; }

        /// <summary>
        /// 随机码
        /// </summary>
        public string randomNum { get; set; }

        /// <summary>
        /// 防止重放码
        /// </summary>
        public string securityKey { get; set; }

        /// <summary>
        /// 报文键值
        /// </summary>
        public string requestId { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public long timestamp { get; set; }

        /// <summary>
        /// 源地址
        /// </summary>
        public string sourceAddr { get; set; }

        /// <summary>
        /// 目的地址
        /// </summary>
        public string destAddr { get; set; }

        /// <summary>
        /// 请求指令
        /// </summary>
        public string cmd { get; set; }

        /// <summary>
        /// 上位机主机类型
        /// </summary>
        public int type { get; set; }
    }
}
