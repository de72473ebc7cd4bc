/*
 * Reads shared configuration rows, writes operation log entries, and lists the logged form codes
 * with their display names. Each method builds SQL text and runs it through one database helper.
 * Values placed inside quoted SQL literals first pass through SqlText. getOperationType matches
 * the distinct logged form codes against the multi-language word bank held in Veltevex. It loads
 * that table from XML through D_WordBank_XML only when the cached table is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;
using System.Text;           //加上此命名空間方可支持 StringBuilder操作
using FormSystem.Model;
using Common;
namespace FormSystem.DAL.AWS
{
    public class D_AppConfig
    {
        dbHelper.DB _db;
        D_WordBank_XML d_WordBank_XML;
        //初始化數據庫
        public D_AppConfig()
        {
            _db = new dbHelper.DB();
            d_WordBank_XML = new D_WordBank_XML();
        }
        /// <summary>
        /// Points both the database helper and the word bank reader at the given connection string;
        /// the parameterless constructor leaves both on their default connection.
        /// </summary>
        public D_AppConfig(string connectionString)
        {
            _db = new dbHelper.DB(connectionString);
            d_WordBank_XML = new D_WordBank_XML(connectionString);
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside a quoted literal, e.g. O'Neil
        /// becomes O''Neil. Null comes back as null, which string.Format writes as an empty string,
        /// so the column receives ''.
        /// </summary>
        private static string SqlText(object value)
        {
            if (value == null)
                return null;
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 獲取系統共用表t_SYS_AppConfig 底下的數據
        /// </summary>
        /// <param name="GroupCode">父節點編碼</param>
        /// <returns></returns>
        public DataTable GetAppConfig(string GroupCode)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" select id,GroupCode,ConfigItem,ConfigValue,ConfigTitle,[SerialNumber],[LanguageWordCode] ");
                strSql.AppendLine(" from t_SYS_AppConfig");
                // A null, empty or whitespace code adds no filter, so every row of the table is
                // returned.
                if (!string.IsNullOrWhiteSpace(GroupCode))
                    strSql.AppendLine(string.Format(" where GroupCode='{0}'", GroupCode.Replace("'", "''")));
                DataTable dt = _db.ExecuteDataTable(strSql.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }
        //補一張表紀錄操作日誌
        public void AddOperationLog(OperationLog operationlog)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // OperatingContent is stored in the OperatingObject column, and all eight values,
                // the time included, are written as quoted strings for the database to convert.
                strSql.AppendLine("INSERT INTO [dbo].[t_SYS_OperationLog]([OperatingForm],[OperatingType] ,[Operator] ,[OperatingObject],[Field] ,[OldValve] ,[NewValue],[OperatingTime]) VALUES(");
                strSql.AppendLine(string.Format(" '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')", SqlText(operationlog.OperatingForm), SqlText(operationlog.OperatingType), SqlText(operationlog.Operator), SqlText(operationlog.OperatingContent), SqlText(operationlog.Field), SqlText(operationlog.OldValve), SqlText(operationlog.NewValue), SqlText(operationlog.OperatingTime)));
                _db.ExecuteNonQuery(strSql.ToString());
            }
            catch
            {
                throw;
            }
        }

        #region 批量日誌  
        /// <summary>
        /// Writes one row per item in listOper. Form, type, operator, content and time come from
        /// the single operationlog header, while Field, OldValve and NewValue come from each list
        /// item. A save that touches three fields therefore yields three rows sharing one header.
        /// </summary>
        public void AddOperationLogs(List<OperationLog> listOper, OperationLog operationlog)
        {
            try
            {
                StringBuilder strsql = new StringBuilder();
                List<string> sqlList = new List<string>();
                foreach (OperationLog log in listOper)
                {
                    // The builder is reused, so it is cleared on each pass to leave exactly one
                    // INSERT per list entry.
                    strsql.Clear();
                    strsql.AppendLine("INSERT INTO [dbo].[t_SYS_OperationLog]([OperatingForm],[OperatingType] ,[Operator] ,[OperatingObject],[Field] ,[OldValve] ,[NewValue],[OperatingTime]) VALUES(");
                    strsql.AppendLine(string.Format(" '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')", SqlText(operationlog.OperatingForm), SqlText(operationlog.OperatingType), SqlText(operationlog.Operator), SqlText(operationlog.OperatingContent), SqlText(log.Field), SqlText(log.OldValve), SqlText(log.NewValue), SqlText(operationlog.OperatingTime)));
                    sqlList.Add(strsql.ToString());
                }
                // All statements go to ExecuteSqlTran together as one list; an empty listOper
                // passes an empty list.
                _db.ExecuteSqlTran(sqlList);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        public DataTable getOperationType()
        {
            try
            {
                // The cached word bank is used when present; otherwise the XML file is read into
                // this local dt.
                DataTable dt = Veltevex.dtMultiLanguageWordBank;
                if (dt == null)
                {
                    d_WordBank_XML._ReadXmlToDtMultiWordBank(Veltevex.filePathWordBank, ref dt);
                }
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine("select OperatingForm from t_SYS_OperationLog group by OperatingForm ");
                DataTable dt1 = _db.ExecuteDataTable(strSql.ToString());
                // This is an inner join on trimmed codes, keeping only word bank rows for the
                // current Veltevex.Language. A logged form with no entry in that language does not
                // appear in the result.
                var result = from a in dt1.AsEnumerable()
                             join w in dt.AsEnumerable() on a.Field<string>("OperatingForm").Trim() equals w.Field<string>("WordCode").Trim()
                             where w.Field<string>("LanguageCode").Trim().Equals(Veltevex.Language.Trim())
                             select new
                             {
                                 // A matched entry whose LanguageText is null falls back to the
                                 // logged code as stored, untrimmed, while OperatingFormcode is
                                 // always trimmed.
                                 OperatingForm = w.Field<string>("LanguageText") == null ? a.Field<string>("OperatingForm") : w.Field<string>("LanguageText"),
                                 OperatingFormcode = a.Field<string>("OperatingForm").Trim()
                             };
                DataTable dtRetval = new DataTable();
                dtRetval.Columns.Add("OperatingForm");
                dtRetval.Columns.Add("OperatingFormcode");
                result.ToList().ForEach(q => { dtRetval.Rows.Add(q.OperatingForm, q.OperatingFormcode); });
                return dtRetval;
            }
            catch
            {
                throw;
            }
        }

    }
}
