using ControllerLib.Business.Enum;
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 配方细表对象
    /// </summary>
    public class FormulaDetailModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///  当有属性改动时 将改动的这个属性传入OnPropertyChanged方法
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 构建方法
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                //通知属性值发生了变化
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
        }
        public long DenseRank { get; set; }
        /// <summary>
        /// 工厂代码
        /// </summary>
        public string BU_Code { get; set; }
        /// <summary>
        /// 线体编号
        /// </summary>
        public string LineNo { get; set; }
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 配方号
        /// </summary>
        public string FormulaNo { get; set; }
        /// <summary>
        /// 配方名
        /// </summary>
        public string FormulaName { get; set; }
        /// <summary>
        /// 胶料批量
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 当前生产批次
        /// </summary>
        private int _CurrentBatch = 0;

        public int CurrentBatch
        {
            get { return this._CurrentBatch; }
            set
            {
                this._CurrentBatch = value;
                this.OnPropertyChanged("CurrentBatch");
            }
        }
        /// <summary>
        /// 称量站号
        /// </summary>
        private int _ScaleNo = 0;

        public int ScaleNo
        {
            get { return this._ScaleNo; }
            set
            {
                this._ScaleNo = value;
                this.OnPropertyChanged("ScaleNo");
            }
        }
        /// <summary>
        /// 段号
        /// </summary>
        private int _Section = 0;

        public int Section
        {
            get { return this._Section; }
            set
            {
                this._Section = value;
                this.OnPropertyChanged("Section");
            }
        }
        /// <summary>
        /// 段间隔时间(UIS-配方加料段间隔时间)
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 物料称量序号
        /// </summary>
        public long Sequence { get; set; }
        /// <summary>
        /// 物料号
        /// </summary>
        private string _MaterialNo = "";

        public string MaterialNo
        {
            get { return this._MaterialNo; }
            set
            {
                this._MaterialNo = value;
                this.OnPropertyChanged("MaterialNo");
            }
        }
        /// <summary>
        /// 物料名
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 物料类型
        /// </summary>
        public string MaterialType { get; set; }
        /// <summary>
        /// 设定
        /// </summary>
        private decimal _SetValue = 0;

        public decimal SetValue
        {
            get { return this._SetValue; }
            set
            {
                this._SetValue = value;
                this.OnPropertyChanged("SetValue");
            }
        }

        /// <summary>
        /// 称量速度
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 称量提前量
        /// </summary>
        public decimal Drop { get; set; }
        /// <summary>
        /// 吊重前设定
        /// </summary>
        public decimal StopValue { get; set; }
        /// <summary>
        /// 配方设定值超多上限
        /// </summary>
        public decimal OverproofUp { get; set; }
        /// <summary>
        /// 配方设定值下限
        /// </summary>
        public decimal OverproofDown { get; set; }
        /// <summary>
        /// 动态
        /// </summary>
        public decimal Inch { get; set; }
        /// <summary>
        /// 管道号
        /// </summary>
        public string ConduitNo { get; set; }
        /// <summary>
        /// 通道号
        /// </summary>
        public int ChannelNo { get; set; }
        /// <summary>
        /// 区域号
        /// </summary>
        public int AreaNo { get; set; }
        /// <summary>
        /// 料仓号
        /// </summary>
        public int BarrelNo { get; set; }
        /// <summary>
        /// 共用管道标志
        /// </summary>
        public bool SharedPipeline { get; set; }
        /// <summary>
        /// 料斗号
        /// </summary>
        public string BucketNo { get; set; }
        /// <summary>
        /// 料斗分组号
        /// </summary>
        public string BucketGroupNo { get; set; }
        /// <summary>
        /// 实际
        /// </summary>
        private decimal _ActualValue = 0;

        public decimal ActualValue
        {
            get { return this._ActualValue; }
            set
            {
                this._ActualValue = value;
                this.OnPropertyChanged("ActualValue");
            }
        }
        /// <summary>
        /// 计量状态
        /// </summary>
        private MeteringEnum _MeteringEnum = MeteringEnum.WaitMetering;

        public MeteringEnum MeteringEnum
        {
            get { return this._MeteringEnum; }
            set
            {
                this._MeteringEnum = value;
                this.OnPropertyChanged("MeteringEnum");
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 高速加料时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 低速加料时间
        /// </summary>
        public int LowSpeedTime { get; set; }
        /// <summary>
        /// 针对小料
        /// </summary>
        public string BucketChannel { get; set; }
        /// <summary>
        /// 针对小料
        /// </summary>
        public int BucketChannelNO { get; set; }

        public long AskTime { get; set; }
        public bool Asking { get; set; }
    }
}
