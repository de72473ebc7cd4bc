/*
 * Shows the current local date and time: a background task rewrites two text properties about once
 * a second, and each change is announced through PropertyChanged to whatever is bound to this
 * control.
 */
using CommonControl;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccTime : Control, INotifyPropertyChanged
    {
        #region Fields
        private System.Threading.CancellationTokenSource _cts;
        #endregion

        #region DependencyProperty

        #endregion
        #region Notify
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Property

        private string _EquipDate;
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

        #endregion
        #region Constructor
        static ccTime()
        {
            // The default style is keyed to ccTime itself, so a ccTime style must be supplied for
            // the control to have a template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccTime), new FrameworkPropertyMetadata(typeof(ccTime)));
        }
        #endregion
        #region Event

        #endregion
        #region PrivateMethod
        #endregion
        #region PublicMethod
        /// <summary>
        /// Starts the clock once the control is initialized, outside the designer only, so design
        /// views get no running task.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                try
                {
                    // DataContext is set to this control so that bindings naming EquipDate and
                    // EquipTime resolve against it.
                    this.DataContext = this;
                    Action startClock = () =>
                    {
                    System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                    _cts = cts;
                    Task task = new Task(() =>
                    {
                        try
                        {
                            // Runs until the control is unloaded or an exception leaves the loop,
                            // and the empty catch below then ends the task without logging.
                            while (!cts.IsCancellationRequested)
                            {
                                DateTime time = DateTime.Now;

                                // In a custom format, / is the current culture's date separator
                                // and HH is the 24-hour clock, so 2:05:09 PM shows as 14:05:09.
                                EquipDate = time.ToString("yyyy/MM/dd");
                                EquipTime = time.ToString("HH:mm:ss");

                                // Sleeps one second between updates; as the loop drifts against
                                // the clock, a shown second can be skipped or repeated.
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        catch
                        {

                        }
                    });
                    task.Start();
                    };
                    startClock();
                    this.Unloaded += (s, args) => _cts.Cancel();
                    this.Loaded += (s, args) => { if (_cts.IsCancellationRequested) startClock(); };
                }
                catch (Exception er)
                {
                    Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
                }
            }
        }
        #endregion
    }
}
