/*
 * Summarizes one upgrade batch: product model, device count, upgrade method, success and fail
 * counts, start time, group and remark. Alongside these stored values it offers computed display
 * text, which is worked out again on every read. The stored properties raise no change events
 * themselves, so callers notify through OnPropertyChanged. Clone copies the object by a JSON round
 * trip.
 */
using Common;
using System;
using System.ComponentModel;
using WpfAppUpdate.ComEnum;
using WpfAppUpdate.Util;
using Newtonsoft.Json;

namespace WpfAppUpdate.Model
{
    /// <summary>
    /// SearchDeviceUpgrateRecordInfo
    /// </summary>
    public class SearchDeviceUpgrateRecordInfo : INotifyPropertyChanged, ICloneable
    {
        #region  升级记录相关属性
        /// <summary>
        /// 序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 产品型号
        /// </summary>
        public string ProductModel { get; set; }
        /// <summary>
        /// 升级设备数量
        /// </summary>
        public int UpgradeDeviceNum { get; set; }
        /// <summary>
        /// 升级方式
        /// </summary>
        public string UpgradeType { get; set; }
        /// <summary>
        /// 升级成功个数
        /// </summary>
        public int SuccessNumber { get; set; }
        /// <summary>
        /// 升级失败个数
        /// </summary>
        public int FailNumber { get; set; }
        /// <summary>
        /// 开始升级时间
        /// </summary>
        public DateTime BeginUpgradeTime { get; set; }
        /// <summary>
        /// Uses a 24-hour clock and drops fractional seconds, so 3:05:09 pm shows as 15:05:09 after
        /// the date.
        /// </summary>
        public string BeginUpgradeTimeType
        {
            get { return this.BeginUpgradeTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 组号
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        #endregion

        #region  处理返回结果                
        /// <summary>
        /// Puts successes before failures, not successes over the total: 8 successes and 2 failures
        /// give "8/2".
        /// </summary>
        public string SuccessAndFailNumber { get { return string.Format("{0}/{1}", SuccessNumber, FailNumber); } }

        /// <summary>
        /// Parses UpgradeType as a SendTypeEnum member name or number, takes that member's
        /// Description attribute and uses it as a key into the localized resources. A null
        /// UpgradeType throws NullReferenceException, and text that is neither a member name nor a
        /// number throws ArgumentException.
        /// </summary>
        public string UpgradeTypeName { get { return LanguageCache.ReadResxBystrKey(EnumHelper<DescriptionAttribute>.GetDescription((SendTypeEnum)Enum.Parse(typeof(SendTypeEnum), UpgradeType.ToString()))); } }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变化通知
        /// </summary>
        /// <param name="e"></param>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// 属性变化通知
        /// </summary>
        /// <param name="s"></param>
        public void OnPropertyChanged(string s)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(s));
            }
        }

        /// <summary>
        /// Json.NET also reads the three computed getters while serializing, so Clone throws in the
        /// same cases as UpgradeTypeName. On the way back those getters have no setter and are
        /// skipped.
        /// </summary>
        public object Clone()
        {
            string text = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<SearchDeviceUpgrateRecordInfo>(text);
        }
    }
}
