/*
 * Example host: the WPF shell's part (001 App and MainWindow) under Mono, for one menu entry. It loads the
 * settings, languages and menu through MenuRole's classes, logs in through the login form (MI0106), composes
 * the parts of the menu's MenuPath assemblies with AutoScale.ComposeParts, as MainWindow does, and opens the
 * part whose menu number is its argument: type 1 the form (modal), type 2 the action part's Action. An
 * argument naming a form class of AutoScale.exe (AutoScale.Forms.MachineConfig.AppConfig, 001's MI0517,
 * which the shell creates itself) opens that form on the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoScale.ComposeParts;
using ComponentParts;
using MenuRole.Config;
using MenuRole.Forms;
using MenuRole.Menu;
using MenuRole.MultiLanguage;
using static ComponentParts.IComposeEvent;

namespace PartHost
{
    static class Program
    {
        static readonly List<MenuParamModel> authList = new List<MenuParamModel>();

        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Dictionary<string, string> dicConfig = new ConfigSetting().GetAppSettings();
            MultilingualSetting multilingual = new MultilingualSetting();
            Dictionary<string, Hashtable> dicLanguages = multilingual.GetMultilingual() ?? new Dictionary<string, Hashtable>();
            Dictionary<string, Hashtable> dicFormLanguages = (Dictionary<string, Hashtable>)multilingual.Action("");
            List<MenuParamModel> menu = (List<MenuParamModel>)new MenuData(dicConfig).Action("");
            MenuParamModel item = Flatten(menu).FirstOrDefault(m => args.Length > 0 && m.MenuNo == args[0]);
            Type shellForm = args.Length > 0 ? typeof(AddInFormParts).Assembly.GetType(args[0]) : null;
            if (shellForm == null && (item == null || (item.Type != MenuType.FormsPart && item.Type != MenuType.ClassPart)))
            {
                Console.Error.WriteLine("usage: PartHost.exe <menu number of type 1 or 2 in Xml\\menu.xml | form class of AutoScale.exe>");
                return 2;
            }
            Dictionary<string, string> dicLoginUser = new Dictionary<string, string>();
            DictionaryEx<string, Hashtable> dicGlobalEvent = new DictionaryEx<string, Hashtable>();
            dicGlobalEvent.ValueChanged += (s, e) => Console.WriteLine("GlobalEvent " + s);
            new frm_LoginComboBox(dicConfig, dicLanguages, dicLoginUser, new ActionParamsEventArgs(Complete)).ShowDialog();
            if (!dicLoginUser.ContainsKey("UserName")) return 1;

            List<KeyValuePair<string, int>> partPathList = Flatten(menu).Where(m => !string.IsNullOrEmpty(m.MenuPath))
                .Select(m => new KeyValuePair<string, int>(m.MenuPath, (int)m.Type)).Distinct().ToList();
            if (shellForm != null)
            {
                ((Form)Activator.CreateInstance(shellForm, dicConfig)).ShowDialog();
            }
            else if (item.Type == MenuType.FormsPart)
            {
                AddInFormParts parts = new AddInFormParts(partPathList, dicConfig, dicLanguages, dicFormLanguages, dicLoginUser, authList, new ActionParamsEventArgs(Complete), dicGlobalEvent, GetExpiryDateDog);
                ((Form)parts.ext_FormPartLists.First(p => IsPart(p.Metadata, item.MenuNo)).Value).ShowDialog();
            }
            else
            {
                AddInClassParts parts = new AddInClassParts(partPathList, dicConfig, dicLanguages, dicFormLanguages, dicLoginUser, authList, new ActionParamsEventArgs(Complete), dicGlobalEvent);
                parts.ext_ConfigPartLists.First(p => IsPart(p.Metadata, item.MenuNo)).Value.Action(item.MenuNo);
            }
            return 0;
        }

        /// <summary>
        /// 组件回调(登录、注销、退出、多语言):登录/注销时刷新权限列表
        /// </summary>
        static void Complete(params object[] args)
        {
            Console.WriteLine("Callback " + args[0]);
            List<MenuParamModel> menus = args.Length > 1 ? args[1] as List<MenuParamModel> : null;
            if (menus == null) return;
            authList.Clear();
            authList.AddRange(menus);
        }

        /// <summary>
        /// GlobalParams.GetExpiryDateDog的同样读取(GlobalParams含WPF字段,Mono下不能加载)
        /// </summary>
        static object GetExpiryDateDog()
        {
            DateTime expiryDate;
            return Dongle.DongleDevice.ReadExpiryDate(out expiryDate) ? (object)expiryDate : null;
        }

        static IEnumerable<MenuParamModel> Flatten(IEnumerable<MenuParamModel> menus)
        {
            return menus.SelectMany(m => new[] { m }.Concat(Flatten(m.menuParamModels ?? new List<MenuParamModel>())));
        }

        static bool IsPart(IDictionary<string, object> metadata, string menuNo)
        {
            object name;
            metadata.TryGetValue("name", out name);
            return name as string == menuNo || (name is string[] && ((string[])name).Contains(menuNo));
        }
    }
}
