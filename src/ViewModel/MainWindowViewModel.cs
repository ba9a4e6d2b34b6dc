/*
 * Backs the main window: it holds the chosen language and tab, the local IP and a masked password,
 * and turns transfer and device events into result text on grid rows. Every event handler goes
 * through SetOpResult, which finds a row by device id or IP on the UI thread and reports whether
 * one was found. MainWindow must be set before any handler runs.
 */
using Common;
using System;
using System.ComponentModel;
using System.Linq;
using WpfAppUpdate.ComEnum;
using WpfAppUpdate.Model;
using WpfAppUpdate.Transfer.Models;

namespace WpfAppUpdate.ViewModel
{
    /// <summary>
    /// 主窗口的数据源
    /// </summary>
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 设备上报的升级耗时
        /// </summary>
        public static int deviceUpgradeSpendTime;

        private int languageIndex;
        private int opTypeTabIndex;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 主窗口，用于访问其中的dataGrid
        /// </summary>
        public MainWindow MainWindow { get; set; }

        /// <summary>
        /// 当前使用的本机IP
        /// </summary>
        public string CurrentIP { get; set; } = LocalIPHelper.GetLocalIPString().FirstOrDefault();

        /// <summary>
        /// 语言：切换后重建Header中的文本
        /// </summary>
        public int LanguageIndex
        {
            get { return languageIndex; }
            set
            {
                languageIndex = value;
                // The int is cast directly, so index i selects the LanguageTypeEnum member of
                // value i. LanguageType is set before Header.Init, which rebuilds the text tables.
                // This setter raises no PropertyChanged.
                Header.LanguageType = (LanguageTypeEnum)value;
                Header.Init();
            }
        }

        /// <summary>
        /// 当前打开的主页面索引
        /// </summary>
        public int OpTypeTabIndex
        {
            get { return opTypeTabIndex; }
            set
            {
                opTypeTabIndex = value;
                // Of the properties here, only this one notifies bindings.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OpTypeTabIndex"));
            }
        }

        /// <summary>
        /// 密码明文
        /// </summary>
        public string RealPassword { get; set; } = "";

        /// <summary>
        /// 密码掩码，每个字符一个*
        /// </summary>
        public string Password => new string('*', RealPassword.Length);

        /// <summary>
        /// 在主窗口的设备列表中找到设备并写入操作结果，返回是否找到
        /// </summary>
        private bool SetOpResult(Func<DeviceInfo, bool> match, string opResult)
        {
            // Dispatcher.Invoke blocks the caller until the UI thread has run the lookup, so
            // handlers raised on background threads can reach the grid's items.
            return MainWindow.Dispatcher.Invoke(() =>
            {
                // Only the first match is updated; other rows with the same IP keep their text.
                DeviceInfo dev = MainWindow.mydg.Items.OfType<DeviceInfo>().FirstOrDefault(match);
                if (dev != null)
                {
                    dev.OpResult = opResult;
                }
                return dev != null;
            });
        }

        /// <summary>
        /// http下载进度，token为设备的DeviceId
        /// </summary>
        public bool HttpUpgrade_NotifyTransferProcessEvent(string token, int total, int sent)
        {
            // sent is widened to long before the multiply by 100 to avoid int overflow. Example:
            // total 2097275 and sent 1048576 give 104857600 / 2097275 = 49%. A total of 0 throws
            // DivideByZeroException.
            return SetOpResult(d => d.DeviceId == token, $"{Header.SendResultEnumMarkDc[(int)SendResultEnum.Ongoing]} {(long)sent * 100 / total}%");
        }

        public bool SendMessage_UpdateFileStopRequestEvent(string ip, BaseReq<UpdateFileStopReqData> req)
        {
            // Stop requests for file transfer, for update and for resource file all mark the
            // device as failed; the request body is not read.
            return SetOpResult(d => d.IP == ip, Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
        }

        public bool SendMessage_ReportUpdateStateRequestEvent(string ip, BaseReq<ReportUpdateStateReqData> req)
        {
            // The state reported by the device indexes the text table by its numeric
            // SendResultEnum value.
            return SetOpResult(d => d.IP == ip, Header.SendResultEnumMarkDc[(int)req.payload.data.updateState]);
        }

        public bool SendMessage_UpdateStopRequestEvent(string ip, BaseReq<UpdateStopReqData> req)
        {
            return SetOpResult(d => d.IP == ip, Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
        }

        public bool SendMessage_ResourceFileStopRequestEvent(string ip, BaseReq<ResourceFileStopReqData> req)
        {
            return SetOpResult(d => d.IP == ip, Header.SendResultEnumMarkDc[(int)SendResultEnum.Fail]);
        }
    }
}
