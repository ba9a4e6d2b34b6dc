/*
 * Appends one timestamped line to a per-day log file in a folder below the application directory.
 * The folder is created if needed, and the file is reopened for every call.
 */
using System;
using System.IO;
using System.Text;

namespace WpfAppUpdate.Util
{
    public class LogManager
    {
        /// <summary>
        /// 将日志追加到程序目录下 folder 中当天的日志文件
        /// </summary>
        public static void Add(string log, string folder)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            Directory.CreateDirectory(path);
            // 共享读写打开:被中止的线程留下的句柄不会挡住下一行
            using (FileStream stream = new FileStream(Path.Combine(path, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                // Format: a timestamp to the millisecond, one space, then the text.
                // UTF8Encoding(false) writes no BOM, even into a new file.
                writer.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + log + Environment.NewLine);
            }
        }
    }
}
