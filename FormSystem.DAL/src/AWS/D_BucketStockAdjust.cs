/*
 * Reads bucket stock levels and records stock adjustments in the LineInventory database.
 * Veltevex.IntegratedDbMode chooses where the tables live. When the flag is false, the stock
 * tables are reached through the Tanks linked server. When it is true, they are addressed
 * directly, and rows are read or written with MachineID 0. Stock is never stored as a total: it is
 * the sum of SignedQty over valid rows, so each adjustment adds a signed row that moves that sum.
 */
using System.Collections.Generic;
using System.Data;
using System;
using System.Text;
using FormSystem.Model;
using FormSystem.DAL.CommonClass;
using Common;
namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// 庫存調整賬務
    /// </summary>
    public class D_BucketStockAdjust
    {
        dbHelper.DB _db;
        public D_BucketStockAdjust()
        {
            _db = new dbHelper.DB();
        }
        public D_BucketStockAdjust(string connectionString)
        {
            _db = new dbHelper.DB(connectionString);
        }

        /// <summary>
        /// Doubles single quotes so text stays inside its quoted literal; null returns null and is
        /// written as an empty literal.
        /// </summary>
        private static string SqlText(object value)
        {
            if (value == null)
                return null;
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 獲取貨舖庫存
        /// </summary>
        /// <returns></returns>
        public DataTable GetBucketStock()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    // The left joins keep every bucket that has a material, even one with no valid
                    // stock rows, which then shows Qty 0. PartName is null when the part is absent
                    // from t_BAS_Parts, and Qty2 repeats Qty.
                    strSql.AppendLine("select t1.AreaNo,t1.BucketNo,t1.MaterialNo,t3.PartName,ISNULL(t2.Qty,0) as Qty,ISNULL(t2.Qty,0) Qty2 from t_BAS_Buckets t1 ");
                    strSql.AppendLine(" left join (select AreaNo,BucketNo,SUM(SignedQty) Qty from Tanks.LineInventory.dbo.t_BAS_BucketStock where Validflag=1 group by AreaNo,BucketNo) t2 ");
                    strSql.AppendLine(" on t1.AreaNo=t2.AreaNo and t1.BucketNo=t2.BucketNo left join t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo where t1.MaterialNo is not null and t1.MaterialNo<>'' order by AreaNo,BucketNo");
                }
                else
                {
                    strSql.AppendLine("select t1.AreaNo,t1.BucketNo,t1.MaterialNo,t3.PartName,ISNULL(t2.Qty,0) as Qty,ISNULL(t2.Qty,0) Qty2 from [LineInventory].[dbo].t_BAS_Buckets t1 ");
                    // In integrated mode only rows with MachineID 0 count toward the total.
                    strSql.AppendLine(" left join (select AreaNo,BucketNo,SUM(SignedQty) Qty from LineInventory.dbo.t_BAS_BucketStock where MachineID=0 and Validflag=1 group by AreaNo,BucketNo) t2 ");
                    strSql.AppendLine(" on t1.AreaNo=t2.AreaNo and t1.BucketNo=t2.BucketNo left join t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo where t1.MaterialNo is not null and t1.MaterialNo<>'' order by AreaNo,BucketNo");
                }
                return _db.ExecuteDataTable(strSql.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 保存庫存調整數據
        /// </summary>
        /// <param name="lt"></param>
        public void SaveBucketStockAdjustment(List<BucketStockAdjustmentModel> lt)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Each model runs two separate statements: the adjustment record, then a stock
                // row. That row's SignedQty is +Qty when AdjustFlag is 1 and -Qty for any other
                // flag, e.g. Qty 5 adds 5 with flag 1 and subtracts 5 with flag 0. The second
                // insert binds its six values to @p0 to @p5 in order, with MachineID 0 in
                // integrated mode and null otherwise. An empty list does nothing.
                foreach (BucketStockAdjustmentModel model in lt)
                {
                    if (!Veltevex.IntegratedDbMode)
                    {
                        // Qty, AdjustFlag and AreaNo are written unquoted as numbers; MaterialNo
                        // and BucketNo are written as quoted text.
                        strSql.AppendFormat("Insert into Tanks.LineInventory.dbo.t_BAS_BucketStockAdjustment(MaterialNo,BucketNo,Qty,AdjustFlag,AreaNo) VALUES('{0}','{1}',{2},{3},{4})", SqlText(model.MaterialNo), SqlText(model.BucketNo), model.Qty, model.AdjustFlag, model.AreaNo);
                    }
                    else
                    {
                        strSql.AppendFormat("Insert into LineInventory.dbo.t_BAS_BucketStockAdjustment(MachineID,MaterialNo,BucketNo,Qty,AdjustFlag,AreaNo) VALUES(0,'{0}','{1}',{2},{3},{4})", SqlText(model.MaterialNo), SqlText(model.BucketNo), model.Qty, model.AdjustFlag, model.AreaNo);
                    }
                    _db.ExecuteNonQuery(strSql.ToString());
                    // Cleared after execution so the next model's AppendFormat starts from an
                    // empty builder.
                    strSql.Clear();
                    //调整记入料桶库存（增加为正、减少为负）：库存即有效库存行 SignedQty 之和
                    _db.ExecuteNonQuery(string.Format("Insert into {0}LineInventory.dbo.t_BAS_BucketStock(MachineID,MaterialNo,BucketNo,Qty,SignedQty,AreaNo) VALUES(@p0,@p1,@p2,@p3,@p4,@p5)", Veltevex.IntegratedDbMode ? string.Empty : "Tanks."),
                        Veltevex.IntegratedDbMode ? (object)0 : null, model.MaterialNo, model.BucketNo, model.Qty, model.AdjustFlag == 1 ? model.Qty : -model.Qty, model.AreaNo);
                }
            }
            catch
            {
                throw;
            }
        }

    }
}
