using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FormSystem.DAL;
using FormSystem.DAL.AWS;
using FormSystem.Model;
using FormSystem.Model.AWS;

// 业务层：各方法直接转给 FormSystem.DAL 的 D_ 类
namespace FormSystem.BLL.AWS
{
    public class B_AppConfig
    {
        private D_AppConfig d;
        public B_AppConfig() { d = new D_AppConfig(); }
        public B_AppConfig(string connectionString) { d = new D_AppConfig(connectionString); }

        /// <summary>读取 t_SYS_AppConfig 全部配置到 Common.Veltevex.AppConfigList</summary>
        public void GetAppConfigList()
        {
            List<object> list = new List<object>();
            foreach (DataRow dr in d.GetAppConfig("").Rows)
            {
                list.Add(new ControllerModel.AppConfigModel
                {
                    id = int.Parse(dr["id"].ToString()),
                    GroupCode = dr["GroupCode"].ToString(),
                    ConfigItem = dr["ConfigItem"].ToString(),
                    ConfigTitle = dr["ConfigTitle"].ToString(),
                    ConfigValue = dr["ConfigValue"].ToString(),
                    SerialNumber = dr["SerialNumber"].ToString(),
                    LanguageWordCode = dr["LanguageWordCode"].ToString()
                });
            }
            Common.Veltevex.AppConfigList = list;
        }
    }

    public class B_OperationLog
    {
        private D_AppConfig d;
        public B_OperationLog() { d = new D_AppConfig(); }
        public B_OperationLog(string connectionString) { d = new D_AppConfig(connectionString); }
        public void AddOperationLogs(List<OperationLog> listOper, OperationLog operationlog) { d.AddOperationLogs(listOper, operationlog); }
    }

    public partial class B_Config
    {
        private D_Config d;
        public B_Config() { d = new D_Config(); }
        public B_Config(string connectionString) { d = new D_Config(connectionString); }
        public void ClearDatabase(List<string> ltTables) { d.ClearDatabase(ltTables); }
        public void ClearRemoteDatabase(List<string> ltTables) { d.ClearRemoteDatabase(ltTables); }
        public DataTable GetDefaultParameter() { return d.GetDefaultParameter(); }
        public void SaveDefaultParameter(DataTable dt, DataGridView dgv) { d.SaveDefaultParameter(dt, dgv); }
    }

    public partial class B_Formula
    {
        private D_Formula d;
        public B_Formula() { d = new D_Formula(); }
        public B_Formula(string connectionString) { d = new D_Formula(connectionString); }
        public DataTable GetFormula(string formulaGroupNo = "") { return d.GetFormula(formulaGroupNo); }
        public DataTable GetProcessEntryByFormula(string strWorkOrder, string isHighLowProcess = "") { return d.GetProcessEntryByFormula(strWorkOrder, isHighLowProcess); }
    }

    public partial class B_Reports
    {
        private D_Reports d;
        public B_Reports() { d = new D_Reports(); }
        public B_Reports(string connectionString) { d = new D_Reports(connectionString); }
        public DataTable GetMaterialStoring() { return d.GetMaterialStoring(); }
    }

    public class B_Shifts
    {
        private D_Shifts d;
        public B_Shifts() { d = new D_Shifts(); }
        public B_Shifts(string connectionString) { d = new D_Shifts(connectionString); }
        public DataTable GetShifts() { return d.GetShifts(); }
        public DataTable GetShiftEntry(string ShiftGuid) { return d.GetShiftEntry(ShiftGuid); }
        public bool isShiftExisting(string ShiftNo) { return d.isShiftExisting(ShiftNo); }
        public void AddShifts(ShiftsModel sm) { d.AddShifts(sm); }
        public bool CanBeDeleteShifts(string ShiftNo) { return d.CanBeDeleteShifts(ShiftNo); }
        public void DeleteShifts(string ShiftGuid) { d.DeleteShifts(ShiftGuid); }
        public void SetShiftDefault(string ShiftGuid, bool isDefault) { d.SetShiftDefault(ShiftGuid, isDefault); }
        public void SetShiftEffect(string ShiftGuid, bool isEffect) { d.SetShiftEffect(ShiftGuid, isEffect); }
        public bool isShiftNameExisting(string ShiftGuid, string ShiftName) { return d.isShiftNameExisting(ShiftGuid, ShiftName); }
        public void AddShiftEntry(ShiftsEntryModel sem) { d.AddShiftEntry(sem); }
        public void DeleteShiftEntry(string ShiftEntryID) { d.DeleteShiftEntry(ShiftEntryID); }
        public void SaveShiftEntry(List<ShiftsEntryModel> ShiftEntryList) { d.SaveShiftEntry(ShiftEntryList); }
    }

