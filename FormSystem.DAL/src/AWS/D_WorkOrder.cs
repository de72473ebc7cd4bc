//生产工单数据层

using System;
using System.Data;
using System.Text;
using FormSystem.Model;
using System.Collections.Generic;
using dbHelper;

namespace FormSystem.DAL.AWS
{
	/// <summary>
	/// Reads and writes production work orders in t_MFG_WorkOrder and the tables tied to them by
	/// WorkOrderNo. Each method builds its SQL as text and runs it through _db. Most methods build
	/// two forms of each statement, chosen by Common.Veltevex.IntegratedDbMode. In integrated mode,
	/// rows are limited to the current BU_Code and MachineID, and bucket, part and channel tables
	/// are read from LineInventory.dbo. Some weighing tables are read from PMS.dbo instead.
	/// </summary>
	public class D_WorkOrder
	{
		#region 构造方法

        /// <summary>
        /// Every query and statement in this class goes through _db. The constructor that is used
        /// decides whether it is created with a connection string or without one.
        /// </summary>
        private DB _db;

        /// <summary>
        /// Used only by ImportWorkOrder, which passes it one header entry and the field entries for
        /// each imported order through AddOperationLogs.
        /// </summary>
        D_AppConfig d_OperationLog;

        /// <summary>
        /// Used only by GetWorkOrderForExport_Alarm, to find which language table layout exists and
        /// which language key or column to read.
        /// </summary>
        D_WordBank d_WordBank;
		
		/// <summary>
		/// Creates _db and both helper objects with their parameterless constructors, so all three
		/// use whatever default connection they have.
		/// </summary>
		public D_WorkOrder()
		{
            _db = new DB();
            d_OperationLog = new D_AppConfig();
            d_WordBank = new D_WordBank();
		}

        /// <summary>
        /// Passes the same connection string to _db and to both helpers, so the operation log and
        /// word lookups reach the same database as the work order statements.
        /// </summary>
        public D_WorkOrder(string connectionString)
		{
            _db = new DB(connectionString);
            d_OperationLog = new D_AppConfig(connectionString);
            d_WordBank = new D_WordBank(connectionString);
		}

		#endregion

		#region 增删改查

