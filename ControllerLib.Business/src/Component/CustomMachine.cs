/*
 * Base controller for a batching and weighing machine. The constructor subscribes to work-order
 * list events, builds the run state, alarm notifier and bound collections, sizes the host scale
 * array and optionally a scale channel from the static MachineAttribute settings, then creates six
 * database access objects and loads application configuration rows into the shared
 * MachineAttribute.AppConfigList. Most machine operations are virtual, and their base bodies are
 * empty or return a constant, so behaviour comes from derived classes. The base also supplies
 * protected event raisers for the UI and fire-and-forget database writers.
 * MachineAttribute.HostScaleType must be set before construction, and most methods log failures
 * through Common.Log instead of throwing.
 */
namespace ControllerLib.Business.Component
{
    using ControllerDAL;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Threading;
    using ControllerLib.Business.Convert;
    using ControllerLib.Business.Scales;
    using ControllerModel;
    using ControllerLib.Business.Model;
    using System.ComponentModel;
    using Opc.Ua.Reference.Client;
    using Opc.Ua.Reference.Client.Device;
    using RedisService.DeviceItem;
    using System.Windows;
    using System.Linq;
    using FormulaDetailModel = ControllerLib.Business.Model.FormulaDetailModel;

    /// <summary>
    /// The base never assigns HostScales elements, RubberScale, MixerMachine, RubberScaleScan or
    /// ManualScale, so those stay null unless other code sets them.
    /// </summary>
    public class CustomMachine
    {
        /// <summary>
        /// 组包服务
        /// </summary>
        protected ArrayList arrLog;
        /// <summary>
        /// 系统配置
        /// </summary>
        protected Dictionary<string, string> systemConfig;
        /// <summary>
        /// 工单数据库操作对象
        /// </summary>
        protected ControllerDAL.WorkOrder dboWorkOrder;
        /// <summary>
        /// 料桶数据库操作对象
        /// </summary>
        protected BucketStock dboBucketStock;
        /// <summary>
        /// 称量数据库操作对象
        /// </summary>
        protected WeighingRecord dboWeighingRecord;
        /// <summary>
        /// 机台报警数据库操作对象
        /// </summary>
        protected SysAlarmLog dboSysAlarmLog;
        /// <summary>
        /// 程序配置数据库操作对象
        /// </summary>
        protected D_AppConfig dboAppConfig;
        /// <summary>
        /// 公共查询类
        /// </summary>
        protected ControllerDAL.D_Common dboCommon;
        /// <summary>
        /// 机台运行状态
        /// </summary>
        public SystemState SystemState { get; set; }
        /// <summary>
        /// 工单集
        /// </summary>
        public PList<WorkOrderModel> listWorkOrders { get; set; }
        /// <summary>
        /// 工单集(迁移到工单服务后不需要使用)
        /// </summary>
        public AsyncObservableCollection<WorkOrderModel> ScheduleModels { get; }
        /// <summary>
        /// 库存集
        /// </summary>
        public AsyncObservableCollection<BucketStockModel> BucketStockModels { get; }
        /// <summary>
        /// 当前工单
        /// </summary>
        public WorkOrderModel CurrentWorkOrder { get; set; }
        /// <summary>
        /// 各语言的报警信息
        /// </summary>
        protected Dictionary<int, Dictionary<string, string>> AlarmLanguage { get; set; }
        /// <summary>
        /// 报警信息
        /// </summary>
        public AlarmNotify AlarmMsg { get; }
        /// <summary>
        /// 称量信道
        /// </summary>
        public ScaleChannel ScaleChannelController { get; set; }
        /// <summary>
        /// 主录称 [0]大料 [1]小料
        /// </summary>
        public ScaleEx[] HostScales { get; }
        /// <summary>
        /// 码称
        /// </summary>
        public RubberScale RubberScale { get; set; }
        /// <summary>
        /// 密炼机
        /// </summary>
        public MixerEx MixerMachine { get; set; }
        /// <summary>
        /// 胶条称扫描区使用
        /// </summary>
        public RubberScaleScanEx RubberScaleScan { get; set; }
        /// <summary>
        /// 手动称
        /// </summary>
        public ManualScaleEx ManualScale { get; set; }