    public partial class B_Groups
    {
        private D_Shifts d;
        public B_Groups() { d = new D_Shifts(); }
        public B_Groups(string connectionString) { d = new D_Shifts(connectionString); }
        public DataTable GetGroups() { return d.GetGroups(); }
    }

    public partial class B_TanksConfig
    {
        private D_TanksConfig d;
        public B_TanksConfig() { d = new D_TanksConfig(); }
        public B_TanksConfig(string connectionString) { d = new D_TanksConfig(connectionString); }
        public DataTable GetTanks() { return d.GetTanks(); }
        public DataTable GetTanksForChannels() { return d.GetTanksForChannels(); }
        public DataTable GetChannels() { return d.GetChannels(); }
        public bool IsBucketNoExist(BucketsModel bm) { return d.IsBucketNoExist(bm); }
        public void AddBucketNo(BucketsModel bm) { d.AddBucketNo(bm); }
        public bool BucketNoCanBeDelete(string sid) { return d.BucketNoCanBeDelete(sid); }
        public void DeleteBucketNo(string sid) { d.DeleteBucketNo(sid); }
        public void SaveChannels(DataTable dt, DataGridView dgv) { d.SaveChannels(dt, dgv); }
    }

    public class B_MaterialAndTanks
    {
        private D_TanksConfig d;
        public B_MaterialAndTanks() { d = new D_TanksConfig(); }
        public B_MaterialAndTanks(string connectionString) { d = new D_TanksConfig(connectionString); }
        public DataTable GetMaterials(List<string> partClasses) { return d.GetMaterials(partClasses); }
        public bool CanBeDelete(string partNo) { return d.PartNoCanBeDelete(partNo); }
        public bool IsPartNoExist(string partNo) { return d.IsPartNoExist(partNo); }
        public void AddPart(string partNo, string partName, string partClass, string units, decimal unitBarcodeWeight, int usefulLife, string notes, string creator) { d.AddPart(partNo, partName, partClass, units, unitBarcodeWeight, usefulLife, notes, creator); }
        public void SaveParts(DataTable dt, DataGridView dgv) { d.SaveParts(dt, dgv); }
        public DataTable GetBuckets() { return d.GetBuckets(); }
        public bool IsBucketGroupExist(string sid, string bucketGroup, string partNo) { return d.IsBucketGroupExist(sid, bucketGroup, partNo); }
        public void UpdateTanksMaterial(string sid, string partNo) { d.UpdateTanksMaterial(sid, partNo); }
        public void UpdateBucketGroup(string sid, string bucketGroup) { d.UpdateBucketGroup(sid, bucketGroup); }
    }

    public partial class B_MainForm
    {
        private D_MainForm d;
        public B_MainForm() { d = new D_MainForm(); }
        public B_MainForm(string connectionString) { d = new D_MainForm(connectionString); }
        public DataTable GetWorkingParameter(string WorkOrderNo) { return d.GetWorkingParameter(WorkOrderNo); }
        public void UpdateWorkingParameter(List<FormulaEntryModel> list) { d.UpdateWorkingParameter(list); }
    }

