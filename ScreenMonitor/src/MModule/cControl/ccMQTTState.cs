/*
 * Shows whether the broker link is up by swapping an image. When the template is applied, the
 * control becomes its own DataContext. It creates an ICClient from the IP, port, pwd and uid
 * properties with no topic, only to watch its Connected and Disconnected events. Those handlers
 * queue an image change on the dispatcher that sets ImageSourceMqtt to the connect or disconnect
 * picture. Until the first event, the control shows the connect image taken from resources.
 */
using ICMQTT;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMQTTState : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in OnApplyTemplate; the control keeps it only for its connection events.
        /// </summary>
        ICClient icmqttRealTime;
        #region
        /// <summary>
        /// The default image is converted once, at registration, from the connect bitmap resource.
        /// All instances share it until a handler replaces it.
        /// </summary>
        public static readonly DependencyProperty ImageSourceMqttProperty = DependencyProperty.Register("ImageSourceMqtt",
         typeof(ImageSource), typeof(ccMQTTState), new PropertyMetadata(CommonControl.UserClass.BConverterB.BitmapToBitmapSource(Properties.Resources.connect)));
        public ImageSource ImageSourceMqtt
        {
            set { SetValue(ImageSourceMqttProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceMqttProperty); }
        }

        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
          typeof(string), typeof(ccMQTTState), new PropertyMetadata(string.Empty));
        public string IP
        {
            set { SetValue(IPProperty, value); }
            get { return (string)GetValue(IPProperty); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
           typeof(int), typeof(ccMQTTState), new PropertyMetadata(0));
        public int port
        {
            set { SetValue(portProperty, value); }
            get { return (int)GetValue(portProperty); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
           typeof(string), typeof(ccMQTTState), new PropertyMetadata(string.Empty));
        public string pwd
        {
            set { SetValue(pwdProperty, value); }
            get { return (string)GetValue(pwdProperty); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
           typeof(string), typeof(ccMQTTState), new PropertyMetadata(string.Empty));
        public string uid
        {
            set { SetValue(uidProperty, value); }
            get { return (string)GetValue(uidProperty); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
           typeof(string), typeof(ccMQTTState), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            set { SetValue(SubTopicProperty, value); }
            get { return (string)GetValue(SubTopicProperty); }
        }
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
           typeof(string), typeof(ccMQTTState), new PropertyMetadata(string.Empty));
        public string format
        {
            set { SetValue(formatProperty, value); }
            get { return (string)GetValue(formatProperty); }
        }
        #endregion
        private ImageSource _MqttStateImg = CommonControl.UserClass.BConverterB.BitmapToBitmapSource(Properties.Resources.connect);
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public ImageSource MqttStateImg
        {
            get { return _MqttStateImg; }
            // Freezing makes the image read-only so it can be used from any thread. A null value
            // throws here, before any notification is raised.
            set
            {
                _MqttStateImg = value;
                _MqttStateImg.Freeze();
                OnPropertyChanged("MqttStateImg");
            }
        }
        static ccMQTTState()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMQTTState),
                   new FrameworkPropertyMetadata(typeof(ccMQTTState)));
        }

        /// <summary>
        /// Design mode returns early, so the designer neither changes DataContext nor opens a
        /// connection.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            try
            {
                this.DataContext = this;
                // clientId is a fresh GUID for each control, so two instances never share a client
                // id.
                ClientOptions options = new ClientOptions();
                options.clientId = Guid.NewGuid().ToString();
                options.IP = IP;
                options.port = port;
                options.pwd = pwd;
                options.uid = uid;
                icmqttRealTime = new ICClient(options);
                icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        void icmqttSystem_Connected()
        {
            // A dependency property must be set on the thread that owns the control, so the change
            // is queued with BeginInvoke and the handler returns without waiting. Queued changes
            // run in order, so after a burst of events the last one decides the image.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ImageSourceMqtt = new BitmapImage(new Uri("../Images/connect.png", UriKind.Relative));
            }));
        }
        void icmqttSystem_Disconnected()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Uses the same relative-URI pattern as the connect image, so both pictures must
                // sit in the same Images folder.
                ImageSourceMqtt = new BitmapImage(new Uri("../Images/disconnect.png", UriKind.Relative));
            }));
        }
    }
}
