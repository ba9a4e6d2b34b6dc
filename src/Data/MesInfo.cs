/*
 * Keeps the payload bytes together with the sender's IP text and port, as plain public fields.
 */
namespace WpfAppUpdate.Data
{
    /// <summary>
    /// 收到的一条UDP数据
    /// </summary>
    public class MesInfo
    {
        public byte[] data;
        public string remoteIP;
        public int port;
    }
}
