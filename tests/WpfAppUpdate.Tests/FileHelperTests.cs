using System;
using System.IO;
using WpfAppUpdate.Common;
using Xunit;

namespace WpfAppUpdate.Tests
{
    public class FileHelperTests
    {
        [Fact]
        public void FileMd5_gives_the_lower_case_md5_and_size()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "abc.txt");
            // WriteAllText writes UTF-8 without a BOM, so the file is 3 bytes and its MD5 is the
            // standard digest of "abc".
            File.WriteAllText(file, "abc");
            var info = FileHelper.FileMd5(file);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", info.fileMD5);
            Assert.Equal(3, info.fileSize);
        }

        [Fact]
        public void DeleteUploadOaFolder_removes_the_whole_tree()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tree");
            // One subfolder plus a file at each level means only a recursive delete leaves nothing
            // behind.
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "b");
            FileHelper.DeleteUploadOaFolder(folder);
            Assert.False(Directory.Exists(folder));
        }
    }
}
