/*
 * The shell's shared state: App fills it before MainWindow is built, MainWindow and the menu read
 * it, and the part containers hand it on to the parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ComponentParts;

namespace AutoScale.CommonClass
{
    public static class GlobalParams
    {
        /// <summary>
        /// 系统配置(appSettings,connstring已解密)
        /// </summary>
        public static Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// 语言包:语言 → 词条表
        /// </summary>
        public static Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// 窗体多语言映射:窗体 → 控件名/词条编码
        /// </summary>
        public static Dictionary<string, Hashtable> dicFormLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// 登录用户(UserName,UserNo)
        /// </summary>
        public static Dictionary<string, string> dicLoginUser = new Dictionary<string, string>();
        /// <summary>
        /// 全局事件监听
        /// </summary>
        public static DictionaryEx<string, Hashtable> dicGlobalEvent = new DictionaryEx<string, Hashtable>();
        /// <summary>
        /// 菜单定义(Xml\menu.xml)
        /// </summary>
        public static List<MenuParamModel> xmlMenuList = new List<MenuParamModel>();
        /// <summary>
        /// 当前用户的菜单权限
        /// </summary>
        public static List<MenuParamModel> authList = new List<MenuParamModel>();
        /// <summary>
        /// 组件路径(MenuPath,Type)
        /// </summary>
        public static List<KeyValuePair<string, int>> partPathList = new List<KeyValuePair<string, int>>();
        /// <summary>
        /// 已运行的设备登录组件
        /// </summary>
        public static List<KeyValuePair<string, IActionCompose>> EquipmentComposes = new List<KeyValuePair<string, IActionCompose>>();
        /// <summary>
        /// 启动画面
        /// </summary>
        public static Loading loading;

        /// <summary>
        /// 读取加密狗到期日期;没有加密狗时返回null
        /// </summary>
        public static object GetExpiryDateDog()
        {
            DateTime expiryDate;
            if (Dongle.DongleDevice.ReadExpiryDate(out expiryDate))
                return expiryDate;
            return null;
        }
    }
}
