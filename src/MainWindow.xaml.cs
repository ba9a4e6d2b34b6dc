/*
 * Hosts the main window's code-behind. It makes the view model the DataContext, fills the
 * device-type combo boxes, and builds an HTTP upgrade object and a UDP message object on the local
 * IP, passing their events to the view model. Each "select all" header checkbox is kept in step
 * with the row checks: when a row checkbox loads or is clicked, the checked DeviceInfo items in
 * mydg are recounted into dataGridCheckedCount, then the sync methods set their header's
 * IsChecked. The isNotAllClicl flag lets the Unchecked handler tell such a sync apart from a
 * header click. Picking another IP rebuilds both transport objects, and closing the window
 * disposes them and raises ExitEvent.
 */
using ComFun;
using Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfAppUpdate.ComEnum;
using WpfAppUpdate.Model;
using WpfAppUpdate.Server;
using WpfAppUpdate.Transfer.Models;
using WpfAppUpdate.Util;
using WpfAppUpdate.ViewModel;

namespace WpfAppUpdate
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// /数据源
        /// </summary>
        private MainWindowViewModel mainWindowViewModel;
        /// <summary>
        /// Read from the window resource "mainWindowModelData" with `as`, so it is null if that
        /// resource is not a MainWindowModel; the reset handler writes the search filters into it.
        /// </summary>
        private MainWindowModel mainWindowModel;
        public MainWindowViewModel MainWindowViewModel
        {
            get 
            {
                return mainWindowViewModel;
            }
        }
        public MainWindowModel MainWindowModel
        {
            get
            {
                return mainWindowModel;
            }
        }
        /// <summary>
        /// UDP
        /// </summary>
        private Send_Message send_Message;
        /// <summary>
        /// UDP
        /// </summary>
        public Send_Message SendMessage
        {
            get
            {
                return send_Message;
            }
        }

        /// <summary>
        /// tcp
        /// </summary>
        private HttpUpgrade httpUpgrade;
        /// <summary>
        /// tcp
        /// </summary>
        public HttpUpgrade HttpUpgrade
        {
            get
            {
                return httpUpgrade;
            }
        }
        /// <summary>
        /// tabItem页面选中索引
        /// </summary>
        private int tabItemSelectedIndex = 0;
        /// <summary>
        /// dataGrid选中数量
        /// </summary>
        public int dataGridCheckedCount = 0;
        /// <summary>
        /// 监听全选框是否点击
        /// </summary>
        private bool isNotAllClicl = false;
        /// <summary>
        /// Order matters here: InitializeComponent must run before named controls and Resources are
        /// touched, and Header.localIp must hold the current IP before HttpUpgrade is built on it.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            mainWindowViewModel = new MainWindowViewModel();
            this.DataContext = mainWindowViewModel;
            //绑定classMode 可用在： window主窗体里调用主窗体数据dataGrid用
            mainWindowViewModel.MainWindow = this;
            //获取MainWindowModel类型数据
            mainWindowModel = this.Resources["mainWindowModelData"] as MainWindowModel;
            //默认语言，须在下拉列表填充前生效
            mainWindowViewModel.LanguageIndex = (int)LanguageTypeEnum.ZH_CN;

            // ItemsSource and Tag get the same list object, so either one leads back to the full
            // list of entries.
            cboProgramSearchDeviceType.ItemsSource = Header.ConnectTypeEnumMarkList;
            cboProgramSearchDeviceType.Tag = Header.ConnectTypeEnumMarkList;

            cboResourceSearchDeviceType.ItemsSource = Header.ConnectTypeEnumMarkList;
            cboResourceSearchDeviceType.Tag = Header.ConnectTypeEnumMarkList;

            cboAccessSearchDeviceType.ItemsSource = Header.ConnectTypeEnumMarkList;
            cboAccessSearchDeviceType.Tag = Header.ConnectTypeEnumMarkList;

            cboDeviceModel.ItemsSource = Header.ConnectTypeEnumMarkList;
            cboDeviceModel.Tag = Header.ConnectTypeEnumMarkList;

            cboDeviceUpgradeType.ItemsSource = Header.CboDeviceUpgradeTypeEnumMarkList;
            cboDeviceUpgradeType.Tag = Header.CboDeviceUpgradeTypeEnumMarkList;

            // Puts a key-0 entry with the localized "all" text ahead of the upgrade-type entries;
            // with N upgrade types the detail filter shows N+1 choices, key 0 first.
            string strAll = LanguageCache.ReadResxBystrKey("lang2023040307");//全部
            List<KeyValuePair<int, string>> keyValueAllDeviceList = new List<KeyValuePair<int, string>>() { new KeyValuePair<int, string>(0, strAll) };
            keyValueAllDeviceList.AddRange(Header.CboDeviceUpgradeTypeEnumMarkList);
            cboDetailDeviceModel.ItemsSource = keyValueAllDeviceList;
            cboDetailDeviceModel.Tag = keyValueAllDeviceList;

            //默认配置
            myTabControl.SelectedIndex = 1;

            // The shared Header.localIp is what both the drop-down refresh and the HttpUpgrade
            // constructor rely on, so it is set first.
            Header.localIp = mainWindowViewModel.CurrentIP;
            // Calls the drop-down handler directly to fill the IP list and select the current IP,
            // without firing the IP switch logic.
            cboLocalIP_DropDownOpened(cboLocalIP, EventArgs.Empty);
            httpUpgrade = new HttpUpgrade(Header.localIp, 8501);
            httpUpgrade.NotifyTransferProcessEvent += mainWindowViewModel.HttpUpgrade_NotifyTransferProcessEvent;

            // The same four subscriptions are repeated in cboLocalIP_SelectionChanged, both the
            // removal and the re-adding, so any event added here must be added there too.
            send_Message = Send_Message.CreateInstance(8500, 8600);      
            send_Message.UpdateFileStopRequestEvent += mainWindowViewModel.SendMessage_UpdateFileStopRequestEvent;
            send_Message.ReportUpdateStateRequestEvent += mainWindowViewModel.SendMessage_ReportUpdateStateRequestEvent;
            send_Message.UpdateStopRequestEvent += mainWindowViewModel.SendMessage_UpdateStopRequestEvent;
            send_Message.ResourceFileStopRequestEvent += mainWindowViewModel.SendMessage_ResourceFileStopRequestEvent;         
            this.Loaded += MainWindow_Loaded;
            // Closing always goes through NotifyExit, which disposes both transports before
            // raising ExitEvent.
            this.Closed += (sender, e) => NotifyExit();
        }
        /// <summary>
        /// A missing AppName or Version key yields null, which string concatenation treats as
        /// empty, so the title may be just a space or one of the two values.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string AppName = ConfigurationManager.AppSettings["AppName"];
            string Version = ConfigurationManager.AppSettings["Version"];
            this.Title = AppName + " " + Version;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 每个列表项加载完成之后调用该方法：来设置全选框状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Recounts from zero over every item instead of adjusting by one, so the total stays
            // right however many row checkboxes load. Example: 5 items, 5 checked gives 5 == Count
            // and the header is checked; 4 checked leaves it unchecked.
            dataGridCheckedCount = 0;
            for (int i = 0; i < mydg.Items.Count; i++)
            {
                // The cast throws if an item is not a DeviceInfo; the null check only skips null
                // items.
                DeviceInfo? item = (DeviceInfo)mydg?.Items[i];
                if (item != null && item.IsCheck)
                {
                    dataGridCheckedCount++;
                }
            }
            // All three sync calls run, but each one acts only when its own page or tab is the
            // active one, so just the visible header changes.
            TabControlItemSelectedIndex();
            ProgramAllCheckBox();
            PwdALLCheckBox();
        }
        /// <summary>
        /// tabItem页面切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Queues the update on the dispatcher, so it runs after the current selection event
            // handling has returned.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tabItemSelectedIndex = ResourceTabControl.SelectedIndex;
                TabControlItemSelectedIndex();
            }));
        }
        /// <summary>
        ///全选框状态
        /// </summary>
        public void TabControlItemSelectedIndex()
        {
            // The tab index is matched against ResourceUpdateTypeEnum values, so the tab order in
            // ResourceTabControl must match those integers; an index with no case does nothing.
            switch (tabItemSelectedIndex)
            {
                //地址簿
                case (int)ResourceUpdateTypeEnum.AddressBook:
                    AddresBookAllCheckBox();
                    break;
                //开机logo
                case (int)ResourceUpdateTypeEnum.Logo:
                    LogoAllCheckBox();
                    break;
                //开机画面
                case (int)ResourceUpdateTypeEnum.StartScreen:
                    StartScreenAllCheckBox();
                    break;
                //屏保
                case (int)ResourceUpdateTypeEnum.ScreenSaver:
                    ScreenSaverAllCheckBox();
                    break;
                //壁纸
                case (int)ResourceUpdateTypeEnum.Wallpaper:
                    WallpaperAllCheckBox();
                    break;
                //响铃
                case (int)ResourceUpdateTypeEnum.Bell:
                    BellAllCheckBox();
                    break;
                //Config
                case (int)ResourceUpdateTypeEnum.ConfigFile:
                    ConfigFileAllCheckBox();
                    break;
                case (int)ResourceUpdateTypeEnum.SmartHomeConfigFile:
                    SmartHomeConfigFileAllCheckBox();
                    break;
                case (int)ResourceUpdateTypeEnum.EuphonyNameList:
                    NameListAllCheckBox();
                    break;
            }

        }
        /// <summary>
        /// 程序升级涉及的页面
        /// </summary>
        public void ProgramAllCheckBox()
        {
            // Searches mydg's visual tree, header included, and yields null while the header
            // template is not yet realized.
            CheckBox? ProgramAllCheckBox = GetVisualChild<CheckBox>(mydg, v => v.Name == "ProgramAllCheckBox");
            // The flag is raised before IsChecked is set so that any Unchecked event caused by
            // this assignment is seen as a sync and not a header click.
            isNotAllClicl = true;
            if (ProgramAllCheckBox != null && mainWindowViewModel.OpTypeTabIndex == (int)OperateTypeEnum.UpdateProgram)
            {
                // With an empty grid, 0 == 0, so the header shows as checked.
                ProgramAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 参数设置->密码配置涉及的页面
        /// </summary>
        public void PwdALLCheckBox()
        {
            // The header is found under myPwdConfig, but its state follows the counts of mydg.
            CheckBox? PwdALLCheckBox = GetVisualChild<CheckBox>(myPwdConfig, v => v.Name == "PwdALLCheckBox");
            isNotAllClicl = true;
            if (PwdALLCheckBox != null && mainWindowViewModel.OpTypeTabIndex == (int)OperateTypeEnum.WaitPasswordConfig)
            {
                PwdALLCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 地址簿涉及的页面
        /// </summary>
        private void AddresBookAllCheckBox()
        {
            CheckBox? AddresBookAllCheckBox = GetVisualChild<CheckBox>(AddresBookDataGrid, v => v.Name == "AddresBookAllCheckBox");
            isNotAllClicl = true;
            // The tab index is checked again, so a direct call for an inactive tab leaves the
            // header alone.
            if (AddresBookAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.AddressBook)
            {
                bool isCheck = dataGridCheckedCount == mydg.Items.Count;
                // Writes only when the value differs; a null (indeterminate) IsChecked never
                // equals a bool, so it is always replaced.
                if (isCheck != AddresBookAllCheckBox.IsChecked)
                {
                    AddresBookAllCheckBox.IsChecked = isCheck;

                }
            }
        }
        /// <summary>
        /// 开机logo涉及的页面
        /// </summary>
        private void LogoAllCheckBox()
        {
            // Same pattern as the address-book sync: find the named header in its own grid, mark
            // the change as a sync, and set it only while its tab is selected.
            CheckBox? LogoAllCheckBox = GetVisualChild<CheckBox>(LogoDataGrid, v => v.Name == "LogoAllCheckBox");
            isNotAllClicl = true;
            if (LogoAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.Logo)
            {
                LogoAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 开机画面涉及的页面
        /// </summary>
        private void StartScreenAllCheckBox()
        {
            CheckBox? StartScreenAllCheckBox = GetVisualChild<CheckBox>(StartScreenDataGrid, v => v.Name == "StartScreenAllCheckBox");
            isNotAllClicl = true;
            if (StartScreenAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.StartScreen)
            {
                StartScreenAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 屏保涉及的页面
        /// </summary>
        private void ScreenSaverAllCheckBox()
        {
            // Screen-saver header sync, following the same find, flag and compare pattern as the
            // other tabs.
            CheckBox? ScreenSaverAllCheckBox = GetVisualChild<CheckBox>(ScreenSaverDataGrid, v => v.Name == "ScreenSaverAllCheckBox");
            isNotAllClicl = true;
            if (ScreenSaverAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.ScreenSaver)
            {
                ScreenSaverAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 壁纸涉及的页面
        /// </summary>
        private void WallpaperAllCheckBox()
        {
            CheckBox? WallpaperAllCheckBox = GetVisualChild<CheckBox>(WallpaperDataGrid, v => v.Name == "WallpaperAllCheckBox");
            isNotAllClicl = true;
            if (WallpaperAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.Wallpaper)
            {
                WallpaperAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 响铃涉及的页面
        /// </summary>
        private void BellAllCheckBox()
        {
            CheckBox? BellAllCheckBox = GetVisualChild<CheckBox>(BellDataGrid, v => v.Name == "BellAllCheckBox");
            isNotAllClicl = true;
            if (BellAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.Bell)
            {
                BellAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// config文件：config涉及的页面
        /// </summary>
        private void ConfigFileAllCheckBox()
        {
            // Config-file header sync; like the others it compares against mydg's item count and
            // dataGridCheckedCount.
            CheckBox? ConfigFileAllCheckBox = GetVisualChild<CheckBox>(ConfigFileDataGrid, v => v.Name == "ConfigFileAllCheckBox");
            isNotAllClicl = true;
            if (ConfigFileAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.ConfigFile)
            {
                ConfigFileAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }

        /// <summary>
        /// 智能家居config文件涉及的页面
        /// </summary>
        private void SmartHomeConfigFileAllCheckBox()
        {
            CheckBox? SmartHomeConfigFileAllCheckBox = GetVisualChild<CheckBox>(SmartHomeConfigFileDataGrid, v => v.Name == "SmartHomeConfigFileAllCheckBox");
            isNotAllClicl = true;
            if (SmartHomeConfigFileAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.SmartHomeConfigFile)
            {
                SmartHomeConfigFileAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        /// <summary>
        /// 联系人涉及的页面
        /// </summary>
        private void NameListAllCheckBox()
        {
            // Name-list header sync, taken when the tab index equals EuphonyNameList.
            CheckBox? NameListAllCheckBox = GetVisualChild<CheckBox>(NameListDataGrid, v => v.Name == "NameListAllCheckBox");
            isNotAllClicl = true;
            if (NameListAllCheckBox != null && tabItemSelectedIndex == (int)ResourceUpdateTypeEnum.EuphonyNameList)
            {
                NameListAllCheckBox.IsChecked = dataGridCheckedCount == mydg.Items.Count;
            }
        }
        //全选按钮点击事件
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            // Same recount as CheckBox_Loaded_1, but the cast has no null guard, and the program
            // header is synced before the resource tab.
            dataGridCheckedCount = 0;
            for (int i = 0; i < mydg.Items.Count; i++)
            {
                DeviceInfo item = (DeviceInfo)mydg.Items[i];
                if (item.IsCheck)
                {
                    dataGridCheckedCount++;
                }
            }
            ProgramAllCheckBox();
            TabControlItemSelectedIndex();
            PwdALLCheckBox();
            
        }
        /// <summary>
        /// 查找控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent">父级控件</param>
        /// <param name="predicate">委托方法 true为找到控件，false为未找到控件</param>
        /// <returns></returns>
        public T? GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            // Depth-first search. The children of a node that already is a T but fails the
            // predicate are never searched, so a match nested inside another T is missed. It
            // returns the first match found, or null when there is none.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject v = VisualTreeHelper.GetChild(parent, i);
                T? child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v, predicate);
                    if (child != null)
                    {
                        return child;
                    }
                }
                else if (predicate(child))
                {
                    return child;
                }
            }
            return null;
        }
        /// <summary>
        /// 选中全选勾选框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // A header check is a real select-all, so the sync flag is cleared before the rows are
            // changed.
            isNotAllClicl = false;
            // Tag must hold the grid to act on; a null Tag returns, and any other type makes the
            // cast throw.
            DataGrid myDataGrid = (DataGrid)(sender as CheckBox).Tag;
            if (myDataGrid == null)
            {
                return;
            }
            // Rows that virtualization has not generated have no container, so their data is
            // changed directly; realized rows are changed through the checkbox in column 0, which
            // must therefore be the checkbox column.
            for (int i = 0; i < myDataGrid.Items.Count; i++)
            {
                //DataGridRow代表每行
                DataGridRow rowData = (DataGridRow)myDataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (rowData == null)
                {
                    ((DeviceInfo)myDataGrid.Items[i]).IsCheck = true;//虚拟化未生成的行直接选中数据
                    continue;
                }
                FrameworkElement checkBoxColumn = myDataGrid.Columns[0].GetCellContent(rowData) as FrameworkElement;
                //从0列里获取复选框控件
                GetVisualChild(checkBoxColumn);
            }
        }
        /// <summary>
        /// 解除选中全选勾选框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox? ProgramAllCheckBox = sender as CheckBox;
            // An uncheck caused by a sync while the grid is only partly checked leaves the rows
            // alone and resets the flag. Example: 5 items with 3 checked gives 5 != 3 and 3 != 0,
            // so it returns. With 0 checked, or with the flag cleared by a header click, every row
            // is unchecked.
            if (mydg.Items.Count != dataGridCheckedCount && dataGridCheckedCount != 0 && isNotAllClicl)
            {
                isNotAllClicl = false;
                return;
            }
            DataGrid myDataGrid = (DataGrid)ProgramAllCheckBox.Tag;
            if (myDataGrid == null)
            {
                return;
            }
            for (int i = 0; i < myDataGrid.Items.Count; i++)
            {
                // As in CheckBox_Checked, rows without a container are changed on the data and
                // realized rows through the checkbox in column 0.
                DataGridRow rowData = (DataGridRow)myDataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (rowData == null)
                {
                    ((DeviceInfo)myDataGrid.Items[i]).IsCheck = false;//虚拟化未生成的行直接取消数据
                    continue;
                }
                FrameworkElement checkBoxColumn = myDataGrid.Columns[0].GetCellContent(rowData) as FrameworkElement;
                CancelVisualChild(checkBoxColumn);
            }
        }
        /// <summary>
        /// 查找控件选中状态
        /// </summary>
        /// <param name="parent"></param>
        public void GetVisualChild(DependencyObject parent)
        {
            // At each level the children are visited in order until a CheckBox child is found;
            // that one is checked and the loop stops. The subtrees of earlier non-CheckBox
            // siblings are all searched on the way, and a CheckBox's own children are never
            // entered.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject v = VisualTreeHelper.GetChild(parent, i);
                CheckBox? child = v as CheckBox;
                if (child == null)
                {
                    GetVisualChild(v);
                }
                else
                {
                    child.IsChecked = true;
                    break;
                }
            }
        }
        /// <summary>
        /// 查找控件未选中状态
        /// </summary>
        /// <param name="parent"></param>
        public void CancelVisualChild(DependencyObject parent)
        {
            // Mirror of the overload above: the same walk, but it sets IsChecked to false.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject v = VisualTreeHelper.GetChild(parent, i);
                CheckBox? child = v as CheckBox;
                if (child == null)
                {
                    CancelVisualChild(v);
                }
                else
                {
                    child.IsChecked = false;
                    break;
                }
            }
        }


        /// <summary>
        /// The handler is detached while the items and selection are replaced, so the refresh
        /// cannot trigger a transport restart. If CurrentIP is not in the new list, no item is
        /// selected.
        /// </summary>
        private void cboLocalIP_DropDownOpened(object sender, EventArgs e)
        {
            //刷新本机IP列表时不触发切换，并保持选中当前IP
            cboLocalIP.SelectionChanged -= cboLocalIP_SelectionChanged;
            cboLocalIP.ItemsSource = LocalIPHelper.GetLocalIPString();
            cboLocalIP.SelectedItem = mainWindowViewModel.CurrentIP;
            cboLocalIP.SelectionChanged += cboLocalIP_SelectionChanged;
        }
        //select ip
        private void cboLocalIP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing selected, or the same IP again, returns early, so re-selecting the current
            // IP after a refresh rebuilds nothing. Example: list [a, b] with current a; picking b
            // updates Header.localIp and CurrentIP, then rebuilds both transports.
            ComboBox? cbo = sender as ComboBox;
            string? ip = cbo.SelectedItem as string;
            if (ip == null || ip.Equals(mainWindowViewModel.CurrentIP))
            {
                return;
            }
            Header.localIp = ip;
            mainWindowViewModel.CurrentIP = ip;
            // The old HttpUpgrade is disposed before its replacement is created on the new IP with
            // the same port.
            if (httpUpgrade != null)
            {
                httpUpgrade.Dispose();
            }
            httpUpgrade = new HttpUpgrade(Header.localIp, 8501);
            httpUpgrade.NotifyTransferProcessEvent += mainWindowViewModel.HttpUpgrade_NotifyTransferProcessEvent;
            // The view-model handlers are detached before Dispose, and a new instance gets the
            // same ports and subscriptions.
            if (send_Message != null)
            {
                send_Message.UpdateFileStopRequestEvent -= mainWindowViewModel.SendMessage_UpdateFileStopRequestEvent;
                send_Message.ReportUpdateStateRequestEvent -= mainWindowViewModel.SendMessage_ReportUpdateStateRequestEvent;
                send_Message.UpdateStopRequestEvent -= mainWindowViewModel.SendMessage_UpdateStopRequestEvent;
                send_Message.ResourceFileStopRequestEvent -= mainWindowViewModel.SendMessage_ResourceFileStopRequestEvent;

                send_Message.Dispose();
            }
            send_Message = Send_Message.CreateInstance(8500, 8600);   
            send_Message.UpdateFileStopRequestEvent += mainWindowViewModel.SendMessage_UpdateFileStopRequestEvent;
            send_Message.ReportUpdateStateRequestEvent += mainWindowViewModel.SendMessage_ReportUpdateStateRequestEvent;
            send_Message.UpdateStopRequestEvent += mainWindowViewModel.SendMessage_UpdateStopRequestEvent;
            send_Message.ResourceFileStopRequestEvent += mainWindowViewModel.SendMessage_ResourceFileStopRequestEvent;
        }

        /// <summary>
        /// The bool returned by the handler is ignored by NotifyExit.
        /// </summary>
        public event Func<bool>? ExitEvent;

        /// <summary>
        /// The fields are not cleared after Dispose, so a second call disposes the same objects
        /// again.
        /// </summary>
        public void NotifyExit()
        {
            if (httpUpgrade != null)
            {
                httpUpgrade.Dispose();
            }
            if (send_Message != null)
            {
                send_Message.Dispose();
            }
            if (ExitEvent != null)
            {
                ExitEvent();
            }
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
        //重置：
        //1.重置机型为全部
        //2.重置升级类型为全部
        private void OnResettingClick(object sender, RoutedEventArgs e)
        {
            // Empty strings reset the filters, then the panels swap back to the detail view;
            // Hidden still keeps each panel's layout space.
            mainWindowModel.SearchUpgradeType = "";
            mainWindowModel.SearchDeviceType = "";
            UpgradeInfoDockPanel.Visibility = Visibility.Hidden;
            UpgradeDetailDockPanel.Visibility = Visibility.Visible;
        }

        //查看版本型号列表
        private void ShowUpgradeInfoDockPanelClick(object sender, RoutedEventArgs e)
        {
            // Reverse of the reset swap: the info panel is shown and the detail panel is hidden.
            UpgradeInfoDockPanel.Visibility = Visibility.Visible;
            UpgradeDetailDockPanel.Visibility = Visibility.Hidden;
        }
        private void DataGridLoadingRow(object sender, DataGridRowEventArgs e)
        {

        }

        /// <summary>
        /// The box shows either the masked Password or RealPassword; typed text that exactly equals
        /// the masked value is never stored as RealPassword.
        /// </summary>
        private void txtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            //显示掩码时不改写明文
            if (txtPassword.Text != MainWindowViewModel.Password)
            {
                MainWindowViewModel.RealPassword = txtPassword.Text;
            }
        }

        private void CheckBoxCheckedPasswordView(object sender, RoutedEventArgs e)
        {
            // All three view checkboxes are set so they stay in step. Setting an IsChecked that
            // already has the same value raises no event, so any handler re-entry stops once each
            // box has changed.
            txtPassword.Text = MainWindowViewModel.RealPassword;

            CheckBoxPasswordView.IsChecked = true;
            CheckBoxProgramPasswordView.IsChecked = true;
            CheckBoxResourcePasswordView.IsChecked = true;
        }


        private void CheckBoxUncheckedPasswordView(object sender, RoutedEventArgs e)
        {
            // Puts the masked value back in the box; txtPassword_TextChanged sees it equals
            // Password and leaves RealPassword unchanged.
            txtPassword.Text = MainWindowViewModel.Password;

            CheckBoxPasswordView.IsChecked = false;
            CheckBoxProgramPasswordView.IsChecked = false;
            CheckBoxResourcePasswordView.IsChecked = false;
        }
        //configuration_tool升级配置工具
        private void MenuItemConfigurationToolClick(object sender, RoutedEventArgs e)
        {
            // Header.LanguageType is cast to LanguageToWebTypeEnum, so the two enums must share
            // integer values. The enum is formatted as its name and appended as "lang=" to the
            // Hyperlink setting, and a missing setting leaves just the "lang=" part.
            // UseShellExecute = true makes the shell open the string with its default handler.
            string? url = ConfigurationManager.AppSettings["Hyperlink"];
            LanguageToWebTypeEnum languageToWebType = (LanguageToWebTypeEnum)Header.LanguageType;
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(string.Format("{0}lang={1}", url, languageToWebType)) { UseShellExecute = true });
        }
    }
}
