/*
 * Restores the role and permission setup to its defaults when the single button is clicked. MEF
 * builds the screen through the importing constructor and passes in the configuration, login-user
 * and language dictionaries that the base screen's translation reads. Load creates the login and
 * menu business objects only when the configuration has entries, and the button handler does
 * nothing without them. The handler resets through B_Login, recreates the user-group authority
 * table and fills it with the menu roles of two group codes. Exceptions are logged, not shown.
 */
using ComponentParts;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using MenuRole.BLL;
using MenuRole.Common;
using MenuRole.Model;
using FilesOperation;
using MenuRole.Menu;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI051306")]
    public partial class frm_RoleInit : frm_template
    {

        #region 全局变量

        /// <summary>
        /// 登录区
        /// </summary>
        B_Login b_Login = null;
        /// <summary>
        /// Created together with b_Login in Load, so the handler's b_Login check also stands for
        /// this field.
        /// </summary>
        B_Menu b_Menu = null;
        #endregion

        #region 初始化

        /// <summary>
        /// 构造函数
        /// </summary>
        public frm_RoleInit()
        {
            // With this constructor dicConfig stays null, so Load builds no business objects and
            // the button does nothing.
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructorAttribute]
        public frm_RoleInit(
            [Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [Import("LoginUser")]Dictionary<string, string> dicLoginUser,
            [Import("Languages")]Dictionary<string, System.Collections.Hashtable> dicLanguages
            )
        {
            try
            {
                // This sets Name to frm_RoleInit, replacing the base's name, and SetFormSize uses
                // Name as its Setting.ini section, so it must run first.
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLoginUser = dicLoginUser;
                this.dicLanguages = dicLanguages;
                //界面大小
                SetFormSize();
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }

        /// <summary>
        /// 画面载入事件
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="e">参数</param>
        private void frm_RoleInit_Load(object sender, EventArgs e)
        {
            try
            {

                //画面初始化-主处理
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    // An empty or null configuration leaves both objects null.
                    b_Login = new B_Login(dicConfig);
                    b_Menu = new B_Menu(dicConfig);
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }
        #endregion

        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                if (b_Login != null)
                {
                    bool result = b_Login.Reset();
                    if (!result)
                    {
                        MessageBox.Show("恢复出厂设置失败");
                        return;
                    }

                    MenuCommon menucommon = new MenuCommon();
                    // The table is recreated before any rows are inserted into it.
                    b_Menu.CreateUserGroupAuthorityTable();

                    List<MenuAuthModel> listMenuAuth3 = menucommon.GetMenuRoles("2");
                    List<MenuAuthModel> listMenuAuth4 = menucommon.GetMenuRoles("1");
                    // The list for code "1" is passed first and the list for code "2" second.
                    b_Menu.CreateUserGroupAuthorityInfo(listMenuAuth4, listMenuAuth3);

                    MessageBox.Show("恢复出厂设置成功");
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }
    }
}
