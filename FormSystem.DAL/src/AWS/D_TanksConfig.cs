/*
 * Handles data access for material tanks (t_BAS_Buckets), the machine's channel slots that point
 * at them (t_BAS_MachineChannels), parts, and the multi-tank choice table. Many queries come in
 * two forms: plain table names for a standalone database, or names qualified with
 * LineInventory.dbo. plus a Corp filter when Veltevex.IntegratedDbMode is set. The Prefix property
 * makes that switch for the later members. Channels link to buckets by BucketID and buckets link
 * to parts by MaterialNo; SaveChannels recomputes IsEnabled from these links after saving grid
 * edits. Older methods embed escaped text through SqlText, while newer ones pass values as @p0,
 * @p1... arguments.
 */
using System;
using System.Text;
using System.Data;
using FormSystem.Model;
using FormSystem.Model.AWS;
using Common;

namespace FormSystem.DAL.AWS
{
    public class D_TanksConfig
    {
        /// <summary>
        /// Created by a constructor and used by every call of this instance, including the
        /// DataGridView saves.
        /// </summary>
        dbHelper.DB _db;

        public D_TanksConfig()
        {
            _db = new dbHelper.DB();
        }

        public D_TanksConfig(string connectionString)
        {
            _db = new dbHelper.DB(connectionString);
        }

