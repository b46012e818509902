using System.ComponentModel;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// Progress of the automatic calibration: each test step adds a task, each finished step
    /// completes one; progressCounter (0-100) is bound to CalibrationProgressBar.
    /// </summary>
    public class ProgressClass : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int tasks = 0;
        private int completed = 0;

        public int progressCounter { get { return tasks == 0 ? 0 : completed * 100 / tasks; } }

        public void addTask()
        {
            lock (this) { tasks++; }
            OnPropertyChanged("progressCounter");
        }

        public void addComplete()
        {
            lock (this) { completed++; }
            OnPropertyChanged("progressCounter");
        }

        public void resetProgress()
        {
            lock (this) { tasks = 0; completed = 0; }
            OnPropertyChanged("progressCounter");
        }

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
