/*
 * Holds application-wide settings and lookup tables shared as static members. The static
 * constructor runs Init on first use of any member. Init reads device types from
 * Configuration/DeviceTypeConfig.json and builds enum-description dictionaries, passing the stored
 * text through Util.LanguageCache.ReadResxBystrKey to get display strings. A missing or malformed
 * JSON file makes that first access throw a TypeInitializationException. Calling Init again
 * rebuilds every table and swaps in new references.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using WpfAppUpdate.ComEnum;

namespace WpfAppUpdate
{
    public class Header
    {
        public static LanguageTypeEnum LanguageType { get; set; }
        public static string FileLanguagePath = AppDomain.CurrentDomain.BaseDirectory + "/language.txt";
        public static bool SimulationEnable = false;
        public static string SimulationIP = "255.255.255.255";
        public static int UdpFrameTimeout = 500;
        public static int UdpSearchTimeout = 500;
        /// <summary>
        /// 传输文件超时时间 s
        /// </summary>
        public static int TransferFileTimeOut = 900;
        /// <summary>
        /// 上传电话本统计时间 s
        /// </summary>
        public static int TransferResourceFileTimeOut = 10;
        /// <summary>
        /// 获取升级任务状态时间 s
        /// </summary>
        public static int ReportUpdateStateTimeOut = 60;
        public static int SystemSendErrorCount { get; internal set; }
        public static int TaskMulLimit = 10;
        public static string localIp = "10.0.0.1";
        static Dictionary<int, string> connectTypeEnumMarkDc;
        /// <summary>
        /// Only the getter is public, but callers receive the dictionary itself, so changes they
        /// make to it are seen everywhere.
        /// </summary>
        public static Dictionary<int, string> ConnectTypeEnumMarkDc => connectTypeEnumMarkDc;
        static List<KeyValuePair<int, string>> connectTypeEnumMarkList;
        public static List<KeyValuePair<int, string>> ConnectTypeEnumMarkList => connectTypeEnumMarkList;
        public static string FilterResourceAddressBook = "|*.xml;|*.*";
        public static string FilterResourceLogo = "|*.jpg;*.jpeg;*.png";
        public static string FilterResourceStartScreen = "|*.jpg;*.jpeg;*.png";
        public static string FilterResourceScreenSaver = "|*.jpg;*.jpeg;*.png";
        public static string FilterResourceWallpaper = "|*.jpg;*.jpeg;*.png";
        public static string FilterResourceBell = "|*.wav;*.mp3";
        public static string FilterResourceConfigFile = "|*.xml;";
        public static string FilterResourceSmartHomeConfigFile = "|*.xml;";
        public static string FilterResourceNameList = "|*.xml;";
        static Dictionary<int, string> sendResultEnumMarkDc;
        public static Dictionary<int, string> SendResultEnumMarkDc => sendResultEnumMarkDc;
        static Dictionary<int, string> sendTypeEnumMarkDc;
        public static Dictionary<int, string> SendTypeEnumMarkDc => sendTypeEnumMarkDc;
        static Dictionary<int, string> enumUpdateRequestRespResultMarkDc;
        public static Dictionary<int, string> EnumUpdateRequestRespResultMarkDc => enumUpdateRequestRespResultMarkDc;
        static Dictionary<int, string> cboDeviceUpgradeTypeEnumMarkDc;
        public static Dictionary<int, string> CboDeviceUpgradeTypeEnumMarkDc => cboDeviceUpgradeTypeEnumMarkDc;
        static List<KeyValuePair<int, string>> cboDeviceUpgradeTypeEnumMarkList;
        public static List<KeyValuePair<int, string>> CboDeviceUpgradeTypeEnumMarkList => cboDeviceUpgradeTypeEnumMarkList;
        /// <summary>
        /// Runs once per application domain before any static member is first read, so every table
        /// is filled before any code can see it.
        /// </summary>
        static Header()
        {
            Init();
        }

        public static void Init()
        {
            // A JSON file that yields null makes the foreach throw, and two entries with the same
            // Val make Add throw.
            List<Model.DeviceTypeConfigModel> deviceTypeConfigModels = JsonConvert.DeserializeObject<List<Model.DeviceTypeConfigModel>>(File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/Configuration/DeviceTypeConfig.json"));
            var temp = new Dictionary<int, string>();
            foreach (var o in deviceTypeConfigModels)
            {
                temp.Add(o.Val, o.Name);
            }
            // The dictionary is published only after it is fully built, so a failure in the loop
            // leaves the previous table in place.
            connectTypeEnumMarkDc = temp;
            connectTypeEnumMarkList = connectTypeEnumMarkDc.Select(d => new KeyValuePair<int, string>(d.Key, d.Value)).ToList();
            // Built from SendTypeEnum, the same source as sendTypeEnumMarkDc; this dictionary
            // keeps the raw description keys, and only the list made from it holds translated
            // text.
            cboDeviceUpgradeTypeEnumMarkDc = EnumHelper<DescriptionAttribute>.GetDescriptionDictionary<SendTypeEnum>();
            cboDeviceUpgradeTypeEnumMarkList = cboDeviceUpgradeTypeEnumMarkDc.Select(d => new KeyValuePair<int, string>(d.Key, Util.LanguageCache.ReadResxBystrKey(d.Value))).ToList();
            sendResultEnumMarkDc = EnumHelper<DescriptionAttribute>.GetDescriptionDictionary<SendResultEnum>();
            // The keys are copied with ToList so the loop does not enumerate the same collection
            // whose values it replaces.
            foreach (var k in sendResultEnumMarkDc.Keys.ToList())
            {
                sendResultEnumMarkDc[k] = Util.LanguageCache.ReadResxBystrKey(sendResultEnumMarkDc[k]);
            }
            enumUpdateRequestRespResultMarkDc = EnumHelper<DescriptionAttribute>.GetDescriptionDictionary<Transfer.Models.EnumUpdateRequestRespResult>();
            foreach (var k in enumUpdateRequestRespResultMarkDc.Keys.ToList())
            {
                enumUpdateRequestRespResultMarkDc[k] = Util.LanguageCache.ReadResxBystrKey(enumUpdateRequestRespResultMarkDc[k]);
            }
            sendTypeEnumMarkDc = EnumHelper<DescriptionAttribute>.GetDescriptionDictionary<SendTypeEnum>();
            foreach (var k in sendTypeEnumMarkDc.Keys.ToList())
            {
                sendTypeEnumMarkDc[k] = Util.LanguageCache.ReadResxBystrKey(sendTypeEnumMarkDc[k]);
            }
        }



    }
}
