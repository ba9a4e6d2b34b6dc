/*
 * Keeps the main window's input values in private fields and exposes each one as a property that
 * WPF bindings can read and write. Every setter stores the new value and then raises
 * PropertyChanged with the property's own name, so bound controls refresh. The MAC address setter
 * is the only one that checks its input: it may clear the value and show a message box before
 * storing it. No setter compares the old and new values, so a notification is raised even when the
 * value is unchanged. The properties are independent, so they can be set in any order.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;

namespace WpfAppUpdate
{
    //绑定主窗口要素实现双向绑定
    public class MainWindowModel : INotifyPropertyChanged
    {
        //查询设备类型
        private object searchDeviceType;
        //查询升级类型
        private object searchUpgradeType;
        //程序软件版本
        private string programSearchSoftware;
        //程序硬件版本
        private string programSearchHardware;
        //程序mac地址
        private string programSearchMac;
        //程序选择路径
        private string programSelectPath;
        //程序选择文件名
        private string programSelectFileName;
        //资源物业通讯录选择路径
        private string resourceAddressBookSelectPath;
        //资源物业通讯录选择文件名
        private string resourceAddressBookFileName;
        //资源logo选择路径
        private string resourceLogoSelectPath;
        //资源logo选择文件名
        private string resourceLogoFileName;
        //资源开机屏选择路径
        private string resourceStartScreenSelectPath;
        //资源开机屏选择文件名
        private string resourceStartScreenFileName;
        //资源保护屏选择路径
        private string resourceScreenSaverSelectPath;
        //资源保护屏选择文件名
        private string resourceScreenSaverFileName;
        //资源壁纸选择路径
        private string resourceWallpaperSelectPath;
        //资源壁纸选择文件名
        private string resourceWallpaperFileName;
        //资源铃声选择路径
        private string resourceBellSelectPath;
        //资源铃声选择文件名
        private string resourceBellFileName;
        //资源配置文件选择路径
        private string resourceConfigFileSelectPath;
        //资源配置文件选择文件名
        private string resourceConfigFileName;
        //资源智能家居配置文件选择路径
        private string resourceSmartHomeConfigFileSelectPath;
        //资源智能家居配置文件选择文件名
        private string resourceSmartHomeConfigFileName;
        //资源人脸rgbir名单文件选择路径
        private string resourceNameListSelectPath;
        //资源人脸rgbir名单文件选择文件名
        private string resourceNameListName;
        //升级明细的列表是否显示
        private string upgradeDetailVisible;
        //通讯录验证密码
        private string addressBookVerifyPassWord;

        /// <summary>
        /// Bindings subscribe here once the view's DataContext is this object; until then the event
        /// has no handlers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter funnels through here. The null check matters because invoking an event with
        /// no subscribers throws NullReferenceException, which can happen if a setter runs before
        /// any binding attaches.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            //先判断是否为空
            if (this.PropertyChanged != null)
            {
                //触发事件
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// 查询设备类型
        /// </summary>
        public object SearchDeviceType
        {
            // Typed as object so the binding can store whatever item the selector hands over,
            // without a conversion in this class.
            get { return searchDeviceType; }
            set
            {
                searchDeviceType = value;
                // The string must match the property name exactly; a typo raises the event, but no
                // binding updates, and nothing reports it.
                this.OnPropertyChanged(new PropertyChangedEventArgs("SearchDeviceType"));
            }
        }
        /// <summary>
        /// 查询升级类型
        /// </summary>
        public object SearchUpgradeType
        {
            // Like SearchDeviceType, this holds the raw selected item as an object, with no
            // validation.
            get { return searchUpgradeType; }
            set
            {
                searchUpgradeType = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("SearchUpgradeType"));
            }
        }
        /// <summary>
        /// 程序软件版本
        /// </summary>
        public string ProgramSearchSoftware
        {
            // Unlike ProgramSearchMac, the version strings are stored exactly as given, including
            // null or empty.
            get { return programSearchSoftware; }
            set
            {
                programSearchSoftware = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProgramSearchSoftware"));
            }
        }
        /// <summary>
        /// 程序硬件版本
        /// </summary>
        public string ProgramSearchHardware
        {
            // No format check here, so any text the user types becomes the stored hardware filter.
            get { return programSearchHardware; }
            set
            {
                programSearchHardware = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProgramSearchHardware"));
            }
        }
        /// <summary>
        /// 程序Mac地址
        /// </summary>
        public string ProgramSearchMac
        {
            get { return programSearchMac; }
            set
            {
                // Null or empty input skips validation and is stored as-is, which is how the MAC
                // filter gets cleared.
                if (!string.IsNullOrEmpty(value))
                {
                    // Matches one or more ASCII letters; because it is only ever applied to single
                    // characters, it effectively tests whether one character is A–Z or a–z. A new
                    // Regex is built on every assignment.
                    Regex reg = new Regex(@"^[A-Za-z]+$");//大小写字母正则
                    // Walks the input one character at a time; value cannot be null here because
                    // of the check above.
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Substring(i, 1) gives a one-character string, so both the regex and
                        // short.TryParse see a single character.
                        string character = value.Substring(i, 1);//每次取一个字符，用于判断是否为字母或数字
                        short number;//声明16位有符号数
                        //是大小写字母则可以，是数字则可以
                        if (character != ":") //不是冒号的时候做验证
                        {
                            // A character passes if it is a letter or parses as a short, which for
                            // one character means a digit 0–9. Colons are skipped before this
                            // test. For example, "00:1A:2B" passes every character, while "00-1A"
                            // fails at '-', because "-" alone does not parse. Any letter passes,
                            // including ones like 'G', and the length and colon positions are not
                            // checked.
                            if (!reg.IsMatch(character) && !short.TryParse(character, out number))//既不是字母也不能转换为数字则为特殊字符
                            {
                                // Replacing value with an empty string means the later assignment
                                // stores "" and notifies, so the bound box is cleared rather than
                                // keeping the bad text.
                                value = "";
                                // The box is modal and shown from inside the setter, so the
                                // binding update waits until it is dismissed. The break stops at
                                // the first bad character, so only one message appears per
                                // assignment.
                                MessageBox.Show("非法Mac地址", "提示"); break;
                            }
                        }
                    }
                   
                }
                // Reached on every path: the original text if it passed or was empty, or "" after
                // a rejection.
                programSearchMac = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProgramSearchMac"));
            }
        }
        /// <summary>
        /// 程序文件路径
        /// </summary>
        public string ProgramSelectPath
        {
            // Each path and file-name pair is stored in two independent fields; setting one never
            // updates the other, so callers must set both to keep them matched.
            get { return programSelectPath; }
            set
            {
                programSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProgramSelectPath"));
            }
        }
        /// <summary>
        /// 程序文件名称
        /// </summary>
        public string ProgramSelectFileName
        {
            get { return programSelectFileName; }
            set
            {
                programSelectFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProgramSelectFileName"));
            }
        }
        /// <summary>
        /// 通讯录资源文件路径
        /// </summary>
        public string ResourceAddressBookSelectPath
        {
            // The address book, logo, start screen, screen saver, wallpaper, ringtone, config,
            // smart home and name list pairs all follow the same pattern: store the value, then
            // notify, with no existence or extension check.
            get { return resourceAddressBookSelectPath; }
            set
            {
                resourceAddressBookSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceAddressBookSelectPath"));
            }
        }
        /// <summary>
        /// 通讯录资源文件名称
        /// </summary>
        public string ResourceAddressBookFileName
        {
            get { return resourceAddressBookFileName; }
            set
            {
                resourceAddressBookFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceAddressBookFileName"));
            }
        }
        /// <summary>
        /// logo资源文件路径
        /// </summary>
        public string ResourceLogoSelectPath
        {
            get { return resourceLogoSelectPath; }
            set
            {
                resourceLogoSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceLogoSelectPath"));
            }
        }
        /// <summary>
        /// logo资源文件名称
        /// </summary>
        public string ResourceLogoFileName
        {
            // The name is not derived from ResourceLogoSelectPath; whatever string the caller
            // assigns is shown as-is.
            get { return resourceLogoFileName; }
            set
            {
                resourceLogoFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceLogoFileName"));
            }
        }
        /// <summary>
        /// 开机屏资源文件路径
        /// </summary>
        public string ResourceStartScreenSelectPath
        {
            get { return resourceStartScreenSelectPath; }
            set
            {
                resourceStartScreenSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceStartScreenSelectPath"));
            }
        }
        /// <summary>
        /// 开机屏资源文件名称
        /// </summary>
        public string ResourceStartScreenFileName
        {
            get { return resourceStartScreenFileName; }
            set
            {
                resourceStartScreenFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceStartScreenFileName"));
            }
        }
        /// <summary>
        /// 保护屏资源文件路径
        /// </summary>
        public string ResourceScreenSaverSelectPath
        {
            // As with the other resource paths, null is accepted and passed on to the bound
            // control unchanged.
            get { return resourceScreenSaverSelectPath; }
            set
            {
                resourceScreenSaverSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceScreenSaverSelectPath"));
            }
        }
        /// <summary>
        /// 保护屏资源文件名称
        /// </summary>
        public string ResourceScreenSaverFileName
        {
            get { return resourceScreenSaverFileName; }
            set
            {
                resourceScreenSaverFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceScreenSaverFileName"));
            }
        }
        /// <summary>
        /// 壁纸资源文件路径
        /// </summary>
        public string ResourceWallpaperSelectPath
        {
            get { return resourceWallpaperSelectPath; }
            set
            {
                resourceWallpaperSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceWallpaperSelectPath"));
            }
        }
        /// <summary>
        /// 壁纸资源文件名称
        /// </summary>
        public string ResourceWallpaperFileName
        {
            get { return resourceWallpaperFileName; }
            set
            {
                resourceWallpaperFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceWallpaperFileName"));
            }
        }
        /// <summary>
        /// 铃声资源文件路径
        /// </summary>
        public string ResourceBellSelectPath
        {
            // The ringtone path is stored without checking whether a file exists at that location.
            get { return resourceBellSelectPath; }
            set
            {
                resourceBellSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceBellSelectPath"));
            }
        }
        /// <summary>
        /// 铃声资源文件名称
        /// </summary>
        public string ResourceBellFileName
        {
            get { return resourceBellFileName; }
            set
            {
                resourceBellFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceBellFileName"));
            }
        }
        /// <summary>
        /// 配置文件资源文件路径
        /// </summary>
        public string ResourceConfigFileSelectPath
        {
            // Stored exactly as given, like the other paths; nothing here reads or parses the
            // file.
            get { return resourceConfigFileSelectPath; }
            set
            {
                resourceConfigFileSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceConfigFileSelectPath"));
            }
        }
        /// <summary>
        /// 配置文件资源文件名称
        /// </summary>
        public string ResourceConfigFileName
        {
            get { return resourceConfigFileName; }
            set
            {
                resourceConfigFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceConfigFileName"));
            }
        }
        /// <summary>
        /// 智能家居配置文件资源文件路径
        /// </summary>
        public string ResourceSmartHomeConfigFileSelectPath
        {
            // Independent of ResourceConfigFileSelectPath; the two config paths can point
            // anywhere, including to the same file.
            get { return resourceSmartHomeConfigFileSelectPath; }
            set
            {
                resourceSmartHomeConfigFileSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceSmartHomeConfigFileSelectPath"));
            }
        }
        /// <summary>
        /// 智能家居配置文件资源文件名称
        /// </summary>
        public string ResourceSmartHomeConfigFileName
        {
            get { return resourceSmartHomeConfigFileName; }
            set
            {
                resourceSmartHomeConfigFileName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceSmartHomeConfigFileName"));
            }
        }
        /// <summary>
        /// 人脸rgbir名单资源文件路径
        /// </summary>
        public string ResourceNameListSelectPath
        {
            // Paired with ResourceNameListName below, following the same path and name convention
            // as the other resources.
            get { return resourceNameListSelectPath; }
            set
            {
                resourceNameListSelectPath = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceNameListSelectPath"));
            }
        }
        /// <summary>
        /// 人脸rgbir名单资源文件名称
        /// </summary>
        public string ResourceNameListName
        {
            get { return resourceNameListName; }
            set
            {
                resourceNameListName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ResourceNameListName"));
            }
        }
        /// <summary>
        /// 升级详情界面查看
        /// </summary>
        public string UpgradeDetailVisible
        {
            // Held as a string rather than a Visibility value, so any text is accepted. If it is
            // bound to a Visibility target, WPF converts enum names such as "Visible" or
            // "Collapsed", and other text fails that conversion.
            get { return upgradeDetailVisible; }
            set
            {
                upgradeDetailVisible = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("UpgradeDetailVisible"));
            }
        }
        /// <summary>
        /// 通讯录验证密码
        /// </summary>
        public string AddressBookVerifyPassWord
        {
            // Kept as a plain string field and raised through PropertyChanged like any other
            // property, with no checks or changes.
            get { return addressBookVerifyPassWord; }
            set
            {
                // The value is stored as typed and passed unchanged to every PropertyChanged
                // listener.
                addressBookVerifyPassWord = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("AddressBookVerifyPassWord"));
            }
        }
    }
}
