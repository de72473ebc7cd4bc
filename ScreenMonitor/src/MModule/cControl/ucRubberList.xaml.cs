/*
 * Shows the materials being weighed for one line, together with the current batch, stage and
 * formula. When the template is applied it builds an ICClient for the topic
 * "monitor/json/M/{LineNo}/RubberList" and attaches handlers. Each message is parsed with
 * Newtonsoft.Json as a RubberModel. The material list is rebuilt on the grid's dispatcher. The
 * batch and formula values are written straight into the shared RubberCurrentNotify that the
 * header grid binds to. Each message overwrites both in full.
 */
namespace ScreenMonitor.MModule.cControl
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using ICMQTT;
    using Common;
    using Newtonsoft.Json;
    using MonitorJsonFormat;

    public partial class ucRubberList : UserControl
    {
        public ucRubberList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Line number that forms the topic. It is read only when the template is applied, so it
        /// must be set before then, and later changes do not resubscribe.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo", typeof(int), typeof(ucRubberList), new UIPropertyMetadata(0));

        public int LineNo
        {
            get { return (int)this.GetValue(LineNoProperty); }
            set { this.SetValue(LineNoProperty, value); }
        }


        /// <summary>
        /// Registered with default header text, so an instance that never sets this property
        /// returns that text. The other title properties below follow the same pattern.
        /// </summary>
        public static readonly DependencyProperty MaterialCodeTitleProperty = DependencyProperty.Register("MaterialCodeTitle", typeof(string), typeof(ucRubberList), new UIPropertyMetadata("原料编号"));
        public string MaterialCodeTitle
        {
            get { return (string)this.GetValue(MaterialCodeTitleProperty); }
            set { this.SetValue(MaterialCodeTitleProperty, value); }
        }
        public static readonly DependencyProperty CurrentBatchTitleProperty = DependencyProperty.Register("CurrentBatchTitle", typeof(string), typeof(ucRubberList), new UIPropertyMetadata("当前批次"));
        public string CurrentBatchTitle
        {
            get { return (string)this.GetValue(CurrentBatchTitleProperty); }
            set { this.SetValue(CurrentBatchTitleProperty, value); }
        }
        public static readonly DependencyProperty CurrentSectionTitleProperty = DependencyProperty.Register("CurrentSectionTitle", typeof(string), typeof(ucRubberList), new UIPropertyMetadata("当前段"));
        public string CurrentSectionTitle
        {
            get { return (string)this.GetValue(CurrentSectionTitleProperty); }
            set { this.SetValue(CurrentSectionTitleProperty, value); }
        }
        public static readonly DependencyProperty PlanValueTitleProperty = DependencyProperty.Register("PlanValueTitle", typeof(string), typeof(ucRubberList), new UIPropertyMetadata("设定值"));
        public string PlanValueTitle
        {
            get { return (string)this.GetValue(PlanValueTitleProperty); }
            set { this.SetValue(PlanValueTitleProperty, value); }
        }
        public static readonly DependencyProperty ActualValueTitleProperty = DependencyProperty.Register("ActualValueTitle", typeof(string), typeof(ucRubberList), new UIPropertyMetadata("实际值"));
        public string ActualValueTitle
        {
            get { return (string)this.GetValue(ActualValueTitleProperty); }
            set { this.SetValue(ActualValueTitleProperty, value); }
        }
        /// <summary>
        /// Connection settings copied into ClientOptions when the client is created. Like LineNo,
        /// they are read once, when the template is applied.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ucRubberList), new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port", typeof(int), typeof(ucRubberList), new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ucRubberList), new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ucRubberList), new PropertyMetadata(string.Empty));
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }
        /// <summary>
        /// 订阅Topic
        /// </summary>
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ucRubberList), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }
        /// <summary>
        /// 订阅数据格式
        /// </summary>
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ucRubberList), new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        /// <summary>
        /// Row source for the DataGrid. Because it is an ObservableCollection, each Clear and Add
        /// is announced to the grid, which redraws to match.
        /// </summary>
        ObservableCollection<RubberMaterialNotify> ListRubberMaterials = new ObservableCollection<RubberMaterialNotify>();

        /// <summary>
        /// Single shared instance for the header grid. Each message overwrites its fields instead
        /// of replacing the object, so the existing binding keeps working.
        /// </summary>
        RubberCurrentNotify rubberCurrentNotify = new RubberCurrentNotify();

        #region

        /// <summary>
        /// Created in OnApplyTemplate. It stays null if the constructor throws, and the control
        /// then shows no data.
        /// </summary>
        ICClient icmqttRealTime;
        /// <summary>
        /// Wraps a List and announces a change only when the whole list is replaced through the
        /// setter. Adding to or removing from the list raises nothing.
        /// </summary>
        public class RubberMaterialNotifyCollection : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// 原料集合
            /// </summary>
            private List<RubberMaterialNotify> _ListRubberMaterials = new List<RubberMaterialNotify>();
            public List<RubberMaterialNotify> ListRubberMaterials
            {
                get
                {
                    return this._ListRubberMaterials;
                }
                set
                {
                    this._ListRubberMaterials = value;
                    this.OnPropertyChanged("ListRubberMaterials");
                }
            }
        }

        /// <summary>
        /// 密炼油料
        /// </summary>
        public class RubberMaterialNotify : INotifyPropertyChanged
        {
            /// <summary>
            /// One weighed material row. Values are kept as text, so the grid shows them exactly as
            /// received, with no numeric formatting.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// 密炼油料原料编码
            /// </summary>
            private string _MaterialNo = "";
            /// <summary>
            /// 密炼油料设定值
            /// </summary>
            private string _PlanValue = "";

            /// <summary>
            /// 密炼油料实际值
            /// </summary>
            private string _ActualValue = "";
            /// <summary>
            /// 称量状态 0:等待称量 1:称量中 2:称量完成 4:称量异常
            /// </summary>
            private int _MeteringState = 0;


            public string MaterialNo
            {
                get
                {
                    return this._MaterialNo;
                }
                set
                {
                    this._MaterialNo = value;
                    this.OnPropertyChanged("MaterialNo");
                }
            }

            public string PlanValue
            {
                get
                {
                    return this._PlanValue;
                }
                set
                {
                    this._PlanValue = value;
                    this.OnPropertyChanged("PlanValue");
                }
            }

            public string ActualValue
            {
                get
                {
                    return this._ActualValue;
                }
                set
                {
                    this._ActualValue = value;
                    this.OnPropertyChanged("ActualValue");
                }
            }

            public int MeteringState
            {
                get
                {
                    return this._MeteringState;
                }
                set
                {
                    this._MeteringState = value;
                    this.OnPropertyChanged("MeteringState");
                }
            }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Skipped in the designer, so no client is built at design time. Each call creates a new
        /// client and attaches the handlers again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The grid's ItemsSource is "{Binding}", so setting its DataContext to the
                // collection makes the collection itself the row source.
                dgRubberlist.DataContext = ListRubberMaterials;
                rubberGridCurrent.DataContext = rubberCurrentNotify;
                try
                {
                    #region
                    // Example: with LineNo 3 the topic is "monitor/json/M/3/RubberList". A fresh
                    // GUID gives every control instance its own client id.
                    icmqttRealTime = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = IP, port = port, pwd = pwd, uid = uid }, string.Format("monitor/json/M/{0}/RubberList", LineNo));
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                    #endregion
                }
                catch (Exception ex)
                {
                    // A failure here is logged, and the control stays empty instead of the
                    // exception escaping template application.
                    Log.GetIns().WriteErrorLog(ex);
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
        /// The payload is expected to be a single JSON object matching RubberModel.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                var serializer = new JsonSerializer();
                var sr = new StringReader(SubMsg);
                // Deserialize is given the target type and returns a RubberModel or null, so the
                // cast that follows does not change the value.
                var o = serializer.Deserialize(new JsonTextReader(sr), typeof(RubberModel));
                var p = o as RubberModel;
                // BeginInvoke queues the rebuild on the grid's UI thread and returns at once. The
                // bound collection is therefore changed on that thread whichever thread raises the
                // event. The header values below may be assigned before the rebuild runs.
                dgRubberlist.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Each message replaces the whole list. A null or empty rubberMaterials
                        // leaves the grid with no rows, and two materials in a message give
                        // exactly two rows, whatever was shown before.
                        ListRubberMaterials.Clear();
                        if (p.rubberMaterials != null && p.rubberMaterials.Count > 0)
                        {
                            foreach (var item in p.rubberMaterials)
                            {
                                // Each incoming item is copied into a new notify row, so the rows
                                // hold no reference to the parsed model.
                                ListRubberMaterials.Add(new RubberMaterialNotify()
                                {
                                    ActualValue = item.ActualValue,
                                    MaterialNo = item.MaterialNo,
                                    MeteringState = item.MeteringState,
                                    PlanValue = item.PlanValue
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors during the rebuild are logged under the JSON network category,
                        // and the list keeps whatever rows were added before the error.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.网络交互Json);
                    }
                }));
                // These assignments run on the thread that delivered the message, outside the
                // dispatcher call. Each one raises PropertyChanged for the header bindings.
                rubberCurrentNotify.CurrentBatch = p.CurrentBatch;
                rubberCurrentNotify.CurrentSection = p.CurrentSection;
                rubberCurrentNotify.Batch = p.Batch;
                rubberCurrentNotify.FormulaNo = p.FormulaNo;
                rubberCurrentNotify.FormulaName = p.FormulaName;
            }
            catch (Exception ex)
            {
                // A parse failure is logged and the message is dropped, so the previous list and
                // header stay as they were.
                Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