        /// <summary>
        /// 获取工单信息
        /// </summary>
        public DataTable GetWorkOrder(string ProductNo, DateTime? DateF, DateTime? dateT, List<string> ltState, bool isDefault)
        {
            try
            {
                // State codes are parsed with int.Parse and written back as text, so the IN list
                // can only hold integers. For example, ["1","02"] becomes "1,2", and a non-numeric
                // entry throws FormatException before any SQL is built. A null list leaves
                // strState empty, and the IN filter below is added only when the list has at least
                // one entry.
                string strState = string.Empty;
                if (ltState != null) strState = string.Join(",", ltState.ConvertAll(s => int.Parse(s).ToString()));
                StringBuilder sb = new StringBuilder();
                // The four branches give the same result columns. Integrated mode adds BU_Code and
                // MachineID filters. isDefault ignores ProductNo, the dates and the states, and
                // uses the fixed "today plus unfinished" rule instead.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The default listing returns orders whose FormDate is today plus orders from
                    // any other date whose OrderState is below 3, so older orders drop out only
                    // once they reach state 3.
                    if (isDefault)
                    {
                        // The query has three levels. The innermost t1 selects the orders. The
                        // middle level left-joins t_MFG_WorkOrderFormula and computes OrderWeight
                        // as SUM(MaterialWeight)*TargetBatchNum, so formula weights of 2.5 and 1.5
                        // with a target of 10 give 40. The outer level left-joins valid weighing
                        // records and replaces the stored FinishWeight with the sum of
                        // WeighingValue, so records of 3.9 and 4.1 report 8.0.
                        sb.AppendLine("  select tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,cast(OrderWeight as float) OrderWeight,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,cast(SUM(ISNULL(WeighingValue,0)) as float) FinishWeight,tb.StartTime,FinishTime,OrderState,RejectsWeight,tb.CreateTime,UpdateTime,SortID  ");
                        sb.AppendLine(" from");
                        sb.AppendLine(" (");
                        sb.AppendLine(" 	select t1.*,SUM(t2.MaterialWeight)*t1.TargetBatchNum OrderWeight from");
                        sb.AppendLine("     (");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine("         ,FinishWeight,StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID ");
                        // DATEADD(DAY,0,DATEDIFF(DAY,0,GETDATE())) is today's date at midnight. A
                        // FormDate equals it only when stored with no time part; otherwise the row
                        // falls into the second half and needs OrderState below 3.
                        sb.AppendLine("         from t_MFG_WorkOrder where FormDate=DATEADD(DAY,0,DATEDIFF(DAY,0,GETDATE()))  ");
                        // The two halves test FormDate with = and <>, so no order is returned
                        // twice. A row with NULL FormDate satisfies neither comparison and is left
                        // out of the default listing.
                        sb.AppendLine("         union all");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum, FinishWeight,");
                        sb.AppendLine("        StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID");
                        sb.AppendLine("         from t_MFG_WorkOrder where FormDate<>DATEADD(DAY,0,DATEDIFF(DAY,0,GETDATE())) and OrderState<3");
                        // Because this is a left join, an order with no formula rows still
                        // appears, with SUM over no values giving NULL. The cast to float keeps
                        // OrderWeight NULL instead of zero.
                        sb.AppendLine("     ) t1 left join t_MFG_WorkOrderFormula t2 on t2.[WorkOrderNo]=t1.WorkOrderNo");
                        sb.AppendLine("        group by t1.id,t1.WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum,TargetBatchNum,FinishBatchNum,");
                        sb.AppendLine("        FinishWeight, t1.StartTime,FinishTime,OrderState,RejectsWeight,t1.CreateTime,t1.UpdateTime,SortID ");
                        sb.AppendLine(" ) tb ");
                        // Only IsValid=1 records are summed. The records DeleteWorkOrder marks
                        // with IsValid=0 therefore stop adding to FinishWeight, and an order with
                        // no records reports 0 through ISNULL.
                        sb.AppendLine(" left join t_MFG_WeighingRecord tb2 on tb.WorkOrderNo=tb2.WorkOrderNo and tb2.IsValid=1");
                        sb.AppendLine(" group by tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        // Rows are sorted by OrderState descending, so higher states come first,
                        // and then by SortID. SortID is the value UpdateWorkOrderSort swaps
                        // between two orders.
                        sb.AppendLine(" ,tb.StartTime,FinishTime,OrderState,OrderWeight,RejectsWeight,tb.CreateTime,UpdateTime,SortID order by OrderState desc,SortID");
                    }
                    else
                    {
                        // The filtered listing has the same three-level shape as the default one.
                        // The ProductNo, date and state filters are applied to the inner t1
                        // selection, before the formula and weighing joins.
                        sb.AppendLine("  select tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,cast(OrderWeight as float) OrderWeight,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,cast(SUM(ISNULL(WeighingValue,0)) as float) FinishWeight,tb.StartTime,FinishTime,OrderState,RejectsWeight,tb.CreateTime,UpdateTime,SortID  ");
                        sb.AppendLine(" from");
                        sb.AppendLine(" (");
                        sb.AppendLine(" 	select t1.*,SUM(t2.MaterialWeight)*t1.TargetBatchNum OrderWeight from");
                        sb.AppendLine("     (");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum, FinishWeight,");
                        sb.AppendLine("        StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID   from t_MFG_WorkOrder");
                        // ProductNo is matched as a substring after its quotes are doubled. An
                        // empty string, or a null that String.Format renders as empty, gives LIKE
                        // '%%', which matches every non-null ProductNo.
                        sb.AppendFormat("  where ProductNo like '%{0}%'", EscapeSql(ProductNo));
                        // The date range is used only when DateF has a value, and both bounds are
                        // inclusive. dateT is converted even if it is null, and Convert.ToDateTime
                        // turns null into DateTime.MinValue. That upper bound matches no row, so
                        // callers should pass dateT whenever they pass DateF.
                        if (DateF.HasValue) sb.AppendFormat(" and FormDate>='{0}' and FormDate<='{1}' ", Convert.ToDateTime(DateF).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(dateT).ToString(Common.DateFormatConst.DBDateTimeFormat));
                        // strState was already reduced to parsed integers, so the IN list here
                        // holds only digits and commas.
                        if (ltState != null && ltState.Count > 0) sb.AppendFormat(" and OrderState in ({0}) ", strState);
                        sb.AppendLine("     ) t1 left join t_MFG_WorkOrderFormula t2 on t2.[WorkOrderNo]=t1.WorkOrderNo");
                        sb.AppendLine("        group by t1.id,t1.WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum,TargetBatchNum,FinishBatchNum,");
                        sb.AppendLine("        FinishWeight, t1.StartTime,FinishTime,OrderState,RejectsWeight,t1.CreateTime,t1.UpdateTime,SortID ");
                        sb.AppendLine(" ) tb ");
                        sb.AppendLine(" left join t_MFG_WeighingRecord tb2 on tb.WorkOrderNo=tb2.WorkOrderNo and tb2.IsValid=1");
                        sb.AppendLine(" group by tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,tb.StartTime,FinishTime,OrderState,OrderWeight,RejectsWeight,tb.CreateTime,UpdateTime,SortID order by OrderState desc,SortID");
                    }
                }
                else
                {
                    // The integrated default repeats the today-plus-unfinished rule with BU_Code
                    // and MachineID added to both halves of the union.
                    if (isDefault)
                    {
                        sb.AppendLine(" select tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,cast(OrderWeight as float) OrderWeight,TargetBatchNum,FinishBatchNum ");
                        sb.AppendLine(" ,cast(SUM(ISNULL(WeighingValue,0)) as float) FinishWeight,tb.StartTime,FinishTime,OrderState,RejectsWeight,tb.CreateTime,UpdateTime,SortID ");
                        sb.AppendLine(" from");
                        sb.AppendLine(" (");
                        sb.AppendLine(" 	select t1.*,SUM(t2.MaterialWeight)*t1.TargetBatchNum OrderWeight from");
                        sb.AppendLine("     (");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum ");
                        sb.AppendLine("         ,FinishWeight,StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID");
                        // AppendFormat adds no line break. The statement stays valid only because
                        // this fragment ends with spaces and the next AppendLine text starts with
                        // spaces. Keep that spacing when editing these fragments.
                        sb.AppendFormat("       from t_MFG_WorkOrder where BU_Code='{0}' and MachineID={1} and FormDate=DATEADD(DAY,0,DATEDIFF(DAY,0,GETDATE()))  ", Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                        sb.AppendLine("         union all");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine("       ,FinishWeight, StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID ");
                        sb.AppendFormat("       from t_MFG_WorkOrder where BU_Code='{0}' and MachineID={1} and FormDate<>DATEADD(DAY,0,DATEDIFF(DAY,0,GETDATE())) and OrderState<3 ", Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                        sb.AppendLine("     ) t1 left join  t_MFG_WorkOrderFormula t2 on t2.[WorkOrderNo]=t1.WorkOrderNo");
                        sb.AppendLine("       group by t1.id,t1.WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum,TargetBatchNum,FinishBatchNum,");
                        sb.AppendLine("        FinishWeight, t1.StartTime,FinishTime,OrderState,RejectsWeight,t1.CreateTime,t1.UpdateTime,SortID ");
                        sb.AppendLine(" ) tb ");
                        // In the integrated default listing, FinishWeight is summed from
                        // [PMS].[dbo].[t_MFG_ZWeighingRecord]. The integrated filtered listing
                        // below joins the local t_MFG_WeighingRecord instead.
                        sb.AppendLine(" left join [PMS].[dbo].[t_MFG_ZWeighingRecord] tb2 on tb.WorkOrderNo=tb2.WorkOrderNo and tb2.IsValid=1");
                        sb.AppendLine(" group by tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,tb.StartTime,FinishTime,OrderState,OrderWeight,RejectsWeight,tb.CreateTime,UpdateTime,SortID order by OrderState desc,SortID");
                    }
                    else
                    {
                        sb.AppendLine("  select tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,cast(OrderWeight as float) OrderWeight,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,cast(SUM(ISNULL(WeighingValue,0)) as float) FinishWeight,tb.StartTime,FinishTime,OrderState,RejectsWeight,tb.CreateTime,UpdateTime,SortID  ");
                        sb.AppendLine(" from");
                        sb.AppendLine(" (");
                        sb.AppendLine(" 	select t1.*,SUM(t2.MaterialWeight)*t1.TargetBatchNum OrderWeight from");
                        sb.AppendLine("     (");
                        sb.AppendLine("         select id,WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum, FinishWeight,");
                        sb.AppendLine("        StartTime,FinishTime,OrderState,RejectsWeight,CreateTime,UpdateTime,SortID   from t_MFG_WorkOrder");
                        // BU_Code is written as a quoted string and MachineID as an unquoted
                        // literal, which matches how the other integrated filters in this class
                        // compare MachineID.
                        sb.AppendFormat(" where BU_Code='{0}' and MachineID={1} and ProductNo like '%{2}%'", Common.Veltevex.BU_Code, Common.Veltevex.MachineID, EscapeSql(ProductNo));
                        if (DateF.HasValue) sb.AppendFormat(" and FormDate>='{0}' and FormDate<='{1}' ", Convert.ToDateTime(DateF).ToString(Common.DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(dateT).ToString(Common.DateFormatConst.DBDateTimeFormat));
                        if (ltState != null && ltState.Count > 0) sb.AppendFormat(" and OrderState in ({0}) ", strState);
                        sb.AppendLine("     ) t1 left join t_MFG_WorkOrderFormula t2 on t2.[WorkOrderNo]=t1.WorkOrderNo");
                        sb.AppendLine("        group by t1.id,t1.WorkOrderNo,FormDate,LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum,TargetBatchNum,FinishBatchNum,");
                        sb.AppendLine("        FinishWeight, t1.StartTime,FinishTime,OrderState,RejectsWeight,t1.CreateTime,t1.UpdateTime,SortID ");
                        sb.AppendLine(" ) tb ");
                        sb.AppendLine(" left join t_MFG_WeighingRecord tb2 on tb.WorkOrderNo=tb2.WorkOrderNo and tb2.IsValid=1");
                        sb.AppendLine(" group by tb.id,tb.WorkOrderNo,FormDate,tb.LineID,ProductNo,FormulaGUID,OrderBatchNum,TargetBatchNum,FinishBatchNum");
                        sb.AppendLine(" ,tb.StartTime,FinishTime,OrderState,OrderWeight,RejectsWeight,tb.CreateTime,UpdateTime,SortID order by OrderState desc,SortID");
                    }
                }
                // Only one of the four query texts is run. Its columns are the same in every
                // branch, so callers can bind the result without checking the mode.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch { throw; }
        }

        /// <summary>
        /// 获取配方信息
        /// </summary>
        public DataTable GetFormulaEntry(string FGUID)
        {
            try
            {
                // Returns the material number, part name and weight of each entry of the formula
                // with MFormulaGUID equal to FGUID. Because of the left join, a material with no
                // part record comes back with PartName NULL, and an unknown GUID gives an empty
                // table.
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    return _db.ExecuteDataTable("select MaterialNo,PartName,MaterialWeight from t_MFG_FormulaEntry t1 left join t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo where MFormulaGUID='" + EscapeSql(FGUID) + "'");
                }
                else
                {
                    // In integrated mode only the parts table moves to LineInventory.dbo. Formula
                    // entries are still read from the local database.
                    return _db.ExecuteDataTable("select MaterialNo,PartName,MaterialWeight from t_MFG_FormulaEntry t1 left join LineInventory.dbo.t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo where MFormulaGUID='" + EscapeSql(FGUID) + "'");
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// 硅桶检查
        /// </summary>
        public bool CheckBucketMaterial(WorkOrderModel wom)
        {
            try
            {
                // Counts the entries of the order's formula that use scales 1 to 9 and have no
                // matching material on this machine. A match needs an enabled channel whose
                // ChannelType equals the entry's ScaleNo and whose bucket holds the same
                // MaterialNo. The method returns true when at least one material is missing. For
                // example, material A on scale 1 with a matching channel plus material B on scale
                // 2 without one gives a count of 1, so the result is true.
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.Append("select COUNT(*) from t_MFG_FormulaEntry t1 ");
                    sb.AppendLine(" left join (select t1.ChannelType,t1.ChannelNo,t2.MaterialNo from t_BAS_MachineChannels t1 ");
                    // A channel with no bucket gets a NULL MaterialNo from the inner left join, so
                    // it can never satisfy a formula entry. Only enabled channels on the current
                    // MachineID are considered.
                    sb.AppendFormat(" left join t_BAS_Buckets t2 on t1.BucketID=t2.id where t1.MachineID={0} and t1.IsEnabled=1) tb ", Common.Veltevex.MachineID);
                    sb.AppendLine(" on t1.ScaleNo=tb.ChannelType and t1.MaterialNo=tb.MaterialNo ");
                    // The test "tb.MaterialNo is null" keeps only the formula entries for which
                    // the left join found no channel. Entries with ScaleNo 0, or 10 and above, are
                    // never counted.
                    sb.AppendFormat(" where MFormulaGUID='{0}' and ScaleNo>0 and ScaleNo<10 and tb.MaterialNo is null", EscapeSql(wom.FormulaGUID));
                }
                else
                {
                    sb.Append("select COUNT(*) from t_MFG_FormulaEntry t1 ");
                    sb.AppendLine(" left join (select t1.ChannelType,t1.ChannelNo,t2.MaterialNo from LineInventory.dbo.t_BAS_MachineChannels t1 ");
                    // The integrated form reads channels and buckets from LineInventory.dbo and
                    // also requires the channel's Corp to equal the current BU_Code.
                    sb.AppendFormat(" left join LineInventory.dbo.t_BAS_Buckets t2 on t1.BucketID=t2.id where t1.MachineID={0} and t1.IsEnabled=1 and t1.Corp='{1}') tb ", Common.Veltevex.MachineID, Common.Veltevex.BU_Code);
                    sb.AppendLine(" on t1.ScaleNo=tb.ChannelType and t1.MaterialNo=tb.MaterialNo ");
                    sb.AppendFormat(" where MFormulaGUID='{0}' and ScaleNo>0 and ScaleNo<10 and tb.MaterialNo is null", EscapeSql(wom.FormulaGUID));
                }
                // COUNT(*) returns one row even when nothing matches, so the scalar is a number
                // that int.Parse can read.
                return int.Parse(_db.ExecuteScalar(sb.ToString()).ToString()) > 0;
            }
            catch { throw; }
        }

        /// <summary>
        /// 添加工单
        /// </summary>
        public void AddWorkOrder(WorkOrderModel wom)
        {
            try
            {
                // Builds two statements and runs them together: the insert of the order row, then
                // a stored procedure call. The insert does not set WorkOrderNo. The only value
                // that ties the procedure call to the inserted row is the WOGUID generated here.
                StringBuilder sb = new StringBuilder();
                List<string> sqlList = new List<string>();
                // The "N" format gives 32 hex digits with no hyphens. The same string goes into
                // the WOGUID column and into the procedure argument.
                string wog = Guid.NewGuid().ToString("N");
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.Append("insert into t_MFG_WorkOrder(BU_Code,FormDate,ProductNo,FormulaGUID,OrderBatchNum,OrderWeight,MachineID,TargetBatchNum,WOGUID,LineID) VALUES(");
                    // In non-integrated mode, BU_Code is stored as BU_Code followed by MachineID,
                    // so "ABC" on machine 2 is stored as "ABC2". OrderBatchNum is written to both
                    // OrderBatchNum and TargetBatchNum, so a new order starts with its target
                    // equal to the ordered batches. A null LineID becomes an empty string through
                    // Convert.ToString.
                    sb.AppendFormat("'{0}','{1}','{2}','{3}',{4},{5},'{6}',{7},'{8}','{9}')", (Common.Veltevex.BU_Code + Common.Veltevex.MachineID), Convert.ToDateTime(wom.FormDate2).ToString(Common.DateFormatConst.DBDateTimeFormat), EscapeSql(wom.ProductNo), EscapeSql(wom.FormulaGUID), wom.OrderBatchNum, wom.OrderWeight, Common.Veltevex.MachineID, wom.OrderBatchNum, wog, EscapeSql(Convert.ToString(wom.LineID)));
                    sqlList.Add(sb.ToString());
                    sb.Clear();
                    sb.AppendFormat("exec p_CreateWorkOrderNo '{0}'", wog);
                    sqlList.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append("insert into t_MFG_WorkOrder(BU_Code,FormDate,ProductNo,FormulaGUID,OrderBatchNum,OrderWeight,MachineID,TargetBatchNum,WOGUID,LineID) VALUES(");
                    // In integrated mode, BU_Code is stored unchanged and the p_ICreateWorkOrderNo
                    // procedure is called instead. The column list and values are otherwise the
                    // same.
                    sb.AppendFormat("'{0}','{1}','{2}','{3}',{4},{5},'{6}',{7},'{8}','{9}')", Common.Veltevex.BU_Code, Convert.ToDateTime(wom.FormDate2).ToString(Common.DateFormatConst.DBDateTimeFormat), EscapeSql(wom.ProductNo), EscapeSql(wom.FormulaGUID), wom.OrderBatchNum, wom.OrderWeight, Common.Veltevex.MachineID, wom.OrderBatchNum, wog, EscapeSql(Convert.ToString(wom.LineID)));
                    sqlList.Add(sb.ToString());
                    sb.Clear();
                    sb.AppendFormat("exec p_ICreateWorkOrderNo '{0}'", wog);
                    sqlList.Add(sb.ToString());
                    sb.Clear();
                }
                // Both statements go to ExecuteSqlTran in list order. The insert must come first,
                // because the procedure call only carries the GUID of the row it follows.
                _db.ExecuteSqlTran(sqlList);
            }
            catch { throw; }
        }

        /// <summary>
        /// 导入工单
        /// </summary>
        /// <param name="dt"></param>
        public int ImportWorkOrder(DataTable dt)
        {
            try
            {
                // Reads the columns of each row by position: 0 is the work order number, 1 the
                // form date, 2 the product number, 3 the formula code, 4 the batch count and 5 the
                // line. The table must have at least six columns, because dr[5] is read for every
                // row that passes the checks. The method returns how many rows were inserted.
                Common.Veltevex veltevex = new Common.Veltevex();
                int result = 0;
                StringBuilder sb = new StringBuilder();
                List<string> sqlList = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    // A row that fails any check is skipped without an error, so the returned
                    // count can be lower than dt.Rows.Count without any exception.
                    if (string.IsNullOrWhiteSpace(dr[0].ToString())) continue;
                    // Column 1 must pass veltevex.IsDate and must not be blank. It is later
                    // written to FormDate as the same text, not reformatted.
                    if (!veltevex.IsDate(dr[1].ToString()) || string.IsNullOrWhiteSpace(dr[1].ToString())) continue;
                    if (string.IsNullOrWhiteSpace(dr[2].ToString())) continue;
                    if (string.IsNullOrWhiteSpace(dr[3].ToString())) continue;
                    // Column 4 must pass isPosNum, must not be blank, and must not be the exact
                    // text "0". The check is a string comparison, so it catches only that exact
                    // text.
                    if (!veltevex.isPosNum(dr[4].ToString()) || string.IsNullOrWhiteSpace(dr[4].ToString()) || dr[4].ToString() == "0") continue;

                    // A row is skipped if its WorkOrderNo is already in t_MFG_WorkOrder, in any
                    // BU_Code or machine. Each earlier row is committed before the next is
                    // checked, so when the same number appears twice in one sheet, only the first
                    // copy is inserted.
                    if (int.Parse(_db.ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder where WorkOrderNo='" + EscapeSql(dr[0].ToString()) + "'").ToString()) > 0) continue;

                    sb.Clear();
                    // Looks up the formula by its code and reads its GUID and MaterialTotalWeight,
                    // with a NULL total read as 0. Integrated mode also limits the lookup to the
                    // current Corp and MachineCode.
                    sb.AppendLine("select [GUID],ISNULL(MaterialTotalWeight,0) wt from t_MFG_Formula where FormulaCode='" + EscapeSql(dr[3].ToString()) + "'");
                    if (Common.Veltevex.IntegratedDbMode) sb.AppendLine(string.Format(" and Corp='{0}' and MachineCode={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    DataTable dt2 = _db.ExecuteDataTable(sb.ToString());
                    sb.Clear();

                    string FormulaGUID = string.Empty;
                    decimal wt = 0;

                    // A formula code with no match skips the row, so no order is created without a
                    // FormulaGUID.
                    if (dt2.Rows.Count <= 0) continue;

                    // If several formulas share the code, the first row returned is used.
                    FormulaGUID = dt2.Rows[0]["GUID"].ToString();
                    // The order weight is the formula's total weight times the batch count, so a
                    // total of 12.5 with 4 batches gives 50. A formula whose total is NULL gives
                    // 0.
                    wt = decimal.Parse(dt2.Rows[0]["wt"].ToString()) * decimal.Parse(dr[4].ToString());

                    // Both buffers are cleared for every row, so each ExecuteSqlTran call carries
                    // only this row's insert and procedure call.
                    sqlList.Clear();
                    sb.Clear();

                    string wog = Guid.NewGuid().ToString("N");
                    // Any value other than exactly "B" becomes "A". So "b", "C", a blank cell and
                    // a DBNull cell all import as line A.
                    string lineNo = dr[5].ToString();
                    if (string.IsNullOrWhiteSpace(lineNo) || lineNo != "B") lineNo = "A";

                    if (!Common.Veltevex.IntegratedDbMode)
                    {
                        sb.Append("insert into t_MFG_WorkOrder(BU_Code,WorkOrderNo,FormDate,ProductNo,FormulaGUID,OrderBatchNum,OrderWeight,MachineID,TargetBatchNum,WOGUID,LineID) VALUES(");
                        // Unlike AddWorkOrder, WorkOrderNo comes from the sheet, and column 4 is
                        // written as text into both OrderBatchNum and TargetBatchNum. The
                        // p_CreateWorkOrderNo call still follows with the new GUID.
                        sb.AppendFormat("'{0}','{1}','{2}','{3}','{4}',{5},{6},{7},{8},'{9}','{10}')", (Common.Veltevex.BU_Code + Common.Veltevex.MachineID), EscapeSql(dr[0].ToString()), EscapeSql(dr[1].ToString()), EscapeSql(dr[2].ToString()), FormulaGUID, dr[4].ToString(), wt, Common.Veltevex.MachineID, dr[4].ToString(), wog, lineNo);
                        sqlList.Add(sb.ToString());
                        sb.Clear();
                        sb.AppendFormat("exec p_CreateWorkOrderNo '{0}'", wog);
                        sqlList.Add(sb.ToString());
                        sb.Clear();
                    }
                    else
                    {
                        sb.Append("insert into t_MFG_WorkOrder(BU_Code,WorkOrderNo,FormDate,ProductNo,FormulaGUID,OrderBatchNum,OrderWeight,MachineID,TargetBatchNum,WOGUID,LineID) VALUES(");
                        sb.AppendFormat("'{0}','{1}','{2}','{3}','{4}',{5},{6},{7},{8},'{9}','{10}')", Common.Veltevex.BU_Code, EscapeSql(dr[0].ToString()), EscapeSql(dr[1].ToString()), EscapeSql(dr[2].ToString()), FormulaGUID, dr[4].ToString(), wt, Common.Veltevex.MachineID, dr[4].ToString(), wog, lineNo);
                        sqlList.Add(sb.ToString());
                        sb.Clear();
                        sb.AppendFormat("exec p_ICreateWorkOrderNo '{0}'", wog);
                        sqlList.Add(sb.ToString());
                        sb.Clear();
                    }

                    // Each row runs in its own call. If a later row throws, the rows before it
                    // stay inserted and logged, and the exception leaves the method without
                    // returning the count.
                    _db.ExecuteSqlTran(sqlList);

                    OperationLog ol;
                    List<OperationLog> operationLogs = new List<OperationLog>();

                    // The header entry holds who, which form, which action and when. Each
                    // OperationLog added to operationLogs holds only a field code and its new
                    // value.
                    OperationLog NewOperationLog = new OperationLog();
                    NewOperationLog.Operator = Common.Veltevex.UserName;
                    NewOperationLog.OperatingForm = "W0098"; //生产工单
                    NewOperationLog.OperatingType = "W1238"; //添加
                    NewOperationLog.OperatingTime = DateTime.Now;

                    ol = new OperationLog();
                    ol.Field = "W0084"; //工单编号
                    ol.NewValue = dr[0].ToString();
                    operationLogs.Add(ol);
                    ol = new OperationLog();
                    ol.Field = "W0030"; //制棒品名
                    ol.NewValue = dr[3].ToString();
                    operationLogs.Add(ol);
                    ol = new OperationLog();
                    ol.Field = "W0119"; //样品批量（KG)
                    ol.NewValue = dr[4].ToString();
                    operationLogs.Add(ol);


                    // The log is written after the order's statements have run. If logging throws,
                    // the order stays in the table, result is not incremented, and the exception
                    // propagates.
                    d_OperationLog.AddOperationLogs(operationLogs, NewOperationLog);

                    result++;
                }
                return result;
            }
            catch { throw; }
        }

        /// <summary>
        /// 工单是否能被删除
        /// </summary>
        public bool CanBeDeleteWorkOrder(string ID)
        {
            try
            {
                // Returns true only when a row with this WorkOrderNo has OrderState below 2 and
                // FinishBatchNum of 0 or NULL. For example, state 1 with nothing finished gives
                // true, state 1 with 3 batches finished gives false, and state 2 gives false.
                // DeleteWorkOrder does not repeat this check, so callers run it first.
                return int.Parse(_db.ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder where OrderState<2 and ISNULL(FinishBatchNum,0)=0 and WorkOrderNo='" + EscapeSql(ID) + "'").ToString()) > 0;
            }
            catch { throw; }
        }

        /// <summary>
        /// 删除工单
        /// </summary>
        public void DeleteWorkOrder(string ID)
        {
            try
            {
                List<string> sqls = new List<string>();
                StringBuilder sb = new StringBuilder();
                // The number is escaped once, and the same text is used in all seven statements,
                // so every table is matched on the same WorkOrderNo.
                string safeID = EscapeSql(ID);
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The order row and its formula, blowdown routing and process rows are
                    // deleted. Weighing records, weighing barcodes and completion barcodes are
                    // kept but marked IsValid=0. That removes them from the IsValid=1 sum
                    // GetWorkOrder uses for FinishWeight.
                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrder WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderFormula WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderBlowdownRouting WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderProcess WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("update t_MFG_WeighingRecord set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("update t_MFG_WeighingRecordBarcode set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("update t_MFG_WorkOrderCompletionBarcode set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();
                }
                else
                {
                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrder WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderFormula WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderBlowdownRouting WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("DELETE FROM t_MFG_WorkOrderProcess WHERE WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    // In integrated mode, the weighing and barcode rows are marked invalid in the
                    // PMS.dbo t_MFG_Z tables. The four deletes still run against the local tables.
                    sb.AppendFormat("update [PMS].[dbo].[t_MFG_ZWeighingRecord] set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("update [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode] set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();

                    sb.AppendFormat("update [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode] set IsValid=0 where WorkOrderNo='{0}'", safeID);
                    sqls.Add(sb.ToString()); sb.Clear();
                }

                // All seven statements are handed to ExecuteSqlTran together, in the order they
                // were added.
                _db.ExecuteSqlTran(sqls);
            }
            catch { throw; }
        }

        /// <summary>
        /// 能否修改目标批量
        /// </summary>
        public int CanBeModifyTargetBatchNum(WorkOrderModel wom)
        {
            // Returns the OrderState of the row with this id, or -1 when no row matches, and
            // leaves the caller to decide which states allow a change. A NULL OrderState reads as
            // an empty string, and int.Parse then throws.
            int OS = -1;
            try
            {
                DataTable dt = _db.ExecuteDataTable("select OrderState from t_MFG_WorkOrder WHERE id=" + wom.id);
                if (dt.Rows.Count > 0)
                    OS = int.Parse(dt.Rows[0]["OrderState"].ToString());
            }
            catch { throw; }
            return OS;
        }
        
        /// <summary>
        /// 修改后的目标批量是否在合理的范围内
        /// </summary>
        public bool isTargetBatchNumOK(WorkOrderModel wom)
        {
            try
            {
                // Returns true when the row exists and its FinishBatchNum is below the new target.
                // Finished 5 with a new target of 5 gives false, and a target of 6 gives true. A
                // NULL FinishBatchNum makes the comparison unknown, so the result is false.
                return int.Parse(_db.ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder WHERE id=" + wom.id+" and FinishBatchNum<"+wom.TargetBatchNum).ToString()) > 0;
            }
            catch { throw; }
        }

        /// <summary>
        /// 修改工单
        /// </summary>
        public void UpdateWorkOrder(WorkOrderModel wom)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // By default the statement updates by id. If WorkOrderNo is set, the id statement
                // is discarded and every row with that WorkOrderNo is updated instead. Only
                // TargetBatchNum and UpdateTime change; the stored OrderWeight is left as it was.
                sb.AppendFormat("UPDATE t_MFG_WorkOrder SET TargetBatchNum={0} ,UpdateTime=getdate() WHERE id={1}", wom.TargetBatchNum,wom.id);
                if (!string.IsNullOrEmpty(wom.WorkOrderNo))
                {
                    sb.Clear(); sb.AppendFormat("UPDATE t_MFG_WorkOrder SET TargetBatchNum={0} ,UpdateTime=getdate() WHERE WorkOrderNo='{1}'", wom.TargetBatchNum, EscapeSql(wom.WorkOrderNo));
                }
                _db.ExecuteNonQuery(sb.ToString());
            }
            catch { throw; }
        }

        /// <summary>
        /// 修改完成批量
        /// </summary>
        public void UpdateFinishBatchNum(WorkOrderModel wom)
        {
            try
            {
                // Does nothing when FinishBatchNum has no value. Otherwise it follows the same
                // rule as UpdateWorkOrder: a non-empty WorkOrderNo replaces the id condition.
                if (wom.FinishBatchNum.HasValue)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("UPDATE t_MFG_WorkOrder SET [FinishBatchNum]={0},UpdateTime=getdate() WHERE id={1}", wom.FinishBatchNum, wom.id);
                    if (!string.IsNullOrEmpty(wom.WorkOrderNo))
                    {
                        sb.Clear(); sb.AppendFormat("UPDATE t_MFG_WorkOrder SET [FinishBatchNum]={0},UpdateTime=getdate() WHERE WorkOrderNo='{1}'", wom.FinishBatchNum, EscapeSql(wom.WorkOrderNo));
                    }
                    _db.ExecuteNonQuery(sb.ToString());
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// 修改工单排序
        /// </summary>
        public void UpdateWorkOrderSort(int id1, int id2, int SortID1, int SortID2)
        {
            try
            {
                List<string> sqls = new List<string>();
                // Swaps the two sort positions using the values the caller passes in, not values
                // read from the table. With rows 7 (SortID 3) and 9 (SortID 4), the call (7, 9, 3,
                // 4) gives row 7 SortID 4 and row 9 SortID 3. Both updates go to ExecuteSqlTran in
                // one list.
                sqls.Add("UPDATE t_MFG_WorkOrder SET SortID=" + SortID2 + ",UpdateTime=getdate() WHERE id=" + id1);
                sqls.Add("UPDATE t_MFG_WorkOrder SET SortID=" + SortID1 + ",UpdateTime=getdate() WHERE id=" + id2);
                _db.ExecuteSqlTran(sqls);
            }
            catch { throw; }
        }

        public DataSet GetWorkOrderEach(string[] LineNo)
        {
            try
            {
                // For each requested line, returns the first order in state 1, with one row per
                // formula material and the raw weighing parameters. Rows whose area and bucket are
                // listed in t_BAS_MultiTankChoice with a non-zero PlcBucketNo are left out.
                // Sequence numbers the rows within each scale and step.
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine(" select *  ");
                    // rank() gives tied rows the same number and then skips numbers. Two rows that
                    // tie for second place both get 2, and the next row gets 4.
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence] ");
                    sb.AppendLine(" from (select  ");
                    // The column is named DenseRank but uses rank() over the joined formula rows.
                    // Every material row of one order has the same SortID and WorkOrderNo, so the
                    // first order's rows all get 1 and the next order starts after them. For
                    // example, three materials in the first order rank 1, 1, 1 and the second
                    // order ranks 4. Orders with a NULL SortID sort first.
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank");
                    sb.AppendLine(" ,l.LineID as [LineNo] ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo] ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo] ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch] ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    // ScaleNo is returned as text under the name FormulaType. Sequence is
                    // partitioned on this text value together with StepNo.
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]");
                    sb.AppendLine(" ,r.StepNo as [Section] ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo] ");
                    // A missing MaterialClass is reported as 5, so every row has a material type.
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType] ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight] ");
                    // The channel number is padded to two digits: ChannelNo 7 gives "NO.07", NULL
                    // gives "NO.00", and 123 keeps only its last two digits, "NO.23". The padding
                    // also makes the text order used by Sequence match numeric order for channels
                    // 0 to 99.
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo]");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed] ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop] ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0)  as [StopValue] ");
                    // Tolerance is returned unchanged as both OverproofUp and OverproofDown.
                    // GetWorkOrder(string[]) returns the same columns converted into thresholds
                    // instead.
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp] ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    // The area number is shifted down by one, so area 1 becomes 0, and a NULL area
                    // becomes -1.
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo] ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo] ");
                    sb.AppendLine(" ,r.WeighingSequenceNo  ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval] ");
                    // pbn comes from t_BAS_MultiTankChoice, matched on AreaNo and BucketNo. A
                    // formula row with no match gets 0, which the outer "pbn = 0" filter keeps.
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn ");
                    sb.AppendLine(" ,r.BucketNo as BucketNo ");
                    // BucketGroupNo uses the bucket's group when there is one, then the formula's
                    // BucketNo, then an empty string, so it is never NULL.
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r  ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2  ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo  ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo) ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3  ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo) ");
                    sb.AppendLine(" left join t_BAS_Buckets b ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo ");
                    // The escaped line codes are joined into the IN list, so ["A","B"] gives
                    // ('A','B'). An empty array gives (''), which matches only an empty LineID. A
                    // null array throws ArgumentNullException in EscapeSql.
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and (l.LineID in ('{0}'))) wo ",string.Join("','", EscapeSql(LineNo))));
                    // Both filters apply after the ranks are computed. The rank is taken over all
                    // state-1 orders on the line before any multi-tank rows are removed.
                    sb.AppendLine(" where  DenseRank=1 ");
                    sb.AppendLine(" and pbn =0 ");
                }
                else
                {
                    sb.AppendLine(" select *  ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence] ");
                    sb.AppendLine(" from (select  ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank");
                    sb.AppendLine(" ,l.LineID as [LineNo] ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo] ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo] ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch] ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]");
                    sb.AppendLine(" ,r.StepNo as [Section] ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo] ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType] ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight] ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo]");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed] ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop] ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0)  as [StopValue] ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp] ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo] ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo] ");
                    sb.AppendLine(" ,r.WeighingSequenceNo  ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval] ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn ");
                    sb.AppendLine(" ,r.BucketNo as BucketNo ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r  ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2  ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo  ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo) ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3  ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo) ");
                    sb.AppendLine(" left join LineInventory.dbo.t_BAS_Buckets b ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo ");
                    // In integrated mode, orders are also limited to this BU_Code and MachineID,
                    // and the bucket groups are read from LineInventory.dbo.
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and (l.LineID in ('{0}')) and l.BU_Code='{1}' and  l.MachineID={2}) wo ", string.Join("','", EscapeSql(LineNo)), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine(" where  DenseRank=1 ");
                    sb.AppendLine(" and pbn =0 ");
                }
                // _db.Query returns a DataSet, so callers read the rows from its table.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetWorkOrderDetail(string[] LineNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // bucketTable lists enabled channels on this machine together with their
                    // bucket's group, number, area, PLC bucket and material. Its WHERE clause
                    // tests columns from the channel side, so a bucket with no enabled channel
                    // here is left out even though the join is a left join.
                    sb.AppendLine(" with  bucketTable as ");
                    sb.AppendLine(" (SELECT l.[BucketGroup] ");
                    sb.AppendLine("       ,r.MachineID ");
                    sb.AppendLine("       ,l.[BucketNo] ");
                    sb.AppendLine(" 	  ,l.[AreaNo] ");
                    sb.AppendLine("       ,l.[PlcBucketNo] ");
                    sb.AppendLine(" 	  ,r.ChannelNo ");
                    sb.AppendLine(" 	  ,r.ChannelType ");
                    sb.AppendLine("       ,l.[MaterialNo] ");
                    sb.AppendLine(" 	  ,r.IsEnabled ");
                    sb.AppendLine("   FROM [t_BAS_Buckets] l ");
                    sb.AppendLine("   left join [t_BAS_MachineChannels] r ");
                    sb.AppendLine("   on l.id=r.BucketID ");
                    sb.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", Common.Veltevex.MachineID);
                    // Sequence is partitioned by LineNo as well as scale and step, so numbering
                    // restarts for each line when several lines are returned together.
                    sb.AppendLine(" select *    ");
                    sb.AppendLine(" ,rank() over(partition by [LineNo],[FormulaType],[Section] order by [WeighingSequenceNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,f.FormulaName ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    // Area, channel, PLC bucket and bucket number come from the machine's channel
                    // setup, found through ScaleNo = ChannelType and the same MaterialNo, not from
                    // the formula row. A material with no enabled channel gets area -1, "NO.00"
                    // and bucket ''.
                    sb.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    // ConduitNoSort carries the channel number as a number, next to the padded
                    // text in ConduitNo, so callers can sort on it.
                    sb.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ConduitNoSort");
                    sb.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    // Only the non-integrated query returns MaterialName and FormulaName. The
                    // integrated query below has no parts or formula join, so callers must not
                    // require those two columns.
                    sb.AppendLine(" ,r1.PartName as [MaterialName]");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    // SetValue is the raw material weight, with NULL read as 0. The other
                    // parameters are also raw values, not thresholds.
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine("  left join t_BAS_Parts r1   ");
                    sb.AppendLine("on r1.PartNo = r.MaterialNo  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join bucketTable r3   ");
                    sb.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                    // FormulaName is found through the order's FormulaGUID. An order whose GUID
                    // matches no formula gets NULL.
                    sb.AppendLine(" left join t_MFG_Formula f on f.[GUID] = l.FormulaGUID");
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and  l.LineID in ('{0}')) wo ", string.Join("','", EscapeSql(LineNo))));
                    sb.AppendLine(" where  DenseRank=1   ");
                    // An order drops out once its finished batches reach the target: target 10
                    // with 10 finished is excluded, and with 9 finished it is included. NULL
                    // counts make the comparison unknown and are excluded. The rank is computed
                    // before this filter, so if the line's first state-1 order is already
                    // complete, no row is returned for that line.
                    sb.AppendLine(" and CurrentBatch< Batch    ");
                }
                else
                {
                    sb.AppendLine(" with  bucketTable as ");
                    sb.AppendLine(" (SELECT l.[BucketGroup] ");
                    sb.AppendLine("       ,r.MachineID ");
                    sb.AppendLine("       ,l.[BucketNo] ");
                    sb.AppendLine(" 	  ,l.[AreaNo] ");
                    sb.AppendLine("       ,l.[PlcBucketNo] ");
                    sb.AppendLine(" 	  ,r.ChannelNo ");
                    sb.AppendLine(" 	  ,r.ChannelType ");
                    sb.AppendLine("       ,l.[MaterialNo] ");
                    sb.AppendLine(" 	  ,r.IsEnabled ");
                    sb.AppendLine("   FROM LineInventory.[dbo].[t_BAS_Buckets] l ");
                    sb.AppendLine("   left join LineInventory.[dbo].[t_BAS_MachineChannels] r ");
                    sb.AppendLine("   on l.id=r.BucketID ");
                    // In integrated mode, channels and buckets come from LineInventory.dbo and are
                    // also limited to the current BU_Code as Corp.
                    sb.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0} and r.Corp='{1}') ", Common.Veltevex.MachineID, Common.Veltevex.BU_Code);
                    sb.AppendLine(" select *    ");
                    sb.AppendLine(" ,rank() over(partition by [LineNo],[FormulaType],[Section] order by [WeighingSequenceNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    sb.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ConduitNoSort");
                    sb.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join bucketTable r3   ");
                    sb.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                    // In integrated mode, orders are additionally limited to this BU_Code and
                    // MachineID.
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and  l.LineID in ('{0}') and l.BU_Code='{1}' and l.MachineID={2}) wo ", string.Join("','", EscapeSql(LineNo)), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine(" where  DenseRank=1   ");
                    sb.AppendLine(" and CurrentBatch< Batch    ");
                }
                // The result is the whole DataSet returned by _db.Query.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetUpdateFormulaDetail(string strWorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Uses the same channel setup and columns as GetWorkOrderDetail, but for one
                    // order chosen by number. The order's state and batch counts are not checked.
                    // DenseRank is still computed, but nothing filters on it, so every formula row
                    // of the order is returned.
                    sb.AppendLine(" with  bucketTable as ");
                    sb.AppendLine(" (SELECT l.[BucketGroup] ");
                    sb.AppendLine("       ,r.MachineID ");
                    sb.AppendLine("       ,l.[BucketNo] ");
                    sb.AppendLine(" 	  ,l.[AreaNo] ");
                    sb.AppendLine("       ,l.[PlcBucketNo] ");
                    sb.AppendLine(" 	  ,r.ChannelNo ");
                    sb.AppendLine(" 	  ,r.ChannelType ");
                    sb.AppendLine("       ,l.[MaterialNo] ");
                    sb.AppendLine(" 	  ,r.IsEnabled ");
                    sb.AppendLine("   FROM [t_BAS_Buckets] l ");
                    sb.AppendLine("   left join [t_BAS_MachineChannels] r ");
                    sb.AppendLine("   on l.id=r.BucketID ");
                    sb.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", Common.Veltevex.MachineID);
                    sb.AppendLine(" select *    ");
                    // There is only one order here, so Sequence is partitioned by scale and step
                    // without LineNo.
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    sb.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ConduitNoSort");
                    sb.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join bucketTable r3   ");
                    sb.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                    // The work order number is the only filter in this branch. The integrated
                    // branch below also requires this BU_Code and MachineID.
                    sb.AppendLine(string.Format(" where  l.WorkOrderNo='{0}') wo  ", EscapeSql(strWorkOrderNo)));
                }
                else
                {
                    sb.AppendLine(" with  bucketTable as ");
                    sb.AppendLine(" (SELECT l.[BucketGroup] ");
                    sb.AppendLine("       ,r.MachineID ");
                    sb.AppendLine("       ,l.[BucketNo] ");
                    sb.AppendLine(" 	  ,l.[AreaNo] ");
                    sb.AppendLine("       ,l.[PlcBucketNo] ");
                    sb.AppendLine(" 	  ,r.ChannelNo ");
                    sb.AppendLine(" 	  ,r.ChannelType ");
                    sb.AppendLine("       ,l.[MaterialNo] ");
                    sb.AppendLine(" 	  ,r.IsEnabled ");
                    sb.AppendLine("   FROM LineInventory.[dbo].[t_BAS_Buckets] l ");
                    sb.AppendLine("   left join LineInventory.[dbo].[t_BAS_MachineChannels] r ");
                    sb.AppendLine("   on l.id=r.BucketID ");
                    // In integrated mode, channels and buckets come from LineInventory.dbo and are
                    // limited to the current BU_Code as Corp.
                    sb.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0} and r.Corp='{1}') ", Common.Veltevex.MachineID, Common.Veltevex.BU_Code);
                    sb.AppendLine(" select *    ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    sb.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ConduitNoSort");
                    sb.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join bucketTable r3   ");
                    sb.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                    sb.AppendLine(string.Format(" where  l.WorkOrderNo='{0}' and l.BU_Code='{1}' and l.MachineID={2}) wo  ", EscapeSql(strWorkOrderNo), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                }
                // Returns the DataSet as _db.Query produced it.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetWorkOrder(string[] LineNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Selects rows the same way as GetWorkOrderEach: the first state-1 order per
                    // line, without multi-tank rows. The parameters, however, are turned into
                    // absolute weights.
                    sb.AppendLine(" select *   ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]  ");
                    sb.AppendLine(" from (select   ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]  ");
                    sb.AppendLine(" ,l.LineID as [LineNo]  ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]  ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]  ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]  ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch  ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch  ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType] ");
                    sb.AppendLine(" ,r.StepNo as [Section]  ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]  ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo] ");
                    // Speed, Drop, StopValue and Inch are the material weight minus the stored
                    // value, and a result that is not above 0 becomes 0. With weight 10, Speed1 2
                    // and Inch 0.2, Speed is 8 and Inch is 9.8. With Speed1 12, Speed is 0.
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0) else  0 end as [Speed]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0) else  0 end as [Drop]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0) else  0 end as [StopValue]  ");
                    // The upper limit is weight plus tolerance and has no cap. The lower limit
                    // below is weight minus tolerance, floored at 0. Weight 10 with tolerance 0.5
                    // gives 10.5 and 9.5.
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0)+ISNULL(r.Tolerance,0) as [OverproofUp]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0) else  0 end as [OverproofDown]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0) else  0 end as [Inch]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]  ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn  ");
                    // BucketNo is returned as '' when NULL here, while GetWorkOrderEach returns
                    // the raw value.
                    sb.AppendLine(" ,ISNULL(r.BucketNo,'') as BucketNo ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r  ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2  ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo  ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo) ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3  ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo) ");
                    sb.AppendLine(" left join t_BAS_Buckets b ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo ");
                    // An empty LineNo array gives ('') and a null array throws, as in
                    // GetWorkOrderEach.
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and (l.LineID in ('{0}'))) wo ", string.Join("','", EscapeSql(LineNo))));
                    sb.AppendLine(" where  DenseRank=1  ");
                    sb.AppendLine(" and pbn =0 ");
                }
                else
                {
                    sb.AppendLine(" select *   ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]  ");
                    sb.AppendLine(" from (select   ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]  ");
                    sb.AppendLine(" ,l.LineID as [LineNo]  ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]  ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]  ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]  ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch  ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch  ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType] ");
                    sb.AppendLine(" ,r.StepNo as [Section]  ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]  ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo] ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0) else  0 end as [Speed]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0) else  0 end as [Drop]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0) else  0 end as [StopValue]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0)+ISNULL(r.Tolerance,0) as [OverproofUp]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0) else  0 end as [OverproofDown]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0) else  0 end as [Inch]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]  ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn  ");
                    sb.AppendLine(" ,ISNULL(r.BucketNo,'') as BucketNo ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r  ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo  ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2  ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo  ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo) ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3  ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo) ");
                    sb.AppendLine(" left join LineInventory.dbo.t_BAS_Buckets b ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo ");
                    // In integrated mode, orders are limited to this BU_Code and MachineID, and
                    // bucket groups come from LineInventory.dbo.
                    sb.AppendLine(string.Format(" where  l.OrderState=1 and (l.LineID in ('{0}')) and l.BU_Code='{1}' and l.MachineID={2}) wo ", string.Join("','", EscapeSql(LineNo)), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine(" where  DenseRank=1  ");
                    sb.AppendLine(" and pbn =0 ");
                }
                // Returns the DataSet as _db.Query produced it.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetUpdateWorkOrderEach(string strWorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Returns raw parameters like GetWorkOrderEach, but for one order by number,
                    // whatever its state. The DenseRank=1 filter is kept. Since rank is
                    // partitioned by line and all rows belong to one order with one SortID, every
                    // row ranks 1 and the filter removes nothing. The pbn = 0 filter still drops
                    // multi-tank rows.
                    sb.AppendLine(" select *   ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]  ");
                    sb.AppendLine(" from (select   ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank ");
                    sb.AppendLine(" ,l.LineID as [LineNo]  ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]  ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]  ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]  ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch  ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch  ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType] ");
                    sb.AppendLine(" ,r.StepNo as [Section]  ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]  ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]  ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]  ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0)  as [StopValue]  ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]  ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown]  ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]  ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn  ");
                    sb.AppendLine(" ,r.BucketNo as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3   ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo)  ");
                    sb.AppendLine(" left join t_BAS_Buckets b  ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo  ");
                    // No OrderState condition is applied, so a finished or pending order can be
                    // read back too.
                    sb.AppendLine(string.Format(" where l.WorkOrderNo='{0}') wo ", EscapeSql(strWorkOrderNo)));
                    sb.AppendLine(" where  DenseRank=1  ");
                    sb.AppendLine(" and pbn =0  ");
                }
                else
                {
                    sb.AppendLine(" select *   ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]  ");
                    sb.AppendLine(" from (select   ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank ");
                    sb.AppendLine(" ,l.LineID as [LineNo]  ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]  ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]  ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]  ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch  ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch  ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType] ");
                    sb.AppendLine(" ,r.StepNo as [Section]  ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]  ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]  ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo] ");
                    sb.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]  ");
                    sb.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]  ");
                    sb.AppendLine(" ,ISNULL(r.Speed2,0)  as [StopValue]  ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]  ");
                    sb.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown]  ");
                    sb.AppendLine(" ,ISNULL(r.Inch,0) as [Inch]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]  ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]  ");
                    sb.AppendLine(" ,r.WeighingSequenceNo   ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]  ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn  ");
                    sb.AppendLine(" ,r.BucketNo as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3   ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo)  ");
                    sb.AppendLine(" left join LineInventory.dbo.t_BAS_Buckets b  ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo  ");
                    // In integrated mode, the order must also belong to this BU_Code and
                    // MachineID, otherwise the result is empty.
                    sb.AppendLine(string.Format(" where l.WorkOrderNo='{0}' and l.BU_Code='{1}' and l.MachineID={2}) wo ", EscapeSql(strWorkOrderNo), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine(" where  DenseRank=1  ");
                    sb.AppendLine(" and pbn =0  ");
                }
                // Returns the DataSet as _db.Query produced it.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetUpdateWorkOrder(string strWorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode) 
                {
                    // The single-order form of GetWorkOrder(string[]). It uses the same
                    // weight-minus-value thresholds floored at 0 and the same pbn = 0 filter, with
                    // no OrderState condition.
                    sb.AppendLine(" select *    ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch   ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0) else  0 end as [Speed]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0) else  0 end as [Drop]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0) else  0 end as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0)+ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0) else  0 end as [OverproofDown]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0) else  0 end as [Inch]   ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo    ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn   ");
                    sb.AppendLine(" ,ISNULL(r.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3   ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo)  ");
                    sb.AppendLine(" left join t_BAS_Buckets b  ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo  ");
                    // As in GetUpdateWorkOrderEach, DenseRank=1 keeps every row of the requested
                    // order, because its rows all tie at rank 1.
                    sb.AppendLine(string.Format(" where l.WorkOrderNo='{0}') wo ", EscapeSql(strWorkOrderNo)));
                    sb.AppendLine(" where  DenseRank=1   ");
                    sb.AppendLine(" and pbn =0  ");
                }
                else
                {
                    sb.AppendLine(" select *    ");
                    sb.AppendLine(" ,rank() over(partition by [FormulaType],[Section] order by [WeighingSequenceNo],[ConduitNo],[MaterialNo]) as [Sequence]   ");
                    sb.AppendLine(" from (select    ");
                    sb.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                    sb.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                    sb.AppendLine(" ,l.LineID as [LineNo]   ");
                    sb.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                    sb.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                    sb.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                    sb.AppendLine(" ,l.FinishBatchNum as CurrentBatch   ");
                    sb.AppendLine(" ,l.FinishBatchNum+1 as StartBatch   ");
                    sb.AppendLine(" ,cast(r.ScaleNo as nvarchar) as [FormulaType]  ");
                    sb.AppendLine(" ,r.StepNo as [Section]   ");
                    sb.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [Weight]   ");
                    sb.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed1,0) else  0 end as [Speed]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.DropDiff,0) else  0 end as [Drop]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Speed2,0) else  0 end as [StopValue]   ");
                    sb.AppendLine(" ,ISNULL(r.MaterialWeight,0)+ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Tolerance,0) else  0 end as [OverproofDown]   ");
                    sb.AppendLine(" ,case when (ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0))>0 then ISNULL(r.MaterialWeight,0)-ISNULL(r.Inch,0) else  0 end as [Inch]   ");
                    sb.AppendLine(" ,cast(ISNULL(r.AreaNo,0) as int)-1 as [AreaNo]   ");
                    sb.AppendLine(" ,cast(ISNULL(r.PlcBucketNo,0) as int) as [BarrelNo]   ");
                    sb.AppendLine(" ,r.WeighingSequenceNo    ");
                    sb.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                    sb.AppendLine(" ,ISNULL(r3.PlcBucketNo,0) as pbn   ");
                    sb.AppendLine(" ,ISNULL(r.BucketNo,'') as BucketNo  ");
                    sb.AppendLine(" ,ISNULL(b.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                    sb.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                    sb.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                    sb.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                    sb.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                    sb.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                    sb.AppendLine(" left join [dbo].[t_BAS_MultiTankChoice] r3   ");
                    sb.AppendLine(" on (r.AreaNo=r3.AreaNo and r.BucketNo=r3.BucketNo)  ");
                    sb.AppendLine(" left join LineInventory.dbo.t_BAS_Buckets b  ");
                    sb.AppendLine(" on r.BucketNo=b.BucketNo  ");
                    // In integrated mode, the order must also match this BU_Code and MachineID.
                    sb.AppendLine(string.Format(" where l.WorkOrderNo='{0}' and l.BU_Code='{1}' and l.MachineID={2}) wo ", EscapeSql(strWorkOrderNo), Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine(" where  DenseRank=1   ");
                    sb.AppendLine(" and pbn =0  ");
                }
                // Returns the DataSet as _db.Query produced it.
                return _db.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            try
            {
                // Sets OrderState. It also stamps StartTime when the new state is 2 and FinishTime
                // when it is 3; other states change no timestamp.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                sb.AppendLine(string.Format("   set [OrderState]={0} ", workOrderModel.OrderState));
                if(workOrderModel.OrderState==2)
                sb.AppendLine("    ,[StartTime]=getdate() ");
                else if (workOrderModel.OrderState == 3)
                    sb.AppendLine("    ,[FinishTime]=getdate() ");
                sb.AppendLine(string.Format("   where [WorkOrderNo]='{0}' ", EscapeSql(workOrderModel.WorkOrderNo)));
                // iResult is the affected row count. It decides the return value only after the
                // sync steps below have run.
                int iResult = _db.ExecuteNonQuery(sb.ToString());
                // The sync steps run whenever MESExist is set, even if the update matched no row.
                if (Common.Veltevex.MESExist)
                {
                    // OrderState is turned into text and parsed back into an int, so a value with
                    // no integer text form throws here, after the local update has already run.
                    UpdateWorkOrderStateToMES(workOrderModel.WorkOrderNo, int.Parse(workOrderModel.OrderState.ToString()));
                    if (workOrderModel.OrderState == 3)//表示结束工单
                    {
                        // The ERP transfer runs only for state 3, and only when both MESExist and
                        // TransferDataToERP are set. Any failure there propagates after the state
                        // change has been made.
                        if (Common.Veltevex.TransferDataToERP)
                            TransferDataToERP(workOrderModel.WorkOrderNo);
                    }
                }
                // Returns true when at least one row with this WorkOrderNo was updated.
                if (iResult > 0) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void TransferDataToERP(string WorkOrderNo)
        {
            try
            {
                // Reads the order's BU_Code and passes it as the Corp argument. ISNULL turns a
                // NULL code into ''. An order that does not exist gives a null scalar, which also
                // becomes ''.
                object o = _db.ExecuteScalar("select ISNULL(BU_Code,'') Corp from t_MFG_WorkOrder where WorkOrderNo='" + EscapeSql(WorkOrderNo) + "'");
                string Corp = o != null ? o.ToString() : "";
                // A new service client is created for each transfer, from the client's default
                // configuration, and closed before the result is recorded.
                FormSystem.DAL.MESService.PCServiceSoapClient ws = new MESService.PCServiceSoapClient();
                string result;
                // Calling Close on a channel in the Faulted state throws, so a faulted client is
                // aborted and any other client is closed. The call's own exception still
                // propagates after this step.
                try
                {
                    result = ws.CreateWorkOrderIssue(Corp, WorkOrderNo);
                }
                finally
                {
                    if (ws.State == System.ServiceModel.CommunicationState.Faulted) ws.Abort();
                    else ws.Close();
                }
                // The call is recorded as a finished upload task, with the work order number and
                // the service's reply. If the call throws, nothing is recorded.
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into t_SYS_UploadTasks(TaskCode,Parameter1,Parameter2,IsFinished,FinishTime) values");
                sb.AppendFormat("('CreateWorkOrderIssue','{0}','{1}',1,GETDATE())", EscapeSql(WorkOrderNo), EscapeSql(result));
                _db.ExecuteNonQuery(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        private void UpdateWorkOrderStateToMES(string WorkOrderNo)
        {
            try
            {
                // Queues a task that holds only the work order number, then calls
                // D_Veltevex.ExecuteUploadTasks. Unlike the public overload, it passes no state or
                // machine.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("INSERT INTO t_SYS_UploadTasks(TaskCode,Parameter1) VALUES('p_UpdateWorkOrderStateToMES','{0}')", EscapeSql(WorkOrderNo));
                _db.ExecuteNonQuery(sb.ToString());
                DAL.CommonClass.D_Veltevex.ExecuteUploadTasks();
            }
            catch
            {
                throw;
            }
        }

        public void UpdateWorkOrderStateToMES(string WorkOrderNo, int OrderState)
        {
            try
            {
                // First tries to run p_UpdateWorkOrderStateToMES directly with the number, the
                // state and this MachineID, then calls D_Veltevex.ExecuteUploadTasks.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("exec p_UpdateWorkOrderStateToMES '{0}',{1},{2}", EscapeSql(WorkOrderNo), OrderState, Common.Veltevex.MachineID);
                _db.ExecuteNonQuery(sb.ToString());
                DAL.CommonClass.D_Veltevex.ExecuteUploadTasks();
            }
            catch
            {
                // Any failure in the direct call, or in the run that follows it, is caught. The
                // same three values are then queued as a t_SYS_UploadTasks row under the
                // procedure's name, and the upload runner is called again. An exception raised
                // inside this block propagates to the caller.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("INSERT INTO t_SYS_UploadTasks(TaskCode,Parameter1,Parameter2,Parameter3) VALUES('p_UpdateWorkOrderStateToMES','{0}',{1},{2})", EscapeSql(WorkOrderNo), OrderState,Common.Veltevex.MachineID);
                _db.ExecuteNonQuery(sb.ToString());
                DAL.CommonClass.D_Veltevex.ExecuteUploadTasks();
            }
        }

        public bool UpdateWorkOrderResetState(WorkOrderModel workOrderModel)
        {
            try
            {
                // Resets every order in state 2, not only the one passed in. An order whose
                // finished batches reach its target goes to 3, and any other goes to 1. NULL
                // counts are read as 0, so an order with neither count set satisfies 0 >= 0 and
                // becomes 3.
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                    sb.AppendLine("   set [OrderState]=(case when ISNULL([FinishBatchNum],0)>=ISNULL([TargetBatchNum],0) then 3 else 1 end) ");
                    sb.AppendLine(string.Format("   where [OrderState]={0} ", 2));
                }
                else
                {
                    sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                    sb.AppendLine("   set [OrderState]=(case when ISNULL([FinishBatchNum],0)>=ISNULL([TargetBatchNum],0) then 3 else 1 end) ");
                    sb.AppendLine(string.Format("   where [OrderState]={0} ", 2));
                    // In integrated mode, the reset is limited to orders of this BU_Code and
                    // MachineID. Otherwise it covers every state-2 row in the table.
                    sb.AppendLine(string.Format(" and BU_Code='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                }
                    int iResult = _db.ExecuteNonQuery(sb.ToString());
                if (iResult > 0) 
                {
                    // The sync step runs only when at least one row changed. It reports state 1
                    // for workOrderModel.WorkOrderNo only, whatever states the reset rows actually
                    // received.
                    if (Common.Veltevex.MESExist)
                    {
                        UpdateWorkOrderStateToMES(workOrderModel.WorkOrderNo, 1);
                    }
                    return true; 
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdateWorkOrderFinishBatch(WorkOrderModel workOrderModel)
        {
            try
            {
                // Sets FinishBatchNum by WorkOrderNo alone and returns true when a row matched.
                // Unlike UpdateFinishBatchNum, it ignores id and leaves UpdateTime unchanged.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                sb.AppendLine(string.Format("   set [FinishBatchNum]={0} ", workOrderModel.FinishBatchNum));
                sb.AppendLine(string.Format("   where [WorkOrderNo]='{0}' ", EscapeSql(workOrderModel.WorkOrderNo)));
                int iResult = _db.ExecuteNonQuery(sb.ToString());
                if (iResult > 0) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetWorkOrderUpdateParameter(string strWorkOrderNo)
        {
            try
            {
                // Returns one row per formula entry of the order, with thresholds derived from the
                // set weight. Speed2, Speed3, Drop and Inch are the weight minus the stored value,
                // floored at 0; with weight 20 and Speed2 3, Speed2 is 17. Overproof is weight
                // plus tolerance. Unlike GetWorkOrderFormula, multi-tank rows are not excluded.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(" SELECT  ");
                sb.AppendLine(" 	[WorkOrderNo] ");
                sb.AppendLine(" 	,[ChannelNo]      ");
                // SetValue is the raw MaterialWeight, so it stays NULL for an entry with no
                // weight, while the derived columns treat NULL as 0.
                sb.AppendLine(" 	,[MaterialWeight] as SetValue ");
                sb.AppendLine(" 	,case when (ISNULL(MaterialWeight,0)-ISNULL(Speed2,0))>0 then ISNULL(MaterialWeight,0)-ISNULL(Speed2,0) else  0 end   as Speed2    ");
                sb.AppendLine(" 	,case when (ISNULL(MaterialWeight,0)-ISNULL(Speed3,0))>0 then ISNULL(MaterialWeight,0)-ISNULL(Speed3,0) else  0 end   as Speed3    ");
                sb.AppendLine(" 	,ISNULL(MaterialWeight,0)+ISNULL(Tolerance,0) as Overproof   ");
                sb.AppendLine(" 	,case when (ISNULL(MaterialWeight,0)-ISNULL(DropDiff,0))>0 then ISNULL(MaterialWeight,0)-ISNULL(DropDiff,0) else  0 end   as [Drop]    ");
                sb.AppendLine(" 	,case when (ISNULL(MaterialWeight,0)-ISNULL(Inch,0))>0 then ISNULL(MaterialWeight,0)-ISNULL(Inch,0) else  0 end   as [Inch]    ");
                sb.AppendLine(" FROM [dbo].[t_MFG_WorkOrderFormula] ");
                sb.AppendLine(string.Format(" where [WorkOrderNo]='{0}' ", EscapeSql(strWorkOrderNo)));
                return _db.Query(sb.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        public bool CanBeEndWorkOrder(string strWorkOrderNo)
        {
            try
            {
                // Returns true when the order is in state 2, or when it is below state 2 with at
                // least one finished batch. State 1 with 0 finished gives false, state 1 with 2
                // finished gives true, and state 3 gives false.
                return int.Parse(_db.ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder where WorkOrderNo='" + EscapeSql(strWorkOrderNo) + "' and (OrderState=2 or (ISNULL(FinishBatchNum,0)>0 and OrderState<2))").ToString()) > 0;
            }
            catch { throw; }
        }

        public void EndWorkOrder(string strWorkOrderNo)
        {
            try
            {
                // Sets state 3 and FinishTime without checking the current state, so callers check
                // CanBeEndWorkOrder first. The sync steps match UpdateWorkOrderState for state 3,
                // but here they run without looking at the row count.
                _db.ExecuteNonQuery("Update t_MFG_WorkOrder set OrderState=3,FinishTime=getdate() where WorkOrderNo='" + EscapeSql(strWorkOrderNo) + "'");
                if (Common.Veltevex.MESExist)
                {
                    UpdateWorkOrderStateToMES(strWorkOrderNo, 3);
                    if (Common.Veltevex.TransferDataToERP)
                        TransferDataToERP(strWorkOrderNo);
                }
            }
            catch { throw; }
        }

        public DataTable GetWorkOrderFormula(string WorkOrderNo)
        {
            try
            {
                // Builds an "AreaNo-BucketNo" key for each formula row, so area 2 with bucket B5
                // gives "2-B5", and drops rows whose key is listed in t_BAS_MultiTankChoice. A row
                // with a NULL area or bucket gets the key '0' and is kept. Results are ordered by
                // scale, step and weighing sequence.
                return _db.ExecuteDataTable("select ScaleNo,StepNo,MaterialNo,MaterialWeight,Speed1,Speed2,DropDiff,Tolerance,Inch from t_MFG_WorkOrderFormula where WorkOrderNo='" + EscapeSql(WorkOrderNo) + "' and ISNULL(CAST(AreaNo as varchar)+'-'+BucketNo,'0') not in (select CAST(AreaNo as varchar)+'-'+BucketNo from t_BAS_MultiTankChoice) order by ScaleNo,StepNo,WeighingSequenceNo");
            }
            catch { throw; }
        }

        public bool BucketStockWorkOrder(string WorkOrderNo, int Flag)
        {
            try
            {
                // Takes a stock snapshot for the order and writes it in one statement. The first
                // part writes one row per material with the summed SignedQty of valid bucket
                // stock, under Flag. The second part writes one row per material with the summed
                // weight of unused barcodes, under Flag + 2. GetWorkOrderForExport_Stock reads
                // Flag 0 as the stock before production and Flag 1 as the stock after.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("   insert into [dbo].[t_BAS_BucketStockWorkOrder] ");
                sb.AppendLine("   ( ");
                sb.AppendLine(" 	[WorkOrderNo] ");
                sb.AppendLine(" 	,[Flag] ");
                sb.AppendLine(" 	,[MaterialNo] ");
                sb.AppendLine(" 	,[Qty] ");
                sb.AppendLine("   ) ");
                sb.AppendLine("   select  ");
                sb.AppendLine(string.Format("   '{0}' ", EscapeSql(WorkOrderNo)));
                sb.AppendLine(string.Format("   ,{0} ", Flag));
                sb.AppendLine("   ,[MaterialNo] ");
                sb.AppendLine("   ,SUM(ISNULL( [SignedQty],0)) ");
                sb.AppendLine("    from [dbo].[t_BAS_BucketStock] ");
                sb.AppendLine("    where [Validflag]=1 ");
                sb.AppendLine("   group by [MaterialNo] ");
                //插入料盘库存 [Flag]
                sb.AppendLine(" union ");
                sb.AppendLine(" all ");
                sb.AppendLine(" SELECT  ");
                sb.AppendLine(string.Format("   '{0}' ", EscapeSql(WorkOrderNo)));
                // Flag + 2 keeps the barcode rows apart from the stock rows. A call with Flag 0
                // writes flags 0 and 2, and a call with Flag 1 writes flags 1 and 3.
                sb.AppendLine(string.Format("   ,{0} ", Flag + 2));
                sb.AppendLine(" ,l.[MaterialNo] ");
                sb.AppendLine(" ,SUM(ISNULL(l.[UnitBarcodeWeight],0))  as  BarcodeWeight   ");
                sb.AppendLine(" FROM [dbo].[t_BAS_MaterialBarcode] l ");
                sb.AppendLine(" left join [dbo].[t_BAS_BucketStock] r ");
                sb.AppendLine(" on l.MaterialNo=r.MaterialNo ");
                // Requiring r.BucketNo to be non-null keeps only barcodes whose material appears
                // in bucket stock. The left join therefore acts like an inner join here.
                sb.AppendLine(" where r.BucketNo is not null ");
                sb.AppendLine(" and l.BeUsed=0 ");
                sb.AppendLine(" group by l.[MaterialNo] ");
                // Returns true when any row was inserted. It returns false only when neither part
                // produced a row.
                int iResult = _db.ExecuteNonQuery(sb.ToString());
                if (iResult > 0) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetFinishedWorkOrder(string DtFrom, string DtTo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Lists orders in state 3 with FormDate between the two strings, both bounds
                // inclusive, ordered by number. OrderWeight is the stored column, not the
                // formula-based weight GetWorkOrder computes.
                sb.AppendFormat("select id,WorkOrderNo,ProductNo,TargetBatchNum,FinishBatchNum,OrderWeight,RejectsWeight from t_MFG_WorkOrder where FormDate>='{0}' and FormDate<='{1}' and OrderState=3 order by WorkOrderNo", EscapeSql(DtFrom), EscapeSql(DtTo));
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch { throw; }
        }

        public DataTable GetWorkOrderForExport(string WorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The column aliases hold the export headers in both languages. Each completion
                // barcode row, one per batch, is joined with every formula material of the order.
                // For each pair, the weighing record with the same batch and channel is found, and
                // then its barcode record.
                sb.Append("select t1.WorkOrderNo 工单编号WorkOrderNo,t1.Batch 批次Batch,BatchWeight 批次重量BatchWeight,t1.Barcode 批次条码BatchBarcode,t2.MaterialNo 物料编号MaterialCode, ");
                // The weighed value comes from the barcode record when one exists and from the
                // weighing record otherwise. The material barcode is '' when there is none.
                sb.AppendLine(" ISNULL(t3.WeighingValue,t4.WeighingValue) 称量重量WeighingWeight,ISNULL(t3.Barcode,'') 物料条码MaterialBarcode from t_MFG_WorkOrderCompletionBarcode t1 ");
                sb.AppendLine(" left join t_MFG_WorkOrderFormula t2 on t1.WorkOrderNo=t2.WorkOrderNo ");
                sb.AppendLine(" left join t_MFG_WeighingRecord t4 on t2.WorkOrderNo=t4.WorkOrderNo and t1.Batch=t4.Batch and t2.ChannelNo=t4.ChannelNo ");
                sb.AppendLine(" left join t_MFG_WeighingRecordBarcode t3 on t4.WorkOrderNo=t3.WorkOrderNo and t4.Batch=t3.Batch and t4.ChannelNo=t3.ChannelNo ");
                sb.AppendFormat(" where t1.WorkOrderNo='{0}' order by t1.Batch,t2.MaterialNo", EscapeSql(WorkOrderNo));
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch { throw; }
        }

        public DataTable GetWorkOrderForExport_Stock(string WorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // One row per formula material. Consumption is the stock before production (Flag
                // 0) minus the stock after it (Flag 1), so 50 before and 12 after gives 38. The
                // issued quantity sums the unit weight of barcodes marked BeUsed=1 for this order
                // and material.
                sb.Append("select t1.WorkOrderNo 工单编号WorkOrderNo,t1.MaterialNo 物料编号MaterialCode,SUM(ISNULL(t4.UnitBarcodeWeight,0)) 领料量IssueQty,SUM(ISNULL(t2.Qty,0)-ISNULL(t3.Qty,0)) 耗用量Consumption, ");
                sb.AppendLine(" SUM(ISNULL(t2.Qty,0)) AS 工单生产前存量StockOfProductionStarted,SUM(ISNULL(t3.Qty,0)) 工单生产后存量StockOfProductionFinished from t_MFG_WorkOrderFormula t1 ");
                sb.AppendLine(" left join t_BAS_BucketStockWorkOrder t2 on t1.WorkOrderNo=t2.WorkOrderNo and t1.MaterialNo=t2.MaterialNo and t2.Flag=0");
                sb.AppendLine(" left join t_BAS_BucketStockWorkOrder t3 on t1.WorkOrderNo=t3.WorkOrderNo and t1.MaterialNo=t3.MaterialNo and t3.Flag=1");
                sb.AppendLine(" left join t_BAS_MaterialBarcode t4 on t1.WorkOrderNo=t4.WorkOrderNo and t1.MaterialNo=t4.MaterialNo and BeUsed=1");
                sb.AppendFormat(" where t1.WorkOrderNo='{0}' group by t1.WorkOrderNo,t1.MaterialNo", EscapeSql(WorkOrderNo));
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch { throw; }
        }

        public DataTable GetWorkOrderForExport_Alarm(string WorkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // There are three paths. With a LanguageDB and a language-code column, the text is
                // taken from LanguageText for the current language. With a LanguageDB and no such
                // column, a per-language column named by GetLanguageCode is used. With no
                // LanguageDB, the local word table is used the same way. An alarm with no
                // translation falls back to its raw AlarmMsg.
                string Language = Common.Veltevex.Language;
                if (Common.Veltevex.LanguageDB != null && !string.IsNullOrWhiteSpace(Common.Veltevex.LanguageDB))
                {
                    string LanguageDB = Common.Veltevex.LanguageDB;
                    // A non-null result from CheckLanguageIsExist selects the layout with one row
                    // per word and language. A null result selects the layout with one column per
                    // language.
                    object o = d_WordBank.CheckLanguageIsExist(LanguageDB, "t_SYS_MultiLanguageWords", "LanguageCode");
                    if (o != null)
                    {
                        sb.Clear();
                        sb.Append("select AlarmTime 异常时间AlarmTime,ISNULL(t2.[LanguageText],AlarmMsg) 异常内容AlarmMessage ");
                        sb.Append(" from t_SYS_AlarmLog t1 ");
                        sb.AppendFormat(" left join [{0}].[dbo].t_SYS_MultiLanguageWords t2 on t1.AlarmMsg=t2.WordCode and t2.LanguageCode ='{1}'", LanguageDB, Language);
                        // Alarms are matched by a substring of Notes, so an order number that is
                        // part of a longer one, such as WO1 inside WO12, also picks up the longer
                        // order's alarms.
                        sb.AppendFormat("  where Notes like '%{0}%' order by AlarmTime", EscapeSql(WorkOrderNo));
                    }
                    else
                    {
                        // In this layout, the value returned by GetLanguageCode is used as a
                        // bracketed column name in the select list.
                        Language = d_WordBank.GetLanguageCode(LanguageDB, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                        sb.Clear();
                        sb.AppendFormat("select AlarmTime 异常时间AlarmTime,ISNULL(t2.[{0}],AlarmMsg) 异常内容AlarmMessage ", Language);
                        sb.Append(" from t_SYS_AlarmLog t1 ");
                        sb.AppendFormat(" left join [{0}].[dbo].t_SYS_MultiLanguageWords t2 on t1.AlarmMsg=t2.WordCode ", LanguageDB);
                        sb.AppendFormat("  where Notes like '%{0}%' order by AlarmTime", EscapeSql(WorkOrderNo));
                    }
                }
                else
                {
                    // With no LanguageDB set, the word table is read from the current database and
                    // GetLanguageCode receives an empty database name.
                    Language = d_WordBank.GetLanguageCode(string.Empty, "t_SYS_MultiLanguageWords", Common.Veltevex.Language);
                    sb.Clear();
                    sb.AppendFormat("select AlarmTime 异常时间AlarmTime,ISNULL(t2.[{0}],AlarmMsg) 异常内容AlarmMessage ", Language);
                    sb.Append(" from t_SYS_AlarmLog t1 ");
                    sb.Append(" left join t_SYS_MultiLanguageWords t2 on t1.AlarmMsg=t2.WordCode ");
                    sb.AppendFormat("  where Notes like '%{0}%' order by AlarmTime", EscapeSql(WorkOrderNo));
                }
                // Rows come back in AlarmTime order with the two bilingual headers.
                return _db.ExecuteDataTable(sb.ToString());
            }
            catch { throw; }
        }

        /// <summary>
        /// 获取工单编号
        /// </summary>
        public string GetWorkOrderNo()
        {
            // Returns the largest WorkOrderNo by text order, across all BU_Codes and machines, so
            // "WO9" sorts above "WO10". When the table is empty, the scalar is null and
            // Convert.ToString turns it into an empty string.
            return Convert.ToString(_db.ExecuteScalar("select WorkOrderNo from t_MFG_WorkOrder  order by WorkOrderNo desc"));
        }
		#endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: O'Neil
        /// becomes O''Neil. Null stays null, and String.Format renders it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Escapes each element through the single-value overload and keeps their order. A null
        /// array throws ArgumentNullException from Array.ConvertAll.
        /// </summary>
        private static string[] EscapeSql(string[] values)
        {
            return Array.ConvertAll<string, string>(values, v => EscapeSql(v));
        }
    }
}
