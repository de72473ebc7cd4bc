/*
 * Holds the header values for the rubber list: current batch, current stage, batch, formula name
 * and formula number. Each setter stores its value and raises PropertyChanged with the property's
 * name. Bindings therefore refresh on every assignment, including repeats of the same value.
 */
namespace ScreenMonitor.MModule.cControl
{
    using System.ComponentModel;

    public class RubberCurrentNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Integer fields start at 0, so the header shows zero counts before any message arrives.
        /// </summary>
        private int _CurrentBatch;
        private int _CurrentSection;
        private int _Batch;
        /// <summary>
        /// String fields start as null rather than empty text, so bound text shows nothing until
        /// the first message sets them.
        /// </summary>
        private string _FormulaName;
        private string _FormulaNo;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing happens when no handler is attached. The name passed must match the property
        /// name for a binding to react.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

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

        public int CurrentSection
        {
            get
            {
                return this._CurrentSection;
            }
            set
            {
                this._CurrentSection = value;
                this.OnPropertyChanged("CurrentSection");
            }
        }

        /// <summary>
        /// 批次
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
        /// 胶料名称
        /// </summary>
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
        /// 胶料代码
        /// </summary>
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

    }
}
