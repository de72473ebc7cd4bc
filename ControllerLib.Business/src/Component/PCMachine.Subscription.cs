/*
 * Connects a PC-side machine controller to its OPC item groups and builds work order recipes from
 * the database. Each Init method looks up a named item group on the configured server, picks
 * ZJSubscription or OpcuaSubscription by the server's communication type, and registers a
 * data-change callback. The callbacks copy each successful item value into shared state, such as
 * SystemState, the handshake objects' handshakeValue flags or the host scales' alarm lamps, and
 * raise machine alarms for items that turn true. Scale alarm updates run synchronously on the WPF
 * dispatcher, so the scale's work order and batch are attached before the alarm is added.
 * GetWorkOrder turns flat formula rows into a tree of work order, scale, section and material
 * entries, plus a per-section discharge plan, and holds them in listWorkOrders. Errors are written
 * to the system monitoring log rather than thrown to callers.
 */
#region "📚 引用程式庫"

using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using MQTTnet;
using Opc.Ua;


using Common;
using ControllerDAL;
using ControllerModel;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using ControllerLib.Business.Enum;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Handshake;
using System.Windows;
using FormulaDetailModel = ControllerLib.Business.Model.FormulaDetailModel;

#endregion
namespace ControllerLib.Business.Component
{
    public partial class PCMachine : CustomMachine
    {
        #region 訂閱Opc伺服器

