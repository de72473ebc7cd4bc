/*
 * Shows up to three scale tabs from its own template: PATH_mainScaleTab, PATH_rubberScaleTab and
 * PATH_mixerScaleTab. When the template is applied, it writes a display label built from LineNo
 * and reads the MonitorScale settings. A tab flag of "Y" makes that tab visible, and tabShow picks
 * which visible tab is selected. All of this happens once per template application, so LineNo and
 * MonitorScale must be set before then.
 */
using ScreenMonitor.Common;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMonitorScales : Control, INotifyPropertyChanged
    {
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
          typeof(int), typeof(ccMonitorScales), new UIPropertyMetadata(0));
        public int LineNo
        {
            set { SetValue(LineNoProperty, value); }
            get { return (int)GetValue(LineNoProperty); }
        }
        /// <summary>
        /// Display label filled in by OnApplyTemplate; for example, LineNo 3 gives "#3". It does
        /// not follow later LineNo changes.
        /// </summary>
        public static readonly DependencyProperty LineNoStrProperty = DependencyProperty.Register("LineNoStr",
            typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string LineNoStr
        {
            set { SetValue(LineNoStrProperty, value); }
            get { return (string)GetValue(LineNoStrProperty); }
        }

        #region
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
          typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string IP
        {
            set { SetValue(IPProperty, value); }
            get { return (string)GetValue(IPProperty); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
           typeof(int), typeof(ccMonitorScales), new PropertyMetadata(0));
        public int port
        {
            set { SetValue(portProperty, value); }
            get { return (int)GetValue(portProperty); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
           typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string pwd
        {
            set { SetValue(pwdProperty, value); }
            get { return (string)GetValue(pwdProperty); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
           typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string uid
        {
            set { SetValue(uidProperty, value); }
            get { return (string)GetValue(uidProperty); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
           typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            set { SetValue(SubTopicProperty, value); }
            get { return (string)GetValue(SubTopicProperty); }
        }
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
           typeof(string), typeof(ccMonitorScales), new PropertyMetadata(string.Empty));
        public string format
        {
            set { SetValue(formatProperty, value); }
            get { return (string)GetValue(formatProperty); }
        }
        /// <summary>
        /// The default MonitorScaleModel is created once, at registration, and shared by every
        /// instance that does not set its own. Its flags therefore apply to all such controls.
        /// </summary>
        public static readonly DependencyProperty MonitorScaleProperty = DependencyProperty.Register("MonitorScale",
           typeof(MonitorScaleModel), typeof(ccMonitorScales), new PropertyMetadata(new MonitorScaleModel()));
        public MonitorScaleModel MonitorScale
        {
            set { SetValue(MonitorScaleProperty, value); }
            get { return (MonitorScaleModel)GetValue(MonitorScaleProperty); }
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Ties the control to a style keyed on its own type; that template must contain the three
        /// named TabItem parts.
        /// </summary>
        static ccMonitorScales()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMonitorScales),
                   new FrameworkPropertyMetadata(typeof(ccMonitorScales)));
        }


        /// <summary>
        /// Tabs whose flag is not exactly "Y" are left untouched and keep whatever Visibility and
        /// selection the template gave them. The comparisons are ordinal, so "y" does not count.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                LineNoStr = "#" + LineNo;
                // GetTemplateChild returns null when a part is missing or is not a TabItem. This
                // matters only when the matching flag is "Y": the access below then throws, the
                // error is logged, and the remaining tabs are not processed.
                TabItem main = GetTemplateChild("PATH_mainScaleTab") as TabItem;
                TabItem rubber = GetTemplateChild("PATH_rubberScaleTab") as TabItem;
                TabItem mixer = GetTemplateChild("PATH_mixerScaleTab") as TabItem;
                if (MonitorScale.mainShow == "Y")
                {
                    main.Visibility = Visibility.Visible;
                    // tabShow "1" selects main, "2" rubber and "3" mixer. For example, tabShow "2"
                    // with all flags "Y" leaves rubber selected and main and mixer unselected. Any
                    // other value sets IsSelected to false on every shown tab.
                    main.IsSelected = MonitorScale.tabShow == "1" ? true : false;
                }
                if (MonitorScale.rubberShow == "Y")
                {
                    rubber.Visibility = Visibility.Visible;
                    rubber.IsSelected = MonitorScale.tabShow == "2" ? true : false;
                }
                if (MonitorScale.mixerShow == "Y")
                {
                    mixer.Visibility = Visibility.Visible;
                    mixer.IsSelected = MonitorScale.tabShow == "3" ? true : false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
