/*
 * Feeds a run-state button with live line status from the message feed. When its template is
 * applied outside the designer, it becomes its own DataContext and binds the base class's AM,
 * Ready, Running, Pause and error dependency properties to its own notifying CLR properties. It
 * then creates a client whose topic is built from LineNo and ControlType. Each incoming JSON
 * message is parsed as a RealTimeSystem and copied into those CLR properties, whose
 * PropertyChanged events push the values through the bindings to the inherited visuals. LineNo,
 * ControlType and the connection settings are read only once, in OnApplyTemplate, so they must be
 * set before the template is applied.
 */
namespace ScreenMonitor.MModule.cControl
{
    using ICMQTT;
    using MonitorJsonFormat;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;

    public class ccRun : CommonControl.ccSRun, INotifyPropertyChanged
    {
        public ScaleRealTime scaleRealTimes;

        /// <summary>
        /// Set in OnApplyTemplate. The field keeps the client and its event subscriptions
        /// referenced by the control. It stays null in the designer or when construction threw.
        /// </summary>
        private ICClient icmqttRealTime = null;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// LineNo and ControlType together select the topic. ControlType is appended straight after
        /// "RunButton" with no separator.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(
            "LineNo", typeof(int), typeof(ccRun), new UIPropertyMetadata(0)
            );

        /// <summary>
        /// Raises the event synchronously on the calling thread. The bindings created in
        /// OnApplyTemplate listen for these property names.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public static readonly DependencyProperty ControlTypeProperty = DependencyProperty.Register(
          "ControlType", typeof(string), typeof(ccRun), new UIPropertyMetadata("")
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
            "IP", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty)
            );

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccRun), new PropertyMetadata(0)
            );

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty)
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
            "uid", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty)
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
            "SubTopic", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty)
            );

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty)
            );

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }


        static ccRun()
        {
            // The default style key is the base type ccSRun rather than this class, so this
            // subclass reuses the base class's default template and needs no style of its own.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRun), new FrameworkPropertyMetadata(typeof(CommonControl.ccSRun)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer only the base call runs, so no client is created and every state
            // keeps its false default.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // DataContext must be this before the SetBinding calls. They give only a path,
                    // so the source is taken from the DataContext, and these paths name the CLR
                    // properties declared below.
                    this.DataContext = this;
                    this.SetBinding(CommonControl.ccSRun.AMStateProperty, "AM");
                    this.SetBinding(CommonControl.ccSRun.ReadyStateProperty, "Ready");
                    this.SetBinding(CommonControl.ccSRun.RunningStateProperty, "Running");
                    this.SetBinding(CommonControl.ccSRun.PauseStateProperty, "Pause");
                    // PLCError and PCError are both bound to the single Error property, which the
                    // message handler sets to the OR of the two flags. The two error visuals are
                    // therefore always on or off together.
                    this.SetBinding(CommonControl.ccSRun.PLCErrorProperty, "Error");
                    this.SetBinding(CommonControl.ccSRun.PCErrorProperty, "Error");
                    //系统实时信息
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid,
                    }, string.Format("monitor/json/M/{0}/RunButton{1}", LineNo, ControlType));
                    // The client above is given a topic from string.Format: LineNo 2 and
                    // ControlType "Ready" give "monitor/json/M/2/RunButtonReady". A fresh Guid as
                    // clientId means two control instances never share an id.
                    icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    // Connected is wired with the same parameterless DisconnectedEventHandler
                    // delegate type as Disconnected.
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception ex)
                {
                    // Any failure is only logged, and the control receives no updates from then
                    // on.
                    Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Only defers to the base. All wiring waits for OnApplyTemplate, by which time the
        /// XAML-set properties are in place.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Connection changes cause no visible change, and after a disconnect the control keeps
        /// showing the last values it received.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Each setter raises PropertyChanged every time, even when the value is unchanged, and
        /// that re-pushes the value through its binding.
        /// </summary>
        private bool _AM = false;
        public bool AM
        {
            get { return _AM; }
            set
            {
                _AM = value;
                this.OnPropertyChanged("AM");
            }
        }
        private bool _Ready = false;
        public bool Ready
        {
            get { return _Ready; }
            set
            {
                _Ready = value;
                this.OnPropertyChanged("Ready");
            }
        }
        private bool _Running = false;
        public bool Running
        {
            get { return _Running; }
            set
            {
                _Running = value;
                this.OnPropertyChanged("Running");
            }
        }
        private bool _Pause = false;
        public bool Pause
        {
            get { return _Pause; }
            set
            {
                _Pause = value;
                this.OnPropertyChanged("Pause");
            }
        }
        private bool _Error = false;
        public bool Error
        {
            get { return _Error; }
            set
            {
                _Error = value;
                this.OnPropertyChanged("Error");
            }
        }
        /// <summary>
        /// Deserializes the whole message as a RealTimeSystem. A JSON null yields null and leaves
        /// every state unchanged. Malformed JSON throws, is logged, and also keeps the previous
        /// states.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                object o = serializer.Deserialize(new JsonTextReader(sr), typeof(RealTimeSystem));
                RealTimeSystem systemReal = o as RealTimeSystem;
                if (systemReal != null)
                {
                    // AM takes the Auto flag and Running takes the Measurement flag. Each setter
                    // fires its own notification in turn.
                    this.AM = systemReal.Auto;
                    this.Ready = systemReal.Ready;
                    this.Running = systemReal.Measurement;
                    this.Pause = systemReal.Pause;
                    // For example, PLCError true and PCError false give Error true. Error is
                    // cleared only when both flags are false.
                    this.Error = systemReal.PLCError || systemReal.PCError;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
