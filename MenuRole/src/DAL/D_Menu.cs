/*
 * Sets up and reads the menu-permission store of a SQL Server database through one DB helper that
 * every method shares. CreateUserGroupAuthorityTable creates the user, group, permission, mapping,
 * finger and equipment-login tables when they are missing. The seeding methods insert into those
 * tables, so the table setup has to run first. CreateUserGroupAuthorityInfo, or its older variant,
 * then seeds the fixed groups sa, default and level-1 to level-3, their accounts and mappings, and
 * turns MenuAuthModel trees into permission rows through the recursive sqlUserGroupAuth. The query
 * methods read those permission rows back per user or per group, and all text put into SQL is
 * built by string formatting with single quotes doubled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Text;
using System.Collections;
using ComponentParts;
using MenuRole.DBHelper;
using MenuRole.Model;

namespace MenuRole.DAL
{
    /// <summary>
    /// 菜单数据库访问层
    /// </summary>
    public class D_Menu
    {
        /// <summary>
        /// The one data-access helper, built in the constructor; every query and script in this
        /// class runs through it against the database it was built for.
        /// </summary>
        private DB _db;
        /// <summary>
        /// 菜单数据库访问层构造函数
        /// </summary>
        /// <param name="connStr">数据库连接字符串</param>
        /// <param name="dbIp">数据库IP地址</param>
        public D_Menu(string connStr, string dbIp)
        {
            // connStr and dbIp are handed to DB as they are; this class does no checking of them.
            this._db = new DB(connStr, dbIp);
        }

        /// <summary>
        /// 获取默认用户组
        /// </summary>
        /// <returns></returns>
        public string GetDefaultGroup()
        {
            StringBuilder stb = new StringBuilder();
            try
            {
                stb.AppendLine(@"
                 select UserGroupNo from t_SYS_UserGroup where IsDefault=1
                ");

                DataTable dt = _db.ExecuteDataTable(stb.ToString());
                // A null table or no IsDefault=1 row gives the empty string. With several such
                // rows the first is returned, and with no ORDER BY the database decides which row
                // is first. CreateUserGroupAuthorityInfoOld reads this blank result to decide
                // whether to insert the default group.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["UserGroupNo"].ToString();
                }
                return "";
            }
            catch
            {
                // The original exception is rethrown unchanged, so callers see query failures
                // exactly as if there were no try.
                throw;
            }
        }
        /// <summary>
        /// 开发者权限获取开发者部分菜单
        /// </summary>
        /// <returns></returns>
        public DataTable GetMenuSa()
        {
            StringBuilder stb = new StringBuilder();
            // Picks sa's menu rows (AuthNo null) whose MenuNo appears in no other group's menu
            // rows, i.e. menus only the sa group holds. Example: sa holds M1 and M2 and level-1
            // holds M2, so only M1 comes back.
            stb.AppendLine(@"
            select MenuNo, UserGroupNo from t_SYS_UserGroupPermission where UserGroupNo='sa' and AuthNo is null and MenuNo not in (
            select MenuNo from t_SYS_UserGroupPermission where UserGroupNo != 'sa' and AuthNo is null group by MenuNo) 
            ");
            return _db.ExecuteDataTable(stb.ToString());
        }

        /// <summary>
        /// 初始化用户组权限
        /// </summary>
        public void CreateUserGroupAuthorityTable()
        {
            ArrayList list = new ArrayList();
            StringBuilder stb = new StringBuilder();

            // Each table is created only when sysobjects has no object with that name. Rerunning
            // the script therefore adds nothing, but an existing table is never altered, so a
            // column added here does not reach databases that already have the table. IsValid
            // defaults to 1, IsDefault and AuthType to 0. The extended property on AuthType
            // records its meaning: a value below 100 is a menu (1 a window component, 2 a class
            // component), and 100 or more is a permission.
            stb.AppendLine(@"
                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_User')) < 1
                begin
	                CREATE TABLE [dbo].[t_SYS_User](
		                [id] [int] IDENTITY(1,1) NOT NULL,
		                [UserNo] [nvarchar](50) NULL,
		                [UserName] [nvarchar](50) NULL,
		                [Password] [nvarchar](100) NULL,
		                [UserNickName] [nvarchar](50) NULL,
		                [UserGroupNo] [nvarchar](50) NULL,
		                [Notes] [nvarchar](200) NULL,
		                [CreateTime] [datetime] NULL,
		                [UpdateTime] [datetime] NULL,
		                [IsValid] [bit] NULL,
                        [CardNo] [nvarchar](50) NULL,
	                 CONSTRAINT [PK_t_SYS_User_1] PRIMARY KEY CLUSTERED 
	                (
		                [id] ASC
	                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	                ) ON [PRIMARY]
	                ALTER TABLE [dbo].[t_SYS_User] ADD  CONSTRAINT [DF_t_SYS_User_IsValid]  DEFAULT ((1)) FOR [IsValid]
                end

                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroup')) < 1
                begin
	                CREATE TABLE [dbo].[t_SYS_UserGroup](
	                    [id] [int] IDENTITY(1,1) NOT NULL,
	                    [UserGroupNo] [nvarchar](50) NULL,
	                    [UserGroupName] [nvarchar](50) NULL,
	                    [UserGroupNameText] [nvarchar](50) NULL,
	                    [Notes] [nvarchar](200) NULL,
	                    [CreateTime] [datetime] NULL,
	                    [UpdateTime] [datetime] NULL,
	                    [IsValid] [bit] NULL,
	                    [IsDefault] [bit] NULL,
                     CONSTRAINT [PK_t_SYS_UserGroup_1] PRIMARY KEY CLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    ) ON [PRIMARY]
                    ALTER TABLE [dbo].[t_SYS_UserGroup] ADD  CONSTRAINT [DF_t_SYS_UserGroup_IsValid]  DEFAULT ((1)) FOR [IsValid]
                    ALTER TABLE [dbo].[t_SYS_UserGroup] ADD  CONSTRAINT [DF_t_SYS_UserGroup_IsDefault]  DEFAULT ((0)) FOR [IsDefault]
                end

                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroupPermission')) < 1
                begin
	                CREATE TABLE [dbo].[t_SYS_UserGroupPermission](
	                    [id] [int] IDENTITY(1,1) NOT NULL,
	                    [UserGroupNo] [nvarchar](50) NULL,
	                    [MenuNo] [nvarchar](50) NULL,
	                    [AuthNo] [nvarchar](50) NULL,
                        [ParentAuthNo] [nvarchar](50) NULL,
	                    [Notes] [nvarchar](200) NULL,
	                    [CreateTime] [datetime] NULL,
	                    [AuthType] [tinyint] NULL,
                        [IsDisplay] [nvarchar](50) NULL,
                        [IsEnable] [nvarchar](50) NULL,
                        [RoleNo] [nvarchar](50) NULL
                     CONSTRAINT [PK_t_SYS_UserGroupPermission_1] PRIMARY KEY CLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    ) ON [PRIMARY]
                    ALTER TABLE [dbo].[t_SYS_UserGroupPermission] ADD  CONSTRAINT [DF_t_SYS_UserGroupPermission_AuthType]  DEFAULT ((0)) FOR [AuthType]
                    EXEC sys.sp_addextendedproperty @name=N'MS_Description', @value=N'小于100表示菜单(1表示菜单是窗体组件 2表示菜单是类组件)。 大于等于100表示权限。' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N't_SYS_UserGroupPermission', @level2type=N'COLUMN',@level2name=N'AuthType'
                end

                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroupMapping')) < 1
                begin
                    CREATE TABLE [dbo].[t_SYS_UserGroupMapping](
	                    [id] [int] IDENTITY(1,1) NOT NULL,
	                    [UserName] [nvarchar](50) NULL,
	                    [UserGroupNo] [nvarchar](50) NULL,
	                    [CreateTime] [datetime] NULL,
	                    [UpdateTime] [datetime] NULL,
                     CONSTRAINT [PK_t_SYS_UserGroupMapping_1] PRIMARY KEY CLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    ) ON [PRIMARY]
                end
                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserFinger')) < 1
                begin
                CREATE TABLE [dbo].[t_SYS_UserFinger](
	                [id] [bigint] IDENTITY(1,1) NOT NULL,
	                [UserNo] [varchar](50) NOT NULL,
	                [FingerFPID] [int] NULL,
	                [FingerTemplate] [varchar](max) NULL,
	                [Notes] [nvarchar](200) NULL,
	                [CreateTime] [datetime] NULL,
                 CONSTRAINT [PK_t_SYS_UserFinger] PRIMARY KEY CLUSTERED 
                (
	                [id] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                end
                if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_EquipmentLogin')) < 1
                begin
                CREATE TABLE [dbo].[t_SYS_EquipmentLogin](
	                [id] [bigint] IDENTITY(1,1) NOT NULL,
	                [CardNo] [nvarchar](50) NOT NULL,
                    [FaceNo] [nvarchar](50) NOT NULL,
	                [UserName] [nvarchar](50) NULL,
	                [Notes] [nvarchar](200) NULL,
	                [CreateTime] [datetime] NULL,
	                [UpdateTime] [datetime] NULL,
					[IsValid] [int] NULL,
                 CONSTRAINT [PK_t_SYS_EquipmentLogin_1] PRIMARY KEY CLUSTERED 
                (
	                [id] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY]
                end
                ");
            // The whole multi-table script is a single list entry, so ExecuteSqlTran_1 receives it
            // as one batch string.
            list.Add(stb.ToString());

            _db.ExecuteSqlTran_1(list);
        }
        
        /// <summary>
        /// 获取某个表是否存在
        /// </summary>
        public int GetTableCnt(string tableName)
        {
            StringBuilder stb = new StringBuilder();
            // Returns 0 when no such object exists and 1 when it does. Quotes in the name are
            // doubled so it stays inside the literal; a null name formats as empty text.
            stb.AppendFormat(@"select count(*) from sysobjects where id = object_id('dbo.{0}')", tableName?.Replace("'", "''"));
            int ret = Convert.ToInt32(_db.ExecuteScalar(stb.ToString()));
            return ret;
        }

        /// <summary>
        /// 初始化用户组权限
        /// </summary>
        public void CreateUserGroupAuthorityInfoOld(List<MenuAuthModel> Menu, List<MenuAuthModel> MenuAuth)
        {
            // Does nothing unless both lists are non-null and non-empty. MenuAuth must be
            // non-empty even though sa's rows come from Menu alone.
            if (Menu != null && Menu.Count > 0 && MenuAuth != null && MenuAuth.Count > 0)
            {
                ArrayList list = new ArrayList();
                StringBuilder stb = new StringBuilder();

                // sa
                bool hasSa = true;
                // The four probes run before any insert, so each flag records whether the group
                // existed at the start of this call. Later, permission rows are generated only for
                // groups that were absent then, and groups that already existed keep their current
                // permission rows untouched.
                stb.AppendLine(@"
                 select id from t_SYS_UserGroup where UserGroupNo = 'sa'
                ");
                DataTable dt1 = _db.ExecuteDataTable(stb.ToString());
                if (dt1 == null || dt1.Rows.Count < 1)
                {
                    hasSa = false;
                }
                // level-1
                stb.Clear();
                bool hasLevel1 = true;
                stb.AppendLine(@"
                 select id from t_SYS_UserGroup where UserGroupNo = 'level-1'
                ");
                dt1 = _db.ExecuteDataTable(stb.ToString());
                if (dt1 == null || dt1.Rows.Count < 1)
                {
                    hasLevel1 = false;
                }
                // level-2
                stb.Clear();
                bool hasLevel2 = true;
                stb.AppendLine(@"
                 select id from t_SYS_UserGroup where UserGroupNo = 'level-2'
                ");
                dt1 = _db.ExecuteDataTable(stb.ToString());
                if (dt1 == null || dt1.Rows.Count < 1)
                {
                    hasLevel2 = false;
                }
                // level-3
                stb.Clear();
                bool hasLevel3 = true;
                stb.AppendLine(@"
                 select id from t_SYS_UserGroup where UserGroupNo = 'level-3'
                ");
                dt1 = _db.ExecuteDataTable(stb.ToString());
                if (dt1 == null || dt1.Rows.Count < 1)
                {
                    hasLevel3 = false;
                }

                //sa
                stb.Clear();

                // Each block checks before it inserts, so the sa group, its developer account and
                // the account-to-group mapping are each created at most once, however often this
                // runs. {0} receives the value CryptionCommon.MD5 returns, which is stored as the
                // password.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'sa') < 1
                begin
                    -- 不存在用户组sa，新建sa用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'sa'
                        ,'sa'
                        ,'开发者权限'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='LanteBex') < 1
                begin
                    -- 不存在用户LanteBex，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]                       
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'LanteBex'
                        ,'LanteBex'
                        ,'{0}'
                        ,'LanteBex'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='LanteBex' and UserGroupNo='sa') < 1
                begin
                    -- 不存在用户lantebex和开发者权限组 sa的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                    ,[UserGroupNo]
                    ,[CreateTime]
                    ,[UpdateTime] ) values (
                        'LanteBex','sa',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("<DEVELOPER_PASSWORD>"));

                list.Add(stb.ToString());


                //level-1
                stb.Clear();

                // Same guarded pattern for level-1: the group, a user of the same name and their
                // mapping, each inserted only when absent, with the password slot filled from
                // CryptionCommon.MD5.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-1') < 1
                begin
                    -- 不存在用户组level-1，新建level-1用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-1'
                        ,'level-1'
                        ,'level-1'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-1') < 1
                begin
                    -- 不存在用户level-1，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-1'
                        ,'level-1'
                        ,'{0}'
                        ,'level-1'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-1' and UserGroupNo='level-1') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                  ,[UserGroupNo]
                  ,[CreateTime]
                  ,[UpdateTime] ) values (
                        'level-1','level-1',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());
                
                //level-2
                stb.Clear();

                // level-2 follows the level-1 pattern exactly; only the names differ.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-2') < 1
                begin
                    -- 不存在用户组level-2，新建level-2用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-2'
                        ,'level-2'
                        ,'level-2'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-2') < 1
                begin
                    -- 不存在用户level-2，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-2'
                        ,'level-2'
                        ,'{0}'
                        ,'level-2'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-2' and UserGroupNo='level-2') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                  ,[UserGroupNo]
                  ,[CreateTime]
                  ,[UpdateTime] ) values (
                        'level-2','level-2',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());
                
                //level-3
                stb.Clear();

                // level-3 follows the level-1 pattern exactly; only the names differ.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-3') < 1
                begin
                    -- 不存在用户组level-3，新建level-3用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-3'
                        ,'level-3'
                        ,'level-3'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-3') < 1
                begin
                    -- 不存在用户level-3，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-3'
                        ,'level-3'
                        ,'{0}'
                        ,'level-3'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-3' and UserGroupNo='level-3') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                    ,[UserGroupNo]
                    ,[CreateTime]
                    ,[UpdateTime] ) values (
                        'level-3','level-3',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());

                // 添加default用户组
                if (string.IsNullOrWhiteSpace(GetDefaultGroup()))
                {
                    // The default group is added only when no row has IsDefault=1, whatever that
                    // row's name. Its permission rows come from MenuAuth entries named default and
                    // join the same list, so they run in the same execution as the group inserts
                    // above.
                    stb.Clear();
                    stb.AppendLine(@"
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                      ,[UserGroupName]
                      ,[UserGroupNameText]
                      ,[Notes]
                      ,[CreateTime]
                      ,[UpdateTime]
                      ,[IsValid]
                      ,[IsDefault]) values 
                    (
                        'default'
                      ,'default'
                      ,'默认用户组'
                      ,'未登录的默认权限'
                      ,getdate()
                      ,getdate()
                      ,1
                      ,1
                    )
                    ");
                    list.Add(stb.ToString());

                    string sqlGroupAuth = "";
                    // Matching lowercases Name, so Default or DEFAULT also match. An entry whose
                    // Name is null throws a NullReferenceException here.
                    var menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "default").ToList();
                    this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "default", string.Empty);
                    list.Add(sqlGroupAuth);
                }

                // First execution: every group, user and mapping script, plus any default-group
                // permission rows.
                _db.ExecuteSqlTran_1(list);

                // The same list object is reused, so it is cleared before each new batch;
                // otherwise the earlier scripts would be sent again.
                list.Clear();

                #region 生成用户组和权限对应关系

                // sa
                if (!hasSa)
                {
                    string sqlGroupAuth = "";
                    // sa gets permission rows for the whole Menu tree rather than a filtered
                    // MenuAuth subset, and only when sa did not exist before this call.
                    this.sqlUserGroupAuth(Menu, ref sqlGroupAuth, "sa", string.Empty);
                    list.Add(sqlGroupAuth);
                    _db.ExecuteSqlTran_1(list);
                }
                
                list.Clear();
                // level-1用户组对应权限表
                if (!hasLevel1)
                {
                    string sqlGroupAuth = "";
                    // Only MenuAuth entries whose lowercased Name equals the group number feed
                    // this group, and their child trees come with them.
                    var menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-1").ToList();
                    this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-1", string.Empty);
                    list.Add(sqlGroupAuth);
                }

                // level-2用户组对应权限表
                if (!hasLevel2)
                {
                    string sqlGroupAuth = "";
                    var menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-2").ToList();
                    this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-2", string.Empty);
                    list.Add(sqlGroupAuth);
                }
                
                // level-3用户组对应权限表
                if (!hasLevel3)
                {
                    string sqlGroupAuth = "";
                    var menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-3").ToList();
                    this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-3", string.Empty);
                    list.Add(sqlGroupAuth);
                }
                
                // One execution covers all the level groups that were new in this call; if none
                // were new, the list passed is empty.
                _db.ExecuteSqlTran_1(list);

                #endregion
            }
        }
        
        /// <summary>
        /// 初始化用户组权限
        /// </summary>
        public void CreateUserGroupAuthorityInfo(List<MenuAuthModel> Menu, List<MenuAuthModel> MenuAuth)
        {
            // Same guard as the older variant, but this version rebuilds every permission row on
            // each call instead of only the rows of new groups.
            if (Menu != null && Menu.Count > 0 && MenuAuth != null && MenuAuth.Count > 0)
            {
                ArrayList list = new ArrayList();
                StringBuilder stb = new StringBuilder();

                //sa
                stb.Clear();

                // The same guarded sa group, developer account and mapping script as in the older
                // variant.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'sa') < 1
                begin
                    -- 不存在用户组sa，新建sa用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'sa'
                        ,'sa'
                        ,'开发者权限'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='LanteBex') < 1
                begin
                    -- 不存在用户LanteBex，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]                       
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'LanteBex'
                        ,'LanteBex'
                        ,'{0}'
                        ,'LanteBex'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='LanteBex' and UserGroupNo='sa') < 1
                begin
                    -- 不存在用户lantebex和开发者权限组 sa的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                    ,[UserGroupNo]
                    ,[CreateTime]
                    ,[UpdateTime] ) values (
                        'LanteBex','sa',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("<DEVELOPER_PASSWORD>"));

                list.Add(stb.ToString());
                // The sa group and its account are executed on their own, before anything else is
                // created.
                _db.ExecuteSqlTran_1(list);
                
                //level default
                stb.Clear();
                list.Clear();
                // Here the default group is looked up by the name default rather than by
                // IsDefault, and it is created with IsDefault=1 and IsValid=1.
                stb.AppendLine(@"
              if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'default') < 1
                begin
                    -- 不存在用户组default，新建default用户组
                     insert into t_SYS_UserGroup (
                       [UserGroupNo]
                      ,[UserGroupName]
                      ,[UserGroupNameText]
                      ,[Notes]
                      ,[CreateTime]
                      ,[UpdateTime]
                      ,[IsValid]
                      ,[IsDefault]) values 
                    (
                       'default'
                      ,'default'
                      ,'默认用户组'
                      ,'未登录的默认权限'
                      ,getdate()
                      ,getdate()
                      ,1
                      ,1
                    )
                end                   
                    ");
                list.Add(stb.ToString());
                _db.ExecuteSqlTran_1(list);

                //level-1
                stb.Clear();
                list.Clear();
                // The level-1 to level-3 scripts are collected in one list and executed together
                // below; each insert is guarded, so existing rows are left alone.
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-1') < 1
                begin
                    -- 不存在用户组level-1，新建level-1用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-1'
                        ,'level-1'
                        ,'level-1'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-1') < 1
                begin
                    -- 不存在用户level-1，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-1'
                        ,'level-1'
                        ,'{0}'
                        ,'level-1'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-1' and UserGroupNo='level-1') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                  ,[UserGroupNo]
                  ,[CreateTime]
                  ,[UpdateTime] ) values (
                        'level-1','level-1',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());

                //level-2
                stb.Clear();
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-2') < 1
                begin
                    -- 不存在用户组level-2，新建level-2用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-2'
                        ,'level-2'
                        ,'level-2'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-2') < 1
                begin
                    -- 不存在用户level-2，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-2'
                        ,'level-2'
                        ,'{0}'
                        ,'level-2'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-2' and UserGroupNo='level-2') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                  ,[UserGroupNo]
                  ,[CreateTime]
                  ,[UpdateTime] ) values (
                        'level-2','level-2',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());

                //level-3
                stb.Clear();
                stb.AppendFormat(@"
                if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-3') < 1
                begin
                    -- 不存在用户组level-3，新建level-3用户组
                    insert into t_SYS_UserGroup (
                        [UserGroupNo]
                        ,[UserGroupName]
                        ,[UserGroupNameText]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                        ,[IsDefault]) values 
                    (
                        'level-3'
                        ,'level-3'
                        ,'level-3'
                        ,''
                        ,getdate()
                        ,getdate()
                        ,1
                        ,0
                    )
                end

                if (select count(*) from t_SYS_User where UserName='level-3') < 1
                begin
                    -- 不存在用户level-3，新建
                    insert into t_SYS_User (
                        [UserNo]
                        ,[UserName]
                        ,[Password]
                        ,[UserNickName]
                        ,[Notes]
                        ,[CreateTime]
                        ,[UpdateTime]
                        ,[IsValid]
                    ) values (
                        'level-3'
                        ,'level-3'
                        ,'{0}'
                        ,'level-3'
                        ,'',getdate(),getdate(),1
                    )
                end

                if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-3' and UserGroupNo='level-3') < 1
                begin
                    -- 不存在用户level-1和权限组level-1的对应关系，新建
                    insert into t_SYS_UserGroupMapping (
                    [UserName]
                    ,[UserGroupNo]
                    ,[CreateTime]
                    ,[UpdateTime] ) values (
                        'level-3','level-3',getdate(),getdate()
                    )
                end
                ", CryptionCommon.MD5("1234"));
                list.Add(stb.ToString());
                // All three level scripts go in one execution, after sa and default already exist.
                _db.ExecuteSqlTran_1(list);



                #region 生成用户组和权限对应关系

                // The first permission batch starts by deleting every row of
                // t_SYS_UserGroupPermission. All groups, including any added by other means, lose
                // their rows and end up with only what is generated below.
                list.Clear();
                // 清空权限表
                list.Add("delete from t_SYS_UserGroupPermission");
                
                // sa
                string sqlGroupAuth = "";
                // sa's rows are built from the full Menu tree with an empty ParentAuthNo at the
                // top level.
                this.sqlUserGroupAuth(Menu, ref sqlGroupAuth, "sa", string.Empty);
                list.Add(sqlGroupAuth);
                _db.ExecuteSqlTran_1(list);
                
                sqlGroupAuth = "";
                // The list is not cleared before this batch, so it still holds the delete and the
                // sa inserts. This execution runs them again before the default inserts; if
                // entries run in list order, the table ends with one set of sa rows and one set of
                // default rows.
                var menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "default").ToList();
                this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "default", string.Empty);
                list.Add(sqlGroupAuth);
                _db.ExecuteSqlTran_1(list);

                list.Clear();
                // level-1用户组对应权限表
                sqlGroupAuth = "";
                // Each level group is rebuilt from the MenuAuth entries named after it and
                // executed in its own batch after a clear.
                menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-1").ToList();
                this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-1", string.Empty);
                list.Add(sqlGroupAuth);
                _db.ExecuteSqlTran_1(list);
                
                list.Clear();
                // level-2用户组对应权限表
                sqlGroupAuth = "";
                menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-2").ToList();
                this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-2", string.Empty);
                list.Add(sqlGroupAuth);
                _db.ExecuteSqlTran_1(list);

                list.Clear();
                // level-3用户组对应权限表
                sqlGroupAuth = "";
                menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == "level-3").ToList();
                this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, "level-3", string.Empty);
                list.Add(sqlGroupAuth);
                
                _db.ExecuteSqlTran_1(list);
                #endregion

                #region 添加临时账户
                // 添加临时账户
                stb.Clear();
                list.Clear();
                // Any other group named in MenuAuth gets its own group row and permission rows, so
                // an entry with a new Name creates a new group.
                foreach (var menu in MenuAuth)
                {
                    // The five fixed names are skipped, and ReferenceEquals against First keeps
                    // only the first entry for each lowercased name. Example: names Ops, ops, QA.
                    // Ops is handled as group ops, with rows built from both the Ops and ops
                    // entries; the later ops entry is skipped; QA becomes group qa.
                    if (menu.Name.ToLower() != "sa" &&
                        menu.Name.ToLower() != "level-1" &&
                        menu.Name.ToLower() != "level-2" &&
                        menu.Name.ToLower() != "level-3" &&
                        menu.Name.ToLower() != "default" &&
                        object.ReferenceEquals(MenuAuth.First(w => w.Name.ToLower() == menu.Name.ToLower()), menu))
                    {
                        // stb is not cleared inside the loop, so each string added to list also
                        // carries the guarded inserts of every earlier extra group. The count
                        // check keeps those repeats from adding rows. The lowercased name fills
                        // UserGroupNo, UserGroupName and UserGroupNameText.
                        stb.AppendFormat(@"
                         if (select count(*) from t_SYS_UserGroup where UserGroupNo = '{0}') < 1
                           begin
                               -- 不存在用户组default，新建default用户组
                                insert into t_SYS_UserGroup (
                                              [UserGroupNo]
                                              ,[UserGroupName]
                                              ,[UserGroupNameText]
                                              ,[Notes]
                                              ,[CreateTime]
                                              ,[UpdateTime]
                                              ,[IsValid]
                                              ,[IsDefault]) values 
                                          (
                                              '{0}'
                                              ,'{0}'
                                              ,'{0}'
                                              ,''
                                              ,getdate()
                                              ,getdate()
                                              ,1
                                              ,0
                                          )
                           end                   
                    ", EscapeSqlText(menu.Name.ToLower()));

                        list.Add(stb.ToString());
                        sqlGroupAuth = "";
                        menuAuthTemp = MenuAuth.Where(w => w.Name.ToLower() == menu.Name.ToLower()).ToList();
                        // Each extra group's permission script goes in right after its group
                        // insert, so the group row exists before its permissions are written.
                        this.sqlUserGroupAuth(menuAuthTemp, ref sqlGroupAuth, menu.Name.ToLower(), string.Empty);
                        list.Add(sqlGroupAuth);
                    }
                }

                // The extra groups need no delete of their own, because the permission table was
                // emptied at the start of the permission section.
                _db.ExecuteSqlTran_1(list);
                #endregion
            }
        }

        /// <summary>
        /// 递归生成用户组权限的insert语句，增加用户组权限
        /// </summary>
        /// <param name="menuAuth">单菜单集合</param>
        /// <param name="sqlGenUserGroupAuth">增加用户组权限的insert语句(传ref)</param>
        /// <param name="userGroupNo">用户组编号</param>
        /// <param name="parentAuthNo">父节点权限编号</param>
        private void sqlUserGroupAuth(IList<MenuAuthModel> menuAuth, ref string sqlGenUserGroupAuth, string userGroupNo, string parentAuthNo)
        {
            // Walks the tree depth-first, writing a parent's insert before its children's, and
            // appends every insert to the ref string, so the caller gets one concatenated script
            // for all levels.
            foreach (var item in menuAuth)
            {
                // Only entries with a MenuNo and IsDisplay equal to the text 1 produce a row;
                // entries that produce no row still have their children visited.
                if (!string.IsNullOrEmpty(item.MenuNo) && item.IsDisplay == "1")
                {
                    // item.MenuNo is written into the AuthNo column, and the MenuNo column is left
                    // out of the insert. Every value, AuthType included, is quoted as text, and
                    // EscapeSqlText turns null into an empty string.
                    sqlGenUserGroupAuth += string.Format(@"
                insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[AuthNo],[ParentAuthNo],[AuthType],[IsDisplay],[IsEnable],[RoleNo],[CreateTime]) 
                values ( '{0}','{1}','{2}','{3}','{4}','{5}','{6}',getdate() )",
                        EscapeSqlText(userGroupNo),
                        EscapeSqlText(item.MenuNo),
                        EscapeSqlText(parentAuthNo),
                        EscapeSqlText(item.Type), EscapeSqlText(item.IsDisplay), EscapeSqlText(item.IsEnable), EscapeSqlText(item.RoleNo));
                }

                if (item.menuAuthModels != null && item.menuAuthModels.Count > 0)
                {
                    // Children get this item's MenuNo as ParentAuthNo, even when this item
                    // produced no row. Example: A (MenuNo M1, IsDisplay 1) with child B (M2,
                    // IsDisplay 1) gives rows (g, M1, '') and then (g, M2, M1).
                    this.sqlUserGroupAuth(item.menuAuthModels, ref sqlGenUserGroupAuth, userGroupNo, item.MenuNo);
                }

            }
        }

        /// <summary>
        /// 将值转换为SQL字符串字面量内容(单引号转义)
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            // Doubles each single quote so the value stays inside one string literal: a'b becomes
            // a''b. Convert.ToString turns null into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 查询授权菜单
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns>authMenu</returns>
        public DataTable GetAuthorityMenu(string UserName)
        {
            StringBuilder stb = new StringBuilder();
            // A null or empty UserName returns, unmerged, the rows of every valid group with
            // IsDefault=1, including the id and UserGroupNo columns.
            if (string.IsNullOrEmpty(UserName))
            {
                stb.Append(@"
                    select id, UserGroupNo, MenuNo, AuthNo, ParentAuthNo, AuthType, IsDisplay, IsEnable, RoleNo from t_SYS_UserGroupPermission
                    where UserGroupNo in 
                    (
                        select UserGroupNo from t_SYS_UserGroup where IsDefault=1 and IsValid=1
                    ) ");
            }
            else
            {
                // For a named user, rows from all valid groups mapped to that name are merged.
                // Rows equal on MenuNo, AuthNo, ParentAuthNo, AuthType and RoleNo become one, and
                // IsDisplay and IsEnable take the largest text value. Example: groups giving 0 and
                // 1 for the same AuthNo yield 1. B.IsValid=1 also drops mappings whose group row
                // is missing. This branch returns no id or UserGroupNo column.
                stb.AppendFormat(@"
                                  select MenuNo, AuthNo, ParentAuthNo, AuthType, max(IsDisplay) IsDisplay, max(IsEnable) IsEnable, RoleNo from (
                                   select id, UserGroupNo,MenuNo, AuthNo, ParentAuthNo, AuthType, IsDisplay, IsEnable, RoleNo from t_SYS_UserGroupPermission
                                                      where UserGroupNo in 
                                                      (
                                                          select A.UserGroupNo from t_SYS_UserGroupMapping A
                                                          left join t_SYS_UserGroup B
                                                          on A.UserGroupNo = B.UserGroupNo
                                                          where A.UserName='{0}' and B.IsValid=1
                                                      )
                                  ) a
                                  group by MenuNo,AuthNo, ParentAuthNo, AuthType, RoleNo", UserName.Replace("'", "''"));
            }
            return _db.ExecuteDataTable(stb.ToString());
        }

        /// <summary>
        /// 查询授权菜单
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns>authMenu</returns>
        public DataTable GetAuthMenu(string UserName)
        {
            StringBuilder stb = new StringBuilder();
            // The argument is matched against UserGroupNo directly, not resolved through
            // t_SYS_UserGroupMapping; a null argument is interpolated as empty text.
            string userGroupNo = UserName?.Replace("'", "''");
            // Unlike GetAuthorityMenu, this returns no RoleNo column and does not merge rows.
            stb.Append($@"
                    select id, UserGroupNo,MenuNo, AuthNo, ParentAuthNo, AuthType, IsDisplay, IsEnable from t_SYS_UserGroupPermission
                    where UserGroupNo = '{userGroupNo}' ");
            return _db.ExecuteDataTable(stb.ToString());
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <returns></returns>
        private DataTable GetAuthority()
        {
            // Reads every group's UserGroupNo and MenuNo pair, with no filter.
            string authoritySql = " select UserGroupNo,MenuNo from t_SYS_UserGroupPermission ";
            DataTable dt = _db.ExecuteDataTable(authoritySql);
            return dt;
        }
    }
}
