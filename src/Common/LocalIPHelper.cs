/*
 * Returns every IPv4 address that DNS resolves for this machine's own host name, in resolver
 * order. The first loop copies IPv4 entries to their own index in a sparse array and counts them;
 * the second packs the non-null entries into an array of exactly that count, e.g. [IPv6, A, B]
 * becomes [null, A, B] and then [A, B].
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Common
{
    public  class LocalIPHelper
    {
        /// <summary>
        /// 获取本机所有IPV4地址
        /// </summary>
        /// <returns></returns>
        public static string[] GetLocalIPString()
        {
            IPHostEntry ipHost = System.Net.Dns.GetHostEntry(Dns.GetHostName());
            String[] ipStr = new String[ipHost.AddressList.Length];
            int ipCount = 0;
            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                if (ipHost.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    ipStr[i] = ipHost.AddressList[i].ToString();
                    ipCount++;
                }
            }
            String[] localIp = new String[ipCount];
            ipCount = 0;
            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                if (ipStr[i] != null)
                {
                    localIp[ipCount] = ipStr[i];
                    ipCount++;
                }
            }
            return localIp;
        }
    }
}
