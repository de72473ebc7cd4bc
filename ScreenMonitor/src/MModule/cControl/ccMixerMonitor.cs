/*
 * Feeds the mixer readout template inherited from ccMixerRealValue with live values. When the
 * template is applied, the control becomes its own DataContext. It builds an ICClient from the IP,
 * port, pwd and uid dependency properties and a topic derived from LineNo. Each message text is
 * parsed as JSON into a MixerMonitor, and its readings are copied into the decimal properties
 * below. Each setter raises PropertyChanged, so the template's bindings refresh. Connection
 * settings and LineNo are read only when the template is applied, so they must be set before then.
 */
using ICMQTT;
using MonitorJsonFormat;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMixerMonitor
         : CommonControl.ccMixerRealValue, INotifyPropertyChanged
    {
        /// <summary>
        /// Line number placed into the topic in OnApplyTemplate; the default of 0 gives the topic
        /// monitor/json/M/0/ProcessRealTime.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
           typeof(int), typeof(ccMixerMonitor), new PropertyMetadata(0));
        public int LineNo
        {
            set { SetValue(LineNoProperty, value); }
            get { return (int)GetValue(LineNoProperty); }
        }

        /// <summary>
        /// Raised by every set and actual setter; the template's bindings listen to it because
        /// DataContext is this control.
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
        /// Backing fields hold the last received values and start at 0. A setter raises
        /// PropertyChanged even when the new value equals the old one.
        /// </summary>
        private decimal _SetTemp;
        public decimal SetTemp
        {
            get { return _SetTemp; }
            set { _SetTemp = value; OnPropertyChanged("SetTemp"); }
        }
        private decimal _ActTemp;
        public decimal ActTemp
        {
            get { return _ActTemp; }
            set { _ActTemp = value; OnPropertyChanged("ActTemp"); }
        }
        private decimal _SetPressure;
        public decimal SetPressure
        {
            get { return _SetPressure; }
            set { _SetPressure = value; OnPropertyChanged("SetPressure"); }
        }
        private decimal _ActPressure;
        public decimal ActPressure
        {
            get { return _ActPressure; }
            set { _ActPressure = value; OnPropertyChanged("ActPressure"); }
        }
        private decimal _SetSpeed;
        public decimal SetSpeed
        {
            get { return _SetSpeed; }
            set { _SetSpeed = value; OnPropertyChanged("SetSpeed"); }
        }
        private decimal _ActSpeed;
        public decimal ActSpeed
        {
            get { return _ActSpeed; }
            set { _ActSpeed = value; OnPropertyChanged("ActSpeed"); }
        }
        private decimal _SetTime;
        public decimal SetTime
        {
            get { return _SetTime; }
            set { _SetTime = value; OnPropertyChanged("SetTime"); }
        }
        private decimal _ActTime;
        public decimal ActTime
        {
            get { return _ActTime; }
            set { _ActTime = value; OnPropertyChanged("ActTime"); }
        }
        private decimal _SetCurrent;
        public decimal SetCurrent
        {
            get { return _SetCurrent; }
            set { _SetCurrent = value; OnPropertyChanged("SetCurrent"); }
        }
        private decimal _ActCurrent;
        public decimal ActCurrent
        {
            get { return _ActCurrent; }
            set { _ActCurrent = value; OnPropertyChanged("ActCurrent"); }
        }
        private decimal _ActPower;
        public decimal ActPower
        {
            get { return _ActPower; }
            set { _ActPower = value; OnPropertyChanged("ActPower"); }
        }
        private decimal _SetPower;
        public decimal SetPower
        {
            get { return _SetPower; }
            set { _SetPower = value; OnPropertyChanged("SetPower"); }
        }

        #region
        /// <summary>
        /// Connection settings are copied once into ClientOptions in OnApplyTemplate, so changing
        /// them later does not affect a client that already exists.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
           typeof(string), typeof(ccMixerMonitor), new PropertyMetadata(string.Empty));
        public string IP
        {
            set { SetValue(IPProperty, value); }
            get { return (string)GetValue(IPProperty); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
           typeof(int), typeof(ccMixerMonitor), new PropertyMetadata(0));
        public int port
        {
            set { SetValue(portProperty, value); }
            get { return (int)GetValue(portProperty); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
           typeof(string), typeof(ccMixerMonitor), new PropertyMetadata(string.Empty));
        public string pwd
        {
            set { SetValue(pwdProperty, value); }
            get { return (string)GetValue(pwdProperty); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
           typeof(string), typeof(ccMixerMonitor), new PropertyMetadata(string.Empty));
        public string uid
        {
            set { SetValue(uidProperty, value); }
            get { return (string)GetValue(uidProperty); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
           typeof(string), typeof(ccMixerMonitor), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            set { SetValue(SubTopicProperty, value); }
            get { return (string)GetValue(SubTopicProperty); }
        }
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
           typeof(string), typeof(ccMixerMonitor), new PropertyMetadata(string.Empty));
        public string format
        {
            set { SetValue(formatProperty, value); }
            get { return (string)GetValue(formatProperty); }
        }
        #endregion
        /// <summary>
        /// Null until OnApplyTemplate builds it outside design mode.
        /// </summary>
        ICClient icmqttRealTime;

        /// <summary>
        /// Points the default style key at ccMixerRealValue, so this subclass uses the base
        /// control's template and needs no style of its own.
        /// </summary>
        static ccMixerMonitor()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerMonitor),
                new FrameworkPropertyMetadata(typeof(CommonControl.ccMixerRealValue)));
        }
        /// <summary>
        /// Runs each time WPF applies the template. In design mode it returns before DataContext or
        /// any client is set up, so the designer opens no connection. Each call builds a new
        /// client, and the field then refers to the newest one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // Bindings in the inherited template resolve against this control's own properties.
            DataContext = this;
            try
            {
                // Example: LineNo 2 gives the topic monitor/json/M/2/ProcessRealTime. A fresh GUID
                // clientId gives each control a client id that no other instance shares.
                this.icmqttRealTime = new ICClient(new ClientOptions()
                {
                    clientId = Guid.NewGuid().ToString(),
                    IP = this.IP,
                    port = this.port,
                    pwd = this.pwd,
                    uid = this.uid
                }, string.Format("monitor/json/M/{0}/ProcessRealTime", LineNo));

                // Handlers are attached only after the constructor returns, so nothing the client
                // raises during construction reaches them.
                this.icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                this.icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                this.icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
            }
            catch (Exception ex)
            {
                // Any failure while building the client is logged and swallowed, and the control
                // keeps showing its initial zeros.
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Connection changes leave the shown values as they are.
        /// </summary>
        void icmqttSystem_Connected()
        {
        }

        void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Parses one message and copies its fields. Null text makes StringReader throw, and
        /// malformed JSON or mismatched field types make the serializer throw; both are logged, and
        /// the previous values stay on screen. Empty or "null" JSON gives a null result, which the
        /// type check skips.
        /// </summary>
        void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                var serializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                var obj = serializer.Deserialize(new JsonTextReader(sr), typeof(MixerMonitor));

                // Rejects a null result; any non-null result is already a MixerMonitor, because
                // that type was requested.
                if (obj is MixerMonitor)
                {
                    MixerMonitor mm = obj as MixerMonitor;
                    // Each assignment raises its own PropertyChanged, so bindings refresh one
                    // field at a time rather than as one batch.
                    this.SetTemp = mm.SetTemp;
                    this.ActTemp = mm.ActTemp;
                    this.SetPressure = mm.SetPressure;
                    this.ActPressure = mm.ActPressure;
                    this.SetSpeed = mm.SetSpeed;
                    this.ActSpeed = mm.ActSpeed;
                    this.SetTime = mm.SetTime;
                    this.ActTime = mm.ActTime;
                    this.ActCurrent = mm.ActCurrent;
                    this.SetCurrent = mm.SetCurrent;
                    this.ActPower = mm.ActPower;
                    this.SetPower = mm.SetPower;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
