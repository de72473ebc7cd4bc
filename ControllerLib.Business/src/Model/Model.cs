/*
 * Holds the data for formula production at section and scale level, plus work orders and single
 * bool states, as objects that WPF can bind to. RubberSectionFormulaModel keeps the full list of
 * formula details and a fixed three-slot array. RefreshCurrentMaterialList fills those slots with
 * the last finished detail and the next ones, then bumps UpdateBarcode so listeners learn that the
 * slots changed. The Dispose methods reset values to defaults (StateValueModel's does nothing),
 * and instances are reused afterwards. StateValueModel reports each change both through
 * PropertyChanged and through ValueChange, which also carries the index given at construction.
 */
using ControllerLib.Business.Convert;
using ControllerLib.Business.Enum;
using Common;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 车间配方 --  对胶料线的所有配方做定义
    /// </summary>
    public class RubberSectionFormulaModel : INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// 机架配方使用状态标志
        /// </summary>
        public bool SectionCompleteFlag { get; set; } = false;
        /// <summary>
        /// Backing fields for properties that raise PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        private string _WorkOrderNo = "";
        private string _FormulaNo = "";
        private string _FormulaName = "";

        private int _Batch = 0;
        private int _CurrentBatch = 0;

        /// <summary>
        /// _Section, _UpdateBarcode and _ScanBarcodeOk are public. Writing them directly skips the
        /// change notification, and for _UpdateBarcode it also skips the wrap to 0 above 255.
        /// </summary>
        public int _Section = 0;

        public int _UpdateBarcode = 0;
        /// <summary>
        /// A new instance starts with ScanBarcodeOk true, whereas Dispose leaves it false.
        /// </summary>
        public bool _ScanBarcodeOk = true;


        public RubberSectionFormulaModel()
        {
            // The three slots are created up front, so RefreshCurrentMaterialList can write into
            // these existing objects instead of replacing them.
            RubberFormulaDetailModels = new RubberFormulaDetailModel[3];
            for (int i = 0; i < this.RubberFormulaDetailModels.Length; i++)
            {
                RubberFormulaDetailModels[i] = new RubberFormulaDetailModel();
            }
            FormulaDetailModels = new AsyncObservableCollection<RubberFormulaDetailModel>();
        }

        /// <summary>
        /// 属性更改通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性更改通知
        /// </summary>
        /// <param name="propertyName">属性名</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Notifications name the property as a string, so a renamed property needs its string
            // updated too, or bindings stop refreshing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 工单
        /// </summary>
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set
            {
                // Assigning the same value raises no notification; the same check guards each
                // notifying property of this class.
                if (_WorkOrderNo != value)
                {
                    _WorkOrderNo = value;
                    OnPropertyChanged("WorkOrderNo");
                }
            }
        }


        /// <summary>
        /// 机架使用配方编号
        /// </summary>
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set
            {
                if (_FormulaNo != value)
                {
                    _FormulaNo = value;
                    OnPropertyChanged("FormulaNo");
                }
            }
        }

        /// <summary>
        /// 机架使用配方名称
        /// </summary>
        public string FormulaName
        {
            get { return _FormulaName; }
            set
            {
                if (_FormulaName != value)
                {
                    _FormulaName = value;
                    OnPropertyChanged("FormulaName");
                }
            }
        }

        /// <summary>
        /// 机架配方设定配次
        /// </summary>
        public int Batch
        {
            get { return _Batch; }
            set
            {
                if (_Batch != value)
                {
                    _Batch = value;
                    OnPropertyChanged("Batch");
                }
            }
        }

        /// <summary>
        /// 机架配方当前配次
        /// </summary>
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set
            {
                if (_CurrentBatch != value)
                {
                    _CurrentBatch = value;
                    OnPropertyChanged("CurrentBatch");
                }
            }
        }


        /// <summary>
        /// 机架配方配段
        /// </summary>
        public int Section
        {
            get { return _Section; }
            set
            {
                if (_Section != value)
                {
                    _Section = value;
                    OnPropertyChanged("Section");
                }
            }
        }

        /// <summary>
        /// 刷新条码值
        /// </summary>
        public int UpdateBarcode
        {
            get { return _UpdateBarcode; }
            set
            {
                // Values above 255 are stored as 0, so the counter cycles through 0 to 255.
                // Incrementing from 255 stores 0 and still notifies, because 0 differs from 255.
                // In this class it is only incremented, by RefreshCurrentMaterialList, to signal a
                // change.
                if (_UpdateBarcode != value)
                {
                    if (value > 255)
                    {
                        _UpdateBarcode = 0;
                    }
                    else
                    {
                        _UpdateBarcode = value;
                    }
                    OnPropertyChanged("UpdateBarcode");
                }
            }
        }

        /// <summary>
        /// 无条码秤补卡、强制上料标志
        /// </summary>
        public bool ScanBarcodeOk
        {
            get
            { 
                return _ScanBarcodeOk; 
            }
            set
            {
                if (_ScanBarcodeOk != value)
                {
                    _ScanBarcodeOk = value;
                    OnPropertyChanged("ScanBarcodeOk");
                }
            }
        }


        /// <summary>
        /// 机架配方最大段数
        /// </summary>
        public int MaxSection { get; set; }

        /// <summary>
        /// 机架配方生产间隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 机架配方生产状态
        /// </summary>
        public SectionProductionEnum SectionProductionEnum { get; set; }

        /// <summary>
        /// 机架配方明细
        /// </summary>
        public AsyncObservableCollection<RubberFormulaDetailModel> FormulaDetailModels { get; set; }


        /// <summary>
        /// 机架当前下发胶料条码 
        /// </summary>
        public RubberFormulaDetailModel[] RubberFormulaDetailModels { get; set; }

        /// <summary>
        /// 获取正在称称料并且可取消配方物料 
        /// </summary>
        public void RefreshCurrentMaterialList()
        {
            // Slot 0 gets the last detail whose MeteringEnum is MeteringComplete, if there is one.
            // The remaining slots get, in list order, the details whose MeteringEnum is at or
            // below Metering. For details [m1 complete, m2 complete, m3 Metering, m4, m5], with m4
            // and m5 at or below Metering, slot 0 gets m2, slot 1 m3, slot 2 m4, and m5 is left
            // out. Slots not reached keep the state that Dispose gave them.
            try
            {
                if (RubberFormulaDetailModels != null)
                {
                    // Each slot is reset through Dispose before refilling, and a null slot is
                    // replaced with a new detail, so values from the previous refresh do not
                    // linger in slots that get no new detail.
                    for (int i = 0; i < this.RubberFormulaDetailModels.Length; i++)
                    {
                        if (RubberFormulaDetailModels[i] != null)
                            RubberFormulaDetailModels[i].Dispose();
                        else
                            RubberFormulaDetailModels[i] = new RubberFormulaDetailModel();
                    }
                }
                // If RubberFormulaDetailModels is null while details exist, indexing a slot
                // throws. The catch logs it, and UpdateBarcode is not incremented.
                if (FormulaDetailModels != null)
                {
                    int j = 0;
                    var lastMeteringComplete = FormulaDetailModels.Where(rb => rb.MeteringEnum == MeteringEnum.MeteringComplete).LastOrDefault();
                    if (lastMeteringComplete != null )
                    {
                        // With a finished detail in slot 0, upcoming details start at slot 1;
                        // otherwise they start at slot 0 and can fill all three.
                        j = 1;
                        RubberFormulaDetailModels[0].Dispose();
                        RubberFormulaDetailModels[0].MaterialNo = lastMeteringComplete.MaterialNo;
                        RubberFormulaDetailModels[0].MaterialName = lastMeteringComplete.MaterialName;
                        RubberFormulaDetailModels[0].SetValue = lastMeteringComplete.SetValue;
                        RubberFormulaDetailModels[0].ActualValue = lastMeteringComplete.ActualValue;
                        RubberFormulaDetailModels[0].Drop = lastMeteringComplete.Drop;
                        RubberFormulaDetailModels[0].OverproofDown = lastMeteringComplete.OverproofDown;
                        RubberFormulaDetailModels[0].OverproofUp = lastMeteringComplete.OverproofUp;
                        RubberFormulaDetailModels[0].MaterialType =lastMeteringComplete.MaterialType;
                        RubberFormulaDetailModels[0].MaterialBarcode = lastMeteringComplete.MaterialBarcode;
                        RubberFormulaDetailModels[0].MeteringEnum = lastMeteringComplete.MeteringEnum;
                        RubberFormulaDetailModels[0].BarcodeWeight = lastMeteringComplete.BarcodeWeight;
                    }
                    else
                    {
                        j = 0;
                    }

                    //获取绑定的未开始配方
                    var SectionList = FormulaDetailModels.Where(rb => rb.MeteringEnum <= MeteringEnum.Metering);
                    foreach (var detialmodel in SectionList)
                    {
                        // j keeps counting past 2, but only slots 0 to 2 are written, which caps
                        // the set at three details.
                        if (j < 3)
                        {
                            RubberFormulaDetailModels[j].Dispose();
                            RubberFormulaDetailModels[j].MaterialNo = detialmodel.MaterialNo;
                            RubberFormulaDetailModels[j].MaterialName = detialmodel.MaterialName;
                            RubberFormulaDetailModels[j].SetValue = detialmodel.SetValue;
                            RubberFormulaDetailModels[j].ActualValue = detialmodel.ActualValue;
                            RubberFormulaDetailModels[j].Drop = detialmodel.Drop;
                            RubberFormulaDetailModels[j].OverproofDown = detialmodel.OverproofDown;
                            RubberFormulaDetailModels[j].OverproofUp = detialmodel.OverproofUp;
                            RubberFormulaDetailModels[j].MaterialType = detialmodel.MaterialType;
                            RubberFormulaDetailModels[j].MaterialBarcode = detialmodel.MaterialBarcode;
                            RubberFormulaDetailModels[j].MeteringEnum = detialmodel.MeteringEnum;
                            RubberFormulaDetailModels[j].BarcodeWeight = detialmodel.BarcodeWeight;
                        }                        
                        j++;
                    }
                }
                // Incremented last, after all slots are written, so listeners to UpdateBarcode see
                // the finished set.
                this.UpdateBarcode++;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Resets identity values and counters through their properties, so each change raises
        /// PropertyChanged. Interval and SectionProductionEnum are plain properties and raise
        /// nothing. MaxSection and UpdateBarcode keep their values.
        /// </summary>
        public void Dispose()
        {
            WorkOrderNo = "";
            FormulaNo = "";
            FormulaName = "";
            Batch = 0;
            this.CurrentBatch = 0;
            this.Section = 0;
            this.Interval = 0;
            // WaitingMeasuring is the same reset state used by SectionFormulaModel.Dispose.
            SectionProductionEnum = SectionProductionEnum.WaitingMeasuring;

             if (FormulaDetailModels != null)
            {
                // The detail collection is emptied in place rather than replaced, so anything
                // holding this collection object sees it empty.
                this.FormulaDetailModels.Clear();
            }
            if (RubberFormulaDetailModels != null)
            {
                for (int i = 0; i < this.RubberFormulaDetailModels.Length; i++)
                {
                    if (RubberFormulaDetailModels[i] != null)
                        RubberFormulaDetailModels[i].Dispose();
                    else
                        RubberFormulaDetailModels[i] = new RubberFormulaDetailModel();
                }
            }

            this.SectionCompleteFlag = false;
            this.ScanBarcodeOk = false;
        }
    }

    /// <summary>
    /// 机台配方所需参数 Model类
    /// </summary>
    public class ScaleFormulaModel
    {
        /// <summary>
        /// 机台使用配方批数
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 机台需要生产配次
        /// </summary>
        public int TargetBatch { get; set; }

        /// <summary>
        /// 机台使用配方当前配次
        /// </summary>
        public int CurrentBatch { get; set; }

        /// <summary>
        /// 计量模式
        /// </summary>
        public ScaleTypeEnum ScaleType { get; set; }

        /// <summary>
        /// 称量完成标识
        /// </summary>
        public bool MeteringEnd { get; set; }

        /// <summary>
        /// 机台配方
        /// </summary>
        public List<SectionFormulaModel> SectionFormulaModels { get; set; }
    }

    /// <summary>
    /// 机台卸料所需参数 Model类
    /// </summary>
    public class ScaleDischargeModel : IDisposable
    {

        /// <summary>
        /// 计量模式
        /// </summary>
        public ScaleTypeEnum ScaleType { get; set; }

        /// <summary>
        /// 机台称量间隔 应该是生产间隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 机台准备状态
        /// </summary>
        public bool KeepReady { get; set; }

        /// <summary>
        /// 机台卸料完成
        /// </summary>
        public bool DischargeComplete { get; set; }

        /// <summary>
        /// Clears only the two status flags; ScaleType and Interval keep their values.
        /// </summary>
        public void Dispose()
        {
            KeepReady = false;
            DischargeComplete = false;
        }

    }

    /// <summary>
    /// 机架卸料所需参数 Model类
    /// </summary>
    public class SectionDischargeModel : IDisposable
    {
        /// <summary>
        /// 机架工单
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 机架配方编号
        /// </summary>
        public string FormulaNo { get; set; }

        /// <summary>
        /// 机架配方总配次
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 机架配方当前配次
        /// </summary>
        public int CurrentBatch { get; set; }

        /// <summary>
        /// 机架
        /// </summary>
        public int Section { get; set; }

        /// <summary>
        /// 通信请求标志
        /// </summary>
        public bool RemoteCall { get; set; }

        /// <summary>
        /// 机架卸料状态
        /// </summary>
        public SectionDischargeEnum SectionDischargeStatus { get; set; }

        /// <summary>
        /// 机台卸料状态
        /// </summary>
        public List<ScaleDischargeModel> ScaleDischarges { get; set; }

        /// <summary>
        /// Clears only RemoteCall; all other values, including ScaleDischarges, are kept.
        /// </summary>
        public void Dispose()
        {
            RemoteCall = false;
        }
    }

    /// <summary>
    /// 机架生产参数 Model类
    /// </summary>
    public class SectionFormulaModel : IDisposable
    {

        /// <summary>
        /// 工单
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 机架配方编号
        /// </summary>
        public string FormulaNo { get; set; }

        /// <summary>
        /// 机架配方名称
        /// </summary>
        public string FormulaName { get; set; }

        /// <summary>
        /// 机架 配方批数
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 机架 当前配次
        /// </summary>
        public int CurrentBatch { get; set; }

        /// <summary>
        /// 机架
        /// </summary>
        public int Section { get; set; }

        /// <summary>
        /// 机架生产间隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 机架配方生产状态
        /// </summary>
        public SectionProductionEnum SectionProductionEnum { get; set; }

        /// <summary>
        /// 机架配方明细
        /// </summary>
        public List<FormulaDetailModel> FormulaDetailModels { get; set; }

        /// <summary>
        /// Resets to defaults and gives FormulaDetailModels a new empty list instead of clearing
        /// the old one, so any other holder of the previous list keeps its contents.
        /// </summary>
        public void Dispose()
        {
            WorkOrderNo = "";
            FormulaNo = "";
            FormulaName = "";
            Batch = 0;
            this.CurrentBatch = 0;
            this.Section = 0;
            this.Interval = 0;
            SectionProductionEnum = SectionProductionEnum.WaitingMeasuring;
            FormulaDetailModels = new List<FormulaDetailModel>();
        }
    }

    /// <summary>
    /// 布尔数据模型
    /// </summary>
    public class StateValueModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 属性更改通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性更改通知
        /// </summary>
        /// <param name="propertyName">属性名</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Passed to ValueChange, so one handler subscribed to many instances can tell them apart.
        /// </summary>
        private int Index { get; set; }

        private bool _Value = false;
        public StateValueModel(int Index)
        {
            this.Index = Index;
        }

        /// <summary>
        /// 布尔值
        /// </summary>
        public bool Value
        {
            get { return _Value; }
            set
            {
                // Only a real change raises events. _Value is stored before the handlers run. If a
                // PropertyChanged handler throws, the error is logged and ValueChange is not
                // raised for that change, but the new value stays stored.
                if (_Value != value)
                {
                    try
                    {
                        _Value = value;
                        this.OnPropertyChanged("Value");
                        ValueChange?.Invoke(this.Index, value);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex);
                    }
                }
            }
        }

        /// <summary>
        /// 值更改通知委托参数
        /// </summary>
        public delegate void ValueChangeEventArgs(int AttributeIndex, bool Value);

        /// <summary>
        /// 值更改通知事件
        /// </summary>
        public event ValueChangeEventArgs ValueChange;

    }

    /// <summary>
    /// Unlike RubberSectionFormulaModel, its setters raise PropertyChanged on every assignment,
    /// even when the value is unchanged. WorkOrderProductionEnum, Call and the list properties are
    /// plain and raise nothing.
    /// </summary>
    public class WorkOrderModel : INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// 属性更改通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性更改通知
        /// </summary>
        /// <param name="propertyName">属性名</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// _SerialNo starts as null, while the other string fields start empty.
        /// </summary>
        private string _SerialNo;
        public string SerialNo
        {
            get 
            {                
                return _SerialNo; 
            }
            set 
            { 
                _SerialNo = value;
                this.OnPropertyChanged("SerialNo");
            }
        }
        private string _BU_Code = "";
        public string BU_Code
        {
            get
            { 
            
                return _BU_Code; 
            }
            set 
            {

                _BU_Code = value;
                this.OnPropertyChanged("BU_Code");
            }
        }
        private string _LineNo = "";
        public string LineNo
        {
            get { return _LineNo; }
            set { 
                
                _LineNo = value;
                this.OnPropertyChanged("LineNo");
            }
        }
        private string _WorkOrderNo = "";
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set {

                _WorkOrderNo = value;
                this.OnPropertyChanged("WorkOrderNo");
            }
        }
        private string _FormulaNo = "";
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set {

                _FormulaNo = value;
                this.OnPropertyChanged("FormulaNo");
            }
        }
        private string _FormulaName = "";
        public string FormulaName
        {
            get { return _FormulaName; }
            set { 
                
                _FormulaName = value;
                this.OnPropertyChanged("FormulaName");
            }
        }
        private int _Batch = 0;
        public int Batch
        {
            get { return _Batch; }
            set { 
                
                _Batch = value;
                this.OnPropertyChanged("Batch");
            }
        }
        private int _TargetBatch = 0;
        public int TargetBatch
        {
            get { return _TargetBatch; }
            set { 
                
                _TargetBatch = value;
                this.OnPropertyChanged("TargetBatch");
            }
        }
        private int _FinishBatch = 0;
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { 
                
                _FinishBatch = value;
                this.OnPropertyChanged("FinishBatch");
            }
        }
        private int _CurrentBatch = 0;
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { 
                
                _CurrentBatch = value;
                this.OnPropertyChanged("CurrentBatch");
            }
        }
        private int _OrderState = 0;
        public int OrderState
        {
            get { return _OrderState; }
            set { 
                
                _OrderState = value;
                this.OnPropertyChanged("OrderState");
            }
        }
        private decimal _OrderWeight = 0;
        public decimal OrderWeight
        {
            get { return _OrderWeight; }
            set { 
                
                _OrderWeight = value;
                this.OnPropertyChanged("OrderWeight");
            }
        }
        private decimal _FinishWeight = 0;
        public decimal FinishWeight
        {
            get { return _FinishWeight; }
            set { 
                
                _FinishWeight = value;
                this.OnPropertyChanged("FinishWeight");
            }
        }


        public WorkOrderProductionEnum WorkOrderProductionEnum { get; set; } = WorkOrderProductionEnum.Default;

        /// <summary>
        /// 呼叫
        /// </summary>
        public bool Call { get; set; }

        /// <summary>
        /// 机台配方
        /// </summary>
        public List<ScaleFormulaModel> ScaleFormulaModels { get; set; }

        public List<SectionDischargeModel> SectionDischarges { get; set; }

        public AsyncObservableCollection<FormulaDetailModel> FormulaDetailModels { get; set; }

        /// <summary>
        /// Resets order identity and batch counts and replaces ScaleFormulaModels and
        /// SectionDischarges with new empty lists, while FormulaDetailModels is cleared in place.
        /// SerialNo, FinishBatch, OrderState, OrderWeight, FinishWeight and Call keep their values.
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
            WorkOrderProductionEnum = WorkOrderProductionEnum.Default;
            ScaleFormulaModels = new List<ScaleFormulaModel>();
            SectionDischarges = new List<SectionDischargeModel>();
            // FormulaDetailModels is not created in this class, so it stays null until assigned
            // elsewhere; the check avoids calling Clear on null.
            if (FormulaDetailModels != null)
            {
                this.FormulaDetailModels.Clear();
            }
            
        }
    }
}
