/*
 * Logs the current user out for menu code MI0107. It blanks the user fields of the login
 * dictionary, loads the menus for an empty user number, and hands them to the host through the
 * LogOut callback.
 */
using ComponentParts;
using FilesOperation;
using MenuRole.BLL;
using MenuRole.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;

namespace MenuRole.Class
{
    /// <summary>
    /// 退出登录
    /// </summary>
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", "MI0107")]
    public class LogOutParts : IActionCompose
    {
        /// <summary>
        /// 用户登录信息
        /// </summary>
        IDictionary<string, string> dicLoginUser;
        /// <summary>
        /// 系统配置信息
        /// </summary>
        Dictionary<string, string> dicConfig;
        /// <summary>
        /// 带参数的回调事件
        /// </summary>
        IComposeEvent.ActionParamsEventArgs backEvent;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dicConfig">系统配置信息</param>
        /// <param name="dicLoginUser">用户登录信息</param>
        /// <param name="backEvent">带参数的回调事件</param>
        [ImportingConstructor]
        public LogOutParts([Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            this.dicLoginUser = dicLoginUser;
            this.dicConfig = dicConfig;
            this.backEvent = backEvent;
        }

        /// <summary>
        /// 委托动作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override object Action(params object[] args)
        {
            try
            {
                // Both fields are blanked only when UserName exists. Setting UserNo through the
                // indexer adds that key if it was missing.
                if (dicLoginUser != null && dicLoginUser.ContainsKey("UserName"))
                {
                    dicLoginUser["UserName"] = string.Empty;
                    dicLoginUser["UserNo"] = string.Empty;
                }
                B_Menu menuService = new B_Menu(dicConfig);
                // Asks B_Menu for the menu rows of an empty user number. Whatever it returns
                // becomes the menu list passed to the host after logout.
                DataTable dtMenu = menuService.GetAuthorityMenu(string.Empty);
                MenuCommon menuCommon = new MenuCommon();
                List<MenuParamModel> lstMenu = menuCommon.GetLoginAuthMenuList(dtMenu);
                backEvent?.Invoke("LogOut", lstMenu);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
            // Always returns the empty string, whether the steps above succeeded or a failure was
            // logged.
            return string.Empty;
        }
    }
}
