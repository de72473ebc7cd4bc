/*
 * Drives a two-state image display from the remote flag in the line's status feed. When its
 * template is applied outside the designer, the control becomes its own DataContext and binds the
 * inherited ccImageState Value property to its Remote property. It then creates a client using the
 * same RunButton topic pattern as the run-state control. Every message is parsed as a
 * RealTimeSystem, and only its Remote flag is kept while the other status fields are ignored.
 * LineNo, ControlType and the connection settings are read once, when the template is applied.
 */
namespace ScreenMonitor.MModule.cControl
{
    using CommonControl;
    using ICMQTT;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;

    public class ccSImageState : ccImageState, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the client created in OnApplyTemplate. It is null in the designer or when
        /// construction failed.
        /// </summary>
        private ICClient icmqttRealTime = null;

        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(
            "LineNo", typeof(int), typeof(ccSImageState), new UIPropertyMetadata(0)
            );

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// ControlType is appended straight after "RunButton" in the topic, so it must match the
        /// exact topic the messages are sent on.
        /// </summary>
        public static readonly DependencyProperty ControlTypeProperty = DependencyProperty.Register(
            "ControlType", typeof(string), typeof(ccSImageState), new UIPropertyMetadata("")
            );

        /// <summary>
        /// 线别
        /// </summary>
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set
            {
                SetValue(LineNoProperty, value);
            }
        }

        /// <summary>
        /// 控件类型：AM Ready Running Pause
        /// </summary>
        public string ControlType
        {
            get { return (string)GetValue(ControlTypeProperty); }
            set
            {
                SetValue(ControlTypeProperty, value);
            }
        }

        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
            "IP", typeof(string), typeof(ccSImageState), new PropertyMetadata(string.Empty)
            );

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccSImageState), new PropertyMetadata(0)
            );

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccSImageState), new PropertyMetadata(string.Empty)
            );

        /// <summary>
        /// Mqtt属性密码
        /// </summary>
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(
            "uid", typeof(string), typeof(ccSImageState), new PropertyMetadata(string.Empty)
            );

        /// <summary>
        /// Mqtt用户属性
        /// </summary>
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(
            "SubTopic", typeof(string), typeof(ccSImageState), new PropertyMetadata(string.Empty)
            );

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccSImageState), new PropertyMetadata(string.Empty)
            );

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        /// <summary>
        /// The setter raises PropertyChanged every time. Through the binding to Value, this is the
        /// only path by which incoming messages change the image.
        /// </summary>
        public bool Remote { get { return _Remote; } set { _Remote = value; this.OnPropertyChanged("Remote"); } }
        bool _Remote = false;

        static ccSImageState()
        {
            // Keyed to the base type ccImageState, so its default template is reused.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSImageState), new FrameworkPropertyMetadata(typeof(CommonControl.ccImageState)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer nothing is wired, so Remote stays false.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // DataContext must be set first, because the Value binding names only the path
                    // "Remote".
                    this.DataContext = this;
                    this.SetBinding(CommonControl.ccImageState.ValueProperty, "Remote");
                    //系统实时信息
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid,
                    }, string.Format("monitor/json/M/{0}/RunButton{1}", LineNo, ControlType));
                    // LineNo 1 and ControlType "AM" give "monitor/json/M/1/RunButtonAM". A ccRun
                    // with the same LineNo and ControlType gets the same topic and parses the same
                    // RealTimeSystem messages.
                    icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception ex)
                {
                    // Failures are only logged, and Remote then never changes from its current
                    // value.
                    Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Connection changes do nothing visible, and the last Remote value stays shown.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// A JSON null gives null and leaves Remote unchanged. Malformed JSON throws, is logged,
        /// and also leaves Remote as it was.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                object o = serializer.Deserialize(new JsonTextReader(sr), typeof(MonitorJsonFormat.RealTimeSystem));
                MonitorJsonFormat.RealTimeSystem systemReal = o as MonitorJsonFormat.RealTimeSystem;
                if (systemReal != null)
                {
                    this.Remote = systemReal.Remote;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