        /// <summary>
        /// Doubles single quotes so values fit inside '...' literals; null becomes the empty
        /// string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        #region public DataTable GetTanks()
        public DataTable GetTanks()
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    string sql = "select id,AreaNo,BucketGroup,BucketNo,PlcBucketNo,EditTime,ChannelNum from t_BAS_Buckets order by AreaNo,BucketNo";
                    return _db.ExecuteDataTable(sql);
                }
                else
                {
                    // The integrated query has no ChannelNum column, so the returned table lacks
                    // it in that mode, unlike the standalone branch.
                    string sql = "select id,AreaNo,BucketGroup,BucketNo,PlcBucketNo,EditTime from LineInventory.dbo.t_BAS_Buckets order by AreaNo,BucketNo";
                    return _db.ExecuteDataTable(sql);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region public Boolean IsBucketGroupExist(string s_id,string sBucketGroup, string s_PartNo)
        public Boolean IsBucketGroupExist(string s_id, string sBucketGroup, string s_PartNo)
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Counts other buckets (id differs from s_id) in the same group whose
                    // MaterialNo-PartName differs from s_PartNo; true means the group already
                    // holds another material. A bucket with no material or no matching part has a
                    // NULL PartNo, so the != comparison is not true and the bucket is not counted.
                    string sql = string.Format("select COUNT(id) from (select t1.id,AreaNo,t1.BucketGroup,BucketNo,t1.MaterialNo+'-'+t2.PartName AS PartNo  from t_BAS_Buckets t1  left join t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo) tt where tt.id != '{0}' and BucketGroup='{1}' and PartNo != '{2}'", SqlText(s_id), SqlText(sBucketGroup), SqlText(s_PartNo));
                    return int.Parse(_db.ExecuteScalar(sql).ToString()) > 0 ? true : false;
                }
                else
                {
                    StringBuilder sqlb = new StringBuilder();
                    sqlb.AppendLine(" select COUNT(id) from ");
                    sqlb.AppendLine(" (select t1.id,AreaNo,t1.BucketGroup,BucketNo,t1.MaterialNo+'-'+t2.PartName AS PartNo");
                    sqlb.AppendLine(" from LineInventory.dbo.t_BAS_Buckets t1");
                    sqlb.AppendLine(" left join LineInventory.dbo.t_BAS_Parts t2  on t1.MaterialNo=t2.PartNo) tt");
                    // Same test against the LineInventory tables, with the identical escaped
                    // filter.
                    sqlb.AppendLine(string.Format(" where tt.id != '{0}' and BucketGroup='{1}' and PartNo != '{2}'", SqlText(s_id), SqlText(sBucketGroup), SqlText(s_PartNo)));
                    return int.Parse(_db.ExecuteScalar(sqlb.ToString()).ToString()) > 0 ? true : false;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region public Boolean IsBucketNoExist(BucketsModel bm)
        public Boolean IsBucketNoExist(BucketsModel bm)
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Counts every bucket in the area with this BucketNo, including the bucket
                    // being edited, since no id is excluded. AreaNo is inlined as a number.
                    string sql = "select COUNT(id) from t_BAS_Buckets where AreaNo=" + bm.AreaNo + " and BucketNo='" + SqlText(bm.BucketNo) + "'";
                    return int.Parse(_db.ExecuteScalar(sql).ToString()) > 0 ? true : false;
                }
                else
                {
                    string sql = "select COUNT(id) from LineInventory.dbo.t_BAS_Buckets where AreaNo=" + bm.AreaNo + " and BucketNo='" + SqlText(bm.BucketNo) + "'";
                    return int.Parse(_db.ExecuteScalar(sql).ToString()) > 0 ? true : false;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region public void AddBucketNo(BucketsModel bm)
        public void AddBucketNo(BucketsModel bm)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // ChannelNum is written only in standalone mode. AreaNo, PlcBucketNo and
                    // ChannelNum are inlined unquoted.
                    sqlb.AppendFormat("insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo,ChannelNum) values({0},'{1}','{2}',{3},{4})",
                        bm.AreaNo, SqlText(bm.BucketGroup), SqlText(bm.BucketNo), bm.PlcBucketNo, bm.ChannelNum);
                }
                else
                {
                    sqlb.AppendFormat("insert into LineInventory.dbo.t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo) values({0},'{1}','{2}',{3})",
                        bm.AreaNo, SqlText(bm.BucketGroup), SqlText(bm.BucketNo), bm.PlcBucketNo);
                }
                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public Boolean BucketNoCanBeDelete(string sid)
        public Boolean BucketNoCanBeDelete(string sid)
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    string sql = "select COUNT(id) from t_BAS_MachineChannels where BucketID='" + SqlText(sid) + "'";
                    // Returns true only when no channel row on any machine references this bucket
                    // id, since the count has no MachineID condition.
                    return int.Parse(_db.ExecuteScalar(sql).ToString()) <= 0 ? true : false;
                }
                else
                {
                    string sql = "select COUNT(id) from LineInventory.dbo.t_BAS_MachineChannels where BucketID='" + SqlText(sid) + "'";
                    return int.Parse(_db.ExecuteScalar(sql).ToString()) <= 0 ? true : false;
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void DeleteBucketNo(string sid)
        public void DeleteBucketNo(string sid)
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // Deletes by id only; BucketNoCanBeDelete is the check that covers references
                    // from channels.
                    _db.ExecuteNonQuery("DELETE FROM t_BAS_Buckets WHERE id='" + SqlText(sid) + "'");
                }
                else
                {
                    _db.ExecuteNonQuery("DELETE FROM LineInventory.dbo.t_BAS_Buckets WHERE id='" + SqlText(sid) + "'");
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public DataTable GetChannels()
        public DataTable GetChannels()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // ChannelNo is cast to int in the ORDER BY, so channel 10 follows 9 rather
                    // than 1.
                    sqlb.AppendFormat("select id,ChannelType,ChannelNo,BucketID,EditTime,BucketChannel,SharedPipeline,SmallFlag from t_BAS_MachineChannels where MachineID='{0}' order by ChannelType,CAST(ChannelNo AS int)", Common.Veltevex.MachineID);
                    DataTable dt = _db.ExecuteDataTable(sqlb.ToString());
                    if (dt.Rows.Count > 0)
                    {
                        return dt;
                    }
                    else
                    {
                        //无初始数据则插入初始数据并重新返回数据
                        _db.ExecuteNonQuery("insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,SmallFlag) select '" + Common.Veltevex.MachineID + "',ChannelType,ChannelNo,'',0 from t_BAS_MachineChannelsTemp");
                        return _db.ExecuteDataTable(sqlb.ToString());
                    }
                }
                else
                {
                    sqlb.AppendLine(" select id,ChannelType,ChannelNo,BucketID,EditTime,BucketChannel,SharedPipeline,SmallFlag from LineInventory.dbo.t_BAS_MachineChannels");
                    sqlb.AppendFormat(" where Corp='{0}' and MachineID='{1}' order by ChannelType,CAST(ChannelNo AS int)", Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                    DataTable dt = _db.ExecuteDataTable(sqlb.ToString());
                    if (dt.Rows.Count > 0)
                    {
                        return dt;
                    }
                    else
                    {
                        //无初始数据则插入初始数据并重新返回数据
                        StringBuilder sqlb2 = new StringBuilder();
                        // A second builder is used so that sqlb still holds the select needed for
                        // the rerun.
                        sqlb2.AppendLine(" insert into LineInventory.dbo.t_BAS_MachineChannels(Corp,MachineID,ChannelType,ChannelNo,BucketID,SmallFlag)");
                        sqlb2.AppendLine(" select '" + Common.Veltevex.BU_Code + "','" + Common.Veltevex.MachineID + "',ChannelType,ChannelNo,'',0 from LineInventory.dbo.t_BAS_MachineChannelsTemp");
                        _db.ExecuteNonQuery(sqlb2.ToString());
                        return _db.ExecuteDataTable(sqlb.ToString());
                    }
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public DataSet GetMachineChannels(int MachineID)
        /// <summary>
        /// 获取指定机台的通道槽信息
        /// MachineID 适用于集成数据库和单机数据库
        /// Corp 仅适用于集成数据库
        /// </summary>
        public DataSet GetMachineChannels(int MachineID)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sqlb.AppendLine(" SELECT    ");
                    sqlb.AppendLine("        l.[MachineID] ");
                    sqlb.AppendLine("       ,l.[ChannelType] ");
                    sqlb.AppendLine("       ,l.[ChannelNo]  ");
                    sqlb.AppendLine("       ,l.[IsEnabled] ");
                    // AreaNo is shifted to zero-based. An unbound channel also yields 0, so
                    // PlcBucketNo 0 and an empty BucketNo are what tell it apart from a channel in
                    // area 1.
                    sqlb.AppendLine("       ,ISNULL((r.AreaNo-1),0) AreaNo");
                    sqlb.AppendLine(" 	  ,ISNULL(r.PlcBucketNo,0) PlcBucketNo ");
                    sqlb.AppendLine(" 	  ,ISNULL(r.BucketNo,'') BucketNo ");
                    sqlb.AppendLine(" 	  ,ISNULL(r.MaterialNo,'') MaterialNo ");
                    sqlb.AppendLine("   FROM [t_BAS_MachineChannels] l ");
                    sqlb.AppendLine("   left join [t_BAS_Buckets] r ");
                    sqlb.AppendLine("   on l.BucketID=r.id ");
                    // MachineID comes from the argument, not from Veltevex, so any machine's
                    // channels can be read. In integrated mode, Corp still comes from the current
                    // BU_Code.
                    sqlb.AppendLine(string.Format("   where l.MachineID={0} ", MachineID));
                }
                else
                {
                    sqlb.AppendLine(" SELECT    ");
                    sqlb.AppendLine("        l.[MachineID] ");
                    sqlb.AppendLine("       ,l.[ChannelType] ");
                    sqlb.AppendLine("       ,l.[ChannelNo]  ");
                    sqlb.AppendLine("       ,l.[IsEnabled] ");
                    sqlb.AppendLine("       ,ISNULL((r.AreaNo-1),0) AreaNo");
                    sqlb.AppendLine(" 	  ,ISNULL(r.PlcBucketNo,0) PlcBucketNo ");
                    sqlb.AppendLine(" 	  ,ISNULL(r.BucketNo,'') BucketNo ");
                    sqlb.AppendLine(" 	  ,ISNULL(r.MaterialNo,'') MaterialNo ");
                    sqlb.AppendLine("   FROM [LineInventory].[dbo].[t_BAS_MachineChannels] l ");
                    sqlb.AppendLine("   left join [LineInventory].[dbo].[t_BAS_Buckets] r ");
                    sqlb.AppendLine("   on l.BucketID=r.id ");
                    sqlb.AppendLine(string.Format("   where l.MachineID={0} ", MachineID));
                    sqlb.AppendLine(string.Format("   and l.[Corp]='{0}' ", Common.Veltevex.BU_Code));
                }
                // Returns a DataSet from Query, unlike the other readers, which return a
                // DataTable.
                return _db.Query(sqlb.ToString());
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion
        #region public void SaveChannels(DataTable dt, DataGridView dgv)
        public void SaveChannels(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            try
            {
                string Nowdbs = Veltevex.IntegratedDbMode ? string.Empty : "Tanks.";
                // Grid edits are written back first, so the IsEnabled pass below sees the new
                // BucketID bindings.
                _db.SaveDgvChg(string.Format("select id,ChannelType,ChannelNo,BucketID,EditTime,SmallFlag,BucketChannel,SharedPipeline from t_BAS_MachineChannels", Nowdbs), dt, dgv);

                StringBuilder sqlb = new StringBuilder();
                //将启用状态重置
                sqlb.AppendFormat("update t_BAS_MachineChannels set IsEnabled=0 where MachineID={0}", Veltevex.MachineID);
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and Corp='{0}'", Common.Veltevex.BU_Code));
                _db.ExecuteNonQuery(sqlb.ToString());

                sqlb.Clear();
                // Enables, per ChannelType and MaterialNo, only the channel with the smallest
                // ChannelNo among channels bound to a bucket that has a material. For example,
                // channels 2 and 5 of type 1 both on material M leave only 2 enabled. Channels
                // without a material stay at 0.
                sqlb.AppendFormat("update t_BAS_MachineChannels set IsEnabled=1 from ", Nowdbs);
                sqlb.AppendLine(string.Format("(select ChannelType ct,MIN(ChannelNo) cn from t_BAS_MachineChannels t1 left join t_BAS_Buckets t2 on t1.BucketID=t2.id ", Nowdbs));
                sqlb.AppendFormat("where MachineID={0} and ISNULL(MaterialNo,'')<>'' ", Veltevex.MachineID);
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and t1.Corp='{0}'", Common.Veltevex.BU_Code));
                sqlb.AppendLine(" group by ChannelType,MaterialNo) t ");
                // The outer WHERE links the updated rows of this machine to the derived table's ct
                // and cn values.
                sqlb.AppendLine(string.Format(" where MachineID={0} and ChannelType=ct and ChannelNo=cn", Veltevex.MachineID));
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and Corp='{0}'", Common.Veltevex.BU_Code));

                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public DataTable GetTanksForChannels()
        public DataTable GetTanksForChannels()
        {
            try
            {
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    // The leading row (id 0, empty BucketNo, ChannelNum 1) stands for "no bucket".
                    // The ORDER BY sorts on the combined AreaNo-BucketNo text (e.g. 2-A3), in
                    // which the empty string comes first.
                    string sql = "select 0 id,'' BucketNo,1 ChannelNum union all select id,CAST(AreaNo AS varchar)+'-'+BucketNo,ChannelNum from t_BAS_Buckets order by BucketNo";
                    return _db.ExecuteDataTable(sql);
                }
                else
                {
                    string sql = "select 0 id,'' BucketNo,1 ChannelNum union all select id,CAST(AreaNo AS varchar)+'-'+BucketNo,ChannelNum from LineInventory.dbo.t_BAS_Buckets order by BucketNo";
                    return _db.ExecuteDataTable(sql);
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public DataTable GetChannelsTanks()
        public DataTable GetChannelsTanks()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                if (!Common.Veltevex.IntegratedDbMode)
                {
                    sqlb.AppendLine(" select[MachineID],[ChannelType],[ChannelNo],[AreaNo],[BucketGroup],[BucketNo],[PlcBucketNo],isnull([MaterialNo],'') MaterialNo,isnull(PartName,'') MaterialName ");
                    sqlb.AppendLine(" FROM [t_BAS_MachineChannels] t1 left join [t_BAS_Buckets] t2 on t1.BucketID=t2.id ");
                    sqlb.AppendLine(" left join [t_BAS_Parts] t3 on t2.MaterialNo=t3.PartNo ");
                    // Lists only channels whose bucket has a material, with PartName looked up
                    // from t_BAS_Parts. The standalone branch filters by MachineID alone.
                    sqlb.AppendLine(string.Format(" where [MachineID]={0} and ISNULL(t2.MaterialNo,'')<>'' ", Veltevex.MachineID));
                }
                else
                {
                    sqlb.AppendLine(" select[MachineID],[ChannelType],[ChannelNo],[AreaNo],[BucketGroup],[BucketNo],[PlcBucketNo],isnull([MaterialNo],'') MaterialNo,isnull(PartName,'') MaterialName ");
                    sqlb.AppendLine(" FROM [LineInventory].[dbo].[t_BAS_MachineChannels] t1 left join [LineInventory].[dbo].[t_BAS_Buckets] t2 on t1.BucketID=t2.id ");
                    sqlb.AppendLine(" left join [LineInventory].[dbo].[t_BAS_Parts] t3 on t2.MaterialNo=t3.PartNo ");
                    sqlb.AppendLine(string.Format(" where [MachineID]={0} and ISNULL(t2.MaterialNo,'')<>'' ", Veltevex.MachineID));
                    // Always true inside this branch, so integrated results are further limited to
                    // the current corp.
                    if (Common.Veltevex.IntegratedDbMode)
                        sqlb.AppendLine(string.Format(" and t1.Corp='{0}'", Common.Veltevex.BU_Code));
                }
                return _db.ExecuteDataTable(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public DataTable GetTanksAndQty()
        public DataTable GetTanksAndQty()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select  ChannelType,ChannelNo,BucketID ,t2.BucketNo,(Cast(t2.AreaNo as nvarchar) + '-' + t2.BucketNo) AreaNoBucketNo,t2.PlcBucketNo ");
                sqlb.AppendLine(" ,t2.MaterialNo, ISNULL(t3.Qty,0) Qty ");
                sqlb.AppendLine(" from t_BAS_MachineChannels  t1 ");
                sqlb.AppendLine(" left join t_BAS_Buckets t2 on t2.id = t1.BucketID ");
                // Stock is read through the four-part name Tanks.LineInventory.dbo, summing
                // SignedQty over rows with Validflag=1 for each AreaNo and BucketNo. A bucket with
                // no such rows gets Qty 0 through ISNULL.
                sqlb.AppendLine(" left join (select AreaNo,BucketNo,SUM(SignedQty) Qty from Tanks.LineInventory.dbo.t_BAS_BucketStock where Validflag=1 group by AreaNo,BucketNo) t3 "); //有效的库存
                sqlb.AppendLine(" on t3.AreaNo=t2.AreaNo and t3.BucketNo=t2.BucketNo");
                // Keeps bound channels that have a material and a ChannelType no greater than
                // Veltevex.ScaleType.Length; a Length of 2 keeps types up to 2.
                sqlb.AppendLine(string.Format(" where MachineID='{0}' and (t2.MaterialNo is not null and t2.MaterialNo<>'') and t1.ChannelType <={1} ", Common.Veltevex.MachineID, Common.Veltevex.ScaleType.Length));//只记录实际存在的
                sqlb.AppendLine(" order by ChannelType,CAST(ChannelNo AS int) ");
                return _db.ExecuteDataTable(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        }
        #endregion

            #region 物料与料罐
        /// <summary>本机库或一体化库（LineInventory）的表前缀</summary>
        private static string Prefix { get { return Veltevex.IntegratedDbMode ? "LineInventory.dbo." : string.Empty; } }

        /// <summary>指定类别的物料</summary>
        public DataTable GetMaterials(System.Collections.Generic.List<string> partClasses)
        {
            // Builds one placeholder per class, so two classes give in (@p0,@p1), and passes the
            // values in the same order. The list needs at least one class, otherwise the IN list
            // is empty. PartClassName comes back as an empty column for the caller to fill.
            string[] ps = new string[partClasses.Count];
            for (int i = 0; i < ps.Length; i++) ps[i] = "@p" + i;
            return _db.ExecuteDataTable("select id,PartNo,PartName,PartClass,Units,UnitBagWeight,UnitBarcodeWeight,BarcodeFormat,UsefulLife,Notes,'' PartClassName,ValidFlag,EditTime from "
                + Prefix + "t_BAS_Parts where PartClass in (" + string.Join(",", ps) + ") order by PartNo", partClasses.ToArray());
        }

        /// <summary>物料未被配方使用时可删除</summary>
        public bool PartNoCanBeDelete(string partNo)
        {
            // The formula table is read without Prefix, so this check uses the local database in
            // both modes. True when no formula entry uses the part.
            return int.Parse(_db.ExecuteScalar("select COUNT(*) from t_MFG_FormulaEntry where MaterialNo=@p0", partNo).ToString()) <= 0;
        }

        public bool IsPartNoExist(string partNo)
        {
            // True when any part has exactly this PartNo; Prefix selects the local or integrated
            // table.
            return int.Parse(_db.ExecuteScalar("select COUNT(*) from " + Prefix + "t_BAS_Parts where PartNo=@p0", partNo).ToString()) > 0;
        }

        /// <summary>新增物料（有效）</summary>
        public void AddPart(string partNo, string partName, string partClass, string units, decimal unitBarcodeWeight, int usefulLife, string notes, string creator)
        {
            // @p7 is used twice, so the creator is recorded as both Creator and Editor. Both
            // timestamps are the server's getdate().
            _db.ExecuteNonQuery("insert into " + Prefix + "t_BAS_Parts(PartNo,PartName,PartClass,Units,UnitBarcodeWeight,UsefulLife,Notes,ValidFlag,Creator,CreateTime,Editor,EditTime)"
                + " values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,1,@p7,getdate(),@p7,getdate())", partNo, partName, partClass, units, unitBarcodeWeight, usefulLife, notes, creator);
        }

        /// <summary>保存物料表的增删改</summary>
        public void SaveParts(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            // The where 1=0 select returns no rows and only gives SaveDgvChg the target table and
            // column list for the grid's changes.
            _db.SaveDgvChg("select id,PartNo,PartName,PartClass,Units,UnitBagWeight,UnitBarcodeWeight,BarcodeFormat,UsefulLife,Notes,ValidFlag,EditTime from " + Prefix + "t_BAS_Parts where 1=0", dt, dgv);
        }

        /// <summary>料罐及其物料（PartNo = 料号-品名）</summary>
        public DataTable GetBuckets()
        {
            // PartNo is built as MaterialNo-PartName. It is NULL when the bucket has no material
            // or the part is missing, under SQL Server's default NULL concatenation.
            return _db.ExecuteDataTable("select t1.id,t1.AreaNo,t1.BucketGroup,t1.BucketNo,t1.MaterialNo+'-'+t2.PartName AS PartNo from "
                + Prefix + "t_BAS_Buckets t1 left join " + Prefix + "t_BAS_Parts t2 on t1.MaterialNo=t2.PartNo order by t1.AreaNo,t1.BucketNo");
        }

        /// <summary>设置料罐物料，空料号清除</summary>
        public void UpdateTanksMaterial(string sid, string partNo)
        {
            // A blank or whitespace part number is stored as NULL, which clears the bucket. sid is
            // parsed with int.Parse, so a non-numeric id throws before any SQL runs.
            _db.ExecuteNonQuery("update " + Prefix + "t_BAS_Buckets set MaterialNo=@p0,MaterialEditTime=getdate() where id=@p1",
                string.IsNullOrWhiteSpace(partNo) ? null : partNo, int.Parse(sid));
        }

        /// <summary>修改料罐分组</summary>
        public void UpdateBucketGroup(string sid, string bucketGroup)
        {
            // Same int.Parse rule for sid; EditTime is refreshed along with the group.
            _db.ExecuteNonQuery("update " + Prefix + "t_BAS_Buckets set BucketGroup=@p0,EditTime=getdate() where id=@p1", bucketGroup, int.Parse(sid));
        }
        #endregion

        #region 多缸料选择
        /// <summary>
        /// 同一物料放在多个料罐时的料罐；Choice=1 表示在 t_BAS_MultiTankChoice 中（不使用）
        /// </summary>
        public DataTable GetMultiTankChoice()
        {
            // The IN subquery keeps materials found in more than one bucket; material M in buckets
            // 1-A and 2-B lists both rows. Choice is 1 when the bucket's AreaNo and BucketNo
            // appear in t_BAS_MultiTankChoice, which is read without Prefix in both modes.
            return _db.ExecuteDataTable("select t1.AreaNo,t1.BucketNo,t1.PlcBucketNo,t1.MaterialNo,t3.PartName,case when t2.BucketNo is null then 0 else 1 end Choice from "
                + Prefix + "t_BAS_Buckets t1 left join t_BAS_MultiTankChoice t2 on t1.AreaNo=t2.AreaNo and t1.BucketNo=t2.BucketNo left join " + Prefix + "t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo"
                + " where t1.MaterialNo in (select MaterialNo from " + Prefix + "t_BAS_Buckets where ISNULL(MaterialNo,'')<>'' group by MaterialNo having COUNT(id)>1) order by t1.MaterialNo,t1.AreaNo,t1.BucketNo");
        }

        /// <summary>
        /// 保存多缸料选择：清空后写入不使用的料罐（AreaNo,BucketNo,PlcBucketNo）
        /// </summary>
        public void SaveMultiTankChoice(DataTable dt)
        {
            // Clears the entire table before writing dt, so afterwards it holds only dt's rows.
            // The delete has no Corp or MachineID condition.
            _db.ExecuteNonQuery("delete from t_BAS_MultiTankChoice");
            _db.SaveDataTableToDB("select AreaNo,BucketNo,PlcBucketNo from t_BAS_MultiTankChoice where 1=0", dt);
        }
        #endregion
    }
}
