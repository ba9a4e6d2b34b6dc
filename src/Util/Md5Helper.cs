/*
 * Hex text comes from Send_Message.ToHexString; with upper set it is returned exactly as that
 * produces it, otherwise it is lower-cased.
 */
using System.Security.Cryptography;

namespace WpfAppUpdate.Util
{
    public class Md5Helper
    {
        /// <summary>
        /// 计算MD5，upper 为 false 时返回小写十六进制
        /// </summary>
        public static string ComputeHash(byte[] bytes, bool upper)
        {
            using (var md5 = MD5.Create())
            {
                string hash = Send_Message.ToHexString(md5.ComputeHash(bytes));
                return upper ? hash : hash.ToLower();
            }
        }
    }
}
