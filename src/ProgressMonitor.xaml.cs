/*
 * Shows progress in a WPF window bound to a ProgressMonitorViewModel. Callers pass raw counts, and
 * the window turns them into a 0–100 percentage. The Cancel button and the close button both raise
 * CloseEvent and then close the window. Only Cancel sets the flag that isCanceled reports, so a
 * caller that polls can tell the two apart. The mouse handlers swap button templates looked up by
 * resource key.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Input;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using BrushConverter = System.Windows.Media.BrushConverter;
using WpfAppUpdate.Util;
using WpfAppUpdate.ViewModel;

namespace WpfAppUpdate
{
    /// <summary>
    /// ProgressMonitor.xaml 的交互逻辑
    /// </summary>
  
    public partial class ProgressMonitor : Window
    {

        /// <summary>
        /// Both invoke sites ignore the bool the handlers return, and do nothing when no handler is
        /// attached.
        /// </summary>
        public event Func<bool> CloseEvent;
        private ProgressMonitorViewModel viewModel = new ProgressMonitorViewModel();
        public ProgressMonitorViewModel ViewModel => viewModel;
        private int millisToDecideToPopup = 500;
        private int millisToPopup = 2000;
        private ProgressMonitor root;
        private MainWindow parentComponent;
        private string note;
        private object[] cancelOption;
        private object message;
        private long T0;
        private int min;
        private int max;
        private bool isCancel;
        /// <summary>
        /// This constructor sets no DataContext and no ProgressMaximum, so setProgress relies on
        /// the caller setting a maximum first.
        /// </summary>
        public ProgressMonitor()
        {
            this.InitializeComponent();
        }
        public ProgressMonitor(MainWindow parentComponent, object message, string note, int min, int max)
        {
            this.InitializeComponent();
            this.min = min;
            this.max = max;
            this.parentComponent = parentComponent;
            cancelOption = new object[1];
            this.message = message;
            this.note = note;
            // The bar always spans 0 to 100, because viewModel.Progress holds a percentage; the
            // raw total lives in ProgressMaximum instead.
            progress1.Maximum = 100;//Progress 为百分比
            progress1.Minimum = 0;
            // message must not be null, because ToString is called on it here.
            viewModel.Title = message.ToString();
            viewModel.Note = note;
            viewModel.ProgressMaximum = max;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// The bytes are copied into memory and the file reader is closed before decoding, so the
        /// bitmap reads from its own MemoryStream and not from the file.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage Load_pic(string pic_path)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(System.IO.File.Open(pic_path, System.IO.FileMode.Open));
            System.IO.FileInfo fi = new System.IO.FileInfo(pic_path);
            Byte[] imagebytes = br.ReadBytes((int)fi.Length);
            br.Close();
            System.Windows.Media.Imaging.BitmapImage pic = new System.Windows.Media.Imaging.BitmapImage();
            pic.BeginInit();
            pic.StreamSource = new System.IO.MemoryStream(imagebytes);
            pic.EndInit();
            return pic;
        }

        private void window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// CloseEvent handlers run before isCancel is set, so a handler that calls isCanceled still
        /// sees false.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CloseEvent?.Invoke();
            isCancel = true;
            this.Close();
        }
        private void min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Unlike Button_Click, this path leaves isCancel false, so isCanceled reports no
        /// cancellation after the window is closed this way.
        /// </summary>
        private void clo_Click(object sender, RoutedEventArgs e)
        {
            CloseEvent?.Invoke();
            this.Close();
        }
        /// <summary>
        /// 鼠标经过最小化按钮，更换按钮样式
        /// </summary>
    
        private void min_MouseEnter(object sender, MouseEventArgs e)
        {
            // FindResource throws if the key is missing, and `as` yields null if the resource is
            // not a ControlTemplate.
            btnMin.Template = this.FindResource("min_enter") as ControlTemplate;
        }
        /// <summary>
        /// 鼠标离开最小化按钮，还原按钮样式
        /// </summary>
      
        private void min_MouseLeave(object sender, MouseEventArgs e)
        {
            btnMin.Template = this.FindResource("min_leave") as ControlTemplate;
        }
        /// <summary>
        /// 鼠标左键按下最小化按钮，更换按钮样式
        /// </summary>
    
        private void min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnMin.Template = this.FindResource("min_down") as ControlTemplate;
        }
        /// <summary>
        /// 鼠标经过关闭按钮，更换按钮样式
        /// </summary>
      
        private void clo_MouseEnter(object sender, MouseEventArgs e)
        {
            clo.Template = this.FindResource("clo_enter") as ControlTemplate;
        }
        /// <summary>
        /// 鼠标离开关闭按钮，还原按钮样式
        /// </summary>
     
        private void clo_MouseLeave(object sender, MouseEventArgs e)
        {
            clo.Template = this.FindResource("clo_leave") as ControlTemplate;
        }
        /// <summary>
        /// 鼠标左键按下关闭按钮，更换按钮样式
        /// </summary>
        
        private void clo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            clo.Template = this.FindResource("clo_down") as ControlTemplate;
        }
        public void setMillisToDecideToPopup(int v)
        {
            this.millisToDecideToPopup = v;
        }
        /// <summary>
        /// The percentage ignores min and divides by the current maximum after multiplying by 100,
        /// e.g. v = 50 with a maximum of 200 gives 5000 / 200 = 25.
        /// </summary>
        public void setProgress(int v)
        {
            viewModel.Progress = v * 100 / viewModel.ProgressMaximum;
        }
        /// <summary>
        /// Only later setProgress calls use the new divisor; the percentage already shown is not
        /// recomputed.
        /// </summary>
        public void setProgressMaximum(int max)
        {
            viewModel.ProgressMaximum = max;
        }

        public void SetTitle(string str)
        {
            viewModel.Title = str;
        }



        public void setNote(string str)
        {
            viewModel.Note = str;
        }

        /// <summary>
        /// Returns true only after the Cancel button has been clicked, and nothing shown resets it.
        /// </summary>
        public bool isCanceled()
        {
            return isCancel;
        }
     }
}
