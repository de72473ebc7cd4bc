/*
 * Holds one work order's line, order number, formula and batch counters as bindable values. Only
 * LineNo, WorkOrderNo, FormulaNo, FormulaName, Batch, CurrentBatch and FinishBatch raise
 * PropertyChanged. The other values are plain auto-properties, so a binding does not see them
 * change. Dispose returns the order to an empty state through the setters, so bound views clear
 * while the object stays in use.
 */
namespace ScreenMonitor.MModule.cControl
{
    using System;
    using System.ComponentModel;

    public class MixerWorkOrderNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// String fields start as empty text and counters start at 0, so bound fields show blanks
        /// and zeros before the first update rather than null.
        /// </summary>
        private string _LineNo = "";
        private string _WorkOrderNo = "";
        private string _FormulaNo = "";
        private int _Batch = 0;
        private int _CurrentBatch = 0;
        private string _FormulaName = "";
        private int _FinishBatch = 0;


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. The string passed must equal the property name
        /// for bindings to pick up the change.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// This property and CurrentRubberBatch, CurrentProcessBatch, StartBatch and isComplete
        /// store values silently, with no change event.
        /// </summary>
        public string BU_Code { get; set; }
        public string LineNo
        {
            get
            {
                return this._LineNo;
            }
            set
            {
                this._LineNo = value;
                this.OnPropertyChanged("LineNo");
            }
        }

        public string WorkOrderNo
        {
            get
            {
                return this._WorkOrderNo;
            }
            set
            {
                this._WorkOrderNo = value;
                this.OnPropertyChanged("WorkOrderNo");
            }
        }

        public string FormulaNo
        {
            get
            {
                return this._FormulaNo;
            }
            set
            {
                this._FormulaNo = value;
                this.OnPropertyChanged("FormulaNo");
            }
        }

        /// <summary>
        /// 总批次
        /// </summary>
        public int Batch
        {
            get
            {
                return this._Batch;
            }
            set
            {
                this._Batch = value;
                this.OnPropertyChanged("Batch");
            }
        }
        /// <summary>
        /// 当前混炼批次（最新一联混炼批次）
        /// </summary>
        public int CurrentBatch
        {
            get
            {
                return this._CurrentBatch;
            }
            set
            {
                this._CurrentBatch = value;
                this.OnPropertyChanged("CurrentBatch");
            }
        }

        public string FormulaName
        {
            get
            {
                return this._FormulaName;
            }
            set
            {
                this._FormulaName = value;
                this.OnPropertyChanged("FormulaName");
            }
        }

        /// <summary>
        /// 正在炼胶批次
        /// </summary>
        public int CurrentRubberBatch { get; set; }
        /// <summary>
        /// 正在生产批次
        /// </summary>
        public int CurrentProcessBatch { get; set; }
        /// <summary>
        /// 开始批次/计划开始批次/起始批次
        /// </summary>
        public int StartBatch { get; set; }
        /// <summary>
        /// 完成批次
        /// </summary>
        public int FinishBatch
        {
            get
            {
                return this._FinishBatch;
            }
            set
            {
                this._FinishBatch = value;
                this.OnPropertyChanged("FinishBatch");
            }
        }

        public bool isComplete { get; set; }

        /// <summary>
        /// Notifying properties raise one event each as they are reset, and the auto-properties
        /// change with no event.
        /// </summary>
        public void Dispose()
        {
            WorkOrderNo = "";
            Batch = 0;
            BU_Code = "";
            CurrentBatch = 0;
            CurrentProcessBatch = 0;
            CurrentRubberBatch = 0;
            FinishBatch = 0;
            FormulaNo = "";
            FormulaName = "";
            isComplete = false;
            LineNo = "";
            StartBatch = 0;
        }
    }
}
