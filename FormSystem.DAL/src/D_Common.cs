/*
 * Keeps a local copy of basic master data (parts, buckets and their channel links) in step with a
 * central copy reached through the linked server path Tanks2.AMMWS, and creates a process-data
 * database on demand. A single GUID row in t_BAS_BasicDataChange acts as a version stamp:
 * IsBasicDataChange compares the local stamp with the central one, UpdateLocalBasicInformation
 * copies the data across, and UpdateLocalBasicDataChange then copies the central stamp down so
 * later checks report no change. UpdateBasicDataChange writes a fresh stamp to the table on the
 * connected database. Every method runs its SQL through the one DB instance made by the
 * constructor.
 */
using Common;
using System;
using System.Text;
using dbHelper;
using System.Data;
using System.Collections;

namespace FormSystem.DAL {
    public class D_Common {
       
        /// <summary>
        /// Created by the constructor and used by every method, so all statements of one instance
        /// run against the same connection settings.
        /// </summary>
        private DB _db = null;

        /// <summary>
        /// The parameterless form relies on DB's own default connection; the other form targets the
        /// database named by the given connection string.
        /// </summary>
        public D_Common() {
            _db = new DB();
        }

        public D_Common(string connectionString) {
            _db = new DB(connectionString);
        }

        /// <summary>
        /// 判断基础数据是否有变化
        /// </summary>
        /// <returns>true:有变化，false:无变化</returns>
        public bool IsBasicDataChange() {
            bool exist = false;
            try {
                StringBuilder strSql = new StringBuilder();
                // ISNULL turns "central GUID not found locally" into id 0, so the scalar result is
                // 0 when the stamps differ and the local row id when they match.
                strSql.AppendLine(" select ISNULL(t2.id,0) id ");
                strSql.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_BasicDataChange t1");
                strSql.AppendLine(" left join t_BAS_BasicDataChange t2");
                strSql.AppendLine(" on t1.DataChangeGUID = t2.DataChangeGUID");
                object obj = _db.ExecuteScalar(strSql.ToString());
                // True means changed: a null scalar (the central table has no rows) or an id of 0
                // or less both count as a change, while any matching local row with a positive id
                // means no change.
                exist = obj == null || Convert.ToInt32(obj) <= 0;
            }
            catch {
                throw;
            }
            return exist;
        }

