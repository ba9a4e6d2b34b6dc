/*
 * Serves files from the update folder under the application base directory over HTTP. The
 * constructor registers a listener for the given IP and port, starts it and launches a background
 * thread that blocks on GetContext and hands each request to a task. Each task maps the decoded
 * request path to a file inside the update folder and answers 404 if none matches. Otherwise it
 * streams the file in 1 MiB chunks and raises a progress event keyed by the request's token
 * header. Url and MD5 describe the file named by fwPath, and Dispose closes the listener, which
 * ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace WpfAppUpdate.Server
{

    /// <summary>
    /// http下载通信
    /// </summary>
    public class HttpUpgrade : System.IDisposable
    {
        /// <summary>
        /// Shared by the accept thread and Dispose; closing it makes the pending GetContext call
        /// throw, and that is how the accept loop ends.
        /// </summary>
        HttpListener listener;
        /// <summary>
        /// 本机IP
        /// </summary>
        string localIp = null;
        /// <summary>
        /// 监听端口
        /// </summary>
        int port;
        /// <summary>
        /// 下载文件完整路径
        /// </summary>
        public string fwPath = null;
        public HttpUpgrade(string ip, int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + ip + string.Format(":{0}/", port));
            localIp = ip;
            this.port = port;
            System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "/update");
            listener.Start();
            listener.IgnoreWriteExceptions = true;//忽略写异常
            System.Threading.Thread listenerThread = new System.Threading.Thread(BufferedListenerThread);
            listenerThread.Start();

        }
        /// <summary>
        /// 下载地址
        /// </summary>
        public string Url
        {
            get
            {
                // Built from the file name of fwPath only, percent-escaped: an fwPath ending in "a
                // b.bin" gives a URL ending in "/a%20b.bin". The server looks that name up in the
                // update folder, not at fwPath, so the download works only if a file of that name
                // is there. A null fwPath makes EscapeDataString throw ArgumentNullException.
                return "http://" + localIp + ":" + port + "/" + Uri.EscapeDataString(System.IO.Path.GetFileName(fwPath));
            }
        }

        /// <summary>
        /// 计算MD5
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GenerateMD5(string path)
        {
            // Any failure, such as a missing or locked file, is caught, its stack trace is
            // printed, and null is returned instead of a hash.
            try
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        byte[] hash = md5.ComputeHash(fs);
                        var builder = new StringBuilder();
                        for (var i = 0; i < hash.Length; i++)
                        {
                            // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                            // 32-character string; the byte 0x0A yields "0a".
                            builder.Append(hash[i].ToString("x2"));
                        }
                        return builder.ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return null;


        }
        public string MD5
        {
            get
            {
                // Recomputed on every read by hashing the whole file. Null when fwPath is unset or
                // the file does not exist, and also when GenerateMD5 fails.
                if (!string.IsNullOrEmpty(fwPath) && System.IO.File.Exists(fwPath))
                {
                    return GenerateMD5(fwPath);

                }
                return null;
            }
        }


        /// <summary>
        /// Copies each requested file to the response with a single CopyTo call and raises no
        /// progress events.
        /// </summary>
        void ListenerThread()
        {
            System.Threading.Thread.CurrentThread.IsBackground = true;
            while (true)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    //UI运行不能阻塞  

                    Task.Factory.StartNew((o) =>
                    {
                        HttpListenerContext context2 = o as HttpListenerContext;

                        var req = context2.Request;

                        string rawUrl = System.Web.HttpUtility.UrlDecode(req.RawUrl);
                        string token = req.Headers["token"];
                        HttpListenerResponse response = context2.Response;
                        string filePath = ResolveUpdateFilePath(rawUrl);
                        if (filePath == null)
                        {
                            response.StatusCode = 404;
                            response.Close();
                            return;
                        }
                        using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                        {
                            response.ContentLength64 = fs.Length;
                            fs.CopyTo(response.OutputStream);
                            response.OutputStream.Close();

                        }

                    }, context);

                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    break;
                }
            }
        }



        /// <summary>
        /// 将请求路径解析为update目录下的文件完整路径，不在该目录下或文件不存在时返回null
        /// </summary>
        private static string ResolveUpdateFilePath(string rawUrl)
        {
            string baseDir = System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/update");
            // rawUrl begins with a slash, so it is appended to the folder, and GetFullPath
            // collapses any . and .. segments: "/fw.bin" maps to update\fw.bin, while
            // "/../app.exe" resolves outside the folder.
            string fullPath = System.IO.Path.GetFullPath(baseDir + rawUrl);
            // Comparing against the folder plus one separator stops a sibling such as updateX from
            // passing the prefix test.
            string basePrefix = baseDir.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // The comparison is case-insensitive. A request for "/" resolves to the folder itself,
            // which is not a file, so it also yields null.
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase) || !System.IO.File.Exists(fullPath))
            {
                return null;
            }
            return fullPath;
        }

        /// <summary>
        /// 下载进度通知
        /// </summary>
        public event Func<string, int, int, bool> NotifyTransferProcessEvent;

        /// <summary>
        /// 缓冲方式下载文件
        /// </summary>
        void BufferedListenerThread()
        {
            System.Threading.Thread.CurrentThread.IsBackground = true;
            while (true)
            {
                try
                {
                    // Blocks until a request arrives; each request is handed to its own task so
                    // that a long transfer does not hold up the next accept.
                    HttpListenerContext context = listener.GetContext();
                    //UI运行不能阻塞  

                    Task.Factory.StartNew((o) =>
                    {
                        var context2 = o as HttpListenerContext;

                        var req = context2.Request;

                        // The URL is percent-decoded before resolving, so an encoded segment such
                        // as %2e%2e becomes .. and is then rejected by the folder check.
                        string rawUrl = System.Web.HttpUtility.UrlDecode(req.RawUrl);
                        // Progress events fire only when the client sends a non-empty token
                        // header; handlers receive the token as their first argument.
                        string token = req.Headers["token"];
                        var response = context2.Response;
                        string filePath = ResolveUpdateFilePath(rawUrl);
                        if (filePath == null)
                        {
                            response.StatusCode = 404;
                            response.Close();
                            return;
                        }
                        int byteNum = 1 * 1024 * 1024;  //1Mb每次
                        int readCount;
                        using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                        {
                            // The length is set before any write, so the client gets a fixed
                            // Content-Length and knows the total before the first chunk arrives.
                            response.ContentLength64 = fs.Length;
                            // Files strictly larger than 1 MiB go through the chunk loop. A file
                            // of exactly 1 MiB or less, including an empty one, is sent in a
                            // single write.
                            if (byteNum < fs.Length)
                            {
                                //需要分次传
                                byte[] my_buffer = new byte[byteNum];
                                int actSending = 0;
                                // The loop runs while at least one full chunk remains. For
                                // 2,621,440 bytes the bound is 1,572,864: chunks end at 1,048,576
                                // and 2,097,152, the test then fails, and 524,288 bytes are left
                                // for the tail write.
                                while (actSending <= (int)fs.Length - byteNum)
                                {
                                    readCount = fs.Read(my_buffer, 0, byteNum);    // 从文件中读取 字节

                                    fs.Flush();
                                    response.OutputStream.Write(my_buffer, 0, byteNum);
                                    response.OutputStream.Flush();
                                    actSending += readCount;
                                    LogWrite.Add_log_common("文件已传输:" + actSending.ToString().PadLeft(10) + ",文件总大小:" + fs.Length.ToString().PadLeft(10));
                                    if (NotifyTransferProcessEvent != null && !string.IsNullOrEmpty(token))
                                    {
                                        // Handlers receive the token, the total length and the
                                        // bytes sent so far, once per full chunk.
                                        NotifyTransferProcessEvent(token, (int)fs.Length, actSending);
                                    }
                                }
                                // The remainder after the full chunks. For a file of exactly 2 MiB
                                // it is 0, so an empty write is made and a final event still
                                // reports the full length.
                                int lastLength = (int)fs.Length - actSending;
                                readCount = fs.Read(my_buffer, 0, lastLength);
                                fs.Flush();
                                response.OutputStream.Write(my_buffer, 0, lastLength);
                                response.OutputStream.Flush();

                                actSending += lastLength;

                                LogWrite.Add_log_common("文件已传输:" + actSending.ToString().PadLeft(10) + ",文件总大小:" + fs.Length.ToString().PadLeft(10));

                                if (NotifyTransferProcessEvent != null && !string.IsNullOrEmpty(token))
                                {
                                    NotifyTransferProcessEvent(token, (int)fs.Length, actSending);
                                }

                            }
                            else
                            {
                                //小文件直接传
                                byte[] my_buffer = new byte[fs.Length];

                                fs.Read(my_buffer, 0, (int)fs.Length);

                                fs.Flush();

                                response.OutputStream.Write(my_buffer, 0, (int)fs.Length);
                                response.OutputStream.Flush();
                                LogWrite.Add_log_common("文件已传输:" + fs.Length.ToString().PadLeft(10) + ",文件总大小:" + fs.Length.ToString().PadLeft(10));
                                if (NotifyTransferProcessEvent != null && !string.IsNullOrEmpty(token))
                                {
                                    NotifyTransferProcessEvent(token, (int)fs.Length, (int)fs.Length);
                                }



                            }
                            // Closing the output stream ends the response; the using block then
                            // releases the file.
                            response.OutputStream.Close();

                        }

                    }, context);

                }
                catch (System.Exception ex)
                {
                    // Reached when GetContext fails, including after Dispose closes the listener.
                    // The loop stops and no further requests are accepted.
                    Console.WriteLine(ex.ToString());
                    break;
                }
            }
        }



        /// <summary>
        /// Appends fromfile to tofile in pieces of lengtheachtime bytes, using the same
        /// full-chunks-then-tail scheme as the buffered download.
        /// </summary>
        void copyfile(string fromfile, string tofile, int lengtheachtime)
        {
            //创建读取源文件的对象  
            System.IO.FileStream fileFrom = new System.IO.FileStream(fromfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            //创建文件复制的目的地  
            System.IO.FileStream filecopyto = new System.IO.FileStream(tofile, System.IO.FileMode.Append, System.IO.FileAccess.Write);

            if (lengtheachtime < fileFrom.Length)
            {
                int readcount;
                byte[] mybyte = new byte[lengtheachtime];  //这个buffer指定了一次最大的读取数据量  
                int actreaded = 0;   //实际读取的数据  
                while (actreaded <= (int)fileFrom.Length - lengtheachtime)
                {
                    readcount = fileFrom.Read(mybyte, 0, lengtheachtime);    // 从文件中读取 字节  

                    fileFrom.Flush();
                    filecopyto.Write(mybyte, 0, lengtheachtime);
                    filecopyto.Flush();// 写入到的文件
                    filecopyto.Position = fileFrom.Position;
                    actreaded += readcount;

                }
                int lastlength = (int)fileFrom.Length - actreaded;
                readcount = fileFrom.Read(mybyte, 0, lastlength);
                fileFrom.Flush();
                filecopyto.Write(mybyte, 0, lastlength);
                filecopyto.Flush();

            }
            else
            {

                byte[] mybyte = new byte[fileFrom.Length];//这个buffer指定了一次最大的读取数据量
                fileFrom.Read(mybyte, 0, (int)fileFrom.Length);   // 从文件中读取 字节  
                fileFrom.Flush();
                filecopyto.Write(mybyte, 0, (int)fileFrom.Length);  // 写入到的文件
                filecopyto.Flush();

            }
            fileFrom.Close();
            filecopyto.Close();

        }


        public void Dispose()
        {
            // Stops and releases the listener, which also unblocks the accept thread's GetContext.
            listener.Close();
            ((IDisposable)listener).Dispose();
        }

    }
}
