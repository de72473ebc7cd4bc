using dbHelper;
using System;
using System.Data;
using System.Text;

namespace ControllerDAL
{
    public class MaterialAndBucket
    {
        private DB dbo;
        public MaterialAndBucket()
        {
            this.dbo = new DB();
        }
        public MaterialAndBucket(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 查询料仓和原料条码记录
        /// </summary>
        /// <returns>料仓和原料条码记录</returns>
        public DataSet GetMaterialBuckets()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" SELECT ");
                stringBuilder.AppendLine(" 	 l.[Corp] ");
                stringBuilder.AppendLine(" 	,l.[MachineID] ");
                stringBuilder.AppendLine(" 	,l.[MachineCode] ");
                stringBuilder.AppendLine(" 	,l.[BucketGroup] ");
                stringBuilder.AppendLine(" 	,l.[BucketNo] ");
                stringBuilder.AppendLine(" 	,l.[PartNo] ");
                stringBuilder.AppendLine(" 	,p.[PartName] ");
                stringBuilder.AppendLine(" FROM [dbo].[t_BAS_Buckets] l ");
                stringBuilder.AppendLine(" LEFT JOIN t_BAS_Parts p ON l.PartNo = p.PartNo");
                return this.dbo.Query(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询料仓和料仓数量记录
        /// </summary>
        /// <returns>料仓和料仓数量记录</returns>
        public DataSet GetBucketsQty()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" SELECT l.ChannelNo as [BucketNo],SUM(ISNULL(r.[SignedQty],0)) as Qty ");
                stringBuilder.AppendLine(" FROM [dbo].[t_BAS_MachineChannels] l ");
                stringBuilder.AppendLine(" left join  ");
                stringBuilder.AppendLine(" (select [BucketNo],SUM(ISNULL([SignedQty],0))*1000 as [SignedQty]   ");//这里*1000是由于创建接口时PLC特意追加的功能
                stringBuilder.AppendLine(" from [dbo].[t_BAS_BucketStock] where Validflag=1 group by [BucketNo]) r  ");
                stringBuilder.AppendLine(" on l.ChannelNo=r.[BucketNo] ");
                stringBuilder.AppendLine(" group by l.ChannelNo ");
                return this.dbo.Query(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetBucketNoForManualMode(string MachineID, int ChannelType, int ChannelNo)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" select ISNULL(AreaNo,0)-1 AreaNo ");
                stringBuilder.AppendLine(" ,ISNULL(PlcBucketNo,0) PlcBucketNo  ");
                stringBuilder.AppendLine(" ,cast(BucketNo as nvarchar)+'_('+ cast(BucketNo as nvarchar) +'_'+ cast(BucketChannel as nvarchar)+')' BucketChannel ");
                stringBuilder.AppendLine(" ,SharedPipeline");
                stringBuilder.AppendLine(" from t_BAS_MachineChannels t1 left join t_BAS_Buckets t2 on t1.BucketID=t2.id ");
                stringBuilder.AppendFormat(" where MachineID='{0}' and ChannelType={1} and ChannelNo={2}",
                    SqlText(MachineID), ChannelType, ChannelNo);
                return this.dbo.ExecuteDataTable(stringBuilder.ToString());
            }
            catch
            {
                throw;
            }
        }

        public DataSet GetMachineChannels(int MachineID)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" SELECT    ");
                stringBuilder.AppendLine("        l.[MachineID] ");
                stringBuilder.AppendLine("       ,l.[ChannelType] ");
                stringBuilder.AppendLine("       ,l.[ChannelNo]  ");
                stringBuilder.AppendLine("       ,l.[IsEnabled] ");
                stringBuilder.AppendLine("       ,ISNULL((r.AreaNo-1),0) AreaNo");
                stringBuilder.AppendLine(" 	  ,ISNULL(r.PlcBucketNo,0) PlcBucketNo ");
                stringBuilder.AppendLine(" 	  ,ISNULL(r.BucketNo,'') BucketNo ");
                stringBuilder.AppendLine(" 	  ,ISNULL(r.MaterialNo,'') MaterialNo ");
                stringBuilder.AppendLine("   FROM [t_BAS_MachineChannels] l ");
                stringBuilder.AppendLine("   left join [t_BAS_Buckets] r ");
                stringBuilder.AppendLine("   on l.BucketID=r.id ");
                stringBuilder.AppendLine(string.Format("   where l.MachineID={0} ", MachineID));
                return this.dbo.Query(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
