/*
 * Handles the SQL for users, user groups, group-menu permissions, fingerprint templates and card
 * or face logins by building statement text and running it through one DB helper. Each public
 * method formats its own SQL string, passes values through SqlText, and either returns what the
 * helper gives back or turns an affected-row count into a bool. Statements that must succeed or
 * fail together are collected in an ArrayList and handed to ExecuteSqlTran_1 in the order they
 * were added. The permission methods mostly work on t_SYS_UserGroupPermission, where a row with a
 * null AuthNo stands for a menu and a row with an AuthNo stands for an action or child entry. The
 * only state shared between calls is the DB instance made in the constructor.
 */
using MenuRole.DBHelper;
using MenuRole.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace MenuRole.DAL
{
    /// <summary>
    /// Every method is independent and sends its own statement text. The class keeps no cache, so
    /// each check and each read goes to the database again.
    /// </summary>
    public class D_Login
    {
        /// <summary>
        /// Made once in the constructor and used by every method, so all calls from one instance go
        /// to the same connection settings.
        /// </summary>
        private DB _db;

        /// <summary>
        /// Both arguments go straight to the DB helper. Nothing here opens a connection or checks
        /// that the values are valid.
        /// </summary>
        public D_Login(string connStr,string dbIp)
        {
            _db = new DB(connStr,dbIp);
        }
        /// <summary>
        /// Quotes a value for a SQL string literal by doubling each single quote, so O'Neil becomes
        /// O''Neil inside the quotes the callers add. A null value gives null, and string.Format
        /// turns that into an empty string between the quotes.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// The left join gives one row for each group mapping of the user. A user in two groups
        /// gives two rows, and a user with no mapping gives one row whose UserGroupNo is null.
        /// Users whose IsValid is not 1 give no rows.
        /// </summary>
        public System.Data.Common.DbDataReader GetLoginInfo(string sUser)
        {
            // The reader goes back to the caller unread. The caller decides how many rows to take
            // and when the reader is closed.
            return _db.ExecuteReader(string.Format(@"
                      select UserNo,t1.UserName,Password,UserNickName,t2.UserGroupNo from t_SYS_User t1
                      left join t_SYS_UserGroupMapping t2 
                      on t1.UserName=t2.UserName
                       where t1.UserName='{0}' and t1.IsValid=1", SqlText(sUser)));
        }
        /// <summary>
        /// 获取前端登录用户（非sa）
        /// </summary>
        /// <returns></returns>
        public DataTable GetUser()
        {
            StringBuilder sb = new StringBuilder();
            // Lists the names of valid users mapped to at least one group other than sa. distinct
            // collapses a user who is in several such groups into one row. A user in both sa and
            // another group still appears.
            sb.AppendLine(@"
                                select distinct t1.UserName from t_sys_user t1
                                inner join t_SYS_UserGroupMapping t2 
                                on t1.UserName=t2.UserName
                                where  t1.IsValid = '1' and t2.UserGroupNo != 'sa'
                            ");

            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 用户修改密码
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pNewPassword"></param>
        /// <param name="pOldPassword"></param>
        /// <returns></returns>
        public bool ChangePassword(string pUserName, string pNewPassword, string pOldPassword)
        {
            StringBuilder sb = new StringBuilder();
            // The old password is part of the WHERE clause, so a wrong old password and an unknown
            // user both update zero rows.
            sb.AppendFormat(@"
                                update [t_SYS_User] set
                                    Password='{0}'
                                where UserName='{1}' and Password='{2}'
                            ", SqlText(pNewPassword), SqlText(pUserName), SqlText(pOldPassword));
            // Returns true only when at least one row changed. A mismatched old password therefore
            // gives false, not an error.
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取权限功能菜单
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public DataTable GetAuthMenu(string userName)
        {
            StringBuilder sb = new StringBuilder();
            // A null or empty name selects the permissions of every group flagged IsDefault=1 and
            // IsValid=1. This gives the menu set shown before anyone has logged in.
            if (string.IsNullOrEmpty(userName))
            {
                sb.AppendLine(@"select [MenuNo], AuthNo, ParentAuthNo from [t_SYS_UserGroupPermission]  ");
                sb.AppendLine(@"where UserGroupNo in  ");
                sb.AppendLine(@"( ");
                sb.AppendLine(@"select UserGroupNo from t_SYS_UserGroup where IsDefault=1 and IsValid=1 ");
                sb.AppendLine(@") ");
                sb.AppendLine(@"order by MenuNo ");
            }
            else
            {
                // For a named user the groups come from the user's mappings, and only groups with
                // IsValid=1 count. Rows from all of those groups are returned together, so a menu
                // granted by two groups appears twice.
                sb.AppendLine(@"select [MenuNo], AuthNo, ParentAuthNo from [t_SYS_UserGroupPermission] ");
                sb.AppendLine(@"where UserGroupNo in ");
                sb.AppendLine(@"( ");
                sb.AppendLine(@"select A.UserGroupNo from t_SYS_UserGroupMapping A ");
                sb.AppendLine(@"left join t_SYS_UserGroup B ");
                sb.AppendLine(@"on A.UserGroupNo = B.UserGroupNo ");
                // AppendFormat adds no line break, so the trailing space before the closing
                // parenthesis on the next line keeps the SQL tokens apart.
                sb.AppendFormat(@"where A.UserName='{0}' and B.IsValid=1 ", SqlText(userName));
                sb.AppendLine(@") ");
                sb.AppendLine(@"order by MenuNo ");
            }

            return _db.ExecuteDataTable(sb.ToString());
        }
        #region UserMgr
        /// <summary>
        /// 获取所有用户
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllUser()
        {
            StringBuilder sb = new StringBuilder();
            // Lists every user, valid or not, except one fixed account name. The left join adds
            // the CardNo and FaceNo of the login record, so a user with no record gets nulls and a
            // user with several records gets several rows.
            sb.AppendLine(@"select UserNo,t1.UserName,UserNickName,t1.Password,t1.UserGroupNo,t1.Notes,t1.CreateTime,t1.UpdateTime,t1.IsValid,t2.CardNo,FaceNo 
                            from t_SYS_User t1 left join t_SYS_EquipmentLogin t2 on  t1.UserName=t2.UserName
                            where t1.UserName != 'LanteBex' 
                            order by t1.UserName ");
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 获取有效用户
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserNotSa()
        {
            StringBuilder sb = new StringBuilder();
            // Same columns and joins as GetAllUser, but only users with IsValid = '1', sorted by
            // UserName.
            sb.AppendLine(@"select UserNo,t1.UserName,UserNickName,t1.Password,t1.UserGroupNo,t1.Notes,t1.CreateTime,t1.UpdateTime,t1.IsValid,t2.CardNo,FaceNo
                            from [t_SYS_User] t1 left join [t_SYS_EquipmentLogin] t2 on t1.UserName=t2.UserName  
                            where t1.IsValid = '1' and t1.UserName != 'LanteBex' order by [UserName]");
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 检查UserName是否存在
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public bool CheckUserNameIfExists(string pUserName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select id from [t_SYS_User] where [UserName]='{0}' ", SqlText(pUserName));
            var dt = _db.ExecuteDataTable(sb.ToString());
            // Any matching row counts as existing. A null table from the helper counts as not
            // existing.
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the user row and its card/face login row in one command. CardNo is stored in both
        /// tables, and IsValid and Notes are copied into both.
        /// </summary>
        public bool AddUser(UserModel pUm)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
                                 insert into [t_SYS_User] (
                                    [UserNo]
                                      ,[UserName]
                                      ,[UserNickName]
                                      ,[Notes]
                                      ,[CreateTime]
                                      ,[UpdateTime]
                                      ,[IsValid]
                                    ,UserGroupNo
                                    ,Password
                                    ,CardNo
                                  ) values ( 
                                  '{0}','{1}','{2}','{3}',getdate(),getdate(),{4},'{5}','{6}','{7}'
                                  )
                                ", SqlText(pUm.UserNo), SqlText(pUm.UserName), SqlText(pUm.UserNickName), SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.UserGroupNo), SqlText(pUm.Password), SqlText(pUm.CardNo));
            // Appended to the same builder, so both inserts go to the database as one batch
            // through ExecuteNonQuery, not through the transaction list used elsewhere.
            sb.AppendFormat(@"
                                 insert into [t_SYS_EquipmentLogin] (
                                    [CardNo]
                                      ,[UserName]
                                      ,[Notes]
                                      ,[CreateTime]
                                      ,[UpdateTime]
                                      ,[IsValid]
                                      ,[FaceNo]
                                  ) values ( 
                                  '{0}','{1}','{2}',getdate(),getdate(),{3},'{4}'
                                  )
                                ", SqlText(pUm.CardNo), SqlText(pUm.UserName), SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.FaceNo));
            int result = _db.ExecuteNonQuery(sb.ToString());
            // Success needs more than one affected row for the batch, so a count of exactly one
            // returns false.
            if (result > 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches both the user row and the login row by UserName. UserName is written back with
        /// the same value it is matched on, so this method cannot rename a user.
        /// </summary>
        public bool UpdateUser(UserModel pUm)
        {
            StringBuilder sb = new StringBuilder();
            // A null, empty or whitespace password leaves the stored password unchanged. Only the
            // other branch writes the Password column.
            if (string.IsNullOrWhiteSpace(pUm.Password))
            {
                // UserNo is used only inside the commented-out SQL line, so changing UserNo here
                // has no effect on which row is updated.
                sb.AppendFormat(@"
                                 update [t_SYS_User] set
                                    [UserName]='{0}'
                                      ,[UserNickName]='{1}'
                                      ,[UserGroupNo]='{2}'
                                      ,[Notes]='{3}'
                                      ,[UpdateTime]=GETDATE()
                                      ,[IsValid]={4}
                                    ,[CardNo]='{5}'
                                  --where UserNo='{6}'
                                    where UserName='{6}'
                                ", SqlText(pUm.UserName), SqlText(pUm.UserNickName), SqlText(pUm.UserGroupNo), SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.CardNo), SqlText(pUm.UserName));
                // Placeholder {4} (FaceNo) is filled from the fifth argument even though it
                // appears after {3} in the text. Both the CardNo and the FaceNo of the login row
                // are overwritten.
                sb.AppendFormat(@"
                                 update [t_SYS_EquipmentLogin] set
                                      [Notes]='{0}'
                                      ,[UpdateTime]=GETDATE()
                                      ,[IsValid]={1}
                                    ,CardNo='{2}'
                                    ,FaceNo='{4}'
                                --where UserNo='{3}'
                                where UserName='{3}'
                                ", SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.CardNo), SqlText(pUm.UserName), SqlText(pUm.FaceNo));
            }
            else
            {
                sb.AppendFormat(@"
                                 update [t_SYS_User] set
                                    [UserName]='{0}'
                                      ,[Password]='{1}'
                                      ,[UserNickName]='{2}'
                                      ,[UserGroupNo]='{3}'
                                      ,[Notes]='{4}'
                                      ,[UpdateTime]=GETDATE()
                                      ,[IsValid]={5}
                                    ,CardNo='{6}'
                                  --where UserNo='{7}'
                                where UserName='{7}'
                                ", SqlText(pUm.UserName), SqlText(pUm.Password), SqlText(pUm.UserNickName), SqlText(pUm.UserGroupNo), SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.CardNo), SqlText(pUm.UserName));
                sb.AppendFormat(@"
                                 update [t_SYS_EquipmentLogin] set
                                      [Notes]='{0}'
                                      ,[UpdateTime]=GETDATE()
                                      ,[IsValid]={1}
                                    ,CardNo='{2}'
                                    ,FaceNo='{4}'
                                --where UserNo='{3}'
                                where UserName='{3}'
                                ", SqlText(pUm.Notes), pUm.IsValid, SqlText(pUm.CardNo), SqlText(pUm.UserName), SqlText(pUm.FaceNo));
            }
            // Both UPDATE statements run as one batch. The method returns true when the total
            // count is above zero, so a user with no login row still reports success.
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the user, their group mappings and their login records in one step, all matched
        /// by the same UserName.
        /// </summary>
        public bool DeleteUser(string pUserName)
        {
            ArrayList arrSql = new ArrayList();
            StringBuilder sb = new StringBuilder();
            // All three deletes sit in one string, and that string is the only entry in the list
            // passed to ExecuteSqlTran_1.
            sb.AppendFormat(@"
                                 delete from [t_SYS_User] where [UserName]= '{0}'                                
                                 -- 删除用户、角色对应关系
                                 delete from t_SYS_UserGroupMapping where [UserName]= '{0}'
                                 --删除卡号表相关信息
                                 delete from t_SYS_EquipmentLogin where [UserName]= '{0}'
                                ", SqlText(pUserName));
            arrSql.Add(sb.ToString());
            //事务处理
            return _db.ExecuteSqlTran_1(arrSql);
        }
        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pNewPassword"></param>
        /// <returns></returns>
        public bool ResetPassword(string pUserName, string pNewPassword)
        {
            StringBuilder sb = new StringBuilder();
            // Unlike ChangePassword, no old password is checked. Any user with that name gets the
            // new password, and false means no row matched.
            sb.AppendFormat(@"
                                 update [t_SYS_User] set
                                     Password='{0}'
                                 where UserName='{1}'
                                 ", SqlText(pNewPassword), SqlText(pUserName));
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region GroupMgr
        #region SettingGroup
        /// <summary>
        /// 获取所有角色
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllUserGroup()
        {
            StringBuilder sb = new StringBuilder();
            // Returns groups of every validity except sa and any group flagged IsDefault. Default
            // groups are only read elsewhere as permission templates.
            sb.AppendLine("select * from [t_SYS_UserGroup]  where UserGroupNo != 'sa' and IsDefault = 0 order by [UserGroupNo]");
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 获取有效角色
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserGroupNotSa()
        {
            StringBuilder sb = new StringBuilder();
            // The same filter as GetAllUserGroup, plus IsValid = '1'.
            sb.AppendLine("select * from [t_SYS_UserGroup]  where IsValid = '1' and UserGroupNo != 'sa' and IsDefault = 0 order by [UserGroupNo]");
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 检查GroupNo是否存在
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <returns></returns>
        public bool CheckGroupNoIfExists(string pGroupNo)
        {
            StringBuilder sb = new StringBuilder();
            // Any row with this UserGroupNo counts. Validity is not checked.
            sb.AppendFormat("select id from [t_SYS_UserGroup] where [UserGroupNo]='{0}' ", SqlText(pGroupNo));
            var dt = _db.ExecuteDataTable(sb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates the group row and then seeds its permissions from the default group. The two
        /// statements are queued in order and run together through ExecuteSqlTran_1.
        /// </summary>
        public bool AddGroup(UserGroupModel pUgm)
        {
            ArrayList arrSql = new ArrayList();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
                                 insert into [t_SYS_UserGroup] (
                                    [UserGroupNo]
                                      ,[UserGroupName]
                                      ,[UserGroupNameText]
                                      ,[Notes]
                                      ,[CreateTime]
                                      ,[UpdateTime]
                                      ,[IsValid]
                                  ) values ( 
                                  '{0}','{1}','{2}','{3}',getdate(),getdate(),{4}
                                  )
                                ", SqlText(pUgm.GroupNo), SqlText(pUgm.GroupName), SqlText(pUgm.GroupNameText), SqlText(pUgm.Notes), pUgm.IsValid);
            arrSql.Add(sb.ToString());

            // The builder is reused for the next statement. The copy runs INSERT…SELECT from the
            // first group with IsDefault=1 that the database returns, and it keeps each source
            // row's CreateTime. MenuNo is not among the copied columns. When no default group
            // exists the subquery yields null and no permission rows are copied.
            sb.Clear();
            //复制默认角色的权限
            sb.AppendFormat(@"
                                 insert into [t_SYS_UserGroupPermission] (
                                    [UserGroupNo]                                  
                                   ,[AuthNo]
                                   ,[ParentAuthNo]
                                   ,[CreateTime]
                                   ,[AuthType] 
                                   ,[IsDisplay]
                                   ,[IsEnable]
                                   ,[RoleNo]
                                    ) select 
                                    '{0}'                                                                 
                                   ,[AuthNo]
                                   ,[ParentAuthNo]
                                   ,[CreateTime]
                                   ,[AuthType] 
                                   ,[IsDisplay]
                                   ,[IsEnable]
                                   ,[RoleNo]
                              from t_SYS_UserGroupPermission where UserGroupNo = (
                                 select top(1) UserGroupNo from t_SYS_UserGroup where IsDefault=1
                             )
                             ", SqlText(pUgm.GroupNo));
            arrSql.Add(sb.ToString());
            //事务处理
            return _db.ExecuteSqlTran_1(arrSql);
        }
        /// <summary>
        /// UserGroupNo is the key and is never changed. Name, display text, notes and validity are
        /// replaced, and false means no group had that number.
        /// </summary>
        public bool UpdateGroup(UserGroupModel pUgm)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
                             update [t_SYS_UserGroup] set
                                [UserGroupName]='{0}'
                                  ,[UserGroupNameText]='{1}'
                                  ,[Notes]='{2}'
                                  ,[UpdateTime]=getdate()
                                  ,[IsValid]={3}
                              where UserGroupNo='{4}'
                            ", SqlText(pUgm.GroupName), SqlText(pUgm.GroupNameText), SqlText(pUgm.Notes), pUgm.IsValid, SqlText(pUgm.GroupNo));
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The group row is deleted in the first queued statement. Everything that refers to the
        /// group follows in the second.
        /// </summary>
        public bool DeleteGroup(string pGroupNo)
        {
            ArrayList arrSql = new ArrayList();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
                             delete from [t_SYS_UserGroup] where [UserGroupNo]= '{0}'
                            ", SqlText(pGroupNo));
            arrSql.Add(sb.ToString());

            sb.Clear();
            // Permission rows are removed both where the group owns them and where the group
            // number appears as an AuthNo. Login records are deleted before the users because
            // their subquery reads t_SYS_User. Reversing those two steps would leave the login
            // records in place.
            sb.AppendFormat(@"
                          --权限
                    	  --delete from t_SYS_UserAuthority where AuthNo = '{0}'
                    
                    	  -- 用户组权限
                    	  delete from t_SYS_UserGroupPermission where UserGroupNo='{0}' or AuthNo='{0}'

                          -- 删除对应用户的设备登录信息
                          delete from t_SYS_EquipmentLogin where UserName in
                          (select UserName from t_SYS_User where UserGroupNo='{0}')
                    
                    	  -- 删除用户
                    	  delete from t_SYS_User where UserGroupNo='{0}'
                    
                          -- 删除用户、角色对应关系
                          delete from t_SYS_UserGroupMapping where UserGroupNo='{0}'
                    ", SqlText(pGroupNo));
            // Users are picked by their own UserGroupNo column, while mappings are picked in
            // t_SYS_UserGroupMapping. A user linked only through a mapping keeps the user row and
            // loses only the mapping.
            arrSql.Add(sb.ToString());
            return _db.ExecuteSqlTran_1(arrSql);
        }
        #endregion

        #region UserGroupMapping
        /// <summary>
        /// 获取用户角色
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public DataTable GetUserGroupByUserName(string pUserName)
        {
            StringBuilder sb = new StringBuilder();
            // The left join keeps a mapping whose group row is missing, and that row comes back
            // with null group columns.
            sb.AppendFormat(@"
                                 select t2.UserGroupNo,t2.UserGroupName,t2.UserGroupNameText,t2.Notes,t2.CreateTime,t2.UpdateTime,t2.IsValid,t2.IsDefault
                                 from [t_SYS_UserGroupMapping] t1 
                                 left join t_SYS_UserGroup t2 on t1.[UserGroupNo] = t2.[UserGroupNo]
                                 where t1.[UserName] = '{0}'", SqlText(pUserName));
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// Returns false without inserting when the user already has this group, so a mapping pair
        /// is stored at most once through this method.
        /// </summary>
        public bool AddUserGroupMapping(string pUserName, string pGroupNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" select Count(UserGroupNo) from t_SYS_UserGroupMapping ");
            sb.AppendLine("where UserName='" + SqlText(pUserName) + "' and  UserGroupNo='" + SqlText(pGroupNo) + "'");
            // COUNT always returns one value, so the result converts to 0 when no mapping exists.
            int StrCount = Convert.ToInt32(_db.ExecuteScalar(sb.ToString()));
            if (StrCount > 0)
            {
                return false;
            }

            sb.Clear();

            // The builder was cleared first, so this insert is the only statement sent.
            sb.AppendFormat(@"
                             insert into [t_SYS_UserGroupMapping] (
                                [UserName]
                                  ,[UserGroupNo]
                                  ,[CreateTime]
                                  ,[UpdateTime]
                              ) values ( 
                              '{0}','{1}',getdate(),getdate()
                              )
                            ", SqlText(pUserName), SqlText(pGroupNo));
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Deletes only the one user-group pair. False means the pair did not exist.
        /// </summary>
        public bool DeleteGroupMapping(string pUserName, string pGroupNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
                                 delete from [t_SYS_UserGroupMapping] where [UserName]= '{0}' and [UserGroupNo]='{1}'
                                ", SqlText(pUserName), SqlText(pGroupNo));
            int result = _db.ExecuteNonQuery(sb.ToString());
            if (result > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region AuthMgr
        #region Role
        /// <summary>
        /// 获取有效角色
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserGroup()
        {
            StringBuilder sb = new StringBuilder();
            // Unlike GetAllUserGroup, this includes sa and the default groups, as long as they are
            // valid.
            sb.AppendLine("select * from [t_SYS_UserGroup] where IsValid = '1' order by [UserGroupNo]");
            return _db.ExecuteDataTable(sb.ToString());
        }

        /// <summary>
        /// 登录成功后返回菜单
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public DataTable GetLoginRoleAuth(string UserName,DataTable dtMenu)
        {
            // Builds the distinct MenuNo list the user is allowed through valid mapped groups,
            // then keeps only the menus that also appear in the dtMenu table passed in.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select distinct MenuNo  ,'1' IsEnable from t_SYS_UserGroupPermission ");
            sb.AppendLine("where UserGroupNo in ( ");
            sb.AppendLine("select A.UserGroupNo from t_SYS_UserGroupMapping A ");
            sb.AppendLine("left join t_SYS_UserGroup B ");
            sb.AppendLine("on A.UserGroupNo = B.UserGroupNo ");
            sb.AppendFormat("where A.UserName='{0}' and B.IsValid=1 ", SqlText(UserName));
            sb.AppendLine(")  ");
            DataTable dtMenuAuth = _db.ExecuteDataTable(sb.ToString());
            // Inner join on MenuNo, so permitted menus missing from dtMenu are dropped. A MenuNo
            // listed more than once in dtMenu gives more than one output row. The constant '1'
            // column from SQL is not used; IsEnable is taken from the dtMenu row. Field<string>
            // expects string columns in both tables.
            var query = from a in dtMenuAuth.AsEnumerable()
                    join m in dtMenu.AsEnumerable() on a.Field<string>("MenuNo") equals m.Field<string>("MenuNo")
                    select new
                    {
                        ParentMenuNo = m.Field<string>("ParentMenuNo"),
                        MenuText = m.Field<string>("MenuText"),
                        MenuNo = m.Field<string>("MenuNo"),
                        IsEnable = m.Field<string>("IsEnable")
                    };

            // The new table gets four untyped columns, in this order, filled positionally by the
            // Rows.Add call below.
            DataTable dtRetval = new DataTable();
            dtRetval.Columns.Add("MenuNo");
            dtRetval.Columns.Add("MenuText");
            dtRetval.Columns.Add("ParentMenuNo");
            dtRetval.Columns.Add("IsEnable");

            // Copies every joined row in the join's order. When no menu matches, the caller
            // receives an empty table that still has the four columns.
            query.ToList().ForEach(q =>
            {
                dtRetval.Rows.Add(q.MenuNo, q.MenuText, q.ParentMenuNo, q.IsEnable);
            });

            return dtRetval;
        }
        /// <summary>
        /// 显示角色默认权限菜单
        /// </summary>
        /// <param name="RoleNo"></param>
        /// <returns></returns>
        public DataTable GetRoleAuthMenuByRole(string RoleNo)
        {
            StringBuilder sb = new StringBuilder();
            // Rows with a null AuthNo are the menu-level grants. GROUP BY removes duplicates, so
            // each permitted menu appears once.
            sb.AppendFormat("select [MenuNo] FROM [t_SYS_UserGroupPermission] where UserGroupNo='{0}' and AuthNo is null group by MenuNo", SqlText(RoleNo));
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 更新角色-菜单
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <param name="pMenuNo"></param>
        /// <param name="type"></param>
        public void UpdateGroupMenu(string pGroupNo, string pMenuNo, int type)
        {
            StringBuilder sb = new StringBuilder();
            // Type 1 inserts a menu-level row with AuthNo left null, type 2 removes it, and any
            // other value does nothing. No existence check runs before the insert.
            if (type == 1)
            {
                //1-checked 2-unchecked
                sb.AppendFormat(@"
                                     insert into t_SYS_UserGroupPermission ([UserGroupNo]
                                            ,MenuNo
                                          ,[CreateTime]) values (
                                     '{0}','{1}' ,getdate() )
                                    ", SqlText(pGroupNo), SqlText(pMenuNo));
                _db.ExecuteNonQuery(sb.ToString());
            }
            else if (type == 2)
            {
                // The condition AuthNo is null limits the delete to the menu row, so action rows
                // under the same menu stay in place.
                sb.AppendFormat(@"
                                     delete from t_SYS_UserGroupPermission where [UserGroupNo]='{0}' and 
                                          [MenuNo]= '{1}' and AuthNo is null
                                    ", SqlText(pGroupNo), SqlText(pMenuNo));
                _db.ExecuteNonQuery(sb.ToString());
            }

        }
        /// <summary>
        /// 显示角色权限菜单
        /// </summary>
        /// <param name="RoleNo"></param>
        /// <param name="MenuNo"></param>
        /// <returns></returns>
        public DataTable GetRoleAuthByRole(string RoleNo, string MenuNo)
        {
            StringBuilder sb = new StringBuilder();
            // Returns only the action-level rows, those with a non-null AuthNo, for one group and
            // one menu.
            sb.AppendFormat("select [AuthNo],[ParentAuthNo]  FROM  [t_SYS_UserGroupPermission] where UserGroupNo='{0}' and MenuNo='{1}' and AuthNo is not null", SqlText(RoleNo), SqlText(MenuNo));
            return _db.ExecuteDataTable(sb.ToString());
        }

        /// <summary>
        /// 更新角色权限
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <param name="pMenuNo"></param>
        /// <param name="pAuthNo"></param>
        /// <param name="type"></param>
        public void UpdateGroupAuth(string pGroupNo, string pMenuNo, string pAuthNo, int type, string pParentAuthNo)
        {
            StringBuilder sb = new StringBuilder();
            // Type 1 inserts one action row and type 2 deletes it. The delete needs all four
            // values, including ParentAuthNo, to match, so a row stored with a different parent is
            // kept.
            if (type == 1)
            {
                //1-checked 2-unchecked
                sb.AppendFormat(@"
                                 insert into t_SYS_UserGroupPermission (
                                  [UserGroupNo]
                                    ,MenuNo
                                      ,[AuthNo]
                                        ,ParentAuthNo
                                      ,[CreateTime]) values (
                                   '{0}','{1}','{2}','{3}',getdate()
                                  )
                                ", SqlText(pGroupNo), SqlText(pMenuNo), SqlText(pAuthNo), SqlText(pParentAuthNo));
                _db.ExecuteNonQuery(sb.ToString());
            }
            else if (type == 2)
            {
                // If pParentAuthNo is null, SqlText gives an empty string, so this matches only
                // rows whose ParentAuthNo is an empty string.
                sb.AppendFormat(@"
                                 delete from t_SYS_UserGroupPermission where
                                  [UserGroupNo]='{0}' and MenuNo='{1}' and [AuthNo]='{2}' and [ParentAuthNo]='{3}'
                                ", SqlText(pGroupNo), SqlText(pMenuNo), SqlText(pAuthNo), SqlText(pParentAuthNo));
                _db.ExecuteNonQuery(sb.ToString());
            }

        }
        /// <summary>
        /// 更新角色权限(功能界面是否展示)
        /// </summary>
        /// <param name="pAuthList"></param>
        public void UpdateUserGroupAuthDisplay(List<UserGroupAuthorityModel> pAuthList)
        {
            // A null or empty list sends nothing. Otherwise every item's statement is appended to
            // one string and sent as a single batch.
            if (pAuthList != null && pAuthList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in pAuthList)
                {
                    // The item's MenuNo is written into the AuthNo column. IsDisplay "1" inserts
                    // the row; any other value, null included, deletes the row matched by group,
                    // AuthNo and ParentAuthNo.
                    if (item.IsDisplay == "1")
                    {
                        sb.AppendFormat(@"insert into t_SYS_UserGroupPermission(UserGroupNo,AuthNo,ParentAuthNo,AuthType,IsEnable,IsDisplay,CreateTime) 
                                              values('{0}','{1}','{2}','{3}','{4}','{5}',getdate())", SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo), SqlText(item.AuthType), SqlText(item.IsEnable), SqlText(item.IsDisplay));
                    }
                    else
                    {
                        sb.AppendFormat(@" delete from t_SYS_UserGroupPermission where UserGroupNo = '{0}' and AuthNo = '{1}' and ParentAuthNo = '{2}' ", SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo));
                    }
                }
                // The builder is empty only when every append produced nothing, so the length
                // check skips a blank command.
                if (sb != null && sb.Length > 0)
                    _db.ExecuteNonQuery(sb.ToString());
            }
        }
        /// <summary>
        /// 更新角色权限(功能界面是否可用)
        /// </summary>
        /// <param name="pAuthList"></param>
        public void UpdateUserGroupAuthEnable(List<UserGroupAuthorityModel> pAuthList)
        {
            if (pAuthList != null && pAuthList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in pAuthList)
                {
                    // One UPDATE per item, all in one batch. MenuNo again supplies the AuthNo
                    // match, and items that match no row are skipped without notice.
                    sb.AppendFormat(@"update t_SYS_UserGroupPermission set IsEnable = '{0}' where UserGroupNo = '{1}' and AuthNo = '{2}' and ParentAuthNo = '{3}'", SqlText(item.IsEnable), SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo));
                }
                if (sb != null && sb.Length > 0)
                    _db.ExecuteNonQuery(sb.ToString());
            }
        }
        /// <summary>
        /// 保存角色权限(功能界面是否展示)
        /// </summary>
        /// <param name="pAuthList"></param>
        public void UpdateUserGroupRoleDisplay(List<UserGroupAuthorityModel> pAuthList, string menuNo)
        {
            if (pAuthList != null && pAuthList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in pAuthList)
                {
                    if (item.IsDisplay == "1")
                    {
                        // Fills a missing parent with the menu number given to the method. This
                        // changes the caller's item object, and it happens only for rows being
                        // inserted.
                        if (string.IsNullOrEmpty(item.ParentAuthNo))
                            item.ParentAuthNo = menuNo;

                        sb.AppendFormat(@"insert into t_SYS_UserGroupPermission(UserGroupNo,AuthNo,ParentAuthNo,AuthType,IsEnable,IsDisplay,RoleNo,CreateTime) 
                                              values('{0}','{1}','{2}','{3}','{4}','{5}','{6}',getdate())", SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo), SqlText(item.AuthType), SqlText(item.IsEnable), SqlText(item.IsDisplay), SqlText(item.RoleNo));
                    }
                    else
                    {
                        // Deletes use ParentAuthNo as the item holds it, without the fallback to
                        // menuNo, so an item with a blank parent matches rows whose ParentAuthNo
                        // is an empty string.
                        sb.AppendFormat(@" delete from t_SYS_UserGroupPermission where UserGroupNo = '{0}' and AuthNo = '{1}' and ParentAuthNo = '{2}' ", SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo));
                    }
                }
                if (sb != null && sb.Length > 0)
                    _db.ExecuteNonQuery(sb.ToString());
            }
        }
        /// <summary>
        /// 保存角色权限(功能界面是否可用)
        /// </summary>
        /// <param name="pAuthList"></param>
        public void UpdateUserGroupRoleEnable(List<UserGroupAuthorityModel> pAuthList, string menuNo)
        {
            if (pAuthList != null && pAuthList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in pAuthList)
                {
                    // Here the blank parent is replaced for every item before the update, so the
                    // WHERE clause uses menuNo for items without a parent.
                    if (string.IsNullOrEmpty(item.ParentAuthNo))
                        item.ParentAuthNo = menuNo;
                    sb.AppendFormat(@"update t_SYS_UserGroupPermission set IsEnable = '{0}' where UserGroupNo = '{1}' and AuthNo = '{2}' and ParentAuthNo = '{3}'", SqlText(item.IsEnable), SqlText(item.UserGroupNo), SqlText(item.MenuNo), SqlText(item.ParentAuthNo));
                }
                if (sb != null && sb.Length > 0)
                    _db.ExecuteNonQuery(sb.ToString());
            }
        }
        /// <summary>
        /// 保存角色权限
        /// </summary>
        /// <param name="authorityModel"></param>
        /// <param name="pAuthList"></param>
        public void UpdateUserGroupAuth(UserGroupAuthorityModel authorityModel, List<UserGroupAuthorityModel> pAuthList)
        {
            // Loads every permission row of the group once. Both the subtree walk and the later
            // existence checks use this snapshot, not fresh queries.
            string sqlStr = string.Format("select id, UserGroupNo, AuthNo, ParentAuthNo,IsDisplay,IsEnable from t_SYS_UserGroupPermission where UserGroupNo = '{0}'", SqlText(authorityModel.UserGroupNo));
            DataTable dt = _db.ExecuteDataTable(sqlStr);
            // menuCount is the number of existing rows whose AuthNo equals the model's MenuNo.
            // Zero means the entry is not granted yet.
            int menuCount = dt != null && dt.Rows.Count > 0 ? dt.AsEnumerable().Where(w => w.Field<string>("AuthNo") == authorityModel.MenuNo).Count() : 0;
            // Hiding an entry ("0") removes it and all its descendants. Any other IsDisplay value
            // updates or creates the entry and then handles the child list.
            if (authorityModel.IsDisplay == "0")
            {
                //父级菜单取消展示时，删除对应权限
                if (menuCount > 0)
                {
                    // The list starts with the entry itself, so the delete loop below also removes
                    // the root row. Example: root M1 with child A whose child is B gives [M1, A,
                    // B] and three DELETE statements.
                    List<string> authMenuNoList = new List<string>();
                    authMenuNoList.Add(authorityModel.MenuNo);
                    //获取当前菜单所有子菜单
                    GetListAuthMenuNo(dt, authorityModel.MenuNo, ref authMenuNoList);
                    if (authMenuNoList != null && authMenuNoList.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var menuNo in authMenuNoList)
                        {
                            sb.AppendFormat(" delete from t_SYS_UserGroupPermission where UserGroupNo = '{0}' and AuthNo = '{1}' ", SqlText(authorityModel.UserGroupNo), SqlText(menuNo));
                        }
                        _db.ExecuteNonQuery(sb.ToString());
                    }
                }
            }
            else
            {
                // An existing entry has both IsEnable and IsDisplay overwritten. A missing one is
                // inserted with the model's parent and type.
                if (menuCount > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("update t_SYS_UserGroupPermission set IsEnable = '{0}', IsDisplay='{1}' where UserGroupNo = '{2}' and AuthNo = '{3}'", SqlText(authorityModel.IsEnable), SqlText(authorityModel.IsDisplay), SqlText(authorityModel.UserGroupNo), SqlText(authorityModel.MenuNo));
                    _db.ExecuteNonQuery(sb.ToString());
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(@"insert into t_SYS_UserGroupPermission(UserGroupNo,AuthNo,ParentAuthNo,AuthType,IsEnable,IsDisplay,CreateTime) 
                                      values('{0}','{1}','{2}','{3}','{4}','{5}',getdate())"
                                , SqlText(authorityModel.UserGroupNo)
                                , SqlText(authorityModel.MenuNo)
                                , SqlText(authorityModel.ParentAuthNo)
                                , SqlText(authorityModel.AuthType)
                                , SqlText(authorityModel.IsEnable)
                                , SqlText(authorityModel.IsDisplay));
                    _db.ExecuteNonQuery(sb.ToString());
                }
                // Children are checked against the snapshot taken before the root was written. A
                // child that exists with IsDisplay "0" is updated, one that exists with any other
                // status is left as is, and one that is absent is inserted.
                if (pAuthList != null && pAuthList.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var authMode in pAuthList)
                    {
                        // Only the first row with this AuthNo is looked at, so for duplicates the
                        // status of the first row decides.
                        var dataTemp = dt.AsEnumerable().Where(w => w.Field<string>("AuthNo") == authMode.MenuNo).Select(s => new { Status = s.Field<string>("IsDisplay") }).FirstOrDefault();
                        if (dataTemp != null)
                        {
                            // A null IsDisplay in the table is not "0", so such a child is neither
                            // updated nor inserted.
                            if (dataTemp.Status == "0")
                            {
                                sb.AppendFormat("update t_SYS_UserGroupPermission set IsEnable = '{0}', IsDisplay='{1}' where UserGroupNo = '{2}' and AuthNo = '{3}'", SqlText(authMode.IsEnable), SqlText(authMode.IsDisplay), SqlText(authMode.UserGroupNo), SqlText(authMode.MenuNo));
                            }
                        }
                        else
                        {
                            sb.AppendFormat(@"insert into t_SYS_UserGroupPermission(UserGroupNo,AuthNo,ParentAuthNo,AuthType,IsEnable,IsDisplay,CreateTime) 
                                              values('{0}','{1}','{2}','{3}','{4}','{5}',getdate())"
                            , SqlText(authMode.UserGroupNo)
                            , SqlText(authMode.MenuNo)
                            , SqlText(authMode.ParentAuthNo)
                            , SqlText(authMode.AuthType)
                            , SqlText(authMode.IsEnable)
                            , SqlText(authMode.IsDisplay));
                        }
                    }
                    if (sb != null && sb.Length > 0)
                        _db.ExecuteNonQuery(sb.ToString());
                }
            }
        }
        /// <summary>
        /// 获取当前权限菜单子菜单Id
        /// </summary>
        /// <param name="dtAuth"></param>
        /// <param name="menuNo"></param>
        /// <param name="menuNoList"></param>
        private void GetListAuthMenuNo(DataTable dtAuth, string menuNo, ref List<string> menuNoList)
        {
            // Does nothing for a missing table or an empty menu number, which also ends the
            // recursion at leaf entries.
            if (dtAuth != null && dtAuth.Rows.Count > 0 && !string.IsNullOrEmpty(menuNo))
            {
                // Children are rows whose ParentAuthNo equals menuNo. They are added level by
                // level before recursing, so the list holds parents ahead of their descendants.
                var dataTemp = dtAuth.AsEnumerable().Where(w => w.Field<string>("ParentAuthNo") == menuNo).Select(s => s.Field<string>("AuthNo")).ToList();
                if (dataTemp != null && dataTemp.Count > 0)
                {
                    menuNoList.AddRange(dataTemp);
                    foreach (var item in dataTemp)
                    {
                        // Each child is searched in turn for its own children. Every descendant
                        // reachable through ParentAuthNo links in the snapshot ends up in the
                        // list.
                        GetListAuthMenuNo(dtAuth, item, ref menuNoList);
                    }
                }
            }
        }
        /// <summary>
        /// 重置SA权限
        /// </summary>
        /// <param name="dtMenu"></param>
        /// <param name="dtMenuAuth"></param>
        /// <returns></returns>
        public bool ResetSaAuth(DataTable dtMenu, DataTable dtMenuAuth)
        {
            // Rebuilds the sa group's permissions. The old rows are deleted, rows are inserted
            // from the menu table, and then two per-user grants are added, all queued as separate
            // list entries run by ExecuteSqlTran_1.
            ArrayList arrSql = new ArrayList();
            StringBuilder sb = new StringBuilder();
            //先删除
            sb.Append("delete from [t_SYS_UserGroupPermission] where UserGroupNo='sa'");
            arrSql.Add(sb.ToString());

            //重新从菜单集合插入数据
            if (dtMenuAuth != null && dtMenuAuth.Rows.Count > 0)
            {
                sb.Clear();
                // Only rows with AllRoleDefaultHave of 0 or more are granted to sa, so negative
                // values exclude a menu entry even for this group.
                DataRow[] drs = dtMenuAuth.Select("AllRoleDefaultHave >= 0");
                foreach (DataRow dr in drs)
                {
                    // A blank AuthNo makes a menu-level row with a null AuthNo. Otherwise an
                    // action row is written with its parent. AuthType is 0 in both cases.
                    if (string.IsNullOrWhiteSpace(dr["AuthNo"].ToString()))
                    {
                        sb.AppendFormat(string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],[AuthType] ) 
                         values ( 'sa','{0}',null,0 )", SqlText(dr["MenuNo"].ToString())));
                    }
                    else
                    {
                        sb.AppendFormat(string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],ParentAuthNo,[AuthType] ) 
                         values ( 'sa','{0}','{1}','{2}',0 )", SqlText(dr["MenuNo"].ToString()), SqlText(dr["AuthNo"].ToString()), SqlText(dr["ParentAuthNo"].ToString())));
                    }
                }
                arrSql.Add(sb.ToString());
            }
            #region 特殊需求，SA用户组的M038 M039,这两个权限是用户级的
            //从用户表里筛出来，插入权限表
            sb.Clear();
            // For each user in t_SYS_User, one row is inserted under each of the two fixed menu
            // numbers, with the user name as AuthNo and AuthType 1. With 5 users this adds 10
            // rows.
            sb.AppendLine(@"
                                insert into [t_SYS_UserGroupPermission] (
                                    [UserGroupNo]
                                  ,[MenuNo]
                                  ,[AuthNo]
                                  ,[AuthType] ) select 'sa','M038',UserName,1 from t_SYS_User 
                            ");

            sb.AppendLine(@"
                                insert into [t_SYS_UserGroupPermission] (
                                        [UserGroupNo]
                                      ,[MenuNo]
                                      ,[AuthNo]
                                      ,[AuthType] ) select 'sa','M039',UserName,1 from t_SYS_User
                                ");
            arrSql.Add(sb.ToString());

            #endregion

            //事务处理
            return _db.ExecuteSqlTran_1(arrSql);
        }
        /// <summary>
        /// 重置系统授权数据
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            // Empties the five user and permission tables in the listed order and returns the
            // result of ExecuteSqlTran_1. Nothing is reseeded here, so no groups or users remain
            // afterwards.
            ArrayList arrSql = new ArrayList();
            StringBuilder sb = new StringBuilder();
            sb.Clear();
            sb.AppendLine("Truncate  table  [t_SYS_User] ");
            arrSql.Add(sb.ToString());

            sb.Clear();
            sb.AppendLine("Truncate table [t_SYS_EquipmentLogin] ");
            arrSql.Add(sb.ToString());

            sb.Clear();
            sb.AppendLine("Truncate table [t_SYS_UserGroup] ");
            arrSql.Add(sb.ToString());

            sb.Clear();
            sb.AppendLine("Truncate table [t_SYS_UserGroupMapping] ");
            arrSql.Add(sb.ToString());

            sb.Clear();
            sb.AppendLine("Truncate table [t_SYS_UserGroupPermission] ");
            arrSql.Add(sb.ToString());

            //事务处理
            bool result = _db.ExecuteSqlTran_1(arrSql);

            return result;
        }


        /// <summary>
        /// 重置所有拥有的菜单权限组的管理权限
        /// </summary>
        /// <param name="dtMenuAuth"></param>
        /// <returns></returns>
        public bool ResetAllRoleHaveMenuAuth(DataTable dtMenuAuth)
        {
            // Returns false without changing anything when there is no valid group other than sa,
            // or when no menu row has AllRoleDefaultHave = 1.
            bool result = false;
            StringBuilder sb = new StringBuilder();
            ArrayList arrSql = new ArrayList();
            //获取所有除SA以外的用户组
            sb.AppendLine(" select UserGroupNo from t_SYS_UserGroup where IsValid=1 and UserGroupNo != 'sa' ");
            var dtUserGroup = _db.ExecuteDataTable(sb.ToString());
            // A null table from the helper is handled the same way as an empty one.
            if (dtUserGroup == null || dtUserGroup.Rows.Count < 1)
            {
                return result;
            }
            sb.Clear();
            if (dtMenuAuth != null)
            {
                // Only rows flagged exactly 1 count. For each valid group the existing permissions
                // are deleted and these rows are inserted in their place.
                DataRow[] drs = dtMenuAuth.Select("AllRoleDefaultHave = 1");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow drUserGroup in dtUserGroup.Rows)
                    {
                        sb.Append(string.Format("delete from [t_SYS_UserGroupPermission] where UserGroupNo='{0}'", SqlText(drUserGroup["UserGroupNo"].ToString())));
                        arrSql.Add(sb.ToString());

                        foreach (DataRow drAuth in drs)
                        {
                            // Rows with a blank AuthNo are skipped, so only action-level entries
                            // are written and no menu-level rows are made. AuthType is inserted as
                            // written in the row, without quotes.
                            if (!string.IsNullOrWhiteSpace(drAuth["AuthNo"].ToString()))
                            {
                                //只有菜单下面的自动授权才设置到授权表里
                                sb.AppendLine(" insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],[ParentAuthNo],[CreateTime],[AuthType]");
                                sb.AppendLine(string.Format(") values ( '{0}','{1}','{2}','{3}',getdate(),{4})", SqlText(drUserGroup["UserGroupNo"].ToString()), SqlText(drAuth["MenuNo"].ToString()), SqlText(drAuth["AuthNo"].ToString()), SqlText(drAuth["ParentAuthNo"].ToString()), drAuth["AuthType"].ToString()));
                            }
                        }
                    }

                    arrSql.Add(sb.ToString());
                    result = _db.ExecuteSqlTran_1(arrSql);
                }
            }
            return result;
        }
        /// <summary>
        /// 重置分级管理权限
        /// </summary>
        /// <returns></returns>
        public bool ResetLevelRoleAuth(DataTable dtMenuAuth)
        {
            // An empty or missing menu table returns false before any statement is queued, so
            // existing level rows are kept.
            if (dtMenuAuth == null || dtMenuAuth.Rows.Count <= 0)
                return false;
            bool result = false;
            string sqlStr = "";
            ArrayList arrSql = new ArrayList();

            //级别权限1设置
            sqlStr = "delete from [t_SYS_UserGroupPermission] where UserGroupNo='level-1'";
            arrSql.Add(sqlStr);
            sqlStr = "";
            // The three level groups are nested: level-n gets every row whose AllRoleDefaultHave
            // is between 0 and n. Example: a row with value 2 goes into level-2 and level-3 but
            // not level-1.
            DataRow[] drs = dtMenuAuth.Select("AllRoleDefaultHave >= 0 and AllRoleDefaultHave <= 1 ");
            foreach (DataRow dr in drs)
            {
                if (string.IsNullOrWhiteSpace(dr["AuthNo"].ToString()))
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],[AuthType] ) 
                         values ( 'level-1','{0}',null,0 )", SqlText(dr["MenuNo"].ToString()));
                }
                else
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],ParentAuthNo,[AuthType] ) 
                         values ( 'level-1','{0}','{1}','{2}',0 )", SqlText(dr["MenuNo"].ToString()), SqlText(dr["AuthNo"].ToString()), SqlText(dr["ParentAuthNo"].ToString()));
                }
            }
            arrSql.Add(sqlStr);

            //级别权限2设置
            sqlStr = "delete from [t_SYS_UserGroupPermission] where UserGroupNo='level-2'";
            arrSql.Add(sqlStr);
            sqlStr = "";
            // Each level gets its own delete followed by one string of inserts, so the list ends
            // up with six entries run together by ExecuteSqlTran_1.
            drs = dtMenuAuth.Select("AllRoleDefaultHave >= 0 and AllRoleDefaultHave <= 2 ");
            foreach (DataRow dr in drs)
            {
                if (string.IsNullOrWhiteSpace(dr["AuthNo"].ToString()))
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],[AuthType] ) 
                         values ( 'level-2','{0}',null,0 )", SqlText(dr["MenuNo"].ToString()));
                }
                else
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],ParentAuthNo,[AuthType] ) 
                         values ( 'level-2','{0}','{1}','{2}',0 )", SqlText(dr["MenuNo"].ToString()), SqlText(dr["AuthNo"].ToString()), SqlText(dr["ParentAuthNo"].ToString()));
                }
            }
            arrSql.Add(sqlStr);

            //级别权限3设置
            sqlStr = "delete from [t_SYS_UserGroupPermission] where UserGroupNo='level-3'";
            arrSql.Add(sqlStr);
            sqlStr = "";
            // The widest range, 0 to 3. Rows above 3 or below 0 reach no level group.
            drs = dtMenuAuth.Select("AllRoleDefaultHave >= 0 and AllRoleDefaultHave <= 3 ");
            foreach (DataRow dr in drs)
            {
                if (string.IsNullOrWhiteSpace(dr["AuthNo"].ToString()))
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],[AuthType] ) 
                         values ( 'level-3','{0}',null,0 )", SqlText(dr["MenuNo"].ToString()));
                }
                else
                {
                    sqlStr += string.Format(@"
                         insert into [t_SYS_UserGroupPermission] ([UserGroupNo],[MenuNo],[AuthNo],ParentAuthNo,[AuthType] ) 
                         values ( 'level-3','{0}','{1}','{2}',0 )", SqlText(dr["MenuNo"].ToString()), SqlText(dr["AuthNo"].ToString()), SqlText(dr["ParentAuthNo"].ToString()));
                }
            }
            arrSql.Add(sqlStr);

            result = _db.ExecuteSqlTran_1(arrSql);

            return result;
        }
        #endregion
        #endregion

        #region FingerPrint
        /// <summary>
        /// 删除指纹
        /// </summary>
        /// <param name="FingerFpid"></param>
        /// <returns></returns>
        public bool DelUserFinger(int FingerFpid)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" delete t_SYS_UserFinger");
            // The parameter is matched against the row's id column, not against FingerFPID. True
            // means a row was removed.
            sb.AppendLine(string.Format(" where [id]= {0}", FingerFpid));

            return _db.ExecuteNonQuery(sb.ToString()) > 0;
        }
        /// <summary>
        /// 获取指纹列表
        /// </summary>
        /// <param name="UserNo"></param>
        /// <returns></returns>
        public DataTable GetUserFingers(string UserNo)
        {
            StringBuilder sb = new StringBuilder();
            // A blank UserNo drops the WHERE clause and lists every stored template. CreateTime is
            // converted with style 120, so it comes back as text in the form yyyy-mm-dd hh:mi:ss.
            sb.AppendLine(string.Format(@"select [id]
                  ,[UserNo]
                  ,[FingerFPID]
                  ,[FingerTemplate]
                  ,[Notes]
                  ,Convert(varchar(20),[CreateTime],120)[CreateTime]
                  from [t_SYS_UserFinger] {0} order by [id]",
                string.IsNullOrWhiteSpace(UserNo) ? "" : string.Format("where [UserNo] = '{0}'", SqlText(UserNo))));
            return _db.ExecuteDataTable(sb.ToString());
        }
        /// <summary>
        /// 保存指纹
        /// </summary>
        /// <param name="UserFinger"></param>
        /// <returns></returns>
        public bool AddUserFinger(UserFingerModel UserFinger, ref int FingerFPID)
        {
            StringBuilder sb = new StringBuilder();
            // The new FingerFPID is one more than the current highest. Example: a highest of 7
            // gives 8. An empty table gives 1, set just before the query.
            sb.AppendLine(" select top 1 FingerFPID from t_SYS_UserFinger order by FingerFPID desc");
            FingerFPID = 1;
            object OB = _db.ExecuteScalar(sb.ToString());
            // The ref value is set before the insert runs, so the caller sees the chosen number
            // even when the insert fails.
            if (OB != null)
                FingerFPID = Convert.ToInt32(OB) + 1;
            sb.Clear();
            sb.AppendFormat(@"
                  insert into [t_SYS_UserFinger] (
                   [UserNo]
                  ,[FingerFPID]
                  ,[FingerTemplate]
                  ,[Notes]
                  ,[CreateTime]) values ('{0}',{1},'{2}','{3}',getdate())", SqlText(UserFinger.UserNo), FingerFPID, SqlText(UserFinger.FingerTemplate), SqlText(UserFinger.Notes));
            // True when the insert added a row. The template and notes are stored as quoted
            // strings.
            return _db.ExecuteNonQuery(sb.ToString()) > 0;
        }
        /// <summary>
        /// 获取对应用户信息
        /// </summary>
        /// <param name="FingerFPID"></param>
        /// <returns></returns>
        public string GetUserByFingerFPID(int FingerFPID)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format(@"select UserNo from [t_SYS_UserFinger] where [FingerFPID] = {0} ", FingerFPID));
            // Returns the UserNo as text. When the scalar result is null, the empty string tells
            // the caller that no template has this FingerFPID.
            object OB = _db.ExecuteScalar(sb.ToString());
            if (OB != null) return OB.ToString();
            return "";
        }
        #endregion

        #region FaceLogin
        /// <summary>
        /// 检查用户名与人脸对应关系是否存在
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public bool CheckFaceIfMatch(string pUserName, string pFaceNo)
        {
            StringBuilder sb = new StringBuilder();
            // True only when one login record holds both this user name and this face number.
            sb.AppendFormat("select id from [t_SYS_EquipmentLogin] where [UserName]='{0}' and FaceNo='{1}' ", SqlText(pUserName), SqlText(pFaceNo));
            var dt = _db.ExecuteDataTable(sb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查工卡是否已登记
        /// </summary>
        /// <param name="pCardNo"></param>
        /// <returns></returns>
        public bool CheckCardIfMatch( string pCardNo)
        {
            StringBuilder sb = new StringBuilder();
            // Any login record with this card number counts, whoever owns it.
            sb.AppendFormat("select id from [t_SYS_EquipmentLogin] where  CardNo='{0}' ", SqlText(pCardNo));
            var dt = _db.ExecuteDataTable(sb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the user name of the first record the database returns for the card, or an empty
        /// string when the scalar result is null.
        /// </summary>
        public string GetUserByCardNo(string pCardNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select UserName from [t_SYS_EquipmentLogin] where  CardNo='{0}' ", SqlText(pCardNo));
            object OB= _db.ExecuteScalar(sb.ToString());
            if (OB != null) return OB.ToString();
            return "";
        }
        /// <summary>
        /// 检查人脸是否已被使用
        /// </summary>
        /// <param name="pFaceNo"></param>
        /// <returns></returns>
        public bool CheckFaceIfExists(string pFaceNo)
        {
            StringBuilder sb = new StringBuilder();
            // Any login record with this face number counts, which lets a caller see whether the
            // face is already used by someone.
            sb.AppendFormat("select id from [t_SYS_EquipmentLogin] where  FaceNo='{0}' ", SqlText(pFaceNo));
            var dt = _db.ExecuteDataTable(sb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