        /// <summary>
        /// 修改本地和中心库中心数据改变标记
        /// </summary>
        /// <returns></returns>
        public bool UpdateBasicDataChange() {            
            bool upd = false;
            try {
                // Guarantees the table has a row before the update; without it the update would
                // touch nothing and the method would return false.
                if (int.Parse(_db.ExecuteScalar("select COUNT(*) from t_BAS_BasicDataChange").ToString()) <= 0) {
                    _db.ExecuteNonQuery("insert into t_BAS_BasicDataChange(DataChangeGUID) values('')");
                }
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" update t_BAS_BasicDataChange ");
                // "N" formats the GUID as 32 hex digits with no hyphens. The update has no WHERE
                // clause, so every row in the table gets the same new stamp.
                strSql.AppendLine(string.Format(" set DataChangeGUID = '{0}' ", Guid.NewGuid().ToString("N")));
                int result = _db.ExecuteNonQuery(strSql.ToString());
                // True only when at least one row was updated, which the insert above makes likely
                // on a table that was empty.
                if (result > 0) upd = true;
            }
            catch {
                throw;
            }
            return upd;
        }
        /// <summary>
        /// 更新基础数据时，修改本地数据改变标记
        /// </summary>
        /// <returns></returns>
        public bool UpdateLocalBasicDataChange() {
            bool upd = false;
            try {
                if (int.Parse(_db.ExecuteScalar("select COUNT(*) from t_BAS_BasicDataChange").ToString()) <= 0) {
                    _db.ExecuteNonQuery("insert into t_BAS_BasicDataChange(DataChangeGUID) values('')");
                }
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" update t_BAS_BasicDataChange ");
                // Copies the central stamp into the local row; after this, IsBasicDataChange finds
                // a matching GUID and returns false until the central stamp changes again.
                strSql.AppendLine(" set t_BAS_BasicDataChange.DataChangeGUID = t2.DataChangeGUID ");
                strSql.AppendLine(" from t_BAS_BasicDataChange t1,Tanks2.AMMWS.dbo.t_BAS_BasicDataChange t2");
                int result = _db.ExecuteNonQuery(strSql.ToString());
                if (result > 0) upd = true;
            }
            catch {
                throw;
            }
            return upd;
        }

        /// <summary>
        /// 更新本地基础数据
        /// </summary>
        /// <returns></returns>
        public bool UpdateLocalBasicInformation() {
            bool upd = false;
            try {
                // Statements are collected in order and handed over together at the end, so their
                // order below matters: parts, then buckets, then channel links that depend on
                // buckets.
                ArrayList sqlList = new ArrayList();                
                StringBuilder strSql = new StringBuilder();
                
                //原材料
                strSql.Clear(); //edit
                // Updates existing parts matched on PartNo, only where EditTime differs, so rows
                // with identical edit times are left untouched.
                strSql.AppendLine(" update t_BAS_Parts ");
                strSql.AppendLine(" set t_BAS_Parts.PartName = t2.PartName ");
                strSql.AppendLine(" ,t_BAS_Parts.UnitBarcodeWeight = t2.UnitBarcodeWeight ");
                strSql.AppendLine(" ,t_BAS_Parts.UsefulLife=t2.UsefulLife ");
                strSql.AppendLine(" ,t_BAS_Parts.EditTime = t2.EditTime ");
                strSql.AppendLine(" from t_BAS_Parts t1,Tanks2.AMMWS.dbo.t_BAS_Parts t2 ");
                strSql.AppendLine(" where t1.PartNo = t2.PartNo ");
                strSql.AppendLine(" and t1.EditTime != t2.EditTime ");
                sqlList.Add(strSql.ToString());
                //add
                strSql.Clear();
                // Inserts central parts whose PartNo is missing locally; the left join with
                // "t2.PartNo is null" selects just those rows, in the central id order.
                strSql.AppendLine(" insert into t_BAS_Parts ");
                strSql.AppendLine(" ([PartNo],[PartName],[PartClass],[Units],[UnitBagWeight] ");
                strSql.AppendLine(" ,[UnitBarcodeWeight],[BarcodeFormat],[UsefulLife],[Notes],[ValidFlag] ");
                strSql.AppendLine(" ,[SafeStock],[Creator],[CreateTime],[Editor],[EditTime]) ");
                strSql.AppendLine(" select  ");
                strSql.AppendLine("  t1.[PartNo],t1.[PartName],t1.[PartClass],t1.[Units],t1.[UnitBagWeight] ");
                strSql.AppendLine(" ,t1.[UnitBarcodeWeight],t1.[BarcodeFormat],t1.[UsefulLife],t1.[Notes],t1.[ValidFlag] ");
                strSql.AppendLine(" ,t1.[SafeStock],t1.[Creator],t1.[CreateTime],t1.[Editor],t1.[EditTime] ");
                strSql.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_Parts t1 ");
                strSql.AppendLine(" left join t_BAS_Parts t2 ");
                strSql.AppendLine(" on t1.PartNo = t2.PartNo ");
                strSql.AppendLine(" where t2.PartNo is null ");
                strSql.AppendLine(" order by t1.id");
                sqlList.Add(strSql.ToString());
                //delete
                strSql.Clear();
                // Removes local parts that no longer exist centrally, so after these three
                // statements the local part list matches the central one by PartNo.
                strSql.AppendLine(" delete t1  ");
                strSql.AppendLine(" from t_BAS_Parts t1  ");
                strSql.AppendLine(" left join Tanks2.AMMWS.dbo.t_BAS_Parts t2 ");
                strSql.AppendLine(" on t1.PartNo = t2.PartNo");
                strSql.AppendLine(" where t2.PartNo is null");
                sqlList.Add(strSql.ToString());
                //批仓
                strSql.Clear(); //edit
                // Buckets are keyed by AreaNo plus BucketNo; a row is copied only when
                // MaterialEditTime differs, so a change to EditTime alone does not trigger the
                // update.
                strSql.AppendLine(" update t_BAS_Buckets ");
                strSql.AppendLine(" set t_BAS_Buckets.BucketGroup = t2.BucketGroup ");
                strSql.AppendLine(" ,t_BAS_Buckets.PlcBucketNo = t2.PlcBucketNo ");
                strSql.AppendLine(" ,t_BAS_Buckets.MaterialNo=t2.MaterialNo ");
                strSql.AppendLine(" ,t_BAS_Buckets.ChannelNum=t2.ChannelNum ");
                strSql.AppendLine(" ,t_BAS_Buckets.EditTime = t2.EditTime ");
                strSql.AppendLine(" ,t_BAS_Buckets.MaterialEditTime = t2.MaterialEditTime ");
                strSql.AppendLine(" from t_BAS_Buckets t1,Tanks2.AMMWS.dbo.t_BAS_Buckets t2 ");
                strSql.AppendLine(" where t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                strSql.AppendLine(" and t1.MaterialEditTime != t2.MaterialEditTime ");
                sqlList.Add(strSql.ToString());
                //add
                strSql.Clear();
                // Adds central buckets whose AreaNo and BucketNo pair is not present locally,
                // including ChannelNum.
                strSql.AppendLine(" insert into t_BAS_Buckets ");
                strSql.AppendLine(" ([AreaNo],[BucketGroup],[BucketNo],[PlcBucketNo],[MaterialNo],[EditTime],[MaterialEditTime],ChannelNum) ");
                strSql.AppendLine(" select  ");
                strSql.AppendLine("  t1.[AreaNo],t1.[BucketGroup],t1.[BucketNo],t1.[PlcBucketNo],t1.[MaterialNo],t1.[EditTime],t1.[MaterialEditTime],t1.[ChannelNum] ");
                strSql.AppendLine(" from Tanks2.AMMWS.dbo.t_BAS_Buckets t1 ");
                strSql.AppendLine(" left join t_BAS_Buckets t2 ");
                strSql.AppendLine(" on t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                strSql.AppendLine(" where t2.BucketNo is null ");
                strSql.AppendLine(" order by t1.id");
                sqlList.Add(strSql.ToString());
                //delete
                strSql.Clear();
                // Deletes local buckets absent centrally; this must run before the channel step
                // below, which finds channels whose bucket row is now gone.
                strSql.AppendLine(" delete t1  ");
                strSql.AppendLine(" from t_BAS_Buckets t1 ");
                strSql.AppendLine(" left join Tanks2.AMMWS.dbo.t_BAS_Buckets t2 ");
                strSql.AppendLine(" on t1.AreaNo = t2.AreaNo  and t1.BucketNo = t2.BucketNo ");
                strSql.AppendLine(" where t2.BucketNo is null ");
                sqlList.Add(strSql.ToString());

                //料仓关系
                strSql.Clear();
                // A channel whose BucketID no longer matches any bucket id is detached: BucketID
                // becomes 0 and EditTime is cleared; channels already at 0 are skipped by
                // "BucketID > 0".
                strSql.AppendLine("  update t_BAS_MachineChannels ");
                strSql.AppendLine("  set t_BAS_MachineChannels.BucketID=0 ");
                strSql.AppendLine("  ,EditTime=NULL");
                strSql.AppendLine("  from t_BAS_MachineChannels t1 ");
                strSql.AppendLine("  left join t_BAS_Buckets t2 ");
                strSql.AppendLine("  on t1.BucketID = t2.id	");
                strSql.AppendLine("  where t1.BucketID > 0 and BucketNo is null ");
                sqlList.Add(strSql.ToString());

                strSql.Clear();
                // This statement first disables every channel, and the following text then
                // re-enables one channel per group.
                strSql.AppendFormat("update t_BAS_MachineChannels set IsEnabled=0", 0);  //将通道参数调整

                //还原参数
                strSql.AppendFormat("update t_BAS_MachineChannels set IsEnabled=1 from ", 0);  //将通道参数调整
                // For each ChannelType and MaterialNo pair among channels bound to a bucket with a
                // non-empty material, the derived table keeps the lowest ChannelNo. Example:
                // channels 2, 5 and 7 of type 1 all on material M give one row (1, 2), so only
                // channel 2 is re-enabled.
                strSql.AppendLine(string.Format("(select ChannelType ct,MIN(ChannelNo) cn from t_BAS_MachineChannels t1 left join t_BAS_Buckets t2 on t1.BucketID=t2.id ", 0));
                strSql.AppendFormat(" where ISNULL(MaterialNo,'')<>'' ", 0);
                strSql.AppendLine(" group by ChannelType,MaterialNo) t ");
                strSql.AppendLine(" where  ChannelType=ct and ChannelNo=cn");
                sqlList.Add(strSql.ToString());
                // The method's result is whatever ExecuteSqlTran_1 returns for the whole list.
                upd = _db.ExecuteSqlTran_1(sqlList);
            }
            catch {
                throw;
            }
            return upd;
        }
        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public bool CreateProcessDataBase(string DbName) {
            bool result = false;
            try {
                //创建数据库
                StringBuilder sb = new StringBuilder();
                // The script reports '1' when a database named DbName already exists and '2' after
                // creating it with fixed data and log file locations and settings. DbName is
                // placed directly into the text, both inside quotes and brackets.
                sb.AppendFormat(@"
                                USE [master]
                                
                                if exists(select * from sysdatabases where name='{0}')
	                                begin
		                                select '1'     
	                                end
                                else
	                                begin
	                                    CREATE DATABASE [{0}]
	                                        CONTAINMENT = NONE
	                                        ON  PRIMARY 
	                                    ( NAME = N'{0}', FILENAME = N'D:\Program Files\DB\{0}.mdf' , SIZE = 5120KB , MAXSIZE = UNLIMITED, FILEGROWTH = 1024KB )
	                                        LOG ON 
	                                    ( NAME = N'{0}_log', FILENAME = N'D:\Program Files\DB\{0}_log.ldf' , SIZE = 1024KB , MAXSIZE = 2048GB , FILEGROWTH = 10%)

	                                    ALTER DATABASE [{0}] SET COMPATIBILITY_LEVEL = 110

	                                    IF (1 = FULLTEXTSERVICEPROPERTY('IsFullTextInstalled'))
	                                    begin
	                                    EXEC [{0}].[dbo].[sp_fulltext_database] @action = 'enable'
	                                    end

	                                    ALTER DATABASE [{0}] SET ANSI_NULL_DEFAULT OFF
	                                    ALTER DATABASE [{0}] SET ANSI_NULLS OFF 
	                                    ALTER DATABASE [{0}] SET ANSI_PADDING OFF
	                                    ALTER DATABASE [{0}] SET ANSI_WARNINGS OFF 
	                                    ALTER DATABASE [{0}] SET ARITHABORT OFF 
	                                    ALTER DATABASE [{0}] SET AUTO_CLOSE OFF 
	                                    ALTER DATABASE [{0}] SET AUTO_CREATE_STATISTICS ON 
	                                    ALTER DATABASE [{0}] SET AUTO_SHRINK OFF 
	                                    ALTER DATABASE [{0}] SET AUTO_UPDATE_STATISTICS ON 
	                                    ALTER DATABASE [{0}] SET CURSOR_CLOSE_ON_COMMIT OFF 
	                                    ALTER DATABASE [{0}] SET CURSOR_DEFAULT  GLOBAL 
	                                    ALTER DATABASE [{0}] SET CONCAT_NULL_YIELDS_NULL OFF 
	                                    ALTER DATABASE [{0}] SET NUMERIC_ROUNDABORT OFF 
	                                    ALTER DATABASE [{0}] SET QUOTED_IDENTIFIER OFF 
	                                    ALTER DATABASE [{0}] SET RECURSIVE_TRIGGERS OFF 
	                                    ALTER DATABASE [{0}] SET  DISABLE_BROKER 
	                                    ALTER DATABASE [{0}] SET AUTO_UPDATE_STATISTICS_ASYNC OFF 
	                                    ALTER DATABASE [{0}] SET DATE_CORRELATION_OPTIMIZATION OFF 
	                                    ALTER DATABASE [{0}] SET TRUSTWORTHY OFF 
	                                    ALTER DATABASE [{0}] SET ALLOW_SNAPSHOT_ISOLATION OFF 
	                                    ALTER DATABASE [{0}] SET PARAMETERIZATION SIMPLE 
	                                    ALTER DATABASE [{0}] SET READ_COMMITTED_SNAPSHOT OFF 
	                                    ALTER DATABASE [{0}] SET HONOR_BROKER_PRIORITY OFF 
	                                    ALTER DATABASE [{0}] SET RECOVERY SIMPLE 
	                                    ALTER DATABASE [{0}] SET  MULTI_USER 
	                                    ALTER DATABASE [{0}] SET PAGE_VERIFY CHECKSUM  
	                                    ALTER DATABASE [{0}] SET DB_CHAINING OFF 
	                                    ALTER DATABASE [{0}] SET FILESTREAM( NON_TRANSACTED_ACCESS = OFF ) 
	                                    ALTER DATABASE [{0}] SET TARGET_RECOVERY_TIME = 0 SECONDS 
	                                    ALTER DATABASE [{0}] SET  READ_WRITE 

                                        select '2'

	                                end

                                ", DbName);
                object obj = _db.ExecuteScalar(sb.ToString());
                // Only the '2' (just created) result goes on to build the table; an existing
                // database leaves result false and skips the table script.
                if (int.Parse(obj.ToString()) > 1) {
                    sb.Clear();
                    // The table script runs in the new database and again returns '1' if
                    // t_MFG_ProcessDataCollection exists or '2' after creating it with its
                    // identity key, CreateTime default and lookup index.
                    sb.AppendFormat(@"
                                USE [{0}]

                                if exists(select * from sysobjects where name='t_MFG_ProcessDataCollection')
                                begin
                                    select '1' 
                                end
                                else
                                begin
                                    CREATE TABLE [dbo].[t_MFG_ProcessDataCollection](
	                                [ID] [bigint] IDENTITY(1,1) NOT NULL,
	                                [WorkOrderNo] [nvarchar](50) NULL,
	                                [LineID] [int] NULL,
	                                [Batch] [int] NULL,
	                                [ProcessType] [int] NULL,
	                                [MachineType] [int] NULL,
	                                [AttributeID] [nvarchar](50) NULL,
	                                [AttributeName] [nvarchar](50) NULL,
	                                [AttributeValue] [nvarchar](50) NULL,
	                                [CreateTime] [datetime] NOT NULL,
	                                    CONSTRAINT [PK_t_MFG_ProcessDataCollection] PRIMARY KEY CLUSTERED 
	                                (
		                                [ID] ASC
	                                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	                                ) ON [PRIMARY]

	                                ALTER TABLE [dbo].[t_MFG_ProcessDataCollection] ADD  CONSTRAINT [DF_t_MFG_ProcessDataCollection_CreateTime]  DEFAULT (getdate()) FOR [CreateTime]

 
                                    CREATE NONCLUSTERED INDEX [IX_t_MFG_ProcessDataCollection] ON [dbo].[t_MFG_ProcessDataCollection]
                                    (
	                                    [WorkOrderNo] ASC,
	                                    [Batch] ASC,
	                                    [ProcessType] ASC,
	                                    [AttributeID] ASC
                                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]

                                    select '2'

                                end", DbName);
                    obj = _db.ExecuteScalar(sb.ToString());
                    // Either reply satisfies ">= 1", so true means the database was just created
                    // and the table check completed.
                    if (int.Parse(obj.ToString()) >= 1)
                        result = true;
                }

            }
            catch(Exception) {
                
                throw;
            }
            return result;
        }

        /// <summary>
        /// 排除SA用户
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserNotSa() {
            StringBuilder sb = new StringBuilder();
            // Returns valid users (IsValid = '1') ordered by name, leaving out one fixed user
            // name.
            sb.AppendLine("select * from [t_SYS_User] where IsValid = '1' and UserName != 'LanteBex' order by [UserName]");
            return _db.ExecuteDataTable(sb.ToString());
        }
    }
}
