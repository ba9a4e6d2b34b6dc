/*
 * Checks that CompressPictures.ValidPicture fits an image to the largest resolution a device lists
 * for the matching file type, and leaves the image alone for other types. A 100×50 PNG is written
 * beside the test binaries, and the query reply lists resolutions for Logo only. For Logo the
 * returned item names a new file under update whose size, MD5 and byte length match; for Wallpaper
 * the original name, MD5 and length come back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WpfAppUpdate.Common;
using WpfAppUpdate.Server;
using WpfAppUpdate.Transfer.Models;
using Xunit;

namespace WpfAppUpdate.Tests
{
    public class CompressPicturesTests
    {
        [Fact]
        public void Picture_is_fitted_to_the_largest_resolution_the_device_lists()
        {
            // The fitted picture is looked up in the update folder, so that folder must exist
            // first.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update"));
            string picture = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "picture.png");
            using (var bitmap = new Bitmap(100, 50))
            {
                bitmap.Save(picture, ImageFormat.Png);
            }
            var query = new BaseResp<ResourceQueryRespData>
            {
                payload = new Payload<ResourceQueryRespData>
                {
                    data = new ResourceQueryRespData
                    {
                        resources = new List<ResourceQueryRespData.ResourcesItem>
                        {
                            new ResourceQueryRespData.ResourcesItem
                            {
                                fileType = "Logo",
                                condition = new ResourceQueryRespData.Condition { resolution = "800*480, 1024*600" }
                            }
                        }
                    }
                }
            };

            FileInfoItem fitted = CompressPictures.ValidPicture(query, "Logo", new FileInfoItem { fileName = "picture.png" }, picture);
            string fittedPath = $@"{AppDomain.CurrentDomain.BaseDirectory}\update\{fitted.fileName}";
            using (var image = Image.FromFile(fittedPath))
            {
                // The output is exactly the listed size, not the source's 2:1 ratio.
                Assert.Equal(new Size(1024, 600), image.Size);
            }
            Assert.Equal(HttpUpgrade.GenerateMD5(fittedPath), fitted.fileMD5);
            Assert.Equal(new FileInfo(fittedPath).Length, fitted.fileSize);

            FileInfoItem original = CompressPictures.ValidPicture(query, "Wallpaper", new FileInfoItem { fileName = "picture.png" }, picture);
            Assert.Equal("picture.png", original.fileName);
            Assert.Equal(HttpUpgrade.GenerateMD5(picture), original.fileMD5);
            Assert.Equal(new FileInfo(picture).Length, original.fileSize);
        }
    }
}
