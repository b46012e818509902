using System.ComponentModel;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Progress of a run made of tasks: addTask announces one, addComplete finishes one, and
    /// progressCounter (bound to a progress bar, 0..100) is the finished share in percent. The
    /// calibration thread calls it while the page's binding reads it.
    /// </summary>
    public class ProgressClass : INotifyPropertyChanged
    {
        private readonly object sync = new object();
        private int tasks;
        private int completed;

        public event PropertyChangedEventHandler PropertyChanged;

        public int progressCounter
        {
            get
            {
                lock (sync)
                {
                    return tasks == 0 ? 0 : completed * 100 / tasks;
                }
            }
        }

        public void addTask()
        {
            lock (sync)
            {
                tasks++;
            }
            OnPropertyChanged();
        }

        public void addComplete()
        {
            lock (sync)
            {
                if (completed < tasks)
                    completed++;
            }
            OnPropertyChanged();
        }

        public void resetProgress()
        {
            lock (sync)
            {
                tasks = 0;
                completed = 0;
            }
            OnPropertyChanged();
        }

        private void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("progressCounter"));
        }
    }
}
