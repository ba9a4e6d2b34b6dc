/*
 * Gives the current UTC instant as Unix milliseconds, through an instance method.
 */
using System;

namespace WpfAppUpdate.Util
{
    public class TimeSpanHelper
    {
        /// <summary>
        /// 时间戳：Unix 毫秒
        /// </summary>
        public long GetTimeSpanReturnInt64()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