        /// <summary>
        /// Delegate types for the public events below; despite the EventArgs suffix they are
        /// delegates, not argument classes.
        /// </summary>
        public delegate void CurrentWorkOrderChangeEventArgs(WorkOrderModel CurrentWorkOrder);
        /// <summary>
        /// Carries a work order number and batch count; raised through OnWorkOrderBatchChange.
        /// </summary>
        public delegate void WorkOrderBatchEventArgs(string WorkOrderNo, int Batch);
        /// <summary>
        /// Carries a list of int/bool pairs passed unchanged to RefreshScaleMetering subscribers by
        /// OnRefreshScaleMetering.
        /// </summary>
        public delegate void ScaleMeteringChangeEventArgs(List<KeyValuePair<int, bool>> ScaleMetering);

        /// <summary>
        /// Carries the OPC UA configuration and scale channel that OnManualWinShow hands to
        /// ManualWinShow subscribers.
        /// </summary>
        public delegate void ManualWinEventArgs(IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController);

        /// <summary>
        /// 工单批号更新委托
        /// </summary>
        public event WorkOrderBatchEventArgs WorkOrderBatchChange;
        /// <summary>
        /// 当前工单改变委托
        /// </summary>
        public event CurrentWorkOrderChangeEventArgs RefreshWorkOrder;

        /// <summary>
        /// 称量任务状态改变委托
        /// </summary>
        public event ScaleMeteringChangeEventArgs RefreshScaleMetering;


