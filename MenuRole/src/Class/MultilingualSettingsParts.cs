/*
 * Switches the interface language when one of seven language menu items is chosen. Action searches
 * the menu tree from MenuCommon.GetMenus for the item whose number equals the first argument. It
 * writes that item's WordCode into the Language entry of the configuration dictionary and raises
 * the MultilingualSettings callback so the host can refresh. EquipmentLogin.GetWordByCode reads
 * the Language entry of the dictionary it imports under the same contract name.
 */
using ComponentParts;
using FilesOperation;
using MenuRole.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace MenuRole.Class
{
    /// <summary>
    /// 多语言设置
    /// </summary>
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", new string[] { "MI050201", "MI050202", "MI050203", "MI050204", "MI050205", "MI050206", "MI050207" })]
    public class MultilingualSettingsParts : IActionCompose
    {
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
        /// <param name="dicConfig">系统配置</param>
        /// <param name="backEvent">带参数的回调事件</param>
        [ImportingConstructor]
        public MultilingualSettingsParts([Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            this.dicConfig = dicConfig;
            this.backEvent = backEvent;
        }
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override object Action(params object[] args)
        {
            try
            {
                if (!(args != null && args.Count() > 0) || args[0] == null)
                    return string.Empty;

                var menuCode = args[0].ToString();
                List<MenuParamModel> lstMenu = new MenuCommon().GetMenus();
                // The language changes only when the menu list is non-empty and the configuration
                // already has a Language key; the key is never added here.
                if (lstMenu != null && lstMenu.Count > 0 && dicConfig != null && dicConfig.ContainsKey("Language"))
                {
                    // If no item matches, this fresh MenuParamModel stays in place and its
                    // WordCode is written as the language.
                    MenuParamModel menuParamModel = new MenuParamModel();
                    GetMenuItem(lstMenu, menuCode, ref menuParamModel);
                    dicConfig["Language"] = menuParamModel.WordCode;
                }
                // The refresh callback fires even when no language was written.
                backEvent?.Invoke("MultilingualSettings", null);//刷新
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
                return string.Empty;
            }
        }
        /// <summary>
        /// 递归获取菜单
        /// </summary>
        /// <param name="mpmList"></param>
        /// <param name="menuNo"></param>
        /// <param name="menuParamModel"></param>
        private void GetMenuItem(List<MenuParamModel> mpmList, string menuNo, ref MenuParamModel menuParamModel)
        {
            try
            {
                // Depth-first search. A match at this level returns at once, but a match inside a
                // child list only ends that recursive call. The loop then goes on, and a later
                // item with the same number would replace the first match.
                foreach (var item in mpmList)
                {
                    if (item.MenuNo == menuNo)
                    {
                        menuParamModel = item;
                        return;
                    }
                    if (item.menuParamModels != null && item.menuParamModels.Count > 0)
                    {
                        GetMenuItem(item.menuParamModels, menuNo, ref menuParamModel);
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
    }
}
