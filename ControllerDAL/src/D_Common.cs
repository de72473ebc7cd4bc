using dbHelper;
using System.Text;

namespace ControllerDAL
{
    public class D_Common
    {
        private DB dbo;

        public D_Common()
        {
            this.dbo = new DB();
        }
        public D_Common(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlName(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// 创建数据库是否成功
        /// </summary>
        /// <param name="DbName">数据库名</param>
        /// <returns></returns>
        public bool CreateProcessDataBase(string DbName)
        {
            bool isOk = false;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat(@"
                                USE [master]
                                
                                if exists(select * from sysdatabases where name='{1}')
	                                begin
		                                select '1'     
	                                end
                                else
	                                begin
	                                    CREATE DATABASE [{0}]
	                                        CONTAINMENT = NONE
	                                        ON  PRIMARY 
	                                    ( NAME = N'{1}', FILENAME = N'D:\Program Files\DB\{1}.mdf' , SIZE = 5120KB , MAXSIZE = UNLIMITED, FILEGROWTH = 1024KB )
	                                        LOG ON 
	                                    ( NAME = N'{1}_log', FILENAME = N'D:\Program Files\DB\{1}_log.ldf' , SIZE = 1024KB , MAXSIZE = 2048GB , FILEGROWTH = 10%)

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

                                ", SqlName(DbName), SqlText(DbName));

                object i = this.dbo.ExecuteScalar(stringBuilder.ToString());
                if (int.Parse(i.ToString()) > 1)
                {
                    stringBuilder.Clear();
                    stringBuilder.AppendFormat(@"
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

                                end", SqlName(DbName));
                    i = this.dbo.ExecuteScalar(stringBuilder.ToString());

                    if (int.Parse(i.ToString()) >= 1)
                        isOk = true;
                }
            }
            catch
            {
                throw;
            }
            return isOk;
        }
    }
}
