/*
 * Stores the weighing history of work orders and takes weighed quantities out of the bucket stock
 * held on the linked server Tanks. Each method writes its SQL as literal text, with strings passed
 * through SqlText. That text goes either to ExecuteNonQuery as one batch or to ExecuteSqlTran_1 as
 * a list of statements. Several writes follow the same pattern: earlier rows with the same keys
 * are set to IsValid=0 and the new row is inserted with IsValid=1, so only the latest record per
 * key stays valid. CheckScanBarcode reads such valid barcode rows back.
 */
using ControllerModel;
using dbHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ControllerDAL
{
    public class WeighingRecord
    {
        /// <summary>
        /// Set once by either constructor and used by every method for all database calls.
        /// </summary>
        private DB dbo;
        public WeighingRecord()
        {
            dbo = new DB();
        }
        public WeighingRecord(string connectionString)
        {
            dbo = new DB(connectionString);
        }
        /// <summary>
        /// Null becomes an empty string through Convert.ToString and each single quote is doubled,
        /// so the value can sit between quotes in the generated SQL. Numeric fields elsewhere are
        /// formatted straight into the text without it.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// Sets a work order's state and stamps StartTime when OrderState is 2, or FinishTime for
        /// any other value; for OrderState 3 the text reads set [OrderState]=3
        /// ,FinishTime=getdate(). With a work order number, only that order changes. With a blank
        /// one, every order now at state 2 is moved to OrderState, and barcode rows past each such
        /// order's FinishBatchNum are invalidated first. The list goes to ExecuteSqlTran_1 and its
        /// result is returned.
        /// </summary>
        public bool UpdateWorkOrderState(string strWorkOrderNo, int OrderState)
        {
            try
            {
                ArrayList SqlArray = new ArrayList();
                StringBuilder sb = new StringBuilder();
                sb.AppendLine( @"   update [dbo].[t_MFG_WorkOrder] ");
                sb.AppendLine(string.Format(@"   set [OrderState]={0} ", OrderState));
                sb.AppendLine(string.Format(@"   ,{0}=getdate()", OrderState==2?"StartTime":"FinishTime"));
                if (!string.IsNullOrWhiteSpace(strWorkOrderNo))
                {
                    sb.AppendLine(string.Format(@"   where [WorkOrderNo]='{0}' ", strWorkOrderNo.Replace("'", "''")));
                    SqlArray.Add(sb.ToString());
                }
                else
                {
                    sb.AppendLine(string.Format(@"   where [OrderState]='{0}' ", 2));
                    SqlArray.Add(sb.ToString());

                    sb = new StringBuilder();

                    // Invalidates barcode records of every order at state 2 whose Batch is above
                    // FinishBatchNum. With FinishBatchNum 5, rows of batches 6 and 7 get
                    // IsValid=0, while batches up to 5 keep their value.
                    sb.AppendLine( @"   update [dbo].[t_MFG_WeighingRecordBarcode]  ");
                    sb.AppendLine(@"   set [IsValid]=0 ");
                    sb.AppendLine(@"   FROM [dbo].[t_MFG_WeighingRecordBarcode] l ");
                    sb.AppendLine(@"   left join [dbo].[t_MFG_WorkOrder] r ");
                    sb.AppendLine(@"   on l.WorkOrderNo=r.WorkOrderNo ");
                    sb.AppendLine(@"   where r.OrderState=2 ");
                    sb.AppendLine(@"   and l.Batch>r.FinishBatchNum ");
                    // Insert(0) puts the invalidation ahead of the work-order update in the list.
                    // It selects orders by OrderState=2, and after the update those orders carry
                    // the new state unless OrderState is itself 2.
                    SqlArray.Insert(0, sb.ToString());
                }

                bool result = dbo.ExecuteSqlTran_1(SqlArray);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Takes WeighingValue out of the bucket stock of the model's bucket group in one T-SQL
        /// batch, oldest stock row (lowest id) first. It writes a barcode record for each amount
        /// taken. The loop ends when the weight is used up or when no stock row with a positive
        /// SignedQty is found. Returns true only when ExecuteNonQuery reports a positive count.
        /// </summary>
        public bool AddRealTimeWeighingRecord(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine( @" declare @WorkOrderNo nvarchar(50)  ");
                sb.AppendLine( @" declare @ChannelNo nvarchar(50)  ");
                sb.AppendLine( @" declare @WeighingValue decimal(18,4)  ");
                sb.AppendLine( @" declare @Batch int ");
                sb.AppendLine( @" declare @StepNo int  ");
                sb.AppendLine( @" declare @BucketNo int ");
                sb.AppendLine( @" declare @AreaNo int ");
                sb.AppendLine( @" declare @MaterialNo varchar(20)        ");
                sb.AppendLine(@" declare @BucketGroupNo varchar(20)        ");
                sb.AppendLine(@" declare @BarcodeWeight decimal(18,4)  ");
                sb.AppendLine(@" declare @Barcode nvarchar(50)  ");
                sb.AppendLine(@" declare @StockInID bigint  ");
                // String values go through SqlText, while Batch, StepNo, WeighingValue and the
                // other numbers are formatted directly into the SET lines.
                sb.AppendLine(string.Format(@" SET @WorkOrderNo='{0}' ", SqlText(weighingRecordModel.WorkOrderNo)));
                sb.AppendLine(string.Format(@" SET @ChannelNo='{0}'  ", SqlText(weighingRecordModel.ChannelNo)));
                sb.AppendLine(string.Format(@" SET @Batch={0} ", weighingRecordModel.Batch));
                sb.AppendLine(string.Format(@" SET @StepNo={0} ", weighingRecordModel.StepNo));
                sb.AppendLine(string.Format(@" SET @WeighingValue={0} ", weighingRecordModel.WeighingValue));
                sb.AppendLine(string.Format(@" SET @BucketNo={0} ", weighingRecordModel.BucketNo));
                sb.AppendLine(string.Format(@" SET @AreaNo={0} ", weighingRecordModel.AreaNo));
                sb.AppendLine(string.Format(@" SET @MaterialNo='{0}' ", SqlText(weighingRecordModel.MaterialNo)));
                sb.AppendLine(string.Format(@" SET @BucketGroupNo='{0}' ", SqlText(weighingRecordModel.BucketGroupNo)));
                sb.AppendLine(@"     while(@WeighingValue>0)  ");
                sb.AppendLine(@"         begin ");
                // These resets are needed on every pass. A SELECT that finds no row leaves its
                // variables unchanged, so without them the previous row's weight and id would be
                // used again.
                sb.AppendLine(@"SET @BarcodeWeight=0 ");
                sb.AppendLine(@"SET @Barcode='' ");
                sb.AppendLine(@"SET @StockInID=0 ");
                sb.AppendLine(@" SELECT  top 1 ");
                sb.AppendLine(@" @BarcodeWeight=ISNULL(SignedQty,0)  ");
                sb.AppendLine(@" ,@Barcode=ISNULL(Barcode,'')  ");
                sb.AppendLine(@" ,@StockInID=l.id  ");
                // Only valid stock rows whose bucket belongs to @BucketGroupNo are taken, found
                // through the join with t_BAS_Buckets. Ordering by l.id makes top 1 the oldest
                // row.
                sb.AppendLine(@" FROM [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock] l   ");
                sb.AppendLine(@" left join [t_BAS_Buckets] r   ");
                sb.AppendLine(@" on l.BucketNo=r.BucketNo   ");
                sb.AppendLine(@" where l.Validflag=1    ");
                sb.AppendLine(@" and r.BucketGroup= @BucketGroupNo ");
                sb.AppendLine(@" order by l.id	 ");
                sb.AppendLine(@"             if(@BarcodeWeight>0)  ");
                sb.AppendLine(@"                 begin  ");
                // If the row holds no more than what is still to be taken, it is emptied and
                // closed and its full weight is recorded. Otherwise the row keeps the difference
                // and only the remainder is recorded. Example: taking 12 from rows of 5 and 10
                // gives records of 5 and 7, and the second row is left with 3.
                sb.AppendLine(@"                  	if((@WeighingValue-@BarcodeWeight)>=0)  ");
                sb.AppendLine(@"                  		begin  ");
                sb.AppendLine(@"                  			set @WeighingValue=@WeighingValue-@BarcodeWeight  ");
                sb.AppendLine(@"                  			update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                sb.AppendLine(@"                  					set SignedQty=0  ");
                sb.AppendLine(@"                  						,[Validflag]=0  ");
                sb.AppendLine(@"                  					where id=@StockInID  ");
                sb.AppendLine(@"                  			insert into [dbo].[t_MFG_WeighingRecordBarcode]  ");
                sb.AppendLine(@"                  					([WorkOrderNo]  ");
                sb.AppendLine(@"                  					,[Batch]  ");
                sb.AppendLine(@" 									,[StepNo] ");
                sb.AppendLine(@"                  					,[ChannelNo]  ");
                sb.AppendLine(@"                  					,[MaterialNo]  ");
                sb.AppendLine(@"                  					,[WeighingValue]  ");
                sb.AppendLine(@"                  					,[Barcode] ");
                sb.AppendLine(@" 									,[IsValid]) values  ");
                sb.AppendLine(@"                  					(@WorkOrderNo  ");
                sb.AppendLine(@"                  					,@Batch ");
                sb.AppendLine(@" 									,@StepNo ");
                sb.AppendLine(@"                  					,@ChannelNo  ");
                sb.AppendLine(@"                  					,@MaterialNo  ");
                sb.AppendLine(@"                  					,@BarcodeWeight  ");
                sb.AppendLine(@"                  					,@Barcode ");
                sb.AppendLine(@" 									,1)  ");
                sb.AppendLine(@"                  		end  ");
                sb.AppendLine(@"                  	else  ");
                sb.AppendLine(@"                  		begin  ");
                sb.AppendLine(@"                  			update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                sb.AppendLine(@"                  					set SignedQty=@BarcodeWeight-@WeighingValue  ");
                sb.AppendLine(@"                  					where id=@StockInID			  ");
                sb.AppendLine(@"                  			insert into [dbo].[t_MFG_WeighingRecordBarcode]  ");
                sb.AppendLine(@"                  					([WorkOrderNo]  ");
                sb.AppendLine(@"                  					,[Batch]  ");
                sb.AppendLine(@" 									,[StepNo] ");
                sb.AppendLine(@"                  					,[ChannelNo]  ");
                sb.AppendLine(@"                  					,[MaterialNo]  ");
                sb.AppendLine(@"                  					,[WeighingValue]  ");
                sb.AppendLine(@"                  					,[Barcode] ");
                sb.AppendLine(@" 									,[IsValid]) values  ");
                sb.AppendLine(@"                  					(@WorkOrderNo  ");
                sb.AppendLine(@"                  					,@Batch ");
                sb.AppendLine(@" 									,@StepNo ");
                sb.AppendLine(@"                  					,@ChannelNo  ");
                sb.AppendLine(@"                  					,@MaterialNo  ");
                sb.AppendLine(@"                  					,@WeighingValue  ");
                sb.AppendLine(@"                  					,@Barcode ");
                sb.AppendLine(@" 									,1)  ");
                sb.AppendLine(@"                  			set @WeighingValue=0  ");
                sb.AppendLine(@"                  		end  ");
                sb.AppendLine(@"                 end  ");
                // Reached when no row was found or the row's SignedQty is zero or less. The row
                // with @StockInID is closed (the id is still 0 when nothing was found) and the
                // loop stops, so any weight left over is not recorded.
                sb.AppendLine(@"             else  ");
                sb.AppendLine(@"                 begin  ");
                sb.AppendLine(@"                  	 update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                sb.AppendLine(@"                  	 set SignedQty=0  ");
                sb.AppendLine(@"                  	 ,[Validflag]=0  ");
                sb.AppendLine(@"                  	where id=@StockInID  ");
                sb.AppendLine(@"                  	set @WeighingValue=0  ");
                sb.AppendLine(@"                 end  ");
                sb.AppendLine(@"         end  ");
                int iResult = dbo.ExecuteNonQuery(sb.ToString());
                if (iResult >0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one self-contained batch per model, each with its own BEGIN TRAN and COMMIT TRAN.
        /// Earlier rows with the same work order, scale, step, batch, channel and material are set
        /// to IsValid=0. The new reading is then inserted with IsError 0, IsValid 1 and WeighTime
        /// from getdate(). An empty list sends nothing and returns false; otherwise the result of
        /// ExecuteSqlTran_1 is returned.
        /// </summary>
        public bool AddWeighingRecord(List<WeighingRecordModel> weighingRecordModels, bool IsRubber = false)
        {
            bool result = false;
            try
            {

                ArrayList SqlArray = new ArrayList();
                StringBuilder sb = new StringBuilder();
                foreach (WeighingRecordModel weighingRecordModel in weighingRecordModels)
                {
                    sb = new StringBuilder();
                    // With XACT_ABORT OFF, a failing statement does not by itself roll the
                    // transaction back. NOCOUNT ON suppresses the row-count messages of the two
                    // statements.
                    sb.AppendLine(" SET XACT_ABORT OFF  ");
                    sb.AppendLine(" BEGIN TRAN  ");
                    sb.AppendLine(" SET NOCOUNT ON;  ");
                    // Invalidating first means a repeated weighing of the same step leaves only
                    // the newest row valid. Weighing step 3 of batch 2 twice leaves the first row
                    // with IsValid 0 and the second with 1.
                    sb.AppendLine(" UPDATE [dbo].[t_MFG_WeighingRecord] ");
                    sb.AppendLine("    SET [IsValid] = 0 ");
                    sb.AppendLine( string.Format("  WHERE [WorkOrderNo]='{0}' ",SqlText(weighingRecordModel.WorkOrderNo) ));
                    sb.AppendLine(string.Format("  and [ScaleNo]={0} ", weighingRecordModel.ScaleNo));
                    sb.AppendLine(string.Format("  and [StepNo]={0} ", weighingRecordModel.StepNo));
                    sb.AppendLine(string.Format("  and [Batch]={0} ", weighingRecordModel.Batch));
                    sb.AppendLine(string.Format("  and [ChannelNo]='{0}' ", SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format("  and [MaterialNo]='{0}' ", SqlText(weighingRecordModel.MaterialNo)));

                    sb.AppendLine( " INSERT INTO [dbo].[t_MFG_WeighingRecord] ");
                    sb.AppendLine( "            ([WorkOrderNo] ");
                    sb.AppendLine( "            ,[ScaleNo] ");
                    sb.AppendLine( "            ,[StepNo] ");
                    sb.AppendLine( "            ,[Batch] ");
                    sb.AppendLine( "            ,[ChannelNo] ");
                    sb.AppendLine( "            ,[MaterialNo] ");
                    sb.AppendLine( "            ,[WeighingValue] ");
                    sb.AppendLine( "            ,[IsError] ");
                    sb.AppendLine( "            ,[IsValid] ");
                    sb.AppendLine( "            ,[op1] ");
                    sb.AppendLine( "            ,[WeighTime] ");
                    sb.AppendLine( "            ,[StartTime] ");
                    sb.AppendLine( "            ,[HighSpeedTime] ");
                    sb.AppendLine( "            ,[LowSpeedTime] ) ");
                    sb.AppendLine( "      VALUES ");
                    sb.AppendLine(string.Format( "            ('{0}' ",SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("            ,'{0}' ",SqlText(weighingRecordModel.ScaleNo)));
                    sb.AppendLine(string.Format("            ,{0} ",weighingRecordModel.StepNo));
                    sb.AppendLine(string.Format("            ,{0} ",weighingRecordModel.Batch));
                    sb.AppendLine(string.Format("            ,'{0}' ",SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format("            ,'{0}' ",SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format("            ,{0} ",weighingRecordModel.WeighingValue));
                    sb.AppendLine(string.Format("            ,{0} ",0));
                    sb.AppendLine(string.Format("            ,{0} ",1));
                    sb.AppendLine(string.Format("            ,'{0}' ", SqlText(weighingRecordModel.OperatorID)));
                    sb.AppendLine("                          ,getdate() ");
                    sb.AppendLine(string.Format("            ,'{0}' ",SqlText(weighingRecordModel.StartTime)));
                    sb.AppendLine(string.Format("            ,{0} ",weighingRecordModel.HighSpeedTime));
                    sb.AppendLine(string.Format("            ,{0} )", weighingRecordModel.LowSpeedTime));

                    sb.AppendLine(" COMMIT TRAN  ");
                    SqlArray.Add(sb.ToString());
                }
                if (SqlArray.Count > 0)
                    result = dbo.ExecuteSqlTran_1(SqlArray);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;   
            }
        }
        /// <summary>
        /// Records the weight of a finished batch. Earlier completion rows of the same work order
        /// and batch are invalidated, then a new row is inserted with the shift taken from
        /// t_BAS_Shifts and CreateTime from getdate().
        /// </summary>
        public bool AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine( " SET XACT_ABORT OFF  ");
                sb.AppendLine( " BEGIN TRAN  ");
                sb.AppendLine( " SET NOCOUNT ON;  ");
                sb.AppendLine( " UPDATE [dbo].[t_MFG_WorkOrderCompletionBarcode] ");
                sb.AppendLine("    SET  [IsValid] =0 ");
                sb.AppendLine( string.Format("  WHERE [WorkOrderNo]='{0}' ",SqlText(workOrderCompletionModel.WorkOrderNo) ));
                sb.AppendLine( string.Format("  and [Batch]={0} ", workOrderCompletionModel.Batch));


                sb.AppendLine( " INSERT INTO [dbo].[t_MFG_WorkOrderCompletionBarcode] ");
                sb.AppendLine("            ([WorkOrderNo] ");
                sb.AppendLine("            ,[Batch] ");
                sb.AppendLine("            ,[BatchWeight] ");
                sb.AppendLine("            ,[ShiftGuid] ");
                sb.AppendLine("            ,[CreateTime]) ");
                sb.AppendLine("      VALUES ");
                sb.AppendLine(string.Format("            ('{0}' ",SqlText(workOrderCompletionModel.WorkOrderNo)));
                sb.AppendLine(string.Format("            ,{0} ",workOrderCompletionModel.Batch));
                sb.AppendLine(string.Format("            ,{0} ",workOrderCompletionModel.BatchWeight));
                // The subquery must yield at most one row. With no default effective shift,
                // ShiftGuid is stored as NULL; with more than one, SQL Server rejects the subquery
                // and the statement fails.
                sb.AppendLine( " ,(select [Guid] from t_BAS_Shifts where IsDefault=1 and IsEffect=1)");
                sb.AppendLine("            ,getdate()) ");

                sb.AppendLine(" COMMIT TRAN  ");
                int iResult = dbo.ExecuteNonQuery(sb.ToString());
                // SET NOCOUNT ON：成功时返回 -1
                if (iResult != 0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Uses the same invalidate-then-insert pattern as AddWorkOrderCompletion, keyed on work
        /// order, batch, step and scale. The new recheck row carries the set, weighed and rechecked
        /// values, IsValid 1 and RecheckingTime from getdate(). Returns false only when
        /// ExecuteNonQuery reports 0.
        /// </summary>
        public bool AddWeighingRecheckRecord(WeighingRecheckRecordModel weighingRecheckRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb = new StringBuilder();
                sb.AppendLine(" SET XACT_ABORT OFF  ");
                sb.AppendLine(" BEGIN TRAN  ");
                sb.AppendLine(" SET NOCOUNT ON;  ");
                
                sb.AppendLine(" Update [t_MFG_WeighingRecheckRecord]");
                sb.AppendLine(" set IsValid=0");
                sb.AppendLine(string.Format( " where WorkOrderNo='{0}' ",SqlText(weighingRecheckRecordModel.WorkOrderNo)));
                sb.AppendLine(string.Format(" and Batch={0} ",weighingRecheckRecordModel.Batch));
                sb.AppendLine(string.Format(" and StepNo={0}", weighingRecheckRecordModel.StepNo));
                sb.AppendLine(string.Format(" and ScaleNo={0}", weighingRecheckRecordModel.ScaleNo));

                sb.AppendLine( " INSERT INTO [dbo].[t_MFG_WeighingRecheckRecord] ");
                sb.AppendLine("            ([WorkOrderNo] ");
                sb.AppendLine("            ,[ScaleNo] ");
                sb.AppendLine("            ,[StepNo] ");
                sb.AppendLine("            ,[Batch] ");
                sb.AppendLine("            ,[SettingValue] ");
                sb.AppendLine("            ,[WeighingValue] ");
                sb.AppendLine("            ,[RecheckingValue] ");
                sb.AppendLine("            ,[IsValid] ");
                sb.AppendLine("            ,[RecheckingTime]) ");
                sb.AppendLine("      VALUES ");
                sb.AppendLine(string.Format("            ('{0}' ",SqlText(weighingRecheckRecordModel.WorkOrderNo)));
                sb.AppendLine(string.Format("            ,'{0}' ",SqlText(weighingRecheckRecordModel.ScaleNo)));
                sb.AppendLine(string.Format("            ,{0} ",weighingRecheckRecordModel.StepNo));
                sb.AppendLine(string.Format("            ,{0} ",weighingRecheckRecordModel.Batch));
                sb.AppendLine(string.Format("            ,{0} ",weighingRecheckRecordModel.SettingValue));
                sb.AppendLine(string.Format("            ,{0} ",weighingRecheckRecordModel.WeighingValue));
                sb.AppendLine(string.Format("            ,{0} ",weighingRecheckRecordModel.RecheckingValue));
                sb.AppendLine("            ,1 ");
                sb.AppendLine("            ,getdate()) ");

                sb.AppendLine(" COMMIT TRAN  ");

                int iResult = dbo.ExecuteNonQuery(sb.ToString());
                // SET NOCOUNT ON：成功时返回 -1
                if (iResult != 0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Inserts one calibration result row per model and passes all the inserts to
        /// ExecuteSqlTran_1 as one list; that call's result is not returned. BU_Code and the two
        /// times are quoted through SqlText, the other values are formatted as numbers, and IsError
        /// is written as 1 or 0.
        /// </summary>
        public void AddAutoCheckScaleRecord(List<AutoCalibrateScaleModel> AutoCalibrateScaleModels)
        {
            try
            {
                ArrayList SqlArray = new ArrayList();
                StringBuilder sb = new StringBuilder();
                sb = new StringBuilder();
                foreach (AutoCalibrateScaleModel ACSM in AutoCalibrateScaleModels)
                {
                    // Clearing the one builder is enough, because each ToString call below has
                    // already produced a separate string for SqlArray.
                    sb.Clear();
                    sb.AppendLine(" insert into [dbo].[t_MFG_AutoCheckScaleRecord]");
                    sb.AppendLine(" ([Corp],[MachineID],[CalibrateType],[ScaleNo],[Tolerance],[StandardValue],[RealValue],[StartTime],[EndTime],IsError)");
                    sb.AppendLine(string.Format(" values ('{0}',{1},{2},{3},{4},{5},{6},'{7}','{8}',{9})  ",
                                                SqlText(ACSM.BU_Code),
                                                ACSM.MachineID,
                                                ACSM.CalibrateType,
                                                ACSM.ScaleNo,
                                                ACSM.Tolerance,
                                                ACSM.SetValue,
                                                ACSM.CalibrateRealValue,
                                                SqlText(ACSM.CalibrateStartTime),
                                                SqlText(ACSM.CalibrateEndTime),
                                                ACSM.IsError ? 1 : 0));
                    SqlArray.Add(sb.ToString());
                }
                dbo.ExecuteSqlTran_1(SqlArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the same stock-taking loop as AddRealTimeWeighingRecord, but takes only stock rows
        /// of the model's barcode, oldest id first, and writes no barcode record. Example: taking 8
        /// from one row of 20 leaves SignedQty 12 and ends the loop. Taking 8 from rows of 5 and 10
        /// with the same barcode closes the first row and leaves 7 in the second.
        /// </summary>
        public bool AddRubberRealTimeWeighingRecord(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine( @" declare @WeighingValue decimal(18,4)  ");
                sb.AppendLine( @" declare @BarcodeWeight decimal(18,4)   ");
                sb.AppendLine( @" declare @Barcode nvarchar(50)   ");
                sb.AppendLine( @" declare @StockInID bigint   ");
                sb.AppendLine(string.Format( @" SET @WeighingValue={0} ",weighingRecordModel.WeighingValue));
                sb.AppendLine(string.Format( @" SET @Barcode='{0}' ", SqlText(weighingRecordModel.Barcode)));
                sb.AppendLine( @" 	  ");
                sb.AppendLine( @" while(@WeighingValue>0)   ");
                sb.AppendLine( @" 	begin ");
                sb.AppendLine( @" 		SET @BarcodeWeight=0                 ");
                // @Barcode is not reset here because it is the filter of the SELECT, and a found
                // row only writes back the same value. @BarcodeWeight and @StockInID start at 0,
                // so a pass that finds no row goes to the closing branch.
                sb.AppendLine( @" 		SET @StockInID=0  ");
                sb.AppendLine( @" 		SELECT  top 1  ");
                sb.AppendLine( @" 			@BarcodeWeight=ISNULL(SignedQty,0)   ");
                sb.AppendLine( @" 			,@Barcode=ISNULL(Barcode,'')   ");
                sb.AppendLine( @" 			,@StockInID=id ");
                sb.AppendLine( @" 			FROM [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock] ");
                sb.AppendLine( @" 			where Validflag=1     ");
                sb.AppendLine( @" 			and Barcode=@Barcode ");
                sb.AppendLine( @" 			order by id	 ");
                sb.AppendLine( @" 			if(@BarcodeWeight>0)   ");
                sb.AppendLine( @" 				begin   ");
                sb.AppendLine( @" 				if((@WeighingValue-@BarcodeWeight)>=0)   ");
                sb.AppendLine( @" 					begin   ");
                sb.AppendLine( @" 						set @WeighingValue=@WeighingValue-@BarcodeWeight   ");
                sb.AppendLine( @" 						update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                sb.AppendLine(@"                                 set SignedQty=0   ");
                sb.AppendLine(@"                                   	,[Validflag]=0   ");
                sb.AppendLine(@"                                 where id=@StockInID  ");
                sb.AppendLine( @" 					end   ");
                sb.AppendLine( @" 				else   ");
                sb.AppendLine( @" 					begin   ");
                sb.AppendLine( @" 						update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                sb.AppendLine(@"                                 set SignedQty=@BarcodeWeight-@WeighingValue   ");
                sb.AppendLine(@"                                 where id=@StockInID	 ");
                sb.AppendLine( @" 						set @WeighingValue=0   ");
                sb.AppendLine( @" 					end   ");
                sb.AppendLine( @" 				end   ");
                sb.AppendLine( @" 			else   ");
                sb.AppendLine( @" 				begin   ");
                sb.AppendLine( @" 					update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                sb.AppendLine(@" 					set SignedQty=0   ");
                sb.AppendLine(@" 					,[Validflag]=0   ");
                sb.AppendLine(@" 					where id=@StockInID   ");
                sb.AppendLine( @" 					set @WeighingValue=0   ");
                sb.AppendLine( @" 				end   ");
                sb.AppendLine( @" 	end   ");


                int iResult = dbo.ExecuteNonQuery(sb.ToString());
                if (iResult > 0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Replaces the barcode records of one work order step. The first statement invalidates
        /// rows matching the first model's work order, batch and step, then one insert per model
        /// follows, and the list goes to ExecuteSqlTran_1. Models with other keys are inserted
        /// without invalidating their earlier rows. On an empty list FirstOrDefault returns null,
        /// so reading WorkOrderNo throws NullReferenceException.
        /// </summary>
        public bool AddRubberBarcode(List<WeighingRecordModel> weighingRecordModels)
        {
            bool result = false;
            try
            {

                ArrayList SqlArray = new ArrayList();
                StringBuilder sb = new StringBuilder();

                sb.AppendLine(" UPDATE [dbo].[t_MFG_WeighingRecordBarcode] ");
                sb.AppendLine("    SET [IsValid] = 0 ");
                sb.AppendLine(string.Format("  WHERE [WorkOrderNo]='{0}' ", SqlText(weighingRecordModels.FirstOrDefault().WorkOrderNo)));
                sb.AppendLine(string.Format("  and [Batch]={0} ", weighingRecordModels.FirstOrDefault().Batch));
                sb.AppendLine(string.Format("  and [StepNo]={0} ", weighingRecordModels.FirstOrDefault().StepNo));
                SqlArray.Add(sb.ToString());

                foreach (WeighingRecordModel weighingRecordModel in weighingRecordModels)
                {
                    sb.Clear();
                    sb.AppendLine( "insert into [dbo].[t_MFG_WeighingRecordBarcode]  ");
                    sb.AppendLine("		([WorkOrderNo]  ");
                    sb.AppendLine("		,[Batch]  ");
                    sb.AppendLine("		,[StepNo] ");
                    sb.AppendLine("		,[ChannelNo]  ");
                    sb.AppendLine("		,[MaterialNo]  ");
                    sb.AppendLine("		,[WeighingValue]  ");
                    sb.AppendLine("		,[Barcode] ");
                    sb.AppendLine("		) values  ");
                    sb.AppendLine(string.Format("		('{0}'  ",SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("		,{0} ",weighingRecordModel.Batch));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.StepNo)));
                    sb.AppendLine(string.Format("		,'{0}'  ",SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format("		,'{0}'  ",SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format("		,{0}  ", weighingRecordModel.WeighingValue));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText((weighingRecordModel.Barcode==null)?"":weighingRecordModel.Barcode)));
                    sb.AppendLine(string.Format("		)  "));
                    SqlArray.Add(sb.ToString());
                }

                if (SqlArray.Count > 0)
                    result = dbo.ExecuteSqlTran_1(SqlArray);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns true when the barcode already appears in a valid row of
        /// t_MFG_WeighingRecordBarcode, the table the real-time and rubber barcode methods above
        /// write to. A null barcode is compared against an empty string.
        /// </summary>
        public bool CheckScanBarcode(string barcode)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                string result = string.Empty;
                sb.AppendLine("  select count(1) from t_MFG_WeighingRecordBarcode ");
                sb.AppendLine("  where [IsValid] = 1 and [Barcode]='" + barcode?.Replace("'", "''") + "' ");
                int iResult = (int)dbo.ExecuteScalar(sb.ToString());
                if (iResult>0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
