/*
 * Shows the stock of each material hopper on a line in a read-only DataGrid and replaces all rows
 * with each JSON message received on the line's BucketStockList topic. When the template is
 * applied outside the designer, the grid's DataContext is set to an ObservableCollection held by
 * this control, which the XAML binds as ItemsSource, and an ICMQTT.ICClient is built from the
 * connection properties. Each message is parsed on the thread that delivers it. The collection is
 * then rebuilt on the grid's dispatcher, since WPF requires a bound collection to change on the
 * thread that owns the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public partial class ucBucketStockList : UserControl
    {
        #region Fields
        /// <summary>
        /// Built in OnApplyTemplate; every call makes a new client with a new Guid client id and
        /// overwrites this reference.
        /// </summary>
        private ICMQTT.ICClient icmqttRealTime;
        #endregion

        #region DependencyProperty
        /// <summary>
        /// Line number inserted into the BucketStockList topic; it is read only when the template
        /// is applied.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
                                                                                               typeof(int),
                                                                                               typeof(ucBucketStockList),
                                                                                               new UIPropertyMetadata(0));
        /// <summary>
        /// IP, port, pwd and uid reach the client only through the ClientOptions built in
        /// OnApplyTemplate, so they must be set before the template is applied.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
                                                                                          typeof(System.String),
                                                                                          typeof(ucBucketStockList),
                                                                                          new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
                                                                                             typeof(System.Int32),
                                                                                             typeof(ucBucketStockList),
                                                                                             new PropertyMetadata((System.Int32)0));
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
                                                                                            typeof(System.String),
                                                                                            typeof(ucBucketStockList),
                                                                                            new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
                                                                                            typeof(System.String),
                                                                                            typeof(ucBucketStockList),
                                                                                            new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
                                                                                  typeof(System.String),
                                                                                  typeof(ucBucketStockList),
                                                                                  new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
                                                                                  typeof(System.String),
                                                                                  typeof(ucBucketStockList),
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
        /// <summary>
        /// The one collection the grid displays; it is cleared and refilled in place and never
        /// reassigned, so the grid keeps following it through its change notifications.
        /// </summary>
        private ObservableCollection<MonitorJsonFormat.BucketStockModel> ListBucketStockModel = new ObservableCollection<MonitorJsonFormat.BucketStockModel>();
        public ucBucketStockList()
        {
            InitializeComponent();
            this.Unloaded += (s, e) => ReleaseClient();
            this.Loaded += (s, e) =>
            {
                if (icmqttRealTime == null && DesignerProperties.GetIsInDesignMode(this) == false)
                    OnApplyTemplate();
            };
        }
        private void ReleaseClient()
        {
            ICMQTT.ICClient oldClient = icmqttRealTime;
            icmqttRealTime = null;
            if (oldClient == null) return;
            try
            {
                oldClient.MessageReceived -= new ICMQTT.ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                oldClient.Disconnected -= new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                oldClient.Connected -= new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                IDisposable disposable = oldClient as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
            }
        }
        /// <summary>
        /// Skipped in the designer; the grid's data source is set before the client is created, so
        /// every message has a collection to write into.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                this.dgBucketStocklist.DataContext = this.ListBucketStockModel;
                ReleaseClient();
                try
                {
                    // With LineNo 1 the topic becomes monitor/json/M/1/BucketStockList; each
                    // control gets its own Guid client id.
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/BucketStockList", this.LineNo));
                    icmqttRealTime.MessageReceived += new ICMQTT.ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                catch (Exception er)
                {
                    // If building the client throws, the error is logged and the grid stays empty.
                    Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
                }
            }
        }
        #region Operator
        
        private void icmqttSystem_Connected()
        {
            
        }
        private void icmqttSystem_Disconnected()
        {

        }
        /// <summary>
        /// Each message is taken as the complete hopper list, so the grid afterwards shows exactly
        /// the entries it carried and nothing from before.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                // Parsing runs before the dispatcher call; malformed JSON throws into the outer
                // catch, so the update is never queued and the previous rows stay.
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                //2.生成json数据 
                object jsonObject = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr),
                                                                                typeof(System.Collections.Generic.List<MonitorJsonFormat.BucketStockModel>));
                // A JSON null or an empty message leaves oBucketStockModels null; the queued
                // update then only clears the grid.
                System.Collections.Generic.List<MonitorJsonFormat.BucketStockModel> oBucketStockModels = jsonObject as List<MonitorJsonFormat.BucketStockModel>;
                // BeginInvoke returns without waiting, so the thread delivering messages is never
                // held up by the grid refresh.
                this.dgBucketStocklist.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clearing before the checks means a message with an empty array empties
                        // the grid instead of leaving old stock shown.
                        ListBucketStockModel.Clear();
                        if (oBucketStockModels != null && oBucketStockModels.Count > 0)
                        {
                            // Rows keep the message's order, one per entry, and two entries with
                            // the same BucketNo give two rows, since nothing is merged.
                            foreach (var oBucketStockModel in oBucketStockModels)
                            {
                                // Copies AreaNo, BucketNo, MaterialNo, MaterialName and
                                // MaterialStock into a new BucketStockModel, so the grid never
                                // holds the deserialized objects themselves.
                                MonitorJsonFormat.BucketStockModel oNewBucketStockModel = new MonitorJsonFormat.BucketStockModel();
                                oNewBucketStockModel.AreaNo = oBucketStockModel.AreaNo;
                                oNewBucketStockModel.BucketNo = oBucketStockModel.BucketNo;
                                oNewBucketStockModel.MaterialNo = oBucketStockModel.MaterialNo;
                                oNewBucketStockModel.MaterialName = oBucketStockModel.MaterialName;
                                oNewBucketStockModel.MaterialStock = oBucketStockModel.MaterialStock;
                                ListBucketStockModel.Add(oNewBucketStockModel);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        // A failure part way through the refill is logged, and the rows already
                        // added stay on screen.
                        Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
                    }
                }));
            }
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Common);
            }
        }
        #endregion
    }
}
