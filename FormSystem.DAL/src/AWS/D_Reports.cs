using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Text;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// 报表统计DAL
    /// </summary> 
    public class D_Reports
    {
        /// <summary>
        /// Runs every query text built in this class; built from the same constructor argument as
        /// the two word-bank helpers.
        /// </summary>
        dbHelper.DB _db;
        D_WordBank _wb;//多语言数据访问层
        D_WordBank_XML _wbx;
        /// <summary>
        /// Parameterless constructor: each of the three helpers is created with its own default
        /// connection settings.
        /// </summary>
        public D_Reports()
        {
            _db = new dbHelper.DB();
            _wb = new D_WordBank();
            _wbx = new D_WordBank_XML();
        }

        /// <summary>
        /// One connection string is handed to all three helpers, so report queries and the language
        /// lookups used by GetAlarmLog are given the same connection settings.
        /// </summary>
        public D_Reports(string connectionString)
        {
            _db = new dbHelper.DB(connectionString);
            _wb = new D_WordBank(connectionString);
            _wbx = new D_WordBank_XML(connectionString);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. A'B
            // becomes A''B. Null stays null, and string.Format then writes it as an empty string,
            // which turns a LIKE '%{0}%' filter into a match on every non-null value. Characters
            // such as % and _ are left as they are and keep their LIKE meaning.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取称量记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetWeighingRecord(string WorkOrderNo, DateTime? FromTime, DateTime? ToTime, string FormulaCode, string FormulaName,bool NotShowRubber)
        {
            // The catch only uses throw;, which rethrows with the original stack trace; error
            // handling is left to the caller.
            try
            {
                // The procedures get 1 or 0 for whether a start time was given. A null FromTime
                // still sends a date, because Convert.ToDateTime on a null boxed value returns
                // DateTime.MinValue, so this flag carries the difference. ToTime has no such flag
                // and becomes DateTime.MinValue when null.
                int boolFromTime = FromTime.HasValue ? 1 : 0;
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Standalone mode sends seven arguments, all quoted except the flag, ending
                    // with FormulaName and Common.Veltevex.DecimalDigit_J. NotShowRubber only
                    // chooses the procedure name; the argument list is the same in both calls.
                    if (NotShowRubber)
                    {
                        sb.AppendFormat("EXEC p_GetWeighingRecord_NotIncludeRubber '{0}','{1}','{2}',{3},'{4}','{5}','{6}'", EscapeSql(WorkOrderNo),
                       Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                       boolFromTime, EscapeSql(FormulaCode), EscapeSql(FormulaName), Common.Veltevex.DecimalDigit_J);
                    }
                    else
                    {
                        sb.AppendFormat("EXEC p_GetWeighingRecord '{0}','{1}','{2}',{3},'{4}','{5}','{6}'", EscapeSql(WorkOrderNo),
                       Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                       boolFromTime, EscapeSql(FormulaCode), EscapeSql(FormulaName), Common.Veltevex.DecimalDigit_J);
                    }
                }
                else
                {
                    // Integrated mode puts Common.Veltevex.BU_Code in the sixth slot where
                    // standalone mode sends FormulaName, and MachineID unquoted in the seventh.
                    // FormulaName therefore has no effect here, and MachineID must format as a
                    // bare number.
                    if (NotShowRubber)
                    {
                        sb.AppendFormat("EXEC p_IGetWeighingRecord_NotIncludeRubber '{0}','{1}','{2}',{3},'{4}','{5}',{6}", EscapeSql(WorkOrderNo),
                        Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                        boolFromTime, EscapeSql(FormulaCode),Common.Veltevex.BU_Code ,Common.Veltevex.MachineID);
                    }
                    else
                    {
                        sb.AppendFormat("EXEC p_IGetWeighingRecord '{0}','{1}','{2}',{3},'{4}','{5}',{6}", EscapeSql(WorkOrderNo),
                        Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                        boolFromTime, EscapeSql(FormulaCode),Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                    }
                }

                // The whole EXEC is one text; the procedure's result set is returned as the
                // DataTable.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        ///  获取陪料称量记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetFractionalWeighingRecord(string WorkOrderNo, DateTime? FromTime, DateTime? ToTime, string FormulaCode,bool NotShowRubber)
        {
            try
            {
                // Same flag rule as GetWeighingRecord: 1 when FromTime has a value, otherwise 0,
                // with DateTime.MinValue sent as the start.
                int boolFromTime = FromTime.HasValue ? 1 : 0;
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Standalone mode sends only five arguments (order number, two times, flag,
                    // formula code); this report has no formula-name filter and no decimal-digit
                    // setting.
                    if (NotShowRubber)
                    {
                        sb.AppendFormat("EXEC p_GetWeighingRecord_NotIncludeRubber2 '{0}','{1}','{2}',{3},'{4}'", EscapeSql(WorkOrderNo),
                       Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                       boolFromTime, EscapeSql(FormulaCode));
                    }
                    else
                    {
                        sb.AppendFormat("EXEC p_GetWeighingRecord2 '{0}','{1}','{2}',{3},'{4}'", EscapeSql(WorkOrderNo),
                       Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                       boolFromTime, EscapeSql(FormulaCode));
                    }
                }
                else {
                    // Integrated mode appends BU_Code (quoted) and MachineID (unquoted) as sixth
                    // and seventh arguments to the I-prefixed "2" procedures.
                    if (NotShowRubber)
                    {
                        sb.AppendFormat("EXEC p_IGetWeighingRecord_NotIncludeRubber2 '{0}','{1}','{2}',{3},'{4}','{5}',{6}", EscapeSql(WorkOrderNo),
                        Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                        boolFromTime, EscapeSql(FormulaCode),Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                    }
                    else
                    {
                        sb.AppendFormat("EXEC p_IGetWeighingRecord2 '{0}','{1}','{2}',{3},'{4}','{5}',{6}", EscapeSql(WorkOrderNo),
                        Convert.ToDateTime(FromTime).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(ToTime).ToString(Common.DateFormatConst.DBDateTimeFormat),
                        boolFromTime, EscapeSql(FormulaCode),Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                    }
                }

                // Returns whatever result set the chosen procedure produces.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警信息日志组态
        /// </summary>
        /// <returns></returns>
        public DataTable GetAlarmLog(DateTime DateFrom, DateTime DateTo, string AlarmGroup)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Current UI language code. In the row-per-language word table it is matched
                // against LanguageCode; in the column-per-language layout it is replaced below by
                // the column name that GetLanguageCode returns.
                String sLanguage = Common.Veltevex.Language;

                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // A separate language database is configured, so the word table is read
                    // through the three-part name [LanguageDB].[dbo].[t_SYS_MultiLanguageWords].
                    if (Common.Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Common.Veltevex.LanguageDB.ToString()))
                    {
                        string DB_Language = Common.Veltevex.LanguageDB;

                        // A non-null result selects the layout with LanguageCode and LanguageText
                        // columns; null selects the layout with one column per language, and the
                        // two branches build different joins.
                        object result = _wb.CheckLanguageIsExist(DB_Language, "t_SYS_MultiLanguageWords", "LanguageCode");
                        if (result != null) //判断是否已经调整到新数据结构
                        {
                            sb.Clear();
                            // Style 120 renders AlarmTime as yyyy-mm-dd hh:mi:ss in 19 characters.
                            // ISNULL keeps the raw AlarmMsg code when the left join finds no
                            // translation. The language condition sits in the ON clause, so
                            // untranslated alarms are still listed.
                            sb.Append("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[LanguageText],AlarmMsg) AS AlarmMsg,Notes from t_SYS_AlarmLog t1 ");
                            sb.AppendFormat(" left join [{0}].[dbo].[t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode and t2.LanguageCode ='{1}'", DB_Language,sLanguage);
                            sb.AppendFormat(" where AlarmTime>='{0}' and AlarmTime<='{1}'", DateFrom.ToString(Common.DateFormatConst.DBDateTimeFormat), DateTo.ToString(Common.DateFormatConst.DBDateTimeFormat));
                            // A blank or whitespace AlarmGroup adds no group filter, so alarms of
                            // all groups are returned in time order.
                            if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                            sb.AppendLine(" order by AlarmTime");
                        }
                        else
                        {
                            // Column-per-language layout: the language maps to a column of the
                            // word table, which is pasted in as t2.[column] in the select list
                            // below.
                            sLanguage = _wb.GetLanguageCode(DB_Language, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                            sb.Clear();
                            sb.AppendFormat("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[{0}],AlarmMsg) AS AlarmMsg,Notes from t_SYS_AlarmLog t1 ", sLanguage);
                            sb.AppendFormat(" left join [{0}].[dbo].[t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode "
                            , DB_Language);
                            sb.AppendFormat(" where AlarmTime>='{0}' and AlarmTime<='{1}'", Convert.ToDateTime(DateFrom).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(DateTo).ToString(Common.DateFormatConst.DBDateTimeFormat));
                            if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                            sb.AppendLine(" order by AlarmTime");
                        }
                    }
                    else
                    {
                        // No language database configured: GetLanguageCode gets an empty database
                        // name, and the join uses the unqualified word table in the connection's
                        // current database.
                        sLanguage = _wb.GetLanguageCode(string.Empty, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                        sb.Clear();
                        sb.AppendFormat("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[{0}],AlarmMsg) AS AlarmMsg,Notes from t_SYS_AlarmLog t1 ", sLanguage);
                        sb.Append(" left join [t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode ");
                        sb.AppendFormat(" where AlarmTime>='{0}' and AlarmTime<='{1}'", Convert.ToDateTime(DateFrom).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(DateTo).ToString(Common.DateFormatConst.DBDateTimeFormat));
                        if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                        sb.AppendLine(" order by AlarmTime");
                    }
                }
                else {
                    // Integrated mode repeats the three language cases above, but reads
                    // [PMS].[dbo].[t_SYS_ZAlarmLog] and keeps only rows whose Corp and MachineID
                    // match Common.Veltevex.
                    if (Common.Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Common.Veltevex.LanguageDB))
                    {
                        string DB_Language = Common.Veltevex.LanguageDB;

                        object result = _wb.CheckLanguageIsExist(DB_Language, "t_SYS_MultiLanguageWords", "LanguageCode");
                        if (result != null) //判断是否已经调整到新数据结构
                        {
                            sb.Clear();
                            sb.Append("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[LanguageText],AlarmMsg) AS AlarmMsg,Notes from [PMS].[dbo].[t_SYS_ZAlarmLog] t1 ");
                            sb.AppendFormat(" left join [{0}].[dbo].[t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode and t2.LanguageCode ='{1}'", DB_Language, sLanguage);
                            // The placeholders are numbered out of order: {0} and {1} are the
                            // times, {2} takes MachineID unquoted and {3} takes BU_Code quoted.
                            sb.AppendFormat(" where t1.Corp='{3}' and t1.MachineID={2} and AlarmTime>='{0}' and AlarmTime<='{1}'", Convert.ToDateTime(DateFrom).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(DateTo).ToString(Common.DateFormatConst.DBDateTimeFormat), Common.Veltevex.MachineID, Common.Veltevex.BU_Code);
                            if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                            sb.AppendLine(" order by AlarmTime");
                        }
                        else
                        {
                            sLanguage = _wb.GetLanguageCode(DB_Language, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                            sb.Clear();
                            sb.AppendFormat("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[{0}],AlarmMsg) AS AlarmMsg,Notes from [PMS].[dbo].[t_SYS_ZAlarmLog] t1 ", sLanguage);
                            sb.AppendFormat(" left join [{0}].[dbo].[t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode "
                            , DB_Language);
                            sb.AppendFormat(" where t1.Corp='{3}' and t1.MachineID={2} and AlarmTime>='{0}' and AlarmTime<='{1}'", Convert.ToDateTime(DateFrom).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(DateTo).ToString(Common.DateFormatConst.DBDateTimeFormat),Common.Veltevex.MachineID,Common.Veltevex.BU_Code);
                            if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                            sb.AppendLine(" order by AlarmTime");
                        }
                    }
                    else
                    {
                        sLanguage = _wb.GetLanguageCode(string.Empty, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                        sb.Clear();
                        sb.AppendFormat("select AlarmGroup,CONVERT(varchar(19),AlarmTime,120) AlarmTime,AlarmCode,ISNULL(t2.[{0}],AlarmMsg) AS AlarmMsg,Notes from [PMS].[dbo].[t_SYS_ZAlarmLog] t1 ", sLanguage);
                        sb.Append(" left join [t_SYS_MultiLanguageWords] t2 on t1.AlarmMsg=t2.WordCode ");
                        sb.AppendFormat(" where t1.Corp='{3}' and t1.MachineID={2} and AlarmTime>='{0}' and AlarmTime<='{1}'", Convert.ToDateTime(DateFrom).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(DateTo).ToString(Common.DateFormatConst.DBDateTimeFormat), Common.Veltevex.MachineID, Common.Veltevex.BU_Code);
                        if (!string.IsNullOrWhiteSpace(AlarmGroup)) sb.AppendFormat(" and AlarmGroup='{0}'", EscapeSql(AlarmGroup));
                        sb.AppendLine(" order by AlarmTime");
                    }
                }

                // A single SELECT; the DataTable has the columns AlarmGroup, AlarmTime, AlarmCode,
                // AlarmMsg and Notes.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 获取复核称量记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetWeighingRecheckRecord(string WorkOrderNo, DateTime From, DateTime To, string FormulaCode, string FormulaName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Both bounds keep their time of day; RecheckingTime is compared inclusively at
                // both ends.
                string fromTime = From.ToString(Common.DateFormatConst.DBDateTimeFormat);
                string toTime = To.ToString(Common.DateFormatConst.DBDateTimeFormat);


                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Tolerance per step: the inner query takes the largest tolerance of each
                    // material in a step, for scales 1 to 9 only. The outer query then adds these
                    // per order, scale and step. Example: material A with rows 0.2 and 0.3 and
                    // material B with 0.1 give 0.3 + 0.1 = 0.4. Steps without a formula row get 0
                    // through ISNULL.
                    sb.AppendLine("select t4.FormulaCode,t1.WorkOrderNo,t1.Batch,t1.ScaleNo,t1.StepNo,t1.SettingValue,ISNULL(Tolerance,0) Tolerance,t1.WeighingValue,RecheckingValue,RecheckingTime ");
                    sb.AppendLine(" from t_MFG_WeighingRecheckRecord t1 left join ");
                    sb.AppendLine(" (select WorkOrderNo,ScaleNo,StepNo,SUM(Tolerance) Tolerance from ");
                    sb.AppendLine(" (select WorkOrderNo,ScaleNo,StepNo,MAX(Tolerance) Tolerance from t_MFG_WorkOrderFormula where ScaleNo>0 and ScaleNo<10 group by WorkOrderNo,ScaleNo,StepNo,MaterialNo) t ");
                    sb.AppendLine(" group by WorkOrderNo,ScaleNo,StepNo) t2 on t1.WorkOrderNo=t2.WorkOrderNo and t1.ScaleNo=t2.ScaleNo and t1.StepNo=t2.StepNo ");
                    sb.AppendLine(" left join t_MFG_WorkOrder t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    sb.AppendLine(" left join t_MFG_Formula t4 on t3.FormulaGUID=t4.[GUID] ");
                    // Only rows with IsValid=1 are kept, and each text filter is a contains match.
                    // ISNULL on the formula columns lets records whose work order has no formula
                    // pass when both formula filters are empty.
                    sb.AppendFormat(" where t1.IsValid=1 and t1.WorkOrderNo like '%{0}%' and isnull(t4.FormulaCode, '') like '%{1}%' and isnull(t4.FormulaName, '') like '%{2}%' ", EscapeSql(WorkOrderNo), EscapeSql(FormulaCode), EscapeSql(FormulaName));
                    sb.AppendFormat(" and RecheckingTime>='{0}' and RecheckingTime<='{1}'", fromTime, toTime);
                    sb.AppendLine(" order by WorkOrderNo,Batch,ScaleNo,StepNo");
                }
                else {
                    //区分Database
                    sb.AppendLine("select t4.FormulaCode,t1.WorkOrderNo,t1.Batch,t1.ScaleNo,t1.StepNo,t1.SettingValue,ISNULL(Tolerance,0) Tolerance,t1.WeighingValue,RecheckingValue,RecheckingTime ");
                    // Integrated mode reads the recheck table from PMS and restricts it by Corp
                    // and MachineID. The formula, work-order and formula-header tables stay
                    // unqualified and resolve in the connection's current database.
                    sb.AppendLine(" from PMS.dbo.t_MFG_WeighingRecheckRecord t1 left join ");
                    sb.AppendLine(" (select WorkOrderNo,ScaleNo,StepNo,SUM(Tolerance) Tolerance from ");
                    sb.AppendLine(" (select WorkOrderNo,ScaleNo,StepNo,MAX(Tolerance) Tolerance from t_MFG_WorkOrderFormula where ScaleNo>0 and ScaleNo<10 group by WorkOrderNo,ScaleNo,StepNo,MaterialNo) t ");
                    sb.AppendLine(" group by WorkOrderNo,ScaleNo,StepNo) t2 on t1.WorkOrderNo=t2.WorkOrderNo and t1.ScaleNo=t2.ScaleNo and t1.StepNo=t2.StepNo ");
                    sb.AppendLine(" left join t_MFG_WorkOrder t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    sb.AppendLine(" left join t_MFG_Formula t4 on t3.FormulaGUID=t4.[GUID] ");
                    sb.AppendFormat(" where t1.IsValid=1 and t1.WorkOrderNo like '%{0}%' and isnull(t4.FormulaCode, '') like '%{1}%' and isnull(t4.FormulaName, '') like '%{2}%' ", EscapeSql(WorkOrderNo), EscapeSql(FormulaCode), EscapeSql(FormulaName));
                    // BU_Code is quoted and MachineID is written as a bare number.
                    sb.AppendLine(string.Format(" and t1.Corp='{0}' and t1.MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendFormat(" and RecheckingTime>='{0}' and RecheckingTime<='{1}'", fromTime, toTime);
                    sb.AppendLine(" order by WorkOrderNo,Batch,ScaleNo,StepNo");
                }

                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取主要原材料报告
        /// </summary>
        /// <returns></returns>
        public DataTable GetMainMaterialRecord(DateTime From, DateTime To, int iType, string MaterialNo)
        {
            try
            {
                // Whole-day bounds: the start is midnight of From's date and the end is 23:59:59
                // of To's date. The queries below compare them with >= and <. Any time of day on
                // the arguments is dropped.
                string fromTime = From.ToString("yyyy-MM-dd") + " 00:00:00";
                string toTime = To.ToString("yyyy-MM-dd") + " 23:59:59";
                // cType is the period key: iType 0 groups by year, 1 by year-month, and any other
                // value by year-month-day, with month and day not zero-padded. The doubled quotes
                // around '-' are needed because cType is pasted inside the @selectSQL string
                // literal, where '' becomes one quote when that dynamic SQL runs.
                string cType = "";

                //根据选择择的时间类型生成SQLSERVER转换时间语句
                if (iType == 0)
                {
                    cType = " convert(nvarchar(4),year([WeighTime])) ";
                }
                else if (iType == 1)
                {
                    cType = " convert(nvarchar(4),year([WeighTime]))+''-''+convert(nvarchar(2),month([WeighTime])) ";
                }
                else
                {
                    cType = " convert(nvarchar(4),year([WeighTime]))+''-''+convert(nvarchar(2),month([WeighTime]))+''-''+convert(nvarchar(2),day([WeighTime])) ";
                }

                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The batch runs as one text. It first collects the material labels that
                    // become pivot columns, then builds a PIVOT query whose column list must be
                    // spelled out, and runs it through sp_executesql.
                    sb.AppendLine(" DECLARE @ColName varchar(max) ");
                    sb.AppendLine(" DECLARE @ColNames varchar(max) ");
                    sb.AppendLine(" DECLARE @ColNameAdd varchar(max) ");
                    sb.AppendLine(" DECLARE @selectSQL nvarchar(max) ");
                    sb.AppendLine(" DECLARE @dtFrom varchar(20) ");
                    sb.AppendLine(" DECLARE @dtTo varchar(20) ");
                    sb.AppendLine(" DECLARE @MaterialNo nvarchar(50) ");
                    sb.AppendLine(" BEGIN ");
                    // NOCOUNT suppresses row-count messages; XACT_ABORT makes a runtime error roll
                    // back the transaction opened below and end the batch.
                    sb.AppendLine("     SET NOCOUNT ON; ");
                    sb.AppendLine("     SET XACT_ABORT ON; ");
                    sb.AppendLine("     SET @ColName='' ");
                    sb.AppendLine("     SET @ColNames='' ");
                    sb.AppendLine("     SET @ColNameAdd='' ");
                    sb.AppendLine("     SET @selectSQL='' ");
                    sb.AppendLine(string.Format(" set @dtFrom='{0}' ", fromTime));
                    sb.AppendLine(string.Format(" set @dtTo='{0}' ", toTime));
                    // @MaterialNo is nvarchar(50), so a longer filter text is cut to 50 characters
                    // on assignment.
                    sb.AppendLine(string.Format(" set @MaterialNo='{0}' ", EscapeSql(MaterialNo)));
                    sb.AppendLine("     BEGIN TRAN ");
                    sb.AppendLine("         BEGIN ");
                    // #T1 holds one distinct label per material, "MaterialNo-PartName", with the
                    // text NULL when no matching part exists in t_BAS_Parts; these labels become
                    // the column names.
                    sb.AppendLine("             select distinct t1.MaterialNo+'-'+ISNULL(t2.PartName,'NULL') AS MaterialNo into #T1 from [AMMWS].[dbo].[t_MFG_WeighingRecord] t1 left join [t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo  ");
                    sb.AppendLine("             where [MaterialNo] like '%'+ @MaterialNo +'%' and [WeighTime]>=@dtFrom and [WeighTime]<@dtTo ");
                    // Three string accumulations over #T1 in label order. For labels A-x and B-y:
                    // @ColName = [A-x],[B-y], @ColNames = ISNULL([A-x],0) [A-x],ISNULL([B-y],0)
                    // [B-y], and @ColNameAdd = ISNULL([A-x],0)+ISNULL([B-y],0). Each ends with a
                    // trailing separator that is cut off below.
                    sb.AppendLine("             select @ColName=@ColName+'['+MaterialNo+'],' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             select @ColNames=@ColNames+'ISNULL('+'['+MaterialNo+'],'+'0) '+'['+MaterialNo+']'+',' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             select @ColNameAdd=@ColNameAdd+'ISNULL('+'['+MaterialNo+'],'+'0)'+'+' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             truncate table #T1 ");
                    sb.AppendLine("             drop table #T1 ");
                    sb.AppendLine("         END ");
                    // LEFT(x, LEN(x)-1) drops the trailing comma or plus sign; the guard skips
                    // empty strings, where LEN-1 would be negative.
                    sb.AppendLine("         if(@ColName<>'') set @ColName=LEFT(@ColName,LEN(@ColName)-1) ");
                    sb.AppendLine("         if(@ColNames<>'') set @ColNames=LEFT(@ColNames,LEN(@ColNames)-1) ");
                    sb.AppendLine("         if(@ColNameAdd<>'') set @ColNameAdd=left(@ColNameAdd,LEN(@ColNameAdd)-1) ");
                    sb.AppendLine("         BEGIN ");
                    // Dynamic query: weight is summed per period and label, PIVOT turns each label
                    // into a column, ISNULL shows 0 for periods without that material, and Total
                    // adds all material columns of a period.
                    sb.AppendLine("             set @selectSQL='select ConsumptionTime,'+@ColNames+', '+@ColNameAdd+' Total from   ");
                    sb.AppendLine("             ( ");
                    sb.AppendLine(string.Format(" SELECT {0} as ConsumptionTime,MaterialNo+''-''+ISNULL(PartName,''NULL'') as MaterialNo,sum([WeighingValue]) as ConsumptionWeight FROM [AMMWS].[dbo].[t_MFG_WeighingRecord] t1 ", cType));
                    sb.AppendLine("             left join [t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo   ");
                    // Dates and the material filter are concatenated into the inner query text.
                    // REPLACE doubles any single quote in @MaterialNo again, because the value
                    // lands inside a literal of that inner query.
                    sb.AppendLine(string.Format(" where [MaterialNo] like ''%'+REPLACE(@MaterialNo,'''','''''')+'%'' and [WeighTime]>='''+@dtFrom+''' and [WeighTime]<'''+@dtTo+''' group by {0},MaterialNo+''-''+ISNULL(PartName,''NULL'')  ", cType));
                    sb.AppendLine("             ) p ");
                    sb.AppendLine("             Pivot(SUM([ConsumptionWeight]) For [MaterialNo] in ('+@ColName+')) AS pvt ");
                    sb.AppendLine("             order by [ConsumptionTime]' ");
                    sb.AppendLine("         END ");
                    // With no matching material the column lists are empty and the PIVOT text
                    // would not parse. An empty select on id<0 runs instead and returns a
                    // MaterialNo column with no rows.
                    sb.AppendLine("         if @ColName='' or @ColNameAdd='' ");
                    sb.AppendLine("             BEGIN ");
                    sb.AppendLine("                 set @selectSQL='select MaterialNo from [AMMWS].[dbo].[t_MFG_WeighingRecord] where [id]<0' ");
                    sb.AppendLine("             END ");
                    sb.AppendLine("         EXEC sp_executesql @selectSQL ");
                    // Only reads happen inside the transaction; the pivot result set is what _db
                    // returns as the DataTable.
                    sb.AppendLine("     COMMIT TRAN ");
                    sb.AppendLine(" END ");
                }
                else {
                    sb.AppendLine(" DECLARE @ColName varchar(max) ");
                    sb.AppendLine(" DECLARE @ColNames varchar(max) ");
                    sb.AppendLine(" DECLARE @ColNameAdd varchar(max) ");
                    sb.AppendLine(" DECLARE @selectSQL nvarchar(max) ");
                    sb.AppendLine(" DECLARE @dtFrom varchar(20) ");
                    sb.AppendLine(" DECLARE @dtTo varchar(20) ");
                    sb.AppendLine(" DECLARE @MaterialNo nvarchar(50) ");
                    //机台和公司区分
                    sb.AppendLine(" DECLARE @MachineID int ");
                    sb.AppendLine(" DECLARE @Corp nvarchar(50) ");
                    sb.AppendLine(" BEGIN ");
                    sb.AppendLine("     SET NOCOUNT ON; ");
                    sb.AppendLine("     SET XACT_ABORT ON; ");
                    sb.AppendLine("     SET @ColName='' ");
                    sb.AppendLine("     SET @ColNames='' ");
                    sb.AppendLine("     SET @ColNameAdd='' ");
                    sb.AppendLine("     SET @selectSQL='' ");
                    sb.AppendLine(string.Format(" set @dtFrom='{0}' ", fromTime));
                    sb.AppendLine(string.Format(" set @dtTo='{0}' ", toTime));
                    sb.AppendLine(string.Format(" set @MaterialNo='{0}' ",EscapeSql(MaterialNo)));
                    // MachineID enters the batch as an int and BU_Code as a quoted nvarchar(50)
                    // value.
                    sb.AppendLine(string.Format(" set @MachineID={0} ",Common.Veltevex.MachineID));
                    sb.AppendLine(string.Format(" set @Corp='{0}'",Common.Veltevex.BU_Code));
                    sb.AppendLine("     BEGIN TRAN ");
                    sb.AppendLine("         BEGIN ");
                    // Integrated mode takes weighing rows from PMS.dbo.t_MFG_ZWeighingRecord and
                    // part names from LineInventory. Rows are limited to the current Corp and
                    // MachineID both when labels are collected and inside the dynamic pivot.
                    sb.AppendLine("             select distinct t1.MaterialNo+'-'+ISNULL(t2.PartName,'NULL') AS MaterialNo into #T1 from [PMS].[dbo].[t_MFG_ZWeighingRecord] t1 left join [LineInventory].[dbo].[t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo  ");
                    sb.AppendLine("             where [MaterialNo] like '%'+ @MaterialNo +'%' and [WeighTime]>=@dtFrom and [WeighTime]<@dtTo ");
                    sb.AppendLine("             and t1.MachineID=@MachineID  and t1.Corp=@Corp");
                    sb.AppendLine("             select @ColName=@ColName+'['+MaterialNo+'],' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             select @ColNames=@ColNames+'ISNULL('+'['+MaterialNo+'],'+'0) '+'['+MaterialNo+']'+',' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             select @ColNameAdd=@ColNameAdd+'ISNULL('+'['+MaterialNo+'],'+'0)'+'+' from #T1 order by [MaterialNo] ");
                    sb.AppendLine("             truncate table #T1 ");
                    sb.AppendLine("             drop table #T1 ");
                    sb.AppendLine("         END ");
                    sb.AppendLine("         if(@ColName<>'') set @ColName=LEFT(@ColName,LEN(@ColName)-1) ");
                    sb.AppendLine("         if(@ColNames<>'') set @ColNames=LEFT(@ColNames,LEN(@ColNames)-1) ");
                    sb.AppendLine("         if(@ColNameAdd<>'') set @ColNameAdd=left(@ColNameAdd,LEN(@ColNameAdd)-1) ");
                    sb.AppendLine("         BEGIN ");
                    sb.AppendLine("             set @selectSQL='select ConsumptionTime,'+@ColNames+', '+@ColNameAdd+' Total from   ");
                    sb.AppendLine("             ( ");
                    sb.AppendLine(string.Format(" SELECT {0} as ConsumptionTime,MaterialNo+''-''+ISNULL(PartName,''NULL'') as MaterialNo,sum([WeighingValue]) as ConsumptionWeight FROM [PMS].[dbo].[t_MFG_ZWeighingRecord] t1 ", cType));
                    sb.AppendLine("             left join [LineInventory].[dbo].[t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo   ");
                    sb.AppendLine("             where [MaterialNo] like ''%'+REPLACE(@MaterialNo,'''','''''')+'%'' and [WeighTime]>='''+@dtFrom+''' and [WeighTime]<'''+@dtTo+''' ");
                    // Inside the dynamic text Corp is wrapped in quotes, and MachineID is cast to
                    // varchar(5) so it can be concatenated into the string.
                    sb.AppendLine("             and t1.Corp=''' + @Corp + ''' and t1.MachineID=' + cast(@MachineID as varchar(5)) +'");
                    sb.AppendLine(string.Format("   group by {0},MaterialNo+''-''+ISNULL(PartName,''NULL'')  ", cType));
                    sb.AppendLine("             ) p ");
                    sb.AppendLine("             Pivot(SUM([ConsumptionWeight]) For [MaterialNo] in ('+@ColName+')) AS pvt ");
                    sb.AppendLine("             order by [ConsumptionTime]' ");
                    sb.AppendLine("         END ");
                    sb.AppendLine("         if @ColName='' or @ColNameAdd='' ");
                    sb.AppendLine("             BEGIN ");
                    // The same empty-result fallback, pointed at the PMS weighing table.
                    sb.AppendLine("                 set @selectSQL='select MaterialNo from [PMS].[dbo].[t_MFG_ZWeighingRecord] where [id]<0' ");
                    sb.AppendLine("             END ");
                    sb.AppendLine("         EXEC sp_executesql @selectSQL ");
                    sb.AppendLine("     COMMIT TRAN ");
                    sb.AppendLine(" END ");
                }
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取材料使用贮存报表
        /// </summary>
        /// <returns></returns>
        public DataTable GetMaterialStoring()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Standalone mode reads stock through four-part names starting with Tanks, a
                    // linked-server reference. The existence check is commented out inside the SQL
                    // text, so the query always runs. The first part sums UnitBarcodeWeight of
                    // unused barcodes (BeUsed=0) per material, with an empty BucketNo and Feedin
                    // 0. The second part sums SignedQty of valid bucket stock per material and
                    // bucket, with Feedin 1.
                    sb.AppendLine(@"
                                    -- if( (select count(1) from sys.servers where name='Tanks') > 0)  -- 检查链式连接是否存在
                                    -- begin
                                    SELECT t1.[MaterialNo],t2.PartName [MaterialName],'' [BucketNo],sum(isnull(t1.[UnitBarcodeWeight],0)) [Weight],
	                                    cast(0 as bit) [Feedin] FROM Tanks.[LineInventory].[dbo].[t_BAS_MaterialBarcode] t1 
	                                    left join [t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo 
	                                    where [BeUsed]=0 group by t1.[MaterialNo],t2.PartName 
	                                     union all 
	                                     SELECT t1.[MaterialNo],t2.PartName [MaterialName],t1.[BucketNo],sum(isnull(t1.[SignedQty],0)) [Weight],
	                                     cast(1 as bit) [Feedin]  FROM Tanks.[LineInventory].[dbo].[t_BAS_BucketStock] t1
	                                     left join [t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo
	                                      where t1.[ValidFlag]=1 group by t1.[MaterialNo],t2.PartName,t1.[BucketNo]
                                    -- end
                                    ");
                }
                else
                {
                    // Integrated mode reads the same LineInventory tables by three-part names on
                    // the connected server. It keeps only bucket stock with MachineID=0; the
                    // barcode half has no machine filter.
                    sb.AppendLine(@" SELECT t1.[MaterialNo],t2.PartName [MaterialName],'' [BucketNo],sum(isnull(t1.[UnitBarcodeWeight],0)) [Weight],
	                                    cast(0 as bit) [Feedin] FROM [LineInventory].[dbo].[t_BAS_MaterialBarcode] t1 
	                                    left join [LineInventory].[dbo].[t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo 
	                                    where [BeUsed]=0 group by t1.[MaterialNo],t2.PartName 
	                                     union all 
	                                     SELECT t1.[MaterialNo],t2.PartName [MaterialName],t1.[BucketNo],sum(isnull(t1.[SignedQty],0)) [Weight],
	                                     cast(1 as bit) [Feedin]  FROM [LineInventory].[dbo].[t_BAS_BucketStock] t1
	                                     left join [LineInventory].[dbo].[t_BAS_Parts] t2 on t1.MaterialNo=t2.PartNo
	                                      where t1.MachineID=0 and t1.[ValidFlag]=1 group by t1.[MaterialNo],t2.PartName,t1.[BucketNo]
                                    ");
                }
                // Parameterless report: no escaping is involved, and the result is the union of
                // both halves.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取TRS参数报表
        /// </summary>
        /// <returns></returns>
        public DataTable GetTRS_Parameter(string WorkOrderNo,int Batch)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Both branches build identical SQL against AMMWS, so IntegratedDbMode does not
                // change this report; WorkOrderNo and Batch must match exactly.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine(" SELECT [WorkOrderNo],[Batch],[LowSpeed],[LowTime],[HighSpeed],[HighTime],[IntervalTime],[RotateSpeedChangeRange],[C],[Gn] ");
                    sb.AppendLine(" FROM [AMMWS].[dbo].[t_MFG_TRSParameter] ");
                    sb.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} ", EscapeSql(WorkOrderNo), Batch));
                }
                else
                {
                    sb.AppendLine(" SELECT [WorkOrderNo],[Batch],[LowSpeed],[LowTime],[HighSpeed],[HighTime],[IntervalTime],[RotateSpeedChangeRange],[C],[Gn] ");
                    sb.AppendLine(" FROM [AMMWS].[dbo].[t_MFG_TRSParameter] ");
                    sb.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} ", EscapeSql(WorkOrderNo), Batch));
                }
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取TRS步骤数据报表
        /// </summary>
        /// <returns></returns>
        public DataTable GetTRS_StepData(string WorkOrderNo, int Batch)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Both branches are identical here too. All step rows of the order and batch are
                // returned, with no ORDER BY, so the row order is not fixed by this query.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine(" SELECT [WorkOrderNo],[Batch],[SetTime],[SetTemperature],[CurrentTime],[CurrentRotateSpeed],[CurrentTemperature] ");
                    sb.AppendLine(" ,[TheoreticalRotateSpeed],[TheoreticalTemperature],[TheoreticalTemperatureRiseSpeed],[TemperatureDeviation] ");
                    sb.AppendLine(" ,[TemperatureRiseSpeed],[TemperatureRiseSpeedDeviation],[RotateSpeedAdd],[OutPutRotateSpeed] ");
                    sb.AppendLine(" FROM [AMMWS].[dbo].[t_MFG_TRSStepData] ");
                    sb.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} ", EscapeSql(WorkOrderNo), Batch));
                }
                else
                {
                    sb.AppendLine(" SELECT [WorkOrderNo],[Batch],[SetTime],[SetTemperature],[CurrentTime],[CurrentRotateSpeed],[CurrentTemperature] ");
                    sb.AppendLine(" ,[TheoreticalRotateSpeed],[TheoreticalTemperature],[TheoreticalTemperatureRiseSpeed],[TemperatureDeviation] ");
                    sb.AppendLine(" ,[TemperatureRiseSpeed],[TemperatureRiseSpeedDeviation],[RotateSpeedAdd],[OutPutRotateSpeed] ");
                    sb.AppendLine(" FROM [AMMWS].[dbo].[t_MFG_TRSStepData] ");
                    sb.AppendLine(string.Format(" where [WorkOrderNo]='{0}' and [Batch]={1} ", EscapeSql(WorkOrderNo), Batch));
                }
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取完工条码记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetPrintBarcode(string WorkOrderNo, DateTime From, DateTime To, string FormulaCode)
        {
            try
            {
                string fromTime = From.ToString(Common.DateFormatConst.DBDateTimeFormat);
                // One day is added to To, and BETWEEN includes both ends. Example: with To at
                // midnight of a day, the range ends at midnight of the next day, so every barcode
                // created on To's date is included.
                string toTime = To.AddDays(1).ToString(Common.DateFormatConst.DBDateTimeFormat);
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // BatchWeight sums valid weighing values per work order and batch. Barcodes
                    // without weighing rows show 0, and other null columns are replaced with
                    // display defaults.
                    sb.AppendLine(" select isnull(t1.[Barcode],'') Barcode,isnull(t1.[WorkOrderNo],'') WorkOrderNo,isnull(t1.[Batch],0) Batch,isnull(t2.BatchWeight,0) BatchWeight ");
                    sb.AppendLine(" ,isnull(t1.CreateTime,'2000-1-1') WeighingTime ,isnull(t4.FormulaCode,'') FormulaNo,isnull(t4.FormulaName,'') FormulaName,isnull(t4.ProductNo,'') ProductNo ");
                    sb.AppendLine(" from [AMMWS].[dbo].[t_MFG_WorkOrderCompletionBarcode] t1 ");
                    sb.AppendLine(" left join ");
                    sb.AppendLine(" ( ");
                    sb.AppendLine("   select [WorkOrderNo],[Batch],sum(isnull([WeighingValue],0)) BatchWeight ");
                    sb.AppendLine("   from [AMMWS].[dbo].[t_MFG_WeighingRecord] ");
                    sb.AppendLine("   where [IsValid]=1 group by [WorkOrderNo],[Batch] ");
                    sb.AppendLine("  ) t2 ");
                    sb.AppendLine("  on t1.WorkOrderNo=t2.WorkOrderNo and t1.Batch=t2.Batch ");
                    sb.AppendLine("  left join [AMMWS].[dbo].[t_MFG_WorkOrder] t3 ");
                    sb.AppendLine("  on t1.WorkOrderNo=t3.WorkOrderNo ");
                    sb.AppendLine("  left join [AMMWS].[dbo].[t_MFG_Formula] t4 ");
                    sb.AppendLine("  on t3.FormulaGUID=t4.GUID ");
                    sb.AppendLine(string.Format("  where (t1.[CreateTime] between '{0}' and '{1}')  ", fromTime, toTime));
                    sb.AppendLine(string.Format("  and t1.[WorkOrderNo] like '%{0}%' ", EscapeSql(WorkOrderNo)));
                    // FormulaCode is compared without ISNULL. A barcode whose work order has no
                    // formula yields NULL here and is left out, even when the FormulaCode filter
                    // is empty.
                    sb.AppendLine(string.Format("  and t4.FormulaCode like '%{0}%' ", EscapeSql(FormulaCode)));
                }
                else
                {
                    sb.AppendLine(" select isnull(t1.[Barcode],'') Barcode,isnull(t1.[WorkOrderNo],'') WorkOrderNo,isnull(t1.[Batch],0) Batch,isnull(t2.BatchWeight,0) BatchWeight ");
                    sb.AppendLine(" ,isnull(t1.CreateTime,'2000-1-1') WeighingTime ,isnull(t4.FormulaCode,'') FormulaNo,isnull(t4.FormulaName,'') FormulaName,isnull(t4.ProductNo,'') ProductNo ");
                    // Integrated mode takes barcodes and weighing values from the PMS Z tables,
                    // but still joins work orders and formulas from AMMWS, and applies no Corp or
                    // MachineID filter.
                    sb.AppendLine(" from [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode] t1 ");
                    sb.AppendLine(" left join ");
                    sb.AppendLine(" ( ");
                    sb.AppendLine("   select [WorkOrderNo],[Batch],sum(isnull([WeighingValue],0)) BatchWeight ");
                    sb.AppendLine("   from [PMS].[dbo].[t_MFG_ZWeighingRecord] ");
                    sb.AppendLine("   where [IsValid]=1 group by [WorkOrderNo],[Batch] ");
                    sb.AppendLine("  ) t2 ");
                    sb.AppendLine("  on t1.WorkOrderNo=t2.WorkOrderNo and t1.Batch=t2.Batch ");
                    sb.AppendLine("  left join [AMMWS].[dbo].[t_MFG_WorkOrder] t3 ");
                    sb.AppendLine("  on t1.WorkOrderNo=t3.WorkOrderNo ");
                    sb.AppendLine("  left join [AMMWS].[dbo].[t_MFG_Formula] t4 ");
                    sb.AppendLine("  on t3.FormulaGUID=t4.GUID ");
                    sb.AppendLine(string.Format("  where (t1.[CreateTime] between '{0}' and '{1}')  ", fromTime, toTime));
                    sb.AppendLine(string.Format("  and t1.[WorkOrderNo] like '%{0}%' ", EscapeSql(WorkOrderNo)));
                    sb.AppendLine(string.Format("  and t4.FormulaCode like '%{0}%' ", EscapeSql(FormulaCode)));
                }
                // Result columns are the same in both modes: Barcode, WorkOrderNo, Batch,
                // BatchWeight, WeighingTime, FormulaNo, FormulaName and ProductNo.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取操作记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetOperationLog(string Operator, DateTime From, DateTime To, string OperatingForm,string OperatingType)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Both bounds keep their time of day, and BETWEEN includes both ends.
                string fromTime = From.ToString(Common.DateFormatConst.DBDateTimeFormat);
                string toTime = To.ToString(Common.DateFormatConst.DBDateTimeFormat);
                // There is no IntegratedDbMode branch: the log is always read from
                // dbo.t_SYS_OperationLog in the connection's current database. OperatingTime is
                // rendered as a 19-character style-120 string.
                sb.AppendLine("SELECT [OperatingForm] ,[OperatingType] ,[Operator] ,[OperatingObject] ,[Field] ,[OldValve] ,[NewValue] ,CONVERT(varchar(19),OperatingTime,120) [OperatingTime] FROM [dbo].[t_SYS_OperationLog]");
                sb.AppendLine(string.Format("  where (OperatingTime between '{0}' and '{1}')  ", fromTime, toTime));
                // Each text filter is a contains match; an empty or null argument matches every
                // row whose column is not NULL.
                sb.AppendLine(string.Format("  and Operator like '%{0}%' ", EscapeSql(Operator)));
                sb.AppendLine(string.Format("  and OperatingType like '%{0}%' ", EscapeSql(OperatingType)));
                sb.AppendLine(string.Format("  and OperatingForm like '%{0}%' ", EscapeSql(OperatingForm)));
                // The result is not sorted, since the query has no ORDER BY.
                DataTable OperationLogData =  _db.ExecuteDataTable(sb.ToString());
                return OperationLogData;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
