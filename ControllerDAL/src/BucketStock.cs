using dbHelper;
using System.Data;
using System.Text;

namespace ControllerDAL
{
    public class BucketStock
    {
        private DB dbo;
        public BucketStock()
        {
            this.dbo = new DB();
        }
        public BucketStock(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        public DataTable GetBucketStock()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("select t1.AreaNo,t1.BucketNo,t1.MaterialNo,t3.PartName,ISNULL(t2.Qty,0) as Qty,ISNULL(t2.Qty,0) Qty2 from t_BAS_Buckets t1 ");
                stringBuilder.AppendLine(" left join (select AreaNo,BucketNo,SUM(SignedQty) Qty from Tanks.LineInventory.dbo.t_BAS_BucketStock where Validflag=1 group by AreaNo,BucketNo) t2 ");
                stringBuilder.AppendLine(" on t1.AreaNo=t2.AreaNo and t1.BucketNo=t2.BucketNo left join t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo where t1.MaterialNo is not null and t1.MaterialNo<>'' order by AreaNo,BucketNo");
                return this.dbo.ExecuteDataTable(stringBuilder.ToString());
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetTanksAndQty(int MachineID, int Length)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" select  ChannelType,ChannelNo,BucketID ,t2.BucketNo,(Cast(t2.AreaNo as nvarchar) + '-' + t2.BucketNo) AreaNoBucketNo,t2.PlcBucketNo ");
                stringBuilder.AppendLine(" ,t2.MaterialNo, ISNULL(t3.Qty,0) Qty ");
                stringBuilder.AppendLine(" from t_BAS_MachineChannels  t1 ");
                stringBuilder.AppendLine(" left join t_BAS_Buckets t2 on t2.id = t1.BucketID ");
                stringBuilder.AppendLine(" left join (select AreaNo,BucketNo,SUM(SignedQty) Qty from Tanks.LineInventory.dbo.t_BAS_BucketStock where Validflag=1 group by AreaNo,BucketNo) t3 ");
                stringBuilder.AppendLine(" on t3.AreaNo=t2.AreaNo and t3.BucketNo=t2.BucketNo");
                stringBuilder.AppendLine(string.Format(" where MachineID='{0}' and (t2.MaterialNo is not null and t2.MaterialNo<>'') and t1.ChannelType <={1} ", MachineID, (Length)));
                stringBuilder.AppendLine(" order by ChannelType,CAST(ChannelNo AS int) ");
                return this.dbo.ExecuteDataTable(stringBuilder.ToString());
            }
            catch
            {
                throw;
            }
        }
    }
}
