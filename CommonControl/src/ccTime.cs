/*
 * Shows the current local date and time. Once loaded, it starts a background loop that writes
 * formatted date and time strings into EquipDate and EquipTime about once per second, raising
 * PropertyChanged for each. The loop is cancelled when the control is unloaded. The control makes
 * itself its own DataContext, so template bindings to those two properties resolve against this
 * instance.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
    public class ccTime : Control, INotifyPropertyChanged
    {
        private string _EquipDate;
        private CancellationTokenSource _clockCts;
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        static ccTime()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccTime), new FrameworkPropertyMetadata(typeof(ccTime)));
        }

        #region 控件加载
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // In the designer no DataContext is set and no clock starts.
            if (!DesignerProperties.GetIsInDesignMode(this))//判断是否为设计器模式
            {
                try
                {
                    this.DataContext = this;

                    this.Loaded += (s, args) => StartClock();
                    this.Unloaded += (s, args) => StopClock();
                }
                catch
                {

                }
            }
        }

        private void StartClock()
        {
            // Stopping first means a repeated Loaded event replaces the running loop instead of
            // starting a second one beside it.
            StopClock();
            CancellationTokenSource cts = new CancellationTokenSource();
            _clockCts = cts;
            // The loop captures this local token, not the field, so an old loop whose source was
            // cancelled and replaced still sees its own cancellation.
            CancellationToken token = cts.Token;

            Task Tasktimer = new Task(() =>
            {
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        DateTime _time = DateTime.Now;
                        // The "/" in the format is the culture's date separator, and HH is the
                        // 24-hour clock, so 2 PM shows as 14:00:00.
                        EquipDate = _time.ToString("yyyy/MM/dd");
                        EquipTime = _time.ToString("HH:mm:ss");
                        // Cancellation is checked only between sleeps, so a stopped loop may
                        // finish one more pass, up to about a second later.
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                catch
                { }

            });

            Tasktimer.Start();
        }

        private void StopClock()
        {
            if (_clockCts != null)
            {
                _clockCts.Cancel();
                _clockCts = null;
            }
        }
        #endregion

        public string EquipDate
        {
            get { return _EquipDate; }
            set
            {
                _EquipDate = value;
                OnPropertyChanged("EquipDate");
            }
        }

        private string _EquipTime;
        public string EquipTime
        {
            get { return _EquipTime; }
            set
            {
                _EquipTime = value;
                OnPropertyChanged("EquipTime");
            }
        }
    }
}
