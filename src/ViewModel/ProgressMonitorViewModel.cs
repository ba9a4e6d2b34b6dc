/*
 * Holds the title, note and progress values that a progress window binds to. Every setter stores
 * the value and raises PropertyChanged with the property's name, even when the value is unchanged.
 */
using System.ComponentModel;

namespace WpfAppUpdate.ViewModel
{
    /// <summary>
    /// 进度窗口的数据源
    /// </summary>
    public class ProgressMonitorViewModel : INotifyPropertyChanged
    {
        private string title;
        private string note;
        private int progress;
        private int progressMaximum;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // Names passed here must match the property names exactly, or bound controls do not
            // refresh.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        public string Note
        {
            get { return note; }
            set { note = value; OnPropertyChanged("Note"); }
        }

        /// <summary>
        /// 百分比
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set { progress = value; OnPropertyChanged("Progress"); }
        }

        /// <summary>
        /// Nothing ties Progress to this value: Progress is not clamped to it or to the range 0 to
        /// 100.
        /// </summary>
        public int ProgressMaximum
        {
            get { return progressMaximum; }
            set { progressMaximum = value; OnPropertyChanged("ProgressMaximum"); }
        }
    }
}
