/*
 * Serves as the base for a scale controller. It holds the scale's parameters, the current work
 * order, the measuring and stay sections, and two sets of twelve boolean state values, one for
 * conduits and one for alarms. The constructor builds both sets and hooks their change events. The
 * alarm handler folds all alarm flags into one summary value, while conduit changes go to an
 * overridable hook. Weighing records go to the database on BackgroundWorker threads. Dispose runs
 * the overridable ResetDispose, which clears the scale's working fields and disposes both
 * sections.
 */
using ControllerDAL;
using ControllerLib.Business.Model;
using ControllerModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ControllerLib.Business.Scales
{

    /// <summary>
    /// The measurement and discharge methods are empty virtual hooks that subclasses fill in. They
    /// report progress through the protected On_* raisers, which fire the public events.
    /// </summary>
    public class ScaleEx : IDisposable
    {
        /// <summary>
        /// Log 记录
        /// </summary>
        protected ArrayList arrLog;
        /// <summary>
        /// 称量记录表
        /// </summary>
        protected WeighingRecord dboWeighingRecord;

        /// <summary>
        /// 称参数
        /// </summary>
        public ScaleAttribute ScaleProperty { get; set; }
        /// <summary>
        /// 导管状态值
        /// </summary>
        public StateValueModel ConduitStateValue { get; set; }
        /// <summary>
        /// 流程状态数组
        /// </summary>
        public StateValueModel[] ConduitStateValues { get; set; }

        /// <summary>
        /// Alarm State Value
        /// </summary>
        public StateValueModel AlarmStateValue { get; set; }

        /// <summary>
        /// Alarm数字数组
        /// </summary>
        public StateValueModel[] AlarmStateValues { get; set; }

        /// <summary>
        /// 工单信息
        /// </summary>
        public WorkOrderModel CurrentWorkOrder { get; set; }

        /// <summary>
        /// 当前Measuring Section
        /// </summary>
        public SectionFormulaModel MeasuringSection { get; set; }

        /// <summary>
        /// 当前Stay Section
        /// </summary>
        public SectionFormulaModel StaySection { get; set; }

        /// <summary>
        /// 发送配方委托
        /// </summary>
        public delegate void ScaleActionEventArgs(ScaleAttribute ScaleProperty);
        /// <summary>
        /// 发送配方事件
        /// </summary>
        public event ScaleActionEventArgs OnSendFormula;
        /// <summary>
        /// 读取数据委托
        /// </summary>
        public event ScaleActionEventArgs OnReceiveData;
        /// <summary>
        /// 放料完成委托
        /// </summary>
        public event ScaleActionEventArgs OnDischargeComplete;
        /// <summary>
        /// 放料完成委托
        /// </summary>
        public event ScaleActionEventArgs OnDischargeFlagComplete;

        /// <summary>
        /// 自动校准验证成功委托
        /// </summary>
        public event ScaleActionEventArgs OnCheckComplete;
        /// <summary>
        /// 中途放料完成委托
        /// </summary>
        public event ScaleActionEventArgs OnMiddleDischargeComplete;

        /// <summary>
        /// 快称消耗完成事件委托
        /// </summary>
        /// <param name="ScaleProperty"></param>
        public event ScaleActionEventArgs OnBucketStockChangeComplete;


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CurrentWorkOrder"></param>
        /// <param name="systemConfig"></param>
        /// <param name="ScaleProperty"></param>
        public ScaleEx(WorkOrderModel CurrentWorkOrder, Dictionary<string, string> systemConfig, ScaleAttribute ScaleProperty, Opc.Ua.Reference.Client.IOpcuaConfig OPCConfig, Opc.Ua.Reference.Client.Device.Server OpcServer)
        {
            // Any failure below is logged and swallowed, so the object still exists but keeps only
            // the fields assigned before the exception.
            try
            {

                // Later code reads and clears this same ScaleAttribute instance: ResetDispose
                // overwrites its fields and every event passes it to handlers.
                this.ScaleProperty = ScaleProperty;
                this.CurrentWorkOrder = CurrentWorkOrder;

                // Both sections start as empty models so ResetDispose can dispose them even if no
                // formula was ever loaded.
                MeasuringSection = new SectionFormulaModel();
                StaySection = new SectionFormulaModel();

                //导管状态
                ConduitStateValues = new StateValueModel[12];
                // ConduitStateValue is created with 0 while the array entries get 1 to 12, so this
                // summary value is kept apart from the numbered ones.
                ConduitStateValue = new StateValueModel(0);

                //拉带状态
                AlarmStateValues = new StateValueModel[ConduitStateValues.Length];
                // The alarm array is sized from the conduit array, so both always have the same
                // length; changing the 12 above resizes both.
                AlarmStateValue = new StateValueModel(0);

                // Each entry gets its 1-based position (1..12) and routes its change event to the
                // overridable conduit hook.
                for (int i = 0; i < ConduitStateValues.Count(); i++)
                {
                    ConduitStateValues[i] = new StateValueModel(i + 1);
                    ConduitStateValues[i].ValueChange += Conduit_ValueChange;

                }

                // Same numbering as the conduit values, but changes go to Alarm_ValueChange, which
                // recomputes the summary alarm.
                for (int i = 0; i < AlarmStateValues.Count(); i++)
                {
                    AlarmStateValues[i] = new StateValueModel(i + 1);
                    AlarmStateValues[i].ValueChange += Alarm_ValueChange;

                }

                // Both keys must be present. The connstring template is formatted with DBIP as
                // argument {0} and 15 as {1}. If either key is missing, the repository's
                // parameterless constructor is used instead.
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    dboWeighingRecord = new WeighingRecord(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));

                }
                else
                {
                    dboWeighingRecord = new WeighingRecord();
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }


        }

        /// <summary>
        /// Alarm数字信号触发
        /// </summary>
        /// <param name="AttributeIndex"></param>
        /// <param name="Value"></param>
        private void Alarm_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                // Takes a snapshot of every alarm flag rather than using the changed one, so the
                // result reflects the whole set after this change.
                bool[] bolValues = AlarmStateValues.Select(v => v.Value).ToArray();

                // Acts as a logical OR: with only flag 3 true the count is 1 and the summary
                // becomes true; with all twelve false it becomes false.
                AlarmStateValue.Value = (bolValues.Count(s => s)) > 0;

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);

            }
        }


        /// <summary>
        /// 顺序称量开始
        /// </summary>
        /// <param name="value"></param>
        public virtual void MeasurementStart(Int16 value)
        {

        }

        /// <summary>
        /// 顺序称量配方下发
        /// </summary>
        public virtual void FormulaWrite()
        {
        }

        /// <summary>
        /// 放料开始
        /// </summary>
        /// <param name="value"></param>
        public virtual void DischargeStart(Int16 value)
        {

        }


        /// <summary>
        /// 放料
        /// </summary>
        public virtual void DischargeRun()
        {

        }

        /// <summary>
        /// 中途放料
        /// </summary>
        public virtual void MiddleDischargeRun()
        {

        }


        /// <summary>
        /// Conduit导管 Value_Change()
        /// </summary>
        /// <param name="AttributeIndex"></param>
        /// <param name="Value"></param>
        protected virtual void Conduit_ValueChange(int AttributeIndex, bool Value)
        {

        }

        /// <summary>
        /// 读取导管称量值
        /// </summary>
        /// <param name="ConduitNo"></param>
        protected virtual void GetConduitWeighing(Int64 ConduitNo)
        {

        }


        /// <summary>
        /// 称量记录(实时数据，全部)
        /// </summary>
        /// <param name="weighingRecordModel"></param>
        /// (1)快称导管打开前记录-初始称量值(导管使用起始值，称量值)InitValue
        /// (2)快称导管打开时称量记录-结束值(导管使用起始值，称量值) FinalValue
        /// (3)快称导管关闭时（放料终点）-导管使用结束值（称量结果=F-I）
        /// (4)点动称量记录-结束值(导管使用起始值，称量值)FinalValue
        /// (5)往复称量记录-结束值(导管使用起始值，称量值) FinalValue
        protected void AddWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            // Returns before the insert finishes. The database write runs on a worker thread, so
            // callers must not expect the record to be stored yet.
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // The model object is shared with the worker thread, so the caller
                            // should not change it after this call.
                            dboWeighingRecord.AddRealTimeWeighingRecord(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            // Database errors are logged under the SQL category and not rethrown,
                            // so the completed handler below still runs.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SqlApiException);
                        }
                    };
                    work.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        // Bucket stock change is raised after every insert attempt, even a failed
                        // one. Handlers run on the captured synchronization context if one
                        // existed, otherwise on a pool thread.
                        On_BucketStockChangeComplete(ScaleProperty);
                        work.Dispose();
                    };
                    // RunWorkerAsync queues the work, and the using block then ends at once; the
                    // explicit Dispose in the completed handler runs again later.
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 称量记录(非实时数据，修正部分)
        /// </summary>
        /// <param name="WeighingRecordModels"></param>
        /// (1)最后一次累加与，称量目标值进行比对，若误差过大的按照误差
        /// 机制模拟进目标值的称量值
        /// (2)模拟称量值超出最大误差，则进行报警
        protected void AddWeighingRecord(List<WeighingRecordModel> WeighingRecordModels)
        {
            try
            {
                // An empty list starts no worker and writes nothing. A null list throws here and
                // ends up logged by the outer catch.
                if (WeighingRecordModels.Count > 0)
                {
                    using (BackgroundWorker work = new BackgroundWorker())

                    {
                        work.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            try
                            {
                                // The whole list goes in one repository call. The literal false is
                                // passed through as the method's second argument.
                                dboWeighingRecord.AddWeighingRecord(WeighingRecordModels, false);


                            }
                            catch (Exception ex)
                            {
                                // Failures are logged only; nothing tells the caller that the
                                // batch was not stored.
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SqlApiException);
                            }
                        };
                        work.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            work.Dispose();
                        };
                        work.RunWorkerAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 称量误差记录
        /// </summary>
        /// <param name="weighingRecheckRecordModel"></param>
        /// (1) 自动校准
        ///    a)基于称量去皮
        ///    b)基于秤称量值增加去皮值=修正值
        protected void AddWeighingRecheckRecord(WeighingRecheckRecordModel weighingRecheckRecordModel)
        {
            // Works like the other record writers, but raises no event when it finishes.
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            dboWeighingRecord.AddWeighingRecheckRecord(weighingRecheckRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SqlApiException);
                        }
                    };
                    work.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        work.Dispose();
                    };
                    work.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Each raiser uses a null-conditional invoke, so with no subscribers nothing happens.
        /// Handlers run synchronously on the calling thread, and any exception they throw reaches
        /// the caller.
        /// </summary>
        protected void On_SendFormula(ScaleAttribute ScaleProperty)
        {

            OnSendFormula?.Invoke(ScaleProperty);

        }
        protected void On_ReceiveData(ScaleAttribute ScaleProperty)
        {
            OnReceiveData?.Invoke(ScaleProperty);

        }
        protected void On_DischargeComplete(ScaleAttribute ScaleProperty)
        {

            OnDischargeComplete?.Invoke(ScaleProperty);

        }

        protected void On_DischargeFlagComplete(ScaleAttribute ScaleProperty)
        {

            OnDischargeFlagComplete?.Invoke(ScaleProperty);

        }

        protected void On_CheckComplete(ScaleAttribute ScaleProperty)
        {
            OnCheckComplete?.Invoke(ScaleProperty);

        }

        protected void On_MiddleDischargeComplete(ScaleAttribute ScaleProperty)
        {
            OnMiddleDischargeComplete?.Invoke(ScaleProperty);
        }

        /// <summary>
        /// Also raised internally after every real-time record write, not only by subclasses.
        /// </summary>
        protected void On_BucketStockChangeComplete(ScaleAttribute ScaleProperty)
        {
            OnBucketStockChangeComplete?.Invoke(ScaleProperty);

        }




        /// <summary>
        /// 复位
        /// </summary>
        protected virtual void ResetDispose()
        {
            // Clears the per-batch fields to their empty state: flags false, text fields "",
            // amounts 0. If ScaleProperty is null, the exception skips the section disposal below.
            try
            {
                ScaleProperty.Discharge = false;
                ScaleProperty.MiddleDischarge = false;
                ScaleProperty.TankNo = "";
                ScaleProperty.MaterialNo = "";
                ScaleProperty.MaterialName = "";
                ScaleProperty.SetValue = 0;
                ScaleProperty.TotalMeteringValue = 0;


                // Bucket request is cleared together with the discharge flags, so a reset scale
                // neither discharges nor asks for a bucket.
                ScaleProperty.BucketAsking = false;

                //释放当前的Section
                MeasuringSection.Dispose();
                // The sections are disposed but not replaced, so the same instances stay
                // referenced afterwards.
                StaySection.Dispose();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }


        }

        /// <summary>
        /// Dispose only delegates to the virtual reset, so subclasses extend cleanup by overriding
        /// ResetDispose.
        /// </summary>
        public void Dispose()
        {
            ResetDispose();
        }
    }
}
