/*
 * Resizes images to a device's required resolution and records the MD5 and size of the file to
 * send. ValidPicture looks up the resolution rule for the file kind and picks the largest listed
 * size. When the image differs from that size, it resizes the image through GetImageThumb, then
 * fills the FileInfoItem from FileHelper.FileMd5. CompressPicture is a separate fixed-size JPEG
 * writer.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using WpfAppUpdate.Transfer.Models;
using WpfAppUpdate.Util;

namespace WpfAppUpdate.Common
{
    public class CompressPictures
    {
        /// <summary>
        /// Stretches the image to exactly maxWidth by maxHeight without keeping its aspect ratio
        /// and saves it as JPEG. It returns false instead of throwing on failure, and imgPhoto is
        /// disposed in every case, so callers must not use it afterwards.
        /// </summary>
        public static bool CompressPicture(Image imgPhoto, string NewFilePath, int maxWidth = 640, int maxHeight = 480)
        {
            bool succeed = false;
            try
            {
                using Bitmap bitmap = new Bitmap(imgPhoto, maxWidth, maxHeight);
                imgPhoto.Dispose();//释放资源
                bitmap.Save(NewFilePath, ImageFormat.Jpeg);
                succeed = true;
            }
            catch (Exception)
            {
                return succeed;
            }
            finally
            {
                imgPhoto.Dispose();
            }

            return succeed;
        }

        /// <summary>
        /// Draws the whole source onto a width by height canvas with high-quality bicubic settings,
        /// stretching it if the ratios differ, then saves it as JPEG. The returned image belongs to
        /// the caller, and errors propagate.
        /// </summary>
        public static Image GetImageThumb(Image sourceImg, string NewFilePath, int width, int height)
        {
            try
            {
                Image img = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.DrawImage(
                        sourceImg,
                        new Rectangle(0, 0, width, height),
                        new Rectangle(0, 0, sourceImg.Width, sourceImg.Height),
                        GraphicsUnit.Pixel
                        );
                }
                img.Save(NewFilePath, ImageFormat.Jpeg);
                return img;
            }
            catch (Exception)
            {

                throw;
            }

        }

        public static FileInfoItem ValidPicture(BaseResp<ResourceQueryRespData> resultResourceQueryResp, string sendTypeEnum, FileInfoItem fileInfoItem,string iniPath)
        {
            try
            {
                //图片需压缩
                var resources = resultResourceQueryResp.payload.data.resources.Where(w => w != null && w.fileType == sendTypeEnum).FirstOrDefault();
                int maxResolutionWidth = 0;
                int maxResolutionHeight = 0;
                FileInfoItem newResourcesItem;
                //分辨率为空，则不验证直接发送
                if (resources == null || resources.condition.resolution == "0" || resources.condition.resolution == null)
                {
                    newResourcesItem = FileHelper.FileMd5(iniPath);
                    fileInfoItem.fileMD5 = newResourcesItem.fileMD5;
                    fileInfoItem.fileSize = newResourcesItem.fileSize;
                    return fileInfoItem;
                }

                // Resolutions come as "W*H" pairs separated by commas, and the largest area wins.
                // For "480*272,800*480" the areas 130560 and 384000 give 800 by 480, and an equal
                // area keeps the earlier pair because the test is strict.
                foreach (var resolutionItem in resources.condition.resolution.Split(','))
                {
                    int resolutionWidth = Convert.ToInt32(resolutionItem.Split('*')[0].Trim());
                    int resolutionHeight = Convert.ToInt32(resolutionItem.Split('*')[1].Trim());
                    if (resolutionWidth * resolutionHeight > maxResolutionWidth * maxResolutionHeight)
                    {
                        maxResolutionWidth = resolutionWidth;
                        maxResolutionHeight = resolutionHeight;
                    }
                }
                using var imgPhoto = Image.FromFile(iniPath);
                string newFilePath = iniPath;
                // An image already at the chosen size is sent as it is. Otherwise a resized copy
                // named by a new GUID is written under the update folder beside the executable and
                // replaces the file name.
                if (imgPhoto.Width != maxResolutionWidth || imgPhoto.Height != maxResolutionHeight)
                {
                    //新压缩的图片名称
                    var newFileName = $"{Guid.NewGuid().ToString("N")}.jpg";
                    //压缩后新的图片路径
                    var newPhotopath = $@"{AppDomain.CurrentDomain.BaseDirectory}\update\{newFileName}";
                    //压缩图片
                    GetImageThumb(imgPhoto, newPhotopath, maxResolutionWidth, maxResolutionHeight).Dispose();
                    newFilePath = newPhotopath;
                    fileInfoItem.fileName = newFileName;
                }
                //计算md5
                newResourcesItem = FileHelper.FileMd5(newFilePath);
                fileInfoItem.fileSize = newResourcesItem.fileSize;
                fileInfoItem.fileMD5 = newResourcesItem.fileMD5;
                return fileInfoItem;

            }
            catch (Exception ex)
            {
                // Any failure, such as a pair without '*', is logged, and the item is returned
                // with only the fields set before the failure.
                LogWrite.Add_log_unusual($"【图片压缩异常】{ex.Message}->{ex}");
            }
            return fileInfoItem;
        }
    }
}
