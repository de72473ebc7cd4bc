/*
 * Holds one bucket's stock entry for data binding: storage area, bucket number, material number
 * and name, and stock as a percent string. Every property setter raises PropertyChanged with its
 * own name. Dispose blanks most fields through those same setters, so bound views also see the
 * reset.
 */
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 桶库存信息
    /// </summary>
    public class BucketStockModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// _AreaNo, _BucketNo and _MaterialStock start as null, while the two material fields start
        /// as empty strings. A fresh instance can therefore return null from those three getters.
        /// </summary>
        private string _AreaNo;
        private string _BucketNo;
        private string _MaterialNo = "";
        private string _MaterialName = "";
        private string _MaterialStock;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 原料库区
        /// </summary>
        public string AreaNo
        {
            get { return _AreaNo; }
            set
            {
                _AreaNo = value;
                OnPropertyChanged("AreaNo");
            }
        }

        /// <summary>
        /// 桶号
        /// </summary>
        public string BucketNo
        {
            get { return _BucketNo; }
            set
            {
                _BucketNo = value;
                OnPropertyChanged("BucketNo");
            }
        }

        /// <summary>
        /// 物料号
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }

        /// <summary>
        /// 物料名
        /// </summary>
        public string MaterialName
        {
            get { return _MaterialName; }
            set
            {
                _MaterialName = value;
                OnPropertyChanged("MaterialName");
            }
        }

        /// <summary>
        /// 物料库存（单位%）
        /// </summary>
        public string MaterialStock
        {
            get { return _MaterialStock; }
            set
            {
                _MaterialStock = value;
                OnPropertyChanged("MaterialStock");
            }
        }

        /// <summary>
        /// Sets four properties to empty through their setters, which raises four PropertyChanged
        /// events. AreaNo keeps its value, and the instance can still be used afterwards.
        /// </summary>
        public void Dispose()
        {
            BucketNo = "";
            MaterialNo = "";
            MaterialName = "";
            MaterialStock = "";
        }
    }
}
