using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
    public class ccTime : Control, INotifyPropertyChanged
    {
        private string _EquipDate;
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

            if (!DesignerProperties.GetIsInDesignMode(this))//判断是否为设计器模式
            {
                try
                {
                    this.DataContext = this;

                    Task Tasktimer = new Task(() =>
                    {
                        try
                        {
                            while (true)
                            {
                                DateTime _time = DateTime.Now;
                                EquipDate = _time.ToString("yyyy/MM/dd");
                                EquipTime = _time.ToString("HH:mm:ss");
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        catch
                        { }

                    });

                    Tasktimer.Start();
                }
                catch
                {

                }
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
