/*
 * Represents one device as the tool lists it: its identity, IP, names, software and hardware
 * versions, MAC, CPU, type, passwords, last operation result and whether it is selected. Nearly
 * every property is backed by a private field and raises PropertyChanged from its setter, so a
 * bound WPF grid updates as soon as a value is written. The name passed to OnPropertyChanged must
 * match the property name for the binding to refresh. Setters store values as given, without
 * trimming or length checks. Clone makes a detached copy through JSON that a caller can edit
 * without touching the listed object.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace WpfAppUpdate.Model
{
    public class DeviceInfo : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int CID { get; set; }

        private string opResult;

        /// <summary>
        /// 操作结果
        /// </summary>
        public string OpResult
        {
            get { return opResult; }
            // Notifies on every assignment, even when the value is unchanged, so repeated status
            // writes always redraw the bound cell.
            set { opResult = value; OnPropertyChanged("OpResult"); }
        }

        /// <summary>
        /// DeviceId
        /// </summary>
        private string deviceId;

        /// <summary>
        /// DeviceId
        /// </summary>
        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; OnPropertyChanged("DeviceId"); }
        }
        /// <summary>
        /// IP
        /// </summary>
        private string ip;
        /// <summary>
        /// 设备IP
        /// </summary>
        public string IP
        {
            get { return ip; }
            // Stores the value without any format check, then notifies under the name "IP", which
            // has to match the property name exactly.
            set
            {
                ip = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IP"));
            }
        }


        /// <summary>
        /// 设备编号，长度为20
        /// </summary>
        private string number;

        /// <summary>
        /// 设备编号
        /// </summary>
        public string Number
        {
            get { return number; }
            set
            {
                number = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Number"));
            }
        }
        /// <summary>
        /// 设备名称，长度为20
        /// </summary>
        private string deviceName;

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; OnPropertyChanged("DeviceName"); }
        }
        /// <summary>
        /// 设备型号，长度为10
        /// </summary>
        private string deviceModel;

        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel
        {
            get { return deviceModel; }
            set { deviceModel = value; OnPropertyChanged("DeviceModel"); }
        }


        /// <summary>
        /// 旧密码，长度为4（当密码修改后用于显示旧密码）
        /// </summary>
        private string oldPassword;

        /// <summary>
        /// 旧密码（当密码修改后用于显示旧密码）
        /// </summary>
        public string OldPassword
        {
            get { return oldPassword; }
            set { oldPassword = value; OnPropertyChanged("OldPassword"); }
        }
        /// <summary>
        /// 设备内网名称	
        /// </summary>
        private string otherName;
        /// <summary>
        /// 设备内网名称	
        /// </summary>
        public string OtherName
        {
            get { return otherName; }
            set
            {
                otherName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OtherName"));
            }
        }
        /// <summary>
        /// 软件版本号，长度为200
        /// </summary>
        private string software;

        /// <summary>
        /// 软件版本号
        /// </summary>
        public string Software
        {
            get { return software; }
            set
            {
                software = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Software"));
            }
        }

        /// <summary>
        /// Kept apart from Software, so writing one neither changes nor notifies the other.
        /// </summary>
        private string otherSoftware;

        /// <summary>
        /// 当前UI展示软件版本号
        /// </summary>
        public string OtherSoftware
        {
            get { return otherSoftware; }
            set
            {
                otherSoftware = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OtherSoftware"));
            }
        }

        /// <summary>
        /// 硬件版本号，长度为200
        /// </summary>
        private string hardware;

        /// <summary>
        /// 硬件版本号
        /// </summary>
        public string Hardware
        {
            get { return hardware; }
            set
            {
                hardware = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Hardware"));
            }
        }
        /// <summary>
        /// MAC地址，长度为200
        /// </summary>
        private string mac;

        /// <summary>
        /// MAC地址
        /// </summary>
        public string Mac
        {
            get { return mac; }
            set
            {
                mac = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Mac"));
            }
        }
        /// <summary>
        /// 设备CPU，长度为200
        /// </summary>
        private string mcu;

        /// <summary>
        /// 设备CPU
        /// </summary>
        public string Mcu
        {
            get { return mcu; }
            set
            {
                mcu = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Mcu"));
            }
        }
        /// <summary>
        /// 设备类型1，长度为200长度为200
        /// </summary>
        private string typeNameStr;
        /// <summary>
        /// 设备类型1，长度为200
        /// </summary>
        public string TypeNameStr
        {
            get { return typeNameStr; }
            set
            {
                typeNameStr = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TypeNameStr"));
            }
        }

        /// <summary>
        /// 设备终端号，长度为200
        /// </summary>
        private string deviceNumberStr;

        /// <summary>
        /// 登录密码，不为空，长度为4
        /// </summary>
        private string password;

        /// <summary>
        /// 登录密码，不为空
        /// </summary>
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Password"));
            }
        }

        /// <summary>
        /// IsCheck is a public property, so Clone carries the selected state over to the copy.
        /// </summary>
        private bool isCheck;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                isCheck = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsCheck"));
            }
        }

        /// <summary>
        /// Subscribers belong to this instance only: Json.NET serializes public properties and not
        /// the event's delegate, so Clone never copies them.
        /// </summary>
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
        /// Copies through a JSON string of every public property, including CID, both passwords,
        /// OpResult and IsCheck. Each setter runs on the new object while it has no subscribers, so
        /// no events fire during the copy.
        /// </summary>
        public object Clone()
        {
            string text = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<DeviceInfo>(text);
        }
    }
}
