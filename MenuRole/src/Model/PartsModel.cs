/*
 * Plain data holder for a part record. Each property reads and writes its own private field with
 * no checks, so any value is accepted.
 */
namespace MenuRole.Model
{
    public class PartsModel
    {
        private int _id;
        private string _partno;
        private string _partname;
        private string _partclass;
        private string _units;
        /// <summary>
        /// Both weights start at zero, as does UsefulLife, so a new instance reports zero until
        /// they are set.
        /// </summary>
        private decimal _unitbagweight =  0;
        private decimal _unitbarcodeweight = 0;
        private string _expirationdate;
        /// <summary>
        /// BarcodeFormat starts as an empty string, while the other string fields, such as PartNo
        /// and Notes, start as null.
        /// </summary>
        private string _barcodeformat = string.Empty;
        private int _usefullife = 0;
        private string _notes;
        /// <summary>
        /// ValidFlag starts as true on a new instance.
        /// </summary>
        private bool _validflag = true;

        public int id { get { return _id; } set { _id = value; } }
        public string PartNo { get { return _partno; } set { _partno = value; } }
        public string PartName { get { return _partname; } set { _partname = value; } }
        public string PartClass { get { return _partclass; } set { _partclass = value; } }
        public string Units { get { return _units; } set { _units = value; } }
        public decimal UnitBagWeight { get { return _unitbagweight; } set { _unitbagweight = value; } }
        public decimal UnitBarcodeWeight { get { return _unitbarcodeweight; } set { _unitbarcodeweight = value; } }
        public string ExpirationDate { get { return _expirationdate; } set { _expirationdate = value; } }
        public int UsefulLife { get { return _usefullife; } set { _usefullife = value; } }
        public string BarcodeFormat { get { return _barcodeformat; } set { _barcodeformat = value; } }
        public string Notes { get { return _notes; } set { _notes = value; } }
        public bool ValidFlag { get { return _validflag; } set { _validflag = value; } }
    }
}
