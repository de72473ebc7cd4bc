/*
 * Drives the main window: on load it reads the language tables, app settings and full menu
 * definition tree, then opens the login dialog modally. Forms report back through
 * FormPartsComplete and action parts through ClassPartsComplete, with args[0] naming the event. On
 * login or logout the permission tree in args[1] is merged over the definitions by GetAuthList,
 * stored in authList, and MenuRefsh rebuilds the WPF menu from it. Clicks are routed by item Name,
 * which is the MenuNo, and every form or part receives the same config, language and login-user
 * dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ComponentParts;
using FilesOperation;
using MenuRole.Forms;

namespace MenuRole {
	public partial class MainWindow : System.Windows.Window {
		private Dictionary<string, string> dicConfig = new Dictionary<string, string>();
		/// <summary>
		/// Maps a language code to a word-code/text table. It is null when GetMultilingual failed,
		/// and GetWordByCode handles that by falling back to the menu text.
		/// </summary>
		private Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();

		// 当前登录用户信息
		private Dictionary<string, string> dicLoginUser = new Dictionary<string, string>();

		/// <summary>
		/// Permission-merged menu tree. It is cleared and refilled rather than replaced, while
		/// xmlMenuList stays the unaltered template for each merge.
		/// </summary>
		private List<MenuParamModel> authList = new List<MenuParamModel>();

		private List<MenuParamModel> xmlMenuList = new List<MenuParamModel>();

		private List<System.Windows.Controls.MenuItem> menuItems;

		public MainWindow() {
            this.InitializeComponent();
        }

		/// <summary>
		/// These loads must finish before the login dialog opens, since the login callback merges
		/// against xmlMenuList and menu labels read dicConfig and dicLanguages.
		/// </summary>
		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.dicLanguages = new MultiLanguage.MultilingualSetting().GetMultilingual();

            this.dicConfig = new Config.ConfigSetting().GetAppSettings();

            this.xmlMenuList = new Menu.MenuData(this.dicConfig).Action(new object[] { "" }) as List<MenuParamModel>;

            frm_LoginComboBox passWd = new frm_LoginComboBox(dicConfig, dicLanguages, this.dicLoginUser, FormPartsComplete);
			passWd.ShowDialog();
		}

		/// <summary>
		/// For "Login", args[1] must be the user's permission tree as a List&lt;MenuParamModel&gt;.
		/// Other event names are ignored, and exceptions are logged instead of reaching the calling
		/// form.
		/// </summary>
		private void FormPartsComplete(params object[] args) {
			try {
				if (args != null && args.Count() > 0 && args[0] != null) {
					switch (args[0].ToString()) {
						case "Login":
							List<MenuParamModel> fmenuAuthModels = args[1] as List<MenuParamModel>;
							List<MenuParamModel> fauthList = this.GetAuthList(fmenuAuthModels);
							authList.Clear();
							foreach (var a in fauthList) {
								authList.Add(a);
							}

							MenuRefsh();
							break;
					}
				}
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		/// <summary>
		/// "LogOut" remerges permissions exactly as a login does, and "MultilingualSettings" only
		/// rebuilds the menu so labels are looked up again. "Exit" ends the process with code 0
		/// only after the user answers Yes.
		/// </summary>
		private void ClassPartsComplete(params object[] args) {
			try {
				if (args != null && args.Count() > 0 && args[0] != null) {
					switch (args[0].ToString()) {
						case "LogOut": // 退出用户
							List<MenuParamModel> cmenuAuthModels = args[1] as List<MenuParamModel>;
							List<MenuParamModel> cauthList = this.GetAuthList(cmenuAuthModels);
							authList.Clear();
							foreach (var a in cauthList) {
								authList.Add(a);
							}

							MenuRefsh();
							break;
						case "MultilingualSettings": // 多语言设置
							MenuRefsh();
							break;
						case "Exit": // 退出系统
							// Prompt and caption use resources A603 and A601 when they exist, and
							// built-in text otherwise.
							string mes = System.Windows.Application.Current.TryFindResource("A603") != null ? System.Windows.Application.Current.FindResource("A603").ToString() + "?" : "确认退出系统";
							System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(mes, System.Windows.Application.Current.TryFindResource("A601") == null ? "提示" : System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
							if (result == System.Windows.MessageBoxResult.Yes) {
								Environment.Exit(0);
							}

							break;
					}
				}
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		private void MenuRefsh() {
			try {
				Menu.MenuData menuData = new Menu.MenuData(this.dicConfig);
				this.xmlMenuList = menuData.Action(new object[] { "" }) as List<MenuParamModel>;
				this.GenerateMenu(authList);
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		/// <summary>
		/// 动态生成菜单
		/// </summary>
		/// <param name="menuParamModels"></param>
		public void GenerateMenu(List<MenuParamModel> menuParamModels) {
			try {
				// A null or empty list leaves mRoot showing its previous items, because
				// ItemsSource is only reassigned inside this check.
				menuItems = new List<System.Windows.Controls.MenuItem>();
				if (menuParamModels != null && menuParamModels.Count > 0) {
					this.SetMenuItem(menuParamModels, null);
					mRoot.ItemsSource = menuItems;
				}
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		/// <summary>
		/// Recursive: a null menuItem means the top level, whose items go into menuItems. Only
		/// Scenario, Module, Accessory and ChildModule entries whose IsDisplay trims to "1" are
		/// built; any other entry is skipped together with its whole subtree. Top-level order is
		/// the input order, while children are sorted by Sort first.
		/// </summary>
		private void SetMenuItem(List<MenuParamModel> menuParamModels, System.Windows.Controls.MenuItem menuItem) {
			try {
				foreach (var m in menuParamModels) {
					if ((m.Type == MenuType.Scenario || m.Type == MenuType.Module || m.Type == MenuType.Accessory || m.Type == MenuType.ChildModule)
						&& m.IsDisplay.Trim() == "1") {
						System.Windows.Controls.MenuItem menu = new System.Windows.Controls.MenuItem();
						menu.Name = m.MenuNo;
						// The header is looked up by MenuNo, not WordCode, and MenuText is used
						// when no translation exists.
						menu.Header = this.GetWordByCode(m.MenuNo, m.MenuText);
						// Tag holds WordCode, which is compared with the configured language below
						// so that the current language item shows as checked.
						menu.Tag = m.WordCode;
						menu.Visibility = m.IsDisplay.Trim() == "1" ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
						menu.IsEnabled = m.IsEnable.Trim() == "1";
						if (m.menuParamModels != null
							&& m.menuParamModels.Count > 0) {
							this.SetMenuItem(m.menuParamModels.OrderBy(o => o.Sort).ToList(), menu);
						}

						// Scenario items get no click handler and serve only as containers for
						// their children.
						if (m.Type == MenuType.ChildModule
							|| m.Type == MenuType.Module
							|| m.Type == MenuType.Accessory) {
							menu.Click += this.MenuItemTag_Click;
						}

						if (menu.Tag != null) {
							string lan = this.dicConfig != null && this.dicConfig.ContainsKey("Language") ? this.dicConfig["Language"] : string.Empty;
							menu.IsChecked = lan == menu.Tag.ToString();
						}

						if (menuItem != null)
							menuItem.Items.Add(menu);
						else
							menuItems.Add(menu);
					}
				}
			}
			catch (Exception ex) {
				// An exception, such as one from a null IsDisplay or IsEnable, stops the loop at
				// this level only. Items already added stay, and the parent level carries on.
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		/// <summary>
		/// 获得授權菜單
		/// </summary>
		/// <param name="menuAuthModels"></param>
		/// <returns></returns>
		public List<MenuParamModel> GetAuthList(List<MenuParamModel> menuAuthModels) {
			List<MenuParamModel> fauthList = new List<MenuParamModel>();
			try {
				this.SetAuthMenu(this.xmlMenuList, menuAuthModels, ref fauthList);
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}

			return fauthList;
		}

		/// <summary>
		/// Each definition is copied into a fresh model, so xmlMenuList itself is not altered.
		/// Every permission with the same MenuNo overrides RoleNo, IsDisplay and IsEnable, and the
		/// last match wins. Children are merged only when both sides have some; otherwise the copy
		/// has no children. Example: definitions [A(A1, A2), B] with permissions [A(A1)] give A
		/// with children A1 (permission flags) and A2 (definition flags, no children), then B with
		/// definition flags and no children.
		/// </summary>
		private void SetAuthMenu(List<MenuParamModel> menuXmlList, List<MenuParamModel> menuAuthModels, ref List<MenuParamModel> authList) {
			try {
				foreach (var xml in menuXmlList) {
					MenuParamModel menu = new MenuParamModel();
					menu.menuParamModels = new List<MenuParamModel>();
					menu.MenuNo = xml.MenuNo;
					menu.RoleNo = xml.RoleNo;
					menu.MenuText = xml.MenuText;
					menu.WordCode = xml.WordCode;
					menu.Sort = xml.Sort;
					menu.IsValid = xml.IsValid;
					menu.Type = xml.Type;
					menu.MenuPath = xml.MenuPath;
					menu.IsDisplay = xml.IsDisplay;
					menu.IsEnable = xml.IsEnable;
					foreach (var auth in menuAuthModels) {
						if (xml.MenuNo == auth.MenuNo) {
							menu.RoleNo = auth.RoleNo;
							menu.IsDisplay = auth.IsDisplay;
							menu.IsEnable = auth.IsEnable;
							if (xml.menuParamModels != null
								&& xml.menuParamModels.Count > 0
								&& (auth.menuParamModels != null && auth.menuParamModels.Count > 0)) {
								List<MenuParamModel> child = new List<MenuParamModel>();
								this.SetAuthMenu(xml.menuParamModels, auth.menuParamModels, ref child);
								menu.menuParamModels = child;
							}
						}
					}

					authList.Add(menu);
				}
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}
		}

		/// <summary>
		/// Returns msg when no language is configured, the language or code is missing, the entry
		/// is null, or the lookup throws.
		/// </summary>
		private string GetWordByCode(string wordCode, string msg) {
			try {
				string lan = this.dicConfig != null && this.dicConfig.ContainsKey("Language") ? this.dicConfig["Language"] : string.Empty;
				if (!string.IsNullOrEmpty(lan) && dicLanguages != null && dicLanguages.Count > 0 && dicLanguages.ContainsKey(lan)) {
					Hashtable hLanguage = dicLanguages[lan];
					if (hLanguage != null && hLanguage.Count > 0) {
						if (hLanguage.ContainsKey(wordCode) && hLanguage[wordCode] != null) {
							return hLanguage[wordCode].ToString();
						}
					}
				}
			}
			catch (Exception ex) {
				Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
			}

			return msg;
		}

		#region 菜單事件
		/// <summary>
		/// Routes by Name, which SetMenuItem set to MenuNo. Names not listed here do nothing, and
		/// forms open modally.
		/// </summary>
		private void MenuItemTag_Click(object sender, System.Windows.RoutedEventArgs e) {
			// Click bubbles up from nested items; only the item that was clicked acts.
			if (!ReferenceEquals(e.OriginalSource, sender))
				return;
			System.Windows.Controls.MenuItem menuItem = sender as System.Windows.Controls.MenuItem;
			switch (menuItem.Name) {
				case "MI0106": // 登錄用戶
					frm_LoginComboBox passWd = new frm_LoginComboBox(dicConfig, dicLanguages, this.dicLoginUser, FormPartsComplete);
					passWd.ShowDialog();

					break;
				case "MI0108": // 退出用戶
					new Class.SignOutParts(ClassPartsComplete).Action(new object[] { "" });
					break;
				case "MI0107": // 退出係統
					new Class.LogOutParts(dicConfig, dicLoginUser, ClassPartsComplete).Action(new object[] { "" });
					break;
				case "MI051307": // 菜单设置
					frm_Menu frm_Menu = new frm_Menu();
					frm_Menu.ShowDialog();
					break;
				case "MI051304": // 用户组权限设置
					frm_GroupAuthUser frm_GroupAuthUser = new frm_GroupAuthUser(dicConfig, dicLanguages, this.dicLoginUser);
					frm_GroupAuthUser.ShowDialog();
					break;
				case "MI051306": // 角色初始化
					frm_RoleInit frm_RoleInit = new frm_RoleInit(dicConfig, this.dicLoginUser, dicLanguages);
					frm_RoleInit.ShowDialog();
					break;
				case "MI051301": // 用户设置
					frm_User frm_User = new frm_User(dicConfig, dicLanguages, this.dicLoginUser, FormPartsComplete);
					frm_User.ShowDialog();
					break;
				case "MI0501": // 用户密码修改
					frm_UserChangePassword userChangePassword = new frm_UserChangePassword(dicConfig, dicLanguages, this.dicLoginUser);
					userChangePassword.ShowDialog();
					break;
				case "MI051305": // 用户指纹管理
					frm_UserFingerManage userFingerManage = new frm_UserFingerManage(dicConfig, dicLanguages, this.dicLoginUser);
					userFingerManage.ShowDialog();
					break;
				case "MI051302": // 用户组设置
					frm_UserGroup frm_UserGroup = new frm_UserGroup(dicConfig, dicLanguages, this.dicLoginUser, FormPartsComplete);
					frm_UserGroup.ShowDialog();
					break;
				case "MI051303": // 用户组和用户关系设置
					frm_UserGroupMapping frm_UserGroupMapping = new frm_UserGroupMapping(dicConfig, dicLanguages, this.dicLoginUser);
					frm_UserGroupMapping.ShowDialog();
					break;
				case "MI050201": // 简体中文
				case "MI050202": // Tiếng Việt
				case "MI050203": // English
				case "MI050204": // 日本語
				case "MI050205": // 繁體中文
				case "MI050206": // ไทย-TH
				case "MI050207": // Türkçe
					new Class.MultilingualSettingsParts(dicConfig, ClassPartsComplete).Action(new object[] { menuItem.Name });
					break;
				case "MI0517": // 系統配置设置
					AppConfig appConfig = new AppConfig(dicConfig, this.dicLoginUser, dicLanguages);
					appConfig.ShowDialog();
					break;
			}
		}
		#endregion
	}
}
