/*
 * Two WPF custom controls for a line panel. ccCurrentExcel is a templated control whose dependency
 * properties carry display values and layout. ccCurrentProduction reuses the same default style
 * and adds broker connection properties, plus plain properties that raise PropertyChanged. When
 * its template is applied, ccCurrentProduction becomes its own DataContext and creates a client
 * for its line's topic. For each message, it deserializes the JSON into a RubberModel and copies
 * the fields into those notifying properties, which bindings against the control can then read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// Has no visual tree of its own; it looks like whatever style is found under its type key.
    /// </summary>
    public class ccCurrentExcel : Control
    {


        /// <summary>
        /// Every string property defaults to "", so a binding never sees null unless null is set
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty IsHeadProperty =
           DependencyProperty.Register("IsHead", typeof(bool), typeof(ccCurrentExcel), new UIPropertyMetadata(false));
        public static readonly DependencyProperty TitleProperty =
         DependencyProperty.Register("Title", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        public static readonly DependencyProperty WorkOrderNoProperty =
         DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        /// <summary>
        /// The default of 0 star means a row or column sized with it receives no share of the
        /// remaining space.
        /// </summary>
        public static readonly DependencyProperty LineGridLengthProperty =
         DependencyProperty.Register("LineGridLength", typeof(GridLength), typeof(ccCurrentExcel), new UIPropertyMetadata(new GridLength(0, GridUnitType.Star)));

        public static readonly DependencyProperty FormulaNoProperty =
         DependencyProperty.Register("FormulaNo", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        public static readonly DependencyProperty FormulaNameProperty =
         DependencyProperty.Register("FormulaName", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        public static readonly DependencyProperty BatchProperty =
         DependencyProperty.Register("Batch", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        public static readonly DependencyProperty CurrentBatchProperty =
         DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));
        public static readonly DependencyProperty CurrentSectionProperty =
         DependencyProperty.Register("CurrentSection", typeof(string), typeof(ccCurrentExcel), new UIPropertyMetadata(""));


        /// <summary>
        /// Points the default style key at this type, so WPF looks up a theme style for
        /// ccCurrentExcel instead of using the style inherited from Control.
        /// </summary>
        static ccCurrentExcel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCurrentExcel), new FrameworkPropertyMetadata(typeof(ccCurrentExcel)));
        }

        public bool IsHead
        {
            get { return (bool)GetValue(IsHeadProperty); }
            set { SetValue(IsHeadProperty, value); }
        }
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public string WorkOrderNo
        {
            get { return (string)GetValue(WorkOrderNoProperty); }
            set { SetValue(WorkOrderNoProperty, value); }
        }
        public GridLength LineGridLength
        {
            get { return (GridLength)GetValue(LineGridLengthProperty); }
            set { SetValue(LineGridLengthProperty, value); }
        }

        public string FormulaNo
        {
            get { return (string)GetValue(FormulaNoProperty); }
            set { SetValue(FormulaNoProperty, value); }
        }
        public string FormulaName
        {
            get { return (string)GetValue(FormulaNameProperty); }
            set { SetValue(FormulaNameProperty, value); }
        }
        public string Batch
        {
            get { return (string)GetValue(BatchProperty); }
            set { SetValue(BatchProperty, value); }
        }
        public string CurrentBatch
        {
            get { return (string)GetValue(CurrentBatchProperty); }
            set { SetValue(CurrentBatchProperty, value); }
        }
        public string CurrentSection
        {
            get { return (string)GetValue(CurrentSectionProperty); }
            set { SetValue(CurrentSectionProperty, value); }
        }
    }

    /// <summary>
    /// Combines the base dependency properties with CLR properties that raise PropertyChanged.
    /// Incoming data goes only into the CLR properties.
    /// </summary>
    public class ccCurrentProduction : ccCurrentExcel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Values start at "" and 0, so the view shows blanks and zeros until the first message
        /// arrives.
        /// </summary>
        private string _FormulaNos = "";
        private int _Batchs = 0;
        private int _CurrentBatchs = 0;
        private string _FormulaNames = "";
        private int _CurrentSections = 0;

        /// <summary>
        /// FormulaNos, Batchs, CurrentBatchs, FormulaNames and CurrentSections are separate from
        /// the base FormulaNo, Batch, CurrentBatch, FormulaName and CurrentSection. The message
        /// handler writes only these plural ones and never touches the base properties.
        /// </summary>
        public string FormulaNos
        {
            get { return _FormulaNos; }
            set { _FormulaNos = value; OnPropertyChanged("FormulaNos"); }
        }

        public int Batchs
        {
            get { return _Batchs; }
            set { _Batchs = value; OnPropertyChanged("Batchs"); }
        }

        public int CurrentBatchs
        {
            get { return _CurrentBatchs; }
            set { _CurrentBatchs = value; OnPropertyChanged("CurrentBatchs"); }
        }

        public string FormulaNames
        {
            get { return _FormulaNames; }
            set { _FormulaNames = value; OnPropertyChanged("FormulaNames"); }
        }
        public int CurrentSections
        {
            get { return _CurrentSections; }
            set { _CurrentSections = value; OnPropertyChanged("CurrentSections"); }
        }


        /// <summary>
        /// LineNo is inserted into the subscription topic, so it must be set before the template is
        /// applied; with the default 0, the topic uses 0.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty =
         DependencyProperty.Register("LineNo", typeof(int), typeof(ccCurrentProduction), new UIPropertyMetadata(0));


        /// <summary>
        /// These connection values are copied into ClientOptions once, in OnApplyTemplate. Changing
        /// them later does not affect the client that already exists.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
        DependencyProperty.Register("IP", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty portProperty =
        DependencyProperty.Register("port", typeof(int), typeof(ccCurrentProduction), new PropertyMetadata(0));
        public static readonly DependencyProperty pwdProperty =
        DependencyProperty.Register("pwd", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty uidProperty =
        DependencyProperty.Register("uid", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SubTopicProperty =
        DependencyProperty.Register("SubTopic", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty formatProperty =
        DependencyProperty.Register("format", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The style key is ccCurrentExcel, not this type, so both controls share one template.
        /// </summary>
        static ccCurrentProduction()      
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCurrentProduction), new FrameworkPropertyMetadata(typeof(ccCurrentExcel)));
        }

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        /// <summary>
        /// Holds the client created in OnApplyTemplate; its events drive every data update.
        /// </summary>
        private ICMQTT.ICClient icmqttRealTime;

        /// <summary>
        /// Design mode is skipped so the designer never opens a broker client. Setting DataContext
        /// to this lets template bindings resolve against the control's own properties. Each call
        /// uses a new Guid as clientId, so separate panels never share a client id. For LineNo 3,
        /// the topic is "monitor/json/M/3/CurrentProductions". If construction throws, the error is
        /// logged and the panel keeps its initial values.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ReleaseClient();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = this;
                try
                {
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid,
                    }, string.Format("monitor/json/M/{0}/CurrentProductions", this.LineNo));
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += ccCurrentProduction_Loaded;
            Unloaded += ccCurrentProduction_Unloaded;
        }

        private void ccCurrentProduction_Loaded(object sender, RoutedEventArgs e)
        {
            if (icmqttRealTime == null && Template != null)
                OnApplyTemplate();
        }

        private void ccCurrentProduction_Unloaded(object sender, RoutedEventArgs e)
        {
            ReleaseClient();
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

        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {

        }

        /// <summary>
        /// Deserializes the whole message as one RubberModel. Invalid JSON throws inside the try
        /// block. An empty message deserializes to null, and reading model then throws. Both cases
        /// are logged and leave the properties unchanged.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                object obj = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(MonitorJsonFormat.RubberModel));
                MonitorJsonFormat.RubberModel model = obj as MonitorJsonFormat.RubberModel;
                // Each assignment raises its own PropertyChanged, so bound views update field by
                // field, in this order.
                this.CurrentBatchs = model.CurrentBatch;
                this.CurrentSections = model.CurrentSection;
                this.Batchs = model.Batch;
                this.FormulaNos = model.FormulaNo;
                this.FormulaNames = model.FormulaName;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
    }
}
