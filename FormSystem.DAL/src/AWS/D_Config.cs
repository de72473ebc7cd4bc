/*
 * Reads and writes configuration data for a machine by building SQL text and passing it to a DB
 * instance, and mirrors per-IOGroup input values into an XML file. The SQL methods cover IO
 * configuration rows, levels and passwords in t_SYS_Encryption, machine parameters, and menu
 * levels. Reset methods truncate or delete groups of tables and reload default rows from XML files
 * under the assembly's XML folder. Static settings on Veltevex steer most branches:
 * IntegratedDbMode chooses whole-table resets or ones scoped to this MachineID and Corp/BU_Code,
 * and CommType "0" chooses IOAddress keys over ClientHandle keys. WriteDtToXml decides among
 * CreateFileAndRoot, WriteDtToXml2 and CreateAddressNode, while UpdateXml and ReadXmlTodgv copy
 * IOValue between that file and a DataGridView by fixed cell positions.
 */
using dbHelper;
using Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// Holds two helpers that every instance creates together: _db runs the SQL text built here,
    /// and _dm is used only for its SaveDataTableToDB calls when default rows from XML are written
    /// back to tables.
    /// </summary>
    public class D_Config
    {
        private DB _db;
        private DAL.D_MainForm _dm;
        public D_Config()
        {
            // No connection string is passed, so both helpers are built with their parameterless
            // constructors.
            _db = new DB();
            _dm = new DAL.D_MainForm();
        }
        public D_Config(string connectionString)
        {
            // The same connection string goes to both helpers, so statements run through _db and
            // rows saved through _dm go to one database.
            _db = new DB(connectionString);
            _dm = new DAL.D_MainForm(connectionString);
        }

        /// <summary>
        /// 获取面板参数表
        /// </summary>
        /// <returns></returns>
        public DataTable GetConfigItems(string IOGroup)
        {
            // Builds a select on t_SYS_IOConfig for one IOGroup1 value and returns the resulting
            // table; the column list depends on whether the group is "1".
            try
            {
                StringBuilder sbSQL = new StringBuilder();
                string sIOValueSql = string.Empty;
                string sDecimalDigitsSql = string.Empty;
                // A null group is turned into an empty string before escaping, and each single
                // quote is doubled so the value fits inside the quoted literal below; for example
                // the group a'b is written as 'a''b' in the SQL.
                string sIOGroup = (IOGroup ?? string.Empty).Replace("'", "''");
                #region 获取IO值
                // The comparison uses the raw argument, not the escaped copy. Group "1" gets a
                // decimal 0.0 placeholder and a DecimalDigits column in which IODecimal 1, 10 and
                // 100 become 0, 1 and 2 digits; any other IODecimal gives NULL from the CASE.
                // Every other group gets an integer 0 and no DecimalDigits column.
                if (IOGroup == "1")
                {
                    sIOValueSql = "0.0 AS IOValue";
                    sDecimalDigitsSql = @",CASE IODecimal WHEN 1 THEN 0 WHEN 10 THEN 1 WHEN 100 THEN 2 END DecimalDigits";
                }
                else
                {
                    sIOValueSql = "0 AS IOValue";
                }
                #endregion

                // IOValue is a literal in the select list, not a table column, so each returned
                // row starts with 0 or 0.0 in it.
                sbSQL.AppendFormat(@"
   select IOGroup2,IOGroup3,[zh-CN] IOName,
	{0}
,IOAddress,IOLength,IODecimal ", sIOValueSql);

                // The DecimalDigits fragment starts with a comma, so it continues the select list
                // before FROM; the two branches differ only in whether that fragment is written.
                if (!String.IsNullOrWhiteSpace(sDecimalDigitsSql))
                {
                    sbSQL.AppendFormat(@"
    {0}
 from t_SYS_IOConfig
 where IOGroup1='{1}'
", sDecimalDigitsSql, sIOGroup);
                }
                else
                {
                    sbSQL.AppendFormat(@"
 from t_SYS_IOConfig
 where IOGroup1='{0}'
", sIOGroup);
                }
                return _db.ExecuteDataTable(sbSQL.ToString());

            }
            catch
            {
                throw;
            }
        }

        public DataTable GetRoles()
        {
            try
            {
                // Only levels whose LevelID is not above the static Veltevex.UserLevel are listed,
                // sorted by LevelID ascending; the level value is formatted directly into the SQL.
                StringBuilder sbSQL = new StringBuilder(@"select id,LevelName from t_SYS_Encryption");
                sbSQL.AppendFormat(" where LevelID<={0}", Veltevex.UserLevel);
                sbSQL.Append(" Order by LevelID");
                return _db.ExecuteDataTable(sbSQL.ToString());
            }
            catch
            {
                throw;
            }
        }

        public void UpdatePassword(string LevelID, string Password)
        {
            try
            {
                StringBuilder sbSQL = new StringBuilder();
                // LevelID here is matched against the id column, not the LevelID column; int.Parse
                // throws FormatException on non-numeric text before any SQL runs. The stored
                // Password is the value returned by Veltevex.MD5 for the given text, the same
                // transform UserLogin applies.
                sbSQL.AppendFormat("update t_SYS_Encryption set Password='{0}' where id={1}", new Veltevex().MD5(Password), int.Parse(LevelID));
                _db.ExecuteNonQuery(sbSQL.ToString());
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetLevels()
        {
            try
            {
                // Unlike GetRoles, all levels are returned with no UserLevel filter, and both the
                // id and LevelID columns are included.
                return _db.ExecuteDataTable(@"select id,LevelID,LevelName from t_SYS_Encryption Order by LevelID");
            }
            catch
            {
                throw;
            }
        }

        public bool UserLogin(string LevelID, string strPassword)
        {
            try
            {
                // Applies Veltevex.MD5 to the typed password exactly as UpdatePassword does when
                // storing it, then counts t_SYS_Encryption rows with that id and stored value; the
                // login succeeds when the count is above zero. A LevelID that is not an integer
                // throws FormatException from int.Parse.
                return int.Parse(_db.ExecuteScalar("select COUNT(id) from t_SYS_Encryption where id=" + int.Parse(LevelID) + " and Password='" + new Veltevex().MD5(strPassword) + "'").ToString()) > 0;
            }
            catch
            {
                throw;
            }
        }

        public void ClearDatabase(List<string> ltTables)
        {
            // Each name in ltTables selects one reset block, and unknown names fall through to
            // default and do nothing. Rows from XML are saved through _dm as the loop reaches
            // them, while most truncate and delete statements are only added to ltSql and sent at
            // the end, so those reloads have already run before the collected statements execute.
            try
            {
                // One XmlDocument is reused for every file; each Load replaces its previous
                // content, so every save reads the file just loaded.
                XmlDocument xml = new XmlDocument();
                Veltevex veltevex = new Veltevex();
                StringBuilder sbSql = new StringBuilder();
                List<string> ltSql = new List<string>();
                // Non-integrated mode resets whole tables; the integrated branch below scopes most
                // deletes to Veltevex.MachineID and the Corp or BU_Code value.
                if (!Veltevex.IntegratedDbMode)
                {
                    #region 机台数据库清除
                    foreach (string sTable in ltTables)
                    {
                        switch (sTable)
                        {
                            case "MachineParameter":
                                // Default rows come from the XML folder beside the assembly;
                                // UptMachineID writes this machine's MachineID and BU_Code into
                                // the table when it has those columns, before the rows are saved.
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\MachineParameter.xml");
                                _dm.SaveDataTableToDB("t_BAS_MachineParameter", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]));
                                break;
                            case "ProcessConfig":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\ProcessConfig.xml");
                                _dm.SaveDataTableToDB("t_MFG_ProcessConfig", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "IOConfig":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\IOConfig.xml");
                                _dm.SaveDataTableToDB("t_SYS_IOConfig", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "WordBank":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\WordBank.xml");
                                _dm.SaveDataTableToDB("t_SYS_WordBank", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "Other":
                                // The Other block queues a truncate for each fixed formula, work
                                // order, weighing and log table; sbSql is cleared after every
                                // statement so each list entry holds exactly one command.
                                sbSql.Append("truncate table t_BAS_MultiTankChoice");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_Formula");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_FormulaBlowdownRouting");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_FormulaEntry");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_FormulaProcess");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_ProcessTypeRecord");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkingTimeRecord");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WeighingRecord");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WeighingRecordBarcode");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WeighingRecheckRecord");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkOrder");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkOrderBlowdownRouting");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkOrderCompletionBarcode");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkOrderProcess");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_MFG_WorkOrderFormula");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_SYS_AlarmLog");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                sbSql.Append("truncate table t_SYS_OperationLog");
                                ltSql.Add(sbSql.ToString());
                                sbSql.Clear();
                                // Each optional table is truncated only when SysObjects holds an
                                // object of that name, so no statement is issued against a table
                                // that is absent from this database.
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_DataCollection]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_MFG_DataCollection");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_SYS_FormulaGroup]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_SYS_FormulaGroup");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkingDataCollection]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_MFG_WorkingDataCollection");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkOrderPackingList]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_MFG_WorkOrderPackingList");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_SYS_ProcErrorLog]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_SYS_ProcErrorLog");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_SYS_UploadTasks]')").ToString()) > 0)
                                {
                                    sbSql.Append("truncate table t_SYS_UploadTasks");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                // Groups and Shifts are reloaded from XML instead of being
                                // truncated; each save also receives a select whose where 1=0
                                // matches no rows and only lists columns.
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_BAS_Groups]')").ToString()) > 0)
                                {
                                    xml.Load(Veltevex.AssemblyDirectory + @"\XML\Groups.xml");
                                    _dm.SaveDataTableToDB("t_BAS_Groups", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select [GroupNo] from t_BAS_Groups where 1=0");
                                }
                                if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_BAS_Shifts]')").ToString()) > 0)
                                {
                                    xml.Load(Veltevex.AssemblyDirectory + @"\XML\Shifts.xml");
                                    // Shifts.xml and ShiftsEntry.xml each feed both the live table
                                    // and its History table, so both start from the same default
                                    // rows; the file is loaded again before every save.
                                    _dm.SaveDataTableToDB("t_BAS_Shifts", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select [Guid],ShiftNo,IsDefault,IsEffect from t_BAS_Shifts where 1=0");
                                    xml.Load(Veltevex.AssemblyDirectory + @"\XML\Shifts.xml");
                                    _dm.SaveDataTableToDB("t_BAS_ShiftsHistory", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select [Guid],ShiftNo,IsDefault,IsEffect from t_BAS_ShiftsHistory where 1=0");
                                    xml.Load(Veltevex.AssemblyDirectory + @"\XML\ShiftsEntry.xml");
                                    _dm.SaveDataTableToDB("t_BAS_ShiftsEntry", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select [ShiftGuid],[ShiftName],[StartTime],[EndTime],[StartTimeMinutes],[EndTimeMinutes],[IsMorrow],[GroupNo] from t_BAS_ShiftsEntry where 1=0");
                                    xml.Load(Veltevex.AssemblyDirectory + @"\XML\ShiftsEntry.xml");
                                    _dm.SaveDataTableToDB("t_BAS_ShiftsEntryHistory", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select [ShiftGuid],[ShiftName],[StartTime],[EndTime],[StartTimeMinutes],[EndTimeMinutes],[IsMorrow],[GroupNo] from t_BAS_ShiftsEntryHistory where 1=0");
                                }
                                break;
                            case "Process":
                                // Runs only when automatic or high-mixer control is switched on;
                                // the table name is qualified with Veltevex.DbName, so the
                                // truncate targets that database rather than whichever one is
                                // current.
                                if (Veltevex.UseAutomaticControl || Veltevex.UseHighMixerControl)
                                {
                                    sbSql.Append("truncate table " + Veltevex.DbName + ".dbo.t_MFG_ProcessDataCollection");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region 一体化数据库清除
                    foreach (string sTable in ltTables)
                    {
                        switch (sTable)
                        {
                            case "MachineParameter":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\MachineParameter.xml");
                                // For machine parameters the integrated branch passes an empty
                                // string and true as two extra arguments, which the non-integrated
                                // branch does not pass.
                                _dm.SaveDataTableToDB("t_BAS_MachineParameter", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), string.Empty, true);
                                break;
                            case "ProcessConfig":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\ProcessConfig.xml");
                                _dm.SaveDataTableToDB("t_MFG_ProcessConfig", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "IOConfig":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\IOConfig.xml");
                                _dm.SaveDataTableToDB("t_SYS_IOConfig", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "WordBank":
                                xml.Load(Veltevex.AssemblyDirectory + @"\XML\WordBank.xml");
                                _dm.SaveDataTableToDB("t_SYS_WordBank", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                break;
                            case "Other":
                                {
                                    sbSql.Append("truncate table t_BAS_MultiTankChoice");
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    // Formula child rows are removed through a join on
                                    // t_MFG_Formula filtered by MachineCode and Corp, and they are
                                    // queued before the parent delete further down, because once
                                    // the parent rows are gone the join can no longer find this
                                    // machine's children.
                                    sbSql.AppendLine(" delete t_MFG_FormulaBlowdownRouting from t_MFG_Formula t1 where t_MFG_FormulaBlowdownRouting.MFormulaGUID=t1.GUID ");
                                    sbSql.AppendFormat(" and t1.MachineCode={0} ", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendLine(" delete t_MFG_FormulaEntry from t_MFG_Formula t1 where t_MFG_FormulaEntry.MFormulaGUID=t1.GUID");
                                    sbSql.AppendFormat(" and t1.MachineCode={0} ", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendLine(" delete t_MFG_FormulaProcess from t_MFG_Formula t1 where t_MFG_FormulaProcess.MFormulaGUID=t1.GUID");
                                    sbSql.AppendFormat(" and t1.MachineCode={0} ", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete t_MFG_Formula where MachineCode={0} ", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendLine("delete from t_SYS_FormulaGroup");
                                    // AND binds tighter than OR, so this removes rows for this
                                    // Corp and machine together with every row whose Corp or
                                    // MachineID is null.
                                    sbSql.AppendLine(string.Format(" where Corp='{0}' and MachineID={1} or (Corp is null or MachineID is null)", Veltevex.BU_Code, Veltevex.MachineID));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    // When Veltevex.MESExist is set, collection rows are deleted
                                    // by LineID in the PMS_DC database as part of the batch;
                                    // otherwise the table is truncated at once through a DBLocal
                                    // instance, outside ltSql.
                                    if (Veltevex.MESExist)
                                    {
                                        sbSql.AppendFormat("delete PMS_DC.dbo.t_MFG_ProcessDataCollection where LineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                        ltSql.Add(sbSql.ToString());
                                        sbSql.Clear();
                                    }
                                    else
                                    {
                                        sbSql.Clear();
                                        sbSql.AppendLine("truncate table t_MFG_ProcessDataCollection");
                                        new DBLocal().ExecuteNonQuery(sbSql.ToString());
                                        sbSql.Clear();
                                    }
                                    // From here on the deletes are filtered by MachineID and Corp,
                                    // and several name the PMS database explicitly rather than
                                    // relying on the current one.
                                    sbSql.AppendFormat("delete PMS.dbo.t_MFG_ProcessTypeRecord where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete t_MFG_WorkingTimeRecord where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete [PMS].[dbo].[t_MFG_ZWeighingRecord] where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode] where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete PMS.dbo.t_MFG_WeighingRecheckRecord where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode] where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    // Work order child rows are matched to t_MFG_WorkOrder on
                                    // WorkOrderNo, MachineID and BU_Code, and they are queued
                                    // ahead of the parent delete for the same ordering reason as
                                    // the formula tables; these tables filter on BU_Code rather
                                    // than Corp.
                                    sbSql.AppendFormat("delete t_MFG_WorkOrderBlowdownRouting from t_MFG_WorkOrder t1 where t_MFG_WorkOrderBlowdownRouting.WorkOrderNo=t1.WorkOrderNo and t1.MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.BU_Code='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete t_MFG_WorkOrderProcess from t_MFG_WorkOrder t1 where t_MFG_WorkOrderProcess.WorkOrderNo=t1.WorkOrderNo and t1.MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.BU_Code='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete t_MFG_WorkOrderFormula from t_MFG_WorkOrder t1 where t_MFG_WorkOrderFormula.WorkOrderNo=t1.WorkOrderNo and t1.MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and t1.BU_Code='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete t_MFG_WorkOrder where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and BU_Code='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    sbSql.AppendFormat("delete [PMS].[dbo].[t_SYS_ZAlarmLog] where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    // The existence check keeps the delete from being issued when
                                    // this database has no such table.
                                    if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkingDataCollection]')").ToString()) > 0)
                                    {
                                        sbSql.AppendFormat("delete t_MFG_WorkingDataCollection where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                        ltSql.Add(sbSql.ToString());
                                        sbSql.Clear();
                                    }
                                    sbSql.AppendFormat("delete PMS.dbo.t_MFG_WorkOrderPackingList where MachineID={0}", Veltevex.MachineID); sbSql.AppendLine(string.Format(" and Corp='{0}'", Veltevex.BU_Code));
                                    ltSql.Add(sbSql.ToString());
                                    sbSql.Clear();
                                    // Error log and upload tasks are truncated entirely even in
                                    // integrated mode, not filtered by machine.
                                    if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_SYS_ProcErrorLog]')").ToString()) > 0)
                                    {
                                        sbSql.Append("truncate table t_SYS_ProcErrorLog");
                                        ltSql.Add(sbSql.ToString());
                                        sbSql.Clear();
                                    }
                                    if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_SYS_UploadTasks]')").ToString()) > 0)
                                    {
                                        sbSql.Append("truncate table t_SYS_UploadTasks");
                                        ltSql.Add(sbSql.ToString());
                                        sbSql.Clear();
                                    }
                                    // The Groups reload uses a column list that includes Corp and
                                    // MachineID, which UptMachineID has just filled in.
                                    if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_BAS_Groups]')").ToString()) > 0)
                                    {
                                        xml.Load(Veltevex.AssemblyDirectory + @"\XML\Groups.xml");
                                        _dm.SaveDataTableToDB("t_BAS_Groups", UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]), "select Corp,MachineID,[GroupNo] from t_BAS_Groups where 1=0");
                                    }
                                    if (int.Parse(_db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_BAS_Shifts]')").ToString()) > 0)
                                    {
                                        // Entry rows are removed first by a subquery on their
                                        // parent shift Guid, while the parent rows still exist to
                                        // match; these deletes run immediately through _db rather
                                        // than joining ltSql.
                                        sbSql.Clear();
                                        sbSql.AppendLine(" delete from t_BAS_ShiftsEntry");
                                        sbSql.AppendLine(" where ShiftGuid in ");
                                        sbSql.AppendLine(string.Format(" (select [Guid] from t_BAS_Shifts where Corp='{0}' and MachineID={1} or (Corp is null or MachineID is null))", Veltevex.BU_Code, Veltevex.MachineID));
                                        _db.ExecuteNonQuery(sbSql.ToString());
                                        sbSql.Clear();
                                        sbSql.AppendLine(" delete from t_BAS_ShiftsEntryHistory");
                                        sbSql.AppendLine(" where ShiftGuid in ");
                                        sbSql.AppendLine(string.Format(" (select [Guid] from t_BAS_ShiftsHistory where Corp='{0}' and MachineID={1} or (Corp is null or MachineID is null))", Veltevex.BU_Code, Veltevex.MachineID));
                                        _db.ExecuteNonQuery(sbSql.ToString());
                                        xml.Load(Veltevex.AssemblyDirectory + @"\XML\ShiftsEntry.xml");
                                        DataTable dtShiftsEntryXml = UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                        // The per-machine key is MachineID followed by the first
                                        // XML row's ShiftGuid, and every entry row receives it;
                                        // for example MachineID 3 with ShiftGuid abc gives 3abc.
                                        // An empty ShiftsEntry.xml table makes Rows[0] throw.
                                        string sShiftsEntryGuid = Veltevex.MachineID + dtShiftsEntryXml.Rows[0]["ShiftGuid"].ToString();
                                        foreach (DataRow dr in dtShiftsEntryXml.Rows)
                                        {
                                            dr["ShiftGuid"] = sShiftsEntryGuid;
                                        }
                                        // This save goes through _db with the column-only select,
                                        // not through _dm like the other reloads.
                                        _db.SaveDataTableToDB("select [ShiftGuid],[ShiftName],[StartTime],[EndTime],[StartTimeMinutes],[EndTimeMinutes],[IsMorrow],[GroupNo] from t_BAS_ShiftsEntry where 1=0", dtShiftsEntryXml);
                                        sbSql.Clear();
                                        // The history copy is an INSERT ... SELECT from the rows
                                        // just saved, limited to the new key, so the live and
                                        // history entries carry identical values.
                                        sbSql.AppendLine(" insert t_BAS_ShiftsEntryHistory ([ShiftGuid],[ShiftName],[StartTime],[EndTime],[StartTimeMinutes],[EndTimeMinutes],[IsMorrow],[GroupNo])");
                                        sbSql.AppendLine(" select [ShiftGuid],[ShiftName],[StartTime],[EndTime],[StartTimeMinutes],[EndTimeMinutes],[IsMorrow],[GroupNo]");
                                        sbSql.AppendLine(" from t_BAS_ShiftsEntry ");
                                        sbSql.AppendLine(string.Format(" where ShiftGuid='{0}'", sShiftsEntryGuid));
                                        _db.ExecuteNonQuery(sbSql.ToString());
                                        //班次
                                        xml.Load(Veltevex.AssemblyDirectory + @"\XML\Shifts.xml");
                                        DataTable dtShiftsXml = UptMachineID(veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                                        // The parent shift uses the same MachineID-prefixed scheme
                                        // for its Guid; only row 0 of Shifts.xml is renamed before
                                        // saving and copying to history.
                                        sShiftsEntryGuid = Veltevex.MachineID + dtShiftsXml.Rows[0]["Guid"].ToString();
                                        dtShiftsXml.Rows[0]["Guid"] = sShiftsEntryGuid;
                                        _dm.SaveDataTableToDB("t_BAS_Shifts", dtShiftsXml, "select Corp,MachineID,[Guid],ShiftNo,IsDefault,IsEffect from t_BAS_Shifts where 1=0");
                                        sbSql.Clear();
                                        sbSql.AppendLine(" insert t_BAS_ShiftsHistory (Corp,MachineID,[Guid],ShiftNo,IsDefault,IsEffect)");
                                        sbSql.AppendLine(" select Corp,MachineID,[Guid],ShiftNo,IsDefault,IsEffect");
                                        sbSql.AppendLine(" from t_BAS_Shifts ");
                                        sbSql.AppendLine(string.Format(" where [Guid]='{0}'", sShiftsEntryGuid));
                                        _db.ExecuteNonQuery(sbSql.ToString());
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion
                }

                // The batch is sent only when something was queued; the XML reloads and the
                // statements run immediately above have already been applied by this point.
                if (ltSql.Count > 0) _db.ExecuteSqlTran(ltSql);
            }
            catch
            {
                throw;
            }
        }

        public DataTable UptMachineID(DataTable dt)
        {
            // Overwrites MachineID and Corp in every row with Veltevex.MachineID and
            // Veltevex.BU_Code, but only for columns that exist; a null table, or one without
            // those columns, comes back unchanged. The table passed in is changed in place and the
            // same instance is returned, which is why calls can be nested inside SaveDataTableToDB
            // arguments.
            try
            {
                if (dt != null && dt.Columns.Contains("MachineID"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["MachineID"] = Veltevex.MachineID;
                    }
                }
                if (dt != null && dt.Columns.Contains("Corp"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["Corp"] = Veltevex.BU_Code;
                    }
                }
                return dt;
            }
            catch
            {
                throw;
            }
        }

        public void ClearRemoteDatabase(List<string> ltTables)
        {
            try
            {
                // Each selected block runs its statements immediately through _db, so unlike
                // ClearDatabase there is no batch and earlier deletes stay applied if a later one
                // fails.
                XmlDocument xml = new XmlDocument();
                Veltevex veltevex = new Veltevex();
                string sTable = Veltevex.IntegratedDbMode ? string.Empty : "Tanks.";
                foreach (string Table in ltTables)
                {
                    switch (Table)
                    {
                        case "MachineChannelsTemp":
                            xml.Load(Veltevex.AssemblyDirectory + @"\XML\MachineChannelsTemp.xml");
                            // Channel templates are reloaded from XML without UptMachineID, so the
                            // file's MachineID and Corp values are saved as they are.
                            _dm.SaveDataTableToDB("t_BAS_MachineChannelsTemp", veltevex.ConvertXMLToDataSet(xml.InnerXml).Tables[0]);
                            break;
                        case "Other":
                            if (!Veltevex.IntegratedDbMode)
                            {
                                // The non-integrated branch empties whole tables, three of them
                                // through four-part names that go through the Tanks linked server
                                // into LineInventory.
                                _db.ExecuteNonQuery("delete from t_BAS_Buckets");
                                _db.ExecuteNonQuery("delete from t_BAS_MachineChannels");
                                _db.ExecuteNonQuery("delete from t_BAS_Parts");
                                _db.ExecuteNonQuery("delete from Tanks.LineInventory.dbo.t_BAS_BucketStock ");
                                _db.ExecuteNonQuery("delete from Tanks.LineInventory.dbo.t_BAS_BucketStockAdjustment ");
                                _db.ExecuteNonQuery("delete from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode");
                            }
                            else
                            {
                                // Integrated mode empties Buckets entirely, deletes channels for
                                // this Corp and machine plus rows with a null Corp or MachineID
                                // (same AND/OR precedence as above), and removes stock rows only
                                // where MachineID is 0.
                                _db.ExecuteNonQuery("delete from [LineInventory].[dbo].t_BAS_Buckets");
                                _db.ExecuteNonQuery(string.Format("delete from [LineInventory].[dbo].t_BAS_MachineChannels where Corp='{0}' and MachineID={1} or (Corp is null or MachineID is null)", Veltevex.BU_Code, Veltevex.MachineID));
                                _db.ExecuteNonQuery("delete from LineInventory.dbo.t_BAS_BucketStock where MachineID=0 ");
                                _db.ExecuteNonQuery("delete from LineInventory.dbo.t_BAS_BucketStockAdjustment where MachineID=0 ");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetDefaultParameter()
        {
            try
            {
                // Non-integrated mode returns every parameter row; integrated mode returns only
                // the rows for Veltevex.MachineID.
                if (!Veltevex.IntegratedDbMode)
                {
                    return _db.ExecuteDataTable(@"select id,Corp,MachineID,ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter");
                }
                else
                {
                    return _db.ExecuteDataTable(string.Format(@"select id,Corp,MachineID,ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter where MachineID={0}", Veltevex.MachineID));
                }
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetBucketParameter()
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    // Parameters are inner-joined to this machine's channels that have a BucketID
                    // above zero, matching ScaleNo to ChannelType and ChannelNo joined by a dash;
                    // for example type W and number 2 give W-2.
                    sbSql.AppendLine(@"select id,Corp,MachineID,p.ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter p  ");
                    sbSql.AppendLine(@"inner join ");
                    // MachineID is compared as a quoted literal in the channel subquery.
                    sbSql.AppendFormat(@"(select concat(ChannelType, '-', ChannelNo) ScaleNo, BucketID from t_BAS_MachineChannels where MachineID='{0}' and BucketID > 0) c ", Veltevex.MachineID);
                    sbSql.AppendLine(@"on p.ScaleNo = c.ScaleNo ");
                    return _db.ExecuteDataTable(sbSql.ToString());
                }
                else
                {
                    sbSql.AppendLine(@"select id,Corp,MachineID,p.ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter p  ");
                    sbSql.AppendLine(@"inner join ");
                    sbSql.AppendFormat(@"(select concat(ChannelType, '-', ChannelNo) ScaleNo, BucketID from t_BAS_MachineChannels where MachineID='{0}' and BucketID > 0) c ", Veltevex.MachineID);
                    sbSql.AppendLine(@"on p.ScaleNo = c.ScaleNo ");
                    return _db.ExecuteDataTable(sbSql.ToString());
                }
            }
            catch
            {
                throw;
            }
        }

        public void SaveDefaultParameter(DataTable dt, DataGridView dgv)
        {
            try
            {
                // Each select uses where 1=0, so it returns no rows and only supplies the column
                // list that SaveDgvChg receives along with the edited table and grid; integrated
                // mode adds Corp and MachineID to that list.
                StringBuilder sbSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    sbSql.AppendLine(@"select id,ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter where 1=0");
                }
                else
                {
                    sbSql.AppendLine(@"select id,Corp,MachineID,ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch from t_BAS_MachineParameter  where 1=0");
                }

                _db.SaveDgvChg(sbSql.ToString(), dt, dgv);
            }
            catch
            {
                throw;
            }
        }

        public void SaveDataTableToXml(DataTable dt, string xmlFilePath)
        {
            try
            {
                // Returns without touching the disk when there are no rows or no path; otherwise
                // any existing file is deleted first, so the new file holds only the current rows.
                if (dt == null || dt.Rows.Count < 1 || string.IsNullOrWhiteSpace(xmlFilePath))
                {
                    return;
                }
                string pFilePath = xmlFilePath;
                if (File.Exists(pFilePath))
                {
                    File.Delete(pFilePath);
                }
                // A missing folder is created before the document is built.
                string folder = Path.GetDirectoryName(pFilePath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                if (Directory.Exists(folder))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlNode xmlDtNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                    xmlDoc.AppendChild(xmlDtNode);
                    // The root element is MachineParameter, each row becomes a row element with
                    // one child per column named after it, and values are written through
                    // ToString, so a DBNull cell becomes empty text.
                    XmlNode root = xmlDoc.CreateElement("MachineParameter");
                    xmlDoc.AppendChild(root);
                    foreach (DataRow dr in dt.Rows)
                    {
                        XmlNode dtNode = xmlDoc.CreateNode(XmlNodeType.Element, "row", null);
                        for (int n = 0; n < dt.Columns.Count; n++)
                        {
                            XmlNode property = xmlDoc.CreateNode(XmlNodeType.Element, dt.Columns[n].ColumnName, null);
                            property.InnerText = dr[n].ToString();
                            dtNode.AppendChild(property);
                        }
                        root.AppendChild(dtNode);
                    }
                    xmlDoc.Save(pFilePath);
                }
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetMenuLevels(bool IsAdvanced)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Non-advanced callers see only menu rows whose LevelID is below 9; advanced
                // callers see every row.
                if (IsAdvanced)
                {
                    sbSql.Append(@"select id,MenuName,MenuHeader,LevelID from t_SYS_MenuLevel");
                }
                else
                {
                    sbSql.Append(@"select id,MenuName,MenuHeader,LevelID from t_SYS_MenuLevel where LevelID<9");
                }
                return _db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            {
                throw;
            }
        }

        public void SaveMenuLevels(DataTable dt, DataGridView dgv)
        {
            try
            {
                // The where 1=0 select returns no rows and only lists the columns passed with the
                // edited table and grid to SaveDgvChg.
                _db.SaveDgvChg(@"select id,MenuName,MenuHeader,LevelID from t_SYS_MenuLevel where 1=0", dt, dgv);
            }
            catch
            {
                throw;
            }
        }

        public void DataBaseClean(string sDtf, bool bM, bool bW, bool bF)
        {
            try
            {
                // sDtf is the cutoff time, and the flags choose bucket stock and material barcodes
                // (bM), weighing records (bW) and a shrink of the database (bF). Every chosen
                // statement goes into one list for ExecuteSqlTran, which is called even when all
                // flags are false and the list is empty.
                StringBuilder sbSql = new StringBuilder();
                List<string> ltSql = new List<string>();
                if (bM)
                {
                    // ToSqlDateTime throws on an unparseable cutoff before any statement is
                    // queued.
                    string sDate = ToSqlDateTime(sDtf);
                    // Stock rows are removed only when Validflag is 0 and barcodes only when
                    // BeUsed is 1, in both cases with a CreateTime before the cutoff.
                    sbSql.AppendFormat(@"delete [AWS_V5].[dbo].[t_BAS_BucketStock] where [Validflag]=0 and [CreateTime]<'{0}'", sDate);
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat(@"delete [AWS_V5].[dbo].[t_BAS_BucketStockWorkOrder] where [CreateTime]<'{0}'", sDate);
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat(@"delete [AWS_V5].[dbo].[t_BAS_MaterialBarcode] where [BeUsed]=1 and [CreateTime]<'{0}'", sDate);
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                }
                if (bW)
                {
                    string sDate = ToSqlDateTime(sDtf);
                    // Weighing records use WeighTime for the cutoff, while their barcodes use
                    // CreateTime.
                    sbSql.AppendFormat(@"delete [AWS_V5].[dbo].[t_MFG_WeighingRecord] where [WeighTime]<'{0}'", sDate);
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                    sbSql.AppendFormat(@"delete [AWS_V5].[dbo].[t_MFG_WeighingRecordBarcode] where [CreateTime]<'{0}'", sDate);
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                }
                if (bF)
                {
                    //收缩数据库   
                    sbSql.AppendFormat(@"DBCC SHRINKDATABASE({0})", "AWS_V5");
                    ltSql.Add(sbSql.ToString());
                    sbSql.Clear();
                }
                _db.ExecuteSqlTran(ltSql);
            }
            catch
            {
                throw;
            }
        }

        public void CleanWeighingRecord(string sDtf)
        {
            try
            {
                // Runs the same two deletes as the bW flag in DataBaseClean, but as two separate
                // calls; if the second fails, the first has already been applied.
                string sDate = ToSqlDateTime(sDtf);
                _db.ExecuteNonQuery(string.Format(@"delete [AWS_V5].[dbo].[t_MFG_WeighingRecord] where [WeighTime]<'{0}'", sDate));
                _db.ExecuteNonQuery(string.Format(@"delete [AWS_V5].[dbo].[t_MFG_WeighingRecordBarcode] where [CreateTime]<'{0}'", sDate));
            }
            catch
            {
                throw;
            }
        }

        public void CleanFinishWorkorderRecord(string sDtf)
        {
            try
            {
                // Completion barcodes created before the cutoff are deleted; the cutoff is
                // formatted by ToSqlDateTime.
                _db.ExecuteNonQuery(string.Format(@"delete [AWS_V5].[dbo].[t_MFG_WorkOrderCompletionBarcode] where [CreateTime]<'{0}'", ToSqlDateTime(sDtf)));
            }
            catch
            {
                throw;
            }
        }

        public void ShrinkDataBase(string sDataBaseNam)
        {
            try
            {
                // The name is wrapped in brackets with every ] doubled, so a name such as a]b is
                // written as [a]]b] and stays a single identifier.
                _db.ExecuteNonQuery(string.Format(@"DBCC SHRINKDATABASE([{0}])", (sDataBaseNam ?? string.Empty).Replace("]", "]]")));
            }
            catch
            {
                throw;
            }
        }

        private static string ToSqlDateTime(string sDtf)
        {
            // DateTime.Parse reads the text with the current culture, and the result is written as
            // a four-digit year, two-digit month and day, a T, 24-hour time and three-digit
            // milliseconds, using the invariant culture, so the SQL literal does not depend on
            // regional settings.
            return DateTime.Parse(sDtf).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        //xml文件无则新建              //这些方法通用

        public void WriteDtToXml(string IOGroup, string pFilePath, DataTable pDt, string Description)
        {
            // Decides by file state: with no file, CreateFileAndRoot writes a new one; if the file
            // has no IOGroup with this Name, WriteDtToXml2 appends the group; otherwise
            // CreateAddressNode is called for each row whose address is missing, and every such
            // call loads and saves the file again.
            try
            {
                if (File.Exists(pFilePath))
                {
                    //如果存在xml文件
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(pFilePath);

                    // Group names are read from the Name attribute of every IOGroup element; an
                    // IOGroup without that attribute throws NullReferenceException.
                    List<string> ltxmlIOGroup = new List<string>();
                    XmlNodeList IOGroupNodelst = xmlDoc.GetElementsByTagName("IOGroup");
                    foreach (XmlNode Node in IOGroupNodelst)
                    {
                        ltxmlIOGroup.Add(Node.Attributes["Name"].Value);//取xml文件中的IOGroup值  
                    }
                    if (ltxmlIOGroup.Contains(IOGroup))//从句一：检查selectIOGroup是否存在        
                    {
                        //获取xml文件中的地址值集合
                        List<string> ltxmlAddress = new List<string>();
                        // Addresses are collected from every Address element in the whole file,
                        // not only this group, so an address already stored under another group
                        // counts as present and is not added here.
                        XmlNodeList Addresslst = xmlDoc.GetElementsByTagName("Address");
                        foreach (XmlNode Node in Addresslst)
                        {
                            if (Veltevex.CommType == "0")
                            {
                                ltxmlAddress.Add(Node.Attributes["IOAddress"].Value);
                            }
                            else
                            {
                                ltxmlAddress.Add(Node.Attributes["ClientHandle"].Value);
                            }
                        }
                        // 检查dt中的每一个地址是否在ltxmlAddress集合中
                        for (int i = 0; i < pDt.Rows.Count; i++)
                        {
                            string sIOAddress = string.Empty;
                            // The key column position depends on CommType: column 3 holds
                            // IOAddress and column 2 holds ClientHandle, the same positions
                            // CreateAddressNode compares against.
                            if (Veltevex.CommType == "0")
                            {
                                sIOAddress = pDt.Rows[i][3].ToString();//取table中的IOAddress
                            }
                            else
                            {
                                sIOAddress = pDt.Rows[i][2].ToString();//取table中的ClientHandle
                            }
                            //如果不在则添加一个节点
                            if (!ltxmlAddress.Contains(sIOAddress))
                            {
                                //添加一个节点
                                CreateAddressNode(IOGroup, pFilePath, pDt, sIOAddress);
                            }
                        }
                    }
                    else//从句二：如果selectIOGroup不存在 
                    {
                        //在现有文件中创建IOGroup部分
                        WriteDtToXml2(IOGroup, pFilePath, pDt, Description);
                    }
                }
                else
                {
                    //如果不存在xml文件
                    CreateFileAndRoot(IOGroup, pFilePath, pDt, Description);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void CreateFileAndRoot(string IOGroup, string pFilePath, DataTable pDt, string Description)
        {
            try
            {
                // A null or empty table writes nothing, so no file is created and later calls will
                // still see the file as missing.
                if (pDt == null || pDt.Rows.Count < 1)
                {
                    return;
                }
                string folder = Path.GetDirectoryName(pFilePath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                if (Directory.Exists(folder))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlNode xmlNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                    xmlDoc.AppendChild(xmlNode);

                    XmlNode Root = xmlDoc.CreateElement("Root");
                    xmlDoc.AppendChild(Root);

                    // With CommType "0" rows are ordered by IOValue as text, then grouped by
                    // IOName, and each group adds one Address element from its first row. Because
                    // the order is by string, a value of 10 sorts before 9, and rows sharing an
                    // IOName produce only one element.
                    if (Veltevex.CommType == "0")
                    {
                        //按IOValue排序后根据IOName分组
                        var groupByIOValue =
                                    from w in pDt.AsEnumerable()
                                    orderby w.Field<string>("IOValue")
                                    group w by w.Field<string>("IOName")
                                        into g
                                        select g;
                        //根据FormName建节点IOGroup
                        XmlNode FormNode = xmlDoc.CreateNode(XmlNodeType.Element, "IOGroup", null);//建IOGroup节点
                        ((XmlElement)FormNode).SetAttribute("Name", IOGroup);// 设置IOGroup.Name,FormNode为IOGroup
                        ((XmlElement)FormNode).SetAttribute("Description", Description);// 设置IOGroup.Description,FormNode为IOGroup

                        //在IOGroup下建循环建多个Element节点------------------------------------------------------------------------------------------        
                        groupByIOValue.ToList().ForEach(q =>
                        {
                            XmlNode ele = xmlDoc.CreateNode(XmlNodeType.Element, "Address", null);

                            ((XmlElement)ele).SetAttribute("IOName", q.First().Field<string>("IOName"));//设置Element.Name
                            ((XmlElement)ele).SetAttribute("IOAddress", q.First().Field<string>("IOAddress"));//设置Element.IOAddress

                            // A null IOValue becomes 0; Convert.ToDecimal uses the current
                            // culture, and the 0.### format keeps at most three decimals and drops
                            // trailing zeros, so 12.50 is written as 12.5 and 3.14159 as 3.142.
                            decimal ddd = 0.00M;
                            if (q.First().Field<string>("IOValue") != null)
                                ddd = Convert.ToDecimal(q.First().Field<string>("IOValue"));
                            ((XmlElement)ele).SetAttribute("IOValue", ddd.ToString("0.###"));//设置Element.IOValue值

                            FormNode.AppendChild(ele);//添加子节点Element到节点IOGroup中

                        });
                        Root.AppendChild(FormNode);//添加子节点IOGroup到节点Root中                                
                    }
                    else
                    {
                        // Other CommType values group by ShowMassage with no ordering and take
                        // ClientHandle and Value from each group's first row.
                        var groupByIOValue =
                            from w in pDt.AsEnumerable()
                            group w by w.Field<string>("ShowMassage")
                                into g
                                select g;
                        //根据FormName建节点IOGroup
                        XmlNode FormNode = xmlDoc.CreateNode(XmlNodeType.Element, "IOGroup", null);//建IOGroup节点
                        ((XmlElement)FormNode).SetAttribute("Name", IOGroup);// 设置IOGroup.Name,FormNode为IOGroup
                        ((XmlElement)FormNode).SetAttribute("Description", Description);// 设置IOGroup.Description,FormNode为IOGroup
                        //在IOGroup下建循环建多个Element节点-----------------------
                        groupByIOValue.ToList().ForEach(q =>
                        {
                            XmlNode ele = xmlDoc.CreateNode(XmlNodeType.Element, "Address", null);
                            ((XmlElement)ele).SetAttribute("IOName", q.First().Field<string>("ShowMassage"));//设置Element.Name
                            ((XmlElement)ele).SetAttribute("ClientHandle", q.First().Field<string>("ClientHandle"));//设置Element.ClientHandle
                            decimal ddd = 0.00M;
                            if (q.First().Field<string>("Value") != null)
                                ddd = Convert.ToDecimal(q.First().Field<string>("Value"));
                            ((XmlElement)ele).SetAttribute("IOValue", ddd.ToString("0.###"));//设置Element.IOValue值
                            FormNode.AppendChild(ele);//添加子节点Element到节点IOGroup中

                        });
                        Root.AppendChild(FormNode);//添加子节点IOGroup到节点Root中                                
                    }


                    // The whole document, holding one Root with a single IOGroup, is saved once at
                    // the end.
                    xmlDoc.Save(pFilePath);
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        public void WriteDtToXml2(string IOGroup, string pFilePath, DataTable pDt, string Description)
        {
            try
            {
                // Appends a new IOGroup to the root of an existing file; it relies on the caller,
                // such as WriteDtToXml, to have confirmed that no group with this Name is already
                // there.
                XmlDocument xmlDoc = new XmlDocument();//声明xml文件       
                xmlDoc.Load(pFilePath);//加载xml文件
                XmlElement root = xmlDoc.DocumentElement;
                XmlNode FormNode = xmlDoc.CreateNode(XmlNodeType.Element, "IOGroup", null);//建IOGroup节点
                #region --IOGroup以机台类型为单位的Name

                ((XmlElement)FormNode).SetAttribute("Name", IOGroup);// 设置IOGroup.Name,FormNode为IOGroup
                ((XmlElement)FormNode).SetAttribute("Description", Description);// 设置IOGroup.Description,FormNode为IOGroup

                #endregion

                // Same grouping as CreateFileAndRoot for CommType "0": ordered by IOValue text and
                // grouped by IOName, one Address per group from its first row.
                if (Veltevex.CommType == "0")
                {
                    var groupByIOValue =
                        from w in pDt.AsEnumerable()
                        orderby w.Field<string>("IOValue")
                        group w by w.Field<string>("IOName")
                            into g
                            select g;

                    #region 分组方式：IOValue，IOName
                    groupByIOValue.ToList().ForEach(q =>
                    {
                        XmlNode ele = xmlDoc.CreateNode(XmlNodeType.Element, "Address", null);

                        ((XmlElement)ele).SetAttribute("IOName", q.First().Field<string>("IOName"));//设置Element.Name
                        ((XmlElement)ele).SetAttribute("IOAddress", q.First().Field<string>("IOAddress"));//设置Element.IOAddress
                        ((XmlElement)ele).SetAttribute("IOValue", Convert.ToDecimal(q.First().Field<string>("IOValue")).ToString("0.###"));//设置Element.IOValue值

                        FormNode.AppendChild(ele);//添加子节点Element到节点IOGroup中
                    });
                    #endregion

                    //在IOGroup下建循环建多个Element节点
                }
                else
                {
                    // Here rows are grouped by ClientHandle, whereas CreateFileAndRoot groups by
                    // ShowMassage, so the same table can yield a different number of Address
                    // elements depending on which path writes it.
                    var groupByIOValue =
                        from w in pDt.AsEnumerable()
                        group w by w.Field<string>("ClientHandle")
                            into g
                            select g;

                    #region 分组方式：ClientHandle
                    groupByIOValue.ToList().ForEach(q =>
                    {
                        XmlNode ele = xmlDoc.CreateNode(XmlNodeType.Element, "Address", null);
                        ((XmlElement)ele).SetAttribute("IOName", q.First().Field<string>("ShowMassage"));//设置Element.Name
                        ((XmlElement)ele).SetAttribute("ClientHandle", q.First().Field<string>("ClientHandle"));//设置Element.ClientHandle
                        ((XmlElement)ele).SetAttribute("IOValue", Convert.ToDecimal(q.First().Field<string>("Value")).ToString("0.###"));//设置Element.IOValue值
                        FormNode.AppendChild(ele);//添加子节点Element到节点IOGroup中
                    });
                    #endregion

                    //在IOGroup下建循环建多个Element节点
                }

                // The group is added under the document element, whatever that element is named,
                // and the file is saved once.
                root.AppendChild(FormNode);
                xmlDoc.Save(pFilePath);//将xml数据保存为指定的xml文档。
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        //已有FormName，Address不存在的情况下写入Element ，就是添加IOAddress  
        public void CreateAddressNode(string IOGroup, string pFilePath, DataTable pDt, string address)
        {
            // Loads the file, finds the IOGroup by Name through XPath with the Name placed inside
            // quotes, and writes an Address element for rows whose key column equals address.
            // IOName comes from column 0, and IOValue is copied as raw text, without the 0.###
            // formatting used by the other writers.
            try
            {
                //选择xml文档
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(pFilePath);

                XmlElement root = xmlDoc.DocumentElement;
                XmlNode node = xmlDoc.SelectSingleNode("//IOGroup[@Name = '" + IOGroup + "']");//选择IOGroup


                // A single element is created before the loop; if several rows match, later
                // matches overwrite its attributes and appending the same node again moves it
                // rather than copying it, so the group ends up with one element holding the last
                // match's values.
                XmlNode ele = xmlDoc.CreateNode(XmlNodeType.Element, "Address", null);
                for (int i = 0; i < pDt.Rows.Count; i++)
                {
                    if (pDt.Rows[i][Veltevex.CommType == "0" ? 3 : 2].ToString() == address)
                    {
                        ((XmlElement)ele).SetAttribute("IOName", pDt.Rows[i][0].ToString());//设置Element.IOName
                        ((XmlElement)ele).SetAttribute(Veltevex.CommType == "0" ? "IOAddress" : "ClientHandle", address);//设置Element.IOAddress
                        ((XmlElement)ele).SetAttribute("IOValue", pDt.Rows[i][Veltevex.CommType == "0" ? "IOValue" : "Value"].ToString());//设置Element.IOValue
                        // The group must exist, since node is null otherwise; WriteDtToXml calls
                        // this only after finding the Name in the file.
                        node.AppendChild(ele);//添加子节点Element到节点IOGroup中
                    }
                }
                xmlDoc.Save(pFilePath);//将xml数据保存为指定的xml文档。
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void UpdateXml(string IOGroup, string pFilePath, DataGridView dgv)
        {
            try
            {
                // Copies grid values into the file: for each child of the group, the first grid
                // row whose key cell matches gives the new IOValue. CommType "0" compares cell 3
                // with IOAddress and reads cell 2; otherwise it compares cell 1 with ClientHandle
                // and reads cell 4.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(pFilePath);
                // A group with this Name must exist; the foreach over a null node throws
                // NullReferenceException.
                XmlNode node = xmlDoc.SelectSingleNode("//IOGroup[@Name = '" + IOGroup + "']");
                foreach (XmlNode n in node)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Veltevex.CommType == "0")
                        {
                            if (Object.Equals(n.Attributes["IOAddress"].Value, dgv.Rows[i].Cells[3].Value.ToString()))
                            {
                                n.Attributes["IOValue"].Value = dgv.Rows[i].Cells[2].Value.ToString();
                                // The file is saved after every matched element, so values already
                                // updated remain on disk if a later row throws.
                                xmlDoc.Save(pFilePath);
                                break;
                            }
                        }
                        else
                        {
                            if (Object.Equals(n.Attributes["ClientHandle"].Value, dgv.Rows[i].Cells[1].Value.ToString()))
                            {
                                n.Attributes["IOValue"].Value = dgv.Rows[i].Cells[4].Value.ToString();
                                xmlDoc.Save(pFilePath);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void ReadXmlTodgv(string IOGroup, string pFilePath, DataGridView dgv)
        {
            try
            {
                // Does the reverse of UpdateXml with the same cell positions: each element's
                // IOValue is written into the matching grid row's value cell. A missing file or
                // group leaves the grid unchanged.
                if (File.Exists(pFilePath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(pFilePath);
                    XmlNode node = xmlDoc.SelectSingleNode("//IOGroup[@Name = '" + IOGroup + "']");//查IOGroup
                    if (node == null) return;
                    foreach (XmlNode n in node)
                    {
                        for (int i = 0; i < dgv.Rows.Count; i++)
                        {
                            if (Veltevex.CommType == "0")
                            {
                                if (Object.Equals(n.Attributes["IOAddress"].Value, dgv.Rows[i].Cells[3].Value.ToString()))
                                {
                                    dgv.Rows[i].Cells[2].Value = n.Attributes["IOValue"].Value;
                                    // The document is saved after each match although only the
                                    // grid changed, so the file is rewritten with the content it
                                    // was loaded with.
                                    xmlDoc.Save(pFilePath);
                                    break;
                                }
                            }
                            else
                            {
                                if (Object.Equals(n.Attributes["ClientHandle"].Value, dgv.Rows[i].Cells[1].Value.ToString()))
                                {
                                    dgv.Rows[i].Cells[4].Value = n.Attributes["IOValue"].Value;
                                    xmlDoc.Save(pFilePath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
