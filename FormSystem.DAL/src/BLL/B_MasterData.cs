using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FormSystem.DAL.AWS;
using FormSystem.Model;
using FormSystem.Model.AWS;

// 业务层（配方、组别、料罐库存、多缸料、称重桶参数各窗体）：各方法直接转给 FormSystem.DAL 的 D_ 类
namespace FormSystem.BLL.AWS
{
    public partial class B_Formula
    {
        public bool isFormulaExisting(FormulaModel fm) { return d.isFormulaExisting(fm); }
        public void AddFormula(FormulaModel fm) { d.AddFormula(fm); }
        public void CopyFormula(FormulaModel fm) { d.CopyFormula(fm); }
        public bool CanBeDeleteFormula(FormulaModel fm) { return d.CanBeDeleteFormula(fm); }
        public void DeleteFormula(FormulaModel fm) { d.DeleteFormula(fm); }
        public int CheckFormulaProcess(FormulaModel fm) { return d.CheckFormulaProcess(fm); }
        public void VerifyFormula(FormulaModel fm) { d.VerifyFormula(fm); }
        public DataTable GetFormulaEntryParam(FormulaEntryModel fepm) { return d.GetFormulaEntryParam(fepm); }
        public bool IsSerialStepNo(FormulaEntryModel fem) { return d.IsSerialStepNo(fem); }
        public bool IsExistFormulaEntry(FormulaEntryModel fem) { return d.IsExistFormulaEntry(fem); }
        public void AddFormulaEntry(FormulaEntryModel fem) { d.AddFormulaEntry(fem); }
        public void DelFormulaEntry(FormulaEntryModel fem) { d.DelFormulaEntry(fem); }
        public void SaveFormulaEntry(DataTable dt, DataGridView dgv, string strGuid) { d.SaveFormulaEntry(dt, dgv, strGuid); }
        public DataTable GetProcessConfig() { return d.GetProcessConfig(); }
        public DataTable GetProcessEntry(string strGUID, string isHighLowProcess = "") { return d.GetProcessEntry(strGUID, isHighLowProcess); }
        public void AddFormulaProcess(string strGUID, string ActionID, string sn) { d.AddFormulaProcess(strGUID, ActionID, sn); }
        public void DeleteFormulaProcess(string sid, string sn, string sGuid) { d.DeleteFormulaProcess(sid, sn, sGuid); }
        public void SaveFormulaProcess(DataTable dt, DataGridView dgv) { d.SaveFormulaProcess(dt, dgv); }
        public void SortingFormulaProcess(int id1, int sn1, int id2, int sn2) { d.SortingFormulaProcess(id1, sn1, id2, sn2); }
        public DataTable GetBlowdownRouting(string strGuid) { return d.GetBlowdownRouting(strGuid); }
        public void SaveBlowdownRouting(DataTable dt, DataGridView dgv) { d.SaveBlowdownRouting(dt, dgv); }
        public DataTable GetFormulaGroup(bool HasNull = false) { return d.GetFormulaGroup(HasNull); }
        public bool isFormulaGroupExisting(string GroupNo) { return d.isFormulaGroupExisting(GroupNo); }
        public void AddFormulaGroup(string GroupNo) { d.AddFormulaGroup(GroupNo); }
        public bool CanDeleteFormulaGroup(string GroupNo) { return d.CanDeleteFormulaGroup(GroupNo); }
        public void DeleteFormulaGroup(string GroupNo) { d.DeleteFormulaGroup(GroupNo); }
        public void UpdataFormulaGroup(FormulaModel fm) { d.UpdataFormulaGroup(fm); }
    }

    public partial class B_Groups
    {
        public void SaveGroups(DataTable dt) { d.SaveGroups(dt); }
    }

    public partial class B_MainForm
    {
        public List<BarcodeScanningModel> IsValidBarcode(string BarcodeNO, ref int ErrorNo) { return d.IsValidBarcode(BarcodeNO, ref ErrorNo); }
        public void AddBarcodeToBucket(MaterialBarcodeModel mbm) { d.AddBarcodeToBucket(mbm); }
    }

    public partial class B_TanksConfig
    {
        public DataTable GetTanksAndQty() { return d.GetTanksAndQty(); }
        public DataTable GetMultiTankChoice() { return d.GetMultiTankChoice(); }
        public void SaveMultiTankChoice(DataTable dt) { d.SaveMultiTankChoice(dt); }
    }

    public partial class B_Config
    {
        public DataTable GetBucketParameter() { return d.GetBucketParameter(); }
    }

    public class B_BucketStockAdjust
    {
        private D_BucketStockAdjust d;
        public B_BucketStockAdjust() { d = new D_BucketStockAdjust(); }
        public B_BucketStockAdjust(string connectionString) { d = new D_BucketStockAdjust(connectionString); }
        public DataTable GetBucketStock() { return d.GetBucketStock(); }
        public void SaveBucketStockAdjustment(List<BucketStockAdjustmentModel> lt) { d.SaveBucketStockAdjustment(lt); }
    }
}