        /// <summary>
        /// Builds the handshake subscription from the server group named "RealTime" with Num 1.
        /// When the server, the group or its item list is missing, no subscription is created and
        /// OpcuaHandshakeScalesSubscription keeps its previous value.
        /// </summary>
        private void InitHandshakeSubscription()
        {
            try
            {
                if (MachineOpcServer != null)
                {
                    var HandshakeGroup = MachineOpcServer.Groups.Where(n => n.Name == "RealTime" && n.Num == 1).FirstOrDefault();
                    if ((HandshakeGroup != null) && (HandshakeGroup.Items != null))
                    {
                        // DEFAULT_BINARY servers are read through ZJSubscription, and any other
                        // communication type uses OpcuaSubscription. Both get the same item list
                        // and route changes to DataChangeHandshakeSubscription.
                        if (MachineOpcServer.CommType == OPCCOMMType.DEFAULT_BINARY)
                        {
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(MachineOpcuaSession, HandshakeGroup.Items, "MachineHandshake", DataChangeHandshakeSubscription);
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription = new OpcuaSubscription(MachineOpcuaSession, HandshakeGroup.Items, "MachineHandshake", DataChangeHandshakeSubscription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }
        /// <summary>
        /// Copies each changed handshake item into shared state, chosen by ClientHandle. Handles 0
        /// to 15 are machine state and lamp flags. From 101 upward, the hundreds digit picks a
        /// handshake object and the last digit picks its field: 1 Start, 2 Request, 3 Receive, 4
        /// Complete. For example, handle 303 sets Receive on PCRequestHandshakeA_DischargeComplete.
        /// Handles outside the listed cases are ignored.
        /// </summary>
        void DataChangeHandshakeSubscription(Opc.Ua.Reference.Client.Device.Item[] values, object requestHandle)
        {
            try
            {
                foreach (var HandshakeItem in values)
                    {
                        // Items whose ResultID is false carry no usable value and are skipped.
                        if (HandshakeItem.ResultID)
                        {
                            switch (HandshakeItem.ClientHandle)
                            {

                                case 0:
                                    // Each case casts Value to Boolean. A null or non-Boolean
                                    // value throws, and the catch below then ends processing of
                                    // the rest of this batch.
                                    this.SystemState.PLCError = (Boolean)HandshakeItem.Value; break;
                                case 1:
                                    // The running flag feeds both
                                    // RunningHandshakeValue.SinglePoint and SystemState.Running.
                                    RunningHandshakeValue.SinglePoint = (Boolean)HandshakeItem.Value;
                                    this.SystemState.Running = (Boolean)HandshakeItem.Value;
                                    // Running going true clears Loading, while Running going false
                                    // leaves Loading as it was.
                                    if (this.SystemState.Running)
                                    {
                                        this.SystemState.Loading = false;
                                    }
                                    
                                    break;
                                case 2:
                                    this.SystemState.Pause = (Boolean)HandshakeItem.Value; break;
                                case 3:
                                    this.SystemState.Ready = (Boolean)HandshakeItem.Value; break;
                                case 4:
                                    this.SystemState.Auto = (Boolean)HandshakeItem.Value; break;
                                case 5:
                                    this.SystemState.Manual = (Boolean)HandshakeItem.Value; break;
                                case 6:
                                    this.SystemState.Loacl = (Boolean)HandshakeItem.Value; break;
                                case 7:
                                    this.SystemState.Remote = (Boolean)HandshakeItem.Value; break;
                                case 8:
                                    this.SystemState.ACallLight = (Boolean)HandshakeItem.Value; break;
                                case 9:
                                    this.SystemState.BCallLight = (Boolean)HandshakeItem.Value; break;
                                case 10:
                                    this.SystemState.AMeteringlLight = (Boolean)HandshakeItem.Value; break;
                                case 11:
                                    this.SystemState.BMeteringlLight = (Boolean)HandshakeItem.Value; break;
                                case 12:
                                    this.SystemState.ADischargeLight = (Boolean)HandshakeItem.Value; break;
                                case 13:
                                    this.SystemState.BDischargeLight = (Boolean)HandshakeItem.Value; break;
                                case 14:
                                    this.SystemState.AReadyLight = (Boolean)HandshakeItem.Value; break;
                                case 15:
                                    this.SystemState.BReadyLight = (Boolean)HandshakeItem.Value; break;
                                case 101:
                                    PLCRequestHandshakeA_Call.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 102:
                                    PLCRequestHandshakeA_Call.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 103:
                                    PLCRequestHandshakeA_Call.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 104:
                                    PLCRequestHandshakeA_Call.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                case 201:
                                    PLCRequestHandshakeB_Call.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 202:
                                    PLCRequestHandshakeB_Call.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 203:
                                    PLCRequestHandshakeB_Call.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 204:
                                    PLCRequestHandshakeB_Call.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                //PC請求控料完成訊號
                                case 301:
                                    PCRequestHandshakeA_DischargeComplete.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 302:
                                    PCRequestHandshakeA_DischargeComplete.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 303:
                                    PCRequestHandshakeA_DischargeComplete.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 304:
                                    PCRequestHandshakeA_DischargeComplete.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                case 401:
                                    PCRequestHandshakeRestart.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 402:
                                    PCRequestHandshakeRestart.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 403:
                                    PCRequestHandshakeRestart.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 404:
                                    PCRequestHandshakeRestart.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                case 501:
                                    PCRequestHandshakeStop.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 502:
                                    PCRequestHandshakeStop.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 503:
                                    PCRequestHandshakeStop.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 504:
                                    PCRequestHandshakeStop.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                case 601:
                                    PCRequestHandshakeB_DischargeComplete.handshakeValue.Start = (Boolean)HandshakeItem.Value;
                                    break;
                                case 602:
                                    PCRequestHandshakeB_DischargeComplete.handshakeValue.Request = (Boolean)HandshakeItem.Value;
                                    break;
                                case 603:
                                    PCRequestHandshakeB_DischargeComplete.handshakeValue.Receive = (Boolean)HandshakeItem.Value;
                                    break;
                                case 604:
                                    PCRequestHandshakeB_DischargeComplete.handshakeValue.Complete = (Boolean)HandshakeItem.Value;
                                    break;
                                default:
                                    break;

                            }
                        }

                    }


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }
        /// <summary>
        /// Subscribes to the "Alarm" group (Num 1) of MachineZJServer, not MachineOpcServer. It
        /// uses ZJSubscription over MachineSystemSession whatever the communication type.
        /// </summary>
        private void InitPCAlarmSubscription()
        {
            try
            {
                if (MachineZJServer != null)
                {
                    var AlarmGroup = MachineZJServer.Groups.Where(n => n.Name == "Alarm" && n.Num == 1).FirstOrDefault();
                    if ((AlarmGroup != null) && (AlarmGroup.Items != null))
                    {
                        PCAlarmScalesSubscription = new ZJSubscription(MachineSystemSession, AlarmGroup.Items, "PCAlarm", DataChangePCAlarmSubscription);
                        // A second group over the same items is created on the same session and
                        // kept in ZJGroupAlarm, with a write-completion handler attached, so
                        // values can be written back to these alarm items.
                        ZJGroupAlarm = MachineSystemSession.CreateGroup(AlarmGroup.Items, "PCAlarm");
                        ZJGroupAlarm.AsyncWriteComplete += ZJGroupAlarm_AsyncWriteComplete;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }
        /// <summary>
        /// Handles changes on the PC alarm items. Every successful item is passed to AlarmMsg under
        /// the PC group, whether it turned on or off. A machine alarm record is added only when the
        /// value is true.
        /// </summary>
        void DataChangePCAlarmSubscription(Opc.Ua.Reference.Client.Device.Item[] values, object requestHandle)
        {
            try
            {
                foreach (var AlarmItem in values)
                {
                    if (AlarmItem.ResultID)
                    {
                        switch (AlarmItem.ClientHandle)
                        {
                            // Handle 1 is also mirrored into SystemState.RemoteDatabaseConnection,
                            // then still processed as an alarm like every other item.
                            case 1: this.SystemState.RemoteDatabaseConnection = (Boolean)AlarmItem.Value; break;
                        }

                        // The alarm record is tagged with the item's Name as its group, its
                        // LanguageCode as its code, and this machine's ID.
                        SysAlarmModel AlarmModel = new SysAlarmModel();
                        AlarmModel.AlarmGroup = AlarmItem.Name;
                        AlarmModel.AlarmCode = AlarmItem.LanguageCode;
                        AlarmModel.MachineID = MachineAttribute.MachineID;
                        AlarmMsg.AlarmChange(DefinitionEnum.PCGroup, AlarmItem);
                        if ((Boolean)AlarmItem.Value)
                        {
                            AddMachineAlarm(AlarmModel);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }

        /// <summary>
        /// Completion callback for asynchronous writes on ZJGroupAlarm. Its body is empty, so
        /// finished writes trigger no further action.
        /// </summary>
        private void ZJGroupAlarm_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {

        }
        /// <summary>
        /// Subscribes to the "Alarm" group of MachineOpcServer in chunks of at most 100 items, one
        /// subscription per chunk. All chunks share the DataChangeAlarmSubscription callback.
        /// </summary>
        private void InitAlarmSubscription()
        {
            try
            {
                if (MachineOpcServer != null)
                {
                    var AlarmGroup = MachineOpcServer.Groups.Where(n => n.Name == "Alarm" && n.Num == 1).FirstOrDefault();
                    if ((AlarmGroup != null) && (AlarmGroup.Items != null))
                    {

                        int maxItem = 0;
                        if (MachineOpcServer.CommType == OPCCOMMType.DEFAULT_BINARY)
                        {
                            maxItem = AlarmGroup.Items.Count;
                        }
                        else
                        {
                            maxItem = 100;
                        }
                        // In each pass rang equals i + 100, so Take(rang).Skip(i) yields items i
                        // through i + 99. With 250 items the passes give 0–99, 100–199 and
                        // 200–249, which makes three subscriptions. An empty group gives no chunks
                        // and a zero-length array.
                        var mylist = new List<List<Item>>();
                        int rang = 100;
                        for (int i = 0; i < AlarmGroup.Items.Count; i += 100)
                        {
                            mylist.Add(AlarmGroup.Items.Take(rang).Skip(i).ToList());
                            rang += 100;
                        }
                        // The array is replaced on each call and sized to the chunk count.
                        OpcuaAlarmScalesSubscription = new IOpcuaSubscription[mylist.Count()];
                        for (int i = 0; i < OpcuaAlarmScalesSubscription.Length; i++)
                        {
                            // The subscription type for each chunk follows the same DEFAULT_BINARY
                            // rule as the handshake subscription.
                            if (MachineOpcServer.CommType == OPCCOMMType.DEFAULT_BINARY)
                            {
                                OpcuaAlarmScalesSubscription[i] = new ZJSubscription(MachineOpcuaSession, mylist[i], "Alarm", DataChangeAlarmSubscription);
                            }
                            else
                            {
                                OpcuaAlarmScalesSubscription[i] = new OpcuaSubscription(MachineOpcuaSession, mylist[i], "Alarm", DataChangeAlarmSubscription);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }
        /// <summary>
        /// Handles scale alarm changes. The item's Type picks the host scale: "1" is HostScales[0],
        /// "2" is HostScales[1], "3" is HostScales[2]. Other Type values update no scale but are
        /// still reported. Every successful item is passed to AlarmMsg under AlarmScale1Group
        /// whatever its Type, and a machine alarm is added only when the value is true.
        /// </summary>
        void DataChangeAlarmSubscription(Opc.Ua.Reference.Client.Device.Item[] values, object requestHandle)
        {
            try
            {
                foreach (var AlarmItem in values)
                {
                    if (AlarmItem.ResultID)
                    {
                        SysAlarmModel AlarmModel = new SysAlarmModel();
                        AlarmModel.AlarmGroup = AlarmItem.Name;
                        AlarmModel.AlarmCode = AlarmItem.LanguageCode;
                        AlarmModel.MachineID = MachineAttribute.MachineID;
                        if (AlarmItem.Type == "1")
                        {
                            // The count check keeps the index inside HostScales. When fewer scales
                            // exist, the scale update is skipped but the alarm is still reported
                            // below.
                            if (HostScales.Count() > 0)
                            {
                                // Dispatcher.Invoke runs the update on the WPF UI thread and waits
                                // for it to finish. So the work order and batch it writes into
                                // AlarmModel are in place before AddMachineAlarm runs below.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        // ServerHandle is a 1-based position in AlarmStateValues,
                                        // so handle 3 updates the entry at index 2. A handle
                                        // larger than the list length is skipped.
                                        if (HostScales[0].AlarmStateValues.Count() >= AlarmItem.ServerHandle)
                                        {
                                            HostScales[0].AlarmStateValues[AlarmItem.ServerHandle - 1].Value = (Boolean)AlarmItem.Value;
                                        }
                                        // Work order and batch are taken only when the scale has a
                                        // measuring section; otherwise the alarm record leaves
                                        // them unset.
                                        if (HostScales[0].MeasuringSection != null)
                                        {
                                            AlarmModel.WorkOrderNo = HostScales[0].MeasuringSection.WorkOrderNo;
                                            AlarmModel.Batch = HostScales[0].MeasuringSection.CurrentBatch;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The error is logged here and not rethrown, so the outer
                                        // loop goes on with the remaining items.
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
                                    }
                                }));
                            }
                        }
                        else if (AlarmItem.Type == "2")
                        {
                            // Same steps as for Type "1", applied to the second host scale.
                            if (HostScales.Count() > 1)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        if (HostScales[1].AlarmStateValues.Count() >= AlarmItem.ServerHandle)
                                        {
                                            HostScales[1].AlarmStateValues[AlarmItem.ServerHandle - 1].Value = (Boolean)AlarmItem.Value;
                                        }
                                        if (HostScales[1].MeasuringSection != null)
                                        {
                                            AlarmModel.WorkOrderNo = HostScales[1].MeasuringSection.WorkOrderNo;
                                            AlarmModel.Batch = HostScales[1].MeasuringSection.CurrentBatch;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
                                    }

                                }));
                            }
                        }
                        else if (AlarmItem.Type == "3")
                        {
                            // Same steps as for Type "1", applied to the third host scale.
                            if (HostScales.Count() > 2)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        if (HostScales[2].AlarmStateValues.Count() >= AlarmItem.ServerHandle)
                                        {
                                            HostScales[2].AlarmStateValues[AlarmItem.ServerHandle - 1].Value = (Boolean)AlarmItem.Value;
                                        }
                                        if (HostScales[2].MeasuringSection != null)
                                        {
                                            AlarmModel.WorkOrderNo = HostScales[2].MeasuringSection.WorkOrderNo;
                                            AlarmModel.Batch = HostScales[2].MeasuringSection.CurrentBatch;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
                                    }

                                }));
                            }
                        }
                        AlarmMsg.AlarmChange(DefinitionEnum.AlarmScale1Group, AlarmItem);
                        // Alarms going false are only passed to AlarmChange; no record is added
                        // for a cleared alarm.
                        if ((Boolean)AlarmItem.Value)
                        {
                            AddMachineAlarm(AlarmModel);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
        }
        #endregion

        #region 工單事件
        /// <summary>
        /// Loads work orders for the given lines and rebuilds them as WorkOrderModel trees in
        /// listWorkOrders. Returns true once at least one work order group has been built. Returns
        /// false when the query gives no table or no rows, or fails before the first group
        /// completes.
        /// </summary>
        bool GetWorkOrder(string[] Lines, bool isInit = true)
        {
            var isSuccess = false;
            try
            {
                // With isInit set, the list is emptied first. With isInit false, new work orders
                // are appended to the ones already held.
                if(isInit)listWorkOrders.Clear();
                // On initialisation, a machine configured with more than one line returns true
                // with the list left empty and no query made. The & evaluates both operands, and
                // the result matches && here.
                if (MachineAttribute.Lines.Count() > 1 & isInit)
                {
                    return true;
                }
                // The query filters by the given lines and this machine's ID. Only the first
                // returned table is read.
                var dsWorkOrder = dboWorkOrder.GetWorkOrder(Lines, MachineAttribute.MachineID);
                if (dsWorkOrder != null && dsWorkOrder.Tables.Count > 0)
                {

                    var ListAll = chFormulaDetailModel.ConvertToList(dsWorkOrder.Tables[0]);

                    // Each distinct combination of line, BU code, work order number, batch,
                    // current batch, formula number and formula name becomes one work order. Rows
                    // that differ in any of these become separate work orders.
                    var workOrders = ListAll.GroupBy(
                      lw => new { lw.LineNo, lw.BU_Code, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch, lw.FormulaNo, lw.FormulaName });
                    foreach (var workOrder in workOrders)
                    {
                        WorkOrderModel model = new WorkOrderModel();
                        model.ScaleFormulaModels = new List<ScaleFormulaModel>();
                        model.SectionDischarges = new List<SectionDischargeModel>();
                        model.BU_Code = workOrder.Key.BU_Code;
                        model.LineNo = workOrder.Key.LineNo;
                        model.WorkOrderNo = workOrder.Key.WorkOrderNo;
                        model.FormulaNo = workOrder.Key.FormulaNo;
                        model.FormulaName = workOrder.Key.FormulaName;
                        // TargetBatch and Batch both start as the stored Batch value.
                        model.TargetBatch = workOrder.Key.Batch;
                        model.Batch = workOrder.Key.Batch;
                        model.CurrentBatch = workOrder.Key.CurrentBatch;
                        listWorkOrders.Add(model);

                        // Within a work order, rows are split by ScaleNo, and ScaleNo is cast
                        // directly to ScaleTypeEnum.
                        var workScaleTypes = workOrder.ToList().GroupBy(
                 ft => new { ft.ScaleNo });
                        foreach (var ScaleType in workScaleTypes)
                        {
                            ScaleFormulaModel smodel = new ScaleFormulaModel();
                            smodel.Batch = model.Batch;
                            smodel.CurrentBatch = model.CurrentBatch;
                            smodel.TargetBatch = model.TargetBatch;
                            smodel.ScaleType = (ScaleTypeEnum)ScaleType.Key.ScaleNo;
                            smodel.SectionFormulaModels = new List<SectionFormulaModel>();
                            // Within each scale, rows are grouped by section and interval and
                            // ordered by Section. OrderBy is stable, so groups that share a
                            // section but differ in interval keep their order of first appearance.
                            var workOrderFDetailModels = ScaleType.ToList().GroupBy(
             ft => new { ft.Section, ft.Interval });
                            foreach (var workOrderFDetail in workOrderFDetailModels.OrderBy(se => se.Key.Section))
                            {
                                SectionFormulaModel fmodel = new SectionFormulaModel();
                                fmodel.WorkOrderNo = model.WorkOrderNo;
                                fmodel.FormulaNo = model.FormulaNo;
                                fmodel.FormulaName = model.FormulaName;
                                fmodel.Batch = model.Batch;
                                fmodel.CurrentBatch = model.CurrentBatch;
                                fmodel.Section = workOrderFDetail.Key.Section;
                                fmodel.Interval = workOrderFDetail.Key.Interval;
                                fmodel.FormulaDetailModels = new List<FormulaDetailModel>();
                                foreach (var workOrderFEDetail in workOrderFDetail.ToList())
                                {
                                    FormulaDetailModel fdmodel = new FormulaDetailModel();
                                    fdmodel.MaterialNo = workOrderFEDetail.MaterialNo;
                                    fdmodel.MaterialName = workOrderFEDetail.MaterialName;
                                    fdmodel.MaterialType = workOrderFEDetail.MaterialType;
                                    fdmodel.AreaNo = workOrderFEDetail.AreaNo;
                                    fdmodel.BarrelNo = workOrderFEDetail.BarrelNo;
                                    fdmodel.Batch = workOrderFEDetail.Batch;
                                    fdmodel.ConduitNo = workOrderFEDetail.ConduitNo;
                                    fdmodel.ChannelNo = workOrderFEDetail.ChannelNo;
                                    fdmodel.CurrentBatch = workOrderFEDetail.CurrentBatch;
                                    fdmodel.BucketChannel = workOrderFEDetail.BucketChannel;
                                    fdmodel.SharedPipeline = workOrderFEDetail.SharedPipeline;
                                    fdmodel.BucketChannelNO = workOrderFEDetail.BucketChannelNO;
                                    fdmodel.ScaleNo = workOrderFEDetail.ScaleNo;
                                    fdmodel.LineNo = workOrderFEDetail.LineNo;
                                    fdmodel.Section = workOrderFEDetail.Section;
                                    fdmodel.SetValue = workOrderFEDetail.SetValue;
                                    // Speed, Drop, StopValue, OverproofDown and Inch are stored as
                                    // offsets below SetValue and turned into absolute thresholds
                                    // here, clamped at zero. With SetValue 50 and Speed 5, the
                                    // stored Speed is 45. With Speed 60 the difference is
                                    // negative, so the result is 0.
                                    fdmodel.Speed = (workOrderFEDetail.SetValue - workOrderFEDetail.Speed > 0) ? (workOrderFEDetail.SetValue - workOrderFEDetail.Speed) : 0;
                                    fdmodel.Drop = (workOrderFEDetail.SetValue - workOrderFEDetail.Drop > 0) ? (workOrderFEDetail.SetValue - workOrderFEDetail.Drop) : 0;
                                    fdmodel.StopValue = (workOrderFEDetail.SetValue - workOrderFEDetail.StopValue > 0) ? (workOrderFEDetail.SetValue - workOrderFEDetail.StopValue) : 0;
                                    // OverproofUp is the only offset added rather than subtracted,
                                    // and it is not clamped: SetValue 50 with OverproofUp 2 gives
                                    // 52.
                                    fdmodel.OverproofUp = workOrderFEDetail.SetValue + workOrderFEDetail.OverproofUp;
                                    fdmodel.OverproofDown = (workOrderFEDetail.SetValue - workOrderFEDetail.OverproofDown > 0) ? (workOrderFEDetail.SetValue - workOrderFEDetail.OverproofDown) : 0;
                                    fdmodel.Inch = (workOrderFEDetail.SetValue - workOrderFEDetail.Inch > 0) ? (workOrderFEDetail.SetValue - workOrderFEDetail.Inch) : 0;
                                    fdmodel.WorkOrderNo = workOrderFEDetail.WorkOrderNo;
                                    fdmodel.Sequence = workOrderFEDetail.Sequence;
                                    fdmodel.BucketNo = workOrderFEDetail.BucketNo;
                                    fdmodel.BucketGroupNo = workOrderFEDetail.BucketGroupNo;
                                    fmodel.FormulaDetailModels.Add(fdmodel);
                                }
                                smodel.SectionFormulaModels.Add(fmodel);
                            }
                            model.ScaleFormulaModels.Add(smodel);
                        }

                        //PC排料
                        if (workOrder.ToList().Count(sn => sn.ScaleNo > 0) > 0)
                        {
                            var workSection = workOrder.ToList().Where(sn => sn.ScaleNo > 0).GroupBy(
                      ft => new { ft.Section });
                            // Builds one SectionDischargeModel per section in ascending order.
                            // Each starts as WaitingDischarge and holds one ScaleDischargeModel
                            // per distinct scale used in that section.
                            foreach (var DischargeSection in workSection.OrderBy(k => k.Key.Section))
                            {
                                //區段
                                var workScaleTypes1 = DischargeSection.ToList().GroupBy(
                              ft => new { ft.ScaleNo });

                                SectionDischargeModel dmodel = new SectionDischargeModel{ WorkOrderNo=model.WorkOrderNo, Batch= model.Batch, CurrentBatch= model.CurrentBatch, FormulaNo= model.FormulaNo,  SectionDischargeStatus= SectionDischargeEnum.WaitingDischarge, Section = DischargeSection.Key.Section };
                                dmodel.ScaleDischarges = new List<ScaleDischargeModel>();
                                foreach (var ScaleType in workScaleTypes1)
                                {
                                    //秤
                                    dmodel.ScaleDischarges.Add(new ScaleDischargeModel {
                                        ScaleType = (ScaleTypeEnum)ScaleType.Key.ScaleNo

                                    });
                                }
                                model.SectionDischarges.Add(dmodel);
                            }
                        }
                        // Set after each completed group. If an exception hits a later group, the
                        // method still returns true and listWorkOrders keeps the partial results.
                        // Those include the failing work order, which was added before its
                        // children were built.
                        isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those from the database call, are logged and not rethrown,
                // so the caller sees only the return value.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系統監控訊息);
            }
            return isSuccess;
        }
        #endregion

    }
}
