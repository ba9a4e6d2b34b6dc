/*
 * Holds one device's row in the results of an upgrade batch: its group, name and id, software
 * version, start or restart time, upgrade method, status and remark. These are plain
 * auto-properties, so setting them raises no PropertyChanged on its own. A caller that wants a
 * bound view refreshed must call one of the OnPropertyChanged overloads with the property name.
 * Clone returns an independent copy made by a JSON round trip.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace WpfAppUpdate.Model
{
    public class SearchDeviceUpgrateRecordDetail : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 组号
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 设备id
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 软件版本号
        /// </summary>
        public string SoftwareVersion { get; set; }
        /// <summary>
        /// 开始或重启升级时间
        /// </summary>
        public DateTime BeginUpgradeTime { get; set; }
        /// <summary>
        /// 升级方式
        /// </summary>
        public string UpgradeType { get; set; }
        /// <summary>
        /// 升级状态
        /// </summary>
        public string UpgradeResult { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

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
        /// Serializes every public property to JSON and reads it back as a new object, so the copy
        /// gets its own values and starts with no PropertyChanged subscribers.
        /// </summary>
        public object Clone()
        {
            string text = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<SearchDeviceUpgrateRecordDetail>(text);
        }
    }
}
