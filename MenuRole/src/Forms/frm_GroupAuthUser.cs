/*
 * Edits the display and enable flags of one user group over a menu tree, and writes each change
 * straight to the database through B_Login. On load, the full menu tree is read into menuList and
 * cut down to what the logged-in user may see, and then the role combo box is filled. Picking a
 * role passes that role's rows to MenuCommon.SetMenuRole together with menuList, and the left tree
 * of menus and forms is rebuilt from menuList. The right tree shows only the Button items under
 * the menu selected on the left. Every check or enable toggle collects the item plus the ancestors
 * it forces on or the descendants it forces off, saves them, and then rebuilds both trees from
 * menuList. menuList, SelectedMenuCode and SelectTreeNode are shared by all handlers, and a node's
 * gray fore colour is how later handlers read whether it is currently enabled.
 */
using ComponentParts;
using MenuRole.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FilesOperation;
using System.Drawing;
using System.Xml;
using System.Xml.Linq;
using MenuRole.Model;
using MenuRole.BLL;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose)), ExportMetadata("name", "MI051304")]
    public partial class frm_GroupAuthUser : frm_template
    {
        #region 字段
        /// <summary>
        /// Service used to list user groups and to save every display and enable change made on
        /// this screen.
        /// </summary>
        B_Login b_Login;
        /// <summary>
        /// Service used to read permission rows: the logged-in user's own rows at load, and the
        /// selected role's rows on each rebuild.
        /// </summary>
        B_Menu b_Menu;
        /// <summary>
        /// Supplies the full menu tree and applies a role's rows to it. It is created in the Load
        /// handler, so nothing may use it before the form loads.
        /// </summary>
        MenuCommon menuCommon;
        /// <summary>
        /// The one menu tree that all handlers share. Both TreeViews are built from it, the
        /// descendant lookups search it and the XML archive is written from it. Its items are
        /// removed in place at load, and the role rows are applied to it on every rebuild.
        /// </summary>
        List<MenuParamModel> menuList;
        /// <summary>
        /// Empty when the login dictionary is missing or has no UserName key, which makes it
        /// compare unequal to devadmin and so takes the restricted path.
        /// </summary>
        string loginUserName = string.Empty;
        /// <summary>
        /// The node from the latest left-tree rebuild whose menu number equals SelectedMenuCode. It
        /// is reselected after the rebuild so the user keeps their place in the tree after a save.
        /// </summary>
        Model.TreeNodeModel SelectTreeNode = null;
        /// <summary>
        /// Menu number of the left node last selected or checked. It drives reselection after a
        /// rebuild, chooses which buttons the right tree shows, and is stored as the parent number
        /// of top-level buttons when they are checked.
        /// </summary>
        string SelectedMenuCode = string.Empty;
        #endregion
        #region 初始化构造
        /// <summary>
        /// Parameterless constructor for creating the form without MEF; it does not set the three
        /// dictionaries itself.
        /// </summary>
        public frm_GroupAuthUser()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF builds the form through this constructor and fills the three dictionaries from the
        /// exports with the named contracts. The ExportMetadata name on the class is what the form
        /// is exported under.
        /// </summary>
        [ImportingConstructor]
        public frm_GroupAuthUser(
            [Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [Import("Languages")]Dictionary<string, System.Collections.Hashtable> dicLanguages,
            [Import("LoginUser")]Dictionary<string, string> dicLoginUser)
        {
            // Failures are logged and shown rather than thrown, so composition still yields a form
            // object.
            try
            {
                InitializeComponent();
                menuList = new List<MenuParamModel>();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicLoginUser = dicLoginUser;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Form Event
        private void frm_GroupAuthUser_Load(object sender, EventArgs e)
        {
            try
            {
                menuCommon = new MenuCommon();
                // With no configuration nothing is bound, b_Login stays null, and every handler
                // that tests b_Login returns early.
                if (this.dicConfig != null && this.dicConfig.Count > 0)
                {
                    b_Login = new B_Login(dicConfig);
                    b_Menu = new B_Menu(dicConfig);
                    loginUserName = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : string.Empty;
                    SetXmlMenuList();// 从Xml转到权限表
                    // Runs after SetXmlMenuList because setting the combo box's DataSource can
                    // raise SelectedIndexChanged, which builds the left tree from menuList at
                    // once.
                    bindCBRoles();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Loads the full menu tree into menuList. For devadmin it stays whole and the archive
        /// button stays visible. For any other login the button is hidden and the tree is cut down
        /// to the items the user's own rows show and enable. Errors are only logged.
        /// </summary>
        private void SetXmlMenuList()
        {
            try
            {
                menuList = menuCommon.GetMenus();
                // Case-insensitive comparison with the login name.
                if (loginUserName.ToLower() != "devadmin")
                {
                    this.btnSaveXml.Visible = false;
                    // Rows granted to the logged-in user; they are matched to menu items through
                    // the AuthNo column.
                    DataTable dtauthMenu = b_Menu.GetAuthorityMenu(loginUserName);
                    if (dtauthMenu != null && dtauthMenu.Rows.Count >= 0)
                    {
                        SetXmlMenuRole(dtauthMenu, menuList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                if (loginUserName.ToLower() != "devadmin")
                    menuList = new List<MenuParamModel>();
            }
        }
        /// <summary>
        /// 根据权限表移除无权限记录
        /// </summary>
        /// <param name="dtMenuRole"></param>
        /// <param name="menuXmlList"></param>
        private void SetXmlMenuRole(DataTable dtMenuRole, List<MenuParamModel> menuXmlList)
        {
            try
            {
                // Walks the list at every depth and removes, in place, each item that has no row
                // whose AuthNo matches its MenuNo case-insensitively with IsDisplay and IsEnable
                // both "1". Children are visited only for kept items, because a removed item takes
                // its whole subtree with it.
                for (int mIndex = 0; mIndex < menuXmlList.Count; mIndex++)
                {
                    var mpm = menuXmlList[mIndex];
                    int count = dtMenuRole.AsEnumerable().Where(w => w.Field<string>("AuthNo").ToLower() == mpm.MenuNo.ToLower()
                                                                   && w.Field<string>("IsDisplay") == "1"
                                                                   && w.Field<string>("IsEnable") == "1").Count();
                    // The entry whose number equals this form's own export name is always removed,
                    // so this screen never appears in the tree it edits.
                    if ((count <= 0 || (mpm.MenuNo.ToLower() == "MI051304".ToLower())))
                    {
                        menuXmlList.Remove(mpm);
                        // Steps the index back after a removal so the item that slid into this
                        // slot is not skipped. Example: in [A, B, C], B is removed at index 1,
                        // mIndex becomes 0, the loop adds 1, and C, now at index 1, is checked
                        // next.
                        mIndex--;
                    }
                    else
                    {
                        if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                        {
                            SetXmlMenuRole(dtMenuRole, mpm.menuParamModels);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 绑定角色下拉框
        /// </summary>
        private void bindCBRoles()
        {
            try
            {
                // Returns when Load found no configuration.
                if (b_Login == null) return;
                // Both members are set before DataSource so the first binding already uses these
                // columns.
                this.cbRoles.DisplayMember = "UserGroupNameText";//角色名称的 key 
                this.cbRoles.ValueMember = "UserGroupNo";//角色对应的 key

                // devadmin gets every user group from GetUserGroup; every other login gets the
                // list from GetUserGroupNotSa.
                if (loginUserName.ToLower() == "devadmin")
                {
                    this.cbRoles.DataSource = b_Login.GetUserGroup();
                }
                else
                {
                    this.cbRoles.DataSource = b_Login.GetUserGroupNotSa();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                FilesOperation.Log.GetIns().WriteErrorLog(e);
            }
        }

        private void cbRoles_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Forgets the menu chosen under the previous role, so the rebuild for the new role
                // matches no node by code.
                SelectedMenuCode = string.Empty;
                // Null when no item is selected, and then both trees are left as they are.
                if (cbRoles.SelectedValue == null) return;
                // The button tree belongs to the previous selection, so it stays empty until a
                // menu is picked again.
                tvAuth.Nodes.Clear();
                //绑定角色权限菜单树
                bindAdvTreeMenu();
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Rebuilds the left tree for the selected role. It reads the role's rows and passes them
        /// with menuList to MenuCommon.SetMenuRole, then clears the tree, refills it from menuList
        /// and expands it. Every display and enable flag the tree shows is therefore read from
        /// menuList after that call.
        /// </summary>
        private void bindAdvTreeMenu()
        {
            try
            {
                string userGroupNo = cbRoles.SelectedValue.ToString();
                DataTable dtAuthMenu = b_Menu.GetAuthMenu(userGroupNo);
                if (dtAuthMenu != null && dtAuthMenu.Rows.Count >= 0)
                {
                    menuCommon.SetMenuRole(dtAuthMenu, menuList);
                }
                this.atMenu.Nodes.Clear();
                bindAdvTree(menuList, null);
                this.atMenu.ExpandAll();
                // Setting the selection can raise AfterSelect, which refills the right tree for
                // the same menu.
                if (SelectTreeNode != null)
                    this.atMenu.SelectedNode = SelectTreeNode;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Builds left-tree nodes from menu items recursively; a null pNode means the nodes go at
        /// the top level.
        /// </summary>
        private void bindAdvTree(List<MenuParamModel> mpmList, TreeNode pNode)
        {
            try
            {
                foreach (var mpm in mpmList)
                {
                    // Only main menu, subsystem, sub menu, pop-up menu and sub form items go on
                    // the left. Buttons go to the right tree, and an item of any other type is
                    // skipped together with its whole subtree.
                    if (
                        mpm.Type == MenuType.MainMenu ||
                        mpm.Type == MenuType.SubSystem ||
                        mpm.Type == MenuType.SubMenu ||
                        mpm.Type == MenuType.PopMenu ||
                        mpm.Type == MenuType.SubForm
                       )
                    {
                        // TreeNodeModel stores the item's numbers and flags on the node, because
                        // the check and enable handlers read them from the node rather than from
                        // menuList.
                        Model.TreeNodeModel tnm = new Model.TreeNodeModel();
                        tnm.MenuNo = mpm.MenuNo;
                        tnm.MenuText = mpm.MenuText;
                        tnm.MenuPath = mpm.MenuPath;
                        tnm.Type = (Int32)mpm.Type;
                        tnm.IsValid = mpm.IsValid;
                        tnm.IsDisplay = mpm.IsDisplay;
                        tnm.IsEnable = mpm.IsEnable;
                        tnm.RoleNo = mpm.RoleNo;
                        // Display text comes from GetWordByCode, given the menu number and its
                        // stored text. Name keeps the menu number, which every save uses as
                        // MenuNo.
                        tnm.Text = this.GetWordByCode(mpm.MenuNo, mpm.MenuText);
                        tnm.Name = mpm.MenuNo;
                        tnm.Tag = (Int32)mpm.Type;
                        tnm.Checked = mpm.IsDisplay == "1";
                        // Gray text is the only mark of a disabled item. The right-click menus and
                        // the toggle handlers read ForeColor to learn the current state, so the
                        // colour and IsEnable must stay in step.
                        if (mpm.IsEnable.Trim() == "0")
                            tnm.ForeColor = Color.Gray;
                        // Remembers the rebuilt node that matches the last selection so
                        // bindAdvTreeMenu can reselect it.
                        if (mpm.MenuNo == SelectedMenuCode)
                            SelectTreeNode = tnm;

                        // Children are attached before this node is added to its parent, so a
                        // whole branch joins the tree in one step.
                        if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                        {
                            bindAdvTree(mpm.menuParamModels, tnm);
                        }
                        if (pNode == null)
                        {
                            this.atMenu.Nodes.Add(tnm);
                        }
                        else
                        {
                            pNode.Nodes.Add(tnm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Saves a changed left checkbox at once. Checking also displays every ancestor not yet
        /// displayed, and unchecking hides every descendant, including buttons that appear only in
        /// the right tree. Example: unchecking a sub menu with forms F1 and F2 saves the sub menu,
        /// F1, F2 and the buttons under them, all with IsDisplay "0".
        /// </summary>
        private void atMenu_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Also stops when Load bound nothing or no role is selected.
                if (b_Login == null || cbRoles.SelectedValue == null || e == null) return;
                var node = e.Node as Model.TreeNodeModel;

                UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                authModel.MenuNo = node.Name;
                // Recorded so the rebuild below can reselect this node.
                SelectedMenuCode = node.Name;
                authModel.ParentAuthNo = node.Parent == null ? "" : node.Parent.Name;
                // Tag holds the menu type as an integer, set when the node was built.
                authModel.AuthType = node.Tag.ToString();
                authModel.IsDisplay = node.Checked ? "1" : "0";
                // The enable state is carried over unchanged; only the display flag changes here.
                authModel.IsEnable = node.IsEnable;

                List<UserGroupAuthorityModel> authModelList = new List<UserGroupAuthorityModel>();
                authModelList.Add(authModel);
                if (node.Checked)
                {
                    this.GetParentAuthList(node, ref authModelList);
                }
                else
                {
                    this.GetLowerAuthList(node, ref authModelList);
                }
                // All rows for this change go in one call: the item first, then the ancestors or
                // descendants it forces.
                b_Login.UpdateUserGroupAuthDisplay(authModelList);
                // The rebuild replaces every node, so the node variable is no longer in the tree
                // after this line; the right tree is therefore refilled by menu number.
                bindAdvTreeMenu();
                _BindAuthTree(this.SelectedMenuCode);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Walks up the parents recursively. A parent is added with IsDisplay "1" only when it is
        /// not already displayed, but the walk always continues to the root. Example: checking C
        /// under a displayed B under a hidden A yields [C, A]. On the right tree the walk ends at a
        /// top-level button, because those nodes have no parent node.
        /// </summary>
        private void GetParentAuthList(Model.TreeNodeModel treeNode, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (treeNode != null && treeNode.Parent != null)
                {
                    var nodeParent = treeNode.Parent as Model.TreeNodeModel;
                    if (nodeParent.IsDisplay != "1")
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = nodeParent.MenuNo;
                        authModel.ParentAuthNo = nodeParent.Parent == null ? "" : nodeParent.Parent.Name;
                        authModel.AuthType = nodeParent.Type.ToString();
                        authModel.IsDisplay = "1";
                        authModel.IsEnable = nodeParent.IsEnable;
                        authModel.RoleNo = nodeParent.RoleNo;
                        authModelList.Add(authModel);
                    }
                    GetParentAuthList(nodeParent, ref authModelList);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Collects the descendants of the node with IsDisplay "0". Children present in the tree
        /// are taken from the tree. For a node with no tree children, the descendants are looked up
        /// in menuList instead, which reaches items such as buttons that the left tree leaves out.
        /// </summary>
        private void GetLowerAuthList(Model.TreeNodeModel treeNode, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (treeNode.Nodes == null || treeNode.Nodes.Count <= 0)
                {
                    this.GetNextAuthList(this.menuList, treeNode.MenuNo, ref authModelList);
                }
                else
                {
                    foreach (Model.TreeNodeModel trNode in treeNode.Nodes)
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = trNode.MenuNo;
                        // ParentAuthNo is the menu number of the tree parent, so the saved rows
                        // keep the hierarchy.
                        authModel.ParentAuthNo = trNode.Parent == null ? "" : trNode.Parent.Name;
                        authModel.AuthType = trNode.Type.ToString();
                        authModel.IsDisplay = "0";
                        authModel.IsEnable = trNode.IsEnable;
                        authModel.RoleNo = trNode.RoleNo;

                        authModelList.Add(authModel);
                        // A child without tree children may still have items in menuList, so those
                        // are looked up there too.
                        if (trNode.Nodes == null || trNode.Nodes.Count <= 0)
                        {
                            this.GetNextAuthList(this.menuList, trNode.MenuNo, ref authModelList);
                        }
                        GetLowerAuthList(trNode, ref authModelList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Searches menuList depth-first for items whose number matches menuNo case-insensitively.
        /// For each match it emits all descendants through GetNextRoleList and does not search that
        /// match's children further.
        /// </summary>
        private void GetNextAuthList(List<MenuParamModel> paramModelList, string menuNo, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                foreach (var prModel in paramModelList)
                {
                    if (prModel.MenuNo.ToLower() == menuNo.ToLower())
                    {
                        GetNextRoleList(prModel.menuParamModels, prModel.MenuNo, ref authModelList);
                    }
                    else if (prModel.menuParamModels != null && prModel.menuParamModels.Count > 0)
                    {
                        GetNextAuthList(prModel.menuParamModels, menuNo, ref authModelList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Adds each item in the list and, recursively, its children, all with IsDisplay "0" and
        /// their current IsEnable. ParentAuthNo is the number of the item the list hangs under: for
        /// X with child Y, and Y with child Z, Y gets parent X and Z gets parent Y.
        /// </summary>
        private void GetNextRoleList(List<MenuParamModel> paramModelList, string parentAuthNo, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (paramModelList != null && paramModelList.Count > 0)
                {
                    foreach (var prModel in paramModelList)
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = prModel.MenuNo;
                        authModel.ParentAuthNo = parentAuthNo;
                        authModel.AuthType = prModel.Type.ToString();
                        authModel.IsDisplay = "0";
                        authModel.IsEnable = prModel.IsEnable;
                        authModelList.Add(authModel);
                        if (prModel.menuParamModels != null && prModel.menuParamModels.Count > 0)
                        {
                            GetNextRoleList(prModel.menuParamModels, prModel.MenuNo, ref authModelList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// On a right-click, selects the node under the pointer, which can raise AfterSelect and
        /// refresh the right tree. It then attaches the context menu and labels its item with the
        /// action it will take.
        /// </summary>
        private void atMenu_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Point ClickPoint = new Point(e.X, e.Y);
                    Model.TreeNodeModel CurrentNode = atMenu.GetNodeAt(ClickPoint) as Model.TreeNodeModel;

                    if (CurrentNode != null)
                    {
                        atMenu.SelectedNode = CurrentNode;
                        CurrentNode.ContextMenuStrip = msRole;
                        string nodeText = atMenu.SelectedNode.Text.ToString();
                        // Gray means the node is currently disabled, so the item offers 启用;
                        // otherwise it offers 停用.
                        if (atMenu.SelectedNode.ForeColor == Color.Gray)
                            saveEnable.Text = "启用";
                        else
                            saveEnable.Text = "停用";
                        // Toggling is offered only for checked, that is displayed, items.
                        saveEnable.Enabled = CurrentNode.Checked;

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Flips the enable state of the selected left node. The new value is the opposite of the
        /// current one read from the colour. Enabling also enables every ancestor not yet enabled;
        /// disabling disables every descendant, buttons included. Display flags stay as they are.
        /// </summary>
        private void saveEnable_Click(object sender, EventArgs e)
        {
            try
            {
                if (b_Login == null || cbRoles.SelectedValue == null) return;
                var node = atMenu.SelectedNode as Model.TreeNodeModel;

                UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                authModel.MenuNo = node.Name;
                authModel.ParentAuthNo = node.Parent == null ? "" : node.Parent.Name;
                authModel.AuthType = node.Tag.ToString();
                authModel.IsDisplay = node.Checked ? "1" : "0";
                // A gray (disabled) node saves as "1" and any other saves as "0", which flips the
                // state.
                authModel.IsEnable = node.ForeColor == Color.Gray ? "1" : "0";

                List<UserGroupAuthorityModel> authModelList = new List<UserGroupAuthorityModel>();
                authModelList.Add(authModel);
                if (authModel.IsEnable == "1")
                {
                    this.GetParentAuthEnableList(node, ref authModelList);
                }
                else
                {
                    this.GetLowerAuthEnableList(node, ref authModelList);
                }
                b_Login.UpdateUserGroupAuthEnable(authModelList);
                bindAdvTreeMenu();

                // Refills the right tree by the toggled menu's number, because the rebuild
                // replaced the node itself.
                this._BindAuthTree(node.MenuNo);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The same upward walk as GetParentAuthList, but for the enable flag. Parents not yet
        /// enabled are added with IsEnable "1" and their IsDisplay unchanged, and the walk
        /// continues to the root.
        /// </summary>
        private void GetParentAuthEnableList(Model.TreeNodeModel treeNode, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (treeNode != null && treeNode.Parent != null)
                {
                    var nodeParent = treeNode.Parent as Model.TreeNodeModel;
                    if (nodeParent.IsEnable != "1")
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = nodeParent.MenuNo;
                        authModel.ParentAuthNo = nodeParent.Parent == null ? "" : nodeParent.Parent.Name;
                        authModel.AuthType = nodeParent.Type.ToString();
                        authModel.IsDisplay = nodeParent.IsDisplay;
                        authModel.IsEnable = "1";
                        authModel.RoleNo = nodeParent.RoleNo;
                        authModelList.Add(authModel);
                    }
                    GetParentAuthEnableList(nodeParent, ref authModelList);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The same descendant collection as GetLowerAuthList, but it sets IsEnable "0" and keeps
        /// each item's IsDisplay.
        /// </summary>
        private void GetLowerAuthEnableList(Model.TreeNodeModel treeNode, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (treeNode.Nodes == null || treeNode.Nodes.Count <= 0)
                {
                    this.GetNextAuthEnableList(this.menuList, treeNode.MenuNo, ref authModelList);
                }
                else
                {
                    foreach (Model.TreeNodeModel trNode in treeNode.Nodes)
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = trNode.MenuNo;
                        authModel.ParentAuthNo = trNode.Parent == null ? "" : trNode.Parent.Name;
                        authModel.AuthType = trNode.Type.ToString();
                        authModel.IsDisplay = trNode.IsDisplay;
                        authModel.IsEnable = "0";
                        authModel.RoleNo = trNode.RoleNo;

                        authModelList.Add(authModel);
                        if (trNode.Nodes == null || trNode.Nodes.Count <= 0)
                        {
                            this.GetNextAuthEnableList(this.menuList, trNode.MenuNo, ref authModelList);
                        }
                        GetLowerAuthEnableList(trNode, ref authModelList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The same menuList search as GetNextAuthList; it emits the descendants of each match
        /// through GetNextRoleEnableList.
        /// </summary>
        private void GetNextAuthEnableList(List<MenuParamModel> paramModelList, string menuNo, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                foreach (var prModel in paramModelList)
                {
                    if (prModel.MenuNo.ToLower() == menuNo.ToLower())
                    {
                        GetNextRoleEnableList(prModel.menuParamModels, prModel.MenuNo, ref authModelList);
                    }
                    else if (prModel.menuParamModels != null && prModel.menuParamModels.Count > 0)
                    {
                        GetNextAuthEnableList(prModel.menuParamModels, menuNo, ref authModelList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The same recursive emission as GetNextRoleList, but with IsEnable "0" and each item's
        /// own IsDisplay.
        /// </summary>
        private void GetNextRoleEnableList(List<MenuParamModel> paramModelList, string parentAuthNo, ref List<UserGroupAuthorityModel> authModelList)
        {
            try
            {
                if (paramModelList != null && paramModelList.Count > 0)
                {
                    foreach (var prModel in paramModelList)
                    {
                        UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                        authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                        authModel.MenuNo = prModel.MenuNo;
                        authModel.ParentAuthNo = parentAuthNo;
                        authModel.AuthType = prModel.Type.ToString();
                        authModel.IsDisplay = prModel.IsDisplay;
                        authModel.IsEnable = "0";
                        authModelList.Add(authModel);
                        if (prModel.menuParamModels != null && prModel.menuParamModels.Count > 0)
                        {
                            GetNextRoleEnableList(prModel.menuParamModels, prModel.MenuNo, ref authModelList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Records the choice for later reselection and shows the buttons of the chosen menu. It
        /// also runs when a rebuild reselects a node.
        /// </summary>
        private void atMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node == null) return;
                this.SelectedMenuCode = e.Node.Name;
                atMenu.SelectedNode = e.Node;
                this._BindAuthTree(e.Node.Name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void _BindAuthTree(string menuNo)
        {
            try
            {
                this.tvAuth.Nodes.Clear();
                bindMenuAuthTree(this.menuList, menuNo);
                // Button rows cannot be changed when nothing is selected on the left or the
                // selected menu is hidden or disabled. The null test comes first, so the casts run
                // only on a selected node.
                if (this.atMenu.SelectedNode == null || (this.atMenu.SelectedNode as Model.TreeNodeModel).IsDisplay == "0" || (this.atMenu.SelectedNode as Model.TreeNodeModel).IsEnable == "0")
                    tvAuth.Enabled = false;
                else
                    tvAuth.Enabled = true;
                this.tvAuth.ExpandAll();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Finds every item whose number matches menuNo case-insensitively and puts its child
        /// buttons at the top level of the right tree. A matched item's own children are not
        /// searched for further matches.
        /// </summary>
        private void bindMenuAuthTree(List<MenuParamModel> mpmList, string menuNo)
        {
            try
            {
                foreach (var mpm in mpmList)
                {
                    if (mpm.MenuNo.ToLower() == menuNo.ToLower())
                    {
                        if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                        {
                            bindAuthTree(mpm.menuParamModels, null, mpm.MenuNo);
                        }
                    }
                    else
                    {
                        if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                        {
                            bindMenuAuthTree(mpm.menuParamModels, menuNo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Builds right-tree nodes only for Button items. A non-button item is skipped with
        /// everything under it, so buttons nested under a form inside the menu do not appear.
        /// </summary>
        private void bindAuthTree(List<MenuParamModel> mpmList, TreeNode pNode, string parentMenuNo)
        {
            try
            {
                foreach (var mpm in mpmList)
                {
                    if (mpm.Type == MenuType.Button)
                    {
                        Model.TreeNodeModel tnm = new Model.TreeNodeModel();
                        tnm.MenuNo = mpm.MenuNo;
                        tnm.MenuText = mpm.MenuText;
                        tnm.MenuPath = mpm.MenuPath;
                        tnm.Type = (Int32)mpm.Type;
                        tnm.IsValid = mpm.IsValid;
                        tnm.IsDisplay = mpm.IsDisplay;
                        tnm.IsEnable = mpm.IsEnable;
                        tnm.RoleNo = mpm.RoleNo;
                        tnm.Text = this.GetWordByCode(mpm.MenuNo, mpm.MenuText);
                        tnm.Name = mpm.MenuNo;
                        // Checked mirrors IsDisplay and gray marks a disabled button, the same
                        // rules as in the left tree.
                        tnm.Checked = mpm.IsDisplay == "1";
                        if (mpm.IsEnable.Trim() == "0")
                            tnm.ForeColor = Color.Gray;
                        tnm.Tag = (Int32)mpm.Type;
                        if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                        {
                            bindAuthTree(mpm.menuParamModels, tnm, mpm.MenuNo);
                        }
                        if (pNode == null)
                        {
                            this.tvAuth.Nodes.Add(tnm);
                        }
                        else
                        {
                            pNode.Nodes.Add(tnm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Saves a checked or cleared button at once. Checking displays hidden parent buttons and
        /// clearing hides every button under it. The rows go to UpdateUserGroupRoleDisplay together
        /// with the selected menu's name, after which both trees are rebuilt.
        /// </summary>
        private void tvAuth_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Refuses changes while nothing is selected on the left or the selected menu is
                // disabled.
                if (b_Login == null || cbRoles.SelectedValue == null || e == null || this.atMenu.SelectedNode == null ||
                    (this.atMenu.SelectedNode as Model.TreeNodeModel).IsEnable == "0")
                    return;
                var node = e.Node as Model.TreeNodeModel;

                UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                authModel.MenuNo = node.Name;
                // A top-level button has no parent node on the right, so the selected menu's
                // number is stored as its parent.
                authModel.ParentAuthNo = node.Parent != null ? node.Parent.Name : this.SelectedMenuCode; ;
                authModel.AuthType = node.Tag.ToString();
                authModel.IsDisplay = node.Checked ? "1" : "0";
                // The current enable state read from the colour; unlike the toggle handlers, this
                // keeps it unchanged.
                authModel.IsEnable = node.ForeColor == Color.Gray ? "0" : "1";
                authModel.RoleNo = node.RoleNo;

                List<UserGroupAuthorityModel> authModelList = new List<UserGroupAuthorityModel>();
                authModelList.Add(authModel);
                if (node.Checked)
                {
                    this.GetParentAuthList(node, ref authModelList);
                }
                else
                {
                    this.GetLowerAuthList(node, ref authModelList);
                }

                b_Login.UpdateUserGroupRoleDisplay(authModelList, this.atMenu.SelectedNode.Name);
                bindAdvTreeMenu();
                _BindAuthTree(this.SelectedMenuCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The same right-click handling as the left tree, for buttons. It attaches the button
        /// context menu, selects the node, labels the item 启用 for a gray button and 停用 otherwise,
        /// and enables the item only for checked buttons.
        /// </summary>
        private void tvAuth_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point ClickPoint = new Point(e.X, e.Y);
                Model.TreeNodeModel CurrentNode = tvAuth.GetNodeAt(ClickPoint) as Model.TreeNodeModel;

                if (CurrentNode != null)
                {
                    CurrentNode.ContextMenuStrip = msFormRole;
                    tvAuth.SelectedNode = CurrentNode;
                    string nodeText = tvAuth.SelectedNode.Text.ToString();
                    if (tvAuth.SelectedNode.ForeColor == Color.Gray)
                        saveFEnable.Text = "启用";
                    else
                        saveFEnable.Text = "停用";
                    saveFEnable.Enabled = CurrentNode.Checked;
                }
            }
        }

        /// <summary>
        /// Flips a button's enable state the same way saveEnable_Click does for menus. It is
        /// refused when no button or no menu is selected, or the selected menu is disabled. The
        /// rows go to UpdateUserGroupRoleEnable with the selected menu's name.
        /// </summary>
        private void saveFEnable_Click(object sender, EventArgs e)
        {
            try
            {
                if (b_Login == null || cbRoles.SelectedValue == null || tvAuth.SelectedNode == null ||
                    this.atMenu.SelectedNode == null || (this.atMenu.SelectedNode as Model.TreeNodeModel).IsEnable == "0")
                    return;
                var node = tvAuth.SelectedNode as Model.TreeNodeModel;

                UserGroupAuthorityModel authModel = new UserGroupAuthorityModel();
                authModel.UserGroupNo = cbRoles.SelectedValue.ToString();
                authModel.MenuNo = node.Name;
                authModel.ParentAuthNo = node.Parent == null ? "" : node.Parent.Name;
                authModel.AuthType = node.Tag.ToString();
                authModel.IsDisplay = node.Checked ? "1" : "0";
                authModel.IsEnable = node.ForeColor == Color.Gray ? "1" : "0";
                authModel.RoleNo = node.RoleNo;

                List<UserGroupAuthorityModel> authModelList = new List<UserGroupAuthorityModel>();
                authModelList.Add(authModel);
                if (authModel.IsEnable == "1")
                {
                    this.GetParentAuthEnableList(node, ref authModelList);
                }
                else
                {
                    this.GetLowerAuthEnableList(node, ref authModelList);
                }
                b_Login.UpdateUserGroupRoleEnable(authModelList, this.atMenu.SelectedNode.Name);
                bindAdvTreeMenu();
                this._BindAuthTree(SelectedMenuCode);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes the displayed part of menuList, as last rebuilt for the selected role, into that
        /// role's element of the archive file and replaces the role's earlier content. The button
        /// is visible only to devadmin, because SetXmlMenuList hides it for any other login.
        /// </summary>
        private void btnSaveXml_Click(object sender, EventArgs e)
        {
            try
            {
                // 保存记录到xml文件中
                if (menuList == null || menuList.Count <= 0)
                {
                    MessageBox.Show("没有获取到要进行存档的权限数据");
                    return;
                }
                string selectRoleNo = cbRoles.SelectedValue.ToString();
                // The role sa, in any letter case, is never archived; the handler returns without
                // a message.
                if (selectRoleNo.ToLower() == "sa") return;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(MenuCommon.xmlFilePathMenuAuth);

                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodeList = root.ChildNodes;
                XmlNode roleNode = null;
                bool isCreateROle = true;
                // Looks for a child of the root whose Name attribute matches the role number
                // case-insensitively.
                for (int i = 0; i < nodeList.Count; i++)
                {
                    var xmlNode = nodeList[i];
                    if (xmlNode.Attributes != null && xmlNode.Attributes["Name"].Value.ToLower() == selectRoleNo.ToLower())
                    {
                        isCreateROle = false;
                        for (int c = 0; c < xmlNode.ChildNodes.Count; c++)
                        {
                            // Each removal shifts the next child into index 0; stepping c back
                            // keeps it at 0 until the element is empty.
                            xmlNode.RemoveChild(xmlNode.ChildNodes[c]);
                            c--;
                        }
                        roleNode = xmlNode;
                    }
                }
                // No matching element exists, so a new Role element named after the role is
                // appended to the root.
                if (isCreateROle)
                {
                    XmlElement roleElement = xmlDoc.CreateElement("Role");
                    roleElement.SetAttribute("Name", selectRoleNo);
                    roleNode = root.AppendChild(roleElement);
                }
                if (roleNode != null)
                {
                    CreateRowXml(xmlDoc, roleNode, menuList);
                }
                // Saved back to the same path it was loaded from.
                xmlDoc.Save(MenuCommon.xmlFilePathMenuAuth);
                MessageBox.Show("存档成功");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Appends one Row element per displayed item, holding its number, role number, integer
        /// type and flags, and nests children inside their parent's Row. Hidden items are left out
        /// with their whole subtree: for a displayed A with a hidden child B and a displayed child
        /// C, only Row A containing Row C is written.
        /// </summary>
        private void CreateRowXml(XmlDocument xmlDocument, XmlNode xmlNode, List<MenuParamModel> models)
        {
            try
            {
                foreach (var item in models)
                {
                    if (item.IsDisplay == "1")
                    {
                        XmlElement rowElement = xmlDocument.CreateElement("Row");
                        rowElement.SetAttribute("MenuNo", item.MenuNo);
                        rowElement.SetAttribute("RoleNo", item.RoleNo);
                        rowElement.SetAttribute("Type", ((int)item.Type).ToString());
                        rowElement.SetAttribute("IsDisplay", item.IsDisplay);
                        rowElement.SetAttribute("IsEnable", item.IsEnable);
                        XmlNode newRowNode = xmlNode.AppendChild(rowElement);
                        if (item.menuParamModels != null && item.menuParamModels.Count > 0)
                        {
                            CreateRowXml(xmlDocument, newRowNode, item.menuParamModels);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

    }


}
