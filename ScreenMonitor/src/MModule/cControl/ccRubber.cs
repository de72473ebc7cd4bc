/*
 * Feeds the rubber weighing and conveyor template inherited from CommonControl.ccRubber with live
 * states. OnApplyTemplate makes the control its own DataContext and builds an ICClient from the
 * connection properties and a RubberRealTime topic derived from LineNo. Each message is parsed as
 * JSON into a RubberRealTime. Its laser, scale, conveyor, discharge and barcode fields are copied
 * into the notifying properties below, which the template binds to. Connection settings and LineNo
 * are read only when the template is applied.
 */
using CommonControl;
using ICMQTT;
using MonitorJsonFormat;
using Newtonsoft.Json;
using ScreenMonitor.Common;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccRubber : CommonControl.ccRubber, INotifyPropertyChanged
    {
        /// <summary>
        /// Null until OnApplyTemplate builds it outside design mode.
        /// </summary>
        ICClient icmqttRealTime;
        /// <summary>
        /// The default of 0 gives the topic monitor/json/M/0/RubberRealTime.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
          typeof(int), typeof(ccRubber), new UIPropertyMetadata(0));
        public int LineNo
        {
            set { SetValue(LineNoProperty, value); }
            get { return (int)GetValue(LineNoProperty); }
        }

        #region
        /// <summary>
        /// Copied once into ClientOptions when the template is applied; changing it later does not
        /// affect the existing client.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
          typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public string IP
        {
            set { SetValue(IPProperty, value); }
            get { return (string)GetValue(IPProperty); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
           typeof(int), typeof(ccRubber), new PropertyMetadata(0));
        public int port
        {
            set { SetValue(portProperty, value); }
            get { return (int)GetValue(portProperty); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
           typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public string pwd
        {
            set { SetValue(pwdProperty, value); }
            get { return (string)GetValue(pwdProperty); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
           typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public string uid
        {
            set { SetValue(uidProperty, value); }
            get { return (string)GetValue(uidProperty); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
           typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            set { SetValue(SubTopicProperty, value); }
            get { return (string)GetValue(SubTopicProperty); }
        }
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
           typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public string format
        {
            set { SetValue(formatProperty, value); }
            get { return (string)GetValue(formatProperty); }
        }
        #endregion

        /// <summary>
        /// Every state setter raises this even when the value is unchanged, so the bound indicators
        /// refresh on each message.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Flags start false and text starts empty, so the template shows an idle, blank state
        /// until the first message arrives.
        /// </summary>
        private bool _ConveyorSValue = false;
        public bool ConveyorSValue
        {
            get { return _ConveyorSValue; }
            set { _ConveyorSValue = value; OnPropertyChanged("ConveyorSValue"); }
        }
        private bool _ScaleSensor = false;
        public bool ScaleSensor
        {
            get { return _ScaleSensor; }
            set { _ScaleSensor = value; OnPropertyChanged("ScaleSensor"); }
        }
        private bool _ScaleRun = false;
        public bool ScaleRun
        {
            get { return _ScaleRun; }
            set { _ScaleRun = value; OnPropertyChanged("ScaleRun"); }
        }
        private bool _ConveyorRun = false;
        public bool ConveyorRun
        {
            get { return _ConveyorRun; }
            set { _ConveyorRun = value; OnPropertyChanged("ConveyorRun"); }
        }
        private bool _DischargeVS = false;
        public bool DischargeVS
        {
            get { return _DischargeVS; }
            set { _DischargeVS = value; OnPropertyChanged("DischargeVS"); }
        }
        /// <summary>
        /// Holds the scale reading as text, produced by calling ToString on the received value.
        /// </summary>
        private string _ScaleValue = "";
        public string ScaleValue
        {
            get { return _ScaleValue; }
            set { _ScaleValue = value; OnPropertyChanged("ScaleValue"); }
        }
        private string _Barcode = "";
        public string Barcode
        {
            get { return _Barcode; }
            set { _Barcode = value; OnPropertyChanged("Barcode"); }
        }
        private bool _ConveyorPS = false;
        public bool ConveyorPS
        {
            get { return _ConveyorPS; }
            set { _ConveyorPS = value; OnPropertyChanged("ConveyorPS"); }
        }
        private bool _RubberPS = false;
        public bool RubberPS
        {
            get { return _RubberPS; }
            set { _RubberPS = value; OnPropertyChanged("RubberPS"); }
        }
        private bool _PaiLiao = false;
        public bool PaiLiao
        {
            get { return _PaiLiao; }
            set { _PaiLiao = value; OnPropertyChanged("PaiLiao"); }
        }
        /// <summary>
        /// Uses the base control's style key, so this subclass renders with
        /// CommonControl.ccRubber's template.
        /// </summary>
        static ccRubber()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRubber),
                   new FrameworkPropertyMetadata(typeof(CommonControl.ccRubber)));
        }
        /// <summary>
        /// In design mode it returns before any client exists. Each call builds a new client and
        /// attaches the handlers to it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            try
            {
                DataContext = this;
                // Example: LineNo 4 gives monitor/json/M/4/RubberRealTime. The GUID clientId is
                // different for every instance.
                this.icmqttRealTime = new ICClient(new ClientOptions()
                {
                    clientId = Guid.NewGuid().ToString(),
                    IP = this.IP,
                    port = this.port,
                    pwd = this.pwd,
                    uid = this.uid
                }, string.Format("monitor/json/M/{0}/RubberRealTime", LineNo));

                this.icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                this.icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                this.icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
            }
            catch (Exception ex)
            {
                // A failed client build is only logged; the control keeps its initial states.
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        void icmqttSystem_Connected()
        {
        }

        void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Null text makes StringReader throw, and malformed JSON or mismatched field types make
        /// the serializer throw; both are logged, and the previous states stay shown. Empty or
        /// "null" JSON gives a null result, which changes nothing.
        /// </summary>
        void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                var serializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                var obj = serializer.Deserialize(new JsonTextReader(sr), typeof(RubberRealTime));

                // Rejects a null result; any non-null result is already a RubberRealTime, because
                // that type was requested.
                if (obj is RubberRealTime)
                {
                    RubberRealTime mm = obj as RubberRealTime;
                    this.RubberPS = mm.RubberLaser;
                    this.ScaleValue = mm.ScaleValue.ToString();
                    this.Barcode = mm.RubberBarcode;
                    this.ConveyorPS = mm.DeliverRubberLaser;
                    // PaiLiao and DischargeVS both take the Discharge flag, so after each message
                    // the two hold the same value.
                    this.PaiLiao = mm.Discharge;
                    this.DischargeVS = mm.Discharge;
                    this.ConveyorSValue = mm.ConveyorSensor;
                    this.ScaleRun = mm.ScaleRun;
                    this.ScaleSensor = mm.ScaleSensor;
                    this.ConveyorRun = mm.ConveyorRun;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
