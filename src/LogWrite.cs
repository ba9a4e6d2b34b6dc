/*
 * Writes log text through Util.LogManager.Add, and each method chooses a different relative
 * destination under "log\". The methods differ only in that path string. They all share one lock,
 * so only one call into LogManager runs at a time, even across categories. The enableflag switch
 * is checked before the lock is taken, so a call already past the check still writes after the
 * flag is cleared.
 */
namespace WpfAppUpdate
{
    public class LogWrite
    {
        /// <summary>
        /// Public and static, so setting it to false turns off every category at once; no method
        /// below ever sets it back.
        /// </summary>
        public static bool enableflag = true;
        /// <summary>
        /// One lock guards all ten categories, so a slow write in one category delays writes in all
        /// the others.
        /// </summary>
        private static readonly object lock_obj = new object();
        public static void Add_log_common(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    // The second argument picks the destination; these relative paths use
                    // backslashes, and some use casing that differs from the method names, such as
                    // log_face and log_shouhuanEx.
                    Util.LogManager.Add(log, @"log\log_common");
                }
            }
        }
        public static void Add_log_mqtt(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_mqtt");
                }
            }
        }
        public static void Add_log_MultiUdp(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_MultiUdp");
                }
            }
        }
        public static void Add_log_unusual(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_unusual");
                }
            }
        }
        public static void Add_log_tcp(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_tcp");
                }
            }
        }
        public static void Add_log_agbox(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_agbox");
                }
            }
        }
        public static void Add_log_Face(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_face");
                }
            }
        }
        public static void Add_log_Face_Ex(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_faceEx");
                }
            }
        }
        public static void Add_log_Shouhuan(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_shouhuan");
                }
            }
        }
        public static void Add_log_Shouhuan_Ex(string log)
        {
            if (enableflag)
            {
                lock (lock_obj)
                {
                    Util.LogManager.Add(log, @"log\log_shouhuanEx");
                }
            }
        }
    }
}
