/*
 * Reads and writes recipe data held in SQL Server tables: formula headers in t_MFG_Formula,
 * material entries in t_MFG_FormulaEntry, process steps in t_MFG_FormulaProcess, blowdown routing
 * and formula groups. Each statement is built as text, and most text values are quoted through
 * SqlText. Veltevex settings steer the SQL: IntegratedDbMode adds Corp and machine filters and
 * columns, and UseHighMixerControl picks the high-mixer routing procedure and step rules. Changes
 * that span several statements are queued in a list and passed to _db.ExecuteSqlTran or
 * ExecuteSqlTran_1 in one call. Adding or deleting an entry adjusts MaterialTotalWeight and
 * rebuilds routing. Imports compare incoming entries with stored ones through GetAddFormulaEntry,
 * GetUptFormulaEntry and GetDelFormulaEntry before applying them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using dbHelper;
using FormSystem.Model;
using FormSystem.Model.AWS;
using Common;
using System.Windows.Forms;
using System.Linq;

namespace FormSystem.DAL.AWS
{
    public class D_Formula
    {
        /// <summary>
        /// _db runs every SQL statement this class builds; _wb is called only from
        /// GetProcessConfig, to probe the language setup before it chooses how to read config
        /// names.
        /// </summary>
        private DB _db;
        private D_WordBank _wb;
        private D_WordBank_XML _wbx;
        /// <summary>
        /// The parameterless form creates each helper with its own default constructor.
        /// </summary>
        public D_Formula()
        {
            _db = new DB();
            _wb = new D_WordBank();
            _wbx = new D_WordBank_XML();
        }
        /// <summary>
        /// Hands the same connection string to all three helpers, so each one is pointed at the
        /// same given connection.
        /// </summary>
        public D_Formula(string connectionString)
        {
            _db = new DB(connectionString);
            _wb = new D_WordBank(connectionString);
            _wbx = new D_WordBank_XML(connectionString);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(object value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal in the SQL
            // built below: a'b becomes a''b. Any object is turned into text first, so numbers pass
            // through unchanged. Null stays null, and string.Format writes null as nothing, so
            // '{0}' then becomes the empty literal ''.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #region Formula
        /// <summary>
        /// 获取配方信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetFormula(string formulaGroupNo = "")
        {
            // The catch block rethrows with a bare throw, so the original exception and its stack
            // trace reach the caller unchanged. The query methods below use the same pattern,
            // except GetProcessConfigSnByID, which has no try block.
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Both branches select the same columns, with P, I, D and the rotating-speed
                // limits forced to 0 when null. Only valid rows (ValidFlag=1) are returned.
                if (!Veltevex.IntegratedDbMode)
                {
                    strSql.Append("select [GUID],FormulaCode,FormulaName,FormulaVersion,MaterialTotalWeight,MachineCode,ProcCode,CreateTime,UpdateTime,ReviewState,ReviewTime ");
                    strSql.Append(" ,isnull([P],0) [P],isnull([I],0) [I],isnull([D],0) [D],isnull([MinRotatingSpeed],0) [MinRotatingSpeed],isnull([MaxRotatingSpeed],0) [MaxRotatingSpeed] ,FormulaGroupNo from t_MFG_Formula where ValidFlag=1");
                    // A blank or whitespace group number means no group filter. The clause starts
                    // with a space because Append above adds no line break.
                    if (!string.IsNullOrWhiteSpace(formulaGroupNo))
                    {
                        strSql.AppendLine(string.Format(" and FormulaGroupNo = '{0}' ", SqlText(formulaGroupNo)));
                    }
                }
                else
                {
                    strSql.AppendLine(" select [GUID],FormulaCode,FormulaName,FormulaVersion,MaterialTotalWeight,MachineCode,ProcCode,CreateTime,UpdateTime,ReviewState,ReviewTime");
                    strSql.AppendLine(" ,isnull([P],0) [P],isnull([I],0) [I],isnull([D],0) [D],isnull([MinRotatingSpeed],0) [MinRotatingSpeed],isnull([MaxRotatingSpeed],0) [MaxRotatingSpeed] ,FormulaGroupNo from t_MFG_Formula where ValidFlag=1");
                    // Integrated mode narrows the list to the Veltevex.BU_Code corp and the
                    // Veltevex.MachineID machine.
                    strSql.AppendLine(string.Format(" and Corp='{0}' and MachineCode={1}", Veltevex.BU_Code, Veltevex.MachineID));
                    if (!string.IsNullOrWhiteSpace(formulaGroupNo))
                    {
                        strSql.AppendLine(string.Format(" and FormulaGroupNo = '{0}' ", SqlText(formulaGroupNo)));
                    }
                }
                return _db.ExecuteDataTable(strSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取工单配方信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetFormula2(string formulaGroupNo = "")
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    // Only formulas with ReviewState=1 are listed here; VerifyFormula is the
                    // method in this class that sets that state. The review, PID and speed columns
                    // that GetFormula returns are left out.
                    strSql.AppendLine("select [GUID],FormulaCode,FormulaName,FormulaVersion,MaterialTotalWeight,MachineCode,ProcCode,CreateTime,UpdateTime,FormulaGroupNo from t_MFG_Formula where ValidFlag=1 and ReviewState=1");
                    if (!string.IsNullOrWhiteSpace(formulaGroupNo)) strSql.AppendLine(string.Format(" and FormulaGroupNo = '{0}' ", SqlText(formulaGroupNo)));
                }
                else
                {
                    strSql.AppendLine(" select [GUID],FormulaCode,FormulaName,FormulaVersion,MaterialTotalWeight,MachineCode,ProcCode,CreateTime,UpdateTime ,FormulaGroupNo from t_MFG_Formula");
                    strSql.AppendLine(" where ValidFlag=1 and ReviewState=1");
                    // Same corp and machine narrowing as GetFormula, with the same optional group
                    // filter.
                    strSql.AppendLine(string.Format(" and Corp='{0}' and MachineCode={1} ", Veltevex.BU_Code, Veltevex.MachineID));
                    if (!string.IsNullOrWhiteSpace(formulaGroupNo)) strSql.AppendLine(string.Format(" and FormulaGroupNo = '{0}' ", SqlText(formulaGroupNo)));
                }
                return _db.ExecuteDataTable(strSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 检查配方动力单元
        /// </summary>
        /// <param name="fm"></param>
        public int CheckFormulaProcess(FormulaModel fm)
        {
            try
            {
                // Runs three checks in order and returns the code of the first one that fails: 1
                // when the last step has the wrong action, 2 when an IN2 entry uses a scale marked
                // P, 3 when step numbers have a gap, and 0 when all pass.
                StringBuilder sbSql = new StringBuilder();
                // Takes the ConfigSN of the action on the highest-SN step. Under high-mixer
                // control, low-mixer steps are ignored, so the last high-mixer step decides. A
                // formula with no steps gives null and skips this check.
                sbSql.AppendLine(" select top 1 t2.ConfigSN from t_MFG_FormulaProcess t1 left join t_MFG_ProcessConfig t2 on t1.ActionID=t2.id");
                sbSql.AppendLine(string.Format(" where MFormulaGUID='{0}'", SqlText(fm.GUID)));
                if (Veltevex.UseHighMixerControl) sbSql.AppendLine(" and t1.IsLowMixer = 0");
                sbSql.AppendLine(" order by SN desc");
                object obj = _db.ExecuteScalar(sbSql.ToString());
                if (obj != null)
                {
                    // The final step must carry ConfigSN 10, or 25 under high-mixer control;
                    // anything else returns 1.
                    if (!Veltevex.UseHighMixerControl)
                    {
                        if (obj.ToString() != "10") return 1;
                    }
                    else
                    {
                        if (obj.ToString() != "25") return 1;
                    }

                }
                sbSql.Clear();
                // Collects the distinct scale numbers used by entries whose process step has
                // ConfigCode IN2.
                sbSql.AppendFormat("select distinct t2.ScaleNo from t_MFG_FormulaProcess t1 left join t_MFG_FormulaEntry t2 on t1.id=t2.ProcessID where t1.MFormulaGUID='{0}' and ConfigCode='IN2'", SqlText(fm.GUID));
                DataTable dt = _db.ExecuteDataTable(sbSql.ToString());
                if (dt.Rows.Count > 0)
                {
                    // The first three characters of Veltevex.ScaleType are matched to scales 1 to
                    // 3, and any missing character defaults to P. Example: "AP" gives {A, P, P},
                    // so an IN2 entry on scale 2 or 3 returns 2, while one on scale 1 passes.
                    string strScaleType = Veltevex.ScaleType.ToString();
                    string[] arrScaleType = new string[3] { "P", "P", "P" };
                    if (strScaleType.Length > 0) arrScaleType[0] = strScaleType.Substring(0, 1);
                    if (strScaleType.Length > 1) arrScaleType[1] = strScaleType.Substring(1, 1);
                    if (strScaleType.Length > 2) arrScaleType[2] = strScaleType.Substring(2, 1);
                    foreach (DataRow dr in dt.Rows)
                    {
                        switch (dr["ScaleNo"].ToString())
                        {
                            case "1":
                                if (arrScaleType[0] == "P") return 2;
                                break;
                            case "2":
                                if (arrScaleType[1] == "P") return 2;
                                break;
                            case "3":
                                if (arrScaleType[2] == "P") return 2;
                                break;
                        }
                    }
                }
                //检查pdca，配方顺序号不连续
                sbSql.Clear();
                // Finds any SN whose successor is absent, unless that successor is one past the
                // maximum. Example: SNs 1, 2, 4 give successors 2, 3, 5. 3 is missing and is not
                // 5, so 3 is returned. Only gaps between existing numbers count, so 2, 3, 4 with
                // no 1 passes.
                sbSql.AppendLine("select SN+1 from t_MFG_FormulaProcess ");
                sbSql.AppendLine(string.Format("where MFormulaGUID = '{0}'", SqlText(fm.GUID)));
                sbSql.AppendLine(string.Format("and SN + 1 not in (select SN from t_MFG_FormulaProcess where MFormulaGUID = '{0}')", SqlText(fm.GUID)));
                sbSql.AppendLine(string.Format("and SN+1 <> (select max(SN) + 1 from t_MFG_FormulaProcess where MFormulaGUID = '{0}')", SqlText(fm.GUID)));
                obj = _db.ExecuteScalar(sbSql.ToString());
                if (obj != null)
                {
                    return 3;
                }
                else
                    return 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 验证配方
        /// </summary>
        /// <param name="fm"></param>
        public void VerifyFormula(FormulaModel fm)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Toggles the review flag: 1 becomes 0, and 0, null or any other value becomes 1.
                // ReviewTime is stamped with the server clock either way, so two calls restore the
                // state but not the time.
                strSql.AppendFormat("update t_MFG_Formula set ReviewState=CASE ReviewState WHEN 1 THEN 0 ELSE 1 END,ReviewTime=getdate() where [GUID]='{0}'", SqlText(fm.GUID));
                _db.ExecuteNonQuery(strSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 配方进料配置切换
        /// </summary>
        /// <param name="ProcessID"></param>
        /// <param name="ConfigCode"></param>
        public void SwitchFeedType(string ProcessID, string ConfigCode)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Sets both the step's ConfigCode and its ActionID from the group A config row
                // with that code, so the two stay matched. With no such config row the UPDATE ...
                // FROM matches nothing and the step is left as it was. A non-numeric ProcessID
                // fails in int.Parse before any SQL runs.
                strSql.AppendFormat("update t_MFG_FormulaProcess set ConfigCode='{0}',ActionID=t1.id from t_MFG_ProcessConfig t1 where t1.ConfigGroup='A' and t1.ConfigCode='{1}' and t_MFG_FormulaProcess.id={2}", SqlText(ConfigCode), SqlText(ConfigCode), int.Parse(ProcessID));
                _db.ExecuteNonQuery(strSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取平台配置顺序号
        /// </summary>
        /// <param name="PlatformID"></param>
        /// <returns></returns>
        public int GetPlatformConfigSN(int PlatformID)
        {
            try
            {
                // Reads the ConfigSN of one t_MFG_ProcessConfig row by id and parses its text as
                // an int.
                return int.Parse(_db.ExecuteScalar(string.Format("select ConfigSN from t_MFG_ProcessConfig where id={0}", PlatformID)).ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 判断配方是否重复
        /// </summary>
        /// <param name="fm"></param>
        /// <returns></returns>
        public bool isFormulaExisting(FormulaModel fm)
        {
            try
            {
                if (!Veltevex.IntegratedDbMode)
                {
                    // Counts matching codes on any row, valid or not, so a code still held by an
                    // invalidated formula counts as taken.
                    return int.Parse(_db.ExecuteScalar("select COUNT(FormulaCode) from t_MFG_Formula where FormulaCode='" + SqlText(fm.FormulaCode) + "'").ToString()) > 0;
                }
                else
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.AppendLine(string.Format("select COUNT(FormulaCode) from t_MFG_Formula where FormulaCode='{0}'", SqlText(fm.FormulaCode)));
                    // Integrated mode narrows the count to the current corp and machine, so the
                    // same code can exist for another machine.
                    strSql.AppendLine(string.Format(" and Corp='{0}' and  MachineCode={1}", Veltevex.BU_Code, Veltevex.MachineID));
                    return int.Parse(_db.ExecuteScalar(strSql.ToString()).ToString()) > 0;
                }
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 添加配方
        /// </summary>
        /// <param name="fm"></param>
        public void AddFormula(FormulaModel fm)
        {
            try
            {
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    // The formula code is written into both ProductNo and FormulaCode. The new
                    // GUID uses format N, 32 hex digits with no hyphens, the same shape that
                    // CopyFormula and AddFormulaByImport produce.
                    sbSql.AppendFormat("INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,MachineCode,ProcCode,FormulaGroupNo) VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')",
                        Guid.NewGuid().ToString("N"), SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), SqlText(fm.MachineCode), SqlText(fm.ProcCode), SqlText(fm.FormulaGroupNo));
                    strSqlList.Add(sbSql.ToString());
                }
                else
                {
                    // Integrated mode also stores Veltevex.BU_Code in Corp, and that is what lets
                    // GetFormula and the other integrated queries find the row later.
                    sbSql.AppendFormat("INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,MachineCode,ProcCode,Corp,FormulaGroupNo) VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}')",
                        Guid.NewGuid().ToString("N"), SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), SqlText(fm.MachineCode), SqlText(fm.ProcCode), Veltevex.BU_Code, SqlText(fm.FormulaGroupNo));
                    strSqlList.Add(sbSql.ToString());
                }
                sbSql.Clear();
                // The single insert still goes through ExecuteSqlTran, the same call the
                // multi-statement batches below use.
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 是否允许删除配方
        /// </summary>
        /// <param name="fm"></param>
        /// <returns></returns>
        public bool CanBeDeleteFormula(FormulaModel fm)
        {
            // True only when no work order refers to this formula GUID; any count above zero
            // blocks deletion.
            try
            {
                //检查配方是否已产生过工单
                return int.Parse(_db.ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder where FormulaGUID='" + SqlText(fm.GUID) + "'").ToString()) <= 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 删除配方
        /// </summary>
        /// <param name="fm"></param>
        public void DeleteFormula(FormulaModel fm)
        {
            try
            {
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                // Statements are queued children first: blowdown routing, then entries, then
                // process steps, then the formula row itself. All of them run together in the one
                // ExecuteSqlTran call at the end.
                string formulaGuid = SqlText(fm.GUID);
                //删除配方blowdown及blowdown参数
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaBlowdownRouting WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方参数
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaEntry WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方工艺
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaProcess WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方
                sbSql.AppendFormat("DELETE FROM t_MFG_Formula WHERE [GUID]='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                // With AllowDeleteFormula set to "2", work-order data goes too. Each of the
                // deletes below finds its rows through the WorkOrderNo values still held in
                // t_MFG_WorkOrder, so the work-order rows themselves are deleted last. If they
                // were removed earlier, the later subqueries would match nothing.
                sbSql.Clear();
                //删除配方关联数据
                if(Veltevex.AllowDeleteFormula=="2")
                {
                    //配方中存在的配方工单相关数据进行删除
                    sbSql.AppendFormat("delete from t_MFG_WeighingRecord where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WeighingRecordBarcode where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WorkOrderCompletionBarcode where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_ProcessDataCollection where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_ProcessTypeRecord where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WeighingRecheckRecord where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WorkOrderFormula where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WorkOrderBlowdownRouting where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WorkOrderProcess where WorkOrderNo in (select WorkOrderNo from t_MFG_WorkOrder where FormulaGUID='{0}')", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat("delete from t_MFG_WorkOrder where FormulaGUID='{0}'", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                }
                // Any other AllowDeleteFormula value leaves work orders and their records in
                // place; only the formula's own rows are removed.
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 删除配方（旧）
        /// </summary>
        /// <param name="fm"></param>
        public void DeleteFormulaOld(FormulaModel fm)
        {
            try
            {
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                // Queues the same four deletes as DeleteFormula, in the same child-first order,
                // but never touches work-order data, whatever AllowDeleteFormula holds.
                string formulaGuid = SqlText(fm.GUID);
                //删除配方blowdown及blowdown参数
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaBlowdownRouting WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方参数
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaEntry WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方工艺
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaProcess WHERE MFormulaGUID='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //删除配方
                sbSql.AppendFormat("DELETE FROM t_MFG_Formula WHERE [GUID]='{0}'", formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        #endregion

        #region Formula
        /// <summary>
        /// 通过指定配方的GUID获取配方参数
        /// </summary>
        /// <param name="fepm"></param>
        /// <returns></returns>
        public DataTable GetFormulaEntryParam(FormulaEntryModel fepm)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                string strIntegratedPrefix = Veltevex.IntegratedDbMode ? string.Empty : "Tanks.";
                // Lists the formula's entries with the part name from t_BAS_Parts. The left join
                // keeps an entry whose MaterialNo has no part, with a null PartName. StepNo comes
                // back as text.
                sbSql.AppendLine(" select t1.id,MFormulaGUID,MaterialNo,PartName,ScaleNo,MaterialWeight,CAST(StepNo as varchar) StepNo,Speed1,DropDiff,Tolerance,Inch,WeighingSequenceNo,t1.UpdateTime,t1.CreateTime");
                sbSql.AppendFormat(" from t_MFG_FormulaEntry t1 left join t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo where MFormulaGUID='{1}'", strIntegratedPrefix, SqlText(fepm.MFormulaGUID));
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 通过指定配方编号获取配方参数
        /// </summary>
        /// <param name="FormulaCode"></param>
        /// <returns></returns>
        public DataTable GetFormulaEntryParam(string FormulaCode)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // This overload finds the entries by formula code, through t_MFG_Formula.
                // MaterialWeight and StepNo are cast to varchar so that the import comparisons in
                // GetAddFormulaEntry, GetUptFormulaEntry and GetDelFormulaEntry can read them with
                // Field<string> and compare them with the text of the incoming values.
                if (!Veltevex.IntegratedDbMode)
                {
                    sbSql.Append(" select t1.id,t1.MFormulaGUID,t1.MaterialNo,PartName,t1.ScaleNo,CAST(t1.MaterialWeight as varchar) MaterialWeight,CAST(t1.StepNo as varchar) StepNo,t1.Speed1,t1.DropDiff,t1.Tolerance,Inch,t1.WeighingSequenceNo, ");
                    sbSql.Append(" t1.UpdateTime,t1.CreateTime from t_MFG_FormulaEntry t1 ");
                    sbSql.Append(" left join t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo ");
                    sbSql.Append(" left join [t_MFG_Formula] t3 on t3.GUID=t1.MFormulaGUID ");
                    sbSql.AppendFormat("where t3.[FormulaCode]='{0}'", SqlText(FormulaCode));
                }
                else
                {
                    sbSql.Append(" select t1.id,t1.MFormulaGUID,t1.MaterialNo,PartName,t1.ScaleNo,CAST(t1.MaterialWeight as varchar) MaterialWeight,CAST(t1.StepNo as varchar) StepNo,t1.Speed1,t1.DropDiff,t1.Tolerance,Inch,t1.WeighingSequenceNo, ");
                    sbSql.Append(" t1.UpdateTime,t1.CreateTime from t_MFG_FormulaEntry t1 ");
                    // Integrated mode reads part names from the LineInventory database and limits
                    // the formula to the current corp and machine.
                    sbSql.Append(" left join LineInventory.dbo.t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo ");
                    sbSql.Append(" left join [t_MFG_Formula] t3 on t3.GUID=t1.MFormulaGUID ");
                    sbSql.AppendFormat("where t3.[FormulaCode]='{0}' ", SqlText(FormulaCode));
                    sbSql.AppendLine(string.Format(" and t3.Corp='{0}'  and t3.MachineCode={1}", Veltevex.BU_Code, Veltevex.MachineID));
                }
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// Returns the distinct channel types of this machine's channels whose bucket holds the
        /// material.
        /// </summary>
        public DataTable GetScaleType(string pn)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                string strIntegratedPrefix = Veltevex.IntegratedDbMode ? string.Empty : "Tanks.";
                sbSql.AppendLine(" select distinct ChannelType from  t_BAS_Buckets t1 ");
                sbSql.AppendLine(" left join  t_BAS_MachineChannels t2 on t1.id=t2.BucketID");
                sbSql.AppendFormat(" where MaterialNo='{0}' and MachineID={1}", SqlText(pn), Veltevex.MachineID);
                if (Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and t2.Corp='{0}'", Veltevex.BU_Code));
                DataTable dt = _db.ExecuteDataTable(sbSql.ToString());
                if (!(dt.Rows.Count > 0))
                {
                    // When no channel matches, a one-row table with ChannelType 0 is returned
                    // instead of an empty one, so callers can always read row 0.
                    dt = _db.ExecuteDataTable("select 0 ChannelType");
                }
                return dt;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 判断配方参数是否已存在
        /// </summary>
        /// <param name="fem"></param>
        /// <returns></returns>
        public bool IsExistFormulaEntry(FormulaEntryModel fem)
        {
            try
            {
                // Counts valid entries with the same formula, step, scale and material; any count
                // above zero means a duplicate.
                return int.Parse(_db.ExecuteScalar(string.Format("select COUNT(id) from t_MFG_FormulaEntry where MFormulaGUID='{0}' and StepNo={1} and ScaleNo={2} and MaterialNo='{3}' and ValidFlag=1", SqlText(fem.MFormulaGUID), fem.StepNo, fem.ScaleNo, SqlText(fem.MaterialNo))).ToString()) > 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 添加配方参数
        /// </summary>
        /// <param name="fem"></param>
        public void AddFormulaEntry(FormulaEntryModel fem)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                string scaleNo = string.Empty;
                string strIntegratedPrefix = Veltevex.IntegratedDbMode ? string.Empty : "Tanks.";
                // A scale entry (ScaleNo above 0) looks up the enabled channel whose bucket holds
                // this material, on this machine and channel type. A manual entry (ScaleNo 0), or
                // no match, leaves scaleNo empty.
                if (fem.ScaleNo > 0)
                {
                    sbSql.AppendLine("select t2.ChannelNo from t_BAS_Buckets t1 left join t_BAS_MachineChannels t2 on t1.id=t2.BucketID and t2.IsEnabled=1 ");
                    sbSql.AppendFormat(" where t2.MachineID={0} and t2.ChannelType={1} and t1.MaterialNo='{2}'", Veltevex.MachineID, fem.ScaleNo, SqlText(fem.MaterialNo));
                    if(Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and t2.Corp='{0}'", Veltevex.BU_Code));
                    object obj = _db.ExecuteScalar(sbSql.ToString());
                    if (obj != null) scaleNo = obj.ToString();
                    sbSql.Clear();
                }
                List<string> strSqlList = new List<string>();
                string formulaGuid = SqlText(fem.MFormulaGUID);
                // The entry is inserted with weight and step only. The dosing parameters are
                // filled by the next statement, which must run after this insert to find the new
                // row.
                sbSql.AppendFormat("insert into t_MFG_FormulaEntry(MFormulaGUID,ScaleNo,MaterialNo,MaterialWeight,StepNo) values('{0}',{1},'{2}',{3},{4})", formulaGuid, fem.ScaleNo, SqlText(fem.MaterialNo), fem.MaterialWeight, fem.StepNo);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                // Copies Speed1, Speed2, DropDiff, Tolerance and Inch from the machine parameter
                // whose ScaleNo key is the entry's scale number, plus "-channel" when a channel
                // was found. Example: scale 2 on channel 5 looks up "2-5"; scale 2 with no channel
                // looks up "2". Only this formula's entries whose Speed1 is still null are
                // changed, so rows that already have parameters keep them.
                if (!Veltevex.IntegratedDbMode)
                {
                    sbSql.AppendLine(" update t_MFG_FormulaEntry set Speed1=t1.Speed1,Speed2=t1.Speed2,DropDiff=t1.DropDiff,Tolerance=t1.Tolerance,Inch=t1.Inch");
                    sbSql.AppendLine(string.Format(" from t_BAS_MachineParameter t1 where t1.ScaleNo=CAST(t_MFG_FormulaEntry.ScaleNo as varchar)+'{1}' and MFormulaGUID='{0}' and t_MFG_FormulaEntry.Speed1 is null", formulaGuid, string.IsNullOrEmpty(scaleNo) ? scaleNo : string.Format("-{0}", scaleNo)));
                }
                else
                {
                    sbSql.AppendLine(" update t_MFG_FormulaEntry set Speed1=t1.Speed1,Speed2=t1.Speed2,DropDiff=t1.DropDiff,Tolerance=t1.Tolerance,Inch=t1.Inch");
                    sbSql.AppendLine(string.Format(" from t_BAS_MachineParameter t1 where  t1.ScaleNo=CAST(t_MFG_FormulaEntry.ScaleNo as varchar)+'{1}' and MFormulaGUID='{0}' and t_MFG_FormulaEntry.Speed1 is null", formulaGuid, string.IsNullOrEmpty(scaleNo) ? scaleNo : string.Format("-{0}", scaleNo)));
                    // Integrated mode also restricts the parameter row to the current corp and
                    // machine.
                    sbSql.AppendLine(string.Format(" and t1.Corp='{0}' and t1.MachineID={1} ", Veltevex.BU_Code, Veltevex.MachineID));
                }
                strSqlList.Add(sbSql.ToString());
                //生成blowdown路由
                if (!Veltevex.UseHighMixerControl)
                {
                    // The blowdown routing procedure is queued after the insert and the parameter
                    // update, so it runs once the new entry exists. High-mixer control picks
                    // p_CreateHighFormulaBlowdownRouting instead.
                    sbSql.Clear();
                    sbSql.AppendFormat("exec p_CreateFormulaBlowdownRouting '{0}'", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                }
                else
                {
                    sbSql.Clear();
                    sbSql.AppendFormat("exec p_CreateHighFormulaBlowdownRouting '{0}'", formulaGuid);
                    strSqlList.Add(sbSql.ToString());
                }
                //更新总重量
                sbSql.Clear();
                // Adds this entry's weight to the running total, treating a null total as 0.
                // Example: a null total plus 2.5 gives 2.5, and a further 1.5 gives 4.0.
                // DelFormulaEntry subtracts the same way, so the two keep the total adjusted
                // without a full re-sum.
                sbSql.AppendFormat("update t_MFG_Formula set MaterialTotalWeight=ISNULL(MaterialTotalWeight,0)+{0} where [GUID]='{1}'", fem.MaterialWeight, formulaGuid);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 删除配方参数
        /// </summary>
        /// <param name="fem"></param>
        public void DelFormulaEntry(FormulaEntryModel fem)
        {
            try
            {
                // Reads the stored row before anything is deleted, because the renumbering below
                // depends on its scale and step. A missing id gives ScaleNo -1, StepNo 0 and an
                // empty GUID.
                DataTable dt = _db.ExecuteDataTable("select MFormulaGUID,ScaleNo,StepNo from t_MFG_FormulaEntry where id=" + fem.id);
                int intScaleNo = dt.Rows.Count > 0 ? int.Parse(dt.Rows[0]["ScaleNo"].ToString()) : -1;
                int intStepNo = dt.Rows.Count > 0 ? int.Parse(dt.Rows[0]["StepNo"].ToString()) : 0;
                string strGUID = dt.Rows.Count > 0 ? dt.Rows[0]["MFormulaGUID"].ToString() : "";
                // Entries fall into two groups for step numbering: manual ones with ScaleNo 0 and
                // scale ones with ScaleNo above 0. A ScaleNo of -1 falls into the scale group.
                string scaleNoFilter = intScaleNo == 0 ? "ScaleNo=0" : "ScaleNo>0";
                //判断同个工步是否存在称量或物料
                int intCount = int.Parse(_db.ExecuteScalar("select count(id) from t_MFG_FormulaEntry where MFormulaGUID='" + strGUID + "' and " + scaleNoFilter + " and StepNo=" + intStepNo).ToString());
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                //先删除配方配料
                sbSql.AppendFormat("DELETE FROM t_MFG_FormulaEntry WHERE id={0}", fem.id);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //判断同个工步是否存在称量或物料
                if (intCount == 1)
                {
                    // A count of 1 means this entry is the only one in its step and group. The
                    // step then becomes empty, so every later step shifts down by one. Manual
                    // entries pair with process steps coded IN0, scale entries with IN1.
                    string strConfigCode = intScaleNo == 0 ? "IN0" : "IN1";
                    //后面的工步顺序号向前一个顺序号
                    //1.更新称量、物料
                    sbSql.AppendFormat("update t_MFG_FormulaEntry set StepNo=StepNo-1 where MFormulaGUID='{0}' and {1} and StepNo>{2}", strGUID, scaleNoFilter, intStepNo);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    //2.更新工艺工步
                    sbSql.AppendFormat("update t_MFG_FormulaProcess set StepNo=StepNo-1 where MFormulaGUID='{0}' and ConfigCode='{1}' and StepNo>{2}", strGUID, strConfigCode, intStepNo);
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                    //3.更新配方参数的工艺对应关系
                    if (intScaleNo == 0)
                    {
                        // Re-links each shifted entry to the process row that now has its step
                        // number. Example: with steps 1, 2, 3 and step 2 emptied, the entries and
                        // IN1 steps at 3 become 2. The entries at step 2 and above then take the
                        // id of the IN1 process now at step 2.
                        sbSql.AppendFormat("update t_MFG_FormulaEntry set ProcessID=t1.id from (select id,StepNo from t_MFG_FormulaProcess where MFormulaGUID='{0}' and ConfigCode='IN0') t1 where MFormulaGUID='{1}' and ScaleNo=0 and t_MFG_FormulaEntry.StepNo>={2} and t_MFG_FormulaEntry.StepNo=t1.StepNo", strGUID, strGUID, intStepNo);
                    }
                    else
                    {
                        sbSql.AppendFormat("update t_MFG_FormulaEntry set ProcessID=t1.id from (select id,StepNo from t_MFG_FormulaProcess where MFormulaGUID='{0}' and ConfigCode='IN1') t1 where MFormulaGUID='{1}' and ScaleNo>0 and t_MFG_FormulaEntry.StepNo>={2} and t_MFG_FormulaEntry.StepNo=t1.StepNo", strGUID, strGUID, intStepNo);
                    }
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                }


                //生成blowdown路由
                sbSql.AppendFormat(Veltevex.UseHighMixerControl ? "exec p_CreateHighFormulaBlowdownRouting '{0}'" : "exec p_CreateFormulaBlowdownRouting '{0}'", SqlText(fem.MFormulaGUID));
                // Routing is rebuilt whether or not steps were renumbered.
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //更新总重量
                sbSql.AppendFormat("update t_MFG_Formula set MaterialTotalWeight=ISNULL(MaterialTotalWeight,0)-{0} where [GUID]='{1}'", fem.MaterialWeight, SqlText(fem.MFormulaGUID));
                // Subtracts the weight passed in fem, not the stored one, so the caller must
                // supply the entry's real weight. GetDelFormulaEntry fills it from the stored row
                // on the import path.
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);

            }
            catch
            { throw; }
        }
        /// <summary>
        /// 保存配方参数
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dgv"></param>
        /// <param name="strGuid"></param>
        public void SaveFormulaEntry(DataTable dt, DataGridView dgv, string strGuid)
        {
            try
            {
                // The where 1=0 query returns no rows; it only names the table and columns that
                // SaveDgvChg maps the edited DataTable onto. The total is recomputed afterwards,
                // so it reflects whatever the grid changed.
                _db.SaveDgvChg("select id,MFormulaGUID,MaterialNo,ScaleNo,MaterialWeight,StepNo,Speed1,DropDiff,Tolerance,Inch,WeighingSequenceNo,UpdateTime,CreateTime from t_MFG_FormulaEntry where 1=0", dt, dgv);
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                //更新配方总重量
                sbSql.AppendFormat("update t_MFG_Formula set MaterialTotalWeight=wt from (select SUM(MaterialWeight) wt from t_MFG_FormulaEntry where MFormulaGUID='{0}') t where [GUID]='{1}'", SqlText(strGuid), SqlText(strGuid));
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        #endregion

        #region Blowdown
        /// <summary>
        /// 获取Blowdown路由
        /// </summary>
        /// <param name="strGuid"></param>
        /// <returns></returns>
        public DataTable GetBlowdownRouting(string strGuid)
        {
            try
            {
                // Rows come ordered by step, then by scale, within the formula.
                return _db.ExecuteDataTable("select id,StepNo,ScaleNo,Interval from t_MFG_FormulaBlowdownRouting where MFormulaGUID='" + SqlText(strGuid) + "' order by StepNo,ScaleNo");
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 保存Blowdown路由
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dgv"></param>
        public void SaveBlowdownRouting(DataTable dt, DataGridView dgv)
        {
            try
            {
                // Same pattern as SaveFormulaEntry: the empty select names the routing table and
                // columns for SaveDgvChg.
                _db.SaveDgvChg("select id,StepNo,ScaleNo,Interval from t_MFG_FormulaBlowdownRouting where 1=0", dt, dgv);
            }
            catch
            { throw; }
        }
        #endregion

        #region CopyFormula
        /// <summary>
        /// 复制配方
        /// </summary>
        /// <param name="fm"></param>
        public void CopyFormula(FormulaModel fm)
        {
            try
            {
                // The copy gets a fresh GUID. Code, name, version, group and machine come from fm,
                // so the caller sets the new code while fm.GUID still names the source formula.
                string tmpFmGUID = Guid.NewGuid().ToString("N");
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    sbSql.AppendLine(" INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,FormulaGroupNo,MachineCode)");
                    sbSql.AppendFormat(" VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                        tmpFmGUID, SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), SqlText(fm.FormulaGroupNo), SqlText(fm.MachineCode));
                }
                else
                {
                    sbSql.AppendLine(" INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,FormulaGroupNo,MachineCode,Corp) ");
                    sbSql.AppendFormat(" VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')",
                        tmpFmGUID, SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), SqlText(fm.FormulaGroupNo), SqlText(fm.MachineCode), Veltevex.BU_Code);
                }
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //先更新为原配方的总重量
                sbSql.AppendFormat("update t_MFG_Formula set MaterialTotalWeight=mtwt from (select MaterialTotalWeight mtwt from t_MFG_Formula where [GUID]='{0}') tb where [GUID]='{1}'", SqlText(fm.GUID), tmpFmGUID);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //复制配方参数
                sbSql.AppendLine(" insert into t_MFG_FormulaEntry(MFormulaGUID,FormulaType,ScaleNo,MaterialNo,MaterialWeight,StepNo,Speed1,Speed2,DropDiff,Tolerance,Inch,WeighingSequenceNo) ");
                sbSql.AppendFormat(" select '{0}',FormulaType,ScaleNo,MaterialNo,MaterialWeight,StepNo,Speed1,Speed2,DropDiff,Tolerance,Inch,WeighingSequenceNo from t_MFG_FormulaEntry where MFormulaGUID='{1}'", tmpFmGUID, SqlText(fm.GUID));
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //复制配方工艺
                sbSql.AppendLine(" insert into t_MFG_FormulaProcess(MFormulaGUID,SN,StepNo,ConfigCode,ActionID,MixingTime,MixingTemp,RotateSpeed,Pressure,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime,[HighLowSpeedID],[IsLowMixer]) ");
                sbSql.AppendFormat(" select '{0}',SN,StepNo,ConfigCode,ActionID,MixingTime,MixingTemp,RotateSpeed,Pressure,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime,[HighLowSpeedID],[IsLowMixer] from t_MFG_FormulaProcess where MFormulaGUID='{1}'", tmpFmGUID, SqlText(fm.GUID));
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                //复制配方blowdown
                sbSql.AppendLine(" insert into t_MFG_FormulaBlowdownRouting(MFormulaGUID,StepNo,ScaleNo,Interval) ");
                // Routing rows are copied first, then the routing procedure runs for the new GUID.
                // Every statement goes in the one ExecuteSqlTran call below.
                sbSql.AppendFormat(" select '{0}',StepNo,ScaleNo,Interval from t_MFG_FormulaBlowdownRouting where MFormulaGUID='{1}'", tmpFmGUID, SqlText(fm.GUID));
                strSqlList.Add(sbSql.ToString());
                //重新生成blowdown
                if (!Veltevex.UseHighMixerControl)
                {
                    sbSql.Clear();
                    sbSql.AppendLine(string.Format("exec p_CreateFormulaBlowdownRouting '{0}'", tmpFmGUID));
                    strSqlList.Add(sbSql.ToString());
                    sbSql.Clear();
                }
                else
                {
                    sbSql.Clear();
                    sbSql.AppendFormat("exec p_CreateHighFormulaBlowdownRouting '{0}'", tmpFmGUID);
                    strSqlList.Add(sbSql.ToString());
                }
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        #endregion
        #region Import
        /// <summary>
        /// 添加配方(生成配方)
        /// </summary>
        /// <param name="fm"></param>
        /// <returns></returns>
        public bool AddFormulaByImport(FormulaModel fm)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                ArrayList strSqlList = new ArrayList();
                // Gives fm.GUID a new value before any SQL runs. The caller's model keeps it, and
                // each entry statement below uses it.
                fm.GUID = Guid.NewGuid().ToString("N");
                if (!Veltevex.IntegratedDbMode)
                {
                    // MachineCode is taken from Veltevex.MachineID, not from fm, and no
                    // FormulaGroupNo is set.
                    sbSql.AppendLine(" INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,MachineCode)");
                    sbSql.AppendLine(string.Format(" VALUES('{0}','{1}','{2}','{3}','{4}','{5}')",
                        fm.GUID, SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), Veltevex.MachineID));
                    strSqlList.Add(sbSql.ToString());
                }
                else
                {
                    sbSql.AppendLine(" INSERT INTO t_MFG_Formula([GUID],ProductNo,FormulaCode,FormulaName,FormulaVersion,MachineCode,Corp)");
                    sbSql.AppendLine(string.Format(" VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                        fm.GUID, SqlText(fm.FormulaCode), SqlText(fm.FormulaCode), SqlText(fm.FormulaName), SqlText(fm.FormulaVersion), Veltevex.MachineID, Veltevex.BU_Code));
                    strSqlList.Add(sbSql.ToString());
                }
                // AddFormulaEntryByImport appends its statements to the same list, but its channel
                // lookups run at once, before the header insert has executed.
                foreach (FormulaEntryModel fepm in fm.FormulaEntryList)
                {
                    AddFormulaEntryByImport(fm, fepm, strSqlList);
                }
                sbSql.Clear();
                //更新配方名称及总重量
                sbSql.AppendLine(" update [t_MFG_Formula] set");
                sbSql.AppendLine(string.Format(" FormulaName='{0}'", SqlText(fm.FormulaName)));
                // After all entries are inserted, the name is set again and the total becomes the
                // sum of the entry weights, because the entry statements do not touch the total.
                sbSql.AppendLine(string.Format(" ,MaterialTotalWeight=wt from (select SUM(MaterialWeight) wt from t_MFG_FormulaEntry where MFormulaGUID='{0}') t",fm.GUID));
                sbSql.AppendLine(string.Format(" where [GUID]='{0}'", fm.GUID));
                strSqlList.Add(sbSql.ToString());
                // The bool that ExecuteSqlTran_1 returns for the whole list is passed back as is.
                return _db.ExecuteSqlTran_1(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 配方参数添加
        /// </summary>
        /// <param name="fm"></param>
        /// <param name="fepm"></param>
        /// <param name="arr"></param>
        public void AddFormulaEntryByImport(FormulaModel fm, FormulaEntryModel fepm, ArrayList arr)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // The material's channel type on this machine becomes the entry's ScaleNo. No row,
                // or a blank value, leaves 0, a manual entry. top(1) picks one type when the
                // material sits on several.
                int scaleType = 0;
                sbSql.Clear();
                sbSql.AppendLine(" select top(1) ChannelType from t_BAS_Buckets t1");
                sbSql.AppendLine(" left join t_BAS_MachineChannels t2 on t1.id=t2.BucketID");
                sbSql.AppendFormat("  where t1.MaterialNo='{0}' and t2.MachineID={1}",SqlText(fepm.MaterialNo),Veltevex.MachineID);
                if(Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and Corp='{0}'",Veltevex.BU_Code));
                object obj = _db.ExecuteScalar(sbSql.ToString());
                if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString())) scaleType = Convert.ToInt32(obj.ToString());
                string scaleNo = string.Empty;
                // Same channel lookup as AddFormulaEntry: with a positive type, the enabled
                // channel number for the material becomes the suffix of the machine-parameter key.
                if (scaleType > 0)
                {
                    sbSql.Clear();
                    sbSql.AppendLine(" select t2.ChannelNo from t_BAS_Buckets t1 left join t_BAS_MachineChannels t2 on t1.id=t2.BucketID and t2.IsEnabled=1 ");
                    sbSql.AppendFormat(" where t2.MachineID={0} and t2.ChannelType={1} and t1.MaterialNo='{2}'", Veltevex.MachineID, scaleType, SqlText(fepm.MaterialNo));
                    if(Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and t2.Corp='{0}'", Veltevex.BU_Code));
                    obj = _db.ExecuteScalar(sbSql.ToString());
                    if (obj != null) scaleNo = obj.ToString();
                }
                sbSql.Clear();
                // Inserts with the looked-up scale type, not any ScaleNo held on fepm, together
                // with the imported weight and step.
                sbSql.AppendFormat("insert into t_MFG_FormulaEntry(MFormulaGUID,ScaleNo,MaterialNo,MaterialWeight,StepNo) values('{0}',{1},'{2}',{3},{4})",
                    SqlText(fm.GUID), scaleType, SqlText(fepm.MaterialNo), fepm.MaterialWeight, fepm.StepNo);
                arr.Add(sbSql.ToString());
                // The parameter copy works as in AddFormulaEntry: the key is the scale type plus
                // "-channel" when a channel was found, and only rows with a null Speed1 are
                // filled.
                if (!Veltevex.IntegratedDbMode)
                {
                    sbSql.Clear();
                    sbSql.AppendLine(" update t_MFG_FormulaEntry set Speed1=t1.Speed1,Speed2=t1.Speed2,DropDiff=t1.DropDiff,Tolerance=t1.Tolerance,Inch=t1.Inch");
                    sbSql.AppendLine(string.Format(" from t_BAS_MachineParameter t1 where t1.ScaleNo=CAST(t_MFG_FormulaEntry.ScaleNo as varchar)+'{1}' and MFormulaGUID='{0}' and t_MFG_FormulaEntry.Speed1 is null", SqlText(fm.GUID), string.IsNullOrEmpty(scaleNo) ? scaleNo : string.Format("-{0}", scaleNo)));
                    arr.Add(sbSql.ToString());
                }
                else
                {
                    sbSql.Clear();
                    sbSql.AppendLine(" update t_MFG_FormulaEntry set Speed1=t1.Speed1,Speed2=t1.Speed2,DropDiff=t1.DropDiff,Tolerance=t1.Tolerance,Inch=t1.Inch");
                    sbSql.AppendLine(string.Format(" from t_BAS_MachineParameter t1 where  t1.ScaleNo=CAST(t_MFG_FormulaEntry.ScaleNo as varchar)+'{1}' and MFormulaGUID='{0}' and t_MFG_FormulaEntry.Speed1 is null", SqlText(fm.GUID), string.IsNullOrEmpty(scaleNo) ? scaleNo : string.Format("-{0}", scaleNo)));
                    sbSql.AppendLine(string.Format(" and t1.Corp='{0}' and t1.MachineID={1} ", Veltevex.BU_Code, Veltevex.MachineID));
                    arr.Add(sbSql.ToString());
                }
                //生成blowdown路由
                sbSql.Clear();
                // The routing procedure is queued once per entry, so an import of n entries runs
                // it n times; the last run comes after every insert.
                sbSql.AppendFormat(Veltevex.UseHighMixerControl ? "exec p_CreateHighFormulaBlowdownRouting '{0}'" : "exec p_CreateFormulaBlowdownRouting '{0}'",SqlText(fm.GUID));
                arr.Add(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 更新配方参数
        /// </summary>
        /// <param name="fepm"></param>
        /// <param name="arr"></param>
        public void UptFormulaEntryByImport(FormulaEntryModel fepm, ArrayList arr)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(" update t_MFG_FormulaEntry");
                // Queues a change of weight only, stamped with the local clock as yyyy-MM-dd
                // HH:mm:ss. The row is found by fepm.id, so id must come from the stored entry, as
                // GetUptFormulaEntry sets it. The total is not touched here.
                sbSql.AppendLine(string.Format(" set MaterialWeight={0}", fepm.MaterialWeight));
                sbSql.AppendLine(string.Format(" , UpdateTime='{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                sbSql.AppendLine(string.Format(" where id={0}", fepm.id));
                arr.Add(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 更新配方
        /// </summary>
        /// <param name="fm"></param>
        /// <returns></returns>
        public bool UpdateFormulaByImport(FormulaModel fm)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Stored entries are read by FormulaCode, while the inserts and the final total
                // use fm.GUID, so fm.GUID must already be the GUID of that stored formula. All
                // three difference lists are computed from this one snapshot, taken before any
                // change.
                DataTable dtFormulaEntry = GetFormulaEntryParam(fm.FormulaCode);
                ArrayList strSqlList = new ArrayList();
                //新增物料、称量
                List<FormulaEntryModel> tmpAddList = GetAddFormulaEntry(fm, dtFormulaEntry);
                if (tmpAddList.Count > 0)
                {
                    foreach (var tmpFem in tmpAddList)
                    {
                        AddFormulaEntryByImport(fm, tmpFem, strSqlList);
                    }
                }
                //更新物料、称量
                List<FormulaEntryModel> tmpUptList = GetUptFormulaEntry(fm, dtFormulaEntry);
                if (tmpUptList.Count > 0)
                {
                    foreach (var tmpFem in tmpUptList)
                    {
                        UptFormulaEntryByImport(tmpFem, strSqlList);
                    }
                }
                // Adds and weight updates run as one batch first. Deletes follow one at a time
                // through DelFormulaEntry, which reads the current rows and renumbers steps, so
                // each delete needs the state left by the one before it.
                _db.ExecuteSqlTran_1(strSqlList);
                strSqlList.Clear();
                //删除已存在的物料或称量（只针对进料）
                List<FormulaEntryModel> tmpDelList = GetDelFormulaEntry(fm, dtFormulaEntry);
                if (tmpDelList.Count > 0)
                {
                    foreach (var tmpFem in tmpDelList)
                    {
                        DelFormulaEntry(tmpFem);
                    }
                }
                //更新总重量
                sbSql.Clear();
                sbSql.AppendLine(" update [t_MFG_Formula] set");
                sbSql.AppendLine(string.Format(" [UpdateTime]=getdate(),FormulaName='{0}' ", SqlText(fm.FormulaName)));
                // The total is recomputed as a sum at the end, replacing the running adjustments
                // DelFormulaEntry made.
                sbSql.AppendLine(string.Format(" ,MaterialTotalWeight=wt from (select SUM(MaterialWeight) wt from t_MFG_FormulaEntry where MFormulaGUID='{0}') t",SqlText(fm.GUID)));
                sbSql.AppendLine(string.Format(" where [GUID]='{0}'", SqlText(fm.GUID)));
                strSqlList.Add(sbSql.ToString());
                return _db.ExecuteSqlTran_1(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取需要删除的配方参数
        /// </summary>
        /// <param name="fm"></param>
        /// <param name="dtFormulaEntry"></param>
        /// <returns></returns>
        public List<FormulaEntryModel> GetDelFormulaEntry(FormulaModel fm, DataTable dtFormulaEntry)
        {
            try
            {
                FormulaEntryModel tempFem = new FormulaEntryModel();
                List<FormulaEntryModel> lstFem = new List<FormulaEntryModel>();
                // Keeps stored rows that have no incoming entry with the same MaterialNo and
                // StepNo text. Example: stored (M1, 1), (M2, 2) and incoming (M1, 1), (M3, 2)
                // yield (M2, 2) for deletion. An incoming entry with a null StepNo throws at
                // .Value.
                var tmpList = (from L in dtFormulaEntry.AsEnumerable()
                              join R in fm.FormulaEntryList
                              on new { MaterialNo = L.Field<string>("MaterialNo"), StepNo = L.Field<string>("StepNo") }
                              equals new { MaterialNo = R.MaterialNo, StepNo = R.StepNo.Value.ToString() }
                              into g
                              from res in g.DefaultIfEmpty()
                              where res == null
                              select L).ToList();
                if (tmpList != null && tmpList.ToList().Count() > 0)
                {
                    foreach (var r in tmpList.ToList())
                    {
                        tempFem = new FormulaEntryModel();
                        tempFem.id = int.Parse(r["id"].ToString());
                        tempFem.MFormulaGUID = r["MFormulaGUID"].ToString();
                        tempFem.MaterialNo = r["MaterialNo"].ToString();
                        // A null stored weight becomes 0, so DelFormulaEntry then subtracts
                        // nothing from the total.
                        tempFem.MaterialWeight = r["MaterialWeight"] == DBNull.Value ? 0M : decimal.Parse(r["MaterialWeight"].ToString());
                        tempFem.StepNo = Convert.ToInt32(r["StepNo"].ToString());
                        lstFem.Add(tempFem);
                    }
                }
                return lstFem;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取需要新增的配方参数
        /// </summary>
        /// <param name="fm"></param>
        /// <param name="dtFormulaEntry"></param>
        /// <returns></returns>
        public List<FormulaEntryModel> GetAddFormulaEntry(FormulaModel fm, DataTable dtFormulaEntry)
        {
            try
            {
                FormulaEntryModel tempFem = new FormulaEntryModel();
                List<FormulaEntryModel> lstFem = new List<FormulaEntryModel>();
                // The reverse match: incoming entries with no stored row of the same material and
                // step. With the example above this yields (M3, 2). Only material, weight and step
                // are copied; AddFormulaEntryByImport works out the scale itself.
                var tmpList = (from L in fm.FormulaEntryList
                              join R in dtFormulaEntry.AsEnumerable()
                              on new { MaterialNo = L.MaterialNo, StepNo = L.StepNo.Value.ToString() }
                              equals new { MaterialNo = R.Field<string>("MaterialNo"), StepNo = R.Field<string>("StepNo").ToString() }
                              into g
                              from res in g.DefaultIfEmpty()
                              where res == null
                              select L).ToList();
                if (tmpList != null && tmpList.ToList().Count() > 0)
                {
                    foreach (var r in tmpList.ToList())
                    {
                        tempFem = new FormulaEntryModel();
                        tempFem.MaterialNo = r.MaterialNo;
                        tempFem.MaterialWeight = r.MaterialWeight;
                        tempFem.StepNo = r.StepNo;
                        lstFem.Add(tempFem);
                    }
                }
                return lstFem;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取需要更新的配方参数
        /// </summary>
        /// <param name="fm"></param>
        /// <param name="dtFormulaEntry"></param>
        /// <returns></returns>
        public List<FormulaEntryModel> GetUptFormulaEntry(FormulaModel fm, DataTable dtFormulaEntry)
        {
            try
            {
                //获取需要更新的配方物料
                FormulaEntryModel tempFem = new FormulaEntryModel();
                List<FormulaEntryModel> lstFem = new List<FormulaEntryModel>();
                // First pass: stored rows with no incoming match on material, weight and step
                // together, which means rows whose weight changed or that were removed. Weights
                // are compared as text, the stored varchar against the incoming decimal's
                // ToString, so equal values written differently, such as 5 and 5.0, also pass this
                // filter.
                var tmpList = (from L in dtFormulaEntry.AsEnumerable()
                              join R in fm.FormulaEntryList
                              on new { MaterialNo = L.Field<string>("MaterialNo"), MaterialWeight = L.Field<string>("MaterialWeight"), StepNo = L.Field<string>("StepNo") }
                                  equals new { MaterialNo = R.MaterialNo, MaterialWeight = R.MaterialWeight.Value.ToString(), StepNo = R.StepNo.Value.ToString() }
                              into g
                              from res in g.DefaultIfEmpty()
                              where res == null
                              select L).ToList();
                if (tmpList != null && tmpList.ToList().Count() > 0)
                {
                    // Second pass keeps only the rows still matched on material and step, which
                    // drops removed rows, and takes the new weight from the incoming entry.
                    // Example: stored (M1, 5, step 1) and incoming (M1, 5.5, step 1) give one
                    // update to 5.5. Two incoming entries for one material and step each produce
                    // an update.
                    var tmpList2 = (from L in tmpList.ToList()
                                   join R in fm.FormulaEntryList
                                   on new { MaterialNo = L.Field<string>("MaterialNo"), StepNo = L.Field<string>("StepNo") }
                                       equals new { MaterialNo = R.MaterialNo, StepNo = R.StepNo.Value.ToString() }
                                   into g
                                   from res in g.DefaultIfEmpty()
                                   where res != null
                                   select new
                                   {
                                       // id is read as an int, while StepNo stays text and is
                                       // converted when the model is filled.
                                       ID = L.Field<int>("id"), MFormulaGUID = L.Field<string>("MFormulaGUID"),
                                       MaterialNo = L.Field<string>("MaterialNo"), StepNo = L.Field<string>("StepNo"), MaterialWeight = res.MaterialWeight
                                   }).ToList();
                    if (tmpList2 != null && tmpList2.ToList().Count > 0)
                    {
                        foreach (var r in tmpList2.ToList())
                        {
                            tempFem = new FormulaEntryModel();
                            tempFem.id = r.ID;
                            tempFem.MFormulaGUID = r.MFormulaGUID;
                            tempFem.MaterialNo = r.MaterialNo;
                            tempFem.MaterialWeight = r.MaterialWeight;
                            tempFem.StepNo = Convert.ToInt32(r.StepNo);
                            lstFem.Add(tempFem);
                        }
                    }   
                }
                return lstFem;
            }
            catch
            { throw; }
        }
        #endregion

        #region ProcessConfig
        /// <summary>
        /// 获取工艺动力单元
        /// </summary>
        /// <returns></returns>
        public DataTable GetProcessConfig()
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Chooses one of three ways to get display names. Each returns a placeholder row
                // (id 0, group R, name '-', SN 0, code '-') followed by every config row, ordered
                // by ConfigSN. The first probe asks _wb about the LanguageWordCode column of
                // t_MFG_ProcessConfig.
                object obj = _wb.CheckLanguageIsExist(string.Empty, "t_MFG_ProcessConfig", "LanguageWordCode");
                string languageCode = Veltevex.Language;
                if (obj != null)
                {
                    // With Veltevex.LanguageDB set, names come from t_SYS_MultiLanguageWords in
                    // that database, joined on LanguageWordCode = WordCode. When the LanguageCode
                    // probe returns a value, rows are filtered by the current language. Otherwise
                    // the column that GetLanguageCode names is selected.
                    if (Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Veltevex.LanguageDB))
                    {
                        string strDB = Veltevex.LanguageDB;
                        obj = _wb.CheckLanguageIsExist(strDB, "t_SYS_MultiLanguageWords", "LanguageCode");
                        if (obj != null)
                        {
                            sbSql.Clear();
                            sbSql.Append("select 0 id,'R' ConfigGroup,'-' ConfigName,0 ConfigSN,'-' ConfigCode ");
                            sbSql.Append(" union all ");
                            sbSql.Append(" select A.id,ConfigGroup,LanguageText ConfigName,ConfigSN,ConfigCode  ");
                            sbSql.Append(" from t_MFG_ProcessConfig A");
                            sbSql.AppendFormat(" Left Join [{0}].dbo.t_SYS_MultiLanguageWords B", strDB);
                            sbSql.AppendFormat(" On A.LanguageWordCode = B.WordCode  and B.LanguageCode ='{0}'", languageCode);
                            sbSql.Append(" order by ConfigSN");
                        }
                        else
                        {
                            //如果未找到多语言当前配置就取出第一条
                            languageCode = _wb.GetLanguageCode(strDB, "t_SYS_MultiLanguageWords", Veltevex.Language);
                            sbSql.Clear();
                            sbSql.Append("select 0 id,'R' ConfigGroup,'-' ConfigName,0 ConfigSN,'-' ConfigCode ");
                            sbSql.Append(" union all ");
                            sbSql.AppendFormat(" select A.id,ConfigGroup,B.[{0}] ConfigName,ConfigSN,ConfigCode  ", languageCode);
                            sbSql.Append(" from t_MFG_ProcessConfig A");
                            sbSql.AppendFormat(" Left Join [{0}].dbo.t_SYS_MultiLanguageWords B", strDB);
                            sbSql.Append(" On A.LanguageWordCode = B.WordCode");
                            sbSql.Append(" order by ConfigSN");
                        }
                    }
                    else
                    {
                        //------------没有用分布式数据库--------------
                        languageCode = _wb.GetLanguageCode(string.Empty, "t_MFG_ProcessConfig", Veltevex.Language);
                        // Without LanguageDB, and also in the outer else, the name is read from a
                        // column of t_MFG_ProcessConfig itself, the one GetLanguageCode names for
                        // the current language.
                        sbSql.Clear();
                        sbSql.Append("select 0 id,'R' ConfigGroup,'-' ConfigName,0 ConfigSN,'-' ConfigCode ");
                        sbSql.AppendFormat(" union all select id,ConfigGroup,[{0}] ConfigName,ConfigSN,ConfigCode from t_MFG_ProcessConfig order by ConfigSN", languageCode);
                        //------------------------------------------
                    }
                }
                else
                {
                    //如果不是多语言版本，就取出正常的
                    languageCode = _wb.GetLanguageCode(string.Empty, "t_MFG_ProcessConfig", Veltevex.Language);
                    sbSql.Clear();
                    sbSql.Append("select 0 id,'R' ConfigGroup,'-' ConfigName,0 ConfigSN,'-' ConfigCode ");
                    sbSql.AppendFormat(" union all select id,ConfigGroup,[{0}] ConfigName,ConfigSN,ConfigCode from t_MFG_ProcessConfig order by ConfigSN", languageCode);
                }

                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 获取配方工艺
        /// </summary>
        /// <param name="strGUID"></param>
        /// <returns></returns>
        public DataTable GetProcessEntry(string strGUID, string isHighLowProcess = "")
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(" select id,MFormulaGUID,SN,StepNo,ConfigCode,ActionID,MixingTime,MixingTemp");
                sbSql.AppendLine(" ,RotateSpeed,Pressure,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime");
                sbSql.AppendLine(" ,HighLowSpeedID");
                sbSql.AppendLine(string.Format(" from t_MFG_FormulaProcess where MFormulaGUID='{0}' ", SqlText(strGUID)));
                // "HM" keeps steps with IsLowMixer 0 and "LM" keeps those with 1; a blank or any
                // other value returns all of the formula's steps.
                if (!string.IsNullOrWhiteSpace(isHighLowProcess))
                {
                    switch (isHighLowProcess)
                    {
                        case "HM":
                            sbSql.AppendLine(" and IsLowMixer=0");
                            break;
                        case "LM":
                            sbSql.AppendLine(" and IsLowMixer=1");
                            break;
                    }
                }
                sbSql.AppendLine(" order by SN");
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 根据工单获取工艺步骤
        /// </summary>
        /// <param name="strWorkOrder"></param>
        /// <returns></returns>
        public DataTable GetProcessEntryByFormula(string strWorkOrder, string isHighLowProcess = "")
        {
            try
            {
                string languageCode = Veltevex.Language;
                //------------取动作，条件，平台对应的多语言--------------
                StringBuilder sbSql = new StringBuilder();
                // Reads the steps copied to a work order, not the formula's own steps. The CTE
                // exposes LanguageWordCode under the name LanguageText, so the texts returned are
                // word codes, not translated names.
                sbSql.AppendLine("with ProcessConfig as  ");
                sbSql.AppendLine(" (SELECT l.[id] ,l.[ConfigSN] ,l.[ConfigGroup] ,l.[ConfigCode] ,l.LanguageWordCode LanguageText   ");
                sbSql.AppendLine("FROM  [dbo].[t_MFG_ProcessConfig] l    ) ");
                sbSql.AppendLine("SELECT l.[WorkOrderNo]   ,l.[SN]   ,l.[StepNo]   ,l.[ConfigCode]   ");
                // Type is the ConfigSN of the action and ConditionID is that of the closing
                // condition; null numeric columns come back as 0.
                sbSql.AppendLine(",ISNULL(r.ConfigSN,0) as [Type]   ");
                sbSql.AppendLine(",ISNULL(l.[MixingTime],0) as [MixingTime]   ");
                sbSql.AppendLine(",ISNULL(l.MixingTemp,0) as MixingTemp   ");
                sbSql.AppendLine(",ISNULL(l.RotateSpeed,0) as RotateSpeed   ");
                sbSql.AppendLine(",ISNULL(l.Pressure,0) as Pressure   ");
                sbSql.AppendLine(",ISNULL(r1.ConfigSN,0) as ConditionID  ");
                // ClosingConditionID is replaced by the text of the group B config that has the
                // same ConfigSN as the step's condition.
                sbSql.AppendLine(",r3.LanguageText as ClosingConditionID  ");
                sbSql.AppendLine(",ISNULL(l.[TurningTimes],0) as TurningTimes   ");
                sbSql.AppendLine(",ISNULL(l.[FallingTime],0) as FallingTime   ");
                sbSql.AppendLine(",ISNULL(l.[RisingTime],0) as RisingTime   ");
                // ActionID becomes the action text, plus an underscore and the platform text when
                // the step has a platform. With no action row the whole value is null, since
                // appending text to null gives null.
                sbSql.AppendLine(",r.LanguageText+(case when r2.LanguageText is null then '' else '_'+r2.LanguageText end ) as ActionID   ");
                sbSql.AppendLine(",r4.LanguageText as HighLowSpeedID  ");
                sbSql.AppendLine("FROM [dbo].[t_MFG_WorkOrderProcess] l    ");
                sbSql.AppendLine("left join ProcessConfig r   ");
                sbSql.AppendLine("on l.ActionID=r.id    ");
                sbSql.AppendLine("left join ProcessConfig r1    ");
                sbSql.AppendLine("on l.ClosingConditionID=r1.id   ");
                sbSql.AppendLine("left join ProcessConfig r2   ");
                sbSql.AppendLine("on l.PlatformID=r2.id  ");
                sbSql.AppendLine("left join ProcessConfig r3    ");
                sbSql.AppendLine("on (r1.ConfigSN=r3.ConfigSN and r3.ConfigGroup='B')  ");
                sbSql.AppendLine("left join ProcessConfig r4    ");
                sbSql.AppendLine("on l.HighLowSpeedID=r4.id   ");
                // WorkOrderNo is matched exactly; the HM and LM filters work as in
                // GetProcessEntry.
                sbSql.AppendFormat("where WorkOrderNo in ('{0}')   ", SqlText(strWorkOrder));
                if (!string.IsNullOrWhiteSpace(isHighLowProcess))
                {
                    switch (isHighLowProcess)
                    {
                        case "HM":
                            sbSql.AppendLine(" and IsLowMixer=0");
                            break;
                        case "LM":
                            sbSql.AppendLine(" and IsLowMixer=1");
                            break;
                    }
                }
                sbSql.AppendLine("order by SN    ");
                string sql = sbSql.ToString();
                DataTable dt1 = _db.ExecuteDataTable(sbSql.ToString());
                return dt1;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 添加配方工艺
        /// </summary>
        /// <param name="strGUID"></param>
        /// <param name="ActionID"></param>
        /// <param name="sn">当前顺序号</param>
        public void AddFormulaProcess(string strGUID, string ActionID, string sn)
        {
            try
            {
                string formulaGuid = SqlText(strGUID);
                int actionId = int.Parse(ActionID);
                // Each branch sends its whole script, variables included, in one ExecuteNonQuery
                // call, so @sn, @id and @sn2 stay defined for the insert.
                if (!Veltevex.UseHighMixerControl)
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.AppendLine("DECLARE @sn int;");
                    strSql.AppendLine("DECLARE @id int;");
                    strSql.AppendLine("DECLARE @sn2 int;");
                    // An empty sn appends at MAX(SN)+1, or 1 for a formula with no steps.
                    // Otherwise the new step goes right after sn and later steps move up. Example:
                    // sn "3" puts the new row at 4 and shifts the old 4 and 5 to 5 and 6.
                    if (string.IsNullOrEmpty(sn))
                    {
                        strSql.AppendLine(string.Format("select @sn=ISNULL(MAX(SN),0)+1 from t_MFG_FormulaProcess where MFormulaGUID='{0}';", formulaGuid));
                    }
                    else
                    {
                        strSql.AppendLine(string.Format("set @sn={0};", int.Parse(sn) + 1));
                        strSql.AppendLine(string.Format("update t_MFG_FormulaProcess set SN=SN+1 where MFormulaGUID='{0}' and SN>=@sn;", formulaGuid));
                    }
                    // The closing condition is the group B config with ConfigSN 4 when ActionID is
                    // exactly "24", and ConfigSN 1 otherwise.
                    strSql.AppendLine("select @id=id from t_MFG_ProcessConfig where ConfigGroup='B' and ConfigSN=" + (ActionID == "24" ? "4" : "1"));
                    strSql.AppendLine(string.Format("select @sn2=ConfigSN from t_MFG_ProcessConfig where id={0};", actionId));
                    // Defaults depend on the action's ConfigSN: 13 sets MixingTime and MixingTemp
                    // to 1; 6 sets MixingTime, TurningTimes, RisingTime and FallingTime to 1; any
                    // other value sets MixingTime only. An ActionID with no config row leaves @sn2
                    // null, both tests are then not true, and the last insert runs.
                    strSql.AppendLine("if @sn2=13");
                    strSql.AppendLine(string.Format("insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ActionID,ClosingConditionID,MixingTime,MixingTemp) values('{0}',@sn,{1},@id,1,1)", formulaGuid, actionId));
                    strSql.AppendLine("else if @sn2<>6");
                    strSql.AppendLine(string.Format("insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ActionID,ClosingConditionID,MixingTime) values('{0}',@sn,{1},@id,1)", formulaGuid, actionId));
                    strSql.AppendLine("else");
                    strSql.AppendLine(string.Format("insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ActionID,ClosingConditionID,MixingTime,TurningTimes,RisingTime,FallingTime) values('{0}',@sn,{1},@id,1,1,1,1)", formulaGuid, actionId));
                    _db.ExecuteNonQuery(strSql.ToString());
                }
                else
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.AppendLine("DECLARE @sn int;");
                    strSql.AppendLine("DECLARE @id int;");
                    strSql.AppendLine("DECLARE @sn2 int;");
                    // Under high-mixer control, SNs are counted and shifted only among rows with
                    // IsLowMixer 0, the closing condition is always ConfigSN 1, and only
                    // MixingTime is preset.
                    if (string.IsNullOrEmpty(sn))
                    {
                        strSql.AppendLine(string.Format("select @sn=ISNULL(MAX(SN),0)+1 from t_MFG_FormulaProcess where MFormulaGUID='{0}' and IsLowMixer=0;", formulaGuid));
                    }
                    else
                    {
                        strSql.AppendLine(string.Format("set @sn={0};", int.Parse(sn) + 1));
                        strSql.AppendLine(string.Format("update t_MFG_FormulaProcess set SN=SN+1 where MFormulaGUID='{0}' and SN>=@sn and IsLowMixer=0;", formulaGuid));
                    }
                    strSql.AppendLine("select @id=id from t_MFG_ProcessConfig where ConfigGroup='B' and ConfigSN=1");
                    strSql.AppendLine(string.Format("insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ActionID,ClosingConditionID,MixingTime) values('{0}',@sn,{1},@id,1)", formulaGuid, actionId));
                    _db.ExecuteNonQuery(strSql.ToString());
                }
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 删除配方工艺
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="sn"></param>
        /// <param name="sGuid"></param>
        public void DeleteFormulaProcess(string sid, string sn, string sGuid)
        {
            try
            {
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                // sn must be the deleted row's SN. Every later row of the formula, high- or
                // low-mixer, moves down one to close the gap. Example: deleting SN 2 of 1, 2, 3, 4
                // leaves 1, 2, 3.
                sbSql.AppendFormat("delete from t_MFG_FormulaProcess where id={0}", int.Parse(sid));
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                sbSql.AppendFormat("update t_MFG_FormulaProcess set SN=SN-1 where SN>{0} and MFormulaGUID='{1}'", int.Parse(sn), SqlText(sGuid));
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 保存配方工艺
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dgv"></param>
        public void SaveFormulaProcess(DataTable dt, DataGridView dgv)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(" select id,MFormulaGUID,SN,StepNo,ConfigCode,ActionID,MixingTime,MixingTemp,RotateSpeed,Pressure");
                sbSql.AppendLine(" ,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime,HighLowSpeedID");
                sbSql.AppendLine(" from t_MFG_FormulaProcess where 1=0");
                // Same SaveDgvChg pattern as SaveFormulaEntry; IsLowMixer is not among the listed
                // columns.
                _db.SaveDgvChg(sbSql.ToString(), dt, dgv);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// Swaps the positions of two steps: id1 takes sn2 and id2 takes sn1. Example: id 7 at SN 3
        /// and id 9 at SN 4 end at 4 and 3. Both updates go in one batch, and the caller must pass
        /// each row's current SN.
        /// </summary>
        public void SortingFormulaProcess(int id1, int sn1, int id2, int sn2)
        {
            try
            {
                List<string> strSqlList = new List<string>();
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendFormat("update t_MFG_FormulaProcess set sn={0} where id={1}", sn2, id1);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                sbSql.AppendFormat("update t_MFG_FormulaProcess set sn={0} where id={1}", sn1, id2);
                strSqlList.Add(sbSql.ToString());
                sbSql.Clear();
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        #endregion

        #region Others
        /// <summary>
        /// 判断工步是否允许继续添加（PDCA中的工步是连续的）
        /// </summary>
        /// <param name="fem"></param>
        /// <returns></returns>
        public bool IsSerialStepNo(FormulaEntryModel fem)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // A step may be added only when the step before it already has an entry in the
                // same group, manual (ScaleNo 0) or scale (ScaleNo above 0). Example: scale
                // entries at steps 1 and 2 allow StepNo 3 but not 4. StepNo 1 needs an entry at
                // step 0.
                if (fem.ScaleNo == 0)
                {
                    sbSql.AppendFormat("select COUNT(id) from t_MFG_FormulaEntry where MFormulaGUID='{0}' and ScaleNo=0 and StepNo={1}", SqlText(fem.MFormulaGUID), fem.StepNo - 1);
                }
                else
                {
                    sbSql.AppendFormat("select COUNT(id) from t_MFG_FormulaEntry where MFormulaGUID='{0}' and ScaleNo>0 and StepNo={1}", SqlText(fem.MFormulaGUID), fem.StepNo - 1);
                }
                return int.Parse(_db.ExecuteScalar(sbSql.ToString()).ToString()) > 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 根据工艺配置ID获取配置顺序号
        /// </summary>
        /// <param name="ConfigID"></param>
        /// <returns></returns>
        public int GetProcessConfigSnByID(string ConfigID)
        {
            // Same lookup as GetPlatformConfigSN, but it takes the id as text and parses it first.
            // It has no try block, so errors propagate directly.
            return int.Parse(_db.ExecuteScalar(string.Format("select ConfigSN from t_MFG_ProcessConfig where id={0}", int.Parse(ConfigID))).ToString());
        }

        #region Constant_Temperature_Param
        /// <summary>
        /// 获取配方恒温段参数
        /// </summary>
        /// <param name="FormulaGUID"></param>
        /// <returns></returns>
        public DataTable GetFormulaConstantTemperatureParam(string FormulaGUID)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Reads the formula's PID values and rotating-speed limits by GUID; nulls come
                // back as 0 and a null code as an empty string.
                sbSql.AppendFormat("select [GUID],isnull([FormulaCode],'') [FormulaCode],isnull([P],0) [P],isnull([I],0) [I],isnull([D],0) [D],isnull([MinRotatingSpeed],0) [MinRotatingSpeed],isnull([MaxRotatingSpeed],0) [MaxRotatingSpeed] from t_MFG_Formula where GUID='{0}'", SqlText(FormulaGUID));
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 更新配方恒温段参数
        /// </summary>
        /// <param name="ctpModel"></param>
        /// <returns></returns>
        public DataTable UpdateFormulaConstantTemperatureParam(ConstantTemperatureParamModel ctpModel)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Writes all five values at once. They are formatted into the SQL as bare numbers,
                // without quotes.
                sbSql.AppendFormat("update t_MFG_Formula set [P]={0},[I]={1},[D]={2},[MinRotatingSpeed]={3},[MaxRotatingSpeed]={4} where GUID='{5}'",
                    ctpModel.P, ctpModel.I, ctpModel.D, ctpModel.MinRotatingSpeed, ctpModel.MaxRotatingSpeed, SqlText(ctpModel.FormulaGUID));
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 通过配方编号查询参数
        /// </summary>
        /// <param name="FormulaNo"></param>
        /// <returns></returns>
        public DataTable GetFormulaConstantTempMixingParams(string FormulaNo)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Reads the same values by formula code, from the database named in the query
                // rather than the connection's default. A code found on several rows returns each
                // of them.
                sbSql.AppendFormat("SELECT [FormulaCode],isnull([P],0) [P],isnull([I],0) [I],isnull([D],0) [D],isnull([MinRotatingSpeed],0) [MinRotatingSpeed],isnull([MaxRotatingSpeed],0) [MaxRotatingSpeed] FROM [AMMWS].[dbo].[t_MFG_Formula] where [FormulaCode]='{0}'", SqlText(FormulaNo));
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            { throw; }
        }
        #endregion
        /// <summary>
        /// 更新高低速搅拌机"投料1" "投料2"入炉口的值
        /// </summary>
        /// <param name="fem"></param>
        public void UpdateHighLowMixerProcess(FormulaEntryModel fem)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                List<string> strSqlList = new List<string>();
                //没有指定高低速搅拌机的重新更新一下入炉口
                sbSql.AppendLine(" update t_MFG_FormulaProcess set HighLowSpeedID=t1.id from t_MFG_ProcessConfig t1 ");
                sbSql.AppendLine(" where t1.ConfigGroup='S' and t1.ConfigCode='L'");
                sbSql.AppendFormat(" and MFormulaGUID='{0}' and (HighLowSpeedID is null) and IsLowMixer =0 ", SqlText(fem.MFormulaGUID));
                strSqlList.Add(sbSql.ToString());
                _db.ExecuteSqlTran(strSqlList);
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 添加密炼机工艺
        /// </summary>
        /// <param name="fem"></param>
        public void AddLowMixerProcess(FormulaEntryModel fem)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                List<string> strSqlList = new List<string>();
                sbSql.Clear();
                sbSql.AppendLine(string.Format(" select count(*) ct from t_MFG_FormulaProcess where MFormulaGUID='{0}' and IsLowMixer = 1", SqlText(fem.MFormulaGUID)));
                // Adds the two low-mixer steps only when the formula has none yet, so a second
                // call does nothing.
                if (!(Convert.ToInt32(_db.ExecuteScalar(sbSql.ToString())) > 0))
                {
                    sbSql.Clear();
                    // One script inserts step L0 at SN 1 and L1 at SN 2, each with MixingTime 1,
                    // IsLowMixer 1 and the group B ConfigSN 1 closing condition. After each
                    // insert, the low-mixer rows get the ActionID of the group H config with the
                    // same ConfigCode. These SNs are kept apart from the high-mixer numbering that
                    // AddFormulaProcess uses.
                    sbSql.AppendLine("DECLARE @id int;");
                    sbSql.AppendLine("select @id=id from t_MFG_ProcessConfig where ConfigGroup='B' and ConfigSN=1");
                    sbSql.AppendLine(" insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ConfigCode,MixingTime,ClosingConditionID,IsLowMixer)");
                    sbSql.AppendLine(string.Format(" values('{0}',1,'L0',1,@id,1)", SqlText(fem.MFormulaGUID)));
                    sbSql.AppendLine(" update t_MFG_FormulaProcess set ActionID=t1.id from t_MFG_ProcessConfig t1");
                    sbSql.AppendLine(" where t1.ConfigGroup='H' and t_MFG_FormulaProcess.IsLowMixer = 1 ");
                    sbSql.AppendLine(string.Format(" and MFormulaGUID='{0}' and t_MFG_FormulaProcess.ConfigCode=t1.ConfigCode", SqlText(fem.MFormulaGUID)));
                    sbSql.AppendLine(" insert into t_MFG_FormulaProcess(MFormulaGUID,SN,ConfigCode,MixingTime,ClosingConditionID,IsLowMixer)");
                    sbSql.AppendLine(string.Format(" values('{0}',2,'L1',1,@id,1)", SqlText(fem.MFormulaGUID)));
                    sbSql.AppendLine(" update t_MFG_FormulaProcess set ActionID=t1.id from t_MFG_ProcessConfig t1");
                    sbSql.AppendLine(" where t1.ConfigGroup='H' and t_MFG_FormulaProcess.IsLowMixer = 1 ");
                    sbSql.AppendLine(string.Format(" and MFormulaGUID='{0}' and t_MFG_FormulaProcess.ConfigCode=t1.ConfigCode", SqlText(fem.MFormulaGUID)));
                    _db.ExecuteNonQuery(sbSql.ToString());
                }
            }
            catch
            { throw; }
        }
        #endregion

        #region FormulaGroup
        /// <summary>
        /// 获取品名组信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetFormulaGroup(bool HasNull = false)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // HasNull puts a blank row first, with id 0 and empty texts. Dates are formatted
                // with style 20, as yyyy-mm-dd hh:mi:ss.
                if (HasNull) strSql.Append(" SELECT 0 id,'' GroupNo,''CreateTime, ''UpdateTime  union all ");
                strSql.AppendLine(" SELECT [id],[GroupNo],Convert(nvarchar(30),[CreateTime],20) [CreateTime],Convert(nvarchar(30),UpdateTime,20) UpdateTime  ");
                strSql.AppendLine(" FROM [t_SYS_FormulaGroup]");
                // Integrated mode lists only the groups of the current corp and machine.
                if (Veltevex.IntegratedDbMode) strSql.AppendLine(string.Format(" where Corp='{0}' and MachineID={1}", Veltevex.BU_Code, Veltevex.MachineID));
                return _db.ExecuteDataTable(strSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 判断配方组下是否有配方
        /// </summary>
        /// <param name="GroupNo"></param>
        /// <returns></returns>
        public bool CanDeleteFormulaGroup(string GroupNo)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Returns true when at least one formula uses the group, and false when none does.
                sbSql.AppendLine(" select COUNT(FormulaGroupNo) from t_MFG_Formula");
                sbSql.AppendLine(" where FormulaGroupNo='" + SqlText(GroupNo) + "'");
                if (Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Veltevex.BU_Code, Veltevex.MachineID));
                return int.Parse(_db.ExecuteScalar(sbSql.ToString()).ToString()) > 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 删除配方组
        /// </summary>
        /// <param name="GroupNo"></param>
        public void DeleteFormulaGroup(string GroupNo)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Deletes the group row only; formulas that still name the group keep their
                // FormulaGroupNo.
                sbSql.AppendFormat(" delete from t_SYS_FormulaGroup where [GroupNo]= '{0}'", SqlText(GroupNo));
                if (Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Veltevex.BU_Code, Veltevex.MachineID));
                _db.ExecuteNonQuery(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 判断配方组是否存在
        /// </summary>
        /// <param name="GroupNo"></param>
        /// <returns></returns>
        public bool isFormulaGroupExisting(string GroupNo)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(" select COUNT(id) from t_SYS_FormulaGroup ");
                // True when the group number already exists within the current scope.
                sbSql.AppendLine(string.Format(" where GroupNo='{0}'", SqlText(GroupNo)));
                if (Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Veltevex.BU_Code, Veltevex.MachineID));
                return int.Parse(_db.ExecuteScalar(sbSql.ToString()).ToString()) > 0;
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 更新配方对应组
        /// </summary>
        /// <param name="fm"></param>
        public void UpdataFormulaGroup(FormulaModel fm)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(" update t_MFG_Formula ");             
                // Changes the group of every formula row with this code in scope, not of a single
                // GUID.
                sbSql.AppendLine(string.Format(" set FormulaGroupNo='{0}'", SqlText(fm.FormulaGroupNo)));
                sbSql.AppendLine(string.Format(" where FormulaCode='{0}'", SqlText(fm.FormulaCode)));
                if (Veltevex.IntegratedDbMode) sbSql.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Veltevex.BU_Code, Veltevex.MachineID));
                _db.ExecuteNonQuery(sbSql.ToString());
            }
            catch
            { throw; }
        }
        /// <summary>
        /// 新增配方组
        /// </summary>
        /// <param name="GroupNo"></param>
        public void AddFormulaGroup(string GroupNo)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Integrated mode also stores corp and machine, matching the filters the other
                // group queries apply.
                if (!Veltevex.IntegratedDbMode)
                    sbSql.AppendFormat("insert into t_SYS_FormulaGroup ([GroupNo]) values ('{0}') ", SqlText(GroupNo));
                else
                    sbSql.AppendFormat("insert into t_SYS_FormulaGroup ([GroupNo],[Corp],[MachineID]) values ('{0}','{1}',{2}) ", SqlText(GroupNo), Veltevex.BU_Code, Veltevex.MachineID);
                _db.ExecuteNonQuery(sbSql.ToString());
            }
            catch 
            { throw; }
        }
        #endregion

    }
}
