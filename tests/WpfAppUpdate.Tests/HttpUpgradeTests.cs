/*
 * Starts HttpUpgrade on a free loopback port and downloads from it: the fwPath file at the
 * server's Url with a token header, then another file in update by its name. Progress callbacks
 * must carry that token and the full size. A path that climbs out of update must get 404.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WpfAppUpdate.Server;
using Xunit;

namespace WpfAppUpdate.Tests
{
    public class HttpUpgradeTests
    {
        [Fact]
        public void Serves_files_from_update_with_progress_and_refuses_paths_out_of_it()
        {
            // Port 0 makes the OS pick a free port, which is then released for the server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var server = new HttpUpgrade("127.0.0.1", port))
            {
                string update = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update");
                // The size is 2 MiB plus 123 bytes, so reports land at each full MiB and at the
                // end: 1048576, 2097152, 2097275. The file name holds a space and a plus.
                var big = new byte[2 * 1024 * 1024 + 123];
                new Random(1).NextBytes(big);
                server.fwPath = Path.Combine(update, "fw 1+.bin");
                File.WriteAllBytes(server.fwPath, big);
                File.WriteAllText(Path.Combine(update, "small.txt"), "small");
                var progress = new List<int>();
                server.NotifyTransferProcessEvent += (token, total, sent) =>
                {
                    // Any report with another token or total is stored as -1, so the
                    // exact-sequence assert below also checks the token and the total.
                    lock (progress) progress.Add(token == "dev1" && total == big.Length ? sent : -1);
                    return true;
                };

                using (var client = new WebClient())
                {
                    client.Headers["token"] = "dev1";
                    Assert.Equal(big, client.DownloadData(server.Url));
                    // Progress may still be arriving after the body is received, so the test waits
                    // up to 5 seconds for the final count.
                    Assert.True(SpinWait.SpinUntil(() => { lock (progress) return progress.Contains(big.Length); }, 5000));
                    Assert.Equal(new[] { 1 << 20, 2 << 20, big.Length }, progress);

                    Assert.Equal("small", client.DownloadString($"http://127.0.0.1:{port}/small.txt"));
                }

                // %2f is an encoded slash, so the path decodes to ../WpfAppUpdate.exe, one level
                // above update.
                var outside = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{port}/..%2fWpfAppUpdate.exe");
                var ex = Assert.Throws<WebException>(() => outside.GetResponse());
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
            }
        }
    }
}
