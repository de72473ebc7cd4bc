/*
 * Groups a work order's header (order, formula, batch counts and PID gains) with its process
 * steps, kept in two lists: MixerProcessModels for the full set and ShowProcessModels for display.
 * The constructor creates ShowProcessModels so a view can bind to it at once, while
 * MixerProcessModels stays null until it is assigned. Dispose does not free anything: it resets
 * most header values through their notifying setters, drops the step list and empties the display
 * collection, leaving the instance in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ControllerLib.Business.Convert;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 满料压表显示
    /// </summary>
    public class MixerWorkOrderModel : INotifyPropertyChanged, IDisposable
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
            // PropertyChanged is raised only when a handler is subscribed; setters on an unbound
            // instance just store the value.
            if (this.PropertyChanged != null)
            {
                //通知属性值发生了变化
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 工单号
        /// </summary>
        private string _WorkOrderNo = "";

        public string WorkOrderNo
        {
            get { return this._WorkOrderNo; }
            set
            {
                this._WorkOrderNo = value;
                this.OnPropertyChanged("WorkOrderNo");
            }
        }
        /// <summary>
        /// 配方号
        /// </summary>
        private string _FormulaNo = "";

        public string FormulaNo
        {
            get { return this._FormulaNo; }
            set
            {
                this._FormulaNo = value;
                this.OnPropertyChanged("FormulaNo");
            }
        }
        /// <summary>
        /// 配方名
        /// </summary>
        private string _FormulaName = "";

        public string FormulaName
        {
            get { return this._FormulaName; }
            set
            {
                this._FormulaName = value;
                this.OnPropertyChanged("FormulaName");
            }
        }
        /// <summary>
        /// 计划炼胶数量
        /// </summary>
        private int _Batch = 0;

        public int Batch
        {
            get { return this._Batch; }
            set
            {
                this._Batch = value;
                this.OnPropertyChanged("Batch");
            }
        }
        /// <summary>
        /// 完成炼胶数量
        /// </summary>
        private int _FinishBatch = 0;

        public int FinishBatch
        {
            get { return this._FinishBatch; }
            set
            {
                this._FinishBatch = value;
                this.OnPropertyChanged("FinishBatch");
            }
        }
        /// <summary>
        /// 当前炼胶数量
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
        /// 密炼机PID
        /// 比例
        /// </summary>
        public decimal _P = 0;
        public decimal P
        {
            get { return this._P; }
            set
            {
                this._P = value;
                this.OnPropertyChanged("P");
            }
        }
        /// <summary>
        /// 密炼机PID
        /// 积分
        /// </summary>
        public decimal _I = 0;
        public decimal I
        {
            get { return this._I; }
            set
            {
                this._I = value;
                this.OnPropertyChanged("I");
            }
        }
        /// <summary>
        /// 密炼机PID
        /// 微分
        /// </summary>
        public decimal _D = 0;
        public decimal D
        {
            get { return this._D; }
            set
            {
                this._D = value;
                this.OnPropertyChanged("D");
            }
        }
        /// <summary>
        /// 工艺步骤
        /// </summary>
        public List<MixerProcessModel> MixerProcessModels { get; set; }

        /// <summary>
        /// 前台显示工艺
        /// </summary>
        public AsyncObservableCollection<MixerProcessModel> ShowProcessModels { get; set; }
        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            // Each reset goes through the property setter, so bound views receive a
            // PropertyChanged for each emptied value.
            WorkOrderNo = "";
            FormulaNo = "";
            FormulaName = "";
            Batch = 0;
            CurrentBatch = 0;
            // The full step list is released by reference, while the display collection below is
            // emptied in place so anything bound to it stays attached to the same instance.
            MixerProcessModels = null;
            // ShowProcessModels has a public setter, so it can be null despite the constructor;
            // the check avoids calling Clear on null.
            if (ShowProcessModels != null)
            {
                ShowProcessModels.Clear();
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public MixerWorkOrderModel()
        {
            // Created here so binding works before any steps are loaded.
            ShowProcessModels = new AsyncObservableCollection<MixerProcessModel>();
        }
    }
}
