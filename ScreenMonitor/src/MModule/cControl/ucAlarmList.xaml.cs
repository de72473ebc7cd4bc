/*
 * Shows a line's active alarm list in a read-only DataGrid and replaces its rows with each JSON
 * message received on the line's AlarmList topic. When the template is applied outside the
 * designer, the grid's DataContext becomes an ObservableCollection owned by this control, which
 * the XAML binds as ItemsSource, and an ICMQTT.ICClient is built from the connection properties.
 * Each message is deserialized on the thread that delivers it. The collection is then cleared and
 * refilled on the grid's dispatcher, because a collection bound to WPF items must change on the
 * thread that owns them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public partial class ucAlarmList : UserControl
    {
        #region Fields
        /// <summary>
        /// Created in OnApplyTemplate from the connection properties; each call creates a new
        /// client and replaces this reference.
        /// </summary>
        private ICMQTT.ICClient icmqttRealTime;
        #endregion

        #region DependencyProperty
        /// <summary>
        /// Line number placed in the AlarmList topic; it is read once, when the template is
        /// applied.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
                                                                                               typeof(int),
                                                                                               typeof(ucAlarmList),
                                                                                               new UIPropertyMetadata(0));
        /// <summary>
        /// IP, port, pwd and uid are copied into the client options only in OnApplyTemplate, so
        /// later changes do not reach an existing client.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
                                                                                          typeof(System.String),
                                                                                          typeof(ucAlarmList),
                                                                                          new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
                                                                                             typeof(System.Int32),
                                                                                             typeof(ucAlarmList),
                                                                                             new PropertyMetadata((System.Int32)0));
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
                                                                                            typeof(System.String),
                                                                                            typeof(ucAlarmList),
                                                                                            new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
                                                                                            typeof(System.String),
                                                                                            typeof(ucAlarmList),
                                                                                            new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
                                                                                  typeof(System.String),
                                                                                  typeof(ucAlarmList),
                                                                                  new PropertyMetadata(System.String.Empty));

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
                                                                                  typeof(System.String),
                                                                                  typeof(ucAlarmList),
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
        /// The single collection the grid shows; it is only ever cleared and refilled, never
        /// replaced, so the grid's binding to it stays valid.
        /// </summary>
        private ObservableCollection<MonitorJsonFormat.AlarmModel> AlarmModels = new ObservableCollection<MonitorJsonFormat.AlarmModel>();
        public ucAlarmList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs outside the designer only; the grid gets its data source before the client is
        /// created, so the first message already has a collection to fill.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                this.dgAlarmlist.DataContext = this.AlarmModels;
                try
                {
                    // With LineNo 3 the topic is monitor/json/M/3/AlarmList; the new Guid gives
                    // each control its own client id.
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/AlarmList", this.LineNo));
                    icmqttRealTime.MessageReceived += new ICMQTT.ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                catch (Exception er)
                {
                    // A failure while building the client is logged, and the grid stays empty.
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
        /// Handles one alarm message, which stands for the whole list, so afterwards the rows shown
        /// are exactly the alarms in that message.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                // Parsing happens here, before the dispatcher hop; malformed JSON throws into the
                // outer catch, and the grid keeps the previous alarms.
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                //2.生成json数据 
                object jsonObject = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr),
                                                                                typeof(System.Collections.Generic.List<MonitorJsonFormat.AlarmModel>));
                // A message that deserializes to null, such as the JSON literal null, leaves
                // oAlarmModels null; the queued update below still clears the grid.
                System.Collections.Generic.List<MonitorJsonFormat.AlarmModel> oAlarmModels = jsonObject as List<MonitorJsonFormat.AlarmModel>;
                // BeginInvoke queues the update onto the grid's UI thread and returns at once, so
                // the delivering thread never waits for the grid.
                this.dgAlarmlist.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clearing first means an empty array or a null result empties the grid,
                        // and a list of two alarms ends with exactly two rows.
                        AlarmModels.Clear();
                        if (oAlarmModels != null && oAlarmModels.Count > 0)
                        {
                            AlarmModels.Clear();
                            foreach (var oAlarmModel in oAlarmModels)
                            {
                                // Copies only LanguageCode and Description into a fresh
                                // AlarmModel, so any other members of the row keep a new object's
                                // defaults.
                                MonitorJsonFormat.AlarmModel oNewAlarmModel = new MonitorJsonFormat.AlarmModel();
                                oNewAlarmModel.LanguageCode = oAlarmModel.LanguageCode;
                                oNewAlarmModel.Description = oAlarmModel.Description;
                                AlarmModels.Add(oNewAlarmModel);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        // Errors while refilling are logged on the UI thread, and rows added
                        // before the failure remain.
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
