/*
 * Shows the live mixer state from MQTT messages on top of the base mixer control. When the
 * template is applied outside the designer, the control makes itself its own DataContext and
 * builds an ICClient for the topic of its LineNo. Each received message is deserialized into a
 * MixerState, and its three door and ram flags are copied into bindable properties. Those
 * properties raise PropertyChanged so the template's bindings redraw. Connection settings and
 * LineNo must therefore be set before the template is applied.
 */
using CommonControl;
using System;
using System.Windows;
using System.Windows.Controls;
using MonitorJsonFormat;
using Newtonsoft.Json;
using ICMQTT;
using System.ComponentModel;

namespace ScreenMonitor.MModule.cControl
{
    ///<summary>
    ///混合机   
    ///</summary>
    public class ccMixer : CommonControl.ccMixer, INotifyPropertyChanged
    {
        #region 属性定义
        /// <summary>
        /// Bindings subscribe here once DataContext is this control.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and the change is silently not reported.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        static ccMixer()
        {
            // Points the default style key at the base CommonControl.ccMixer type, so this
            // subclass reuses the base control's theme style and template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixer), new FrameworkPropertyMetadata(typeof(CommonControl.ccMixer)));
        }

        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(
                               "LineNo",
                               typeof(int),
                               typeof(ccMixer),
                               new UIPropertyMetadata(0));
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        /// <summary>
        /// IP, port, pwd and uid are copied into the client options once, when the template is
        /// applied. Later changes do not reach an existing client.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
                   "IP", typeof(string), typeof(ccMixer),
                               new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccMixer),
                        new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccMixer),
                        new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(
            "uid", typeof(string), typeof(ccMixer),
                        new PropertyMetadata(string.Empty));
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(
            "SubTopic", typeof(string), typeof(ccMixer),
                        new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccMixer),
                        new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        /// <summary>
        /// Holds the client created by the latest OnApplyTemplate call; each new template
        /// application replaces it with a new client.
        /// </summary>
        ICClient icmqttRealTime;
        bool releasedOnUnload;

        public ccMixer()
        {
            Loaded += ccMixer_Loaded;
            Unloaded += ccMixer_Unloaded;
        }

        private void ccMixer_Unloaded(object sender, RoutedEventArgs e)
        {
            if (icmqttRealTime != null)
            {
                ReleaseClient();
                releasedOnUnload = true;
            }
        }

        private void ccMixer_Loaded(object sender, RoutedEventArgs e)
        {
            if (releasedOnUnload)
            {
                releasedOnUnload = false;
                OnApplyTemplate();
            }
        }

        private void ReleaseClient()
        {
            if (icmqttRealTime == null)
                return;
            icmqttRealTime.MessageReceived -= icmqttSystem_MessageReceived;
            icmqttRealTime.Disconnected -= icmqttSystem_Disconnected;
            icmqttRealTime.Connected -= icmqttSystem_Connected;
            IDisposable disposable = icmqttRealTime as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            icmqttRealTime = null;
        }

        public override void OnApplyTemplate()
        {
           
            base.OnApplyTemplate();
            // In the designer no client is built, so the design surface shows the default false
            // states.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                try
                {
                    // Binds the template against this control, which is where the M_ properties
                    // below live.
                    this.DataContext = this;
                    ReleaseClient();
                    // A fresh GUID client id is made on every call. The topic is built from
                    // LineNo, so LineNo 3 gives "monitor/json/M/3/MixerState".
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid
                    }, string.Format("monitor/json/M/{0}/MixerState", LineNo));

                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                }
                catch (Exception ex)
                {
                    // A failure while building the client is logged and swallowed, so the control
                    // still displays, but it will receive no updates.
                    global::Common.Log.GetIns().WriteErrorLog(ex);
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
        #region  mixer
        /// <summary>
        /// The three flags start false, so the display shows every door and the ram as not reached
        /// until the first valid message arrives.
        /// </summary>
        private bool _M_RuJiaoMen = false;
        public bool M_RuJiaoMen
        {
            get { return _M_RuJiaoMen; }
            // PropertyChanged fires on every set, even when the value is unchanged, so each
            // message refreshes all three bindings.
            set { _M_RuJiaoMen = value;OnPropertyChanged("M_RuJiaoMen"); }
        }

        private bool _M_ShangDingShuan = false;
        public bool M_ShangDingShuan
        {
            get { return _M_ShangDingShuan; }
            set { _M_ShangDingShuan = value; OnPropertyChanged("M_ShangDingShuan"); }
        }

        private bool _M_PaiLiao = false;
        public bool M_PaiLiao
        {
            get { return _M_PaiLiao; }
            set { _M_PaiLiao = value; OnPropertyChanged("M_PaiLiao"); }
        }
        #endregion
        /// <summary>
        /// Runs for every payload the client delivers. Malformed JSON throws inside the try and is
        /// only logged, so one bad message leaves the last shown state in place.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {


                JsonSerializer js = new JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                // Newtonsoft returns null for an empty payload or a JSON null, and that case falls
                // through the null check below.
                object J2Job = js.Deserialize(new JsonTextReader(sr), typeof(MonitorJsonFormat.MixerState));


                MixerState Msg = J2Job as MixerState;


                if (Msg != null)
                {
                    // Each flag maps one-to-one: OpenDischargeDoorEnough goes to M_PaiLiao,
                    // FeedingDoorOpenEnough to M_RuJiaoMen, and TopRamUpEnough to
                    // M_ShangDingShuan. Fields missing from the JSON deserialize as false.
                    M_PaiLiao = Msg.OpenDischargeDoorEnough;
                    M_RuJiaoMen = Msg.FeedingDoorOpenEnough;
                    M_ShangDingShuan = Msg.TopRamUpEnough;  



                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }
        #endregion
    }
}