        /// <summary>
        /// 通知页面显示手动称界面
        /// </summary>
        public event ManualWinEventArgs ManualWinShow;
        /// <summary>
        /// Needs systemConfig, RedisServices and a populated static MachineAttribute.HostScaleType.
        /// Only the first Redis service is ever used.
        /// </summary>
        public CustomMachine(Dictionary<string, string> systemConfig, List<Server> OpcServers, List<DeviceService> RedisServices, Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, Hashtable> LanguageDic)
        {
            // A single try covers the whole constructor, so one exception skips every later step.
            // For example, a null HostScaleType or RedisServices list leaves all database objects
            // null, and the application config is never loaded; the error is only logged.
            try
            {
                // Kept for later reads; the database branch below looks up the connstring and DBIP
                // keys here.
                this.systemConfig = systemConfig;
                this.listWorkOrders = new PList<WorkOrderModel>();
                // Hooks the list's delete-all, insert and clear notifications before any orders
                // are added, so the handlers see every change.
                this.listWorkOrders.OnDeleteALL += ListWorkOrders_OnDeleteALL;
                this.listWorkOrders.OnInsert += ListWorkOrders_OnInsert;
                this.listWorkOrders.OnClear += ListWorkOrders_OnClear;
                // An empty order with an empty detail collection lets readers of
                // CurrentWorkOrder.FormulaDetailModels get an empty collection instead of null
                // before a real order is loaded.
                this.CurrentWorkOrder = new WorkOrderModel();
                this.CurrentWorkOrder.FormulaDetailModels = new AsyncObservableCollection<FormulaDetailModel>();
                // The same language table is handed to AlarmNotify on the next step;
                // ChangeLanguage later asks that notifier to switch.
                this.AlarmLanguage = AlarmLanguage;
                //初始化系统运行状态
                this.SystemState = new SystemState();
                //报警信号
                AlarmMsg = new AlarmNotify(AlarmLanguage, systemConfig);
                //工单集
                ScheduleModels = new AsyncObservableCollection<WorkOrderModel>();
                // Created empty here; the base UpdateBucketStockList does nothing, so filling it
                // falls to derived code.
                BucketStockModels = new AsyncObservableCollection<BucketStockModel>();
                //主录称
                HostScales = new ScaleEx[MachineAttribute.HostScaleType.Count];
                // Counts scale settings flagged SamePipeline. With two entries of which one is
                // flagged, HostScales gets length 2 (elements still null) and the count is 1, so a
                // channel is built if at least one Redis service exists.
                int samePipelineCount = MachineAttribute.HostScaleType.Count(spl => spl.SamePipeline);
                if (samePipelineCount > 0)//要使用称量信道
                {
                    // With no Redis services, ScaleChannelController stays null even though a
                    // shared pipeline is configured, so callers must allow for null.
                    if (RedisServices.Count > 0)
                        this.ScaleChannelController = new ScaleChannel(SystemState, RedisServices[0]);
                }

                //数据库连接
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    // Both keys must be present. Each of the six objects gets the same string: the
                    // connstring template formatted with DBIP as argument {0} and 15 as argument
                    // {1}.
                    dboWorkOrder = new ControllerDAL.WorkOrder(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboWeighingRecord = new WeighingRecord(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboSysAlarmLog = new SysAlarmLog(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboAppConfig = new D_AppConfig(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboCommon = new ControllerDAL.D_Common(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboBucketStock = new BucketStock(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                }
                else
                {
                    // Without both configuration keys, every database object is built with its
                    // parameterless constructor instead.
                    dboWorkOrder = new ControllerDAL.WorkOrder();
                    dboWeighingRecord = new WeighingRecord();
                    dboSysAlarmLog = new SysAlarmLog();
                    dboAppConfig = new D_AppConfig();
                    dboCommon = new ControllerDAL.D_Common();
                    dboBucketStock = new BucketStock();
                }

                //初始化程序配置
                GetAppConfigList();

            }
            catch (Exception ex)
            {
                // Constructor failures are only logged; the object is still returned, possibly
                // half-initialised.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 机台启动时的操作
        /// </summary>
        public virtual void SystemStart()
        {
            // Base start-up does nothing; derived machines override it.
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 使用语言改变通知
        /// </summary>
        public virtual void ChangeLanguage()
        {
            try
            {
                // AlarmMsg is null only if the constructor failed before creating it, so this
                // guard keeps a language switch from throwing after a failed construction.
                if (AlarmMsg != null)
                {
                    AlarmMsg.ChangeLanguage();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// AM
        /// </summary>
        public virtual void AM() { try { } catch (Exception ex) { Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION); } }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="Value"></param>
        public virtual void Pause(bool Value) { try { } catch (Exception ex) { Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION); } }
        /// <summary>
        /// 重启
        /// </summary>
        /// <param name="Stop">预留给连续称量中途停止使用</param>
        public virtual void Restart(bool Stop = false) { try { } catch (Exception ex) { Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION); } }
        /// <summary>
        /// 通知显示手动称界面
        /// </summary>
        public virtual void OnManualShow()
        {

        }

        /// <summary>
        /// 更新工单配方明细
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <returns></returns>
        public virtual bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            // The base reports success without touching any formula details; derived classes
            // supply the real lookup.
            return true;
        }

        /// <summary>
        /// 工单插入
        /// </summary>
        private void ListWorkOrders_OnInsert(object sender, NListEventArgs<WorkOrderModel> e)
        {
        }

        /// <summary>
        /// 工单删除
        /// </summary>
        private void ListWorkOrders_OnDeleteALL(object sender, EventArgs e)
        {
            try
            {
                // Restart(true) runs only when the deletion left the list empty; the true argument
                // is the Stop flag the Restart summary reserves for stopping a continuous weighing
                // run midway. The base Restart does nothing.
                if (listWorkOrders.Count == 0)
                {
                    Restart(true);
                }
                // Whether or not the list is empty, subscribers get null as the current order so
                // the display resets.
                OnRefreshWorkOrder(null);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 工单清空
        /// </summary>
        private void ListWorkOrders_OnClear(object sender, EventArgs e)
        {
            try
            {
                // Clearing the list always tells the UI there is no current order, without calling
                // Restart.
                OnRefreshWorkOrder(null);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 工单配料结束
        /// </summary>
        /// <param name="HostScale"></param>
        public virtual void WorkOrderEnd(bool HostScale, string WorkOrderNo)
        {
            // Base end-of-order handling does nothing; HostScale and WorkOrderNo are for
            // overrides.
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 配料完成开始混炼
        /// </summary>
        public virtual void MixerStart() { }

        /// <summary>
        /// 复位条件
        /// </summary>
        public virtual void MixerReset() { }

        /// <summary>
        /// 开始主称出料
        /// </summary>
        protected virtual void ProcessHostDischarge()
        {
            // Base discharge logic is empty; derived machines implement the valve sequence.
            try
            {

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 判断主称是否可以开始打开出料阀门
        /// </summary>
        /// <param name="SectionDischargeRemoteCall"></param>
        /// <param name="RemoteCall"></param>
        /// <returns></returns>
        protected virtual bool HostReadyDischargeJudge(bool SectionDischargeRemoteCall, bool RemoteCall)
        {
            try
            {

                // The base always allows discharge whatever the two remote-call flags say; false
                // comes back only from the exception path.
                return true;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
                // An exception blocks discharge instead of allowing it.
                return false;
            }
        }


        /// <summary>
        /// 开始混炼动作
        /// </summary>
        protected virtual void OnMixerCallHost()
        {
            // Base mixer call handling is empty and only logs exceptions.
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        #region 获取工单
        /// <summary>
        /// 进入等待之前获取当前开始称量的工单
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="CurrentBatch"></param>
        public virtual void GetCurrentWorkOrder(out string WorkOrderNo, out int CurrentBatch)
        {
            // Both out parameters must be assigned, so the base sets defaults; callers should
            // treat a batch of 0 as no order found.
            WorkOrderNo = "";
            CurrentBatch = 0;
        }
        #endregion 获取工单


        #region 工单批次操作
        /// <summary>
        /// 批次完成时更新工单批次
        /// </summary>
        /// <param name="WorkOrderEnd"></param>
        /// <param name="EndBatch"></param>
        /// <returns>
        ///     0：正常更新工单批次
        ///     1：工单更新失败
        ///     2：工单物料要求批次大于称量批次无法更新
        /// </returns>
        public virtual int UpdateWorkOrderBatch(bool WorkOrderEnd, int EndBatch = 0)
        {
            // The base always returns 0, the documented normal-update code, without touching any
            // batch data.
            return 0;
        }

        /// <summary>
        /// 更新工单当前配料批次次数
        /// </summary>
        /// <param name="WorkOrder"></param>
        /// <param name="Batch"></param>
        public virtual void UpdateWorkOrder(string WorkOrder, int Batch)
        {
        }

        #endregion 工单批次操作


        #region 工单
        /// <summary>
        /// 更新工单队列
        /// </summary>
        public virtual void UpdateWorkOrderSchedule()
        {
            // Empty in the base. It runs after every work order state or finish-batch write, so
            // overriding it is how a derived machine reloads its queue.
            try
            {
            }
            catch (Exception ex)
            {
                // Failures here are logged at INFO level, unlike most methods in this class.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
            }
        }

        /// <summary>
        /// 更新料桶库存
        /// </summary>
        public virtual void UpdateBucketStockList() { }
        #endregion 工单

        #region 跳出工单   
        /// <summary>
        /// 本层工单是否可以跳出本层任务队列好处理其他工单任务
        /// </summary>
        /// <returns></returns>
        public virtual bool CanJumpOrderQueue()
        {
            // The base always permits jumping; GetJumpWorkOrderNo returns no order number and
            // UpdateJumpState does nothing, so jumping has no effect unless overridden.
            return true;
        }
        /// <summary>
        /// 获取需要跳到称量队列头的工单号
        /// </summary>
        /// <returns></returns>
        public virtual string GetJumpWorkOrderNo() { return ""; }

        /// <summary>
        /// 更新本层工单跳出状态
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        public virtual void UpdateJumpState(string WorkOrderNo, string jWorkOrderNo) { }
        #endregion 跳出工单 
        #region 计量任务
        /// <summary>
        /// 工单批次改变通知
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        /// <param name="IsHost"></param>
        protected virtual void OnWorkOrderBatchChange(string WorkOrderNo, int Batch, bool IsHost = true)
        {
            try
            {
                // The IsHost flag is not passed to subscribers; only the order number and batch
                // are.
                WorkOrderBatchChange?.Invoke(WorkOrderNo, Batch);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 更新当前工单界面显示回调
        /// </summary>
        protected void OnRefreshWorkOrder(WorkOrderModel WorkOrder)
        {
            try
            {
                // Subscriber exceptions are caught and logged, so a failing UI handler cannot
                // break the list event handlers that call this.
                RefreshWorkOrder?.Invoke(WorkOrder);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 称量任务状态改变委托
        /// </summary>
        protected void OnRefreshScaleMetering(List<KeyValuePair<int, bool>> ScaleMetering)
        {
            // Unlike OnRefreshWorkOrder, there is no try here, so a subscriber's exception
            // propagates to the caller.
            RefreshScaleMetering?.Invoke(ScaleMetering);
        }
        #endregion 计量任务
        #region 手动称
        /// <summary>
        /// 通知显示手动称界面
        /// </summary>
        protected void OnManualWinShow(IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
        {
            // Also unguarded: a handler exception reaches the caller. ScaleChannelController may
            // be null when no shared pipeline or Redis service exists.
            ManualWinShow?.Invoke(OpcuaConfig, ScaleChannelController);
        }
        #endregion 手动称
        #region 程序配置       
        /// <summary>
        /// 获取程序配置列表数据源
        /// </summary>
        private void GetAppConfigList()
        {
            try
            {
                // Throws if dboAppConfig is null, which happens only when the constructor failed
                // before creating it; that exception is caught below.
                DataTable dt = dboAppConfig.GetAppConfig("");
                // Replaces the shared static list on every call, so each new CustomMachine
                // discards configuration loaded by an earlier instance.
                MachineAttribute.AppConfigList = new List<AppConfigModel>();
                foreach (DataRow dr in dt.Rows)
                {
                    AppConfigModel appConfigModel = new AppConfigModel();
                    // int.Parse throws on an empty or non-numeric id. The catch below then stops
                    // the loop, keeping the rows already added and dropping the rest.
                    appConfigModel.id = int.Parse(dr["id"].ToString());
                    appConfigModel.GroupCode = dr["GroupCode"].ToString();
                    appConfigModel.ConfigItem = dr["ConfigItem"].ToString();
                    appConfigModel.ConfigTitle = dr["ConfigTitle"].ToString();
                    appConfigModel.ConfigValue = dr["ConfigValue"].ToString();
                    appConfigModel.SerialNumber = dr["SerialNumber"].ToString();
                    appConfigModel.LanguageWordCode = dr["LanguageWordCode"].ToString();
                    MachineAttribute.AppConfigList.Add(appConfigModel);
                }
            }
            catch (Exception ex)
            {
                // Logged at INFO level; the machine carries on with a partial or empty
                // AppConfigList.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
            }
        }
        #endregion 程序配置
        #region 数据库更新函数
        /// <summary>
        /// 更新工单状态
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="OrderState"></param>
        protected void OnUpdateWorkOrderState(string WorkOrderNo, int OrderState)
        {
            try
            {
                // Runs the database write on a thread-pool thread so the caller returns at once;
                // the caller never learns whether the update succeeded.
                using (BackgroundWorker ThreadCall = new BackgroundWorker()) // 背景作業程序
                {
                    ThreadCall.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // Exceptions are caught inside the work delegate, so the completion
                            // handler runs normally even when the update fails.
                            dboWorkOrder.UpdateWorkOrderState(WorkOrderNo, OrderState);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
                        }
                    };
                    // RunWorkerCompleted is raised through the SynchronizationContext captured by
                    // RunWorkerAsync; on a WPF dispatcher thread that is the UI thread.
                    ThreadCall.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        // Runs after the state write, successful or not, so an overridden queue
                        // refresh reads the database after the update was attempted.
                        UpdateWorkOrderSchedule();
                        ThreadCall.Dispose();
                    };
                    // Starts the work; the method then leaves the using block while the write may
                    // still be running.
                    ThreadCall.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 新增称量完成记录
        /// </summary>
        /// <param name="workOrderCompletionModel"></param>
        protected void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                // Same background pattern as the state update, but nothing runs on completion
                // apart from disposal.
                using (BackgroundWorker ThreadCall = new BackgroundWorker()) // 背景作業程序
                {
                    ThreadCall.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // Failures inside the write are logged at INFO level; the caller is
                            // never told.
                            dboWeighingRecord.AddWorkOrderCompletion(workOrderCompletionModel);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
                        }
                    };
                    // There is no schedule refresh here, because adding a completion record does
                    // not change the order queue.
                    ThreadCall.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        ThreadCall.Dispose();
                    };
                    ThreadCall.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 更新工单成功的批次
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        protected void UpdateWorkOrderFinishBatch(string WorkOrderNo, int Batch)
        {
            try
            {
                // Background write followed by a queue refresh, like the state update.
                using (BackgroundWorker ThreadCall = new BackgroundWorker()) // 背景作業程序
                {
                    ThreadCall.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // Stores the batch count for the order; a failure is logged but still
                            // triggers the refresh below.
                            dboWorkOrder.UpdateWorkOrderFinishBatch(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
                        }
                    };
                    ThreadCall.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        // Refreshes the queue so it reflects the new finished batch count.
                        UpdateWorkOrderSchedule();
                        ThreadCall.Dispose();
                    };
                    ThreadCall.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 机台报警日志入库
        /// </summary>
        /// <param name="AlarmModel"></param>
        protected void AddMachineAlarm(SysAlarmModel AlarmModel)
        {
            try
            {
                // Alarm logging runs off the calling thread so raising an alarm does not wait on
                // the database.
                using (BackgroundWorker ThreadCall = new BackgroundWorker()) // 背景作業程序
                {
                    ThreadCall.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // A failed insert is only logged, so that alarm is missing from the
                            // database with no signal to the caller.
                            dboSysAlarmLog.AddAlarmLog(AlarmModel);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
                        }
                    };
                    ThreadCall.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        ThreadCall.Dispose();
                    };
                    ThreadCall.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other three writers, a failure to start the worker is logged at INFO
                // rather than EXCEPTION level.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.INFO);
            }
        }
        #endregion 数据库更新函数
    }
}