    public class B_WorkOrder
    {
        private D_WorkOrder d;
        public B_WorkOrder() { d = new D_WorkOrder(); }
        public B_WorkOrder(string connectionString) { d = new D_WorkOrder(connectionString); }
        public DataTable GetWorkOrder(string ProductNo, DateTime? DateF, DateTime? DateT, List<string> ltState, bool isDefault) { return d.GetWorkOrder(ProductNo, DateF, DateT, ltState, isDefault); }
        public int ImportWorkOrder(DataTable dt) { return d.ImportWorkOrder(dt); }
        public bool CheckBucketMaterial(WorkOrderModel wom) { return d.CheckBucketMaterial(wom); }
        public void AddWorkOrder(WorkOrderModel wom) { d.AddWorkOrder(wom); }
        public bool CanBeDeleteWorkOrder(string ID) { return d.CanBeDeleteWorkOrder(ID); }
        public void DeleteWorkOrder(string ID) { d.DeleteWorkOrder(ID); }
        public int CanBeModifyTargetBatchNum(WorkOrderModel wom) { return d.CanBeModifyTargetBatchNum(wom); }
        public bool isTargetBatchNumOK(WorkOrderModel wom) { return d.isTargetBatchNumOK(wom); }
        public void UpdateWorkOrder(WorkOrderModel wom) { d.UpdateWorkOrder(wom); }
        public void UpdateWorkOrderSort(int id1, int id2, int SortID1, int SortID2) { d.UpdateWorkOrderSort(id1, id2, SortID1, SortID2); }
        public bool CanBeEndWorkOrder(string strWorkOrderNo) { return d.CanBeEndWorkOrder(strWorkOrderNo); }
        public void EndWorkOrder(string strWorkOrderNo) { d.EndWorkOrder(strWorkOrderNo); }
        public DataTable GetWorkOrderFormula(string WorkOrderNo) { return d.GetWorkOrderFormula(WorkOrderNo); }
    }
}

namespace FormSystem.BLL
{
    public class B_Common
    {
        private D_Common d;
        public B_Common() { d = new D_Common(); }
        public B_Common(string connectionString) { d = new D_Common(connectionString); }
        public bool UpdateBasicDataChange() { return d.UpdateBasicDataChange(); }
    }

    public class B_WordBank
    {
        private D_WordBank d;
        public B_WordBank() { d = new D_WordBank(); }
        public B_WordBank(string connectionString) { d = new D_WordBank(connectionString); }
        public DataTable GetWords(string WordClassCode, int TypeCode) { return d.GetWords(WordClassCode, TypeCode); }
        public DataTable GetMultiLanguageWords(string FormName) { return d.GetMultiLanguageWords(FormName); }
    }
}

namespace FormSystem.BLL.Forms
{
    public class B_Rpt_DataCollection
    {
        private FormSystem.DAL.Forms.D_Rpt_DataCollection d;
        public B_Rpt_DataCollection() { d = new FormSystem.DAL.Forms.D_Rpt_DataCollection(); }
        public B_Rpt_DataCollection(string connectionString) { d = new FormSystem.DAL.Forms.D_Rpt_DataCollection(connectionString); }
        public DataTable GetCurveValues(string sAttributeID, string WorkOrderNo, string Batch, bool isuserMysql = false) { return d.GetCurveValues(sAttributeID, WorkOrderNo, Batch, isuserMysql); }
        public DataTable GetConstantTemperatureSettingTime(string WorkOrderNo, string Batch) { return d.GetConstantTemperatureSettingTime(WorkOrderNo, Batch); }
        public DataTable GetFormulaNoByWorkOrderNo(string WorkOrderNo1, string WorkOrderNo2) { return d.GetFormulaNoByWorkOrderNo(WorkOrderNo1, WorkOrderNo2); }
    }

    public partial class B_Rpt_WorkOrderBatch
    {
        private FormSystem.DAL.Forms.D_Rpt_WorkOrderBatch d;
        public B_Rpt_WorkOrderBatch() { d = new FormSystem.DAL.Forms.D_Rpt_WorkOrderBatch(); }
        public B_Rpt_WorkOrderBatch(string connectionString) { d = new FormSystem.DAL.Forms.D_Rpt_WorkOrderBatch(connectionString); }
    }
}
