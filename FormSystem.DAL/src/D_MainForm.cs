/*
 * Data access for the main weighing screen: bulk-replacing tables from a DataTable, checking a
 * scanned material barcode against buckets and machine channels, logging alarms, returning a
 * barcode's weight to bucket stock, reading database file sizes and loading or saving
 * per-work-order weighing parameters. Machine-specific values such as MachineID, BU_Code,
 * ScaleType and the checking switches come from static members of Veltevex. Most queries are built
 * as text, with string values passed through SqlText to double single quotes; the work-order
 * methods pass values as @p0-style parameters to DB instead.
 */
using System;
using System.Data;
using dbHelper;
using System.Text;
using Common;
using System.Collections.Generic;
using FormSystem.Model;

namespace FormSystem.DAL {
    public class D_MainForm {

        /// <summary>
        /// Each instance owns one DB object chosen by the constructor, and every method below uses
        /// it.
        /// </summary>
        private DB _db = null;

        public D_MainForm() {
            _db = new DB();
        }

        public D_MainForm(string connectionString) {
            _db = new DB(connectionString);
        }

        /// <summary>
        /// 批量插入数据到数据库
        /// </summary>
        /// <param name="TableName">表名,是需要向其复制数据的表的名称</param>
        /// <param name="dt">需要插入的本地DataTable</param>
        /// <param name="sql">sql中用于查询对应插入目标表结构的语句，可以查询空数据的语句或者完整查询语句</param>
        public void SaveDataTableToDB(string TableName, DataTable dt,string sql = "",bool DeleteByMachineID=false) {
            try {                
                StringBuilder sb = new StringBuilder();
                // Without DeleteByMachineID the whole table is emptied; with it only this
                // machine's rows for the current Corp value are removed, leaving other machines'
                // data in place.
                if (!DeleteByMachineID) {
                    sb.AppendFormat("truncate table {0}", TableName);
                    _db.ExecuteNonQuery(sb.ToString());
                }
                else {
                    sb.AppendFormat("delete from {0} where MachineID={1} and Corp='{2}'",
                        TableName, Veltevex.MachineID, Veltevex.BU_Code);
                    _db.ExecuteNonQuery(sb.ToString());
                }
                if (string.IsNullOrEmpty(sql)) {
                    // "where 1=0" returns no rows but gives the column layout of TableName, which
                    // DB.SaveDataTableToDB uses as the target structure for the rows of dt.
                    _db.SaveDataTableToDB(string.Format("select * from {0} where 1=0", TableName), dt);
                }
                else {
                    _db.SaveDataTableToDB(sql, dt);
                }
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// 测试数据库连接是否可用
        /// </summary>
        public void TestDBConn() {
            try {
                _db.TestDBConn();
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// 条码是否正确
        /// </summary>
        /// <param name="BarcodeNO"></param>
        /// <param name="ErrorNo">WeightingError程序中文枚举错误代码,返回0时正常</param>
        /// <returns></returns>
        public List<BarcodeScanningModel> IsValidBarcode(string BarcodeNO,ref int ErrorNo) {
            // ErrorNo is reset first so that 0 means success; codes 91 to 94 mark not found, no
            // bucket or channel, already used and expired, and in those cases the returned list is
            // empty.
            ErrorNo = 0;
            List<BarcodeScanningModel> bsmList = new List<BarcodeScanningModel>();
            BarcodeScanningModel bsm = new BarcodeScanningModel();
            try {                
                StringBuilder sb = new StringBuilder();
                // One row per matching channel; ISNULL gives 0 for BucketNo or ChannelType when
                // the material has no bucket or no channel on this machine.
                sb.AppendLine(" select t1.BeUsed,t1.ExpirationDate,ISNULL( t2.[PlcBucketNo] ,0) BucketNo,ISNULL(t3.ChannelType,0) ChannelType ");
                sb.AppendLine(" from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1");
                sb.AppendLine(" left join t_BAS_Buckets t2 on t1.MaterialNo=t2.MaterialNo");
                sb.AppendLine(" left join t_BAS_MachineChannels t3 on t3.BucketID = t2.id ");
                // Limiting ChannelType to the length of ScaleType keeps the later Substring(ct -
                // 1, 1) within range for every positive ct.
                sb.AppendLine(string.Format(" and t3.MachineID ={0} and t3.ChannelType <= {1}", Veltevex.MachineID,Veltevex.ScaleType.Length));
                sb.AppendFormat(" where t1.Barcode='{0}'",SqlText(BarcodeNO));

                DataTable dt = _db.ExecuteDataTable(sb.ToString());
                // No row means the barcode is unknown in the material barcode table.
                if(dt.Rows.Count<=0) {
                    ErrorNo = 91;
                }
                else if(int.Parse( dt.Rows[0]["BucketNo"].ToString())==0 || int.Parse(dt.Rows[0]["ChannelType"].ToString())==0) {
                    ErrorNo = 92;
                }
                else if(dt.Rows[0]["BeUsed"].ToString().ToUpper()=="TRUE") {
                    // A used barcode is still accepted only when BarcodeCheckingType is "2";
                    // otherwise it yields 93.
                    if(Veltevex.BarcodeCheckingType=="2") {
                        foreach (DataRow dr in dt.Rows) {
                            bsm = new BarcodeScanningModel();
                            int ct = int.Parse(dr["ChannelType"].ToString());
                            if (ct == 0) continue;
                            // The channel type is the 1-based position in ScaleType: 'P' there
                            // maps to 1, any other letter to 3. Example: ScaleType "PW" and ct 2
                            // gives 'W', so ChannelType 3.
                            ct = Veltevex.ScaleType.Substring(ct-1, 1) == "P" ? 1 : 3;
                            bsm.ChannelType = ct;
                            bsm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                            bsmList.Add(bsm);
                        } 
                    }
                    else ErrorNo = 93;
                }
                else if(DateTime.Parse(dt.Rows[0]["ExpirationDate"].ToString())<DateTime.Now) {
                    // An expired barcode passes only when MaterialNeedExpDate is false; otherwise
                    // ErrorNo is 94.
                    if(!Veltevex.MaterialNeedExpDate) {
                        foreach (DataRow dr in dt.Rows) {
                            bsm = new BarcodeScanningModel();
                            int ct = int.Parse(dr["ChannelType"].ToString());
                            if (ct == 0) continue;
                            ct = Veltevex.ScaleType.Substring(ct - 1, 1) == "P" ? 1 : 3;
                            bsm.ChannelType = ct;
                            bsm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                            bsmList.Add(bsm);
                        } 
                    }
                    else ErrorNo = 94;
                }
                else {
                    // Normal path: every row with a non-zero channel becomes one result entry, so
                    // one barcode can map to several buckets or channels.
                    foreach (DataRow dr in dt.Rows) {
                        bsm = new BarcodeScanningModel();
                        int ct = int.Parse(dr["ChannelType"].ToString());
                        if (ct == 0) continue;
                        ct = Veltevex.ScaleType.Substring(ct - 1, 1) == "P" ? 1 : 3;
                        bsm.ChannelType = ct;
                        bsm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                        bsmList.Add(bsm);
                    }                     
                }
            }
            catch {
                throw;
            }
            return bsmList;
        }

        /// <summary>
        /// 添加报警日志
        /// </summary>
        /// <param name="am"></param>
        public void AddAlarmLog(AlarmModel am) {
            try {
                StringBuilder sb = new StringBuilder();
                // getdate() stamps the alarm with the database server's time rather than the
                // client's.
                sb.AppendFormat("insert into t_SYS_AlarmLog(AlarmGroup,AlarmTime,AlarmCode,AlarmMsg,Notes) values('{0}',getdate(),'{1}','{2}','{3}')",
                    SqlText(am.AlarmGroup),SqlText(am.AlarmCode),SqlText(am.AlarmMsg),SqlText(am.AlarmNote));
                _db.ExecuteNonQuery(sb.ToString());
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// 反修时，将条码添加到料仓库存
        /// </summary>
        /// <param name="mbm"></param>
        public void AddBarcodeToBucket(MaterialBarcodeModel mbm) {
            try {
                //修改库存数据库
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("select COUNT(Barcode) from Tanks.LineInventory.dbo.t_BAS_BucketStock where Barcode='{0}'",SqlText(mbm.Barcode)));
                // The count decides between creating a stock row for the barcode and adding to the
                // existing one.
                int link = int.Parse(_db.ExecuteScalar(sb.ToString()).ToString());
                List<string> tranSqlArray = new List<string>();
                if (link==0) {
                    sb.Clear();
                    // Creates the stock row only if the barcode is still unused (BeUsed=0) and its
                    // material sits in the requested bucket; Qty and SignedQty both start at the
                    // barcode's unit weight, and then the barcode is marked used.
                    sb.AppendLine("insert into Tanks.LineInventory.dbo.t_BAS_BucketStock(MaterialNo,BucketNo,Qty,SignedQty,Barcode,op1,MachineID,AreaNo) select t1.MaterialNo,t2.BucketNo,UnitBarcodeWeight,UnitBarcodeWeight,Barcode,");
                    sb.AppendLine(string.Format("'{0}',{1},t2.AreaNo from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1 left join t_BAS_Buckets t2 on t1.MaterialNo=t2.MaterialNo  where Barcode='{2}' and BeUsed=0 and BucketNo='{3}'",
                        SqlText(mbm.op1), Veltevex.MachineID, SqlText(mbm.Barcode), SqlText(mbm.BucketNo)));
                    _db.ExecuteNonQuery(sb.ToString());

                    sb.Clear();
                    sb.AppendFormat("update Tanks.LineInventory.dbo.t_BAS_MaterialBarcode set BeUsed=1 where Barcode='{0}'", SqlText(mbm.Barcode));
                    tranSqlArray.Add(sb.ToString());
                    _db.ExecuteNonQuery(sb.ToString());

                }
                else {
                    sb.Clear();
                    // For a barcode already in stock, both quantities grow by its unit weight (a
                    // missing quantity counts as 0) and the row is marked valid again. Example:
                    // Qty 20 with unit weight 25 becomes 45.
                    sb.AppendFormat("update Tanks.LineInventory.dbo.t_BAS_BucketStock set Qty=ISNULL(Qty,0)+t1.UnitBarcodeWeight,SignedQty=ISNULL(SignedQty,0)+t1.UnitBarcodeWeight,Validflag=1 from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1 where t_BAS_BucketStock.Barcode=t1.Barcode and t1.Barcode='{0}'", SqlText(mbm.Barcode));
                    tranSqlArray.Add(sb.ToString());
                    _db.ExecuteNonQuery(sb.ToString());
                }
            }
            catch {
                throw;
            }
        }

        public DataTable getAMMWSSize()
        {
            try
            {
                DataTable dt;
                StringBuilder sb = new StringBuilder();
                // sysfiles sizes are counted in 8 KB pages, so size * 8192 / 1024 / 1024 gives
                // megabytes. Example: 1280 pages give 10 MB.
                sb.AppendLine("select name, convert(float,size) * (8192.0/1024.0)/1024. size  from AMMWS.dbo.sysfiles");
                dt = _db.ExecuteDataTable(sb.ToString());
                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value) {
            // Doubles each single quote so the value stays inside a quoted SQL literal; null
            // becomes an empty string. Example: a'b becomes a''b.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

            /// <summary>
        /// 工单的称量参数（工单配方明细及物料名称）
        /// </summary>
        public DataTable GetWorkingParameter(string WorkOrderNo) {
            // Joins formula detail lines to their work order and part names; when IntegratedDbMode
            // is set, part names are read from the LineInventory database. Rows come back ordered
            // by scale, then step.
            return _db.ExecuteDataTable("select t1.id,t2.FormulaGUID,t1.WorkOrderNo,t1.ScaleNo,t1.StepNo,t1.MaterialNo,t3.PartName,t1.MaterialWeight,t1.Speed1,t1.DropDiff,t1.Tolerance,t1.Inch"
                + " from t_MFG_WorkOrderFormula t1 join t_MFG_WorkOrder t2 on t1.WorkOrderNo=t2.WorkOrderNo"
                + " left join " + (Veltevex.IntegratedDbMode ? "LineInventory.dbo." : "") + "t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo"
                + " where t1.WorkOrderNo=@p0 order by t1.ScaleNo,t1.StepNo", WorkOrderNo);
        }

        /// <summary>
        /// 保存称量参数：工单配方明细，及配方中同物料同步骤的明细
        /// </summary>
        public void UpdateWorkingParameter(List<FormSystem.Model.AWS.FormulaEntryModel> list) {
            foreach (FormSystem.Model.AWS.FormulaEntryModel m in list) {
                // For each entry, the work order's own line is updated by id, and then the same
                // four values are copied to master formula lines with the same MFormulaGUID,
                // MaterialNo and StepNo, so later work orders from that formula inherit them.
                _db.ExecuteNonQuery("update t_MFG_WorkOrderFormula set Speed1=@p0,DropDiff=@p1,Tolerance=@p2,Inch=@p3 where id=@p4",
                    m.Speed1, m.DropDiff, m.Tolerance, m.Inch, m.id);
                _db.ExecuteNonQuery("update t_MFG_FormulaEntry set Speed1=@p0,DropDiff=@p1,Tolerance=@p2,Inch=@p3 where MFormulaGUID=@p4 and MaterialNo=@p5 and StepNo=@p6",
                    m.Speed1, m.DropDiff, m.Tolerance, m.Inch, m.MFormulaGUID, m.MaterialNo, m.StepNo);
            }
        }

    }
}
