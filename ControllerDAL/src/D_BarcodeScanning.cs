using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using dbHelper;
using ControllerModel;

namespace ControllerDAL
{
    public class D_BarcodeScanning
    {
        private DB dbo;
        public D_BarcodeScanning()
        {
            this.dbo = new DB();
        }
        public D_BarcodeScanning(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 是否有效的条码
        /// </summary>
        /// <param name="BarcodeNO"></param>
        /// <returns></returns>
        public List<BarcodeScanningModel> IsValidBarcode(string BarcodeNO, ref int ErrorNo, int MachineID, string ScaleType,
            string BarcodeCheckingType, bool MaterialNeedExpDate)
        {
            ErrorNo = 0;
            List<BarcodeScanningModel> bckno = new List<BarcodeScanningModel>();
            BarcodeScanningModel bcm = new BarcodeScanningModel();
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" select t1.BeUsed,t1.ExpirationDate,t2.BucketNo BucketNo2,ISNULL( t2.[PlcBucketNo] ,0) BucketNo,ISNULL(t3.ChannelType,0) ChannelType ");

                stringBuilder.AppendLine(" from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1");
                stringBuilder.AppendLine(" left join t_BAS_Buckets t2 on t1.MaterialNo=t2.MaterialNo");
                stringBuilder.AppendLine(" left join t_BAS_MachineChannels t3 on t3.BucketID = t2.id ");
                stringBuilder.AppendLine(string.Format(" and t3.MachineID ={0} and t3.ChannelType <= {1}",
                    MachineID, (ScaleType.Length)));
                stringBuilder.AppendFormat(" where t1.Barcode='{0}'", SqlText(BarcodeNO));
                DataTable dataTable = this.dbo.ExecuteDataTable(stringBuilder.ToString());
                if (dataTable.Rows.Count <= 0)
                {
                    //BarcodeNotFound;
                    ErrorNo = 91;
                }
                else if (int.Parse(dataTable.Rows[0]["BucketNo"].ToString()) == 0 || int.Parse(dataTable.Rows[0]["ChannelType"].ToString()) == 0)
                {
                    // NotMatchingWithMachine
                    ErrorNo = 92;
                }
                else if (dataTable.Rows[0]["BeUsed"].ToString().ToUpper() == "TRUE")
                {
                    if (BarcodeCheckingType == "2")
                    {
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            bcm = new BarcodeScanningModel();
                            int ChannelType = int.Parse(dr["ChannelType"].ToString());
                            if (ChannelType == 0) continue;
                            ChannelType = ScaleType.Substring(ChannelType - 1, 1) == "P" ? 1 : 3;

                            bcm.ChannelType = ChannelType;
                            bcm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                            bcm.BucketNo2 = dr["BucketNo2"].ToString();
                            bckno.Add(bcm);
                        }
                    }
                    else ErrorNo = 93; // BarcodeAlreadyUsed;
                }
                else if ((DateTime.Parse(dataTable.Rows[0]["ExpirationDate"].ToString())) < DateTime.Now)
                {
                    if (!MaterialNeedExpDate)
                    {
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            bcm = new BarcodeScanningModel();
                            int ChannelType = int.Parse(dr["ChannelType"].ToString());
                            if (ChannelType == 0) continue;
                            ChannelType = ScaleType.Substring(ChannelType - 1, 1) == "P" ? 1 : 3;
                            bcm.ChannelType = ChannelType;
                            bcm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                            bcm.BucketNo2 = dr["BucketNo2"].ToString();
                            bckno.Add(bcm);
                        }
                    }
                    else ErrorNo = 94;// BarcodeIsExpired;
                }
                else
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        bcm = new BarcodeScanningModel();
                        int ChannelType = int.Parse(dr["ChannelType"].ToString());
                        if (ChannelType == 0) continue;
                        ChannelType = ScaleType.Substring(ChannelType - 1, 1) == "P" ? 1 : 3;
                        bcm.ChannelType = ChannelType;
                        bcm.BucketNo = int.Parse(dr["BucketNo"].ToString());
                        bcm.BucketNo2 = dr["BucketNo2"].ToString();
                        bckno.Add(bcm);
                    }
                }
            }
            catch
            {
                throw;
            }
            return bckno;
        }

        public void AddAlarmLog(SysAlarmModel am)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("insert into t_SYS_AlarmLog(AlarmGroup,AlarmTime,AlarmCode,AlarmMsg,Notes) values('{0}',getdate(),'{1}','{2}','{3}')",
                    SqlText(am.AlarmGroup), SqlText(am.AlarmCode), SqlText(am.AlarmMsg), SqlText(am.AlarmNote));
                this.dbo.ExecuteNonQuery(stringBuilder.ToString());
            }
            catch
            {
                throw;
            }
        }

        public void AddBarcodeToBucket(MaterialBarcodeModel mbm, int MachineID)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(string.Format("select COUNT(Barcode) from Tanks.LineInventory.dbo.t_BAS_BucketStock where Barcode='{0}'", SqlText(mbm.Barcode)));

                int rowNum = int.Parse(this.dbo.ExecuteScalar(stringBuilder.ToString()).ToString());

                List<string> cmds = new List<string>();
                if (rowNum == 0)
                {
                    stringBuilder.Clear();

                    stringBuilder.AppendLine("insert into Tanks.LineInventory.dbo.t_BAS_BucketStock(MaterialNo,BucketNo,Qty,SignedQty,Barcode,op1,MachineID,AreaNo) select t1.MaterialNo,t2.BucketNo,UnitBarcodeWeight,UnitBarcodeWeight,Barcode,");
                    stringBuilder.AppendLine(string.Format("'{0}',{1},t2.AreaNo from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1 left join t_BAS_Buckets t2 on t1.MaterialNo=t2.MaterialNo  where Barcode='{2}' and BeUsed=0 and BucketNo='{3}'", SqlText(mbm.op1), MachineID, SqlText(mbm.Barcode), SqlText(mbm.BucketNo)));

                    this.dbo.ExecuteNonQuery(stringBuilder.ToString());

                    stringBuilder.Clear();
                    stringBuilder.AppendFormat("update Tanks.LineInventory.dbo.t_BAS_MaterialBarcode set BeUsed=1 where Barcode='{0}'",
                    SqlText(mbm.Barcode));
                    cmds.Add(stringBuilder.ToString());
                    this.dbo.ExecuteNonQuery(stringBuilder.ToString());
                }
                else
                {
                    stringBuilder.Clear();
                    stringBuilder.AppendFormat("update Tanks.LineInventory.dbo.t_BAS_BucketStock set Qty=ISNULL(Qty,0)+t1.UnitBarcodeWeight,SignedQty=ISNULL(SignedQty,0)+t1.UnitBarcodeWeight,Validflag=1 from Tanks.LineInventory.dbo.t_BAS_MaterialBarcode t1 where t_BAS_BucketStock.Barcode=t1.Barcode and t1.Barcode='{0}'",
                    SqlText(mbm.Barcode));
                    cmds.Add(stringBuilder.ToString());

                    this.dbo.ExecuteNonQuery(stringBuilder.ToString());
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
