namespace WpfAppUpdate.Model
{
    /// <summary>
    /// 代表设备类型的model
    /// </summary>
    public class DeviceTypeConfigModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// 值
        /// </summary>
        public int Val { get; set; }



    }



}
