/*
 * Describes one menu or permission node, with string flags, a sort order, a type and child nodes
 * that form a tree.
 */
using System;
using System.Collections.Generic;

namespace ComponentParts
{
    public class MenuParamModel
    {
        public string MenuNo { get; set; }
        public string RoleNo { get; set; }
        public string MenuText { get; set; }
        public string WordCode { get; set; }
        public string IsDisplay { get; set; }
        public string IsEnable { get; set; }
        public int Sort { get; set; }
        public string IsValid { get; set; }
        public MenuType Type { get; set; }
        public string MenuPath { get; set; }

        /// <summary>
        /// Child nodes are null unless assigned, so code that walks the tree must check for null.
        /// </summary>
        public List<MenuParamModel> menuParamModels { get; set; }


    }

    /// <summary>菜单类型  100 特殊处理
    /// 
    /// </summary>
    public enum MenuType { Menu = 0, FormsPart = 1, ClassPart = 2, Control = 3, Window = 4, Role=100,
        // 菜单/权限树所用的同值名称
        Scenario = 0, Module = 1, Accessory = 2, ChildModule = 4,
        /// <summary>
        /// Several names share each value, so Type == MenuType.Button is also true for Role, and
        /// ToString on a shared value may show any of its names.
        /// </summary>
        MainMenu = 0, SubSystem = 1, SubMenu = 2, PopMenu = 3, SubForm = 4, Button = 100,
        MENU = 0, Component = 1, ClassComponent = 2, WPFComponent = 4, ROLE = 100,
        ClassCmpt = 2, Controls = 3, power = 100,
        // 菜单控件(ucMenu)使用的名称:窗体命令、动作按钮、WPF窗口
        MenuCommand = FormsPart, PushButton = ClassPart, Group = Window }
}
