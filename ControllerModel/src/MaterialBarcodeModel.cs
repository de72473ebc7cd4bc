/*
 * Serves both as one material barcode record and as a barcode query filter. The record part holds
 * the barcode, material, unit pack weight, expiry date, used flag and creation time. The filter
 * part holds expiry ranges as text and as nullable dates, an only-unused flag and a filter-by-date
 * flag, plus work order, issue number, op1 and bucket.
 */
using System;

namespace ControllerModel
{
    public class MaterialBarcodeModel
    {
        /// <summary>
        /// ID
        /// </summary>
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 条码
        /// </summary>
        private string _barcode;
        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }
        /// <summary>
        /// 物料编码
        /// </summary>
        private string _materialno;
        public string MaterialNo
        {
            get { return _materialno; }
            set { _materialno = value; }
        }
        public string MaterialName{get;set;}
        /// <summary>
        /// 单包数量
        /// </summary>
        private Nullable<decimal> _unitbarcodeweight;
        /// <summary>
        /// Nullable, so a barcode with no pack weight stays null rather than reading 0.
        /// </summary>
        public Nullable<decimal> UnitBarcodeWeight
        {
            get { return _unitbarcodeweight; }
            set { _unitbarcodeweight = value; }
        }
        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// 是否使用
        /// </summary>
        private bool _beused=false;
        /// <summary>
        /// A new instance starts unused, and its CreateTime is the local time when it was built.
        /// </summary>
        public bool BeUsed
        {
            get { return _beused; }
            set { _beused = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _createtime=DateTime.Now;
        public DateTime CreateTime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        /// <summary>
        /// 失效日期从
        /// </summary>
        public string DateFrom { get; set; }
        /// <summary>
        /// 失效日期到
        /// </summary>
        public string DateTo { get; set; }

        /// <summary>
        /// Nothing here links DateFrom2 and DateTo2 to the string DateFrom and DateTo, so each pair
        /// must be set on its own.
        /// </summary>
        public Nullable<DateTime> DateFrom2 { get; set; }
        /// <summary>
        /// 失效日期到
        /// </summary>

        public Nullable<DateTime> DateTo2 { get; set; }
        /// <summary>
        /// 仅查询没有使用
        /// </summary>
        public bool OnlyShowNoUsed { get; set; }
        /// <summary>
        /// 是否查询失效日期
        /// </summary>
        public bool QueryByDate { get; set; }

        public string WorkOrderNo { get; set; }
        public string MaterialIssueNo { get; set; }
        public string op1 { get; set; }
        public string BucketNo { get; set; }
    }
}
