/*
 * Keeps a mixing station's in-memory work orders in step with the database, reacts to queue and
 * mixer events, and publishes the station's live state as JSON over MQTT. Database reads rebuild
 * shared lists such as the schedule and silo stock under MachineAttribute.ListLock, and formula
 * detail rows become weight thresholds on the in-memory work order. The loop started by SendThread
 * reads those lists, CurrentWorkOrder, HostScales and AlarmMsg about once a second and publishes
 * each view to its own topic under the machine's ID. Nearly every method catches its own
 * exceptions, logs them and returns a neutral value (false, 0 or an empty string), so callers
 * never see a throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Collections;
using System.Timers;
using System.Windows;
using ICMQTT;
using System.Threading;
using Opc.Ua.Reference.Client;
 
using Common;
using ControllerDAL;

using ControllerLib.Business.Function; 
using ControllerLib.Business.Convert;
using ControllerLib.Business.Model;
using ControllerLib.Business.Enum;


namespace ControllerLib.Business.Component
{
    /// <summary>
    /// 密炼机站组件
    /// </summary>
    public partial class PCMachine : CustomMachine
    {
        #region 重写原方法
        /// <summary>
        /// 更新配方重量
        /// </summary>
        public override bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            // Returns true when there is nothing to apply (null data set or no tables) as well as
            // on success. It returns false only when the work order is not in memory or an
            // exception is logged.
            try
            {
                // Rows are filtered by this machine's ID as well as by the work order number.
                DataSet myDataSet = dboWorkOrder.GetUpdateFormulaDetail(strWorkOrderNO, MachineAttribute.MachineID);
                if (myDataSet != null && myDataSet.Tables.Count > 0)
                {
                    List<FormulaDetailModel> fdList = chFormulaDetailModel.ConvertToList(myDataSet.Tables[0]);

                    // Rows are grouped by line, work order and batch. Each group is still matched
                    // against the in-memory order named by the parameter, not by the group's own
                    // WorkOrderNo key.
                    var fdGroups = fdList.GroupBy(lw => new { lw.LineNo, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch });
                    //内存中相关工单
                    foreach (var fdGroup in fdGroups)
                    {
                        // The first queued order with the requested number is used. If it is
                        // missing or has no scale formulas, the method stops at once with false
                        // and later groups are not processed.
                        WorkOrderModel workOrderModel = listWorkOrders
                            .Where(wo => wo.WorkOrderNo == strWorkOrderNO)
                            .FirstOrDefault();
                        if (workOrderModel != null && workOrderModel.ScaleFormulaModels != null)
                        {
                            // Within a group, rows are split per scale so each scale's rows only
                            // update formulas whose ScaleType number matches that ScaleNo.
                            var fdGroupScales = fdGroup.ToList().GroupBy(ft => new { ft.ScaleNo });
                            foreach (var itemScale in fdGroupScales)
                            {
                                // Interval is part of the grouping key, but matching below uses
                                // Section only. Rows that share a section but differ in interval
                                // form separate groups and update the same in-memory section in
                                // turn.
                                var fdGroupSections = itemScale.ToList()
                                    .GroupBy(se => new { se.Section, se.Interval });
                                var list = workOrderModel.ScaleFormulaModels
                                    .Where(sn => (int)sn.ScaleType == itemScale.Key.ScaleNo);
                                foreach (var StationFL in list)
                                {
                                    if (StationFL.SectionFormulaModels != null)
                                    {
                                        // Sections are applied in ascending section number. Where
                                        // groups overlap, the later group's values are the ones
                                        // left in place.
                                        foreach (var itemSection in fdGroupSections.OrderBy(se => se.Key.Section))
                                        {
                                            //工单配方段
                                            var listSection = StationFL.SectionFormulaModels
                                                .Where(ss => ss.Section == itemSection.Key.Section);
                                            foreach (SectionFormulaModel Station in listSection)
                                            {
                                                if (Station != null && Station.FormulaDetailModels != null)
                                                {
                                                    //工单配方料重量
                                                    foreach (FormulaDetailModel Station_fd in Station.FormulaDetailModels)
                                                    {
                                                        //计量下料重量
                                                        foreach (FormulaDetailModel fd in itemSection.ToList())
                                                        {
                                                            // Details are paired by material number. If several
                                                            // database rows carry the same material for one
                                                            // section, the last one processed wins.
                                                            if (Station_fd.MaterialNo == fd.MaterialNo)
                                                            {
                                                                // Each stored threshold is the set value minus the
                                                                // offset, floored at zero. For example, SetValue 50
                                                                // and Speed 5 give 45, while Speed 60 gives 0 rather
                                                                // than -10.
                                                                Station_fd.Speed = fd.SetValue - fd.Speed > 0 ? fd.SetValue - fd.Speed : 0;
                                                                Station_fd.Drop = fd.SetValue - fd.Drop > 0 ? fd.SetValue - fd.Drop : 0;
                                                                Station_fd.StopValue = fd.SetValue - fd.StopValue > 0 ? fd.SetValue - fd.StopValue : 0;  //停止重量：设定值-停止
                                                                // The upper tolerance is the only threshold that
                                                                // adds to the set value, and it is not clamped.
                                                                // SetValue 50 with OverproofUp 2 gives 52.
                                                                Station_fd.OverproofUp = fd.SetValue + fd.OverproofUp;
                                                                Station_fd.OverproofDown = fd.SetValue - fd.OverproofDown > 0 ? fd.SetValue - fd.OverproofDown : 0;
                                                                Station_fd.Inch = fd.SetValue - fd.Inch > 0 ? (fd.SetValue - fd.Inch) : 0;    //寸动处理
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A missing in-memory order ends the whole update with false, even if
                            // earlier groups were already applied.
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the query, conversion or matching is logged as a database-access
                // error and reported as false. Thresholds already written before the failure stay
                // in place.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
                return false;
            }
        }

        /// <summary>
        /// 调整工单有变化
        /// </summary>
        private void ListWorkOrders_OnInsert(object sender, NListEventArgs<WorkOrderModel> e)
        {
        }
        /// <summary>
        /// 工单集合中所有工单都已被移除
        /// </summary>
        private void ListWorkOrders_OnDeleteALL(object sender, EventArgs e)
        {
            // Restart(true) runs only if the collection really is empty when the event fires. The
            // refresh with null is raised either way.
            try
            {
                if (listWorkOrders.Count == 0)
                {
                    Restart(true);
                }
                // Passing null tells the refresh handlers there is no work order to show.
                OnRefreshWorkOrder(null);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 工单集合中清空
        /// </summary>
        private void ListWorkOrders_OnClear(object sender, EventArgs e)
        {
            try
            {
                // Clearing the collection only refreshes the view with null. Unlike the delete-all
                // handler, it never restarts the machine.
                OnRefreshWorkOrder(null);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }

        /// <summary>
        /// 叫料信号处理，如果满足条件排料
        /// </summary>
        protected override void OnMixerCallHost()
        {
            try
            {
                // The discharge decision is taken only when the station is in remote mode. In
                // local mode the call does not lead to a discharge.
                if (this.SystemState.Remote)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机叫主磅信号，主磅远端");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Process");
                    // Only the first configured line is checked. DischargeRun is called only when
                    // ButtonDischargeJudge approves it, and each outcome is written to the UI
                    // process log.
                    bool bJudge = ButtonDischargeJudge(MachineAttribute.Lines[0], true, true);
                    if (bJudge)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("可以排料,执行排料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Process");
                        DischargeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有段可以排料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Process");
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机叫主磅信号，主磅本地端");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }

        /// <summary>
        /// 获取当前工单和批次
        /// </summary>
        public override void GetCurrentWorkOrder(out string WorkOrderNo, out int CurrentBatch)
        {
            try
            {
                // The first order marked InProduction is treated as the current one. Any other
                // in-production orders after it are ignored.
                WorkOrderModel woModel = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                    .FirstOrDefault();
                if (woModel != null)
                {
                    WorkOrderNo = woModel.WorkOrderNo;
                    CurrentBatch = woModel.CurrentBatch;
                }
                else
                {
                    // With no order in production, the caller gets an empty number and batch 0
                    // rather than an exception.
                    WorkOrderNo = "";
                    CurrentBatch = 0;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
                // The out parameters must be set on every path, so the catch also falls back to
                // the empty values.
                WorkOrderNo = "";
                CurrentBatch = 0;
            }
        }
        /// <summary>
        /// 插单或砍单时更新批次 返回0表示没有在生产的工单
        /// </summary>
        public override int UpdateWorkOrderBatch(bool WorkOrderEnd, int EndBatch = 0)
        {
            try
            {
                // Only the in-production order is changed by an insert or cancel; queued orders
                // keep their batch counts.
                WorkOrderModel woModel = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                    .FirstOrDefault();
                if (woModel != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("插单或砍单，修改批次工单，{0}在生产中", woModel.WorkOrderNo));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Station");
                    // The new batch count starts from the batches already reached, so a cut never
                    // drops below work already done.
                    int UpdateBatch = woModel.CurrentBatch;
                    if (WorkOrderEnd)
                    {
                        // On a cut, a requested end batch is used only if it is larger. With
                        // CurrentBatch 5, EndBatch 8 gives 8, while EndBatch 3 gives 5.
                        if (EndBatch > woModel.CurrentBatch)
                        {
                            UpdateBatch = EndBatch;
                        }
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("砍单，修改队列工单设定批次批次{0}", UpdateBatch));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Station");
                        // The set batch count changes only on a cut. For an insert, only the
                        // target batch below is moved to the current batch.
                        woModel.Batch = UpdateBatch;
                    }
                    
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("插单或砍单，设定目标批次{0}", UpdateBatch));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Station");
                    woModel.TargetBatch = UpdateBatch;
                    // The displayed current order is updated only if it is the same order.
                    // Otherwise its batch display is left alone.
                    if (CurrentWorkOrder.WorkOrderNo == woModel.WorkOrderNo)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("插单或砍单，设定当前工单显示批次{0}", UpdateBatch));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Station");
                        CurrentWorkOrder.Batch = UpdateBatch;
                    }
                    if (woModel.ScaleFormulaModels != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("插单或砍单，队列中所有磅秤配方目标和设定批次{0}", UpdateBatch));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.UiRecord, "Station");
                        // Every scale formula of the order gets the same set and target batch, so
                        // all scales stop at the same batch.
                        woModel.ScaleFormulaModels.ForEach(fb => fb.Batch = UpdateBatch);
                        woModel.ScaleFormulaModels.ForEach(fb => fb.TargetBatch = UpdateBatch);
                    }
                    // The value returned is the batch the order now stops at. A return of 0 means
                    // no order was in production or an error was logged.
                    return UpdateBatch;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
                return 0;
            }
        }

        /// <summary>
        /// 更新到履历
        /// </summary>
        public override void UpdateWorkOrder(string WorkOrder, int Batch)
        {
            try
            {
                // Writes the finished batch count for the order to the database. Failures are
                // logged as commit errors and not passed on.
                dboWorkOrder.UpdateWorkOrderFinishBatch(WorkOrder, Batch);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
            }
        }
        /// <summary>
        /// 更新工单调度
        /// </summary>
        public override void UpdateWorkOrderSchedule()
        {
            try
            {
                // The query runs before the lock is taken, so other users of ListLock are not held
                // up while the database is read.
                DataTable modelTable = dboWorkOrder.GetWorkOrderList(2);
                lock (MachineAttribute.ListLock)
                {
                    // The list is emptied before it is refilled, so readers holding the lock never
                    // see a mix of old and new rows. If filling fails partway, the list stays
                    // partly filled until the next call.
                    ScheduleModels.Clear();
                    if (modelTable.Rows.Count > 0)
                    {
                        // SerialNo is the 1-based position of the row in the query result, not a
                        // value from the database.
                        int i = 1;
                        foreach (DataRow dr in modelTable.Rows)
                        {
                            // Both Batch and TargetBatch come from TargetBatchNum, and FinishBatch
                            // from BatchNum. Null numeric columns become 0.
                            WorkOrderModel WoModel = new WorkOrderModel()
                            {
                                SerialNo = i.ToString(),
                                WorkOrderNo = dr["WorkOrderNo"].ToString(),
                                FormulaNo = dr["ProductNo"].ToString(),
                                Batch = dr["TargetBatchNum"] != DBNull.Value ? System.Convert.ToInt32(dr["TargetBatchNum"].ToString()) : 0,
                                TargetBatch = dr["TargetBatchNum"] != DBNull.Value ? System.Convert.ToInt32(dr["TargetBatchNum"].ToString()) : 0,
                                FinishBatch = dr["BatchNum"] != DBNull.Value ? System.Convert.ToInt32(dr["BatchNum"].ToString()) : 0,
                                OrderState = dr["OrderState"] != DBNull.Value ? System.Convert.ToInt32(dr["OrderState"].ToString()) : 0,
                                OrderWeight = dr["OrderWeight"] != DBNull.Value ? (decimal)double.Parse(dr["OrderWeight"].ToString()) : 0,
                                FinishWeight = dr["FinishWeight"] != DBNull.Value ? (decimal)double.Parse(dr["FinishWeight"].ToString()) : 0,
                                LineNo = dr["LineID"].ToString()
                            };
                            ScheduleModels.Add(WoModel);
                            ++i;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
            }
        }
        /// <summary>
        /// 更新筒仓列表
        /// </summary>
        public override void UpdateBucketStockList()
        {
            // The silo list is rebuilt on a background task, so this method returns before the
            // data is loaded. Until the task finishes, readers see the old list or an empty one.
            System.Threading.Tasks.Task taskA = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    DataTable modelTable = dboBucketStock.GetBucketStock();
                    lock (MachineAttribute.ListLock)
                    {
                        // The clear and the refill both happen under ListLock, so the sender
                        // thread cannot see the list halfway through being rebuilt.
                        BucketStockModels.Clear();
                        if (modelTable.Rows.Count > 0)
                        {
                            foreach (DataRow dr in modelTable.Rows)
                            {
                                BucketStockModel bModel = new BucketStockModel()
                                {
                                    AreaNo = dr["AreaNo"] != null ? dr["AreaNo"].ToString() : "",
                                    BucketNo = dr["BucketNo"] != null ? dr["BucketNo"].ToString() : "",
                                    MaterialNo = dr["MaterialNo"] != null ? dr["MaterialNo"].ToString() : "",
                                    MaterialName = dr["PartName"] != null ? dr["PartName"].ToString() : "",
                                    MaterialStock = double.Parse(dr["Qty2"] != null ? dr["Qty2"].ToString() : "0").ToString()
                                };
                                BucketStockModels.Add(bModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions inside the task are logged here. Nothing else awaits the task, so
                    // no other code would see them.
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
                }
            });
            taskA.Start();
        }
        /// <summary>
        /// 根据开关判定是否可以插单
        /// </summary>
        public override bool CanJumpOrderQueue()
        {
            try
            {
                // Whether jumping the queue is allowed is decided by the database. A failed lookup
                // answers false, so no insertion is made.
                return dboWorkOrder.CanJumpOrderQueue();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
                return false;
            }
        }
        /// <summary>
        /// 获取插单工单
        /// </summary>
        public override string GetJumpWorkOrderNo()
        {
            try
            {
                // On failure an empty order number is returned, as if no insertion order exists.
                return dboWorkOrder.GetJumpWorkOrderNo();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
                return "";
            }
        }
        /// <summary>
        /// 更新工单和插单工单的关联关系
        /// </summary>
        public override void UpdateJumpState(string WorkOrderNo, string jWorkOrderNo)
        {
            try
            {
                // Records in the database which order the inserted order is linked to. Failures
                // are only logged.
                dboWorkOrder.UpdateJumpState(WorkOrderNo, jWorkOrderNo);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBCommit);
            }
        }

        /// <summary>
        /// 计量步序
        /// </summary>
        protected void OnScaleMetering()
        {
            try
            {
                // Each entry pairs a scale's ScaleType number with whether that scale has finished
                // metering.
                List<KeyValuePair<int, bool>> SectionList = new List<KeyValuePair<int, bool>>();
                // The list stays empty when no order is queued, none is in production, or the
                // order has no scale formulas.
                if (listWorkOrders.Count > 0)
                {
                    WorkOrderModel woModel = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                    .FirstOrDefault();
                    if (woModel != null && woModel.ScaleFormulaModels != null)
                    {
                        foreach (var t in woModel.ScaleFormulaModels)
                        {
                            SectionList.Add(new KeyValuePair<int, bool>((int)t.ScaleType, t.MeteringEnd));
                        }
                    }
                }
                // The refresh is raised even with an empty list, so listeners are told there is
                // nothing to show.
                OnRefreshScaleMetering(SectionList);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 手动画面
        /// </summary>
        public override void OnManualShow()
        {
            // Passes the OPC UA settings and the scale channel controller to the manual window
            // event handlers.
            OnManualWinShow(OpcuaConfig, ScaleChannelController);
        }
        private void TestDBConn()
        {
            try
            {
                // The check runs only when a RemoteDBIP entry exists. Only the part before the
                // first colon is used as the address to probe.
                if (systemConfig.ContainsKey("RemoteDBIP"))
                {
                    string[] wsIP = systemConfig["RemoteDBIP"].ToString().Split(':');
                    // An empty address part falls back to the loopback address.
                    string Ip = string.IsNullOrEmpty(wsIP[0]) ? "127.0.0.1" : wsIP[0];
                    // The stored flag is the negation of the result from GetIPLinkState.
                    bool DatabaseConnectionOK = !CommonFunction.GetIPLinkState(Ip);
                    //主机-数据库连接
                    if (SystemState.RemoteDatabaseConnection != DatabaseConnectionOK)
                    {
                        // Every item in the group is given the same flag value before all items
                        // are written in one asynchronous call.
                        ZJGroupAlarm.Items.ForEach(v => v.Value = DatabaseConnectionOK);
                        ZJGroupAlarm.AsyncWrite(ZJGroupAlarm.Items.ToArray(), 0);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region 发送监控数据 Send
        private void SendThread()
        {
            try
            {
                // If the MQTT client does not exist when this is called, the publishing loop is
                // never started. A client created later will not be used by it.
                if (icmqttRealTime == null)
                {
                    return;
                }
                System.Threading.Tasks.Task taskSend = new System.Threading.Tasks.Task(() =>
                {
                    // The loop never ends. Each pass publishes all views in turn and then sleeps,
                    // so the cycle is one second plus the time the publishes take.
                    while (true)
                    {
                        try
                        {
                            // Each sender catches its own errors, so one failing view does not
                            // stop the others in the same pass.
                            SendRunButton();
                            SendCurrentWorkOrder();
                            SendWoSchedules();
                            SendHostScale();
                            SendScaleList();
                            SendBucketStockList();
                            SendAlarmList();
                        }
                        catch (Exception ex)
                        {
                            // This catch only logs exceptions that escape a sender, so the loop
                            // goes on to the next pass.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                taskSend.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 运转状态
        /// </summary>
        private void SendRunButton()
        {
            try
            {
                // Each sender checks the client again because it could also be called outside the
                // loop.
                if (icmqttRealTime == null)
                {
                    return;
                }
                // Topics follow monitor/json/M/{machine ID}/{view}. With machine ID 3, this one is
                // monitor/json/M/3/RunButton.
                string Topic = string.Format("monitor/json/M/{0}/RunButton", MachineAttribute.MachineID);
                MonitorJsonFormat.RealTimeSystem rtSystemModel = new MonitorJsonFormat.RealTimeSystem();
                rtSystemModel.Auto = this.SystemState.Auto;
                rtSystemModel.Local = this.SystemState.Loacl;
                rtSystemModel.Remote = this.SystemState.Remote;
                rtSystemModel.Manual = this.SystemState.Manual;
                rtSystemModel.Pause = this.SystemState.Pause;
                rtSystemModel.PLCError = this.SystemState.PLCError;
                // The JSON field names differ from the state names: PCError carries the remote
                // database connection flag, and Measurement carries the running flag.
                rtSystemModel.PCError = this.SystemState.RemoteDatabaseConnection;
                rtSystemModel.Measurement = this.SystemState.Running;
                rtSystemModel.Ready = this.SystemState.Ready;
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(rtSystemModel);
                // At-most-once delivery can lose a message. Because the full state is sent again
                // on the next pass, a lost message is replaced about a second later.
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// WO调度
        /// </summary>
        private void SendWoSchedules()
        {
            try
            {
                if (icmqttRealTime == null)
                {
                    return;
                }
                string Topic = string.Format("monitor/json/M/{0}/WoSchedule", MachineAttribute.MachineID);
                List<MonitorJsonFormat.WorkOrderModel> listWorkOrderModels = new List<MonitorJsonFormat.WorkOrderModel>();
                // The whole schedule list built by UpdateWorkOrderSchedule is sent as one JSON
                // array. Only the fields the monitor needs are copied.
                foreach (var item in ScheduleModels)
                {
                    listWorkOrderModels.Add(new MonitorJsonFormat.WorkOrderModel()
                    {
                        SerialNo = item.SerialNo,
                        WorkOrderNo = item.WorkOrderNo,
                        FormulaNo = item.FormulaNo,
                        FormulaName = item.FormulaName,
                        OrderState = item.OrderState,
                        Batch = item.Batch,
                        TargetBatch = item.TargetBatch,
                        OrderWeight = item.OrderWeight,
                        FinishWeight = item.FinishWeight
                    });
                }
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(listWorkOrderModels);
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 发送当前工单配方明细
        /// </summary>
        private void SendScaleList()
        {
            try
            {
                if (icmqttRealTime == null)
                {
                    return;
                }
                string Topic = string.Format("monitor/json/M/{0}/ScaleList", MachineAttribute.MachineID);
                List<MonitorJsonFormat.FormulaDetailModel> listFormulaDetail = new List<MonitorJsonFormat.FormulaDetailModel>();
                // Sends the formula details of the displayed current order, one entry per scale,
                // section and material.
                foreach (var item in CurrentWorkOrder.FormulaDetailModels)
                {
                    listFormulaDetail.Add(new MonitorJsonFormat.FormulaDetailModel()
                    {
                        WorkOrderNo = item.WorkOrderNo,
                        Batch = item.Batch,
                        ScaleNo = item.ScaleNo,
                        Section = item.Section,
                        MaterialNo = item.MaterialNo,
                        MaterialName = item.MaterialName,
                        SetValue = item.SetValue,
                        ActualValue = item.ActualValue,
                        MeteringEnum = (int)item.MeteringEnum
                    });
                }
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(listFormulaDetail);
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 当前工单信息
        /// </summary>
        private void SendCurrentWorkOrder()
        {
            try
            {
                if (icmqttRealTime == null)
                {
                    return;
                }
                string Topic = string.Format("monitor/json/M/{0}/CurrentProduction", MachineAttribute.MachineID);
                // Only the order's identity and its set and current batch counts are sent.
                MonitorJsonFormat.WorkOrderModel workOrderModel = new MonitorJsonFormat.WorkOrderModel();
                workOrderModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                workOrderModel.FormulaNo = CurrentWorkOrder.FormulaNo;
                workOrderModel.FormulaName = CurrentWorkOrder.FormulaName;
                workOrderModel.Batch = CurrentWorkOrder.Batch;
                workOrderModel.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(workOrderModel);
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 磅秤实时数据
        /// </summary>
        private void SendHostScale()
        {
            try
            {
                // There is nothing to send until the host scales have been created.
                if (icmqttRealTime == null || HostScales == null)
                {
                    return;
                }
                for (int i = 0; i < HostScales.Length; i++)
                {
                    // Each scale gets its own topic ending in its ScaleType number. A scale of
                    // type 2 publishes to .../ScaleRealTime/2.
                    string Topic = string.Format("monitor/json/M/{0}/ScaleRealTime/{1}", MachineAttribute.MachineID, (int)HostScales[i].ScaleProperty.ScaleType);
                    MonitorJsonFormat.ScaleRealTime srtime = new MonitorJsonFormat.ScaleRealTime();
                    srtime.BucketNo = HostScales[i].ScaleProperty.TankNo;
                    srtime.MaterialNo = HostScales[i].ScaleProperty.MaterialNo;
                    srtime.MaterialName = HostScales[i].ScaleProperty.MaterialName;
                    // Suction and alarm states come from the scale's live values. The other flags
                    // come from its stored properties.
                    srtime.isSuction = HostScales[i].ConduitStateValue.Value;
                    srtime.isDischarge = HostScales[i].ScaleProperty.Discharge;
                    srtime.isMiddleDischarge = HostScales[i].ScaleProperty.MiddleDischarge;
                    srtime.ScaleAlarm = HostScales[i].AlarmStateValue.Value;
                    // Weight values are cast to decimal before serializing.
                    srtime.SetValue = (decimal)HostScales[i].ScaleProperty.SetValue;
                    srtime.ScaleValue = (decimal)HostScales[i].ScaleProperty.ScaleValue;
                    srtime.MiddleScaleValue = (decimal)HostScales[i].ScaleProperty.MiddleScaleValue;
                    srtime.TotalMeteringValue = (decimal)HostScales[i].ScaleProperty.TotalMeteringValue;
                    srtime.BlowerState = HostScales[i].ScaleProperty.FanRun;
                    srtime.DischargeValve = HostScales[i].ScaleProperty.DischargeValve;
                    string strData = Newtonsoft.Json.JsonConvert.SerializeObject(srtime);
                    // If one scale throws, the scales after it are skipped until the next pass.
                    icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 发送筒仓列表
        /// </summary>
        private void SendBucketStockList()
        {
            try
            {
                if (icmqttRealTime == null)
                {
                    return;
                }
                string Topic = string.Format("monitor/json/M/{0}/BucketStockList", MachineAttribute.MachineID);
                List<MonitorJsonFormat.BucketStockModel> listBucketStockModels = new List<MonitorJsonFormat.BucketStockModel>();
                // Sends the silo list last rebuilt by UpdateBucketStockList. While a rebuild is
                // running, this may be the old list or an empty one.
                foreach (var item in BucketStockModels)
                {
                    listBucketStockModels.Add(new MonitorJsonFormat.BucketStockModel()
                    {
                        AreaNo = item.AreaNo,
                        BucketNo = item.BucketNo,
                        MaterialNo = item.MaterialNo,
                        MaterialName = item.MaterialName,
                        MaterialStock = item.MaterialStock
                    });
                }
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(listBucketStockModels);
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// 发送报警消息
        /// </summary>
        private void SendAlarmList()
        {
            try
            {
                if (icmqttRealTime == null)
                {
                    return;
                }
                string Topic = string.Format("monitor/json/M/{0}/AlarmList", MachineAttribute.MachineID);
                List<MonitorJsonFormat.AlarmModel> listWoModels = new List<MonitorJsonFormat.AlarmModel>();
                // Only the language code and description of each active alarm are sent.
                foreach (var item in AlarmMsg.AlarmLists)
                {
                    listWoModels.Add(new MonitorJsonFormat.AlarmModel()
                    {
                        LanguageCode = item.LanguageCode,
                        Description = item.Description
                    });
                }
                string strData = Newtonsoft.Json.JsonConvert.SerializeObject(listWoModels);
                icmqttRealTime.Publish(Topic, strData, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }

        #endregion

        #region MQTT连接事件
        /// <summary>
        /// ICMQTT连接后
        /// </summary>
        private void icmqttSystem_Connected()
        {
            try
            {
                // Connection changes are only logged here. They do not start, stop or retry the
                // publishing loop.
                Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接成功" }, Log.LogType.DBAccess);
            }
            catch(Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        /// <summary>
        /// ICMQTT断开后
        /// </summary>
        private void icmqttSystem_Disconnected()
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接失败" }, Log.LogType.DBAccess);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DBAccess);
            }
        }
        #endregion
    }
}
