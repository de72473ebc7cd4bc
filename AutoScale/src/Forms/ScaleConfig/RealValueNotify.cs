/*
 * One live scale reading for the relay tank display (ucRelayTankValue).
 */
using System.ComponentModel;

namespace AutoScale.Forms.ScaleConfig
{
    public class RealValueNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private double _RealValue;
        /// <summary>
        /// 实时重量
        /// </summary>
        public double RealValue
        {
            get { return _RealValue; }
            set
            {
                _RealValue = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("RealValue"));
            }
        }
    }
}
