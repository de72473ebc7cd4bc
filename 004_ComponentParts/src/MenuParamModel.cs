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

        public List<MenuParamModel> menuParamModels { get; set; }


    }

    /// <summary>菜单类型  100 特殊处理
    /// 
    /// </summary>
    public enum MenuType { Menu = 0, FormsPart = 1, ClassPart = 2, Control = 3, Window = 4, Role=100,
        // 菜单控件(ucMenu)使用的名称:窗体命令、动作按钮、WPF窗口
        MenuCommand = FormsPart, PushButton = ClassPart, Group = Window }
}
