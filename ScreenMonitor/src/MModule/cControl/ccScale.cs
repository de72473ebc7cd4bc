/*
 * Shows one weighing scale's live readings by turning each JSON message received on its real-time
 * topic into display values. When the template is applied outside the designer, the control sets
 * its DataContext to itself. It then binds the inherited ccPLScale display properties to the M_
 * properties, FanRun and DischargeValve, and builds an ICMQTT.ICClient from the connection
 * properties. Each message is deserialized into MonitorJsonFormat.ScaleRealTime and copied into
 * those properties, whose PropertyChanged events push the values through the bindings to the
 * display. The connection properties must hold their values before the template is applied,
 * because they are read only then.
 */
using CommonControl;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// Draws nothing of its own: everything it shows comes through the dependency properties
    /// inherited from ccPLScale, which are fed from the CLR properties declared below.
    /// </summary>
    public class ccScale : ccPLScale, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Created in OnApplyTemplate; each call there builds a new client with a new Guid client
        /// id and overwrites this reference.
        /// </summary>
        private ICMQTT.ICClient icmqttRealTime;
        #endregion

        #region DependencyProperty
        /// <summary>
        /// Line number placed in the first slot of the real-time topic; together with the inherited
        /// ScaleNo it selects which scale's messages this control receives.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
                                                                                               typeof(int),
                                                                                               typeof(ccScale),
                                                                                               new UIPropertyMetadata(0));

        /// <summary>
        /// IP, port, pwd and uid are copied into ICMQTT.ClientOptions once, in OnApplyTemplate, so
        /// setting them later does not reach an existing client.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
                                                                                  typeof(System.String),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
                                                                                  typeof(System.Int32),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata((System.Int32)0));

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
                                                                                  typeof(System.String),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
                                                                                  typeof(System.String),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata(System.String.Empty));
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
                                                                                  typeof(System.String),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
                                                                                  typeof(System.String),
                                                                                  typeof(ccScale),
                                                                                  new PropertyMetadata(System.String.Empty));
        #endregion
        #region Property
        /// <summary> 设备编号
        /// </summary>
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        /// <summary> IP地址
        /// </summary>
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        /// <summary> 端口号
        /// </summary>
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        /// <summary> 密码
        /// </summary>
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        /// <summary> 账户
        /// </summary>
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        /// <summary> 2022/9/13 订阅主题
        /// </summary>
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        ///<summary> 接收格式
        /// 
        /// </summary>

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        #endregion

        #region Notify
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, which must match a binding path set in
        /// OnApplyTemplate exactly; otherwise that display value never updates.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Constructor
        static ccScale()
        {
            // Points the default style key at ccPLScale, so this subclass is drawn with the base
            // class's default template rather than needing a style of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccScale), new FrameworkPropertyMetadata(typeof(ccPLScale)));
        }
        #endregion

        #region Event
        #endregion

        #region PrivateMethod
        #endregion

        #region PublicMethod
        /// <summary>
        /// Binds the display and creates the client when the template is applied; nothing is wired
        /// up before then.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Skipped in the designer, so opening the control there creates no client and sets no
            // bindings.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                try
                {
                    /*------------------------------------------------------
                        附属设备
                    -------------------------------------------------------*/
                    this.DataContext = this;
                    // With DataContext set to this control, each path below resolves against this
                    // control's own CLR properties; for example, WeighingValueProperty follows
                    // M_WeighingValue. Changes reach the display only through OnPropertyChanged.
                    this.SetBinding(WeighingValueProperty, "M_WeighingValue"); //计量值 
                    this.SetBinding(RelayWeighingValueProperty, "M_RelayWeighingValue"); //中秤计量值 
                    this.SetBinding(RecordedValueProperty, "M_RecordedValue"); //累计值
                    this.SetBinding(SettingValueProperty, "M_SettingValue"); //设定值 
                    this.SetBinding(ArrowToBucketProperty, "M_ArrowToBucket"); //进料箭头 
                    this.SetBinding(ArrowToMiddleBucketProperty, "M_ArrowToMiddleBucket"); //进中间料仓箭头 
                    this.SetBinding(ArrowToMixerProperty, "M_ArrowToMixer"); //出料箭头 
                    this.SetBinding(WeighingStateProperty, "M_WeighingState"); //计量秤状态 
                    this.SetBinding(ReweighingStateProperty, "M_ReweighingState"); //中间称状态 
                    this.SetBinding(TankNoProperty, "M_TankNo"); //料斗号 
                    this.SetBinding(MaterialNoProperty, "M_MaterialNo"); //物料编码 
                    this.SetBinding(MaterialNameProperty, "M_MaterialName"); //物料名称 
                    // The valve and blower states follow DischargeValve and FanRun, which are set
                    // straight from the message's DischargeValve and BlowerState fields.
                    this.SetBinding(ValveStateProperty, "DischargeValve");//阀门
                    this.SetBinding(BlowerStateProperty, "FanRun"); //风机 
                    // The topic carries the line and scale numbers: with LineNo 2 and ScaleNo 5 it
                    // is monitor/json/M/2/ScaleRealTime/5. The Guid client id is new on every
                    // call, so two of these controls never present the same id.
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/ScaleRealTime/{1}", this.LineNo, this.ScaleNo));
                    // Handlers are attached after construction; icmqttSystem_MessageReceived is
                    // where every reading enters the control.
                    icmqttRealTime.MessageReceived += new ICMQTT.ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                catch (Exception er)
                {
                    // Any exception while binding or creating the client is logged and swallowed,
                    // leaving the control showing its initial empty and false values.
                    Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
                }
            }
        }
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }
        private void icmqttSystem_Connected()
        {

        }
        private void icmqttSystem_Disconnected()
        {

        }
        /// <summary>
        /// Every field of the message overwrites its display value, so nothing from an earlier
        /// message is kept once a new one is read.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                //2.生成json数据 
                object jsonObject = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(MonitorJsonFormat.ScaleRealTime));
                var oScaleRealTime = jsonObject as MonitorJsonFormat.ScaleRealTime;
                // The deserializer returns null for an empty message or the JSON literal null;
                // then nothing is changed and the previous readings stay on display.
                if (oScaleRealTime != null)
                {
                    this.M_TankNo = oScaleRealTime.BucketNo;
                    this.M_MaterialNo = oScaleRealTime.MaterialNo;
                    this.M_MaterialName = oScaleRealTime.MaterialName;

                    // The readings become text through ToString; for a double that uses the
                    // current culture, so 12.5 shows as 12,5 where the comma is the decimal
                    // separator.
                    this.M_WeighingValue = oScaleRealTime.ScaleValue.ToString();
                    this.M_RelayWeighingValue = oScaleRealTime.MiddleScaleValue.ToString();
                    this.M_RecordedValue = oScaleRealTime.TotalMeteringValue.ToString();
                    this.M_SettingValue = oScaleRealTime.SetValue.ToString();
                    // The flags map by meaning, not by name: isSuction drives the arrow into the
                    // bucket, isDischarge the arrow to the middle bucket and isMiddleDischarge the
                    // arrow to the mixer. The two alarm flags set the scale states.
                    this.M_ArrowToBucket = oScaleRealTime.isSuction;
                    this.M_ArrowToMiddleBucket = oScaleRealTime.isDischarge;
                    this.M_ArrowToMixer = oScaleRealTime.isMiddleDischarge;
                    this.M_WeighingState = oScaleRealTime.ScaleAlarm;
                    this.M_ReweighingState = oScaleRealTime.MiddleScaleAlarm;
                    // These two setters raise PropertyChanged only when the value differs, while
                    // the M_ setters above raise it on every message even for an unchanged value.
                    this.FanRun = oScaleRealTime.BlowerState;
                    this.DischargeValve = oScaleRealTime.DischargeValve;
                }
            }
            catch (Exception er)
            {
                // Deserialization and assignment errors are logged; values assigned before the
                // failure stay, and the rest keep their earlier state.
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
            }
        }
        #endregion

        #region YZ

        /// <summary>
        /// Display value for WeighingValueProperty; like every M_ property here, its setter
        /// notifies without comparing, so each message refreshes the bound display.
        /// </summary>
        private string _M_WeighingValue = "";
        //计量值
        public string M_WeighingValue
        {
            set
            {
                _M_WeighingValue = value;
                OnPropertyChanged("M_WeighingValue");
            }
            get { return _M_WeighingValue; }
        }

        private string _M_RelayWeighingValue = "";
        //中秤计量值
        public string M_RelayWeighingValue
        {
            set
            {
                _M_RelayWeighingValue = value;
                OnPropertyChanged("M_RelayWeighingValue");
            }
            get { return _M_RelayWeighingValue; }
        }

        private string _M_RecordedValue = "";
        //累计值
        public string M_RecordedValue
        {
            set
            {
                _M_RecordedValue = value;
                OnPropertyChanged("M_RecordedValue");
            }
            get { return _M_RecordedValue; }
        }

        private string _M_SettingValue = "";
        //设定值
        public string M_SettingValue
        {
            set
            {
                _M_SettingValue = value;
                OnPropertyChanged("M_SettingValue");
            }
            get { return _M_SettingValue; }
        }

        private bool _M_ArrowToBucket = false;
        //进料箭头
        public bool M_ArrowToBucket
        {
            set
            {
                _M_ArrowToBucket = value;
                OnPropertyChanged("M_ArrowToBucket");
            }
            get { return _M_ArrowToBucket; }
        }

        private bool _M_ArrowToMiddleBucket = false;
        //进中间料仓箭头
        public bool M_ArrowToMiddleBucket
        {
            set
            {
                _M_ArrowToMiddleBucket = value;
                OnPropertyChanged("M_ArrowToMiddleBucket");
            }
            get { return _M_ArrowToMiddleBucket; }
        }

        private bool _M_ArrowToMixer = false;
        //出料箭头
        public bool M_ArrowToMixer
        {
            set
            {
                _M_ArrowToMixer = value;
                OnPropertyChanged("M_ArrowToMixer");
            }
            get { return _M_ArrowToMixer; }
        }
        /// <summary>
        /// Copied from the message's ScaleAlarm flag and shown through WeighingStateProperty.
        /// </summary>
        private bool _M_WeighingState = false;
        //计量秤状态
        public bool M_WeighingState
        {
            set
            {
                _M_WeighingState = value;
                OnPropertyChanged("M_WeighingState");
            }
            get { return _M_WeighingState; }
        }

        /// <summary>
        /// Copied from the message's MiddleScaleAlarm flag and shown through
        /// ReweighingStateProperty.
        /// </summary>
        private bool _M_ReweighingState = false;
        //中间称状态
        public bool M_ReweighingState
        {
            set
            {
                _M_ReweighingState = value;
                OnPropertyChanged("M_ReweighingState");
            }
            get { return _M_ReweighingState; }
        }

        /// <summary>
        /// Set from the message's BucketNo and shown through TankNoProperty.
        /// </summary>
        private string _M_TankNo = "";
        //料斗号
        public string M_TankNo
        {
            set
            {
                _M_TankNo = value;
                OnPropertyChanged("M_TankNo");
            }
            get { return _M_TankNo; }
        }

        private string _M_Stock = "";
        //料斗库存
        public string M_Stock
        {
            set
            {
                _M_Stock = value;
                OnPropertyChanged("M_Stock");
            }
            get { return _M_Stock; }
        }

        private string _M_MaterialNo = "";
        //物料编码
        public string M_MaterialNo
        {
            set
            {
                _M_MaterialNo = value;
                OnPropertyChanged("M_MaterialNo");
            }
            get { return _M_MaterialNo; }
        }

        private string _M_MaterialName = "";
        //物料名称
        public string M_MaterialName
        {
            set
            {
                _M_MaterialName = value;
                OnPropertyChanged("M_MaterialName");
            }
            get { return _M_MaterialName; }
        }

        /// <summary>
        /// Blower running state behind BlowerStateProperty; the equality check keeps repeated
        /// identical messages from raising PropertyChanged.
        /// </summary>
        private bool _FanRun = false;
        public bool FanRun
        {
            set
            {
                if (_FanRun != value)
                {
                    _FanRun = value;
                    OnPropertyChanged("FanRun");
                }
            }
            get { return _FanRun; }
        }

        /// <summary>
        /// Discharge valve state behind ValveStateProperty, guarded the same way as FanRun.
        /// </summary>
        private bool _DischargeValve = false;
        public bool DischargeValve
        {
            set
            {
                if (_DischargeValve != value)
                {
                    _DischargeValve = value;
                    OnPropertyChanged("DischargeValve");
                }
            }
            get { return _DischargeValve; }
        }
        #endregion

    }
}
