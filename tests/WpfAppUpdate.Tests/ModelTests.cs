/*
 * Checks small model and utility behaviours: Clone returns an independent copy with the same
 * values, a numeric resultCode becomes the matching enum member, Add_log_unusual lands in the
 * daily file under log\log_unusual, and every local address is IPv4.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common;
using Newtonsoft.Json;
using WpfAppUpdate.Model;
using WpfAppUpdate.Transfer.Models;
using Xunit;

namespace WpfAppUpdate.Tests
{
    public class ModelTests
    {
        [Fact]
        public void Clone_copies_the_values_and_is_detached()
        {
            var device = new DeviceInfo { IP = "192.168.1.5", DeviceId = "d1", OldPassword = "1234", IsCheck = true };
            var copy = (DeviceInfo)device.Clone();
            Assert.Equal(new object[] { "192.168.1.5", "d1", "1234", true }, new object[] { copy.IP, copy.DeviceId, copy.OldPassword, copy.IsCheck });
            // Changing the copy's IP leaves the source unchanged, so Clone returned a separate
            // object.
            copy.IP = "192.168.1.6";
            Assert.Equal("192.168.1.5", device.IP);
        }

        [Fact]
        public void Reply_result_code_reads_as_the_member_of_its_status()
        {
            var reply = JsonConvert.DeserializeObject<BaseResp<object>>("{\"payload\":{\"resultCode\":500}}");
            Assert.Equal(EnumResultCode.Code_500, reply.payload.resultCode);
        }

        [Fact]
        public void LogWrite_line_is_in_its_log_file()
        {
            // A fresh Guid makes the line unique, so finding it shows that this call wrote it.
            string line = Guid.NewGuid().ToString();
            LogWrite.Add_log_unusual(line);
            // The path follows the same scheme as LogManager.Add: a folder under the program
            // directory and a file named by the local date.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"log\log_unusual", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.Contains(line, File.ReadAllText(file));
        }

        [Fact]
        public void Local_addresses_are_all_IPv4()
        {
            string[] addresses = LocalIPHelper.GetLocalIPString();
            Assert.NotEmpty(addresses);
            // InterNetwork is the IPv4 family, so any IPv6 address fails here.
            Assert.All(addresses, a => Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(a).AddressFamily));
        }
    }
}
