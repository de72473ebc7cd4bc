/*
 * Builds and runs report queries over process data collection records, fetching work orders,
 * batches, formulas, per-attribute curve points and the timing of the constant-temperature step.
 * Every public method escapes its inputs with the small helpers first and then picks a database
 * and schema from the Common.Veltevex flags IntegratedDbMode and MESExist. The default SQL Server
 * helper answers most queries, the local helper serves integrated mode without MES, and MySQL is
 * read only when GetCurveValues is asked for it. Curve queries also choose between an XML word
 * bank and a SQL language table to label process steps.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using dbHelper;
using System.Linq;
using System.Text;

namespace FormSystem.DAL.Forms
{
    /// 数据采集报表
	public class D_Rpt_DataCollection
	{
        /// <summary>
        /// Main SQL Server helper; it runs every query except the integrated-without-MES branches,
        /// which use dbl, and the MySQL branch, which uses dbo.
        /// </summary>
        private DB db;
        /// <summary>
        /// Local SQL Server helper, used only in the integrated-mode branches where
        /// Common.Veltevex.MESExist is false.
        /// </summary>
        private DBLocal dbl;
        /// <summary>
        /// MySQL helper, used only by GetCurveValues when isuserMysql is true.
        /// </summary>
        private MysqlHelper dbo;
        /// <summary>
        /// Decides through IfUseXmlWordBank whether GetCurveValues labels process steps from the
        /// XML word bank or from the language database, and reads that bank from file when the
        /// shared copy is null.
        /// </summary>
        private D_WordBank_XML d_WordBank_XML;

        /// 构造函数
        public D_Rpt_DataCollection()
        {
            // Each helper is built with its own default settings, so no connection string is
            // shared between them here.
            db = new DB();
            dbl = new DBLocal();
            dbo = new MysqlHelper();
            d_WordBank_XML = new D_WordBank_XML();
        }
        public D_Rpt_DataCollection(string connectionString)
        {
            // The given connection string goes to both SQL Server helpers and to the word bank
            // reader, so all SQL Server queries in this instance target that server.
            db = new DB(connectionString);
            dbl = new DBLocal(connectionString);
            // The MySQL helper takes no connection string, so it keeps its default settings even
            // when a custom SQL Server connection is supplied.
            dbo = new MysqlHelper();
            d_WordBank_XML = new D_WordBank_XML(connectionString);
        }

        /// 转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// 将数值参数转换为安全的SQL数值
        private static string SqlNumber(string value)
        {
            // Only text that parses as a 64-bit integer passes; the parsed number is written back,
            // so "12" becomes 12 and surrounding spaces are dropped.
            long number;
            // Anything unparsable, including null, empty or out-of-range text, becomes the literal
            // NULL, so a filter such as [Batch]=NULL matches no rows under SQL Server's default
            // null comparison.
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }

        /// 转义MySQL字符串中的反斜杠
        private static string MysqlText(string value)
        {
            // Doubles backslashes for MySQL string literals; it is applied on top of SqlText,
            // whose doubled single quotes MySQL also reads as one quote.
            return value == null ? null : value.Replace("\\", "\\\\");
        }


        /// 获取工单
        public DataTable GetWorkOrder()
        {
            try
            {
                // Non-integrated mode reads the AMMWS table through db; integrated mode goes to
                // PMS_DC when MES exists, otherwise to AMMWS through the local helper.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    return db.ExecuteDataTable("select distinct [WorkOrderNo] from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] order by [WorkOrderNo]");
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {
                        // In the MES database the rows for several lines share one table, so the
                        // list is narrowed to this site's Corp code and this machine's LineID.
                        return db.ExecuteDataTable(string.Format("select distinct [WorkOrderNo] from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] where Corp='{0}' and LineID={1} order by [WorkOrderNo]", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    }
                    else
                    {
                        // Same query as the non-integrated branch, but sent through the local
                        // helper.
                        return dbl.ExecuteDataTable("select distinct [WorkOrderNo] from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] order by [WorkOrderNo]");
                    }
                }
            }
            catch
            {
                // A bare throw passes the original exception to the caller with its stack trace
                // unchanged; the same pattern ends every method here.
                throw;
            }
        }


        /// 根据工单号，查询配方编码，配方名称
        public DataTable GetFormulaNoAndName(string sWorkOrderNo)
        {
            try
            {
                sWorkOrderNo = SqlText(sWorkOrderNo);
                // The WHERE on t2.WorkOrderNo discards formulas that have no matching work order,
                // so the left join acts as an inner join; this query always uses db and AMMWS
                // whatever the mode.
                return db.ExecuteDataTable(string.Format(@"select t1.[FormulaCode],t1.[FormulaName] from [AMMWS].[dbo].[t_MFG_Formula] t1 left join [AMMWS].[dbo].[t_MFG_WorkOrder] t2 on t1.GUID=t2.FormulaGUID where t2.WorkOrderNo='{0}'", sWorkOrderNo));
            }
            catch
            {
                throw;
            }
        }


        /// 获取工单对应的所有批次
        public DataTable GetBatch(string sWorkOrderNo)
        {
            try
            {
                sWorkOrderNo = SqlText(sWorkOrderNo);
                // Uses the same three-way choice of database and helper as GetWorkOrder, so
                // batches always come from the same source as the work order list.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    return db.ExecuteDataTable(string.Format("select distinct [Batch] from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] where [WorkOrderNo]='{0}' order by [Batch]", sWorkOrderNo));
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {
                        return db.ExecuteDataTable(string.Format("select distinct [Batch] from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] where Corp='{0}' and LineID={1} and [WorkOrderNo]='{2}' order by [Batch]", Common.Veltevex.BU_Code, Common.Veltevex.MachineID, sWorkOrderNo));
                    }
                    else
                    {
                        return dbl.ExecuteDataTable(string.Format("select distinct [Batch] from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] where [WorkOrderNo]='{0}' order by [Batch]", sWorkOrderNo));
                    }
                }
            }
            catch
            {
                throw;
            }
        }


        /// 曲线中的数据点
        public DataTable GetCurveValues(string sAttributeID, string WorkOrderNo, string Batch, bool isuserMysql = false)
        {
            try
            {
                sAttributeID = SqlText(sAttributeID);
                // The work order and attribute are quoted text in every branch below, so they are
                // escaped once here; a null input stays null and reaches the SQL as an empty
                // value.
                WorkOrderNo = SqlText(WorkOrderNo);
                // Batch is spliced into the SQL unquoted, so it must be a plain integer or NULL.
                Batch = SqlNumber(Batch);
                // OneStableTrue is the ConfigGroup used to join step names and OneStableTrue2 an
                // extra filter; both are read only by the non-integrated XML word bank branch.
                string OneStableTrue = "A";
                string OneStableTrue2 = "";
                if (Common.Veltevex.UseHighMixerControl)
                {
                    OneStableTrue = "";
                    // With high mixer control the join looks for an empty ConfigGroup and process
                    // types 26 and 27 are left out of the curve.
                    OneStableTrue2 = " and ProcessType not in ('26','27')";
                }
                var sLanguage = Common.Veltevex.Language;
                StringBuilder sbSql = new StringBuilder();
                // MySQL branch: raw values are read from MySQL, step names are found on SQL
                // Server, and the two are joined and numbered in memory.
                if (isuserMysql)     //读mysql数据
                {
                    sbSql.Append("select ProcessType,AttributeValue,CreateTime from mixerdatacollection.t_mfg_processdatacollection ");
                    sbSql.AppendFormat(" WHERE WorkOrderNo='{0}' and Batch={1} and AttributeID='{2}' ", MysqlText(WorkOrderNo), Batch, MysqlText(sAttributeID));
                    // Only the first result table is used; its ProcessType column must be an
                    // integer and CreateTime a date-time for the join below to work.
                    var dtValues = dbo.Query(sbSql.ToString()).Tables[0];

                    sbSql.Clear();
                    DataTable dt = null;
                    // Step names come either from the in-memory word bank matched to config rows,
                    // or from a SQL join against the language table.
                    if (d_WordBank_XML.IfUseXmlWordBank())
                    {
                        // This query has no database prefix, so it runs against the default
                        // database of db's connection.
                        sbSql.AppendLine(" select ConfigSN,LanguageWordCode from t_MFG_ProcessConfig where ConfigGroup='A'");
                        var dt1 = db.ExecuteDataTable(sbSql.ToString());
                        var dt2 = Common.Veltevex.dtMultiLanguageWordBank;
                        // When the shared word bank table is null it is read from the configured
                        // file into this local variable only.
                        if (dt2 == null) d_WordBank_XML._ReadXmlToDtMultiWordBank(Common.Veltevex.filePathWordBank, ref dt2);
                        // Inner join, so a config row whose word code has no text in the current
                        // language gets no label; the language codes are trimmed on both sides
                        // before comparing.
                        var res = from p in dt1.AsEnumerable()
                                  join w in dt2.AsEnumerable() on p.Field<string>("LanguageWordCode") equals w.Field<string>("WordCode")
                                  where w.Field<string>("LanguageCode").Trim() == Common.Veltevex.Language.Trim()
                                  select new { p, w };
                        var res2 = res.Select(a => new
                        {
                            ConfigSN = a.p.Field<int>("ConfigSN"),
                            LanguageText = a.w.Field<string>("LanguageText"),
                        });
                        // The labels are copied into a two-column table so both word bank sources
                        // give the join below the same shape, ConfigSN and LanguageText.
                        dt = new DataTable();
                        dt.Columns.Add("ConfigSN", typeof(int));
                        dt.Columns.Add("LanguageText");
                        res2.ToList().ForEach(q => { dt.Rows.Add(q.ConfigSN, q.LanguageText); });
                    }
                    else
                    {
                        sbSql.Append("select t1.ConfigSN,t2.LanguageText from [AMMWS].[dbo].[t_MFG_ProcessConfig] t1 ");
                        // The language table is left-joined, so a config row with no translation
                        // still appears with a null LanguageText.
                        sbSql.AppendFormat("left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t2 on t1.LanguageWordCode=t2.WordCode and t2.LanguageCode='{0}' ", sLanguage);
                        sbSql.Append("where t1.ConfigGroup='A'");
                        dt = db.ExecuteDataTable(sbSql.ToString());
                    }

                    // Inner join on ProcessType equal to ConfigSN, so MySQL values whose process
                    // type has no group-A config row are dropped from the curve.
                    var query = from L in dtValues.AsEnumerable()
                                join R in dt.AsEnumerable() on L.Field<int>("ProcessType") equals R.Field<int>("ConfigSN")
                                select new
                                {
                                    // AttributeValue is read as text and parsed to decimal below;
                                    // CreateTime becomes the X time of each point.
                                    YValues = L.Field<string>("AttributeValue"),
                                    XTimes = L.Field<DateTime>("CreateTime"),
                                    ProcessName = R.Field<string>("LanguageText"),
                                    ProcessType = L.Field<int>("ProcessType")
                                };
                    var iCount = query.ToList().Count;

                    // The in-memory result gets the same six columns as the SQL branches so
                    // callers can treat every source alike.
                    var dt3 = new DataTable();
                    dt3.Columns.Add("ValueIndex", typeof(int));
                    dt3.Columns.Add("XValues", typeof(int));
                    dt3.Columns.Add("YValues", typeof(decimal));
                    dt3.Columns.Add("XTimes", typeof(DateTime));
                    dt3.Columns.Add("ProcessName", typeof(string));
                    dt3.Columns.Add("ProcessType", typeof(int));
                    // An empty join returns the table with columns and no rows.
                    if (query.ToList().Count > 0)
                    {
                        int i = 0;
                        foreach (var q in query.ToList())
                        {
                            var dr = dt3.NewRow();
                            dr["ValueIndex"] = i;
                            // Here XValues repeats the row number rather than seconds since the
                            // first sample; three rows give ValueIndex and XValues 0, 1 and 2, in
                            // the order the join yields them.
                            dr["XValues"] = i;
                            // decimal.Parse throws on text that is not a number, and the exception
                            // reaches the caller through the rethrow.
                            dr["YValues"] = decimal.Parse(q.YValues);
                            dr["XTimes"] = q.XTimes;
                            dr["ProcessName"] = q.ProcessName;
                            dr["ProcessType"] = q.ProcessType;
                            dt3.Rows.Add(dr);
                            i++;
                        }
                    }
                    return dt3;
                }
                else   //oee数据库读取
                {
                    // Non-integrated mode queries the tables named by the default database of db's
                    // connection, since most names here carry no database prefix.
                    if (!Common.Veltevex.IntegratedDbMode)
                    {
                        var res = false;
                        sbSql.Clear();
                        // A date for the batch is needed to find where its data lives; the first
                        // source is the valid completion barcode record.
                        sbSql.Append(" select [CreateTime] FROM [t_MFG_WorkOrderCompletionBarcode] where[WorkOrderNo] = '" + WorkOrderNo + "' and batch = " + Batch + "  and [IsValid]=1");
                        // Convert.ToString turns a null or DBNull scalar into an empty string, so
                        // TryParse fails instead of throwing.
                        res = DateTime.TryParse(Convert.ToString(db.ExecuteScalar(sbSql.ToString())), out DateTime dtCheckDate);
                        if (!res)
                        {
                            sbSql.Clear();
                            sbSql.Append(" select [WeighTime] FROM [t_MFG_WeighingRecord] where[WorkOrderNo] = '" + WorkOrderNo + "' and batch = " + Batch + "  and [IsValid]=1");
                            // If both lookups fail, dtCheckDate keeps DateTime.MinValue, which is
                            // still passed on to the database name lookups below.
                            res = DateTime.TryParse(Convert.ToString(db.ExecuteScalar(sbSql.ToString())), out dtCheckDate);
                        }

                        if (d_WordBank_XML.IfUseXmlWordBank())
                        {
                            var t1 = string.Empty;
                            var t2 = string.Empty;

                            sbSql.Clear();
                            // Checks whether the database named by getPreDbName for the check date
                            // exists before naming it in a query, because a missing database would
                            // make the whole batch fail.
                            sbSql.Append("select count(name) ct from sys.sysdatabases where name='" + Common.Veltevex.getPreDbName(dtCheckDate) + "'");
                            int iCount = int.Parse(db.ExecuteScalar(sbSql.ToString()).ToString());
                            if (iCount > 0)
                            {
                                // t1 and t2 are fragments, each ending in union, that pull rows
                                // from that database; they stay empty when it does not exist,
                                // leaving only the single-database query.
                                sbSql.Clear();
                                sbSql.AppendLine("  select[CreateTime] from " + Common.Veltevex.getPreDbName(dtCheckDate) + ".dbo.[t_MFG_ProcessDataCollection]");
                                sbSql.AppendLine("  WHERE [WorkOrderNo] = '" + WorkOrderNo + "' and[Batch] = " + Batch + " and[AttributeID] = '" + sAttributeID + "'");
                                sbSql.AppendLine("  " + OneStableTrue2 + "");
                                sbSql.AppendLine("   union");
                                t1 = sbSql.ToString();
                                sbSql.Clear();
                                sbSql.AppendLine("   select t1.ID, t1.CreateTime, t1.AttributeValue, t1.ProcessType, t2.LanguageWordCode");
                                sbSql.AppendLine("  from " + Common.Veltevex.getPreDbName(dtCheckDate) + ".dbo.[t_MFG_ProcessDataCollection] t1");
                                // ConfigGroup comes from OneStableTrue, so with high mixer control
                                // the name join looks for an empty group.
                                sbSql.AppendLine("  left join AMMWS.dbo.[t_MFG_ProcessConfig] t2 on t1.ProcessType= t2.ConfigSN and t2.ConfigGroup= '" + OneStableTrue + "'");
                                sbSql.AppendLine("  WHERE [WorkOrderNo] = '" + WorkOrderNo + "' and[Batch] = " + Batch + " and[AttributeID] = '" + sAttributeID + "'");
                                sbSql.AppendLine("  " + OneStableTrue2 + "");
                                sbSql.AppendLine("   union");
                                t2 = sbSql.ToString();
                            }

                            sbSql.Clear();
                            // @startTime is the earliest CreateTime across both databases, so
                            // offsets of all later points are measured from the first sample of
                            // this attribute.
                            sbSql.AppendLine(" declare @startTime as datetime");
                            sbSql.AppendLine(" select @startTime = min([CreateTime]) from");
                            sbSql.AppendLine(" (");
                            sbSql.AppendLine("  " + t1 + "");
                            sbSql.AppendLine("  select [CreateTime] from " + Common.Veltevex.getDbName(dtCheckDate) + ".dbo.[t_MFG_ProcessDataCollection]");
                            sbSql.AppendLine("  WHERE [WorkOrderNo] = '" + WorkOrderNo + "' and[Batch] = " + Batch + " and[AttributeID] = '" + sAttributeID + "'");
                            sbSql.AppendLine("  " + OneStableTrue2 + "");
                            sbSql.AppendLine(" ) a");
                            // Points in the same second share a rank; samples at 10:00:00,
                            // 10:00:05, 10:00:05 and 10:00:12 give XValues 0, 5, 5, 12 and
                            // ValueIndex 0, 1, 1, 2.
                            sbSql.AppendLine(" select(cast(dense_rank() over(order by  DATEDIFF(ss, @startTime,[CreateTime])) as int) - 1) as ValueIndex");
                            sbSql.AppendLine(" , DATEDIFF(ss, @startTime,[CreateTime]) as XValues");
                            // Values are cast to one decimal place, so 23.46 becomes 23.5; a value
                            // that cannot be cast raises a SQL error.
                            sbSql.AppendLine(" , cast([AttributeValue] as decimal(10, 1)) as YValues, [CreateTime] as XTimes");
                            // In this branch ProcessName holds the word code from the config
                            // table, not translated text.
                            sbSql.AppendLine(" , ProcessType,LanguageWordCode ProcessName from");
                            sbSql.AppendLine(" (");
                            // The union includes ID, so identical readings from separate rows are
                            // kept instead of merged.
                            sbSql.AppendLine("  " + t2 + "");
                            sbSql.AppendLine("   select t1.ID, t1.CreateTime, t1.AttributeValue, t1.ProcessType, t2.LanguageWordCode");
                            sbSql.AppendLine("  from " + Common.Veltevex.getDbName(dtCheckDate) + ".dbo.[t_MFG_ProcessDataCollection] t1");
                            sbSql.AppendLine("  left join AMMWS.dbo.[t_MFG_ProcessConfig] t2 on t1.ProcessType= t2.ConfigSN and t2.ConfigGroup= '" + OneStableTrue + "'");
                            sbSql.AppendLine("  WHERE [WorkOrderNo] = '" + WorkOrderNo + "' and[Batch] = " + Batch + " and[AttributeID] = '" + sAttributeID + "'");
                            sbSql.AppendLine("  " + OneStableTrue2 + "");
                            sbSql.AppendLine(" ) b");
                            return db.ExecuteDataTable(sbSql.ToString());
                        }
                        else
                        {
                            // Without the word bank only the AMMWS table is read; the check date
                            // found above plays no part in this query.
                            sbSql.Clear();
                            sbSql.Append(" declare @startTime as datetime ");
                            sbSql.Append(" select @startTime=min([CreateTime]) from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] ");
                            sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                            // Here ValueIndex ranks rows by ID rather than by time, and XValues is
                            // still the number of seconds since the first sample.
                            sbSql.Append("select (cast(dense_rank() over(order by t1.[ID]) as int)-1) as ValueIndex,DATEDIFF(ss,@startTime,[CreateTime]) as XValues,cast(t1.[AttributeValue] as decimal(10,1)) as YValues, t1.[CreateTime] as XTimes ");
                            sbSql.Append(" ,t1.ProcessType,t3.LanguageText ProcessName from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] t1 ");
                            // Both joins are left joins, so a value with no group-A config row or
                            // no translation stays in the curve with a null ProcessName.
                            sbSql.Append(" left join [AMMWS].[dbo].[t_MFG_ProcessConfig] t2 on t1.ProcessType=t2.ConfigSN and t2.ConfigGroup='A' ");
                            sbSql.AppendFormat(" left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t2.LanguageWordCode=t3.WordCode and t3.LanguageCode='{0}' ", sLanguage);
                            sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                            return db.ExecuteDataTable(sbSql.ToString());
                        }
                    }
                    else
                    {
                        // Integrated mode with MES reads the shared PMS_DC table through db,
                        // filtered by Corp and LineID in both the start time query and the point
                        // query.
                        if (Common.Veltevex.MESExist)
                        {
                            if (d_WordBank_XML.IfUseXmlWordBank())
                            {
                                sbSql.Append(" declare @startTime as datetime ");
                                sbSql.Append(" select @startTime=min([CreateTime]) from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] ");
                                // Format slots 3 and 4 carry the Corp code and machine line ID,
                                // and slots 0 to 2 the work order, batch and attribute.
                                sbSql.AppendFormat(" WHERE Corp='{3}' and LineID={4} and [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID, Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                                sbSql.Append("select (cast(dense_rank() over(order by t1.[ID]) as int)-1) as ValueIndex,DATEDIFF(ss,@startTime,[CreateTime]) as XValues,cast(t1.[AttributeValue] as decimal(10,1)) as YValues, t1.[CreateTime] as XTimes ");
                                // As in the other word bank branches, ProcessName is the raw word
                                // code.
                                sbSql.Append(" ,t1.ProcessType,t2.LanguageWordCode ProcessName from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] t1 ");
                                sbSql.Append(" left join [AMMWS].[dbo].[t_MFG_ProcessConfig] t2 on t1.ProcessType=t2.ConfigSN and t2.ConfigGroup='A' ");
                                sbSql.AppendFormat(" WHERE t1.Corp='{3}' and t1.LineID={4} and [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID, Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                                return db.ExecuteDataTable(sbSql.ToString());
                            }
                            else
                            {
                                // Same query as above, except that ProcessName is the text for the
                                // current language.
                                sbSql.Append(" declare @startTime as datetime ");
                                sbSql.Append(" select @startTime=min([CreateTime]) from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] ");
                                sbSql.AppendFormat(" WHERE Corp='{3}' and LineID={4} and [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID, Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                                sbSql.Append("select (cast(dense_rank() over(order by t1.[ID]) as int)-1) as ValueIndex,DATEDIFF(ss,@startTime,[CreateTime]) as XValues,cast(t1.[AttributeValue] as decimal(10,1)) as YValues, t1.[CreateTime] as XTimes ");
                                sbSql.Append(" ,t1.ProcessType,t3.LanguageText ProcessName from [PMS_DC].[dbo].[t_MFG_ProcessDataCollection] t1 ");
                                sbSql.Append(" left join [AMMWS].[dbo].[t_MFG_ProcessConfig] t2 on t1.ProcessType=t2.ConfigSN and t2.ConfigGroup='A' ");
                                sbSql.AppendFormat(" left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t2.LanguageWordCode=t3.WordCode and t3.LanguageCode='{0}' ", sLanguage);
                                sbSql.AppendFormat(" WHERE t1.Corp='{3}' and t1.LineID={4} and [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID, Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                                return db.ExecuteDataTable(sbSql.ToString());
                            }
                        }
                        else
                        {
                            // Integrated mode without MES uses the AMMWS table through the local
                            // helper, with the same two forms of ProcessName as above.
                            if (d_WordBank_XML.IfUseXmlWordBank())
                            {
                                sbSql.Append(" declare @startTime as datetime ");
                                sbSql.Append(" select @startTime=min([CreateTime]) from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] ");
                                sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                                sbSql.Append("select (cast(dense_rank() over(order by t1.[ID]) as int)-1) as ValueIndex,DATEDIFF(ss,@startTime,[CreateTime]) as XValues,cast(t1.[AttributeValue] as decimal(10,1)) as YValues, t1.[CreateTime] as XTimes ");
                                sbSql.Append(" ,t1.ProcessType,t2.LanguageWordCode ProcessName from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] t1 ");
                                sbSql.Append(" left join [AMMWS].[dbo].[t_MFG_ProcessConfig] t2 on t1.ProcessType=t2.ConfigSN and t2.ConfigGroup='A' ");
                                sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                                return dbl.ExecuteDataTable(sbSql.ToString());
                            }
                            else
                            {
                                sbSql.Append(" declare @startTime as datetime ");
                                sbSql.Append(" select @startTime=min([CreateTime]) from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] ");
                                sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                                sbSql.Append("select (cast(dense_rank() over(order by t1.[ID]) as int)-1) as ValueIndex,DATEDIFF(ss,@startTime,[CreateTime]) as XValues,cast(t1.[AttributeValue] as decimal(10,1)) as YValues, t1.[CreateTime] as XTimes ");
                                sbSql.Append(" ,t1.ProcessType,t3.LanguageText ProcessName from [AMMWS].[dbo].[t_MFG_ProcessDataCollection] t1 ");
                                sbSql.Append(" left join [AMMWS].[dbo].[t_MFG_ProcessConfig] t2 on t1.ProcessType=t2.ConfigSN and t2.ConfigGroup='A' ");
                                sbSql.AppendFormat(" left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t2.LanguageWordCode=t3.WordCode and t3.LanguageCode='{0}' ", sLanguage);
                                sbSql.AppendFormat(" WHERE [WorkOrderNo]='{0}' and [Batch]={1} and [AttributeID]='{2}' ", WorkOrderNo, Batch, sAttributeID);
                                return dbl.ExecuteDataTable(sbSql.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// 恒温开始时间
        public DataTable GetConstantTemperatureTime(string WorkOrderNo, string Batch)
        {
            try
            {
                // Both parameters are spliced into every sub-query below, so they are escaped
                // once; an unparsable batch becomes NULL and yields no rows.
                WorkOrderNo = SqlText(WorkOrderNo);
                Batch = SqlNumber(Batch);
                var sLanguage = Common.Veltevex.Language;
                StringBuilder sbSql = new StringBuilder();
                // The two branches send the same batch of SQL and differ only in the database
                // holding the process type records, AMMWS or PMS; both run through db.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sbSql.AppendLine(" declare @StartTime as datetime,@StepStartTime as datetime,@StepEndTime as datetime,@SetSecTime as int,@StepStartSecTime as int,@StepEndSecTime as int ");
                    // StartTime is the latest Start time of the process with ProcessSN 1; max
                    // picks one value if several rows exist and gives null if none do.
                    sbSql.AppendLine(" select @StartTime=max(cast([AttributeValue] as datetime)) from ");
                    sbSql.AppendLine(" (select [AttributeValue] from [AMMWS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessSN]=1 and [AttributeGroup]='ProcessTime' and [AttributeID]='Start') t1 ", WorkOrderNo, Batch));
                    // StepEndTime is the latest End time recorded for process type 12.
                    sbSql.AppendLine(" select @StepEndTime=max(cast([AttributeValue] as datetime)) from [AMMWS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessType]=12 and [AttributeGroup]='ProcessTime' and [AttributeID]='End' ", WorkOrderNo, Batch));
                    // SetSecTime is the configured step length in seconds; each AttributeValue
                    // here must cast to int or the batch fails with a SQL error.
                    sbSql.AppendLine(" select @SetSecTime=max(cast([AttributeValue] as int)) from [AMMWS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessType]=12 and [AttributeGroup]='Time' and [AttributeID]='Setting' ", WorkOrderNo, Batch));
                    // If any input is missing, a query with where 1=0 returns the six columns with
                    // no rows, so callers see an empty table instead of nulls.
                    sbSql.AppendLine(" if(@StartTime is null or @StepEndTime is null or @SetSecTime is null) ");
                    sbSql.AppendLine(" begin ");
                    sbSql.AppendLine("   select @StartTime,@StepStartTime,@StepEndTime,@SetSecTime,@StepStartSecTime,@StepEndSecTime where 1=0 ");
                    sbSql.AppendLine(" end ");
                    sbSql.AppendLine(" else ");
                    sbSql.AppendLine(" begin ");
                    // The step start is taken as its end minus the set length; with StartTime
                    // 08:00:00, StepEndTime 08:30:00 and SetSecTime 600, StepStartTime is
                    // 08:20:00, StepStartSecTime 1200 and StepEndSecTime 1800.
                    sbSql.AppendLine("   set @StepStartTime=DATEADD(ss,-@SetSecTime,@StepEndTime) ");
                    sbSql.AppendLine("   set @StepStartSecTime=DATEDIFF(ss,@StartTime,@StepStartTime) ");
                    sbSql.AppendLine("   set @StepEndSecTime=@StepStartSecTime+@SetSecTime ");
                    sbSql.AppendLine("   select @StartTime as StartTime,@StepStartTime as StepStartTime,@StepEndTime as StepEndTime,@SetSecTime as SetSecTime,@StepStartSecTime as StepStartSecTime,@StepEndSecTime as StepEndSecTime ");
                    sbSql.AppendLine(" end ");
                }
                else
                {
                    // Same computation as the branch above, over the PMS copy of the table.
                    sbSql.AppendLine(" declare @StartTime as datetime,@StepStartTime as datetime,@StepEndTime as datetime,@SetSecTime as int,@StepStartSecTime as int,@StepEndSecTime as int ");
                    sbSql.AppendLine(" select @StartTime=max(cast([AttributeValue] as datetime)) from ");
                    sbSql.AppendLine(" (select [AttributeValue] from [PMS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessSN]=1 and [AttributeGroup]='ProcessTime' and [AttributeID]='Start') t1 ", WorkOrderNo, Batch));
                    sbSql.AppendLine(" select @StepEndTime=max(cast([AttributeValue] as datetime)) from [PMS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessType]=12 and [AttributeGroup]='ProcessTime' and [AttributeID]='End' ", WorkOrderNo, Batch));
                    sbSql.AppendLine(" select @SetSecTime=max(cast([AttributeValue] as int)) from [PMS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and [ProcessType]=12 and [AttributeGroup]='Time' and [AttributeID]='Setting' ", WorkOrderNo, Batch));
                    sbSql.AppendLine(" if(@StartTime is null or @StepEndTime is null or @SetSecTime is null) ");
                    sbSql.AppendLine(" begin ");
                    sbSql.AppendLine("   select @StartTime,@StepStartTime,@StepEndTime,@SetSecTime,@StepStartSecTime,@StepEndSecTime where 1=0 ");
                    sbSql.AppendLine(" end ");
                    sbSql.AppendLine(" else ");
                    sbSql.AppendLine(" begin ");
                    sbSql.AppendLine("   set @StepStartTime=DATEADD(ss,-@SetSecTime,@StepEndTime) ");
                    sbSql.AppendLine("   set @StepStartSecTime=DATEDIFF(ss,@StartTime,@StepStartTime) ");
                    sbSql.AppendLine("   set @StepEndSecTime=@StepStartSecTime+@SetSecTime ");
                    sbSql.AppendLine("   select @StartTime as StartTime,@StepStartTime as StepStartTime,@StepEndTime as StepEndTime,@SetSecTime as SetSecTime,@StepStartSecTime as StepStartSecTime,@StepEndSecTime as StepEndSecTime ");
                    sbSql.AppendLine(" end ");
                }
                // The result is one row with the six named columns, or no rows when any input was
                // missing.
                return db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            {
                throw;
            }
        }


        /// 恒温时间设置
        public DataTable GetConstantTemperatureSettingTime(string WorkOrderNo, string Batch)
        {
            try
            {
                // The work order is escaped for its quoted literal and the batch forced to an
                // integer or NULL.
                WorkOrderNo = SqlText(WorkOrderNo);
                Batch = SqlNumber(Batch);
                var sLanguage = Common.Veltevex.Language;
                StringBuilder sbSql = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Unlike GetConstantTemperatureTime, this returns every matching setting row
                    // as stored text rather than the maximum cast to int.
                    sbSql.AppendLine(" select [AttributeValue] from [AMMWS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and ProcessType=12 and [AttributeGroup]='Time' and [AttributeID]='Setting' ", WorkOrderNo, Batch));
                }
                else
                {
                    // Same query against the PMS copy of the process type records.
                    sbSql.AppendLine(" select [AttributeValue] from [PMS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    sbSql.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} and ProcessType=12 and [AttributeGroup]='Time' and [AttributeID]='Setting' ", WorkOrderNo, Batch));
                }
                return db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// 根据工单号查询配方号，配方名称
        public DataTable GetFormulaNoByWorkOrderNo(string WorkOrderNo1, string WorkOrderNo2)
        {
            try
            {
                // Either work order may match; when both are equal the result is just that work
                // order's rows.
                WorkOrderNo1 = SqlText(WorkOrderNo1);
                WorkOrderNo2 = SqlText(WorkOrderNo2);
                StringBuilder sbSql = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The left join keeps a work order whose formula is missing, with null
                    // FormulaCode and FormulaName.
                    sbSql.AppendLine(" SELECT [WorkOrderNo],[FormulaCode],[FormulaName] FROM [AMMWS].[dbo].[t_MFG_WorkOrder] t1 left join [AMMWS].[dbo].[t_MFG_Formula] t2 on t1.FormulaGUID=t2.GUID ");
                    sbSql.AppendLine(string.Format(" where t1.WorkOrderNo='{0}' or t1.WorkOrderNo='{1}' ", WorkOrderNo1, WorkOrderNo2));
                }
                else
                {
                    // The integrated branch sends exactly the same AMMWS query, so this method
                    // returns the same rows in either mode.
                    sbSql.AppendLine(" SELECT [WorkOrderNo],[FormulaCode],[FormulaName] FROM [AMMWS].[dbo].[t_MFG_WorkOrder] t1 left join [AMMWS].[dbo].[t_MFG_Formula] t2 on t1.FormulaGUID=t2.GUID ");
                    sbSql.AppendLine(string.Format(" where t1.WorkOrderNo='{0}' or t1.WorkOrderNo='{1}' ", WorkOrderNo1, WorkOrderNo2));
                }
                return db.ExecuteDataTable(sbSql.ToString());
            }
            catch
            {
                throw;
            }
        }
    }
}
