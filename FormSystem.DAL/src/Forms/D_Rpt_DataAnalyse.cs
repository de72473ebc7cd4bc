/*
 * Builds and runs SQL reports over weighing records: weight totals per day, weight totals per
 * hour, and each material's share of the total weight in a time range. Each method first checks
 * Veltevex.IntegratedDbMode to choose a source. It reads either the local t_MFG_WeighingRecord table,
 * limited to rows with IsError=0 and IsValid=1, or [PMS].[dbo].[t_MFG_ZWeighingRecord], limited to
 * the current Corp (Veltevex.BU_Code) and Veltevex.MachineID. The time bounds are written into the SQL text
 * as quoted literals. When empty periods are wanted, a temporary table of zero rows is generated
 * and unioned with the real rows before grouping.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using dbHelper;
using System.ServiceModel;
using Common;

namespace FormSystem.DAL.Forms
{
    public class D_Rpt_DataAnalyse
    {
        DB db;
        public D_Rpt_DataAnalyse()
        {
            db = new DB();
        }

        public D_Rpt_DataAnalyse(string connectionString)
        {
            db = new DB(connectionString);
        }
        /// <summary>
        /// Returns one row per calendar day, ordered by Date. Date is 'yyyy-mm-dd' text from
        /// CONVERT style 23 and Weight is that day's sum. With IsAddVoidValueData, days that have
        /// no records appear with Weight 0 instead of being left out.
        /// </summary>
        public DataTable GetDayCrop(string STime, string FTime, bool IsAddVoidValueData = false)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Convert.ToDateTime parses the caller's text with the current culture and throws
                // FormatException on text it cannot read; the value is then reformatted with
                // DateFormatConst.DBDateTimeFormat before it goes into the SQL.
                string startTime = Convert.ToDateTime(STime).ToString(DateFormatConst.DBDateTimeFormat);
                // The finish bound is moved to 23:59:59 on FTime's day, whatever time FTime
                // carries. A finish of 08:15 therefore still covers the whole of that day.
                string finishTime = new DateTime(Convert.ToDateTime(FTime).Year, Convert.ToDateTime(FTime).Month, Convert.ToDateTime(FTime).Day, 23, 59, 59).ToString(DateFormatConst.DBDateTimeFormat);
                // IntegratedDbMode chooses the shared PMS table filtered by Corp and MachineID;
                // otherwise the local table is used with its IsError and IsValid filter.
                if (!Veltevex.IntegratedDbMode)
                {
                    if (IsAddVoidValueData)
                    {
                        // The WHILE loop inserts one zero row per day. It starts at @StartTime's
                        // own time of day and steps with DATEADD(DAY,1). A start at 14:00 on the
                        // first of three days gives three rows, because 14:00 on the third day is
                        // still before the 23:59:59 end. UNION ALL keeps these rows beside the
                        // real ones, so SUM per Date adds 0 to days that have records and leaves 0
                        // for days that have none.
                        sb.AppendLine($@"
                                                declare @StartTime DateTime,@EndTime DateTime,@TempTime DATETIME
                                                set @StartTime = '{startTime}'
                                                set @EndTime = '{finishTime}'
                                                SET @TempTime = @StartTime
                                                --创建字临时表#TMP
                                                CREATE TABLE #TMP    (
                                                [Date] varchar(100),
                                                [Weight] decimal(15,4)    )
                                                --将给时间段内的日期插入临时表#TMP
                                                WHILE(@TempTime BETWEEN @StartTime AND @EndTime)
                                                BEGIN
                                                    INSERT INTO #TMP VALUES(
                                                        CONVERT(varchar(100), @TempTime,23),0
                                                    )
                                                    SET @TempTime = DATEADD(DAY,1,@TempTime)
                                                END
    
                                                select [Date],sum(BatchWeight) Weight 
                                                from 
                                                ( 
	                                                SELECT [Date],[Weight] BatchWeight FROM #TMP
	                                                union all
	                                                select CONVERT(varchar(100), WeighTime,23) [Date], WeighingValue BatchWeight from t_MFG_WeighingRecord 
	                                                where WeighTime > @StartTime and WeighTime < @EndTime 
	                                                and IsError=0 and IsValid=1
                                                ) t1 group by [Date]
                                                order by [Date] 

                                                DROP TABLE #TMP
                                                ");
                    }
                    else
                    {
                        // Without filling, only days that have at least one matching record
                        // appear. The inner query turns each WeighTime into its date text, and the
                        // outer GROUP BY adds up all batches of that day. For example, batches of
                        // 120.5 and 79.5 on one day give a single row of 200.0.
                        sb.AppendLine($" select [Date],sum(BatchWeight) [Weight] from  ");
                        sb.AppendLine($" (");
                        sb.AppendLine($"     select CONVERT(varchar(100), WeighTime,23) [Date], WeighingValue BatchWeight from t_MFG_WeighingRecord   ");
                        // Both bounds here are exclusive (> and <), whereas GetMaterialUseAnalyse
                        // uses >= and <=.
                        sb.AppendLine($"       where WeighTime > '{startTime}' and WeighTime < '{finishTime}' and IsError=0 and IsValid=1");
                        sb.AppendLine($" ) t1 group by [Date] ");
                        sb.AppendLine($" order by [Date] ");
                    }
                }
                else
                {
                    if (IsAddVoidValueData)
                    {
                        // This is the same day fill as the local branch, but the real rows come
                        // from the shared table limited to this Corp and MachineID. UNION ALL
                        // matches columns by position, so the #TMP Date and Weight values land in
                        // Date and BatchWeight.
                        sb.AppendLine($@"
                                                declare @StartTime DateTime,@EndTime DateTime,@TempTime DATETIME
                                                 set @StartTime = '{startTime}'
                                                 set @EndTime = '{finishTime}'
                                                 SET @TempTime = @StartTime
                                                    --创建字临时表#TMP
                                                    CREATE TABLE #TMP    (
                                                        [Date] varchar(100),
		                                                [Weight] decimal(15,4)    )
                                                    --将给时间段内的日期插入临时表#TMP
                                                    WHILE(@TempTime BETWEEN @StartTime AND @EndTime)
                                                        BEGIN
                                                            INSERT INTO #TMP VALUES(
                                                                CONVERT(varchar(100), @TempTime,23),0
                                                            )
                                                            SET @TempTime = DATEADD(DAY,1,@TempTime)
                                                        END
    
                                                select [Date],sum(BatchWeight) Weight from ( 
                                                 (select CONVERT(varchar(100), WeighTime,23) [Date],WeighingValue BatchWeight from [PMS].[dbo].[t_MFG_ZWeighingRecord]
                                                 where Corp='{Veltevex.BU_Code}' and MachineID={Veltevex.MachineID} and WeighTime > @StartTime and WeighTime < @EndTime )
                                                 union all
                                                  (SELECT [Date],[Weight] FROM #TMP)
                                                 ) t1 group by [Date] 
                                                 order by [Date] 

                                                DROP TABLE #TMP 
                                                ");
                    }
                    else
                    {
                        sb.AppendLine($" select [Date],sum(BatchWeight) Weight from ( ");
                        sb.AppendLine($" select WeighingValue BatchWeight, CONVERT(varchar(100), WeighTime,23) [Date] from [PMS].[dbo].[t_MFG_ZWeighingRecord] ");
                        // Veltevex.BU_Code is placed inside quotes, while Veltevex.MachineID is inserted
                        // bare. Its text must therefore form a valid SQL value on its own.
                        sb.AppendLine($" where Corp='{Veltevex.BU_Code}' and MachineID={Veltevex.MachineID} and WeighTime > '{startTime}' and WeighTime < '{finishTime}' ");
                        sb.AppendLine($" ) t1 group by [Date] ");
                        sb.AppendLine($" order by [Date] ");
                    }
                }

                // The whole text is one batch. In the filling variants, the batch creates #TMP,
                // selects from it and then drops it itself after the SELECT.
                return db.ExecuteDataTable(sb.ToString());
            }
            catch (Exception ex)
            {

                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see parse or query errors unchanged.
                throw;
            }
        }

        /// <summary>
        /// Returns one row per hour, ordered by Date, where Date is 'yyyy-mm-dd hh:00:00' text and
        /// Weight is that hour's sum. Unlike GetDayCrop, StartTime and FinishTime are not parsed or
        /// widened to the end of the day. They go into the SQL as given, after quote doubling, and
        /// SQL Server converts them to DateTime.
        /// </summary>
        public DataTable GetHourCrop(string StartTime, string FinishTime, bool IsAddVoidValueData = false)
        {
            try
            {
                // Doubling single quotes keeps a quote inside the value from closing the
                // surrounding '...' literal in the SQL text.
                StartTime = EscapeSqlLiteral(StartTime);
                FinishTime = EscapeSqlLiteral(FinishTime);
                StringBuilder sb = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    if (IsAddVoidValueData)
                    {
                        // CONVERT style 120 cut to 13 characters leaves 'yyyy-mm-dd hh', and
                        // appending ':00:00' gives the start of that hour. A weighing at 09:47:12
                        // therefore falls into the 09:00:00 bucket. The loop steps @TempTime by
                        // one hour from the start's own minutes, so 08:30 to 11:30 visits 08:30,
                        // 09:30, 10:30 and 11:30. That makes zero rows for hours 08 through 11.
                        sb.AppendLine($@"
                                                declare @StartTime DateTime,@EndTime DateTime,@TempTime DATETIME
                                                set @StartTime = '{StartTime}'
                                                set @EndTime = '{FinishTime}'
                                                SET @TempTime = @StartTime
                                                --创建字临时表#TMP
                                                CREATE TABLE #TMP    (
                                                [Date] varchar(100),
                                                [Weight] decimal(15,4)    )
                                                --将给时间段内的日期插入临时表#TMP
                                                WHILE(@TempTime BETWEEN @StartTime AND @EndTime)
                                                BEGIN
                                                    INSERT INTO #TMP VALUES(
                                                        CONVERT(varchar(13), @TempTime,120) + ':00:00' ,0
                                                    )
                                                    SET @TempTime = DATEADD(Hour,1,@TempTime)
                                                END
    
                                                select [Date],sum(BatchWeight) Weight from ( 
	                                                SELECT [Date],[Weight] BatchWeight FROM #TMP 
	                                                union all
	                                                select CONVERT(varchar(13), WeighTime,120) + ':00:00'  [Date],WeighingValue BatchWeight from t_MFG_WeighingRecord 
	                                                where WeighTime > @StartTime and WeighTime < @EndTime	
                                                    and IsError=0 and IsValid=1
                                                ) t1 group by [Date] 
                                                order by [Date] 

                                                DROP TABLE #TMP 
                                                ");
                    }
                    else
                    {
                        // Grouping is done on the 13-character hour text, and ':00:00' is appended
                        // only in the outer select. This gives the same Date format as the filled
                        // variant.
                        sb.AppendLine($" select [Date] + ':00:00' [Date],sum(BatchWeight) Weight from ( ");
                        sb.AppendLine($" select WeighingValue BatchWeight,CONVERT(varchar(13), WeighTime,120) [Date] from t_MFG_WeighingRecord ");
                        sb.AppendLine($" where WeighTime > '{StartTime}' and WeighTime < '{FinishTime}' and IsError=0 and IsValid=1");
                        sb.AppendLine($" ) t1 group by [Date] ");
                        sb.AppendLine($" order by [Date] ");
                    }

                }
                else
                {
                    if (IsAddVoidValueData)
                    {
                        // This is the shared-table version of the hourly fill. Corp and MachineID
                        // limit the real rows, while #TMP supplies a zero row for every hour
                        // between the bounds.
                        sb.AppendLine($@"
                                                declare @StartTime DateTime,@EndTime DateTime,@TempTime DATETIME
                                                 set @StartTime = '{StartTime}'
                                                 set @EndTime = '{FinishTime}'
                                                 SET @TempTime = @StartTime
                                                    --创建字临时表#TMP
                                                    CREATE TABLE #TMP    (
                                                        [Date] varchar(100),
		                                                [Weight] decimal(15,4)    )
                                                    --将给时间段内的日期插入临时表#TMP
                                                    WHILE(@TempTime BETWEEN @StartTime AND @EndTime)
                                                        BEGIN
                                                            INSERT INTO #TMP VALUES(
                                                                CONVERT(varchar(13), @TempTime,120) + ':00:00' ,0
                                                            )
                                                            SET @TempTime = DATEADD(Hour,1,@TempTime)
                                                        END
    
                                                select [Date],sum(BatchWeight) Weight from ( 
                                                 (select CONVERT(varchar(13), WeighTime,120) + ':00:00'  [Date],WeighingValue BatchWeight from [PMS].[dbo].[t_MFG_ZWeighingRecord] 
                                                 where Corp='{Veltevex.BU_Code}' and MachineID={Veltevex.MachineID} and WeighTime > @StartTime and WeighTime < @EndTime )
                                                 union all
                                                  (SELECT [Date],[Weight] FROM #TMP)
                                                 ) t1 group by [Date] 
                                                 order by [Date] 

                                                DROP TABLE #TMP 
                                                ");
                    }
                    else
                    {
                        // Without filling, only hours that have at least one record for this Corp
                        // and MachineID are returned.
                        sb.AppendLine($" select [Date] + ':00:00' [Date],sum(BatchWeight) Weight from ( ");
                        sb.AppendLine($" select WeighingValue BatchWeight,CONVERT(varchar(13), WeighTime,120) [Date] from [PMS].[dbo].[t_MFG_ZWeighingRecord] ");
                        sb.AppendLine($" where Corp='{Veltevex.BU_Code}' and MachineID={Veltevex.MachineID} and WeighTime > '{StartTime}' and WeighTime < '{FinishTime}' ");
                        sb.AppendLine($" ) t1 group by [Date] ");
                        sb.AppendLine($" order by [Date] ");
                    }
                }

                return db.ExecuteDataTable(sb.ToString());
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns one row per MaterialNo with its total Weight and a [Percent] of the range total,
        /// rounded to two decimals. It also returns a [text] label made of the material number,
        /// five spaces, the percent and '%'. Only local mode adds PartName; the shared-database
        /// rows have no such column.
        /// </summary>
        public DataTable GetMaterialUseAnalyse(string STime, string FTime, bool SortByPercent = true)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                string startTime = Convert.ToDateTime(STime).ToString(DateFormatConst.DBDateTimeFormat);
                // As in GetDayCrop, the finish bound is widened to 23:59:59 on FTime's day. Here
                // both bounds are inclusive.
                string finishTime = new DateTime(Convert.ToDateTime(FTime).Year, Convert.ToDateTime(FTime).Month, Convert.ToDateTime(FTime).Day, 23, 59, 59).ToString(DateFormatConst.DBDateTimeFormat);

                if (!Veltevex.IntegratedDbMode)
                {
                    // Percent is proportional to Weight, so SortByPercent orders by Weight
                    // ascending (smallest share first) with MaterialNo breaking ties. Otherwise
                    // rows are ordered by MaterialNo alone.
                    string order = SortByPercent ? " order by Weight,MaterialNo" : " order by MaterialNo";
                    // @sum is computed first, over the same range and IsError/IsValid filter as the
                    // grouped rows, so the per-material percents add up to about 100. isnull
                    // counts missing weights as 0. For example, a material with 250 out of a total
                    // of 1000 gets Percent 25.00 and text 'M1     25.00%'. The LEFT JOIN to
                    // t_BAS_Parts keeps materials that have no part entry, with a null PartName.
                    sb.AppendFormat(@"
                                declare @startTime DateTime,@finishTime DateTime
                                declare @sum decimal(18,4)
                                set @startTime='{0}'
                                set @finishTime='{1}'
                                select @sum = sum(isnull(WeighingValue,0)) from t_MFG_WeighingRecord
                                where IsError=0 and IsValid=1 
                                and WeighTime>=@startTime and WeighTime<=@finishTime

                                select MaterialNo,PartName,Weight,MaterialNo + '     ' + (case @sum when 0 then '' else 
                                convert(varchar(100),Convert(decimal(18,2),Weight * 100.0/@sum)) + '%' end) [text] 
                                ,(case @sum when 0 then 0 else Convert(decimal(18,2),Weight * 100.0/@sum) end) [Percent]
                                from (
                                    select MaterialNo ,r.[PartName],sum(isnull(WeighingValue,0)) Weight from t_MFG_WeighingRecord l
                                    left join [dbo].[t_BAS_Parts] r
                                    on l.MaterialNo=r.PartNo
                                    where IsError=0 and IsValid=1 
                                    and WeighTime>=@startTime and WeighTime<=@finishTime
                                    group by MaterialNo,r.PartName
                                ) t
                                {2}", startTime, finishTime, order);
                }
                else
                {
                    string order = SortByPercent ? " order by Weight,MaterialNo" : " order by MaterialNo";
                    // Placeholders {3} and {4} take Veltevex.MachineID and Veltevex.BU_Code, which are
                    // passed in the opposite order to their numbering. Corp and MachineID limit
                    // both the @sum query and the grouped rows. The line starting with -- is a SQL
                    // comment and is not executed.
                    sb.AppendFormat(@"
                                declare @startTime DateTime,@finishTime DateTime
                                declare @sum decimal(18,4)
                                set @startTime='{0}'
                                set @finishTime='{1}'
                                select @sum = sum(isnull(WeighingValue,0)) from [PMS].[dbo].[t_MFG_ZWeighingRecord]
                                 where Corp='{4}' and MachineID={3} and IsValid=1 
                                 and WeighTime>=@startTime and WeighTime<=@finishTime

                                 -- select MaterialNo,Weight,'[Material NO.]' +MaterialNo + '-[weight]' + convert(varchar(100),Weight) + '-[percent]' + (case @sum when 0 then '' else 
                                select MaterialNo,Weight,MaterialNo + '     ' + (case @sum when 0 then '' else 
	                                convert(varchar(100),Convert(decimal(18,2),Weight * 100.0/@sum)) + '%' end) [text] 
                                    ,(case @sum when 0 then 0 else Convert(decimal(18,2),Weight * 100.0/@sum) end) [Percent]
                                from (
                                select MaterialNo ,sum(isnull(WeighingValue,0)) Weight from [PMS].[dbo].[t_MFG_ZWeighingRecord]
                                 where Corp='{4}' and MachineID={3} and IsValid=1 
                                 and WeighTime>=@startTime and WeighTime<=@finishTime
                                 group by MaterialNo
                                 ) t
                                  {2}", startTime, finishTime, order, Veltevex.MachineID, Veltevex.BU_Code);
                }

                return db.ExecuteDataTable(sb.ToString());
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns null for null input and otherwise doubles every single quote, so a'b becomes
        /// a''b. Within this class only GetHourCrop calls it.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
