/*
 * Holds plain data records for the mixing line, with no logic beyond storing values and raising
 * change events. Some models (AlarmModel, BucketStockModel, WorkOrderModel, FormulaDetailModel)
 * raise PropertyChanged from their setters so bound views refresh, but only for the properties
 * that have backing fields; auto-properties change silently. Their Dispose methods release
 * nothing: some clear values back to defaults through the setters, which fires events, and others
 * are empty. RubberHMIHW wraps a RubberHMI payload of flat, numbered string fields. The Properties
 * namespace exposes a lazily created ResourceManager and a single synchronized Settings instance.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MonitorJsonFormat
{
    /// <summary>
    /// Carries one message string, which stays null until a sender or deserializer sets it.
    /// </summary>
    public class Alarm
    {
        public string ErrorMassage { get; set; }
    }
    /// <summary>
    /// Only LanguageCode and Description raise PropertyChanged. Type, ClientHandle, AlarmTime and
    /// AlarmType are auto-properties, so changing them after a view is bound does not refresh that
    /// view unless another notifying property changes too.
    /// </summary>
    public class AlarmModel:INotifyPropertyChanged,IDisposable
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call makes raising an event with no subscribers a no-op. The name
        /// passed in must exactly match a public property name, or WPF bindings ignore the
        /// notification.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Both backing strings start as empty strings rather than null, so a bound text shows
        /// blank before the first assignment.
        /// </summary>
        string _LanguageCode = "";
        string _Description = "";
        /// <summary>
        /// Does nothing: values and event subscribers stay in place, and the object stays fully
        /// usable after the call.
        /// </summary>
        public void Dispose()
        {

        }

        public int Type { get; set; }
        public int ClientHandle { get; set; }
        public DateTime AlarmTime { get; set; }
        public string LanguageCode
        {
            get
            {
                return _LanguageCode;
            }
            set
            {
                // The setter never compares the old and new values, so assigning the same text
                // again still raises PropertyChanged and makes bound views refresh.
                _LanguageCode = value;
                OnPropertyChanged("LanguageCode");
            }
        }
        public string AlarmType { get; set; }
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }
    }
    /// <summary>
    /// _AreaNo, _BucketNo and _MaterialStock start as null, while _MaterialNo and _MaterialName
    /// start as empty strings. A freshly built instance therefore serializes some keys as null and
    /// others as "".
    /// </summary>
    public class BucketStockModel:INotifyPropertyChanged,IDisposable
    {
        string _AreaNo;
        string _BucketNo;
        string _MaterialStock;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string AreaNo
        {
            get
            {
                return _AreaNo;
            }
            set
            {
                _AreaNo = value;
                OnPropertyChanged("AreaNo");
            }
        }
        public string BucketNo
        {
            get
            {
                return _BucketNo;
            }
            set
            {
                _BucketNo = value;
                OnPropertyChanged("BucketNo");
            }
        }
        string _MaterialNo = "";
        public string MaterialNo
        {
            get
            {
                return _MaterialNo;
            }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }
        string _MaterialName = "";
        public string MaterialName
        {
            get
            {
                return _MaterialName;
            }
            set
            {
                _MaterialName = value;
                OnPropertyChanged("MaterialName");
            }
        }
        public string MaterialStock
        {
            get
            {
                return _MaterialStock;
            }
            set
            {
                _MaterialStock = value;
                OnPropertyChanged("MaterialStock");
            }
        }
        /// <summary>
        /// Resets through the public setters, so each assignment raises its own PropertyChanged
        /// event (four in total) and bound views show blanks at once. AreaNo keeps its value, and
        /// handlers stay attached.
        /// </summary>
        public void Dispose()
        {
            BucketNo = "";
            MaterialNo = "";
            MaterialName = "";

            MaterialStock = "";
        }
    }
    /// <summary>
    /// Plain carrier with no change notification. Batch and CurrentBatch are independent integers,
    /// and nothing here keeps CurrentBatch at or below Batch.
    /// </summary>
    public class CurrentProductionR
    {
        //当前生产配方信息
        public string WorkOrderNo { get; set; }
        public string FormulaNo { get; set; }
        public string FormulaName { get; set; }
        public int Batch { get; set; }
        public int CurrentBatch { get; set; }
    }
    /// <summary>
    /// Stock is held as text rather than a number, so any arithmetic on it needs a parse by the
    /// caller.
    /// </summary>
    public class MaterialStock
    {
        //料罐库存信息
        public string BucketNo { get; set; }
        public string Stock { get; set; }
    }
    /// <summary>
    /// Pairs each set value with an actual value as decimals behind explicit backing fields. None
    /// of the setters notify, so a bound view sees new readings only if the whole object is
    /// replaced or rebound.
    /// </summary>
    public class MixerMonitor
    {
        //混炼机当前监测数据
        #region 温度设定值
        decimal _SetTemp;
        /// <summary>
        /// Pass-through property with no range check: negative or out-of-range readings are stored
        /// exactly as given.
        /// </summary>
        public decimal SetTemp
        {
            get { return _SetTemp; }
            set { _SetTemp = value; }
        }
        #endregion

        #region 温度实际值
        decimal _ActTemp;
        public decimal ActTemp
        {
            get { return _ActTemp; }
            set { _ActTemp = value; }
        }
        #endregion

        #region 上辅机设定值
        decimal _SetPressure;
        public decimal SetPressure
        {
            get { return _SetPressure; }
            set { _SetPressure = value; }
        }
        #endregion

        #region 上辅机实际值
        decimal _ActPressure;
        public decimal ActPressure
        {
            get { return _ActPressure; }
            set { _ActPressure = value; }
        }
        #endregion

        #region 速度设定值
        decimal _SetSpeed;
        public decimal SetSpeed
        {
            get { return _SetSpeed; }
            set { _SetSpeed = value; }
        }
        #endregion
        #region 速度实际值
        decimal _ActSpeed;
        public decimal ActSpeed
        {
            get { return _ActSpeed; }
            set { _ActSpeed = value; }
        }
        #endregion
        #region 计时器设定值
        decimal _SetTime;
        public decimal SetTime
        {
            get { return _SetTime; }
            set { _SetTime = value; }
        }
        #endregion
        #region 计时器实际值
        decimal _ActTime;
        public decimal ActTime
        {
            get { return _ActTime; }
            set { _ActTime = value; }
        }
        #endregion
        #region 功率设定值
        decimal _SetCurrent;
        public decimal SetCurrent
        {
            get { return _SetCurrent; }
            set { _SetCurrent = value; }
        }
        #endregion

        #region 实际电流
        /// <summary>
        /// The explicit zero equals the decimal default, so ActCurrent and ActPower start the same
        /// way as every other field in this class.
        /// </summary>
        decimal _ActCurrent = 0;
        public decimal ActCurrent
        {
            get { return _ActCurrent; }
            set { _ActCurrent = value; }
        }
        #endregion

        #region 实际功率
        decimal _ActPower = 0;
        public decimal ActPower
        {
            get { return _ActPower; }
            set { _ActPower = value; }
        }
        #endregion

        #region 功率设定值
        public decimal SetPower { get; set; }
        #endregion

    }
    /// <summary>
    /// Three independent flags, all false on a new instance until a reading sets them.
    /// </summary>
    public class MixerState
    {
        //混炼机当前状态
        public bool FeedingDoorOpenEnough { get; set; }
        public bool TopRamUpEnough { get; set; }
        public bool OpenDischargeDoorEnough { get; set; }
    }
    /// <summary>
    /// SetProcess and ActualProcess share one type, so set and actual values can be compared field
    /// by field. Both are null until assigned, so readers must check before dereferencing.
    /// </summary>
    public class ProcessRealTime
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public ProcessParameter SetProcess { get; set; }//工艺参数设定值
        public ProcessParameter ActualProcess { get; set; }//工艺参数设实际值
    }
    /// <summary>
    /// Bundles into one record the same quantities that MixerMonitor keeps as separate set/actual
    /// pairs: temperature, pressure, speed, time, current and power.
    /// </summary>
    public class ProcessParameter
    {
        public int Type { get; set; }
        public decimal Temperature { get; set; }
        public decimal Pressure { get; set; }
        public decimal Speed { get; set; }
        public decimal Time { get; set; }
        public decimal Current { get; set; }
        public decimal Power { get; set; }
    }
    /// <summary>
    /// Auto and Manual, and likewise Local and Remote, are separate booleans. Nothing here makes
    /// them mutually exclusive, so both of a pair can be true or both false at the same time.
    /// </summary>
    public class RealTimeSystem
    {
        //设备系统状态
        public bool Ready { get; set; }//设备ReadyOk
        public bool Pause { get; set; }//暂停
        public bool Measurement { get; set; }//称量称在线
        public bool PLCError { get; set; }//PLC通讯错误
        public bool PCError { get; set; }//PC通讯错误
        public bool Auto { get; set; }
        public bool Manual { get; set; }
        public bool Local { get; set; }
        public bool Remote { get; set; }
    }
    /// <summary>
    /// The lowercase property names become the JSON keys unchanged under Json.NET's default naming.
    /// A new instance always carries type "set_var", and payload stays null until a RubberHMI is
    /// assigned.
    /// </summary>
    public class RubberHMIHW
    {
        public string type { get; set; } = "set_var";
        public RubberHMI payload { get; set; }
    }
    /// <summary>
    /// Flattens a fixed ten-slot material list into numbered properties, one family per attribute.
    /// Slot 3, for example, is MaterialList_Material_NO_3, MaterialList_Set_3,
    /// MaterialList_Weigh_3, MaterialList_Barcode_3, MaterialList_Status_3 and
    /// MaterialList_Section_3. A list longer than ten has no slot for items 11 and beyond.
    /// </summary>
    public class RubberHMI
    {
        /// <summary>
        /// Identifier-like fields default to "" and numeric-like fields default to "0". A payload
        /// sent before filling therefore has every key present with a neutral value instead of
        /// null.
        /// </summary>
        public string MaterialList_Material_NO_1 { get; set; } = "";
        public string MaterialList_Material_NO_2 { get; set; } = "";
        public string MaterialList_Material_NO_3 { get; set; } = "";
        public string MaterialList_Material_NO_4 { get; set; } = "";
        public string MaterialList_Material_NO_5 { get; set; } = "";
        public string MaterialList_Material_NO_6 { get; set; } = "";
        public string MaterialList_Material_NO_7 { get; set; } = "";
        public string MaterialList_Material_NO_8 { get; set; } = "";
        public string MaterialList_Material_NO_9 { get; set; } = "";
        public string MaterialList_Material_NO_10 { get; set; } = "";
        /// <summary>
        /// Set and Weigh values are strings even though the matching model fields are decimals or
        /// numeric strings, so the sender formats the numbers before assignment.
        /// </summary>
        public string MaterialList_Set_1 { get; set; } = "0";
        public string MaterialList_Set_2 { get; set; } = "0";
        public string MaterialList_Set_3 { get; set; } = "0";
        public string MaterialList_Set_4 { get; set; } = "0";
        public string MaterialList_Set_5 { get; set; } = "0";
        public string MaterialList_Set_6 { get; set; } = "0";
        public string MaterialList_Set_7 { get; set; } = "0";
        public string MaterialList_Set_8 { get; set; } = "0";
        public string MaterialList_Set_9 { get; set; } = "0";
        public string MaterialList_Set_10 { get; set; } = "0";
        public string MaterialList_Weigh_1 { get; set; } = "0";
        public string MaterialList_Weigh_2 { get; set; } = "0";
        public string MaterialList_Weigh_3 { get; set; } = "0";
        public string MaterialList_Weigh_4 { get; set; } = "0";
        public string MaterialList_Weigh_5 { get; set; } = "0";
        public string MaterialList_Weigh_6 { get; set; } = "0";
        public string MaterialList_Weigh_7 { get; set; } = "0";
        public string MaterialList_Weigh_8 { get; set; } = "0";
        public string MaterialList_Weigh_9 { get; set; } = "0";
        public string MaterialList_Weigh_10 { get; set; } = "0";
        public string MaterialList_Barcode_1 { get; set; } = "";
        public string MaterialList_Barcode_2 { get; set; } = "";
        public string MaterialList_Barcode_3 { get; set; } = "";
        public string MaterialList_Barcode_4 { get; set; } = "";
        public string MaterialList_Barcode_5 { get; set; } = "";
        public string MaterialList_Barcode_6 { get; set; } = "";
        public string MaterialList_Barcode_7 { get; set; } = "";
        public string MaterialList_Barcode_8 { get; set; } = "";
        public string MaterialList_Barcode_9 { get; set; } = "";
        public string MaterialList_Barcode_10 { get; set; } = "";
        public string MaterialList_Status_1 { get; set; } = "0";
        public string MaterialList_Status_2 { get; set; } = "0";
        public string MaterialList_Status_3 { get; set; } = "0";
        public string MaterialList_Status_4 { get; set; } = "0";
        public string MaterialList_Status_5 { get; set; } = "0";
        public string MaterialList_Status_6 { get; set; } = "0";
        public string MaterialList_Status_7 { get; set; } = "0";
        public string MaterialList_Status_8 { get; set; } = "0";
        public string MaterialList_Status_9 { get; set; } = "0";
        public string MaterialList_Status_10 { get; set; } = "0";
        public string MaterialList_Section_1 { get; set; } = "0";
        public string MaterialList_Section_2 { get; set; } = "0";
        public string MaterialList_Section_3 { get; set; } = "0";
        public string MaterialList_Section_4 { get; set; } = "0";
        public string MaterialList_Section_5 { get; set; } = "0";
        public string MaterialList_Section_6 { get; set; } = "0";
        public string MaterialList_Section_7 { get; set; } = "0";
        public string MaterialList_Section_8 { get; set; } = "0";
        public string MaterialList_Section_9 { get; set; } = "0";
        public string MaterialList_Section_10 { get; set; } = "0";
        /// <summary>
        /// The RealValue group mirrors RubberRealTime and RubberModel fields as text. Booleans such
        /// as ScaleRun and decimals such as ScaleValue must be converted to strings by whoever
        /// fills this payload.
        /// </summary>
        public string RealValue_Barcode { get; set; } = "";
        public string RealValue_ScaleValue { get; set; } = "0";
        public string RealValue_Formula_NO { get; set; } = "";
        public string RealValue_Section { get; set; } = "0";
        public string RealValue_Batch { get; set; } = "0";
        public string RealValue_CurrentBatch { get; set; } = "0";
        public string RealValue_ScaleSensor { get; set; } = "0";
        public string RealValue_ConveyorSensor { get; set; } = "0";
        public string RealValue_ScaleRun { get; set; } = "0";
        public string RealValue_ConveyorRun { get; set; } = "0";
        public string RealValue_Discharge { get; set; } = "0";
    }
    /// <summary>
    /// The material list is null on a new instance. CurrentBatch and CurrentSection are stored
    /// independently of Batch, with no check that they stay within it.
    /// </summary>
    public class RubberModel
    {
        //橡胶输送料信息
        public System.Collections.Generic.List<RubberMaterial> rubberMaterials { get; set; }//物料配方信息
        /// <summary>
        /// Plain counter; nothing here increments it or limits it to Batch.
        /// </summary>
        public int CurrentBatch { get; set; }//当前执行配方批次
        public int CurrentSection { get; set; }//当前执行配方段次
        public int Batch { get; set; }//工单要求配方批次
        public string WorkOrderNo { get; set; }//工单编号
        public string FormulaName { get; set; }//配方名称
        public string FormulaNo { get; set; }//配方编号
    }
    /// <summary>
    /// PlanValue and ActualValue are strings here, while FormulaDetailModel holds the same kind of
    /// data as decimals, so converting between the two models requires parsing.
    /// </summary>
    public class RubberMaterial
    {
        public string MaterialNo { get; set; }//物料编号
       
        //无意义参数
        public int _FeedingStep = 0;//投料步骤
        /// <summary>
        /// Starts as string.Empty rather than null, so Barcode reads as blank on a new instance.
        /// Like _FeedingStep, this public field is reachable directly as well as through Barcode.
        /// </summary>
        public string _Barcode= string.Empty;//料头条码

        public string PlanValue { get; set; }//配方值
        public string ActualValue { get; set; }//称量实际值
        public int MeteringState { get; set; }//称量状态
        public int FeedingStep { get { return _FeedingStep; } set { _FeedingStep = value; } }//投料步骤
        public string Barcode { get { return _Barcode; } set { _Barcode = value; } }//料头条码
    }
    /// <summary>
    /// A snapshot of the conveyor scale: one decimal weight, two barcode strings that are null
    /// until set, and flags for sensors and running state.
    /// </summary>
    public class RubberRealTime
    {
        public decimal ScaleValue { get; set; }//输送称称量值
        public string RubberBarcode { get; set; }//输送条码
        public string BarcodeErrorMessage { get; set; }//条码校验错误
        public bool ScaleSensor { get; set; }//输送称位置有无物料
        public bool ConveyorSensor { get; set; }//输送称末端光眼
        public bool ScaleRun { get; set; }//输送称运转状态
        public bool ConveyorRun { get; set; }//主输送带状态
        public bool Discharge { get; set; }//主输送带排料
        public bool RubberLaser { get; set; }//开始读取料头条码
        public bool DeliverRubberLaser { get; set; }//送料设备条码枪发送料头条码
    }
    /// <summary>
    /// isSuction, isDischarge and isMiddleDischarge keep their lowercase form in serialized JSON
    /// under Json.NET's default naming, unlike the other members.
    /// </summary>
    public class ScaleRealTime
    {
        public string BucketNo { get; set; }
        public string MaterialNo { get; set; }//当前物料
        public string MaterialName { get; set; }//当前物料名
        public decimal SetValue { get; set; }//当前称量设定值
        public decimal TotalMeteringValue { get; set; }//累计称量量
        public bool isSuction { get; set; }//投料中
        public bool isDischarge { get; set; }//最后一个投料斗在排料
        public bool isMiddleDischarge { get; set; }//中间料斗排料
        public decimal ScaleValue { get; set; }//主称称量值
        public decimal MiddleScaleValue { get; set; }//中间称称量值
        public bool ScaleAlarm { get; set; }//主称报警
        public bool MiddleScaleAlarm { get; set; }//中间称报警
        public bool BlowerState { get; set; }//与中间料斗通信的鼓风机状态
        public bool DischargeValve { get; set; }//排料阀门打开信号
    }

    /// <summary>
    /// Every property raises PropertyChanged from its setter. Batch, TargetBatch, FinishBatch and
    /// CurrentBatch are separate integers with no relation enforced between them, and the same
    /// holds for OrderWeight and FinishWeight.
    /// </summary>
    public class WorkOrderModel:INotifyPropertyChanged,IDisposable
    {

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        string _BU_Code="";
        string _LineNo = "";
        /// <summary>
        /// This is the only backing field without an initializer, so SerialNo is null on a new
        /// instance while the other strings are empty.
        /// </summary>
        string _SerialNo;
        string _WorkOrderNo = "";
        string _FormulaNo ="";
        string _FormulaName ="";
        int _Batch = 0;
        int _TargetBatch = 0;
        int _FinishBatch = 0;
        int _CurrentBatch = 0;
        /// <summary>
        /// Starts at 1, whereas WoSchedule.OrderState defaults to 0. Copying between the two needs
        /// an explicit assignment to keep the value consistent.
        /// </summary>
        int _OrderState = 1;
        decimal _OrderWeight = 0;
        decimal _FinishWeight = 0;
        public string SerialNo {
            get {
                return _SerialNo;
            }
            set
            {
                _SerialNo = value;
                OnPropertyChanged("SerialNo");
            }
        }
        public string BU_Code
        {
            get
            {
                return _BU_Code;
            }
            set
            {
                _BU_Code = value;
                OnPropertyChanged("BU_Code");
            }
        }
        public string LineNo
        {
            get
            {
                return _LineNo;
            }
            set
            {
                _LineNo = value;
                OnPropertyChanged("LineNo");
            }
        }
        public string WorkOrderNo
        {
            get
            {
                return _WorkOrderNo;
            }
            set
            {
                _WorkOrderNo = value;
                OnPropertyChanged("WorkOrderNo");
            }
        }
        public string FormulaNo
        {
            get
            {
                return _FormulaNo;
            }
            set
            {
                _FormulaNo = value;
                OnPropertyChanged("FormulaNo");
            }
        }
        public string FormulaName {
            get
            {
                return _FormulaName;
            }
            set
            {
                _FormulaName = value;
                OnPropertyChanged("FormulaName");
            }
        }
        public int Batch {
            get
            {
                return _Batch;
            }
            set
            {
                _Batch = value;
                OnPropertyChanged("Batch");
            }
        }
        public int TargetBatch {
            get
            {
                return _TargetBatch;
            }
            set
            {
                _TargetBatch = value;
                OnPropertyChanged("TargetBatch");
            }
        }
        public int FinishBatch {
            get
            {
                return _FinishBatch;
            }
            set
            {
                _FinishBatch = value;
                OnPropertyChanged("FinishBatch");
            }
        }
        public int CurrentBatch {
            get
            {
                return _CurrentBatch;
            }
            set
            {
                _CurrentBatch = value;
                OnPropertyChanged("CurrentBatch");
            }
        }
        public int OrderState {
            get
            {
                return _OrderState;
            }
            set
            {
                _OrderState = value;
                OnPropertyChanged("OrderState");
            }
        }
        public decimal OrderWeight {
            get
            {
                return _OrderWeight;
            }
            set
            {
                _OrderWeight = value;
                OnPropertyChanged("OrderWeight");
            }
        }
        public decimal FinishWeight {
            get
            {
                return _FinishWeight;
            }
            set
            {
                _FinishWeight = value;
                OnPropertyChanged("FinishWeight");
            }
        }
        /// <summary>
        /// Clears eight properties through their setters, raising eight PropertyChanged events.
        /// SerialNo, FinishBatch, OrderState, OrderWeight and FinishWeight keep their values, and
        /// the instance stays usable afterwards.
        /// </summary>
        public void Dispose()
        {
            BU_Code = "";
            LineNo = "";
            WorkOrderNo = "";
            FormulaNo = "";
            FormulaName = "";
            Batch = 0;
            CurrentBatch = 0;
            TargetBatch = 0;
        }
    }
    /// <summary>
    /// Mixes notifying properties (CurrentBatch, ScaleNo, Section, MaterialNo, SetValue,
    /// ActualValue, MeteringEnum, BeltingType) with plain auto-properties. Only the notifying ones
    /// refresh a bound row in place when changed.
    /// </summary>
    public class FormulaDetailModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 密度级别，用于分组
        /// </summary>
        public Int64 DenseRank { get; set; }
        /// <summary>
        /// BU编码
        /// </summary>
        public string BU_Code { get; set; }
        /// <summary>
        /// 机台编号
        /// </summary>
        public string LineNo { get; set; }
        /// <summary>
        /// 工单编码
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 配方编码
        /// </summary>
        public string FormulaNo { get; set; }
        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName { get; set; }
        /// <summary>
        /// 胶料批次
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 当前批次数
        /// </summary>
        int _CurrentBatch=0;
        /// <summary>
        /// Setting this raises PropertyChanged even when the value is unchanged. Updating one row's
        /// batch count from 2 to 3 therefore refreshes that row's bound cells without rebuilding
        /// the whole list.
        /// </summary>
        public int CurrentBatch {
            get
            {
                return _CurrentBatch;
            }
            set
            {
                _CurrentBatch = value;
                OnPropertyChanged("CurrentBatch");
            }
        }
        /// <summary>
        /// 称量称号
        /// </summary>
        int _ScaleNo=0;
        public int ScaleNo {

            get
            {
                return _ScaleNo;
            }
            set
            {
                _ScaleNo = value;
                OnPropertyChanged("ScaleNo");
            }
        }
        /// <summary>
        /// 段次
        /// </summary>
        int _Section = 0;
        public int Section {
            get
            {
                return _Section;
            }
            set
            {
                _Section = value;
                OnPropertyChanged("Section");
            }
        }
        /// <summary>
        /// 投料间隔(0:加料过程中;1:手动加料;2:自动加料)
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 计量顺序
        /// </summary>
        public Int64 Sequence { get; set; }
        /// <summary>
        /// 物料编码
        /// </summary>
        string _MaterialNo="";
        public string MaterialNo {
            get
            {
                return _MaterialNo;
            }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string MaterialType { get; set; }
        /// <summary>
        /// 设定值
        /// </summary>
        decimal _SetValue=0;
        public decimal SetValue {
            get
            {
                return _SetValue;
            }
            set
            {
                _SetValue = value;
                OnPropertyChanged("SetValue");
            }
        }
        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 落差量
        /// </summary>
        public decimal Drop { get; set; }
        /// <summary>
        /// 停止量
        /// </summary>
        public decimal StopValue { get; set; }
        /// <summary>
        /// 超出值上限
        /// </summary>
        public decimal OverproofUp { get; set; }
        /// <summary>
        /// 超出值下限
        /// </summary>
        public decimal OverproofDown { get; set; }
        /// <summary>
        /// Plain decimal with no notification, like Speed, Drop and StopValue.
        /// </summary>
        public decimal Inch { get; set; }
        /// <summary>
        /// 接管类型
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 接管编号
        /// </summary>
        public int ChannelNo { get; set; }
        /// <summary>
        /// 料罐区域编号
        /// </summary>
        public int AreaNo { get; set; }
        /// <summary>
        /// 料罐号
        /// </summary>
        public int BarrelNo { get; set; }
        /// <summary>
        /// 料罐编码
        /// </summary>
        public string BucketNo { get; set; }
        /// <summary>
        /// 料罐组号
        /// </summary>
        public string BucketGroupNo { get; set; }
        /// <summary>
        /// 实际值
        /// </summary>
        decimal _ActualValue=0;
        public decimal ActualValue {
            get
            {
                return _ActualValue;
            }
            set
            {
                _ActualValue = value;
                OnPropertyChanged("ActualValue");
            }
        }
        /// <summary>
        /// 投料状态
        /// </summary>
        int _MeteringEnum=0;
        /// <summary>
        /// Holds the metering state as a raw int, defaulting to 0. No enum type is applied here, so
        /// any integer is accepted.
        /// </summary>
        public int MeteringEnum {
            get
            {
                return _MeteringEnum;
            }
            set
            {
                _MeteringEnum = value;
                OnPropertyChanged("MeteringEnum");
            }
        }
        /// <summary>
        /// 输送带类型
        /// </summary>
        string _BeltingType="";
        public string BeltingType {
            get
            {
                return _BeltingType;
            }
            set
            {
                _BeltingType = value;
                OnPropertyChanged("BeltingType");
            }
        }
        /// <summary>
        /// 开始称量时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 大料斗高速加料时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 大料斗低速加料时间
        /// </summary>
        public int LowSpeedTime { get; set; }
        /// <summary>
        /// 换料请求时间
        /// </summary>
        public Int64 AskTime { get; set; }
        /// <summary>
        /// 正在请求换料
        /// </summary>
        public bool Asking { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Empty: calling it clears no values and detaches no handlers.
        /// </summary>
        public void Dispose()
        {

        }
    }
    /// <summary>
    /// Non-notifying subset of WorkOrderModel's fields. OrderState defaults to 0 here, not 1, and
    /// there is no weight or target-batch data.
    /// </summary>
    public class WoSchedule
    {
        public string SerialNo { get; set; }
        public string WorkOrderNo { get; set; }
        public string FormulaNo { get; set; }
        public string FormulaName { get; set; }
        public int Batch { get; set; }
        public int CurrentBatch { get; set; }
        public int OrderState { get; set; }
    }
}

namespace MonitorJsonFormat.Properties
{
    /// <summary>
    /// Wraps a ResourceManager for the assembly's embedded resources. The manager is created on
    /// first access and reused afterwards.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    class Resources
    {

        /// <summary>
        /// Null until ResourceManager is first read, then kept for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until the Culture setter is called; this class only stores the value.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Only a reference check guards creation. Two threads reading at the same moment
                // may each build a manager, and the last assignment is the one kept; either
                // instance serves the same resources.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's full name, or lookups
                    // through this manager find nothing.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MonitorJsonFormat.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
namespace MonitorJsonFormat.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0" +
        ".0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        /// <summary>
        /// Created once when the class is initialized. The Synchronized wrapper serializes access
        /// to settings values, so every caller shares this single instance through Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
