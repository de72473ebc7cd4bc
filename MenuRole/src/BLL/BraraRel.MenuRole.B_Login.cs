/*
 * Business-layer wrapper around one D_Login instance for login, users, user groups, group menu and
 * authority rights, and fingerprint, face and card lookups. The constructor builds the D_Login
 * from the configuration dictionary. Nearly every public method forwards its arguments to the
 * D_Login method of the same name and returns the result unchanged. ChkLogin does its own work: it
 * reads the user's login row, compares the stored password with the MD5 of the typed one, fills a
 * LoginUserModel, and then has SaveUserAccount write a remembered-account string to a local file.
 * GetAuthMenuList turns a rights table into a flat list of menu and authority codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MenuRole.DAL;
using MenuRole.Model;
using ComponentParts;
using System.IO;

namespace MenuRole.BLL
{
    public class B_Login
    {
        private D_Login d_Login;
        /// <summary>
        /// Kept after construction because Reset reads the same "connstring" and "DBIP" entries
        /// from it again.
        /// </summary>
        private Dictionary<string, string> _dicConfigs;
        public B_Login(Dictionary<string, string> dicConfigs)
        {
            _dicConfigs = dicConfigs;
            // The dictionary must hold both "connstring" and "DBIP". A missing key throws
            // KeyNotFoundException here, before any other method can be called.
            d_Login = new D_Login(dicConfigs["connstring"],dicConfigs["DBIP"]);
        }

        public DataTable GetUser()
        {
            return d_Login.GetUser();
        }
        /// <summary>
        /// ResultVal is 1 on success and 2 both when the user is not found and when the password
        /// does not match, so callers cannot tell those two failures apart. When isFingerChk is
        /// true, a found user is accepted whatever sPwd holds. UserChkd and PwdChkd affect only
        /// what is remembered on disk, not the login outcome.
        /// </summary>
        public LoginUserModel ChkLogin(string sUser, string sPwd,bool UserChkd,bool PwdChkd,bool isFingerChk=false)
        {
            LoginUserModel loginUser = new LoginUserModel();
            System.Data.Common.DbDataReader sqlDataReader = d_Login.GetLoginInfo(sUser);

            // Only the first row the reader returns is used. When there is no row, the model keeps
            // its defaults apart from ResultVal.
            if (sqlDataReader.Read())
            {
                // The stored password is compared as text with CryptionCommon.MD5 of the typed
                // one. The != comparison is ordinal and case-sensitive, so the stored hash must
                // use the same letter case that CryptionCommon.MD5 produces.
                if (sqlDataReader["Password"].ToString() != CryptionCommon.MD5(sPwd)&&!isFingerChk)
                {
                    //password error.
                    loginUser.ResultVal = 2;
                }
                else
                {
                    loginUser.ResultVal = 1;
                    loginUser.UserNo = sqlDataReader["UserNo"].ToString();
                    loginUser.UserName = sqlDataReader["UserName"].ToString();
                    loginUser.UserGroupNo = sqlDataReader["UserGroupNo"].ToString();
                    loginUser.UserNickName = sqlDataReader["UserNickName"].ToString();
                    // The model carries the stored hash, not the typed password.
                    loginUser.PasswordEncrypt = sqlDataReader["Password"].ToString();
                    // Stamped with the local clock time at the moment of the check.
                    loginUser.LoginTime = DateTime.Now;

                }
            }
            else
            {
                //username not exsit.
                loginUser.ResultVal = 2;
            }
            // The remembered-account text is built and saved on every call, whether the login
            // succeeded or failed. For example, user "alice" with both boxes ticked gives "alice|"
            // followed by the encrypted password. Only the user box gives "alice|". Neither box
            // gives an empty string, which overwrites what was remembered before.
            StringBuilder strShowConfig = new StringBuilder();
            if (UserChkd == true)
            {
                strShowConfig.Append(sUser);
                strShowConfig.Append("|");
                // PwdChkd only counts when UserChkd is true, so a password is never written
                // without its user name.
                if (PwdChkd == true)
                {
                    // Encrypted with CryptionCommon.Encrypt under a fixed key, not with the MD5
                    // used for the check above. Whatever reads Conf.dat back needs that same key.
                    strShowConfig.Append( CryptionCommon.Encrypt("<encryption-key>",sPwd));
                }
                
            }
            else
            {
                strShowConfig.Append("");
            }

            // Any IO exception while writing the file propagates out of ChkLogin, even after a
            // successful credential check, and the caller then gets no model.
            SaveUserAccount(strShowConfig);
            return loginUser;

        }

        /// <summary>
        /// save config information.
        /// </summary>
        public void SaveUserAccount(StringBuilder sb)
        {
            //引入System.Environment  文件目录.
            string curpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\PYMES.AWS_V5";
            //保存成本地文件格式为：Conf.dat
            string fileName = "Conf.dat";
            // The folder sits under the current user's roaming application-data directory. It is
            // created on first use, and CreateDirectory also creates any missing parents.
            if (!Directory.Exists(curpath))
            {
                Directory.CreateDirectory(curpath);
            }
            curpath = curpath + @"\" + fileName;
            // The StreamWriter below opens the file for overwrite, so its whole content is
            // replaced by the text of sb and never appended to.
            if (!File.Exists(curpath))
            {
                FileStream fs = new FileStream(curpath, FileMode.Create, FileAccess.Write);
                fs.Close();
            }
            //写
            using (StreamWriter sw = new StreamWriter(curpath))
            {
                //必须放在第一行。
                sw.Write(sb.ToString());
            }
        }
        /// <summary>
        /// Change Password
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pNewPassword"></param>
        /// <returns></returns>
        public bool ChangePassword(string pUserName, string pNewPassword, string pOldPassword)
        {
            // Whether the old password is verified is decided inside D_Login. The boolean comes
            // back unchanged.
            return d_Login.ChangePassword(pUserName, pNewPassword, pOldPassword);
        }

        /// <summary>
        /// get list of  authority menu by user name.
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>authority menu list</returns>
        public List<string> GetAuthMenuList(string userName)
        {
            // Each row must carry MenuNo, ParentAuthNo and AuthNo columns, or the DataRow indexer
            // throws ArgumentException.
            DataTable pDt = d_Login.GetAuthMenu(userName);
            List<string> authList = new List<string>();

            // A null table yields an empty list rather than null, so callers can iterate the
            // result without a null check.
            if (pDt != null)
            {
                foreach (DataRow row in pDt.Rows)
                {
                    // Every row adds its MenuNo, and duplicates are kept.
                    authList.Add(row["MenuNo"].ToString());
                    // An AuthNo is added only when the row's ParentAuthNo is the text "0" and its
                    // AuthNo is not DBNull. For example, rows (M01, "0", A1) and (M01, "A1", A2)
                    // give ["M01", "A1", "M01"]. A2 is left out because its parent is not "0".
                    if (row["ParentAuthNo"] != System.DBNull.Value && row["ParentAuthNo"].ToString() == "0")
                        if (row["AuthNo"] != System.DBNull.Value)
                            authList.Add(row["AuthNo"].ToString());
                }
            }

            return authList;
        }

        /// <summary>
        /// get all user , include 'sa'.
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllUser()
        {
            return d_Login.GetAllUser();
        }

        /// <summary>
        /// get all user , exclude 'sa'.
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserNotSa()
        {
            return d_Login.GetUserNotSa();
        }

        /// <summary>
        /// 检查User是否存在
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public bool CheckUserNameIfExists(string pUserName)
        {
            return d_Login.CheckUserNameIfExists(pUserName);
        }

        /// <summary>
        /// add a user.
        /// </summary>
        /// <param name="pUm"></param>
        /// <returns></returns>
        public bool AddUser(UserModel pUm)
        {
            return d_Login.AddUser(pUm);
        }

        /// <summary>
        /// 修改一条User对应的数据.
        /// </summary>
        /// <param name="pUm"></param>
        /// <returns></returns>
        public bool UpdateUser(UserModel pUm)
        {
            return d_Login.UpdateUser(pUm);
        }

        /// <summary>
        /// 删除一条User对应的数据
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public bool DeleteUser(string pUserName)
        {
            return d_Login.DeleteUser(pUserName);
        }

        /// <summary>
        /// 重置密码，将输入的密码设置为新密码
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pNewPassword"></param>
        /// <returns></returns>
        public bool ResetPassword(string pUserName, string pNewPassword)
        {
            // Unlike ChangePassword, no old password is passed.
            return d_Login.ResetPassword(pUserName, pNewPassword);
        }

        /// <summary>
        /// 获取所有UserGroup对应的数据.
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllUserGroup()
        {
            return d_Login.GetAllUserGroup();
        }

        /// <summary>
        /// 获取除了sa之外的所有UserGroup
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserGroupNotSa()
        {
            return d_Login.GetUserGroupNotSa();
        }

        /// <summary>
        /// 检查UserGroup是否存在
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <returns></returns>
        public bool CheckGroupNoIfExists(string pGroupNo)
        {
            return d_Login.CheckGroupNoIfExists(pGroupNo);
        }

        /// <summary>
        /// add a UserGroup
        /// </summary>
        /// <param name="pUgm"></param>
        public bool AddGroup(UserGroupModel pUgm)
        {
            return d_Login.AddGroup(pUgm);
        }

        /// <summary>
        /// 修改一条UserGroup对应的数据
        /// </summary>
        /// <param name="pUgm"></param>
        public bool UpdateGroup(UserGroupModel pUgm)
        {
            return d_Login.UpdateGroup(pUgm);
        }

        /// <summary>
        /// 删除UserGroup
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <returns></returns>
        public bool DeleteGroup(string pGroupNo)
        {
            return d_Login.DeleteGroup(pGroupNo);
        }

        /// <summary>
        /// 通过UserName查找对应的UserGroup的信息
        /// </summary>
        /// <param name="pUserName"></param>
        /// <returns></returns>
        public DataTable GetUserGroupByUserName(string pUserName)
        {
            return d_Login.GetUserGroupByUserName(pUserName);
        }

        /// <summary>
        /// 添加User和UserGroup的关系
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pGroupNo"></param>
        /// <returns></returns>
        public bool AddUserGroupMapping(string pUserName, string pGroupNo)
        {
            return d_Login.AddUserGroupMapping(pUserName, pGroupNo);
        }
        /// <summary>
        /// 删除User和UserGroup的关系
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pGroupNo"></param>
        public bool DeleteGroupMapping(string pUserName, string pGroupNo)
        {
            return d_Login.DeleteGroupMapping(pUserName, pGroupNo);
        }

        /// <summary>
        /// 获取所有的UserGroup
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserGroup()
        {
            return d_Login.GetUserGroup();
        }

        /// <summary>
        /// 获取登录用户对应的角色和菜单信息
        /// </summary>
        /// <param name="dtMenu"></param>
        /// <returns></returns>
        public DataTable GetLoginRoleAuth(string UserName,DataTable dtMenu)
        {
            return d_Login.GetLoginRoleAuth(UserName, dtMenu);
        }

        /// <summary>
        /// 获取指定角色的菜单权限
        /// </summary>
        /// <param name="RoleNo">角色号</param>
        /// <returns></returns>
        public DataTable GetRoleAuthMenuByRole(string RoleNo)
        {
            return d_Login.GetRoleAuthMenuByRole(RoleNo);
        }

        /// <summary>
        /// 更新UserGroup
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <param name="pMenuNo"></param>
        /// <param name="type">1:Delete,2:Insert</param>
        public void UpdateGroupMenu(string pGroupNo, string pMenuNo, int type = 1)
        {
            // type defaults to 1, so a call that omits it takes the delete path.
            d_Login.UpdateGroupMenu(pGroupNo, pMenuNo, type);
        }

        /// <summary>
        /// 获取指定角色，菜单下的权限
        /// </summary>
        /// <param name="RoleNo">角色号</param>
        /// <param name="MenuNo">菜单号</param>
        /// <returns></returns>
        public DataTable GetRoleAuthByRole(string RoleNo,string MenuNo)
        {
            return d_Login.GetRoleAuthByRole(RoleNo,MenuNo);
        }

        /// <summary>
        /// 保存角色权限信息
        /// </summary>
        /// <param name="pGroupNo"></param>
        /// <param name="pMenuNo"></param>
        /// <param name="pAuthNo"></param>
        /// <param name="type"></param>
        /// <param name="pParentAuthNo"></param>
        public void UpdateGroupAuth(string pGroupNo, string pMenuNo, string pAuthNo, int type,string pParentAuthNo)
        {
            d_Login.UpdateGroupAuth(pGroupNo, pMenuNo, pAuthNo, type,pParentAuthNo);
        }

        public void UpdateUserGroupAuth(UserGroupAuthorityModel authorityModel, List<UserGroupAuthorityModel> authModelList = null)
        {
            // authModelList is optional and is forwarded as null when omitted; how null is handled
            // is up to D_Login.
            d_Login.UpdateUserGroupAuth(authorityModel, authModelList);
        }

        public void UpdateUserGroupAuthDisplay(List<UserGroupAuthorityModel> authModelList)
        {
            d_Login.UpdateUserGroupAuthDisplay(authModelList);
        }

        public void UpdateUserGroupAuthEnable(List<UserGroupAuthorityModel> authModelList)
        {
            d_Login.UpdateUserGroupAuthEnable(authModelList);
        }

        public void UpdateUserGroupRoleDisplay(List<UserGroupAuthorityModel> authModelList, string menuNo)
        {
            d_Login.UpdateUserGroupRoleDisplay(authModelList, menuNo);
        }

        public void UpdateUserGroupRoleEnable(List<UserGroupAuthorityModel> authModelList, string menuNo)
        {
            d_Login.UpdateUserGroupRoleEnable(authModelList, menuNo);
        }

        /// <summary>
        /// All record belongs to 'SA' role.
        /// </summary>
        /// <param name="dtMenu"></param>
        /// <param name="dtMenuAuth"></param>
        /// <returns></returns>
        public bool ResetSaAuth(DataTable dtMenu, DataTable dtMenuAuth)
        {
            return d_Login.ResetSaAuth(dtMenu, dtMenuAuth);
        }

        /// <summary>
        /// All record belongs to SA group only.
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            D_Menu d_Menu = new D_Menu(_dicConfigs["connstring"], _dicConfigs["DBIP"]);

            bool bRet = d_Login.Reset();
            return bRet;
        }

        public bool ResetAllRoleHaveMenuAuth(DataTable dtMenuAuth)
        {
            return d_Login.ResetAllRoleHaveMenuAuth(dtMenuAuth);
        }

        public bool ResetLevelRoleAuth(DataTable dtMenuAuth)
        {
            return d_Login.ResetLevelRoleAuth(dtMenuAuth);
        }

        public bool DelUserFinger(int FingerFpid)
        {
           return d_Login.DelUserFinger(FingerFpid);
        }
        /// <summary>
        /// 根据员工Id获取对应的指纹信息
        /// </summary>
        /// <param name="UserNo"></param>
        /// <returns></returns>
        public DataTable GetUserFingers(string UserNo)
        {
            return d_Login.GetUserFingers(UserNo);
        }

        /// <summary>
        /// 保存添加的指纹信息到数据库
        /// </summary>
        /// <param name="UserNo"></param>
        /// <returns></returns>
        public bool AddUserFinger(UserFingerModel UserFinger,ref int FingerFPID)
        {
            // FingerFPID is passed by ref, so D_Login may overwrite the caller's variable. C#
            // requires the caller to pass an initialised int.
            return d_Login.AddUserFinger(UserFinger,ref FingerFPID);
        }

        /// <summary>
        /// 根据指纹Id获取员工编号
        /// </summary>
        /// <param name="FingerFPID"></param>
        /// <returns></returns>
        public string GetUserByFingerFPID(int FingerFPID)
        {
            return d_Login.GetUserByFingerFPID(FingerFPID);
        }

        /// <summary>
        /// 人脸识别匹配检查是否匹配
        /// </summary>
        /// <param name="pUserName"></param>
        /// <param name="pFaceNo"></param>
        /// <returns></returns>
        public bool CheckFaceIfMatch(string pUserName, string pFaceNo)
        {
            return d_Login.CheckFaceIfMatch(pUserName, pFaceNo);
        }

        /// <summary>
        /// 识别卡数据匹配检查是否匹配
        /// </summary>
        /// <param name="pCardNo"></param>
        /// <returns></returns>
        public bool CheckCardIfMatch(string pCardNo)
        {
            return d_Login.CheckCardIfMatch(pCardNo);
        }

        /// <summary>
        /// 通过卡号 获取用户名
        /// </summary>
        /// <param name="pCardNo"></param>
        /// <returns></returns>
        public string GetUserByCardNo(string pCardNo)
        {
            return d_Login.GetUserByCardNo(pCardNo);
        }

        /// <summary>
        /// 人脸识别匹配检查是否匹配
        /// </summary>
        /// <param name="pFaceNo"></param>
        /// <returns></returns>
        public bool CheckFaceIfExists(string pFaceNo)
        {
            return d_Login.CheckFaceIfExists(pFaceNo);
        }
    }
}
