using System;
using System.IO;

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
            File.AppendAllText(Path.Combine(path, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + log + Environment.NewLine);
        }
    }
}
