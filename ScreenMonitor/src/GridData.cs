/*
 * Clock model for binding. Each instance starts its own background task, which writes the current
 * date and time as strings every second. Each write raises PropertyChanged, so bound views
 * refresh.
 */
using ICMQTT;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ScreenMonitor
{
    public class GridData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private string _EquipDate;
        private string _EquipTime;

        public GridData()
        {
            try
            {
                // The loop never exits on its own and lives for as long as the process does. Any
                // exception ends the loop and is discarded by the empty catch, which leaves the
                // last values in place.
                Task task = new Task(new Action(() => {
                    try
                    {
                        while (true)
                        {
                            DateTime dt = DateTime.Now;
                            // In .NET format strings "/" is replaced by the current culture's date
                            // separator. "HH" gives a 24-hour value.
                            EquipDate = dt.ToString("yyyy/MM/dd");
                            EquipTime = dt.ToString("HH:mm:ss");
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch { }
                }));
                task.Start();     
            }
            catch { }
        }
        public string EquipDate
        {
            get { return _EquipDate; }
            set { _EquipDate = value; OnPropertyChanged("EquipDate"); }
        }

        public string EquipTime
        {
            get { return _EquipTime; }
            set { _EquipTime = value; OnPropertyChanged("EquipTime"); }
        }
    }
}
