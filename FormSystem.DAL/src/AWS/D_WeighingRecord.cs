/*
 * Writes weighing, barcode-consumption, batch-completion, recheck, man-hour, machine-data and
 * scale-calibration records to SQL Server, and reads calibration records back. Each method builds
 * T-SQL text with StringBuilder and string.Format, then sends it through the single dbo instance
 * the constructor created. Most methods branch on Common.Veltevex.IntegratedDbMode. When it is
 * false, scripts use local dbo tables or four-part linked-server names such as [Tanks] and MES.
 * When it is true, they use the LineInventory, PMS or PMS_DC databases and add Corp and MachineID
 * values taken from Common.Veltevex. Text values pass through SqlText before being quoted, numbers
 * are formatted in bare, and every catch block rethrows to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// Holds no state besides dbo, so methods can be called in any order on one instance.
    /// UpdateManHours only changes man-hour rows matching its work order, batch and machine, such
    /// as the rows AddManHours inserts.
    /// </summary>
    public class D_WeighingRecord
    {
        /// <summary>
        /// Shared by every method. All SQL in this class goes through it, and it is assigned only
        /// in the two constructors.
        /// </summary>
        dbHelper.DB dbo;

        /// <summary>
        /// Creates dbo without a connection string.
        /// </summary>
        public D_WeighingRecord()
        {
            dbo = new dbHelper.DB();

        }
        /// <summary>
        /// Passes connectionString unchanged to the dbHelper.DB constructor. Nothing here checks it
        /// for null or empty.
        /// </summary>
        public D_WeighingRecord(string connectionString)
        {
            dbo = new dbHelper.DB(connectionString);

        }

        /// <summary>
        /// Prepares a value to sit between single quotes in generated SQL. It calls ToString and
        /// doubles every single quote, so A'B becomes A''B and the literal does not end early. For
        /// null it returns null, which string.Format writes as an empty string, so a null property
        /// ends up as '' in the script rather than NULL.
        /// </summary>
        private static string SqlText(object value)
        {
            if (value == null) return null;
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Spends a weighed amount against the barcoded stock of the model's bucket group, lowest
        /// stock id first, in one T-SQL batch with a WHILE loop. Each stock row it draws from gets
        /// one barcode record holding the weight taken from that row. Returns true only when the
        /// value returned by ExecuteNonQuery is above zero.
        /// </summary>
        public bool AddRealTimeWeighingRecord(FormSystem.Model.AWS.WeighingRecordModel weighingRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // In this mode stock is read and updated through the four-part name
                // [Tanks].[LineInventory], which is a linked-server reference in T-SQL. Barcode
                // records go to the local [dbo].[t_MFG_WeighingRecordBarcode].
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The declarations come first because T-SQL variables must exist before the
                    // SET lines below copy the model's values into them, and they live for the
                    // whole batch.
                    sb.AppendLine(" declare @WorkOrderNo nvarchar(50)  ");
                    sb.AppendLine(" declare @ChannelNo nvarchar(50)  ");
                    sb.AppendLine(" declare @WeighingValue decimal(18,4)  ");
                    sb.AppendLine(" declare @Batch int ");
                    sb.AppendLine(" declare @StepNo int  ");
                    sb.AppendLine(" declare @BucketNo int ");
                    sb.AppendLine(" declare @AreaNo int ");
                    sb.AppendLine(" declare @MaterialNo varchar(20)        ");
                    sb.AppendLine(" declare @BucketGroupNo varchar(20)        ");
                    sb.AppendLine(" declare @BarcodeWeight decimal(18,4)  ");
                    sb.AppendLine(" declare @Barcode nvarchar(50)  ");
                    sb.AppendLine(" declare @StockInID bigint  ");

                    // String fields go through SqlText and into quotes. Batch, StepNo,
                    // WeighingValue, BucketNo and AreaNo are formatted as bare values, so each
                    // must render as a valid T-SQL number.
                    sb.AppendLine(string.Format(" SET @WorkOrderNo='{0}' ", SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format(" SET @ChannelNo='{0}'  ", SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format(" SET @Batch={0} ", weighingRecordModel.Batch));
                    sb.AppendLine(string.Format(" SET @StepNo={0} ", weighingRecordModel.StepNo));
                    sb.AppendLine(string.Format(" SET @WeighingValue={0} ", weighingRecordModel.WeighingValue));

                    sb.AppendLine(string.Format(" SET @BucketNo={0} ", weighingRecordModel.BucketNo));
                    sb.AppendLine(string.Format(" SET @AreaNo={0} ", weighingRecordModel.AreaNo));
                    sb.AppendLine(string.Format(" SET @MaterialNo='{0}' ", SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format(" SET @BucketGroupNo='{0}' ", SqlText(weighingRecordModel.BucketGroupNo)));
                    // The loop runs while weight is left to allocate. Example: WeighingValue 25
                    // with stock rows of 10 then 20 in the group. The first pass takes 10, empties
                    // that row, records 10 and leaves 15. The second pass sees 15 - 20 < 0, leaves
                    // 5 on that row, records 15 and zeroes the remainder, which ends the loop.
                    sb.AppendLine("     while(@WeighingValue>0)  ");
                    sb.AppendLine("         begin ");
                    // These three are reset on every pass because a SELECT assignment leaves
                    // variables unchanged when no row matches. Without the reset, a pass that
                    // finds no stock would reuse the previous row's weight and id.
                    sb.AppendLine("SET @BarcodeWeight=0 ");
                    sb.AppendLine("SET @Barcode='' ");
                    sb.AppendLine("SET @StockInID=0 ");
                    // TOP 1 with ORDER BY l.id picks the lowest-id valid stock row. The WHERE
                    // clause filters on r.BucketGroup, so stock rows with no matching bucket row
                    // are never picked despite the LEFT JOIN.
                    sb.AppendLine(" SELECT  top 1 ");
                    sb.AppendLine(" @BarcodeWeight=ISNULL(SignedQty,0)  ");
                    sb.AppendLine(" ,@Barcode=ISNULL(Barcode,'')  ");
                    sb.AppendLine(" ,@StockInID=l.id  ");
                    sb.AppendLine(" FROM [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock] l   ");
                    sb.AppendLine(" left join [t_BAS_Buckets] r   ");
                    sb.AppendLine(" on l.BucketNo=r.BucketNo   ");
                    sb.AppendLine(" where l.Validflag=1    ");
                    sb.AppendLine(" and r.BucketGroup= @BucketGroupNo ");
                    sb.AppendLine(" order by l.id	 ");
                    // A positive weight means a row with usable stock was found. Anything else
                    // falls to the final else branch, which ends the loop.
                    sb.AppendLine("             if(@BarcodeWeight>0)  ");
                    sb.AppendLine("                 begin  ");
                    // The remaining weight covers the whole row. The row is emptied and
                    // invalidated so later passes skip it, and the record stores the row's full
                    // weight (@BarcodeWeight), not the remaining total.
                    sb.AppendLine("                  	if((@WeighingValue-@BarcodeWeight)>=0)  ");
                    sb.AppendLine("                  		begin  ");
                    // The subtraction happens before the insert, but the insert uses
                    // @BarcodeWeight, so the recorded value is unaffected by the new remainder.
                    sb.AppendLine("                  			set @WeighingValue=@WeighingValue-@BarcodeWeight  ");
                    sb.AppendLine("                  			update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    sb.AppendLine("                  					set SignedQty=0  ");
                    sb.AppendLine("                  						,[Validflag]=0  ");
                    sb.AppendLine("                  					where id=@StockInID  ");
                    sb.AppendLine("                  			insert into [dbo].[t_MFG_WeighingRecordBarcode]  ");
                    sb.AppendLine("                  					([WorkOrderNo]  ");
                    sb.AppendLine("                  					,[Batch]  ");
                    sb.AppendLine("									,[StepNo] ");
                    sb.AppendLine("                  					,[ChannelNo]  ");
                    sb.AppendLine("                  					,[MaterialNo]  ");
                    sb.AppendLine("                  					,[WeighingValue]  ");
                    sb.AppendLine("                  					,[Barcode] ");
                    sb.AppendLine("									,[IsValid]) values  ");
                    sb.AppendLine("                  					(@WorkOrderNo  ");
                    sb.AppendLine("                  					,@Batch ");
                    sb.AppendLine("									,@StepNo ");
                    sb.AppendLine("                  					,@ChannelNo  ");
                    sb.AppendLine("                  					,@MaterialNo  ");
                    sb.AppendLine("                  					,@BarcodeWeight  ");
                    sb.AppendLine("                  					,@Barcode ");
                    sb.AppendLine("									,1)  ");
                    sb.AppendLine("                  		end  ");
                    // The row holds more than is left, for example 20 against 15. The row keeps
                    // the difference (5) and stays valid, so a later weighing can draw from it
                    // again. The record stores only the remaining @WeighingValue.
                    sb.AppendLine("                  	else  ");
                    sb.AppendLine("                  		begin  ");
                    sb.AppendLine("                  			update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    // The expression is evaluated while @WeighingValue still holds the amount
                    // being taken, which is why the zeroing comes last in this branch.
                    sb.AppendLine("                  					set SignedQty=@BarcodeWeight-@WeighingValue  ");
                    sb.AppendLine("                  					where id=@StockInID			  ");
                    sb.AppendLine("                  			insert into [dbo].[t_MFG_WeighingRecordBarcode]  ");
                    sb.AppendLine("                  					([WorkOrderNo]  ");
                    sb.AppendLine("                  					,[Batch]  ");
                    sb.AppendLine("									,[StepNo] ");
                    sb.AppendLine("                  					,[ChannelNo]  ");
                    sb.AppendLine("                  					,[MaterialNo]  ");
                    sb.AppendLine("                  					,[WeighingValue]  ");
                    sb.AppendLine("                  					,[Barcode] ");
                    sb.AppendLine("									,[IsValid]) values  ");
                    sb.AppendLine("                  					(@WorkOrderNo  ");
                    sb.AppendLine("                  					,@Batch ");
                    sb.AppendLine("									,@StepNo ");
                    sb.AppendLine("                  					,@ChannelNo  ");
                    sb.AppendLine("                  					,@MaterialNo  ");
                    sb.AppendLine("                  					,@WeighingValue  ");
                    sb.AppendLine("                  					,@Barcode ");
                    sb.AppendLine("									,1)  ");
                    // Zeroing here is what ends the loop after a partial take. It must follow the
                    // insert, which needs the amount before zeroing.
                    sb.AppendLine("                  			set @WeighingValue=0  ");
                    sb.AppendLine("                  		end  ");
                    sb.AppendLine("                 end  ");
                    // Reached when no row matched (weight still 0 from the reset, @StockInID 0) or
                    // the chosen row's SignedQty was 0 or NULL. The update targets id @StockInID,
                    // and the loop ends with no barcode record for the weight still unallocated.
                    sb.AppendLine("             else  ");
                    sb.AppendLine("                 begin  ");
                    sb.AppendLine("                  	 update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    sb.AppendLine("                  	 set SignedQty=0  ");
                    sb.AppendLine("                  	 ,[Validflag]=0  ");
                    sb.AppendLine("                  	where id=@StockInID  ");
                    sb.AppendLine("                  	set @WeighingValue=0  ");
                    sb.AppendLine("                 end  ");
                    sb.AppendLine("         end  ");
                }
                else
                {
                    // Integrated mode runs the same allocation with three differences. Stock is
                    // read from [LineInventory].[dbo] directly, only rows with MachineID=0 are
                    // taken, and records go to [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode] with
                    // Corp and MachineID added.
                    sb.AppendLine(" declare @WorkOrderNo nvarchar(50)  ");
                    sb.AppendLine(" declare @ChannelNo nvarchar(50)  ");
                    sb.AppendLine(" declare @WeighingValue decimal(18,4)  ");
                    sb.AppendLine(" declare @Batch int ");
                    sb.AppendLine(" declare @StepNo int  ");
                    sb.AppendLine(" declare @BucketNo int ");
                    sb.AppendLine(" declare @AreaNo int ");
                    sb.AppendLine(" declare @MaterialNo varchar(20)        ");
                    sb.AppendLine(" declare @BucketGroupNo varchar(20)        ");
                    sb.AppendLine(" declare @BarcodeWeight decimal(18,4)  ");
                    sb.AppendLine(" declare @Barcode nvarchar(50)  ");
                    sb.AppendLine(" declare @StockInID bigint  ");

                    sb.AppendLine(string.Format(" SET @WorkOrderNo='{0}' ", SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format(" SET @ChannelNo='{0}'  ", SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format(" SET @Batch={0} ", weighingRecordModel.Batch));
                    sb.AppendLine(string.Format(" SET @StepNo={0} ", weighingRecordModel.StepNo));
                    sb.AppendLine(string.Format(" SET @WeighingValue={0} ", weighingRecordModel.WeighingValue));

                    sb.AppendLine(string.Format(" SET @BucketNo={0} ", weighingRecordModel.BucketNo));
                    sb.AppendLine(string.Format(" SET @AreaNo={0} ", weighingRecordModel.AreaNo));
                    sb.AppendLine(string.Format(" SET @MaterialNo='{0}' ", SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format(" SET @BucketGroupNo='{0}' ", SqlText(weighingRecordModel.BucketGroupNo)));
                    // Same trace as the other mode: the loop stops once the remainder reaches 0 or
                    // no usable stock row is found.
                    sb.AppendLine("     while(@WeighingValue>0)  ");
                    sb.AppendLine("         begin ");
                    // Reset for the same reason as the other mode: a SELECT that matches nothing
                    // leaves variables unchanged.
                    sb.AppendLine("SET @BarcodeWeight=0 ");
                    sb.AppendLine("SET @Barcode='' ");
                    sb.AppendLine("SET @StockInID=0 ");
                    sb.AppendLine(" SELECT  top 1 ");
                    sb.AppendLine(" @BarcodeWeight=ISNULL(SignedQty,0)  ");
                    sb.AppendLine(" ,@Barcode=ISNULL(Barcode,'')  ");
                    sb.AppendLine(" ,@StockInID=l.id  ");
                    sb.AppendLine(" FROM [LineInventory].[dbo].[t_BAS_BucketStock] l   ");
                    sb.AppendLine(" left join [LineInventory].[dbo].[t_BAS_Buckets] r   ");
                    sb.AppendLine(" on l.BucketNo=r.BucketNo   ");
                    // MachineID=0 is an extra condition that the other mode lacks. Stock rows
                    // carrying any other MachineID are never drawn from here.
                    sb.AppendLine(" where l.MachineID=0 and l.Validflag=1    ");
                    sb.AppendLine(" and r.BucketGroup= @BucketGroupNo ");
                    sb.AppendLine(" order by l.id	 ");
                    sb.AppendLine("             if(@BarcodeWeight>0)  ");
                    sb.AppendLine("                 begin  ");
                    sb.AppendLine("                  	if((@WeighingValue-@BarcodeWeight)>=0)  ");
                    sb.AppendLine("                  		begin  ");
                    // Full-row case: the remainder drops by the row's weight and the row is
                    // emptied and invalidated before its record is written.
                    sb.AppendLine("                  			set @WeighingValue=@WeighingValue-@BarcodeWeight  ");
                    sb.AppendLine("                  			update [LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    sb.AppendLine("                  					set SignedQty=0  ");
                    sb.AppendLine("                  						,[Validflag]=0  ");
                    sb.AppendLine("                  					where id=@StockInID  ");
                    // The record table has two leading columns, Corp and MachineID, that the
                    // non-integrated table does not have. Their values are formatted in below.
                    sb.AppendLine("                  			insert into [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode]  ");
                    sb.AppendLine("                  					([Corp]  ");
                    sb.AppendLine("                  					,[MachineID]  ");
                    sb.AppendLine("                  					,[WorkOrderNo]  ");
                    sb.AppendLine("                  					,[Batch]  ");
                    sb.AppendLine("									,[StepNo] ");
                    sb.AppendLine("                  					,[ChannelNo]  ");
                    sb.AppendLine("                  					,[MaterialNo]  ");
                    sb.AppendLine("                  					,[WeighingValue]  ");
                    sb.AppendLine("                  					,[Barcode] ");
                    sb.AppendLine("									,[IsValid]) values  ");
                    // Corp and MachineID come from Common.Veltevex, not from the model, so every
                    // record written by this process carries the same pair.
                    sb.AppendLine(string.Format("                  	    ('{0}'  ", Common.Veltevex.BU_Code));
                    sb.AppendLine(string.Format("                  	    ,{0}  ",Common.Veltevex.MachineID));
                    sb.AppendLine("                  					,@WorkOrderNo  ");
                    sb.AppendLine("                  					,@Batch ");
                    sb.AppendLine("									,@StepNo ");
                    sb.AppendLine("                  					,@ChannelNo  ");
                    sb.AppendLine("                  					,@MaterialNo  ");
                    sb.AppendLine("                  					,@BarcodeWeight  ");
                    sb.AppendLine("                  					,@Barcode ");
                    sb.AppendLine("									,1)  ");
                    sb.AppendLine("                  		end  ");
                    sb.AppendLine("                  	else  ");
                    sb.AppendLine("                  		begin  ");
                    // Partial-take case: the row keeps @BarcodeWeight - @WeighingValue and stays
                    // valid. The record below stores the amount actually taken.
                    sb.AppendLine("                  			update [LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    sb.AppendLine("                  					set SignedQty=@BarcodeWeight-@WeighingValue  ");
                    sb.AppendLine("                  					where id=@StockInID			  ");
                    sb.AppendLine("                  			insert into [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode]  ");
                    sb.AppendLine("                  					([Corp]  ");
                    sb.AppendLine("                  					,[MachineID]  ");
                    sb.AppendLine("                  					,[WorkOrderNo]  ");
                    sb.AppendLine("                  					,[Batch]  ");
                    sb.AppendLine("									,[StepNo] ");
                    sb.AppendLine("                  					,[ChannelNo]  ");
                    sb.AppendLine("                  					,[MaterialNo]  ");
                    sb.AppendLine("                  					,[WeighingValue]  ");
                    sb.AppendLine("                  					,[Barcode] ");
                    sb.AppendLine("									,[IsValid]) values  ");
                    sb.AppendLine(string.Format("                  	    ('{0}'  ", Common.Veltevex.BU_Code));
                    sb.AppendLine(string.Format("                  	    ,{0}  ",Common.Veltevex.MachineID));
                    sb.AppendLine("                  					,@WorkOrderNo  ");
                    sb.AppendLine("                  					,@Batch ");
                    sb.AppendLine("									,@StepNo ");
                    sb.AppendLine("                  					,@ChannelNo  ");
                    sb.AppendLine("                  					,@MaterialNo  ");
                    sb.AppendLine("                  					,@WeighingValue  ");
                    sb.AppendLine("                  					,@Barcode ");
                    sb.AppendLine("									,1)  ");
                    // Zeroed after the insert so the record holds the amount taken. This is also
                    // what ends the loop.
                    sb.AppendLine("                  			set @WeighingValue=0  ");
                    sb.AppendLine("                  		end  ");
                    sb.AppendLine("                 end  ");
                    sb.AppendLine("             else  ");
                    sb.AppendLine("                 begin  ");
                    // No usable stock: the found row, or id 0 when none matched, is invalidated
                    // and the loop ends without a record.
                    sb.AppendLine("                  	 update [LineInventory].[dbo].[t_BAS_BucketStock]  ");
                    sb.AppendLine("                  	 set SignedQty=0  ");
                    sb.AppendLine("                  	 ,[Validflag]=0  ");
                    sb.AppendLine("                  	where id=@StockInID  ");
                    sb.AppendLine("                  	set @WeighingValue=0  ");
                    sb.AppendLine("                 end  ");
                    sb.AppendLine("         end  ");
                }
                // The whole batch goes in one call, so the declarations, the loop and the writes
                // share one set of variables. With a WeighingValue of 0 or less, the loop body
                // never runs and only the declarations and SETs execute.
                int i = dbo.ExecuteNonQuery(sb.ToString());
                if (i > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Uses the same consumption loop as AddRealTimeWeighingRecord, but selects stock by the
        /// model's Barcode instead of its bucket group. It writes no barcode record; it only lowers
        /// SignedQty and clears Validflag. A record for this case can be written separately with
        /// AddRubberBarcode. Returns true when ExecuteNonQuery's value is above zero.
        /// </summary>
        public bool AddRubberRealTimeWeighingRecord(FormSystem.Model.AWS.WeighingRecordModel weighingRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine(" declare @WeighingValue decimal(18,4)  ");
                    sb.AppendLine(" declare @BarcodeWeight decimal(18,4)   ");
                    sb.AppendLine(" declare @Barcode nvarchar(50)   ");
                    sb.AppendLine(" declare @StockInID bigint   ");
                    sb.AppendLine(string.Format(" SET @WeighingValue={0} ", weighingRecordModel.WeighingValue));
                    // A null Barcode becomes '' here, so the loop then looks only for stock rows
                    // whose Barcode is the empty string.
                    sb.AppendLine(string.Format(" SET @Barcode='{0}' ", SqlText(weighingRecordModel.Barcode)));
                    sb.AppendLine(" 	  ");
                    // Example: 12 weighed against two rows of 8 with this barcode. The first pass
                    // empties the first row and leaves 4. The second pass leaves 4 on the next row
                    // and ends the loop.
                    sb.AppendLine(" while(@WeighingValue>0)   ");
                    sb.AppendLine(" 	begin ");
                    // Unlike AddRealTimeWeighingRecord, @Barcode is not reset on each pass,
                    // because it is the search key for the next SELECT.
                    sb.AppendLine(" 		SET @BarcodeWeight=0                 ");
                    sb.AppendLine(" 		SET @StockInID=0  ");
                    sb.AppendLine(" 		SELECT  top 1  ");
                    sb.AppendLine(" 			@BarcodeWeight=ISNULL(SignedQty,0)   ");
                    // The matched row's Barcode already equals @Barcode, so this assignment keeps
                    // the search key. When nothing matches, no assignment happens and the input
                    // value survives.
                    sb.AppendLine(" 			,@Barcode=ISNULL(Barcode,'')   ");
                    sb.AppendLine(" 			,@StockInID=id ");
                    sb.AppendLine(" 			FROM [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock] ");
                    sb.AppendLine(" 			where Validflag=1     ");
                    sb.AppendLine(" 			and Barcode=@Barcode ");
                    sb.AppendLine(" 			order by id	 ");
                    sb.AppendLine(" 			if(@BarcodeWeight>0)   ");
                    sb.AppendLine(" 				begin   ");
                    // Remaining weight covers the row: the row is emptied and invalidated, and the
                    // loop continues with the reduced remainder.
                    sb.AppendLine(" 				if((@WeighingValue-@BarcodeWeight)>=0)   ");
                    sb.AppendLine(" 					begin   ");
                    sb.AppendLine(" 						set @WeighingValue=@WeighingValue-@BarcodeWeight   ");
                    sb.AppendLine(" 						update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine("                                 set SignedQty=0   ");
                    sb.AppendLine("                                   	,[Validflag]=0   ");
                    sb.AppendLine("                                 where id=@StockInID  ");
                    sb.AppendLine(" 					end   ");
                    sb.AppendLine(" 				else   ");
                    sb.AppendLine(" 					begin   ");
                    // The row holds more than is left: it keeps the difference, and the remainder
                    // is zeroed to end the loop.
                    sb.AppendLine(" 						update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine("                                 set SignedQty=@BarcodeWeight-@WeighingValue   ");
                    sb.AppendLine("                                 where id=@StockInID	 ");
                    sb.AppendLine(" 						set @WeighingValue=0   ");
                    sb.AppendLine(" 					end   ");
                    sb.AppendLine(" 				end   ");
                    sb.AppendLine(" 			else   ");
                    sb.AppendLine(" 				begin   ");
                    // No positive stock for this barcode: the row found, or id 0 when none
                    // matched, is invalidated and the loop ends.
                    sb.AppendLine(" 					update [Tanks].[LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine(" 					set SignedQty=0   ");
                    sb.AppendLine(" 					,[Validflag]=0   ");
                    sb.AppendLine(" 					where id=@StockInID   ");
                    sb.AppendLine(" 					set @WeighingValue=0   ");
                    sb.AppendLine(" 				end   ");
                    sb.AppendLine(" 	end   ");
                }
                else
                {
                    // The integrated form differs only in reading [LineInventory].[dbo] directly
                    // and requiring MachineID=0 on the stock row.
                    sb.AppendLine(" declare @WeighingValue decimal(18,4)  ");
                    sb.AppendLine(" declare @BarcodeWeight decimal(18,4)   ");
                    sb.AppendLine(" declare @Barcode nvarchar(50)   ");
                    sb.AppendLine(" declare @StockInID bigint   ");
                    sb.AppendLine(string.Format(" SET @WeighingValue={0} ", weighingRecordModel.WeighingValue));
                    sb.AppendLine(string.Format(" SET @Barcode='{0}' ", SqlText(weighingRecordModel.Barcode)));
                    sb.AppendLine(" 	  ");
                    sb.AppendLine(" while(@WeighingValue>0)   ");
                    sb.AppendLine(" 	begin ");
                    sb.AppendLine(" 		SET @BarcodeWeight=0                 ");
                    sb.AppendLine(" 		SET @StockInID=0  ");
                    sb.AppendLine(" 		SELECT  top 1  ");
                    sb.AppendLine(" 			@BarcodeWeight=ISNULL(SignedQty,0)   ");
                    sb.AppendLine(" 			,@Barcode=ISNULL(Barcode,'')   ");
                    sb.AppendLine(" 			,@StockInID=id ");
                    sb.AppendLine(" 			FROM [LineInventory].[dbo].[t_BAS_BucketStock] ");
                    // Only rows with MachineID=0 and the given barcode are drawn from. Rows are
                    // taken in ascending id order.
                    sb.AppendLine(" 			where MachineID=0 and Validflag=1     ");
                    sb.AppendLine(" 			and Barcode=@Barcode ");
                    sb.AppendLine(" 			order by id	 ");
                    sb.AppendLine(" 			if(@BarcodeWeight>0)   ");
                    sb.AppendLine(" 				begin   ");
                    sb.AppendLine(" 				if((@WeighingValue-@BarcodeWeight)>=0)   ");
                    sb.AppendLine(" 					begin   ");
                    sb.AppendLine(" 						set @WeighingValue=@WeighingValue-@BarcodeWeight   ");
                    sb.AppendLine(" 						update [LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine("                                 set SignedQty=0   ");
                    sb.AppendLine("                                   	,[Validflag]=0   ");
                    sb.AppendLine("                                 where id=@StockInID  ");
                    sb.AppendLine(" 					end   ");
                    sb.AppendLine(" 				else   ");
                    sb.AppendLine(" 					begin   ");
                    // Partial take: the row keeps the leftover quantity and stays valid for later
                    // weighings.
                    sb.AppendLine(" 						update [LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine("                                 set SignedQty=@BarcodeWeight-@WeighingValue   ");
                    sb.AppendLine("                                 where id=@StockInID	 ");
                    sb.AppendLine(" 						set @WeighingValue=0   ");
                    sb.AppendLine(" 					end   ");
                    sb.AppendLine(" 				end   ");
                    sb.AppendLine(" 			else   ");
                    sb.AppendLine(" 				begin   ");
                    sb.AppendLine(" 					update [LineInventory].[dbo].[t_BAS_BucketStock]   ");
                    sb.AppendLine(" 					set SignedQty=0   ");
                    sb.AppendLine(" 					,[Validflag]=0   ");
                    sb.AppendLine(" 					where id=@StockInID   ");
                    sb.AppendLine(" 					set @WeighingValue=0   ");
                    sb.AppendLine(" 				end   ");
                    sb.AppendLine(" 	end   ");
                }
                // Same success test as the other real-time method: true only when the returned
                // value is above zero.
                int i = dbo.ExecuteNonQuery(sb.ToString());
                if (i > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Writes one barcode record straight from the model, without looking up or changing any
        /// stock. WeighingValue and Barcode are stored as given, and IsValid is 1. Returns true
        /// when ExecuteNonQuery's value is above zero.
        /// </summary>
        public bool AddRubberBarcode(FormSystem.Model.AWS.WeighingRecordModel weighingRecordModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Non-integrated mode writes to the local [dbo].[t_MFG_WeighingRecordBarcode],
                    // the same table AddRealTimeWeighingRecord fills in this mode.
                    sb.AppendLine("insert into [dbo].[t_MFG_WeighingRecordBarcode] ");
                    sb.AppendLine("		([WorkOrderNo] ");
                    sb.AppendLine("		,[Batch] ");
                    sb.AppendLine("		,[StepNo] ");
                    sb.AppendLine("		,[ChannelNo] ");
                    sb.AppendLine("		,[MaterialNo] ");
                    sb.AppendLine("		,[WeighingValue] ");
                    sb.AppendLine("		,[Barcode] ");
                    sb.AppendLine("		,[IsValid]) values ");
                    sb.AppendLine(string.Format("		('{0}' ",SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("		,{0} ",weighingRecordModel.Batch));
                    // StepNo is written here as quoted text through SqlText. Batch and
                    // WeighingValue stay bare numbers.
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.StepNo)));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format("		,{0} ",weighingRecordModel.WeighingValue));
                    // A null Barcode is replaced with an empty string before quoting, so the
                    // column receives '' rather than NULL.
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText((weighingRecordModel.Barcode==null)?"":weighingRecordModel.Barcode)));
                    sb.AppendLine(string.Format("		,1) " ));
                }
                else
                {
                    // Integrated mode writes to [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode] and
                    // puts Corp and MachineID from Common.Veltevex first.
                    sb.AppendLine("insert into [PMS].[dbo].[t_MFG_ZWeighingRecordBarcode] ");
                    sb.AppendLine("		([Corp] ");
                    sb.AppendLine("		,[MachineID] ");
                    sb.AppendLine("		,[WorkOrderNo] ");
                    sb.AppendLine("		,[Batch] ");
                    sb.AppendLine("		,[StepNo] ");
                    sb.AppendLine("		,[ChannelNo] ");
                    sb.AppendLine("		,[MaterialNo] ");
                    sb.AppendLine("		,[WeighingValue] ");
                    sb.AppendLine("		,[Barcode] ");
                    sb.AppendLine("		,[IsValid]) values ");
                    sb.AppendLine(string.Format("		('{0}' ",Common.Veltevex.BU_Code));
                    sb.AppendLine(string.Format("		,{0} ",Common.Veltevex.MachineID));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("		,{0} ",weighingRecordModel.Batch));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.StepNo)));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.ChannelNo)));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText(weighingRecordModel.MaterialNo)));
                    sb.AppendLine(string.Format("		,{0} ",weighingRecordModel.WeighingValue));
                    sb.AppendLine(string.Format("		,'{0}' ",SqlText((weighingRecordModel.Barcode==null)?"":weighingRecordModel.Barcode)));
                    sb.AppendLine(string.Format("		,1) " ));
                }
                int i = dbo.ExecuteNonQuery(sb.ToString());
                if (i > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Builds one script per model. Each script first marks earlier rows with the same
        /// WorkOrderNo, ScaleNo, StepNo, Batch and ChannelNo as invalid, then inserts the new
        /// reading with IsValid 1. After a script runs, the new row is the only valid one for that
        /// key. All scripts go to ExecuteSqlTran_1 together and its result is returned. An empty
        /// list returns false without calling the database.
        /// </summary>
        public bool AddWeighingRecord(List<FormSystem.Model.AWS.WeighingRecordModel> listWeighingRecordModels)
        {
            bool blReturn = false;
            try
            {

                // Collects the finished scripts in list order, one per model, to pass to
                // ExecuteSqlTran_1.
                ArrayList sList = new ArrayList();
                StringBuilder sb = new StringBuilder();

                if (!Common.Veltevex.IntegratedDbMode)
                {
                    foreach (FormSystem.Model.AWS.WeighingRecordModel m in listWeighingRecordModels)
                    {
                        // A fresh builder for each model keeps every script separate. Reusing the
                        // outer one would concatenate all earlier scripts into each entry.
                        sb = new StringBuilder();

                        // Each script carries its own BEGIN TRAN and COMMIT. With XACT_ABORT OFF,
                        // a failing statement does not by itself roll back the open transaction.
                        // NOCOUNT ON suppresses row-count messages for the statements that follow.
                        sb.AppendLine(" SET XACT_ABORT OFF  ");
                        sb.AppendLine(" BEGIN TRAN  ");
                        sb.AppendLine(" SET NOCOUNT ON;  ");
                        // Invalidate first, insert second. Reversing the order would mark the new
                        // row invalid as well, since it matches the same key.
                        sb.AppendLine(" UPDATE [dbo].[t_MFG_WeighingRecord]");
                        sb.AppendLine("    SET [IsValid] = 0");
                        // The key compares WorkOrderNo, ScaleNo and ChannelNo as quoted text, and
                        // StepNo and Batch as bare numbers.
                        sb.AppendLine(string.Format("  WHERE [WorkOrderNo]='{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("  and [ScaleNo]='{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("  and [StepNo]={0} ", m.StepNo));
                        sb.AppendLine(string.Format("  and [Batch]={0} ", m.Batch));
                        sb.AppendLine(string.Format("  and [ChannelNo]='{0}' ", SqlText(m.ChannelNo)));
                        sb.AppendLine(" INSERT INTO [dbo].[t_MFG_WeighingRecord]");
                        sb.AppendLine("            ([WorkOrderNo]");
                        sb.AppendLine("            ,[ScaleNo]");
                        sb.AppendLine("            ,[StepNo] ");
                        sb.AppendLine("            ,[Batch] ");
                        sb.AppendLine("            ,[ChannelNo]");
                        sb.AppendLine("            ,[MaterialNo]");
                        sb.AppendLine("            ,[WeighingValue]");
                        sb.AppendLine("            ,[IsError]");
                        sb.AppendLine("            ,[IsValid]");
                        sb.AppendLine("            ,[op1]");
                        sb.AppendLine("            ,[WeighTime]");
                        sb.AppendLine("            ,[StartTime]");
                        sb.AppendLine("            ,[HighSpeedTime]");
                        sb.AppendLine("            ,[LowSpeedTime]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.StepNo));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ChannelNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.MaterialNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.WeighingValue));
                        // IsError is always 0 and IsValid always 1. op1 receives OperatorID, and
                        // WeighTime is the server's getdate(), not a client timestamp.
                        sb.AppendLine(string.Format("            ,{0} ", 0));
                        sb.AppendLine(string.Format("            ,{0} ", 1));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.OperatorID)));
                        sb.AppendLine("                          ,getdate() ");
                        // StartTime goes in as quoted text from its ToString form. HighSpeedTime
                        // and LowSpeedTime are written as bare values, so they must render as
                        // numbers.
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.StartTime)));
                        sb.AppendLine(string.Format("            ,{0} ", m.HighSpeedTime));
                        sb.AppendLine(string.Format("            ,{0} )", m.LowSpeedTime));
                        sb.AppendLine(" COMMIT TRAN  ");
                        sList.Add(sb.ToString());
                    }
                }
                else
                {
                    // Integrated mode uses [PMS].[dbo].[t_MFG_ZWeighingRecord]; the
                    // invalidate-then-insert order and per-script transaction are the same.
                    foreach (FormSystem.Model.AWS.WeighingRecordModel m in listWeighingRecordModels)
                    {
                        sb = new StringBuilder();

                        sb.AppendLine(" SET XACT_ABORT OFF  ");
                        sb.AppendLine(" BEGIN TRAN  ");
                        sb.AppendLine(" SET NOCOUNT ON;  ");
                        // This invalidating UPDATE matches only the five key columns, not Corp or
                        // MachineID.
                        sb.AppendLine(" UPDATE [PMS].[dbo].[t_MFG_ZWeighingRecord]");
                        sb.AppendLine("    SET [IsValid] = 0");
                        sb.AppendLine(string.Format("  WHERE [WorkOrderNo]='{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("  and [ScaleNo]='{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("  and [StepNo]={0} ", m.StepNo));
                        sb.AppendLine(string.Format("  and [Batch]={0} ", m.Batch));
                        sb.AppendLine(string.Format("  and [ChannelNo]='{0}' ", SqlText(m.ChannelNo)));
                        sb.AppendLine(" INSERT INTO [PMS].[dbo].[t_MFG_ZWeighingRecord]");
                        sb.AppendLine("            ([Corp]");
                        sb.AppendLine("            ,[MachineID]");
                        sb.AppendLine("            ,[WorkOrderNo]");
                        sb.AppendLine("            ,[ScaleNo]");
                        sb.AppendLine("            ,[StepNo] ");
                        sb.AppendLine("            ,[Batch] ");
                        sb.AppendLine("            ,[ChannelNo]");
                        sb.AppendLine("            ,[MaterialNo]");
                        sb.AppendLine("            ,[WeighingValue]");
                        sb.AppendLine("            ,[IsError]");
                        sb.AppendLine("            ,[IsValid]");
                        sb.AppendLine("            ,[op1]");
                        sb.AppendLine("            ,[WeighTime]");
                        sb.AppendLine("            ,[StartTime]");
                        sb.AppendLine("            ,[HighSpeedTime]");
                        sb.AppendLine("            ,[LowSpeedTime]) ");
                        sb.AppendLine("      VALUES");
                        // Corp and MachineID lead the value list to line up with the two extra
                        // leading columns. Both come from Common.Veltevex.
                        sb.AppendLine(string.Format("            ('{0}' ", Common.Veltevex.BU_Code));
                        sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.StepNo));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ChannelNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.MaterialNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.WeighingValue));
                        sb.AppendLine(string.Format("            ,{0} ", 0));
                        sb.AppendLine(string.Format("            ,{0} ", 1));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.OperatorID)));
                        sb.AppendLine("                          ,getdate() ");
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.StartTime)));
                        sb.AppendLine(string.Format("            ,{0} ", m.HighSpeedTime));
                        sb.AppendLine(string.Format("            ,{0} )", m.LowSpeedTime));
                        sb.AppendLine(" COMMIT TRAN  ");
                        sList.Add(sb.ToString());
                    }
                }
                // The Count check skips the database call for an empty list, leaving blReturn
                // false. A null list would already have thrown in the foreach.
                if (sList.Count>0)
                    blReturn = dbo.ExecuteSqlTran_1(sList);

                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }



        /// <summary>
        /// Replaces the completion row for a work order and batch. Earlier rows for that pair are
        /// marked invalid, then a new row with BatchWeight and the server time is inserted, all
        /// inside one BEGIN TRAN/COMMIT.
        /// </summary>
        public bool AddWorkOrderCompletion(FormSystem.Model.AWS.WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sb.AppendLine(" SET XACT_ABORT OFF  ");
                    sb.AppendLine(" BEGIN TRAN  ");
                    sb.AppendLine(" SET NOCOUNT ON;  ");
                    // Runs before the INSERT so that the new row is the only valid one for its
                    // WorkOrderNo and Batch afterwards.
                    sb.AppendLine(" UPDATE [dbo].[t_MFG_WorkOrderCompletionBarcode]");
                    sb.AppendLine("    SET  [IsValid] =0");
                    sb.AppendLine(string.Format("  WHERE [WorkOrderNo]='{0}' ", SqlText(workOrderCompletionModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("  and [Batch]={0} ", workOrderCompletionModel.Batch));
                    sb.AppendLine(" INSERT INTO [dbo].[t_MFG_WorkOrderCompletionBarcode]");
                    sb.AppendLine("            ([WorkOrderNo]");
                    sb.AppendLine("            ,[Batch]");
                    sb.AppendLine("            ,[BatchWeight]");
                    sb.AppendLine("            ,[ShiftGuid],[CreateTime]) ");
                    sb.AppendLine("      VALUES");
                    sb.AppendLine(string.Format("            ('{0}' ", SqlText(workOrderCompletionModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("            ,{0} ", workOrderCompletionModel.Batch));
                    sb.AppendLine(string.Format("            ,{0} ", workOrderCompletionModel.BatchWeight));
                    // ShiftGuid comes from a scalar subquery for the shift that is both default
                    // and in effect. With no such shift the column gets NULL. With more than one,
                    // SQL Server fails the statement because the subquery returns multiple values.
                    sb.AppendLine(" ,(select [Guid] from t_BAS_Shifts where IsDefault=1 and IsEffect=1)");
                    sb.AppendLine("            ,getdate()) ");
                    sb.AppendLine(" COMMIT TRAN  ");
                }
                else
                {
                    // Integrated mode has no ShiftGuid column. Corp and MachineID come from
                    // Common.Veltevex, and the invalidating UPDATE again matches only WorkOrderNo
                    // and Batch.
                    sb.AppendLine(" SET XACT_ABORT OFF  ");
                    sb.AppendLine(" BEGIN TRAN  ");
                    sb.AppendLine(" SET NOCOUNT ON;  ");
                    sb.AppendLine(" UPDATE [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode]");
                    sb.AppendLine("    SET  [IsValid] =0");
                    sb.AppendLine(string.Format("  WHERE [WorkOrderNo]='{0}' ", SqlText(workOrderCompletionModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("  and [Batch]={0} ", workOrderCompletionModel.Batch));
                    sb.AppendLine(" INSERT INTO [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode]");
                    sb.AppendLine("            ([Corp]");
                    sb.AppendLine("            ,[MachineID]");
                    sb.AppendLine("            ,[WorkOrderNo]");
                    sb.AppendLine("            ,[Batch]");
                    sb.AppendLine("            ,[BatchWeight],[CreateTime]) ");
                    sb.AppendLine("      VALUES");
                    sb.AppendLine(string.Format("            ('{0}' ", Common.Veltevex.BU_Code));
                    sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                    sb.AppendLine(string.Format("            ,'{0}' ", SqlText(workOrderCompletionModel.WorkOrderNo)));
                    sb.AppendLine(string.Format("            ,{0} ", workOrderCompletionModel.Batch));
                    sb.AppendLine(string.Format("            ,{0} ", workOrderCompletionModel.BatchWeight));
                    sb.AppendLine("            ,getdate()) ");
                    sb.AppendLine(" COMMIT TRAN  ");
                }

                // The success test is i != 0 rather than the > 0 used elsewhere, so a negative
                // value from ExecuteNonQuery also counts as success. The script sets NOCOUNT ON
                // before its UPDATE and INSERT.
                int i = dbo.ExecuteNonQuery(sb.ToString());
                if (i != 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Follows the invalidate-then-insert pattern of AddWeighingRecord, keyed on WorkOrderNo,
        /// Batch, StepNo and ScaleNo, and stores setting, weighed and rechecked values. All scripts
        /// go through ExecuteSqlTran_1. An empty list returns false without calling the database.
        /// </summary>
        public bool AddWeighingRecheckRecord(List<FormSystem.Model.AWS.WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            bool blReturn = false;
            try
            {
                ArrayList sList = new ArrayList();
                StringBuilder sb = new StringBuilder();

                if (!Common.Veltevex.IntegratedDbMode)
                {
                    foreach (FormSystem.Model.AWS.WeighingRecheckRecordModel m in listWeighingRecheckRecordModels)
                    {
                        // A new builder for each model, so each list entry holds exactly one
                        // script.
                        sb = new StringBuilder();

                        sb.AppendLine(" SET XACT_ABORT OFF  ");
                        sb.AppendLine(" BEGIN TRAN  ");
                        sb.AppendLine(" SET NOCOUNT ON;  ");
                        // The invalidation key has no ChannelNo, unlike AddWeighingRecord. After a
                        // script runs, one recheck per work order, batch, step and scale remains
                        // valid.
                        sb.AppendLine(" Update [t_MFG_WeighingRecheckRecord]");
                        sb.AppendLine(" set IsValid=0");
                        sb.AppendLine(string.Format(" where WorkOrderNo='{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format(" and Batch={0} ", m.Batch));
                        sb.AppendLine(string.Format(" and StepNo={0}", m.StepNo));
                        sb.AppendLine(string.Format(" and ScaleNo='{0}'", SqlText(m.ScaleNo)));
                        sb.AppendLine(" INSERT INTO [dbo].[t_MFG_WeighingRecheckRecord]");
                        sb.AppendLine("            ([WorkOrderNo]");
                        sb.AppendLine("            ,[ScaleNo]");
                        sb.AppendLine("            ,[StepNo]");
                        sb.AppendLine("            ,[Batch]");
                        sb.AppendLine("            ,[SettingValue]");
                        sb.AppendLine("            ,[WeighingValue]");
                        sb.AppendLine("            ,[RecheckingValue]");
                        sb.AppendLine("            ,[IsValid]");
                        sb.AppendLine("            ,[RecheckingTime]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.StepNo));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        // SettingValue, WeighingValue and RecheckingValue are formatted as bare
                        // numbers. RecheckingTime is filled by getdate() on the server.
                        sb.AppendLine(string.Format("            ,{0} ", m.SettingValue));
                        sb.AppendLine(string.Format("            ,{0} ", m.WeighingValue));
                        sb.AppendLine(string.Format("            ,{0} ", m.RecheckingValue));
                        sb.AppendLine("            ,1 ");
                        sb.AppendLine("            ,getdate()) ");
                        sb.AppendLine(" COMMIT TRAN  ");
                        sList.Add(sb.ToString());
                    }
                }
                else
                {
                    foreach (FormSystem.Model.AWS.WeighingRecheckRecordModel m in listWeighingRecheckRecordModels)
                    {
                        sb = new StringBuilder();

                        sb.AppendLine(" SET XACT_ABORT OFF  ");
                        sb.AppendLine(" BEGIN TRAN  ");
                        sb.AppendLine(" SET NOCOUNT ON;  ");
                        // Here the invalidation also matches Corp and MachineID, so rows written
                        // by other machines into PMS.[dbo].[t_MFG_WeighingRecheckRecord] stay
                        // valid.
                        sb.AppendLine(" Update PMS.[dbo].[t_MFG_WeighingRecheckRecord]");
                        sb.AppendLine(" set IsValid=0");
                        sb.AppendLine(string.Format(" where WorkOrderNo='{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format(" and Batch={0} ", m.Batch));
                        sb.AppendLine(string.Format(" and StepNo={0}", m.StepNo));
                        sb.AppendLine(string.Format(" and ScaleNo='{0}'", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                        sb.AppendLine(" INSERT INTO PMS.[dbo].[t_MFG_WeighingRecheckRecord]");
                        sb.AppendLine("            ([WorkOrderNo]");
                        sb.AppendLine("            ,[ScaleNo]");
                        sb.AppendLine("            ,[StepNo]");
                        sb.AppendLine("            ,[Batch]");
                        sb.AppendLine("            ,[SettingValue]");
                        sb.AppendLine("            ,[WeighingValue]");
                        sb.AppendLine("            ,[RecheckingValue]");
                        sb.AppendLine("            ,[IsValid]");
                        sb.AppendLine("            ,[RecheckingTime]");
                        sb.AppendLine("            ,[Corp],[MachineID]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.ScaleNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.StepNo));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        sb.AppendLine(string.Format("            ,{0} ", m.SettingValue));
                        sb.AppendLine(string.Format("            ,{0} ", m.WeighingValue));
                        sb.AppendLine(string.Format("            ,{0} ", m.RecheckingValue));
                        sb.AppendLine("            ,1 ");
                        sb.AppendLine("            ,getdate() ");
                        // Corp and MachineID close the value list, matching their place at the end
                        // of the column list above.
                        sb.AppendLine(string.Format("            ,'{0}',{1}) ", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                        sb.AppendLine(" COMMIT TRAN  ");
                        sList.Add(sb.ToString());
                    }
                }
                // Same empty-list rule as AddWeighingRecord: no scripts means no call and a false
                // result.
                if (sList.Count > 0)
                    blReturn = dbo.ExecuteSqlTran_1(sList);

                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Opens a man-hours entry in the MES linked server's PY_SFIS database. Earlier entries for
        /// the same Corp, MachineID, WorkOrderNo and Batch are marked invalid, then a new entry
        /// starts with BeginTime and EndTime both set to the server time. UpdateManHours later sets
        /// EndTime and recomputes Minutes. Only non-integrated mode with MESExist writes anything.
        /// </summary>
        public bool AddManHours(FormSystem.Model.AWS.ManHours manHours)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Stays 0 unless the insert branch runs, so every other mode combination reaches
                // the final test with 0 and returns false.
                int i=0;
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        // The count guard lets the UPDATE run only when matching rows exist. Every
                        // key value, Batch included, is compared as quoted text.
                        sb.AppendLine(" if((select count(1) from MES.[PY_SFIS].[dbo].[t_MFG_ManHours] ");
                        sb.AppendLine(string.Format("   where [Corp]='{0}' ", SqlText(manHours.Corp)));
                        sb.AppendLine(string.Format("   and [MachineID]='{0}' ", SqlText(manHours.MachineID)));
                        sb.AppendLine(string.Format("   and [WorkOrderNo]='{0}' ", SqlText(manHours.WorkOrderNo)));
                        sb.AppendLine(string.Format("   and [Batch]='{0}')>0) ", SqlText(manHours.Batch)));
                        sb.AppendLine(" begin ");
                        sb.AppendLine(" update MES.[PY_SFIS].[dbo].[t_MFG_ManHours] ");
                        sb.AppendLine(" set [IsValid]=0 ");
                        sb.AppendLine(string.Format("   where [Corp]='{0}' ", SqlText(manHours.Corp)));
                        sb.AppendLine(string.Format("   and [MachineID]='{0}' ", SqlText(manHours.MachineID)));
                        sb.AppendLine(string.Format("   and [WorkOrderNo]='{0}' ", SqlText(manHours.WorkOrderNo)));
                        sb.AppendLine(string.Format("   and [Batch]='{0}' ", SqlText(manHours.Batch)));
                        sb.AppendLine(" end ");

                        // Runs whether or not older entries existed, so each call adds exactly one
                        // new row.
                        sb.AppendLine(" INSERT INTO MES.[PY_SFIS].[dbo].[t_MFG_ManHours]");
                        sb.AppendLine("            ([Corp]");
                        sb.AppendLine("            ,[MachineID]");
                        sb.AppendLine("            ,[WorkOrderNo]");
                        sb.AppendLine("            ,[Batch]");
                        sb.AppendLine("            ,[GroupID]");
                        sb.AppendLine("            ,[BeginTime]");
                        sb.AppendLine("            ,[EndTime]");
                        sb.AppendLine("            ,[Minutes]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}' ", SqlText(manHours.Corp)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(manHours.MachineID)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(manHours.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(manHours.Batch)));
                        // GroupID is looked up in t_BAS_Lines by a LineCode equal to the model's
                        // MachineID. The inner ISNULL covers a NULL GroupID and the outer one
                        // covers a missing line, so both cases give 0.
                        sb.AppendLine("			,(select ISNULL((SELECT top 1 ISNULL([GroupID],0) ");
                        sb.AppendLine("			FROM MES.[PY_SFIS].[dbo].[t_BAS_Lines]");
                        sb.AppendLine(string.Format("			where LineCode='{0}'),0)) ", SqlText(manHours.MachineID)));
                        sb.AppendLine("            ,getdate()");
                        sb.AppendLine("            ,getdate()");
                        // Minutes starts as the fixed value 6; UpdateManHours overwrites it with
                        // the measured duration.
                        sb.AppendLine("            ,6) ");
                        i = dbo.ExecuteNonQuery(sb.ToString());
                    }
                    else
                    {

                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {

                    }
                    else
                    {

                    }
                }

                if (i > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Closes man-hours entries by setting EndTime to the server time and Minutes to the time
        /// elapsed since BeginTime. Returns true when ExecuteNonQuery's value is above zero.
        /// Outside non-integrated mode with MESExist, nothing runs and it returns false.
        /// </summary>
        public bool UpdateManHours(FormSystem.Model.AWS.ManHours manHours)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                int i = 0;
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        // Half a second is added to the elapsed seconds before dividing by 60.00.
                        // Example: a BeginTime 125 seconds ago gives (125 + 0.5) / 60.00 ≈ 2.09
                        // minutes. A NULL BeginTime falls back to now, giving 0.5 / 60 ≈ 0.008.
                        sb.AppendLine(" update  MES.[PY_SFIS].[dbo].[t_MFG_ManHours] set [EndTime]=getdate()" +
                            ",[Minutes]= (DATEDIFF(SECOND,ISNULL([BeginTime],getdate()),getdate())+0.5)/cast(60 as numeric(9,2))");
                        // The filter uses WorkOrderNo, Batch and MachineID but not Corp or
                        // IsValid. Entries that AddManHours marked invalid for the same key
                        // therefore receive the new EndTime and Minutes too.
                        sb.AppendLine(string.Format(" where WorkOrderNo='{0}' ", SqlText(manHours.WorkOrderNo)));
                        sb.AppendLine(string.Format(" and Batch='{0}'", SqlText(manHours.Batch)));
                        sb.AppendLine(string.Format(" and MachineID='{0}'", SqlText(manHours.MachineID)));
                        i = dbo.ExecuteNonQuery(sb.ToString());
                    }
                    else
                    {

                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {

                    }
                    else
                    {

                    }
                }
                if (i > 0) return true;
                else return false;
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one attribute row per model into a DataCollection table, with one
        /// ExecuteNonQuery call per row and no transaction around them. The returned counts are
        /// ignored, so the method returns true whenever no exception occurs.
        /// </summary>
        public bool AddDataCollection(List<FormSystem.Model.AWS.DataCollectionModel> listDataCollectionModels)
        {
            bool blReturn = true;
            try
            {
                StringBuilder sb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        // An empty list sends nothing and still returns true.
                        foreach (FormSystem.Model.AWS.DataCollectionModel m in listDataCollectionModels)
                        {
                            sb = new StringBuilder();
                            // Non-integrated mode writes through the MES linked server into
                            // PY_SFIS.
                            sb.AppendLine(" INSERT INTO MES.[PY_SFIS].[dbo].[DataCollection]");
                            sb.AppendLine("            ([WorkOrderNo]");
                            sb.AppendLine("            ,[Batch]");
                            sb.AppendLine("            ,[LineID]");
                            sb.AppendLine("            ,[MachineType]");
                            sb.AppendLine("            ,[AttributeID]");
                            sb.AppendLine("            ,[AttributeName]");
                            sb.AppendLine("            ,[AttributeValue]");
                            sb.AppendLine("            ,[CreateTime]) ");
                            sb.AppendLine("      VALUES");
                            sb.AppendLine(string.Format("            ('{0}' ", SqlText(m.WorkOrderNo)));
                            sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                            // LineID and MachineType both receive Common.Veltevex.MachineID; the
                            // model's own LineID and MachineType are not used here.
                            sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.AttributeID)));
                            sb.AppendLine(string.Format("            ,'{0}'  ", SqlText(m.AttributeName)));
                            sb.AppendLine(string.Format("            ,'{0}'  ", SqlText(m.AttributeValue)));
                            sb.AppendLine("            ,getdate()) ");
                            // Rows are sent one at a time. If one insert throws, the rows sent in
                            // earlier calls are not undone here and the rest of the list is
                            // skipped.
                            dbo.ExecuteNonQuery(sb.ToString());

                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {
                        foreach (FormSystem.Model.AWS.DataCollectionModel m in listDataCollectionModels)
                        {
                            sb = new StringBuilder();
                            // Integrated mode targets [PMS_DC].[dbo].[DataCollection] and adds
                            // Corp from Common.Veltevex as the first column.
                            sb.AppendLine(" INSERT INTO [PMS_DC].[dbo].[DataCollection]");
                            sb.AppendLine("            ([Corp]");
                            sb.AppendLine("            ,[WorkOrderNo]");
                            sb.AppendLine("            ,[Batch]");
                            sb.AppendLine("            ,[LineID]");
                            sb.AppendLine("            ,[MachineType]");
                            sb.AppendLine("            ,[AttributeID]");
                            sb.AppendLine("            ,[AttributeName]");
                            sb.AppendLine("            ,[AttributeValue]");
                            sb.AppendLine("            ,[CreateTime]) ");
                            sb.AppendLine("      VALUES");
                            sb.AppendLine(string.Format("            ('{0}' ", Common.Veltevex.BU_Code));
                            sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.WorkOrderNo)));
                            sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                            sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sb.AppendLine(string.Format("            ,{0} ", Common.Veltevex.MachineID));
                            sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.AttributeID)));
                            sb.AppendLine(string.Format("            ,'{0}'  ", SqlText(m.AttributeName)));
                            sb.AppendLine(string.Format("            ,'{0}'  ", SqlText(m.AttributeValue)));
                            sb.AppendLine("            ,getdate()) ");
                            dbo.ExecuteNonQuery(sb.ToString());

                        }
                    }
                    else
                    {
                    }
                }
                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Refreshes real-time attribute values in DataCollectionRealTime with one UPDATE per
        /// model, then writes the last model's batch number into the row whose AttributeID is
        /// 'Batch'. Only non-integrated mode with MESExist does anything, and the method returns
        /// true whenever nothing throws.
        /// </summary>
        public bool UpdateDataCollection(List<FormSystem.Model.AWS.DataCollectionModel> listDataCollectionModels)
        {
            bool blReturn = true;
            try
            {
                StringBuilder sb = new StringBuilder();
                // These are the values used when the list is empty. In that case the Batch row is
                // still updated, with value 0 under machine type M4 (1 + 3).
                int batch = 0;
                int machineType = 1;
                int lineID = 0;
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        foreach (FormSystem.Model.AWS.DataCollectionModel m in listDataCollectionModels)
                        {
                            // Overwritten on every pass, so after the loop they hold the last
                            // model's batch and machine type.
                            batch = m.Batch;
                            machineType = m.MachineType;
                            lineID = m.LineID;
                            sb = new StringBuilder();
                            // Updates existing rows only. A combination that matches no row
                            // changes nothing and raises no error, and the count is not checked.
                            sb.AppendLine(" update MES.[PY_SFIS].[dbo].[DataCollectionRealTime]");
                            sb.AppendLine(string.Format(" set [AttributeValue]='{0}' ", SqlText(m.AttributeValue)));
                            sb.AppendLine(" where DataType='RealTimeValue'");
                            sb.AppendLine(string.Format(" and [LineID]='{0}' ", Common.Veltevex.MachineID));
                            // The stored MachineType is 'M' followed by the model's MachineType
                            // plus 3; MachineType 1 selects rows tagged 'M4'. LineID is compared
                            // as quoted text against Common.Veltevex.MachineID.
                            sb.AppendLine(string.Format(" and MachineType='M{0}' ", m.MachineType + 3));
                            sb.AppendLine(string.Format(" and AttributeID='{0}' ", SqlText(m.AttributeID)));
                            dbo.ExecuteNonQuery(sb.ToString());
                        }
                        //当前机台号和批次号
                        sb = new StringBuilder();
                        // Runs once after the loop, so the batch and machine type it uses come
                        // from the last model in the list.
                        sb.AppendLine(" update MES.[PY_SFIS].[dbo].[DataCollectionRealTime]");
                        sb.AppendLine(string.Format(" set [AttributeValue]='{0}' ", batch));
                        sb.AppendLine(" where DataType='RealTimeValue'");
                        sb.AppendLine(string.Format(" and [LineID]='{0}' ", Common.Veltevex.MachineID));
                        sb.AppendLine(string.Format(" and MachineType='M{0}' ", machineType + 3));
                        sb.AppendLine(" and AttributeID='Batch' ");
                        dbo.ExecuteNonQuery(sb.ToString());
                    }
                    else
                    {

                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {

                    }
                    else
                    {

                    }
                }
                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the machine's state into the DataCollectionRealTime row with DataType
        /// 'MachineState' and AttributeID 'State'. Only non-integrated mode with MESExist does
        /// anything, and it returns true whenever nothing throws.
        /// </summary>
        public bool UpdateMachineState(FormSystem.Model.AWS.DataCollectionModel dataCollectionModel)
        {
            bool blReturn = true;
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine(" update MES.[PY_SFIS].[dbo].[DataCollectionRealTime]");
                        sb.AppendLine(string.Format(" set [AttributeValue]='{0}' ", SqlText(dataCollectionModel.AttributeValue)));
                        sb.AppendLine(" where DataType='MachineState'");
                        sb.AppendLine(string.Format(" and [LineID]='{0}' ", Common.Veltevex.MachineID));
                        // No offset is added here: MachineType 4 selects 'M4' directly, whereas
                        // UpdateDataCollection maps MachineType 1 to 'M4'.
                        sb.AppendLine(string.Format(" and MachineType='{0}' ", "M" + dataCollectionModel.MachineType.ToString()));
                        sb.AppendLine("and AttributeID='State' ");
                        dbo.ExecuteNonQuery(sb.ToString());
                    }
                    else
                    {

                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {

                    }
                    else
                    {

                    }
                }
                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Records only the first model's DischargeTemp as a 'DischargeTemp' row in
        /// t_MFG_WorkingDataCollection; later models in the list are ignored. An empty list writes
        /// nothing and still returns true. A null list makes FirstOrDefault throw
        /// ArgumentNullException, which is rethrown.
        /// </summary>
        public bool AddRubberTemperature(List<FormSystem.Model.AWS.DataCollectionModel> listDataCollectionModels)
        {
            bool blReturn = true;
            try
            {
                StringBuilder sb = new StringBuilder();
                // FirstOrDefault gives null for an empty list, which the check below turns into a
                // no-op.
                FormSystem.Model.AWS.DataCollectionModel m =listDataCollectionModels.FirstOrDefault();
                if (m != null)
                {
                    sb = new StringBuilder();
                    if (!Common.Veltevex.IntegratedDbMode)
                    {
                        // The table name is unqualified in both modes, so it resolves in the
                        // current database of the connection.
                        sb.AppendLine(" INSERT INTO  [t_MFG_WorkingDataCollection] ");
                        sb.AppendLine("            ([WorkOrderNo]");
                        sb.AppendLine("            ,[Batch]");
                        sb.AppendLine("            ,[DataType]");
                        sb.AppendLine("            ,[DataValue]");
                        sb.AppendLine("            ,[CreateTime]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        sb.AppendLine(",'DischargeTemp'");
                        // DischargeTemp goes into DataValue as a bare number; DataType is the
                        // fixed literal 'DischargeTemp'.
                        sb.AppendLine(string.Format("            ,{0} ", m.DischargeTemp));
                        sb.AppendLine("            ,getdate()) ");
                    }
                    else
                    {
                        // The integrated form adds Corp and MachineID from Common.Veltevex ahead
                        // of the same columns.
                        sb.AppendLine(" INSERT INTO [t_MFG_WorkingDataCollection]");
                        sb.AppendLine("            ([Corp],[MachineID]");
                        sb.AppendLine("            ,[WorkOrderNo]");
                        sb.AppendLine("            ,[Batch]");
                        sb.AppendLine("            ,[DataType]");
                        sb.AppendLine("            ,[DataValue]");
                        sb.AppendLine("            ,[CreateTime]) ");
                        sb.AppendLine("      VALUES");
                        sb.AppendLine(string.Format("            ('{0}',{1} ", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                        sb.AppendLine(string.Format("            ,'{0}' ", SqlText(m.WorkOrderNo)));
                        sb.AppendLine(string.Format("            ,{0} ", m.Batch));
                        sb.AppendLine(",'DischargeTemp'");
                        sb.AppendLine(string.Format("            ,{0} ", m.DischargeTemp));
                        sb.AppendLine("            ,getdate()) ");
                    }
                    dbo.ExecuteNonQuery(sb.ToString());
                }

                return blReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Queues an upload task named 'p_UploadWeighingDataToMES' with the work order, batch and
        /// machine as its three parameters, then calls D_Veltevex.ExecuteUploadTasks. Only
        /// non-integrated mode with MESExist does this. The method returns nothing, so failures
        /// surface only as exceptions.
        /// </summary>
        public void UploadWeighingRecord(FormSystem.Model.AWS.WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    if (Common.Veltevex.MESExist)
                    {
                        StringBuilder sbSql = new StringBuilder();
                        // All three parameters are stored as quoted text: Batch through ToString
                        // and MachineID as formatted from Common.Veltevex.
                        sbSql.AppendFormat("insert into t_SYS_UploadTasks(TaskCode,Parameter1,Parameter2,Parameter3) values('p_UploadWeighingDataToMES','{0}','{1}','{2}')", SqlText(workOrderCompletionModel.WorkOrderNo), workOrderCompletionModel.Batch.ToString(), Common.Veltevex.MachineID);
                        dbo.ExecuteNonQuery(sbSql.ToString());
                        // Called after the task insert has returned. The insert's count is not
                        // checked first.
                        FormSystem.DAL.CommonClass.D_Veltevex.ExecuteUploadTasks();
                    }
                    else
                    {

                    }
                }
                else
                {
                    if (Common.Veltevex.MESExist)
                    {

                    }
                    else
                    {

                    }
                }
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Builds one INSERT per calibration result into [AMMWS].[dbo].[t_MFG_AutoCheckScaleRecord]
        /// and sends them together to ExecuteSqlTran_1, whose result is discarded. The same table
        /// is used whatever IntegratedDbMode says. There is no count check, so an empty list still
        /// reaches ExecuteSqlTran_1.
        /// </summary>
        public void AddAutoCheckScaleRecord(List<FormSystem.Model.AutoCalibrateScaleModel> AutoCalibrateScaleModels)
        {
            try
            {
                ArrayList sList = new ArrayList();
                StringBuilder sb = new StringBuilder();
                sb = new StringBuilder();
                foreach (FormSystem.Model.AutoCalibrateScaleModel m in AutoCalibrateScaleModels)
                {
                    // One builder is reused. Clear empties it on each pass, and ToString has
                    // already copied the previous text into sList, so earlier entries stay intact.
                    sb.Clear();
                    sb.AppendLine(" insert into [AMMWS].[dbo].[t_MFG_AutoCheckScaleRecord]");
                    sb.AppendLine(" ([Corp],[MachineID],[CalibrateType],[ScaleNo],[Tolerance],[StandardValue],[RealValue],[StartTime],[EndTime],IsError)");
                    // CalibrateType, ScaleNo, Tolerance, SetValue and CalibrateRealValue are
                    // written bare, so each must render as a number. SetValue fills StandardValue
                    // and CalibrateRealValue fills RealValue. The start and end times are quoted
                    // from their ToString form, and IsError true becomes 1, false 0.
                    sb.AppendLine(string.Format(" values ('{0}',{1},{2},{3},{4},{5},{6},'{7}','{8}',{9}) "
                        , Common.Veltevex.BU_Code
                        , Common.Veltevex.MachineID
                        , m.CalibrateType
                        , m.ScaleNo
                        , m.Tolerance
                        , m.SetValue
                        , m.CalibrateRealValue
                        , m.CalibrateStartTime
                        , m.CalibrateEndTime
                        , m.IsError ? 1 : 0));
                    sList.Add(sb.ToString());
                }
                dbo.ExecuteSqlTran_1(sList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns calibration records whose EndTime lies strictly between From and To, optionally
        /// limited to one CalibrateType. A RecordNo column numbers the distinct end times.
        /// </summary>
        public DataTable GetAutoCheckScaleRecord(string CalibrateType,DateTime From, DateTime To)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Both bounds are formatted with Common.DateFormatConst.DBDateTimeFormat and
                // compared against EndTime as quoted literals.
                string dtFrom = From.ToString(Common.DateFormatConst.DBDateTimeFormat);
                string dtTo = To.ToString(Common.DateFormatConst.DBDateTimeFormat);
                // DENSE_RANK over EndTime gives equal end times equal numbers with no gaps: 10:00,
                // 10:00 and 10:05 become 1, 1 and 2. There is no outer ORDER BY, so the returned
                // row order is not guaranteed to follow RecordNo.
                sb.AppendLine(" select DENSE_RANK() OVER (ORDER BY [EndTime]) AS RecordNo,MachineID,cast(CalibrateType as varchar(10)) CalibrateType,[ScaleNo]");
                sb.AppendLine(" ,cast([Tolerance] as float) [Tolerance],cast([StandardValue] as float) [StandardValue] ,cast([RealValue] as float) [RealValue] ");
                // Style 20 renders EndTime as yyyy-mm-dd hh:mi:ss text, while StartTime keeps its
                // column type. Tolerance, StandardValue and RealValue are cast to float, and
                // CalibrateType to varchar(10).
                sb.AppendLine(" ,[StartTime],convert(varchar(20), [EndTime],20) [EndTime],IsError");
                sb.AppendLine(" FROM [AMMWS].[dbo].[t_MFG_AutoCheckScaleRecord]");
                // Both comparisons are strict, so records ending exactly at From or To are left
                // out.
                sb.AppendLine(string.Format(" where [EndTime]>'{0}' and [EndTime]<'{1}'", dtFrom,dtTo));
                // A null, empty or whitespace CalibrateType returns every type; otherwise the
                // value is compared as quoted text.
                if(!string.IsNullOrWhiteSpace(CalibrateType))
                    sb.AppendLine(string.Format(" and CalibrateType='{0}'", SqlText(CalibrateType)));
                // The DataTable from ExecuteDataTable is returned as is, with the column names and
                // aliases chosen in the SELECT.
                return dbo.ExecuteDataTable(sb.ToString());

            }
            catch
            {
                throw;
            }
        }
    }
}
