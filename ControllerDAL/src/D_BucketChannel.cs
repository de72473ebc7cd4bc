using dbHelper;
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace ControllerDAL
{
    public class D_BucketChannel
    {
        private DB dbo;
        public D_BucketChannel()
        {
            this.dbo = new DB();
        }
        public D_BucketChannel(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        public DataSet GetBuckets()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" SELECT [id] ");
                stringBuilder.AppendLine("       ,[AreaNo] ");
                stringBuilder.AppendLine("       ,[BucketGroup] ");
                stringBuilder.AppendLine("       ,[BucketNo] ");
                stringBuilder.AppendLine("       ,[PlcBucketNo] ");
                stringBuilder.AppendLine("       ,[ChannelNum] ");
                stringBuilder.AppendLine("       ,[MaterialNo] ");
                stringBuilder.AppendLine("       ,[EditTime] ");
                stringBuilder.AppendLine("       ,[MaterialEditTime] ");
                stringBuilder.AppendLine("       ,[MesBinId] ");
                stringBuilder.AppendLine("   FROM [dbo].[t_BAS_Buckets] ");

                return this.dbo.Query(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool IsBasicDataChange()
        {
            bool bl = false;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" select ISNULL(t2.id,0) id ");
                stringBuilder.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_BasicDataChange t1");
                stringBuilder.AppendLine(" left join t_BAS_BasicDataChange t2");
                stringBuilder.AppendLine(" on t1.DataChangeGUID = t2.DataChangeGUID");
                object idExist = this.dbo.ExecuteScalar(stringBuilder.ToString());
                if (idExist == null || Convert.ToInt32(idExist) <= 0)
                {
                    bl = true;
                }

            }
            catch
            {
                throw;
            }
            return bl;
        }

        public bool UpdateBasicDataChange()
        {
            bool bl = false;
            try
            {
                if (int.Parse(this.dbo.ExecuteScalar("select COUNT(*) from t_BAS_BasicDataChange").ToString()) <= 0)
                {
                    this.dbo.ExecuteNonQuery("insert into t_BAS_BasicDataChange(DataChangeGUID) values('')");
                }
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" update t_BAS_BasicDataChange ");
                stringBuilder.AppendLine(string.Format(" set DataChangeGUID = '{0}' ", System.Guid.NewGuid().ToString("N")));
                int ln = this.dbo.ExecuteNonQuery(stringBuilder.ToString());
                if (ln > 0) bl = true;
            }
            catch
            {
                throw;
            }
            return bl;
        }

        public bool UpdateLocalBasicInformation()
        {
            bool isOk = false;
            try
            {
                ArrayList cmds = new ArrayList();
                StringBuilder stringBuilder = new StringBuilder();
                #region 原料信息

                stringBuilder.Clear();
                stringBuilder.AppendLine(" update t_BAS_Parts ");
                stringBuilder.AppendLine(" set t_BAS_Parts.PartName = t2.PartName ");
                
                stringBuilder.AppendLine(" ,t_BAS_Parts.UnitBarcodeWeight = t2.UnitBarcodeWeight ");
                stringBuilder.AppendLine(" ,t_BAS_Parts.UsefulLife=t2.UsefulLife ");
                stringBuilder.AppendLine(" ,t_BAS_Parts.EditTime = t2.EditTime ");
                stringBuilder.AppendLine(" from t_BAS_Parts t1,Tanks2.AMMWS.dbo.t_BAS_Parts t2 ");
                stringBuilder.AppendLine(" where t1.PartNo = t2.PartNo ");
                stringBuilder.AppendLine(" and t1.EditTime != t2.EditTime ");
                cmds.Add(stringBuilder.ToString());

                stringBuilder.Clear();
                stringBuilder.AppendLine(" insert into t_BAS_Parts ");
                stringBuilder.AppendLine(" ([PartNo],[PartName],[PartClass],[Units],[UnitBagWeight] ");
                stringBuilder.AppendLine(" ,[UnitBarcodeWeight],[BarcodeFormat],[UsefulLife],[Notes],[ValidFlag] ");
                stringBuilder.AppendLine(" ,[SafeStock],[Creator],[CreateTime],[Editor],[EditTime]) ");
                stringBuilder.AppendLine(" select  ");
                stringBuilder.AppendLine("  t1.[PartNo],t1.[PartName],t1.[PartClass],t1.[Units],t1.[UnitBagWeight] ");
                stringBuilder.AppendLine(" ,t1.[UnitBarcodeWeight],t1.[BarcodeFormat],t1.[UsefulLife],t1.[Notes],t1.[ValidFlag] ");
                stringBuilder.AppendLine(" ,t1.[SafeStock],t1.[Creator],t1.[CreateTime],t1.[Editor],t1.[EditTime] ");
                stringBuilder.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_Parts t1 ");
                stringBuilder.AppendLine(" left join t_BAS_Parts t2 ");
                stringBuilder.AppendLine(" on t1.PartNo = t2.PartNo ");
                stringBuilder.AppendLine(" where t2.PartNo is null ");
                stringBuilder.AppendLine(" order by t1.id");
                cmds.Add(stringBuilder.ToString());

                stringBuilder.Clear();
                stringBuilder.AppendLine(" delete t1  ");
                stringBuilder.AppendLine(" from t_BAS_Parts t1  ");
                stringBuilder.AppendLine(" left join Tanks2.AMMWS.dbo.t_BAS_Parts t2 ");
                stringBuilder.AppendLine(" on t1.PartNo = t2.PartNo");
                stringBuilder.AppendLine(" where t2.PartNo is null");
                cmds.Add(stringBuilder.ToString());
                #endregion

                #region 料仓与物料对应关系

                stringBuilder.Clear();
                stringBuilder.AppendLine(" update t_BAS_Buckets ");
                stringBuilder.AppendLine(" set t_BAS_Buckets.BucketGroup = t2.BucketGroup ");
                stringBuilder.AppendLine(" ,t_BAS_Buckets.PlcBucketNo = t2.PlcBucketNo ");
                stringBuilder.AppendLine(" ,t_BAS_Buckets.MaterialNo=t2.MaterialNo ");
                stringBuilder.AppendLine(" ,t_BAS_Buckets.ChannelNum=t2.ChannelNum ");
                stringBuilder.AppendLine(" ,t_BAS_Buckets.EditTime = t2.EditTime ");
                stringBuilder.AppendLine(" ,t_BAS_Buckets.MaterialEditTime = t2.MaterialEditTime ");
                stringBuilder.AppendLine(" from t_BAS_Buckets t1,Tanks2.AMMWS.dbo.t_BAS_Buckets t2 ");
                stringBuilder.AppendLine(" where t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                stringBuilder.AppendLine(" and t1.MaterialEditTime != t2.MaterialEditTime ");
                cmds.Add(stringBuilder.ToString());

                stringBuilder.Clear();
                stringBuilder.AppendLine(" insert into t_BAS_Buckets ");
                stringBuilder.AppendLine(" ([AreaNo],[BucketGroup],[BucketNo],[PlcBucketNo],[MaterialNo],[EditTime],[MaterialEditTime],ChannelNum) ");
                stringBuilder.AppendLine(" select  ");
                stringBuilder.AppendLine("  t1.[AreaNo],t1.[BucketGroup],t1.[BucketNo],t1.[PlcBucketNo],t1.[MaterialNo],t1.[EditTime],t1.[MaterialEditTime],t1.[ChannelNum] ");
                stringBuilder.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_Buckets t1 ");
                stringBuilder.AppendLine(" left join t_BAS_Buckets t2 ");
                stringBuilder.AppendLine(" on t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                stringBuilder.AppendLine(" where t2.BucketNo is null ");
                stringBuilder.AppendLine(" order by t1.id");
                cmds.Add(stringBuilder.ToString());

                stringBuilder.Clear();
                stringBuilder.AppendLine(" delete t1  ");
                stringBuilder.AppendLine(" from t_BAS_Buckets t1 ");
                stringBuilder.AppendLine(" left join Tanks2.AMMWS.dbo.t_BAS_Buckets t2 ");
                stringBuilder.AppendLine(" on t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                stringBuilder.AppendLine(" where t2.BucketNo is null ");
                cmds.Add(stringBuilder.ToString());
                #endregion

                isOk = this.dbo.ExecuteSqlTran_1(cmds);
            }
            catch { throw; }
            return isOk;
        }
    }
}
