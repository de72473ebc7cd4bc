/*
 * Reads and writes mixer process data in SQL Server, and in one path MySQL, by building SQL text
 * in a StringBuilder and handing it to a helper object created fresh inside each method. String
 * values are inlined through the quote-doubling helpers, and numeric values are inlined unquoted.
 * The class maintains process headers, their numbered entries and the language-aware configuration
 * list, answers work-order process queries, and inserts collected production and TRS records. No
 * state lives on the instance; the static Common.Veltevex settings (Language, IntegratedDbMode,
 * MESExist, DbName, MachineID, BU_Code) pick the column, target database and helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FormSystem.Model;
using FormSystem.Model.AWS;
using Common;
using System.Data;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// The class has no fields, and every method allocates its own StringBuilder and helper, so one
    /// instance can serve any number of calls and two instances behave alike. Each method rethrows
    /// whatever it catches, so failures from the database layer reach the caller. The existence and
    /// deletability checks are separate calls; AddProcess and DeleteProcess do not make them.
    /// </summary>
    public class D_Process
    {

        /// <summary>
        /// Turns any value into SQL Server string-literal text by doubling each apostrophe, so a'b
        /// becomes a''b. Convert.ToString maps null to an empty string, so a null model field is
        /// written as ''. The result is only correct inside single quotes, and every call in this
        /// class places it there.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Same quoting for MySQL string literals, except that backslashes are also doubled. MySQL
        /// in its default mode reads a backslash inside a literal as an escape, so a value ending
        /// in a backslash would otherwise swallow the closing quote. Example: a\'b becomes a\\''b,
        /// which MySQL reads back as a\'b. Only the isuserMysql branches use it.
        /// </summary>
        private static string MySqlEscape(object value)
        {
            return Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Returns every process header sorted by ProcCode. ProcNum is the entry count that
        /// AddProcessEntryNo keeps up to date. Nothing in this class writes IsValid or EditTime.
        /// </summary>
        public DataTable GetProcess()
        {
            try
            {
                DataTable dt;
                StringBuilder sqlStr = new StringBuilder();
                sqlStr.Append("select id,ProcCode,ProcNum,IsValid,EditTime from t_MFG_Process order by ProcCode");
                // A new helper per call; nothing from an earlier call is reused.
                dbHelper.DB db_Meas = new dbHelper.DB();
                dt = db_Meas.ExecuteDataTable(sqlStr.ToString());
                return dt;
            }
            catch
            {
                // The bare throw rethrows the caught exception unchanged; the try block adds no
                // handling of its own.
                throw;
            }
        }

        /// <summary>
        /// Returns true when at least one header already carries the given ProcCode, found by
        /// counting matching rows. AddProcess does not perform this test itself, so a caller that
        /// wants unique codes has to call this first.
        /// </summary>
        public bool IsProcessCodeExisting(ProcessModel pm)
        {
            try
            {
                
                StringBuilder sqlStr = new StringBuilder();
                // The code is quoted after escaping: ProcCode a'1 is sent as ProcCode='a''1'.
                sqlStr.Append("select COUNT(id) from t_MFG_Process where ProcCode='" + SqlEscape(pm.ProcCode) + "'");
                dbHelper.DB db_Meas = new dbHelper.DB();
                // COUNT always produces exactly one row, so there is always a number to parse. Two
                // matching rows give "2" and true; none give "0" and false.
                return int.Parse(db_Meas.ExecuteScalar(sqlStr.ToString()).ToString()) > 0 ;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts a header with only ProcCode set, so every other column takes its database
        /// default or null. ProcNum can therefore start as null, and AddProcessEntryNo covers that
        /// with isnull. Duplicates are not rejected here.
        /// </summary>
        public void AddProcess(ProcessModel pm)
        {
            try
            {
                dbHelper.DB db_Meas = new dbHelper.DB();
                db_Meas.ExecuteNonQuery("insert into t_MFG_Process(ProcCode) values('" + SqlEscape(pm.ProcCode) + "')");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when no row of t_MFG_Formula refers to this ProcCode (count &lt;= 0) and
        /// false otherwise. It checks by ProcCode, while DeleteProcess deletes by id, so the model
        /// given to both has to carry a matching code and id.
        /// </summary>
        public bool CanDeleteProcess(ProcessModel pm)
        {
            try
            {

                StringBuilder sqlStr = new StringBuilder();
                sqlStr.Append("select COUNT(id) from t_MFG_Formula where ProcCode='" + SqlEscape(pm.ProcCode) + "'");
                dbHelper.DB db_Meas = new dbHelper.DB();
                return int.Parse(db_Meas.ExecuteScalar(sqlStr.ToString()).ToString()) <= 0;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the header with the given id and every entry whose ProcID equals that id. The
        /// two DELETE statements are collected in one list and passed together to ExecuteSqlTran.
        /// The id is written unquoted, so it has to be numeric.
        /// </summary>
        public void DeleteProcess(ProcessModel pm)
        {
            try
            {
                StringBuilder sqlStr = new StringBuilder();
                List<string> sqlList = new List<string>();
                sqlStr.AppendFormat("delete from t_MFG_Process where id={0}", pm.id);
                sqlList.Add(sqlStr.ToString());
                // Clear empties the builder so the next AppendFormat starts a new statement;
                // without it the second list item would hold both statements.
                sqlStr.Clear();
                sqlStr.AppendFormat("delete from t_MFG_ProcessEntry where ProcID={0}", pm.id);
                sqlList.Add(sqlStr.ToString());
                sqlStr.Clear();
                dbHelper.DB db_Meas = new dbHelper.DB();
                db_Meas.ExecuteSqlTran(sqlList);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取工艺配置
        /// </summary>
        /// <returns></returns>
        public DataTable GetProcessConfig()
        {
            try
            {
                DataTable dt;
                StringBuilder sqlStr = new StringBuilder();
                // A fixed row (id 0, group 'C', name '-', ConfigSN 0) is unioned with the real
                // configuration rows. The ORDER BY applies to the whole union, so that row sorts
                // by its ConfigSN of 0 like any other. The name column is picked at run time: with
                // Language zh-CN the query reads [zh-CN] as ConfigName, so t_MFG_ProcessConfig
                // needs a column for every language value in use.
                sqlStr.AppendFormat("select 0 id,'C' ConfigGroup,'-' ConfigName,0 ConfigSN union all select id,ConfigGroup,[{0}] ConfigName,ConfigSN from t_MFG_ProcessConfig order by ConfigSN",Common.Veltevex.Language);
                dbHelper.DB db_Meas = new dbHelper.DB();
                dt = db_Meas.ExecuteDataTable(sqlStr.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads every entry of the process named by pem.ProcID. With no ORDER BY, rows arrive in
        /// whatever order the server returns them, not necessarily by ProcNo. The column list is
        /// the same one SaveProcessEntry selects, so a table filled here has the layout that call
        /// works with.
        /// </summary>
        public DataTable GetProcessEntry(ProcessEntryModel pem)
        {
            try
            {
                DataTable dt;
                dbHelper.DB db_Meas = new dbHelper.DB();
                // ProcID is concatenated unquoted and has to be a number.
                dt = db_Meas.ExecuteDataTable("select id,ProcID,ProcNo,ActionID,MixingTime,MixingTemp,RotateSpeed,Pressure,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime from t_MFG_ProcessEntry where ProcID=" + pem.ProcID);
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Appends one entry to a process in three steps: it reads the current ProcNum, inserts an
        /// entry numbered ProcNum + 1, then resets ProcNum to the real number of entries. Example:
        /// a process with entries 1 to 3 and ProcNum 3 gets an entry with ProcNo 4, and ProcNum
        /// becomes 4. Only ProcID and ProcNo are set; the other entry columns keep their defaults.
        /// </summary>
        public void AddProcessEntryNo(ProcessEntryModel pem)
        {
            try
            {
                dbHelper.DB db_Meas = new dbHelper.DB();
                // isnull turns a ProcNum still null after AddProcess into 0, so the first entry
                // gets ProcNo 1. This read happens before the insert and update are queued, so a
                // failure here writes nothing.
                int procNo = int.Parse(db_Meas.ExecuteScalar("select isnull(ProcNum,0) from t_MFG_Process where id=" + pem.ProcID).ToString());
                StringBuilder sqlStr = new StringBuilder();
                List<string> sqlList = new List<string>();
                sqlStr.AppendFormat("insert into t_MFG_ProcessEntry(ProcID,ProcNo) values({0},{1})", pem.ProcID, procNo + 1);
                sqlList.Add(sqlStr.ToString());
                sqlStr.Clear();
                // The UPDATE ... FROM takes its value from a derived count and is queued after the
                // insert, so the count includes the new row. Because it recounts rather than
                // storing procNo + 1, ProcNum follows the real number of entries when earlier ones
                // were removed. Example: ProcNum 5 with 3 entries left gives ProcNo 6 and then
                // ProcNum 4.
                sqlStr.AppendFormat("update t_MFG_Process set ProcNum=qty from (select count(id) qty from t_MFG_ProcessEntry where ProcID={0}) t where id={1}", pem.ProcID, pem.ProcID);
                sqlList.Add(sqlStr.ToString());
                sqlStr.Clear();
                db_Meas.ExecuteSqlTran(sqlList);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Hands the grid and its bound table to SaveDgvChg together with a SELECT whose WHERE 1=0
        /// matches no rows. That statement therefore carries only the column layout of
        /// t_MFG_ProcessEntry. Its column list has to stay in step with the one in GetProcessEntry.
        /// </summary>
        public void SaveProcessEntry(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            try
            {
                dbHelper.DB db_Meas = new dbHelper.DB();
                db_Meas.SaveDgvChg("select id,ProcID,ProcNo,ActionID,MixingTime,MixingTemp,RotateSpeed,Pressure,PlatformID,ClosingConditionID,TurningTimes,RisingTime,FallingTime from t_MFG_ProcessEntry where 1=0", dt, dgv);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 获取工单密炼工艺
        /// </summary>
        /// <returns></returns>
        public DataSet GetWorkOrderMixerProcess(string[] strWOrkOrderNo)
        {
            try
            {
                DataSet ds;
                // Builds one row per step of t_MFG_WorkOrderProcess for the given work orders.
                // Missing numbers are turned into 0 by ISNULL and cast to int or decimal, so
                // consumers get typed zeros instead of nulls.
                StringBuilder sqlStr = new StringBuilder();
                sqlStr.AppendLine(" SELECT l.[WorkOrderNo]  ");
                sqlStr.AppendLine(" ,cast(l.[SN] as int) as [SN]      "); 
                sqlStr.AppendLine(" ,cast(ISNULL(l.[StepNo],0) as int) as [StepNo]   ");
                sqlStr.AppendLine(" ,l.[ConfigCode]   ");
                //动作
                sqlStr.AppendLine(" ,cast(ISNULL(r.ConfigSN,0) as int) as [Type]   ");
                //ConfigSN的原因是过滤其他工艺，ConfigCode做页面绑定使用
                sqlStr.AppendLine(" ,cast(ISNULL(l.[MixingTime],0) as decimal) as [MixingTime]   ");
                // Several columns are renamed on the way out: MixingTemp becomes Temperature,
                // RotateSpeed becomes Speed, TurningTimes becomes TippingBucketTime, and
                // FallingTime and RisingTime become DownTime and UpTime. Readers of this DataSet
                // use the aliases, not the table column names.
                sqlStr.AppendLine(" ,cast(ISNULL(l.MixingTemp,0) as decimal) as Temperature   ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.RotateSpeed,0) as decimal) as Speed   ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.Pressure,0) as decimal)as Pressure   ");
                //落棂条件
                sqlStr.AppendLine(" ,cast(ISNULL(r1.ConfigSN,0) as int) as Condition   ");
                //ConfigSN是给MesHost接收使用
                sqlStr.AppendLine(" ,cast(ISNULL(l.[TurningTimes],0) as int) as TippingBucketTime   ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[FallingTime],0) as decimal) as DownTime   ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[RisingTime],0) as decimal) as UpTime   ");
                // ProcessMassage is always an empty string in this overload; only the overload
                // taking LanguageCode fills it with text.
                sqlStr.AppendLine(" ,'' as ProcessMassage ");
                //下料条件
                sqlStr.AppendLine(" ,r.LanguageWordCode+(case when r2.LanguageWordCode is null then '' else ','+r2.LanguageWordCode end ) as WordCode ");
                // DischargeScale is the platform's ConfigCode as text, or '0' when the step has no
                // platform.
                sqlStr.AppendLine(" ,ISNULL(r2.ConfigCode,'0') as  DischargeScale  ");
                //加个高速的工艺参数
                sqlStr.AppendLine(" ,ISNULL(r4.[P],0) as P ");
                sqlStr.AppendLine(" ,ISNULL(r4.[I],0) as I ");
                sqlStr.AppendLine(" ,ISNULL(r4.[D],0) as D ");
                sqlStr.AppendLine(" ,ISNULL(r4.[MinRotatingSpeed],0) as MinRotatingSpeed ");
                sqlStr.AppendLine(" ,ISNULL(r4.[MaxRotatingSpeed],0) as MaxRotatingSpeed ");
                // IsLowMixer is passed through without ISNULL, so unlike its neighbours it can be
                // null.
                sqlStr.AppendLine(" ,l.IsLowMixer");
                // HighLowSpeed is the ConfigSN of the entry referenced by HighLowSpeedID, or 0
                // when none matches.
                sqlStr.AppendLine(" ,isnull(r5.ConfigSN,0) HighLowSpeed");
                // t_MFG_ProcessConfig is joined four times under different aliases. r is the
                // action (ActionID), r1 the closing condition, r2 the platform and r5 the high/low
                // speed setting. All joins are left joins, so a step whose IDs match nothing still
                // returns, with the 0 and '0' fallbacks.
                sqlStr.AppendLine(" FROM [dbo].[t_MFG_WorkOrderProcess] l    ");
                sqlStr.AppendLine(" left join [dbo].[t_MFG_ProcessConfig] r   ");
                sqlStr.AppendLine(" on l.ActionID=r.id    ");
                sqlStr.AppendLine(" left join [dbo].[t_MFG_ProcessConfig] r1    ");
                sqlStr.AppendLine(" on l.ClosingConditionID=r1.id   ");
                sqlStr.AppendLine(" left join [dbo].[t_MFG_ProcessConfig] r2    ");
                sqlStr.AppendLine(" on l.PlatformID=r2.id    ");
                // Formula values are reached in two hops: the work order row r3 supplies
                // FormulaGUID, which selects r4 in t_MFG_Formula. A step whose work order or
                // formula is missing gets 0 for P, I, D and both speed limits.
                sqlStr.AppendLine(" left join [dbo].[t_MFG_WorkOrder] r3 ");
                sqlStr.AppendLine(" on l.WorkOrderNo=r3.WorkOrderNo ");
                sqlStr.AppendLine(" left join [dbo].[t_MFG_Formula] r4 ");
                sqlStr.AppendLine(" on r3.FormulaGUID=r4.[GUID] ");                
                sqlStr.AppendLine(" left join [dbo].[t_MFG_ProcessConfig] r5 ");
                sqlStr.AppendLine(" on l.HighLowSpeedID=r5.id");
                // Each work order number is escaped, and the numbers are joined with ',' inside
                // one pair of quotes, so {"A","B"} yields in ('A','B'). An empty array yields in
                // (''), which matches only an empty number. A null array makes Array.ConvertAll
                // throw before any query runs.
                sqlStr.AppendLine(string.Format("   where l.WorkOrderNo in ('{0}') ",string.Join("','", Array.ConvertAll(strWOrkOrderNo, s => SqlEscape(s)))));
                // Sorting is by SN alone, so with several work orders the steps interleave by SN
                // instead of grouping by order.
                sqlStr.AppendLine(" order by SN    ");
                dbHelper.DB db_Meas = new dbHelper.DB();
                ds = db_Meas.Query(sqlStr.ToString());
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取工单密炼工艺
        /// </summary>
        /// <returns></returns>
        public DataSet GetWorkOrderMixerProcess(string[] strWOrkOrderNo,string LanguageCode= "zh-CN")
        {
            try
            {
                // A call that passes only the array binds to the other overload, because C#
                // prefers the candidate that needs no default argument; this one runs only when
                // LanguageCode is given explicitly. It returns fewer columns, with no WordCode,
                // DischargeScale, formula values, IsLowMixer or HighLowSpeed, but fills
                // ProcessMassage.
                DataSet ds;
                StringBuilder sqlStr = new StringBuilder();
                // The CTE pairs every configuration row with its text, in the requested language,
                // from t_SYS_MultiLanguageWords in the AMMWS_Language database. The language test
                // sits in the ON clause, so a configuration without a translation stays in with
                // LanguageText null. The same test in a WHERE clause would drop those rows.
                sqlStr.AppendLine(" with ProcessConfig as   ");
                sqlStr.AppendLine(" (SELECT l.[id]  ");
                sqlStr.AppendLine(" ,l.[ConfigSN]  ");
                sqlStr.AppendLine(" ,l.[ConfigGroup]  ");
                sqlStr.AppendLine(" ,l.[ConfigCode]  ");                
                sqlStr.AppendLine(" ,r.LanguageText  ");
                sqlStr.AppendLine(" FROM  [dbo].[t_MFG_ProcessConfig] l    ");
                sqlStr.AppendLine(" left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] r  ");
                sqlStr.AppendLine(" on l.LanguageWordCode=r.WordCode  ");
                sqlStr.AppendLine(string.Format("   and r.LanguageCode='{0}') ", SqlEscape(LanguageCode)));
                sqlStr.AppendLine(" SELECT l.[WorkOrderNo] ");
                sqlStr.AppendLine(" ,cast(l.[SN] as int) as [SN]     ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[StepNo],0) as int) as [StepNo]  ");
                sqlStr.AppendLine(" ,l.[ConfigCode]  ");
                sqlStr.AppendLine(" ,cast(ISNULL(r.ConfigSN,0) as int) as [Type]  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[MixingTime],0) as decimal) as [MixingTime]  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.MixingTemp,0) as decimal) as Temperature  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.RotateSpeed,0) as decimal) as Speed  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.Pressure,0) as decimal)as Pressure  ");
                sqlStr.AppendLine(" ,cast(ISNULL(r1.ConfigSN,0) as int) as Condition  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[TurningTimes],0) as int) as TippingBucketTime  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[FallingTime],0) as decimal) as DownTime  ");
                sqlStr.AppendLine(" ,cast(ISNULL(l.[RisingTime],0) as decimal) as UpTime  ");
                // ProcessMassage is the action's translated text, followed by an underscore and
                // the platform's text when there is one, so texts A and B give A_B. If the action
                // has no text in that language, the whole value is null.
                sqlStr.AppendLine(" ,r.LanguageText+(case when r2.LanguageText is null then '' else '_'+r2.LanguageText end ) as ProcessMassage  ");                
                sqlStr.AppendLine(" FROM [dbo].[t_MFG_WorkOrderProcess] l   ");
                sqlStr.AppendLine(" left join ProcessConfig r  ");
                sqlStr.AppendLine(" on l.ActionID=r.id   ");
                sqlStr.AppendLine(" left join ProcessConfig r1   ");
                sqlStr.AppendLine(" on l.ClosingConditionID=r1.id  ");
                sqlStr.AppendLine(" left join ProcessConfig r2   ");
                sqlStr.AppendLine(" on l.PlatformID=r2.id   ");


                // WorkOrderNo is unqualified here; among the joined sources only
                // t_MFG_WorkOrderProcess has that column, so it resolves to l. The IN list is
                // built the same way as in the other overload.
                sqlStr.AppendLine(string.Format("   where WorkOrderNo in ('{0}') ", string.Join("','", Array.ConvertAll(strWOrkOrderNo, s => SqlEscape(s)))));
                sqlStr.AppendLine(" order by SN    ");
                dbHelper.DB db_Meas = new dbHelper.DB();
                ds = db_Meas.Query(sqlStr.ToString());
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 增加生产数据
        /// </summary>
        /// <returns></returns>
        public bool AddProcessDataCollection(List<ProcessDataCollectionModel> ListprocessDataCollectionModels, bool isuserMysql = false)
        {
            try
            {
                // Turns each model in the list into its own INSERT string and sends the whole list
                // in one call. isuserMysql outranks everything else; otherwise IntegratedDbMode
                // and then MESExist pick one of three SQL Server targets. LineID is always
                // Common.Veltevex.MachineID, never a value from the model. An empty list still
                // reaches the helper as an empty list.
                ArrayList sql_list = new ArrayList();
                StringBuilder sqlStr = new StringBuilder();
                if (isuserMysql)
                {
                    foreach (ProcessDataCollectionModel pdc in ListprocessDataCollectionModels)
                    {
                        // A fresh builder per model keeps each statement separate; reusing one
                        // without Clear would make every list item repeat all earlier rows.
                        sqlStr = new StringBuilder();
                        sqlStr.AppendLine(" INSERT INTO t_MFG_ProcessDataCollection ");
                        sqlStr.AppendLine("            (WorkOrderNo ");
                        sqlStr.AppendLine("            ,LineID ");
                        sqlStr.AppendLine("            ,Batch ");
                        sqlStr.AppendLine("            ,ProcessType ");
                        sqlStr.AppendLine("            ,MachineType ");
                        sqlStr.AppendLine("            ,AttributeID ");
                        sqlStr.AppendLine("            ,AttributeName ");
                        sqlStr.AppendLine("            ,AttributeValue ");
                        sqlStr.AppendLine("            ,CreateTime) ");
                        sqlStr.AppendLine("      VALUES ");
                        sqlStr.AppendLine(string.Format("            ('{0}' ", MySqlEscape(pdc.WorkOrderNo)));                        
                        // MachineID, Batch, ProcessType and MachineType go in unquoted, so the
                        // text each one formats to has to be a valid SQL number.
                        sqlStr.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.Batch));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.ProcessType));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.MachineType));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", MySqlEscape(pdc.AttributeID)));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", MySqlEscape(pdc.AttributeName)));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", MySqlEscape(pdc.AttributeValue)));                        
                        // CreateTime comes from the MySQL server's clock through now(), not from
                        // the client.
                        sqlStr.AppendLine(string.Format("            ,now()) "));
                        sql_list.Add(sqlStr.ToString());
                    }
                    dbHelper.MysqlHelper DBHelp = new dbHelper.MysqlHelper();
                    DBHelp.ExecuteSqlTran(sql_list);
                    // This branch returns true whenever ExecuteSqlTran returns without throwing.
                    // The SQL Server branches instead return ExecuteSqlTran_1's own result.
                    return true;
                }
                else if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The timestamp is taken once on the client, before the loop, and formatted
                    // with DBDateTimeFormat, so every row of one call gets the same CreateTime.
                    // The integrated branches use getdate() per statement instead.
                    string dateTimeNow = System.DateTime.Now.ToString(DateFormatConst.DBDateTimeFormat);
                    foreach (ProcessDataCollectionModel pdc in ListprocessDataCollectionModels)
                    {
                        sqlStr = new StringBuilder();
                        // The database name from Common.Veltevex.DbName is written into the text
                        // as is, so it has to be a valid database identifier.
                        // DeletePossibleProcessRemains clears the same table in this mode.
                        sqlStr.AppendLine(" INSERT INTO " + Common.Veltevex.DbName + ".dbo.[t_MFG_ProcessDataCollection] ");
                        sqlStr.AppendLine("            (WorkOrderNo ");
                        sqlStr.AppendLine("            ,LineID ");
                        sqlStr.AppendLine("            ,Batch ");
                        sqlStr.AppendLine("            ,ProcessType ");
                        sqlStr.AppendLine("            ,MachineType ");
                        sqlStr.AppendLine("            ,AttributeID ");
                        sqlStr.AppendLine("            ,AttributeName ");
                        sqlStr.AppendLine("            ,AttributeValue ");
                        sqlStr.AppendLine("            ,CreateTime) ");
                        sqlStr.AppendLine("      VALUES ");
                        sqlStr.AppendLine(string.Format("            ('{0}' ",SqlEscape(pdc.WorkOrderNo)));
                        sqlStr.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.Batch));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.ProcessType));
                        sqlStr.AppendLine(string.Format("            ,{0} ", pdc.MachineType));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeID)));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeName)));
                        sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeValue)));
                        // The client timestamp is inserted as a quoted string, so its format has
                        // to be one the server converts to the CreateTime column type.
                        sqlStr.AppendLine(string.Format("            ,'{0}') ", dateTimeNow));
                        sql_list.Add(sqlStr.ToString());
                    }
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    return DBHelp.ExecuteSqlTran_1(sql_list);
                }
                else
                {
                    string dbName = string.Empty;
                    // In integrated mode the target is fixed by name. With MESExist it is PMS_DC's
                    // table, which also has a Corp column filled from BU_Code; without it, AMMWS's
                    // table, written through DBLocal instead of DB. DeletePossibleProcessRemains
                    // picks the same table for each setting.
                    if (Common.Veltevex.MESExist)
                    {
                        dbName="[PMS_DC].[dbo].[t_MFG_ProcessDataCollection]";
                        foreach (ProcessDataCollectionModel pdc in ListprocessDataCollectionModels)
                        {
                            sqlStr = new StringBuilder();
                            sqlStr.AppendLine(string.Format(" INSERT INTO {0} ", dbName));
                            sqlStr.AppendLine("            (Corp ");
                            sqlStr.AppendLine("            ,WorkOrderNo ");
                            sqlStr.AppendLine("            ,LineID ");
                            sqlStr.AppendLine("            ,Batch ");
                            sqlStr.AppendLine("            ,ProcessType ");
                            sqlStr.AppendLine("            ,MachineType ");
                            sqlStr.AppendLine("            ,AttributeID ");
                            sqlStr.AppendLine("            ,AttributeName ");
                            sqlStr.AppendLine("            ,AttributeValue ");
                            sqlStr.AppendLine("            ,CreateTime) ");
                            sqlStr.AppendLine("      VALUES ");
                            // Corp is listed first in the column list, so the VALUES list starts
                            // with the quoted BU_Code.
                            sqlStr.AppendLine(string.Format("            ('{0}' ", Common.Veltevex.BU_Code));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.WorkOrderNo)));
                            sqlStr.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.Batch));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.ProcessType));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.MachineType));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeID)));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeName)));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeValue)));
                            sqlStr.AppendLine("            ,getdate()) ");

                            sql_list.Add(sqlStr.ToString());
                        }
                        dbHelper.DB DBHelp = new dbHelper.DB();
                        return DBHelp.ExecuteSqlTran_1(sql_list);
                    }
                    else
                    {
                        dbName = "[AMMWS].[dbo].[t_MFG_ProcessDataCollection]";
                        foreach (ProcessDataCollectionModel pdc in ListprocessDataCollectionModels)
                        {
                            sqlStr = new StringBuilder();
                            sqlStr.AppendLine(string.Format(" INSERT INTO {0} ", dbName));
                            sqlStr.AppendLine("            (WorkOrderNo ");
                            sqlStr.AppendLine("            ,LineID ");
                            sqlStr.AppendLine("            ,Batch ");
                            sqlStr.AppendLine("            ,ProcessType ");
                            sqlStr.AppendLine("            ,MachineType ");
                            sqlStr.AppendLine("            ,AttributeID ");
                            sqlStr.AppendLine("            ,AttributeName ");
                            sqlStr.AppendLine("            ,AttributeValue ");
                            sqlStr.AppendLine("            ,CreateTime) ");
                            sqlStr.AppendLine("      VALUES ");
                            sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(pdc.WorkOrderNo)));
                            sqlStr.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.Batch));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.ProcessType));
                            sqlStr.AppendLine(string.Format("            ,{0} ", pdc.MachineType));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeID)));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeName)));
                            sqlStr.AppendLine(string.Format("            ,'{0}' ", SqlEscape(pdc.AttributeValue)));
                            sqlStr.AppendLine("            ,getdate()) ");

                            sql_list.Add(sqlStr.ToString());
                        }
                        dbHelper.DBLocal DBHelp = new dbHelper.DBLocal();
                        return DBHelp.ExecuteSqlTran_1(sql_list);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 增加生产数据
        /// </summary>
        /// <returns></returns>
        public bool AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels, bool isuserMysql = false)
        {
            try
            {
                // Follows the same pattern as AddProcessDataCollection for process-type rows: one
                // INSERT per model, sent as a list. MySQL is used when isuserMysql is set;
                // otherwise SQL Server through DB, with the table chosen by IntegratedDbMode.
                // AttributeTime and CreateTime are both set from the server clock at insert, so no
                // time from the model is written.
                ArrayList sql_list = new ArrayList();
                StringBuilder sqlStr = new StringBuilder();
                if (isuserMysql)
                {
                    foreach (ProcessTypeRecordModel p in ListProcessTypeRecordModels)
                    {
                        sqlStr = new StringBuilder();
                        sqlStr.AppendLine(" INSERT INTO t_MFG_ProcessTypeRecord (  ");
                        sqlStr.AppendLine(" WorkOrderNo , ");
                        sqlStr.AppendLine(" Batch , ");
                        sqlStr.AppendLine(" ProcessType , ");
                        sqlStr.AppendLine(" ProcessSN , ");
                        sqlStr.AppendLine(" AttributeGroup , ");
                        sqlStr.AppendLine(" AttributeID , ");
                        sqlStr.AppendLine(" AttributeName , ");
                        sqlStr.AppendLine(" AttributeValue,  ");
                        sqlStr.AppendLine(" AttributeTime,  ");
                        sqlStr.AppendLine(" CreateTime) ");
                        sqlStr.AppendLine(" VALUES ( ");
                        sqlStr.AppendLine(string.Format(" '{0}' ", MySqlEscape(p.WorkOrderNo)));
                        sqlStr.AppendLine(string.Format(" ,{0} ", p.Batch));
                        sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessType));
                        sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessSN));
                        sqlStr.AppendLine(string.Format(" ,'{0}' ", MySqlEscape(p.AttributeGroup)));
                        sqlStr.AppendLine(string.Format(" ,'{0}' ", MySqlEscape(p.AttributeID)));
                        sqlStr.AppendLine(string.Format(" ,'{0}' ", MySqlEscape(p.AttributeName)));
                        sqlStr.AppendLine(string.Format(" ,'{0}' ", MySqlEscape(p.AttributeValue)));
                        sqlStr.AppendLine(string.Format("            ,now() "));
                        sqlStr.AppendLine(string.Format("            ,now()) "));

                        sql_list.Add(sqlStr.ToString());
                    }
                    dbHelper.MysqlHelper DBHelp = new dbHelper.MysqlHelper();
                    DBHelp.ExecuteSqlTran(sql_list);
                    // As in AddProcessDataCollection, the MySQL path reports true whenever
                    // ExecuteSqlTran returns without throwing.
                    return true;
                    
                }
                else
                {
                    foreach (ProcessTypeRecordModel p in ListProcessTypeRecordModels)
                    {
                        sqlStr = new StringBuilder();
                        // IntegratedDbMode is read again for each model inside the loop. Outside
                        // integrated mode the table name is unqualified, so SQL Server resolves it
                        // in the current database of the connection that runs the batch.
                        if (!Common.Veltevex.IntegratedDbMode)
                        {
                            sqlStr.AppendLine(" INSERT INTO t_MFG_ProcessTypeRecord (  ");
                            sqlStr.AppendLine(" WorkOrderNo , ");
                            sqlStr.AppendLine(" Batch , ");
                            sqlStr.AppendLine(" ProcessType , ");
                            sqlStr.AppendLine(" ProcessSN , ");
                            sqlStr.AppendLine(" AttributeGroup , ");
                            sqlStr.AppendLine(" AttributeID , ");
                            sqlStr.AppendLine(" AttributeName , ");
                            sqlStr.AppendLine(" AttributeValue,  ");
                            sqlStr.AppendLine(" AttributeTime,  ");
                            sqlStr.AppendLine(" CreateTime) ");
                            sqlStr.AppendLine(" VALUES ( ");
                            sqlStr.AppendLine(string.Format(" '{0}' ", SqlEscape(p.WorkOrderNo)));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.Batch));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessType));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessSN));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeGroup)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeID)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeName)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeValue)));
                            sqlStr.AppendLine(string.Format("            ,getdate() "));
                            sqlStr.AppendLine(string.Format("            ,getdate()) "));

                            sql_list.Add(sqlStr.ToString());
                        }
                        else
                        {
                            // The PMS table adds Corp (BU_Code, quoted) and MachineID (unquoted)
                            // ahead of the shared columns, and the VALUES list follows that same
                            // order.
                            sqlStr.AppendLine(" INSERT INTO [PMS].[dbo].[t_MFG_ProcessTypeRecord] (  ");
                            sqlStr.AppendLine(" Corp, MachineID , ");
                            sqlStr.AppendLine(" WorkOrderNo , ");
                            sqlStr.AppendLine(" Batch , ");
                            sqlStr.AppendLine(" ProcessType , ");
                            sqlStr.AppendLine(" ProcessSN , ");
                            sqlStr.AppendLine(" AttributeGroup , ");
                            sqlStr.AppendLine(" AttributeID , ");
                            sqlStr.AppendLine(" AttributeName , ");
                            sqlStr.AppendLine(" AttributeValue,  ");
                            sqlStr.AppendLine(" AttributeTime,  ");
                            sqlStr.AppendLine(" CreateTime) ");
                            sqlStr.AppendLine(" VALUES ( ");
                            sqlStr.AppendLine(string.Format(" '{0}' ", Common.Veltevex.BU_Code));
                            sqlStr.AppendLine(string.Format(" ,{0} ", Common.Veltevex.MachineID));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.WorkOrderNo)));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.Batch));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessType));
                            sqlStr.AppendLine(string.Format(" ,{0} ", p.ProcessSN));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeGroup)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeID)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeName)));
                            sqlStr.AppendLine(string.Format(" ,'{0}' ", SqlEscape(p.AttributeValue)));
                            sqlStr.AppendLine(string.Format("            ,getdate() "));
                            sqlStr.AppendLine(string.Format("            ,getdate()) "));

                            sql_list.Add(sqlStr.ToString());
                        }
                    }
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    // Both SQL Server targets end up in one list and one ExecuteSqlTran_1 call,
                    // whose result is returned.
                    return DBHelp.ExecuteSqlTran_1(sql_list);                   
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns a lighter view of the same steps: WorkOrderNo, SN, StepNo, ConfigCode,
        /// MixingTime (0 when null) and the action's name from the [zh-CN] column as
        /// ProcessMassage, ordered by SN. SN and StepNo come back as stored, without the casts and
        /// ISNULL that GetWorkOrderMixerProcess applies.
        /// </summary>
        public DataSet GetWorkOrderProcess(string[] strWOrkOrderNo, string LanguageCode = "zh-CN")
        {
            try
            {
                DataSet ds;
                StringBuilder sqlStr = new StringBuilder();
                sqlStr.AppendLine(" SELECT l.[WorkOrderNo]  ");
                sqlStr.AppendLine(" ,l.[SN]  ");
                sqlStr.AppendLine(" ,l.[StepNo]  ");
                sqlStr.AppendLine(" ,l.[ConfigCode]        ");
                //动作
                sqlStr.AppendLine(" ,ISNULL(l.[MixingTime],0) as [MixingTime]  ");    
                sqlStr.AppendLine(" ,r.[zh-CN] as ProcessMassage ");          
                sqlStr.AppendLine(" FROM [dbo].[t_MFG_WorkOrderProcess] l ");
                sqlStr.AppendLine(" left join [dbo].[t_MFG_ProcessConfig] r ");
                sqlStr.AppendLine(" on l.ActionID=r.id ");
                // Same IN-list construction as above: numbers are escaped, then joined with ','
                // inside one pair of quotes.
                sqlStr.AppendLine(string.Format("   where WorkOrderNo in ('{0}') ", string.Join("','", Array.ConvertAll(strWOrkOrderNo, s => SqlEscape(s)))));
                sqlStr.AppendLine(" order by SN  ");
                dbHelper.DB db_Meas = new dbHelper.DB();
                ds = db_Meas.Query(sqlStr.ToString());
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one row into [AMMWS].[dbo].[t_MFG_TRSParameter] from TRS_Param. Only the work
        /// order number is quoted; the nine other values go in as numbers, matched to the column
        /// list by position. Both branches build the same text and use the same helper, so
        /// IntegratedDbMode does not change what is written. An edit to one branch has to be
        /// repeated in the other to keep them alike.
        /// </summary>
        public void AddTRS_Parameter(TRS_Parameter TRS_Param)
        {
            try
            {
                StringBuilder sqlStr = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSParameter]([WorkOrderNo],[Batch],[LowSpeed],[LowTime],[HighSpeed],[HighTime],[IntervalTime],[RotateSpeedChangeRange],[C],[Gn]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(TRS_Param.TRS_WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_LowSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_LowTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_HighSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_HighTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_IntervalTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_RotateSpeedChangeRange));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_C));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", TRS_Param.TRS_Gn));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());
                }
                else
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSParameter]([WorkOrderNo],[Batch],[LowSpeed],[LowTime],[HighSpeed],[HighTime],[IntervalTime],[RotateSpeedChangeRange],[C],[Gn]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(TRS_Param.TRS_WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_LowSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_LowTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_HighSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_HighTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_IntervalTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_RotateSpeedChangeRange));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_Param.TRS_C));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", TRS_Param.TRS_Gn));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());                  
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one sample row into [AMMWS].[dbo].[t_MFG_TRSDataCollection], matching values to
        /// columns by position. Not every name lines up: TRS_Time fills CurrentTime, TRS_Sn fills
        /// CurrentTemperature and TRS_CurrentRPM fills CurrentRotatingSpeed. TRS_tin, TRS_tisn,
        /// TRS_tipn, TRS_Gen, TRS_Gan and TRS_Gon fill ti, tis, tip, Ge, Ga and Go. Reordering
        /// either list changes which value lands where. The two branches produce identical SQL.
        /// </summary>
        public void AddTRS_DataCollection(TRS_DataCollection TRS_D)
        {
            try
            {
                StringBuilder sqlStr = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSDataCollection]([WorkOrderNo],[Batch],[SetTime],[SetTemperature],[TargetSpeed],[CurrentTime],[CurrentTemperature],[CurrentRotatingSpeed],[ti],[tis],[tip],[Ge],[Ga],[Go]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(TRS_D.TRS_WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_SetTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_SetTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_TargetSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Time));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Sn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_CurrentRPM));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tin));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tisn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tipn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Gen));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Gan));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", TRS_D.TRS_Gon));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());
                }
                else
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSDataCollection]([WorkOrderNo],[Batch],[SetTime],[SetTemperature],[TargetSpeed],[CurrentTime],[CurrentTemperature],[CurrentRotatingSpeed],[ti],[tis],[tip],[Ge],[Ga],[Go]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(TRS_D.TRS_WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_SetTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_SetTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_TargetSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Time));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Sn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_CurrentRPM));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tin));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tisn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_tipn));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Gen));
                    sqlStr.AppendLine(string.Format("            ,{0} ", TRS_D.TRS_Gan));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", TRS_D.TRS_Gon));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one step row into [AMMWS].[dbo].[t_MFG_TRSStepData]. The fifteen values are
        /// matched by position to a column list spread over three AppendLine calls, and each
        /// property feeds the column of the same name. Only WorkOrderNo is quoted. As in the other
        /// TRS inserts, the two branches are identical.
        /// </summary>
        public void AddTRS_StepData(TRS_StepData sd)
        {
            try
            {
                StringBuilder sqlStr = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSStepData]([WorkOrderNo],[Batch],[SetTime],[SetTemperature],[CurrentTime],[CurrentRotateSpeed],[CurrentTemperature] ");
                    sqlStr.AppendLine(" ,[TheoreticalRotateSpeed],[TheoreticalTemperature],[TheoreticalTemperatureRiseSpeed],[TemperatureDeviation] ");
                    sqlStr.AppendLine(" ,[TemperatureRiseSpeed],[TemperatureRiseSpeedDeviation],[RotateSpeedAdd],[OutPutRotateSpeed]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(sd.WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.SetTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.SetTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentRotateSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalRotateSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalTemperatureRiseSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureDeviation));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureRiseSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureRiseSpeedDeviation));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.RotateSpeedAdd));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", sd.OutPutRotateSpeed));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());
                }
                else
                {
                    sqlStr.AppendLine(" INSERT INTO [AMMWS].[dbo].[t_MFG_TRSStepData]([WorkOrderNo],[Batch],[SetTime],[SetTemperature],[CurrentTime],[CurrentRotateSpeed],[CurrentTemperature] ");
                    sqlStr.AppendLine(" ,[TheoreticalRotateSpeed],[TheoreticalTemperature],[TheoreticalTemperatureRiseSpeed],[TemperatureDeviation] ");
                    sqlStr.AppendLine(" ,[TemperatureRiseSpeed],[TemperatureRiseSpeedDeviation],[RotateSpeedAdd],[OutPutRotateSpeed]) ");
                    sqlStr.AppendLine(" VALUES ");
                    sqlStr.AppendLine(string.Format("            ('{0}' ", SqlEscape(sd.WorkOrderNo)));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.Batch));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.SetTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.SetTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentTime));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentRotateSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.CurrentTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalRotateSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalTemperature));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TheoreticalTemperatureRiseSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureDeviation));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureRiseSpeed));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.TemperatureRiseSpeedDeviation));
                    sqlStr.AppendLine(string.Format("            ,{0} ", sd.RotateSpeedAdd));
                    sqlStr.AppendLine(string.Format("            ,{0}) ", sd.OutPutRotateSpeed));
                    dbHelper.DB DBHelp = new dbHelper.DB();
                    DBHelp.ExecuteNonQuery(sqlStr.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 删除疑似工艺数据
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        public void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            try
            {
                // Removes both the process-type records and the collected data for one work order
                // and batch. The two DELETE statements are appended as separate lines of one
                // command text and sent in a single ExecuteNonQuery call, not as a statement list.
                // Batch is an int and goes in unquoted.
                StringBuilder sqlStr = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Outside integrated mode, type records are removed from AMMWS, and collected
                    // data from the database named by DbName, where AddProcessDataCollection
                    // writes in that mode.
                    sqlStr.AppendLine(string.Format(" delete from [AMMWS].[dbo].[t_MFG_ProcessTypeRecord]  where WorkOrderNo='{0}' and  Batch={1} ", SqlEscape(WorkOrderNo), Batch));
                    sqlStr.AppendLine(string.Format(" delete from {0}.dbo.[t_MFG_ProcessDataCollection]  where WorkOrderNo='{1}' and  Batch={2} ", Common.Veltevex.DbName,SqlEscape(WorkOrderNo), Batch));                    
                }
                else                
                {
                    // In integrated mode, type records are removed from PMS, where
                    // AddProcessTypeRecord writes them. Collected data is removed from PMS_DC or
                    // AMMWS depending on MESExist, the same choice AddProcessDataCollection makes.
                    if (Common.Veltevex.MESExist)
                    {
                        sqlStr.AppendLine(string.Format(" delete from [PMS].[dbo].[t_MFG_ProcessTypeRecord]  where WorkOrderNo='{0}' and  Batch={1} ", SqlEscape(WorkOrderNo), Batch));
                        sqlStr.AppendLine(string.Format(" delete from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection]  where WorkOrderNo='{0}' and  Batch={1} ",SqlEscape(WorkOrderNo), Batch));
                    }
                    else
                    {
                        sqlStr.AppendLine(string.Format(" delete from [PMS].[dbo].[t_MFG_ProcessTypeRecord]  where WorkOrderNo='{0}' and  Batch={1} ", SqlEscape(WorkOrderNo), Batch));
                        sqlStr.AppendLine(string.Format(" delete from [AMMWS].[dbo].[t_MFG_ProcessDataCollection]  where WorkOrderNo='{0}' and  Batch={1} ", SqlEscape(WorkOrderNo), Batch));
                    }
                }
                dbHelper.DB DBHelp = new dbHelper.DB();
                DBHelp.ExecuteNonQuery(sqlStr.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
                
    }
}
