/*
 * Shows the line's current work order (formula number and name, total and current batch counts) by
 * feeding the inherited ccCurrentWorkOrder display from the message feed. OnApplyTemplate makes
 * the control its own DataContext, binds four base-class dependency properties to four notifying
 * CLR properties, and creates a client for the line's CurrentProduction topic. Each message is
 * parsed as a WorkOrderModel, and its four fields are copied into those properties, whose change
 * notifications update the display. LineNos and all connection settings are read once, when the
 * template is applied.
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

    public class ccSCurrentWorkOrder : CommonControl.ccCurrentWorkOrder, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned only when LineNos is non-zero and construction succeeded. Otherwise it stays
        /// null.
        /// </summary>
        private ICClient icmqttRealTime = null;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With the default of 0, OnApplyTemplate skips both the bindings and the client, so
        /// LineNos must be set before the template is applied.
        /// </summary>
        public static readonly DependencyProperty LineNosProperty = DependencyProperty.Register(
            "LineNos", typeof(int), typeof(ccSCurrentWorkOrder), new UIPropertyMetadata(0)
            );

        /// <summary>
        /// Raised synchronously. The four bindings set in OnApplyTemplate listen for these property
        /// names.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 线别
        /// </summary>
        public int LineNos
        {
            get { return (int)GetValue(LineNosProperty); }
            set { SetValue(LineNosProperty, value); }
        }

        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
            "IP", typeof(string), typeof(ccSCurrentWorkOrder), new PropertyMetadata(string.Empty)
            );

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccSCurrentWorkOrder), new PropertyMetadata(0)
            );

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccSCurrentWorkOrder), new PropertyMetadata(string.Empty)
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
            "uid", typeof(string), typeof(ccSCurrentWorkOrder), new PropertyMetadata(string.Empty)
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
            "SubTopic", typeof(string), typeof(ccSCurrentWorkOrder), new PropertyMetadata(string.Empty)
            );

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccSCurrentWorkOrder), new PropertyMetadata(string.Empty)
            );

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        #region 
        /// <summary>
        /// Backing values start as empty strings and 0. The bindings push these initial values to
        /// the display until the first message arrives, and every setter notifies even when the
        /// value is unchanged.
        /// </summary>
        private string _FormulaNos = "";
        public string FormulaNos
        {
            get { return _FormulaNos; }
            set
            {
                _FormulaNos = value;
                this.OnPropertyChanged("FormulaNos");
            }
        }

        private int _Batchs = 0;
        /// <summary>
        /// 批
        /// </summary>
        public int Batchs
        {
            get { return _Batchs; }
            set
            {
                _Batchs = value;
                this.OnPropertyChanged("Batchs");
            }
        }
        private int _CurrentBatchs = 0;
        /// <summary>
        /// 批
        /// </summary>
        public int CurrentBatchs
        {
            get { return _CurrentBatchs; }
            set
            {
                _CurrentBatchs = value;
                this.OnPropertyChanged("CurrentBatchs");
            }
        }

        private string _FormulaNames = "";
        public string FormulaNames
        {
            get { return _FormulaNames; }
            set
            {
                _FormulaNames = value;
                this.OnPropertyChanged("FormulaNames");
            }
        }
        #endregion

        static ccSCurrentWorkOrder()
        {
            // Keyed to the base type ccCurrentWorkOrder, so its default template is reused.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSCurrentWorkOrder), new FrameworkPropertyMetadata(typeof(CommonControl.ccCurrentWorkOrder)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Returns before the DataContext and the bindings are set, so a control with
                // LineNos 0 keeps the base-class values and never creates a client.
                if (LineNos == 0) { return; }
                // The bindings give only paths, so DataContext must point here first. They sit
                // outside the try, so an exception from them is not logged here and propagates to
                // the caller.
                this.DataContext = this;
                this.SetBinding(CommonControl.ccCurrentWorkOrder.FormulaNoProperty, "FormulaNos");
                this.SetBinding(CommonControl.ccCurrentWorkOrder.FormulaNameProperty, "FormulaNames");
                this.SetBinding(CommonControl.ccCurrentWorkOrder.BatchProperty, "Batchs");
                this.SetBinding(CommonControl.ccCurrentWorkOrder.CurrentBatchProperty, "CurrentBatchs");
                try
                {
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid,
                    }, string.Format("monitor/json/M/{0}/CurrentProduction", LineNos));
                    // LineNos 3 gives the topic "monitor/json/M/3/CurrentProduction". No
                    // ControlType is appended, so every work-order control on one line uses the
                    // same topic.
                    icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception ex)
                {
                    // Client failures are only logged. The bindings already set stay in place and
                    // keep showing the initial values.
                    Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Connection changes do nothing visible, and the last work order received stays on screen.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Unlike the other handlers, the result is cast directly rather than with "as". A JSON
        /// null gives a null model, the first field access throws a NullReferenceException, and the
        /// catch logs it with no property changed.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                object o = serializer.Deserialize(new JsonTextReader(sr), typeof(MonitorJsonFormat.WorkOrderModel));
                MonitorJsonFormat.WorkOrderModel current = (MonitorJsonFormat.WorkOrderModel)o;
                // CurrentBatch goes to CurrentBatchs and Batch to Batchs. For example, a message
                // with Batch 10 and CurrentBatch 4 sets CurrentBatchs to 4 and Batchs to 10.
                this.CurrentBatchs = current.CurrentBatch;
                this.Batchs = current.Batch;
                this.FormulaNos = current.FormulaNo;
                this.FormulaNames = current.FormulaName;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
