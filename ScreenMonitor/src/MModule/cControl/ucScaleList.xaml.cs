/*
 * Shows the weighing recipe lines for one line in a read-only DataGrid. When the template is
 * applied it builds an ICClient for the topic "monitor/json/M/{LineNo}/ScaleList" and attaches
 * handlers. Each message is a JSON array parsed into FormulaDetailModel items. The rows live in
 * one ObservableCollection that the grid binds to, and every message empties and refills it on the
 * grid's dispatcher.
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
    using Common;
    using ICMQTT;
    using MonitorJsonFormat;
    using Newtonsoft.Json;

    public partial class ucScaleList : UserControl
    {
        public ucScaleList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Read when the template is applied to build the topic. It must be set before then,
        /// because later changes do not resubscribe.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo", typeof(int), typeof(ucScaleList), new UIPropertyMetadata(0));

        public int LineNo
        {
            get { return (int)this.GetValue(LineNoProperty); }
            set { this.SetValue(LineNoProperty, value); }
        }

        /// <summary>
        /// Connection settings copied into ClientOptions once, when the template is applied.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ucScaleList), new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port", typeof(int), typeof(ucScaleList), new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ucScaleList), new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ucScaleList), new PropertyMetadata(string.Empty));
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }
        /// <summary>
        /// 订阅Topic
        /// </summary>
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ucScaleList), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }
        /// <summary>
        /// 订阅数据格式
        /// </summary>
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ucScaleList), new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        /// <summary>
        /// 称量投料配方
        /// </summary>
        ObservableCollection<FormulaDetailModel> ListFormulaDetailModel = new ObservableCollection<FormulaDetailModel>();
        ICClient icmqttRealTime;
        /// <summary>
        /// Skipped in the designer, so no client is built at design time. Each call creates a new
        /// client and attaches the handlers again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // ItemsSource="{Binding}" makes the DataContext, here the collection, the row
                // source.
                dgScaleList.DataContext = ListFormulaDetailModel;
                try
                {
                    #region
                    // Example: LineNo 2 gives the topic "monitor/json/M/2/ScaleList". A new GUID
                    // gives each control instance its own client id.
                    icmqttRealTime = new ICClient(new ClientOptions() { clientId = Guid.NewGuid().ToString(), IP = IP, port = port, pwd = pwd, uid = uid }, string.Format("monitor/json/M/{0}/ScaleList", LineNo));
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                    #endregion
                }
                catch (Exception ex)
                {
                    // A failure to create the client is logged, and the grid stays empty.
                    Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        private void icmqttSystem_Connected()
        {

        }
        private void icmqttSystem_Disconnected()
        {
        }
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                var serializer = new JsonSerializer();
                var sr = new StringReader(SubMsg);
                // The payload must be a JSON array. A literal null payload gives a null list,
                // which the check below turns into an empty grid.
                var o = serializer.Deserialize(new JsonTextReader(sr), typeof(List<FormulaDetailModel>));
                var p = o as List<FormulaDetailModel>;
                // Queues the refill on the grid's UI thread, so the bound collection changes on
                // that thread whichever thread raises the event. BeginInvoke returns before the
                // refill runs.
                dgScaleList.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Every message replaces all rows. Three items give three rows, and an
                        // empty or null list leaves none.
                        ListFormulaDetailModel.Clear();
                        if (p != null && p.Count > 0)
                        {
                            foreach (var item in p)
                            {
                                // Copies only the listed fields into a fresh model. Any other
                                // member of the new object keeps its default, so it is not taken
                                // from the message.
                                var temp = new FormulaDetailModel();
                                temp.WorkOrderNo = item.WorkOrderNo;
                                temp.ScaleNo = item.ScaleNo;
                                temp.Section = item.Section;
                                temp.MaterialNo = item.MaterialNo;
                                temp.MaterialName = item.MaterialName;
                                temp.SetValue = item.SetValue;
                                temp.ActualValue = item.ActualValue;
                                temp.MeteringEnum = item.MeteringEnum;
                                ListFormulaDetailModel.Add(temp);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // An error part-way through leaves the rows added so far in place and is
                        // logged.
                        Log.GetIns().WriteErrorLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Parse errors are logged and the message is dropped, leaving the previous rows in
                // place.
                Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
