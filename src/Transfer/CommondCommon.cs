/*
 * Sends a JSON command over UDP and waits for its reply. The text is UTF-8 encoded and logged,
 * then queued with Send_Message under requestId; the reply callback completes a
 * TaskCompletionSource. With no reply within SendNum times Header.UdpFrameTimeout, the queued
 * entry is removed and null is returned.
 */
using System.Text;
using System.Threading.Tasks;
using WpfAppUpdate.Model;

namespace WpfAppUpdate.Transfer
{
    public class CommondCommon
    {
        /// <summary>
        /// 发送次数(含重发)
        /// </summary>
        private const int SendNum = 3;

        /// <summary>
        /// 发送json指令并等待应答，重发后仍无应答返回null
        /// </summary>
        public static async Task<string> SendJsonCommonWithReturnAsync(DeviceInfo dev, int port, string json, string requestId, string description)
        {
            var reply = new TaskCompletionSource<string>();
            byte[] buff = Encoding.UTF8.GetBytes(json);
            LogWrite.Add_log_common($"{description}发送给{dev.IP}:{port}:{json}");
            // TrySetResult is used so that a second reply to the same request is ignored instead
            // of throwing.
            Send_Message.CreatUdpBuff(buff, buff.Length, dev.IP, port, SendNum, Header.UdpFrameTimeout, 0, requestId, null, (pack, destip, obj, data) => reply.TrySetResult(data));
            if (await Task.WhenAny(reply.Task, Task.Delay(SendNum * Header.UdpFrameTimeout)) == reply.Task)
            {
                return reply.Task.Result;
            }
            Send_Message.Remove_udp_buf(requestId);
            return null;
        }
    }
}
