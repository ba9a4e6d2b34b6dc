/*
 * File utilities: a recursive folder delete that logs instead of throwing, and an MD5-and-size
 * reader whose result fills file items before sending.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using WpfAppUpdate.Transfer.Models;
using WpfAppUpdate.Util;

namespace WpfAppUpdate.Common
{
    public class FileHelper
    {
        public static void DeleteUploadOaFolder(string folderPath)
        {
            try
            {
                //去掉文件夹 只读 属性
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                dirInfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;
                //去掉文件 只读 属性
                File.SetAttributes(folderPath, FileAttributes.Normal);
                //判断文件夹是否还存在
                if (Directory.Exists(folderPath)) 
                {

                    // Entries that are files are deleted directly and the rest are handled as
                    // folders by a recursive call, so the folder is empty before Directory.Delete
                    // removes it.
                    foreach (string f in Directory.GetFileSystemEntries(folderPath))
                    {
                        if (File.Exists(f))
                        {

                            //如果有子文件删除文件
                            File.Delete(f);
                            Console.WriteLine(f);
                        }
                        else
                        {
                            //循环递归删除子文件夹
                            DeleteUploadOaFolder(f);
                        }
                    }
                    //删除文件夹本身
                    Directory.Delete(folderPath);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged in the call where it happens, and the calling level carries
                // on with its remaining entries.
                LogWrite.Add_log_unusual($"【递归删除子文件夹异常】{ex}");
            }
        }

        //md5计算
        // 文件MD5计算 
        public static FileInfoItem FileMd5(string md5FilePath)
        {
            using (var fileStream = new FileStream(md5FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The whole file is read into memory at once, and its byte count becomes fileSize.
                // Only fileMD5 and fileSize are filled in the returned item, and FileShare.Read
                // lets other readers keep the file open.
                var fileLength = (int)fileStream.Length;
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    var md5 = Md5Helper.ComputeHash(binaryReader.ReadBytes(fileLength), false);
                    return new FileInfoItem { fileMD5 = md5, fileSize = fileLength };
                }
            }
        }
    }
}
