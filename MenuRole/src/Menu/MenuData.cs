/*
 * Composes a menu component through MEF, exported as IActionCompose under the name "MenuData" and
 * built from the imported "SystemConfig" dictionary. With a non-empty config, the constructor
 * stores it, creates B_Menu and MenuCommon, and then calls LoadMenu. LoadMenu seeds the authority
 * table from both XML files when B_Menu asks for it. Action turns config keys into a set of
 * feature codes and returns the valid menu tree from menu.xml, filtered by those codes.
 */
using ComponentParts;
using MenuRole.BLL;
using MenuRole.Common;
using MenuRole.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using MenuRole.Model;
using System.Windows.Documents;

namespace MenuRole.Menu
{
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", "MenuData")]
    public class MenuData : IActionCompose
    {
        [ImportingConstructor]
        public MenuData([Import("SystemConfig")] Dictionary<string, string> dicConfig)
        {
            try
            {
                // With a null or empty config, no fields are set. LoadMenu then does nothing, and
                // Action's call on the null menuCommon throws inside its try, so Action returns an
                // empty list.
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    this.dicConfig = dicConfig;
                    b_Menu = new B_Menu(dicConfig);
                    menuCommon = new MenuCommon();
                    LoadMenu();
                }
            }

            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }

        /// <summary>
        /// 加载菜单权限
        /// </summary>
        public void LoadMenu()
        {
            try
            {

                if (b_Menu != null)
                {
                    // Seeding runs only when this returns true; the table is created before either
                    // XML set is read.
                    if (b_Menu.IsCreateUserAuthTable())
                    {
                        //创建“菜单配置表”
                        b_Menu.CreateUserGroupAuthorityTable();
                        // "2" reads menuAuth.xml with its own flags, and "1" reads menu.xml with
                        // every flag forced to "1"; both lists go to the seeding call.
                        List<MenuAuthModel> userMenus = menuCommon.GetMenuRoles("2");
                        List<MenuAuthModel> systemMenus = menuCommon.GetMenuRoles("1");
                        //创建“菜单配置表”初始化数据
                        b_Menu.CreateUserGroupAuthorityInfo(systemMenus, userMenus);
                    }
                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }

        public override object Action(params object[] args)
        {

            List<MenuParamModel> ListMenu = new List<MenuParamModel>();
            try
            {
                
                List<string> ListFeatures = new List<string>();
                // "" is always present, so menus with no Features attribute are always shown.
                ListFeatures.Add("");
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    if (dicConfig.ContainsKey("FanSupplySystem")
                         && dicConfig["FanSupplySystem"] != null
                         && dicConfig["FanSupplySystem"] == "Y")  //通风风机是否有供仓系统
                    {
                        ListFeatures.Add("B");

                    }
                    if (dicConfig.ContainsKey("BlankingWay")
                          && dicConfig["BlankingWay"] != null
                          && dicConfig["BlankingWay"].ToCharArray().Length == 3)
                    {
                        char[] chararray = dicConfig["BlankingWay"].ToCharArray();
                        if ((chararray[0] == 'Y' || chararray[1] == 'Y') || chararray[2] == 'Y')
                        {
                            ListFeatures.Add("S");
                        }
                    }
                    if (dicConfig.ContainsKey("AutoCheckScaleParam")
                           && dicConfig["AutoCheckScaleParam"] != null
                           && dicConfig["AutoCheckScaleParam"].Split(',', '-').Length == 4
                           && dicConfig.ContainsKey("MiddleBucket")
                            && dicConfig["MiddleBucket"] != null
                            && dicConfig["MiddleBucket"].ToCharArray().Length == 3)//中间料桶是否有写到local.config
                    {

                        string[] AutoCheckScaleParams = dicConfig["AutoCheckScaleParam"].Split(',', '-');
                        char[] chararray = dicConfig["MiddleBucket"].ToCharArray();
                        if ((AutoCheckScaleParams[0] == "Y")//配方是否做了中间料桶
                           || chararray[0] == 'Y' || chararray[1] == 'Y' || chararray[2] == 'Y')
                        {
                            ListFeatures.Add("C");
                        }
                    }

                    if (dicConfig.ContainsKey("FeedingMotorExist") //写了投喂
                            && dicConfig["FeedingMotorExist"] != null
                            && dicConfig["FeedingMotorExist"] == "Y")  //有投喂机
                    {
                        ListFeatures.Add("M");

                    }

                }

                // The XML file is loaded again on every call, so each call returns a fresh tree
                // built with the current feature set.
                ListMenu = menuCommon.GetInitLoadMenus(ListFeatures);
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }


            return ListMenu;
        }

        private B_Menu b_Menu;
        private MenuCommon menuCommon;

        private Dictionary<string, string> dicConfig;
    }
}
