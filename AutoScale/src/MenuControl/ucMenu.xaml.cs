/*
 * Builds a WPF menu bar from a configured tree of menu entries, applies permission entries to it
 * later, and shows the logged-in user and program version. The owner sets the public fields before
 * the control loads. On Loaded, GenerateMenu turns the tree into MenuItemTag items, all visible
 * but disabled, and binds them to mRoot. Permissions take two calls: GetAuthList merges a
 * permission tree into a copy of the configured tree, and UpdateMenu pushes the result onto the
 * existing items. Every label goes through GetWordByCode, and clicks on command items are
 * forwarded through MenuClick.
 */
using ComponentParts;
using FilesOperation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AutoScale.MenuControl
{
    /// <summary>
    /// ucMenu.xaml 的交互逻辑
    /// </summary>
    public partial class ucMenu : UserControl
    {
        /// <summary>
        /// 菜单列表
        /// </summary>
        public List<MenuParamModel> xmlMenuList = null;

        /// <summary>
        /// 语种字典
        /// </summary>
        public Dictionary<string, Hashtable> dicLanguages = null;

        /// <summary>
        /// 配置字典
        /// </summary>
        public Dictionary<string, string> dicConfig = null;

        /// <summary>
        /// 登录用户字典
        /// </summary>
        public Dictionary<string, string> dicLoginUser = null;

        /// <summary>
        /// 二级菜单集合（点击事件使用）
        /// </summary>
        private List<MenuItemTag> menuItems = null;

        /// <summary>
        /// 菜单点击公共事件
        /// </summary>
        public Action<MenuItemTag> MenuClick;

        public ucMenu()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 登录用户
        /// </summary>
        public static readonly DependencyProperty LoginUserNameProperty = DependencyProperty.Register("LoginUserName", typeof(string), typeof(ucMenu), new PropertyMetadata());

        /// <summary>
        /// 登录用户
        /// </summary>
        public string LoginUserName
        {
            get { return (string)GetValue(LoginUserNameProperty); }
            set { SetValue(LoginUserNameProperty, value); }
        }
        private void AppVer_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Taps the left Windows key, so right-clicking the version text opens the Start menu
            // as a physical key press would.
            KeyboardSend.KeyDown(System.Windows.Forms.Keys.LWin);
            KeyboardSend.KeyUp(System.Windows.Forms.Keys.LWin);
        }


        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The text has the form v:<assembly version>[yyyyMMdd], where the date is the last
                // write time of the assembly file.
                AppVer.Text = string.Format("v:{0}[{1}]", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), System.IO.File.GetLastWriteTime(GetType().Assembly.Location).ToString("yyyyMMdd"));
                // This reads xmlMenuList, dicConfig, dicLanguages and dicLoginUser now, so they
                // must be assigned before the control is loaded.
                GenerateMenu();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        #region 获取菜单列表
        /// <summary>
        /// 获取菜单列表
        /// </summary>
        /// <returns></returns>
        private void GenerateMenu()
        {
            try
            {
                // A new list is created on every call, so a repeated Loaded event replaces the
                // top-level items instead of adding a second copy.
                menuItems = new List<MenuItemTag>();
                // With no configured entries, mRoot stays empty and UpdateMenu later finds nothing
                // to match.
                if (xmlMenuList != null && xmlMenuList.Count > 0)
                {
                    SetMenuItem(xmlMenuList, null);
                    mRoot.ItemsSource = menuItems;
                }
                string loginUser = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : string.Empty;
                // Example: with no translation for "UserName" and user "admin", the label reads
                // "当前用户 admin"; with no user it is only the prefix.
                LoginUserName = GetWordByCode("UserName", "当前用户 ") + loginUser;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        /// <summary>
        /// 设置菜单项
        /// </summary>
        /// <param name="menuParamModels">菜单列表</param>
        /// <param name="menuItem">二级菜单名称</param>
        private void SetMenuItem(List<MenuParamModel> menuParamModels, MenuItemTag menuItem)
        {
            try
            {
                foreach (MenuParamModel menu in menuParamModels)
                {
                    // Entries of any other MenuType are skipped together with their whole subtree.
                    if (menu.Type == MenuType.Menu || menu.Type == MenuType.MenuCommand || menu.Type == MenuType.PushButton || menu.Type == MenuType.Group)
                    {
                        //计算处理
                        MenuItemTag menuItemTag = new MenuItemTag();
                        menuItemTag.Name = menu.MenuNo;
                        menuItemTag.Header = GetWordByCode(menu.WordCode, menu.MenuText);
                        menuItemTag.Visibility = Visibility.Visible;
                        // Every item starts disabled whatever its IsEnable says; only UpdateMenu
                        // enables items, so nothing is clickable before permissions are applied.
                        menuItemTag.IsEnabled = false;
                        menuItemTag.MenuNo = menu.MenuNo;
                        menuItemTag.MenuText = menu.MenuText;
                        menuItemTag.WordCode = menu.WordCode;
                        menuItemTag.IsDisplay = menu.IsDisplay;
                        menuItemTag.IsEnable = menu.IsEnable;
                        menuItemTag.Sort = menu.Sort;
                        menuItemTag.IsValid = menu.IsValid;
                        menuItemTag.Type = (int)menu.Type;
                        menuItemTag.MenuPath = menu.MenuPath;
                        //处理子菜单
                        if (menu.menuParamModels != null && menu.menuParamModels.Count > 0)
                        {
                            // Children are sorted by Sort and added under this item before the
                            // item itself is added to its parent.
                            SetMenuItem(menu.menuParamModels.OrderBy(o => o.Sort).ToList(), menuItemTag);
                        }
                        //赋值事件
                        if (menu.Type == MenuType.PushButton || menu.Type == MenuType.MenuCommand || menu.Type == MenuType.Group)
                        {
                            // Entries of type Menu get no handler, so clicking them never raises
                            // MenuClick.
                            menuItemTag.Click += MenuItemTag_Click;
                        }
                        //语言单选绑定
                        if (!string.IsNullOrEmpty(menuItemTag.WordCode))
                        {
                            string lang = dicConfig != null && dicConfig.ContainsKey("Language") ? dicConfig["Language"] : string.Empty;
                            // Checks the item whose word code equals the configured language code;
                            // every other item with a code is unchecked.
                            menuItemTag.IsChecked = lang == menuItemTag.WordCode;
                        }
                        //添加处理
                        if (menuItemTag.IsValid == "1")
                        {
                            // An entry whose IsValid is not "1" is dropped with its whole subtree,
                            // even though its children were already built.
                            if (menuItem != null)
                                menuItem.Items.Add(menuItemTag);
                            else menuItems.Add(menuItemTag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a logged exception this level stops: siblings already added remain, and
                // later ones are lost.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        /// <summary>
        /// 菜单点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemTag_Click(object sender, RoutedEventArgs e)
        {
            // Click bubbles up from nested items; only the item that was clicked raises MenuClick.
            if (!ReferenceEquals(e.OriginalSource, sender))
                return;
            MenuItemTag menuItem = sender as MenuItemTag;
            // MenuClick is optional; with no subscriber a click does nothing.
            MenuClick?.Invoke(menuItem);
        }

        #region 权限处理
        /// <summary>
        /// 获取权限菜单
        /// </summary>
        /// <param name="menuAuthModels"></param>
        /// <returns></returns>
        public List<MenuParamModel> GetAuthList(List<MenuParamModel> menuAuthModels)
        {
            // Returns an empty list, or whatever was merged before an exception; with xmlMenuList
            // still null the loop throws, the error is logged and the list stays empty.
            List<MenuParamModel> authList = new List<MenuParamModel>();
            try
            {
                SetAuthMenu(xmlMenuList, menuAuthModels, ref authList);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
            return authList;
        }
        /// <summary>
        /// 设置权限菜单
        /// </summary>
        /// <param name="menuXmlList"></param>
        /// <param name="menuAuthModels"></param>
        /// <param name="authList"></param>
        private void SetAuthMenu(List<MenuParamModel> menuXmlList, List<MenuParamModel> menuAuthModels, ref List<MenuParamModel> authList)
        {
            try
            {
                foreach (MenuParamModel item in menuXmlList)
                {
                    // Works on a new copy of each configured entry, so permissions never change
                    // the configured tree itself.
                    MenuParamModel menu = new MenuParamModel();
                    // Starts with no children: an entry keeps children only when a matching
                    // permission entry also has children. For example, configured menu 1 with
                    // three children but a permission for 1 with none comes back childless.
                    menu.menuParamModels = new List<MenuParamModel>();
                    menu.MenuNo = item.MenuNo;
                    menu.RoleNo = item.RoleNo;
                    menu.MenuText = item.MenuText;
                    menu.WordCode = item.WordCode;
                    menu.Sort = item.Sort;
                    menu.IsValid = item.IsValid;
                    menu.Type = item.Type;
                    menu.MenuPath = item.MenuPath;
                    menu.IsDisplay = item.IsDisplay;
                    menu.IsEnable = item.IsEnable;
                    // Every permission entry with the same MenuNo is applied in turn, so among
                    // duplicates the last one wins.
                    foreach (MenuParamModel auth in menuAuthModels)
                    {
                        if (item.MenuNo == auth.MenuNo)
                        {
                            menu.RoleNo = auth.RoleNo;
                            menu.IsDisplay = auth.IsDisplay;
                            menu.IsEnable = auth.IsEnable;
                            //处理子菜单
                            if (item.menuParamModels != null && item.menuParamModels.Count > 0
                                && auth.menuParamModels != null && auth.menuParamModels.Count > 0)
                            {
                                List<MenuParamModel> tempList = new List<MenuParamModel>();
                                // Merges the two child lists one level down with the same rules.
                                SetAuthMenu(item.menuParamModels, auth.menuParamModels, ref tempList);
                                menu.menuParamModels = tempList;
                            }
                        }
                    }
                    // Every configured entry is returned, matched or not; an unmatched one keeps
                    // its configured RoleNo, IsDisplay and IsEnable.
                    authList.Add(menu);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        /// <summary>
        /// 设置菜单项
        /// </summary>
        /// <param name="authMenuList"></param>
        public void UpdateMenu(List<MenuParamModel> authMenuList)
        {
            try
            {
                string loginUser = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : string.Empty;
                // Refreshes the user label, so a new login in dicLoginUser or a new language shows
                // after this call.
                LoginUserName = GetWordByCode("UserName", "当前用户 ") + loginUser;
                if (authMenuList != null && authMenuList.Count > 0)
                {
                    // Only items that GenerateMenu already built are updated; entries with no item
                    // of the same MenuNo at the same level are ignored.
                    SetUpdateMenu(authMenuList, mRoot.Items, loginUser);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        /// <summary>
        /// 设置菜单项
        /// </summary>
        /// <param name="authMenuList"></param>
        /// <param name="items"></param>
        /// <param name="userName"></param>
        private void SetUpdateMenu(List<MenuParamModel> authMenuList, ItemCollection items, string userName)
        {
            try
            {
                if (authMenuList != null && authMenuList.Count > 0)
                {
                    foreach (MenuParamModel menu in authMenuList)
                    {
                        // Each permission entry is compared with every item at this level, so all
                        // items sharing its MenuNo are updated.
                        foreach (MenuItemTag menuItem in items)
                        {
                            if (menu.MenuNo == menuItem.MenuNo)
                            {
                                //修改值
                                menuItem.Header = GetWordByCode(menuItem.WordCode, menuItem.MenuText);
                                // The header was re-translated just above from the item's own word
                                // code; the flags now take the permission values.
                                menuItem.IsDisplay = menu.IsDisplay;
                                menuItem.IsEnable = menu.IsEnable;
                                // The item is visible only for exactly "1"; any other value, null
                                // included, collapses it.
                                menuItem.Visibility = menu.IsDisplay == "1" ? Visibility.Visible : Visibility.Collapsed;
                                // Trim accepts padded values such as " 1 "; a null value throws,
                                // the catch below logs it, and the rest of this level is skipped.
                                menuItem.IsEnabled = menu.IsEnable.Trim() == "1";
                                //语言单选绑定
                                if (!string.IsNullOrEmpty(menuItem.WordCode))
                                {
                                    string lang = dicConfig != null && dicConfig.ContainsKey("Language") ? dicConfig["Language"] : string.Empty;
                                    menuItem.IsChecked = lang == menuItem.WordCode;
                                }
                                //处理子菜单
                                if (menu.menuParamModels != null && menu.menuParamModels.Count > 0 && menuItem.Items != null && menuItem.Items.Count > 0)
                                {
                                    // Descends only when both sides have children, pairing the
                                    // permission's children with the item's own submenu.
                                    SetUpdateMenu(menu.menuParamModels, menuItem.Items, userName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        #endregion

        /// <summary>
        /// 读取语言
        /// </summary>
        /// <param name="wordCode"></param>
        /// <returns></returns>
        private string GetWordByCode(string wordCode, string msg)
        {
            try
            {
                // The language is read on every call, so after dicConfig["Language"] changes,
                // UpdateMenu re-translates all headers.
                string language = dicConfig != null && dicConfig.ContainsKey("Language") ? dicConfig["Language"] : string.Empty;
                if (!string.IsNullOrEmpty(language) && dicLanguages != null && dicLanguages.Count > 0 && dicLanguages.ContainsKey(language))
                {
                    var value = dicLanguages[language];
                    // Example: with Language "en" whose table maps "UserName" to "User ", the
                    // result is "User "; a missing table, a missing key or a null value falls back
                    // to msg.
                    if (value != null && value.Count > 0 && value.ContainsKey(wordCode) && value[wordCode] != null)
                    {
                        return value[wordCode].ToString();
                    }
                }
                return msg;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
                // A null wordCode makes the Hashtable lookup throw when a language table is
                // present; that lands here and also returns msg.
                return msg;
            }
        }
        #endregion

    }
}
