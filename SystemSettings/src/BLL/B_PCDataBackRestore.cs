/*
 * Runs SQL Server administration tasks through the project's DB helper. It lists user databases,
 * backs them up and restores them, and reads and writes an auto-backup configuration table. It
 * also tests a network share mapping through xp_cmdshell and rebuilds linked servers. Each public
 * method builds a T-SQL batch in a StringBuilder and runs it on a new DB instance, passing literal
 * values through SqlText and identifiers through SqlName. On failure each method logs the
 * exception through Log and returns a neutral result instead of throwing: an empty DataTable,
 * false, 0 or the exception message. isExistDBBackupConfig and CreateDBConfigTable let a caller
 * create t_SYS_DBBackupConfig before the other configuration methods use it.
 */
using System;
using System.Data;
using System.Text;
using SystemSettings.dbHelper;
using FilesOperation;
using System.Collections;
using SystemSettings.Model;

namespace SystemSettings.BLL
{
    /// <summary>
    /// 数据库相关业务类
    /// </summary>
    public class B_PCDataBackRestore
    {
        public B_PCDataBackRestore()
        {
        }

        #region 系统数据库相关
        /// <summary>
        /// 获取系统数据库信息
        /// </summary>
        /// <returns>返回系统数据库名字及物理文件名</returns>
        public DataTable GetSysDataBase()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The filename column comes back as the physical path of the primary data file.
                strSql.AppendLine(" select name DBName,[filename] [FileName] From master.dbo.sysdatabases  ");
                // Leaves out the system databases and the Reporting Services databases, so only
                // application databases are listed.
                strSql.AppendLine(" where name not in ('master','tempdb','model','msdb','ReportServer','ReportServerTempDB','ReportServer$SQLEXPRESS','ReportServer$SQLEXPRESSTempDB') ");
                strSql.AppendLine(" order by name ");
                DataTable dtTemp = new SystemSettings.dbHelper.DB().ExecuteDataTable(strSql.ToString());
                return dtTemp;
            }
            catch (Exception exp)
            {
                // An empty table is returned on error, so a caller cannot tell a failed query from
                // a server with no user databases.
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return new DataTable();
            }
        }

        /// <summary>
        /// 系统数据库备份
        /// </summary>
        /// <param name="DataBaseNameList">数据库名ArrayList</param>
        /// <param name="BackupPath">备份目录路径</param>
        /// <param name="dTime">备份时间</param>
        /// <returns>备份是否成功</returns>
        public bool DataBaseBackup(ArrayList DataBaseNameList, string BackupPath, DateTime dTime,ref ArrayList arrDBList)
        {
            // Backs up each named database to BackupPath. Every .BAK path built is added to
            // arrDBList, which the caller owns and which is not cleared first.
            bool isSuc = false;
            try
            {
                StringBuilder strSql = new StringBuilder();
                DateTime dt = DateTime.Now;
                string bakPath = string.Empty;
                foreach (string item in DataBaseNameList)
                {
                    strSql.Clear();
                    // BackupPath is concatenated without a separator, so it must end with one. For
                    // example, "D:\Bak\" plus database "Sales" at 14:05:09 gives
                    // D:\Bak\Sales_<yyMMdd>_140509.BAK.
                    bakPath = BackupPath + item + "_" + dTime.ToString("yyMMdd") + "_" + dTime.ToString("HHmmss") + ".BAK";
                    // The path is recorded before the backup runs, so after a failure the list
                    // also holds the path of the database that failed.
                    arrDBList.Add(bakPath);
                    // SqlName brackets the database name and SqlText doubles any single quote in
                    // the path, so both stay inside their T-SQL tokens.
                    strSql.AppendLine(string.Format("  BACKUP DATABASE {0} TO DISK = '{1}' ", SqlName(item), SqlText(bakPath)));
                    // Each database is backed up in a separate call. An exception ends the loop,
                    // so later databases are skipped while earlier .BAK files remain on disk.
                    new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
                }
                isSuc = true;
            }
            catch (Exception exp)
            {
                ArrayList arrList = new ArrayList();
                arrList.Add("数据库备份失败");
                // A short failure line goes to the readme log and the full exception goes to the
                // error log, both under the system-error type.
                Log.GetIns().WriteReadmeLog(arrList, Log.LogType.系统错误信息);
                Log.GetIns().WriteErrorLog(exp, Log.LogType.系统错误信息);
                isSuc = false;
            }
            return isSuc;
        }

        /// <summary>
        /// 系统数据库还原
        /// </summary>
        /// <returns>成功还是失败</returns>
        public bool DataBaseRestore(string bakFile, string dataBaseName, string restorePath)
        {
            // A single batch first kills every session attached to the target database, then
            // restores it from bakFile over any existing database of that name.
            bool isSuc = false;
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Switching to master keeps this connection itself from holding the target
                // database open during the restore.
                strSql.AppendLine(" use master; ");
                strSql.AppendLine(" declare @dbname sysname  ");
                strSql.AppendLine(string.Format("  SET @dbname='{0}' ", SqlText(dataBaseName)));
                strSql.AppendLine("  declare @s nvarchar(1000)  ");
                // The cursor turns each spid attached to the database into a "kill <spid>" string,
                // and the loop below runs each one with exec.
                strSql.AppendLine("  declare tb cursor local for  ");
                strSql.AppendLine("  select s='kill '+cast(spid as varchar)  ");
                strSql.AppendLine("  from master..sysprocesses  ");
                strSql.AppendLine("  where dbid=db_id(@dbname)   ");
                strSql.AppendLine("  open tb  ");
                strSql.AppendLine("  fetch next from tb into @s  ");
                strSql.AppendLine("  while @@fetch_status=0  ");
                strSql.AppendLine("  begin  ");
                strSql.AppendLine("  exec(@s)  ");
                strSql.AppendLine("  fetch next from tb into @s  ");
                strSql.AppendLine("  end  ");
                strSql.AppendLine("  close tb  ");
                strSql.AppendLine("  deallocate tb  ");
                // REPLACE allows overwriting an existing database, and RECOVERY leaves the
                // restored database online.
                strSql.AppendLine(string.Format(" restore database  {0} From disk = '{1}' ", SqlName(dataBaseName), SqlText(bakFile)));
                strSql.AppendLine("  WITH REPLACE, RECOVERY,");
                // MOVE names the backup's logical files as dataBaseName and dataBaseName_log. The
                // restore fails if the backup uses other logical names. With restorePath
                // "D:\Data\" and database "Sales", the files go to D:\Data\Sales.mdf and
                // D:\Data\Sales_log.ldf, so restorePath must end with a separator.
                strSql.AppendLine(string.Format("  MOVE '{0}' TO '{1}',  ", SqlText(dataBaseName), SqlText(restorePath + string.Format("{0}.mdf", dataBaseName))));
                strSql.AppendLine(string.Format("  MOVE '{0}_log' TO '{1}' ", SqlText(dataBaseName), SqlText(restorePath + string.Format("{0}_log.ldf", dataBaseName))));
                new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
                isSuc = true;

            }
            catch (Exception exp)
            {
                ArrayList arrList = new ArrayList();
                // The failure message names the database so the log shows which restore failed.
                arrList.Add(string.Format("数据库【{0}】还原失败", dataBaseName));
                Log.GetIns().WriteReadmeLog(arrList, Log.LogType.系统错误信息);
                Log.GetIns().WriteErrorLog(exp, Log.LogType.系统错误信息);
                isSuc = false;
            }
            return isSuc;
        }

        #endregion

        #region 数据库自动备份

        /// <summary>
        /// 获取数据库自动备份配置信息
        /// </summary>
        public DataTable GetDBBackupConfig()
        {
            // Returns every row of the configuration table with no filter, and leaves it to the
            // caller to choose a row.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" select [id],[AutoBackup],[ScaleType],[BackupTime],[BackupPath]");
                strSql.AppendLine(" ,[NetworkStorage],[NetworkRootPath],[NetworkSubPath],[NetworkUserName],[NetworkPwd]");
                strSql.AppendLine(" ,[DeleteFileWeeks],[UpdateTime]");
                strSql.AppendLine(" from t_SYS_DBBackupConfig");
                DataTable dtTemp = new SystemSettings.dbHelper.DB().ExecuteDataTable(strSql.ToString());
                return dtTemp;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return new DataTable();
            }
        }

        /// <summary>
        /// Inserts one configuration row. It returns the affected row count from ExecuteNonQuery,
        /// or 0 when any step throws.
        /// </summary>
        public int AddDBBackupConfig(DBAutoBackupConfigModel dbAutoBackupConfigModel)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();

                strSql.AppendLine(" insert into t_SYS_DBBackupConfig ([AutoBackup],[ScaleType],[BackupTime],[BackupPath]");
                strSql.AppendLine(" ,[NetworkStorage],[NetworkRootPath],[NetworkSubPath],[NetworkUserName],[NetworkPwd]");
                strSql.AppendLine(" ,[DeleteFileWeeks],[UpdateTime])");
                strSql.AppendLine(" values ( ");
                // Booleans are written as 1 or 0 for the bit columns.
                strSql.AppendLine(string.Format(" {0}", dbAutoBackupConfigModel.AutoBackup ? 1 : 0));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.ScaleType)));
                // BackupTime is parsed and rewritten in 24-hour form, so "9:30" is stored as
                // "09:30:00", which fits the varchar(10) column. Text that cannot be parsed throws
                // FormatException, and the method returns 0.
                strSql.AppendLine(string.Format(" ,'{0}'", DateTime.Parse(dbAutoBackupConfigModel.BackupTime).ToString("HH:mm:ss")));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.BackupPath)));

                strSql.AppendLine(string.Format(" ,{0}", dbAutoBackupConfigModel.NetworkStorage ? 1 : 0));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.NetworkRootPath)));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.NetworkSubPath)));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.NetworkUserName)));
                strSql.AppendLine(string.Format(" ,'{0}'", SqlText(dbAutoBackupConfigModel.NetworkPwd)));
                // DeleteFileWeeks is written unquoted as a numeric literal.
                strSql.AppendLine(string.Format(" ,{0}", dbAutoBackupConfigModel.DeleteFileWeeks));
                // UpdateTime is stamped with the local time at the moment of the call.
                strSql.AppendLine(string.Format(" ,'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                strSql.AppendLine(" )");
                return new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return 0;
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose id matches the model, using the same
        /// conversions as AddDBBackupConfig. It returns 0 when no row has that id or when an error
        /// is caught.
        /// </summary>
        public int UptDBBackupConfig(DBAutoBackupConfigModel dbAutoBackupConfigModel)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();

                strSql.AppendLine(" update t_SYS_DBBackupConfig set");
                strSql.AppendLine(string.Format(" [AutoBackup]={0}", dbAutoBackupConfigModel.AutoBackup ? 1 : 0));
                strSql.AppendLine(string.Format(" ,[ScaleType]='{0}'", SqlText(dbAutoBackupConfigModel.ScaleType)));
                strSql.AppendLine(string.Format(" ,[BackupTime]='{0}'", DateTime.Parse(dbAutoBackupConfigModel.BackupTime).ToString("HH:mm:ss")));
                strSql.AppendLine(string.Format(" ,[BackupPath]='{0}'", SqlText(dbAutoBackupConfigModel.BackupPath)));

                strSql.AppendLine(string.Format(" ,[NetworkStorage]={0}", dbAutoBackupConfigModel.NetworkStorage ? 1 : 0));
                strSql.AppendLine(string.Format(" ,[NetworkRootPath]='{0}'", SqlText(dbAutoBackupConfigModel.NetworkRootPath)));
                strSql.AppendLine(string.Format(" ,[NetworkSubPath]='{0}'", SqlText(dbAutoBackupConfigModel.NetworkSubPath)));
                strSql.AppendLine(string.Format(" ,[NetworkUserName]='{0}'", SqlText(dbAutoBackupConfigModel.NetworkUserName)));
                strSql.AppendLine(string.Format(" ,[NetworkPwd]='{0}'", SqlText(dbAutoBackupConfigModel.NetworkPwd)));
                strSql.AppendLine(string.Format(" ,[DeleteFileWeeks]={0}", dbAutoBackupConfigModel.DeleteFileWeeks));
                strSql.AppendLine(string.Format(" ,[UpdateTime]='{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                strSql.AppendLine(string.Format(" where id={0}", dbAutoBackupConfigModel.id));
                return new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return 0;
            }
        }

        /// <summary>
        /// 检测网络映射连接情况
        /// </summary>
        /// <param name="NetworkUserName"></param>
        /// <param name="NetworkPwd"></param>
        /// <returns>网络映射异常情况: 53 未找到网络路径； 86 用户名或密码不正确</returns>
        public string CheckNetworkMapping(string NetworkRootPath, string NetworkUserName, string NetworkPwd)
        {
            // An empty result means the share could be mapped. "53" means the path was not found,
            // "86" means the login was rejected, and any other text is an exception message.
            string checkResult = string.Empty;
            try
            {
                StringBuilder strSql = new StringBuilder();

                //开启xp_cmdshell服务，并允许优化选项更改    
                strSql.AppendLine(" sp_configure 'show advanced options', 1  ");
                strSql.AppendLine(" RECONFIGURE ");
                // 'show advanced options' must be on before sp_configure can change xp_cmdshell,
                // so this batch has to run first.
                new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());

                strSql.Clear();
                strSql.AppendLine(" sp_configure 'xp_cmdshell', 1 ");
                strSql.AppendLine(" RECONFIGURE ");
                new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());

                strSql.Clear();
                // Tries to map drive Z: to the share. CmdArg first removes double quotes so a
                // value cannot end its quoted net use argument. SqlText then doubles single quotes
                // for the xp_cmdshell string literal.
                strSql.AppendLine(string.Format(" exec master..xp_cmdshell 'net use Z: \"{0}\" \"{1}\" /user:\"{2}\"'", SqlText(CmdArg(NetworkRootPath)), SqlText(CmdArg(NetworkPwd)), SqlText(CmdArg(NetworkUserName))));
                // xp_cmdshell returns one row per output line of the command.
                DataTable dtCmdShell = new SystemSettings.dbHelper.DB().ExecuteDataTable(strSql.ToString());
                // More than three output lines is taken as an error report, and its first line is
                // searched for the error numbers. If none of them matches, the result stays empty
                // and the Z: mapping is not deleted.
                if (dtCmdShell.Rows.Count > 3)
                {
                    if (dtCmdShell.Rows[0][0].ToString().Contains("53"))
                    {
                        checkResult = "53";
                    }
                    else if (dtCmdShell.Rows[0][0].ToString().Contains("86")|| dtCmdShell.Rows[0][0].ToString().Contains("1326"))//Logon failure: unknown user name or bad password
                    {
                        checkResult = "86";
                    }
                }
                else
                {
                    // With three or fewer lines and no known error number, the mapping worked, so
                    // it is removed to free Z:. If there are no rows at all, Rows[0] throws and
                    // the exception message is returned.
                    if (!dtCmdShell.Rows[0][0].ToString().Contains("53")
                        && !dtCmdShell.Rows[0][0].ToString().Contains("86")
                        && !dtCmdShell.Rows[0][0].ToString().Contains("1326"))
                    {
                        //没有异常信息 释放网络映射
                        checkResult = string.Empty;
                        strSql.Clear();
                        strSql.AppendLine(" exec master..xp_cmdshell 'net use Z: /delete'  ");
                        new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                checkResult = exp.Message;
            }
            finally
            {
                //检测完毕关闭xp_cmdshell服务
                try { new SystemSettings.dbHelper.DB().ExecuteNonQuery(" sp_configure 'xp_cmdshell', 0 \r\n RECONFIGURE "); }
                catch (Exception exp) { Log.GetIns().WriteErrorLog(exp, Log.LogType.管理); }
            }
            // By this point the finally block has switched xp_cmdshell off again, whatever the
            // outcome. 'show advanced options' is left on.
            return checkResult;
        }

        /// <summary>
        /// Checks sysobjects in the current database for any object with the given name, whatever
        /// its type.
        /// </summary>
        public bool isExistDBBackupConfig(string tableName = "t_SYS_DBBackupConfig")
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine("select count(1) ct from sysobjects ");
                strSql.AppendLine(string.Format(" where name='{0}'", SqlText(tableName)));
                if (Convert.ToInt32(new SystemSettings.dbHelper.DB().ExecuteScalar(strSql.ToString())) > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return false;
            }
        }

        /// <summary>
        /// Creates the configuration table with an identity primary key. It returns false, after
        /// logging, if the table already exists or the statement fails.
        /// </summary>
        public bool CreateDBConfigTable()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" CREATE TABLE [dbo].[t_SYS_DBBackupConfig](");
                strSql.AppendLine(" [id] [int] IDENTITY(1,1) NOT NULL,");
                strSql.AppendLine(" [AutoBackup] [bit] NOT NULL,");
                strSql.AppendLine(" [ScaleType] [varchar](10) NOT NULL,");
                strSql.AppendLine(" [BackupTime] [varchar](10) NOT NULL,");
                strSql.AppendLine(" [BackupPath] [varchar](500) NOT NULL,");
                strSql.AppendLine(" [NetworkStorage] [bit] NULL,");
                strSql.AppendLine(" [NetworkRootPath] [varchar](500) NULL,");
                strSql.AppendLine(" [NetworkSubPath] [varchar](200) NULL,");
                strSql.AppendLine(" [NetworkUserName] [varchar](50) NULL,");
                strSql.AppendLine(" [NetworkPwd] [varchar](50) NULL,");
                strSql.AppendLine(" [DeleteFileWeeks] [int] NULL,");
                strSql.AppendLine(" [UpdateTime] [datetime] NULL,");
                strSql.AppendLine(" [Retain1] [nvarchar](50) NULL,");
                strSql.AppendLine(" [Retain2] [nvarchar](50) NULL,");
                strSql.AppendLine("  CONSTRAINT [PK_t_SYS_DBBackupConfig_1] PRIMARY KEY CLUSTERED ");
                strSql.AppendLine(" ( [id] ASC )");
                strSql.AppendLine(" WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                strSql.AppendLine(" ) ON [PRIMARY]");
                new SystemSettings.dbHelper.DB().ExecuteNonQuery(strSql.ToString());
                return true;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return false;
            }
        }
        #endregion

        #region 链接服务器相关

        /// <summary>
        /// server_id 0 is the local server, so only linked or remote server entries are returned.
        /// </summary>
        public DataTable GetDBLinkServers()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.AppendLine(" select name ServerName,data_source ServerIP from sys.servers");
                strSql.AppendLine(" where server_id > 0");
                return new SystemSettings.dbHelper.DB().ExecuteDataTable(strSql.ToString());
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                return new DataTable();
            }
        }

        /// <summary>
        /// For each row, any existing linked server of that name is dropped with its logins. It is
        /// then added again as a SQLOLEDB server pointing at ServerIP, and rpc and rpc out are
        /// enabled on it.
        /// </summary>
        public bool UpdateDBLinkServer(DataTable dtDBLinkServers)
        {
            bool isSuc = false;
            try
            {
                ArrayList arrUpdateLinkServer = new ArrayList();
                StringBuilder strSql = new StringBuilder();
                foreach (DataRow row in dtDBLinkServers.Rows)
                {
                    strSql.Clear();
                    // The variable types cut server names to 20 characters and addresses to 50.
                    strSql.AppendLine(" declare @serverName varchar(20),@serverIP varchar(50)");
                    strSql.AppendLine(string.Format(" set @serverName='{0}'", SqlText(row["ServerName"].ToString())));
                    strSql.AppendLine(string.Format(" set @serverIP ='{0}'", SqlText(row["ServerIP"].ToString())));
                    strSql.AppendLine(" if exists(select 1 from master.dbo.sysservers where srvname=@serverName)");
                    strSql.AppendLine(" begin");
                    strSql.AppendLine("   exec sp_dropserver @serverName,'droplogins' ");
                    strSql.AppendLine(" end");
                    strSql.AppendLine(" exec sp_addlinkedserver @serverName,'','SQLOLEDB',@serverIP ");
                    // With useself 'false' and no local login, every local login is mapped to the
                    // given remote sa login.
                    strSql.AppendLine(" exec sp_addlinkedsrvlogin @serverName,'false',null,'sa','YOUR_LINKED_SERVER_PASSWORD' ");
                    strSql.AppendLine(" exec master.dbo.sp_serveroption @server=@serverName, @optname=N'rpc', @optvalue=N'true'");
                    strSql.AppendLine(" exec master.dbo.sp_serveroption @server=@serverName, @optname=N'rpc out', @optvalue=N'true'");
                    arrUpdateLinkServer.Add(strSql.ToString());
                    //更新单个链接服务器
                    new SystemSettings.dbHelper.DB().ExecuteScalar(strSql.ToString());
                }
                // Rows are applied one at a time, so an error stops the loop and leaves the
                // servers already rebuilt in place.
                isSuc = true;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.管理);
                isSuc = false;
            }
            return isSuc;
        }

        #endregion

        /// <summary>
        /// SQL字符串常量转义
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles single quotes so the value stays inside a T-SQL string literal, for example
            // O'Brien becomes O''Brien. Null stays null, which string.Format renders as empty
            // text.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// SQL标识符转义
        /// </summary>
        private static string SqlName(string value)
        {
            // Wraps the name in brackets and doubles any closing bracket, so a]b becomes [a]]b].
            return value == null ? null : "[" + value.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 去除命令行参数中的双引号
        /// </summary>
        private static string CmdArg(string value)
        {
            // Removes double quotes so the value cannot close a quoted command-line argument.
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
