/*
 * Composes the MEF parts of the menu's part assemblies: a catalog of the MenuPath assemblies of any
 * menu type (the card/face login and DB-size parts MI9901/9902/9904 have no menu row), the shell's
 * shared values exported under the contract names the parts import, and the parts imported into
 * the given container object. An assembly whose types do not all load (WPF
 * types under Mono) contributes the types that do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using ComponentParts;
using static ComponentParts.IComposeEvent;

namespace AutoScale.ComposeParts
{
    internal static class PartsCatalog
    {
        public static void Compose(object parts, List<KeyValuePair<string, int>> partPathList,
            Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages,
            Dictionary<string, string> dicLoginUser, List<MenuParamModel> authList, ActionParamsEventArgs backEvent,
            DictionaryEx<string, Hashtable> globalEvent, ActionReturnEventArgs getExpiryDateDog)
        {
            AggregateCatalog catalog = new AggregateCatalog();
            foreach (string path in partPathList.Select(p => p.Key).Distinct())
            {
                string file = Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                if (!File.Exists(file)) continue;
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                catalog.Catalogs.Add(new TypeCatalog(types.Where(Loads)));
            }
            CompositionContainer container = new CompositionContainer(catalog);
            container.ComposeExportedValue("SystemConfig", dicConfig);
            container.ComposeExportedValue("Languages", dicLanguages);
            container.ComposeExportedValue("FormLanguages", dicFormLanguages);
            container.ComposeExportedValue("LoginUser", dicLoginUser);
            container.ComposeExportedValue("AuthList", authList);
            container.ComposeExportedValue("BackEvent", backEvent);
            container.ComposeExportedValue("GlobalEvent", globalEvent);
            container.ComposeExportedValue("GetExpiryDateDog", getExpiryDateDog);
            container.ComposeParts(parts);
        }

        /// <summary>
        /// 导出的部件类型,其基类能否加载(Mono下WPF类型不能加载)
        /// </summary>
        private static bool Loads(Type type)
        {
            try
            {
                for (Type t = type.BaseType; t != null; t = t.BaseType) t.GetCustomAttributes(true);
                return type.IsDefined(typeof(ExportAttribute), false);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 窗体组件(菜单类型1)
    /// </summary>
    public class AddInFormParts
    {
        [ImportMany(typeof(IFormManageCompose), AllowRecomposition = true)]
        public IEnumerable<Lazy<IFormManageCompose, IDictionary<string, object>>> ext_FormPartLists { get; set; }

        public AddInFormParts(List<KeyValuePair<string, int>> partPathList, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages, Dictionary<string, string> dicLoginUser, List<MenuParamModel> authList,
            ActionParamsEventArgs backEvent, DictionaryEx<string, Hashtable> globalEvent, ActionReturnEventArgs getExpiryDateDog)
        {
            PartsCatalog.Compose(this, partPathList, dicConfig, dicLanguages, dicFormLanguages, dicLoginUser, authList, backEvent, globalEvent, getExpiryDateDog);
        }
    }

    /// <summary>
    /// WPF窗口组件(菜单类型4)
    /// </summary>
    public class AddInWindowParts
    {
        [ImportMany(typeof(IWindowCompose), AllowRecomposition = true)]
        public IEnumerable<Lazy<IWindowCompose, IDictionary<string, object>>> ext_WindowPartLists { get; set; }

        public AddInWindowParts(List<KeyValuePair<string, int>> partPathList, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages, Dictionary<string, string> dicLoginUser, List<MenuParamModel> authList,
            ActionParamsEventArgs backEvent, DictionaryEx<string, Hashtable> globalEvent)
        {
            PartsCatalog.Compose(this, partPathList, dicConfig, dicLanguages, dicFormLanguages, dicLoginUser, authList, backEvent, globalEvent, null);
        }
    }

    /// <summary>
    /// 类库组件(菜单类型2)
    /// </summary>
    public class AddInClassParts
    {
        [ImportMany(typeof(IActionCompose), AllowRecomposition = true)]
        public IEnumerable<Lazy<IActionCompose, IDictionary<string, object>>> ext_ConfigPartLists { get; set; }

        public AddInClassParts(List<KeyValuePair<string, int>> partPathList, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages, Dictionary<string, string> dicLoginUser, List<MenuParamModel> authList,
            ActionParamsEventArgs backEvent, DictionaryEx<string, Hashtable> globalEvent)
        {
            PartsCatalog.Compose(this, partPathList, dicConfig, dicLanguages, dicFormLanguages, dicLoginUser, authList, backEvent, globalEvent, null);
        }
    }
}
