/*
 * Shows the menu tree from MenuCommon in a multi-column TreeListView and lets entries be added,
 * edited or deleted from a right-click menu; MEF exports the form as IFormManageCompose. On Load,
 * LoadXmlMenu rebuilds the whole tree by running bindMenuTree recursively over GetAllMenus. A
 * right-click on a row stores it in the select fields, which the add, edit and delete handlers
 * then read. Add and edit pass the row to a modal frm_MenuAMenu and reload. Delete finds the row's
 * XML node by walking its ancestors, removes it, saves the file and reloads. Every method logs its
 * exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ComponentParts;
using FilesOperation;
using MenuRole.Menu;
using MenuRole.Model;

namespace MenuRole.Forms
{
    /// <summary>
    /// 菜单维护 Form
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI051307")]
    public class frm_Menu : frm_template
    {
        #region 私有成员

        /// <summary>
        /// 菜单实体接口
        /// </summary>
        private MenuCommon menuCommon;

        /// <summary>
        /// 菜单参数
        /// </summary>
        private List<MenuParamModel> menuList;

        /// <summary>
        /// 选中的菜单
        /// </summary>
        private TreeListViewItemModel selectTreeItem;

        /// <summary>
        /// 选中的菜单编号
        /// </summary>
        private string selectMenuNo;

        /// <summary>
        /// 选中的菜单名称
        /// </summary>
        private string selectMenuText;
        /// <summary>
        /// 右键菜单
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip msMenuTree;
        /// <summary>
        /// 右键菜单新增
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuAdd;
        /// <summary>
        /// 树菜单的列表
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// 菜单管理树
        /// </summary>
        private System.Windows.Forms.TreeListView menuTree;
        /// <summary>
        /// 菜单名称
        /// </summary>
        private System.Windows.Forms.ColumnHeader MText;
        /// <summary>
        /// 菜单类型
        /// </summary>
        private System.Windows.Forms.ColumnHeader MType;
        /// <summary>
        /// Third column, filled with the menu number by bindMenuTree.
        /// </summary>
        private System.Windows.Forms.ColumnHeader MNo;
        /// <summary>
        /// Seventh column, showing 启用 or 停用 from the entry's IsValid value.
        /// </summary>
        private System.Windows.Forms.ColumnHeader MIsValid;
        /// <summary>
        /// 菜单路径
        /// </summary>
        private System.Windows.Forms.ColumnHeader MPath;
        /// <summary>
        /// 右键菜单修改
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuEdit;
        /// <summary>
        /// 右键菜单删除
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
        /// <summary>
        /// 多语言编码
        /// </summary>
        private System.Windows.Forms.ColumnHeader MWordCode;
        /// <summary>
        /// 排序
        /// </summary>
        private System.Windows.Forms.ColumnHeader MSort;
        /// <summary>
        /// Fourth column, filled with the entry's role number.
        /// </summary>
        private System.Windows.Forms.ColumnHeader RoleNo;
        /// <summary>
        /// Docked container that holds menuTree and fills the form.
        /// </summary>
        private Panel panel1;

        #endregion

        /// <summary>
        /// MEF creates the export through this parameterless constructor.
        /// </summary>
        [ImportingConstructor]
        public frm_Menu() : base()
        {
            // Controls must exist before SetFormSize runs, so the designer setup comes first.
            InitializeComponent();
            this.SetFormSize();
        }

        #region 默认方法
        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The ContextMenuStrip and ImageList were created with this container, so disposing it
            // releases them too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 方法
        /// <summary>
        /// frm_Menu_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Menu_Load(object sender, EventArgs e)
        {
            // If MenuCommon fails here, the error is only logged: menuCommon stays null,
            // LoadXmlMenu is skipped and the tree stays empty, but menuList is already an empty
            // list.
            try
            {
                //组件参数赋值
                this.menuList = new List<MenuParamModel>();

                //加载入口组件
                this.menuCommon = new MenuCommon();

                // Done last because it needs menuCommon to exist.
                this.LoadXmlMenu();
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// LoadXmlMenu
        /// </summary>
        private void LoadXmlMenu()
        {
            // Called on Load and again after every add, edit and delete, so the tree always
            // reflects a fresh GetAllMenus result.
            try
            {
                //获取所有菜单
                this.menuList = this.menuCommon.GetAllMenus();
                // Clearing first keeps a reload from adding every entry a second time.
                this.menuTree.Items.Clear();
                // Turns off the ascending column-0 comparer set in InitializeComponent, so rows
                // keep the order of the list.
                this.menuTree.Items.SortOrder = SortOrder.None;
                // A null collection tells bindMenuTree that these are top-level entries.
                this.bindMenuTree(this.menuList, null);
                //展开所有子菜单
                this.menuTree.ExpandAll();
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// bindMenuTree
        /// </summary>
        /// <param name="mpmList"></param>
        /// <param name="items"></param>
        private void bindMenuTree(List<MenuParamModel> mpmList, TreeListViewItemCollection items)
        {
            try
            {
                foreach (MenuParamModel mpm in mpmList)
                {
                    // One row per model. Its typed fields keep the raw values, and its sub-items
                    // hold the display text for the columns.
                    TreeListViewItemModel tlim = new TreeListViewItemModel();
                    //菜单编号
                    tlim.MenuNo = mpm.MenuNo;
                    //菜单名称
                    tlim.MenuText = mpm.MenuText;
                    //多语言编码
                    tlim.WordCode = mpm.WordCode;
                    //菜单路径
                    tlim.MenuPath = mpm.MenuPath;
                    //是否启用
                    tlim.IsValid = mpm.IsValid;
                    //菜单类型
                    tlim.Type = (int)mpm.Type;
                    //顺序
                    tlim.Sort = mpm.Sort;
                    //角色
                    tlim.RoleNo = mpm.RoleNo;
                    // Name holds the menu number, and both the delete lookup and selectMenuNo
                    // compare against it.
                    tlim.Name = mpm.MenuNo;
                    //获取当前语言菜单
                    tlim.Text = this.GetWordByCode(mpm.MenuNo, mpm.MenuText);

                    // The first sub-item fills the 类型 column. A Type matching none of these
                    // branches adds nothing, so every later value moves one column to the left.
                    if (mpm.Type == MenuType.MENU) tlim.SubItems.Add("菜单");
                    else if (mpm.Type == MenuType.Component) tlim.SubItems.Add("窗体组件");
                    else if (mpm.Type == MenuType.ClassComponent) tlim.SubItems.Add("类组件");
                    else if (mpm.Type == MenuType.Role) tlim.SubItems.Add("权限");
                    else if (mpm.Type == MenuType.WPFComponent) tlim.SubItems.Add("WPF窗体");
                    else if (mpm.Type == MenuType.Control) tlim.SubItems.Add("控制");


                    // Sub-items must be added in the column order set in InitializeComponent:
                    // number, role, language code, order, enabled, path.
                    tlim.SubItems.Add(mpm.MenuNo);
                    tlim.SubItems.Add(mpm.RoleNo);
                    tlim.SubItems.Add(mpm.WordCode);
                    tlim.SubItems.Add(mpm.Sort.ToString());
                    // Only the exact string "1" shows 启用; any other value, null included, shows
                    // 停用.
                    tlim.SubItems.Add(mpm.IsValid == "1" ? "启用" : "停用");
                    tlim.SubItems.Add(mpm.MenuPath);

                    // Children are bound into the row's own collection before the row itself is
                    // attached. The recursion goes as deep as the menu tree.
                    if (mpm.menuParamModels != null && mpm.menuParamModels.Count > 0)
                    {
                        tlim.Items.SortOrder = SortOrder.None;
                        this.bindMenuTree(mpm.menuParamModels, tlim.Items);
                    }
                    // Top-level rows get image 0 and go straight into menuTree; nested rows get
                    // image 1 and go into their parent's collection.
                    if (items == null)
                    {
                        tlim.ImageIndex = 0;
                        this.menuTree.Items.Add(tlim);
                    }
                    else
                    {
                        tlim.ImageIndex = 1;
                        items.Add(tlim);
                    }
                }
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 树右键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                object o = sender;
                // Only a right button press over a row opens the menu. A press on empty space
                // leaves the previous selection in place.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
                    TreeListViewItemModel treeItem = this.menuTree.GetItemAt(point) as TreeListViewItemModel;
                    if (treeItem != null)
                    {
                        // Show returns at once, and the item handlers run on a later click, so the
                        // selection is already stored when they read it.
                        this.msMenuTree.Show(this.menuTree, point);
                        this.selectTreeItem = treeItem;
                        this.selectMenuNo = treeItem.Name;
                        this.selectMenuText = treeItem.Text;
                    }

                }
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// 右键菜单，新建菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The "add" mode string and the selected row are handed to the dialog, which
                // blocks until it closes.
                frm_MenuAMenu frmMenu = new frm_MenuAMenu(this.menuList, this.selectTreeItem, "add");
                frmMenu.ShowDialog();

                // The tree is reloaded whatever the dialog's result was.
                this.LoadXmlMenu();
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// 右键菜单，修改菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Same flow as add, but in "edit" mode for the right-clicked row.
                frm_MenuAMenu frmMenu = new frm_MenuAMenu(this.menuList, this.selectTreeItem, "edit");
                frmMenu.ShowDialog();

                this.LoadXmlMenu();
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// 获取菜单最上级菜单
        /// </summary>
        /// <param name="treeModel">菜单实体</param>
        /// <param name="menuNo">上级菜单编号</param>
        /// <param name="parentTree">找到的菜单</param>
        private void GetParentTree(TreeListViewItemModel treeModel, string menuNo, ref TreeListViewItemModel parentTree)
        {
            // Climbs from treeModel through Parent links. It stops at a root, or at the item whose
            // parent's Name equals menuNo, ignoring case. For A > B > C starting at C: menuNo ""
            // gives A, "A" gives B, "B" gives C. A null treeModel leaves parentTree unchanged.
            try
            {
                if (treeModel != null)
                {
                    if (treeModel.Parent == null || ((TreeListViewItemModel)treeModel.Parent).Name.ToLower() == menuNo.ToLower())
                        parentTree = treeModel;
                    else
                        this.GetParentTree(treeModel.Parent as TreeListViewItemModel, menuNo, ref parentTree);
                }

            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// 获取菜单节点 XmlNode
        /// </summary>
        /// <param name="nodelist">xml所有节点</param>
        /// <param name="parentTree">上级菜单</param>
        /// <param name="createXmlNode">xml节点</param>
        private void GetCreateXmlNodel(XmlNodeList nodelist, TreeListViewItemModel parentTree, ref XmlNode createXmlNode)
        {
            try
            {
                // Each call finds the one path step just below parentTree, from the selected row
                // up toward it.
                TreeListViewItemModel tlivm = new TreeListViewItemModel();
                //获取上级菜单
                this.GetParentTree(this.selectTreeItem, parentTree.MenuNo, ref tlivm);
                // Scans one XML level for the element whose MenuNo attribute matches that step,
                // ignoring case. Nodes without attributes, such as text, are skipped.
                for (int i = 0; i < nodelist.Count; i++)
                {
                    XmlNode xn = nodelist[i];
                    if (xn.Attributes != null && xn.Attributes["MenuNo"].Value.ToLower() == tlivm.MenuNo.ToLower())
                    {
                        // If the step is the selected row itself, this node is the target.
                        // Otherwise the search goes down into this node's children with the step
                        // as the new parent. For A > B > C with C selected, the steps are A, then
                        // B, then C.
                        if (tlivm.MenuNo.ToLower() == this.selectTreeItem.Name.ToLower())
                        {
                            createXmlNode = xn;
                        }
                        else
                            this.GetCreateXmlNodel(xn.ChildNodes, tlivm, ref createXmlNode);
                    }
                }

            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }

        /// <summary>
        /// 右键菜单，删除菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks for confirmation using the name stored at the right-click.
                DialogResult dialogResult = MessageBox.Show("确认要删除菜单【" + this.selectMenuText + "】?", "提示", MessageBoxButtons.OKCancel);
                if (dialogResult == DialogResult.OK)
                {
                    //实例化XmlDocument
                    XmlDocument xmlDocument = new XmlDocument();

                    //加载xml
                    xmlDocument.Load(MenuCommon.xmlFilePathMenu);
                    //根节点
                    XmlElement xmlEle = xmlDocument.DocumentElement;

                    // A parent with an empty number makes the first GetParentTree walk normally
                    // climb to the selected row's top-level ancestor.
                    TreeListViewItemModel parentTree = new TreeListViewItemModel();

                    parentTree.MenuNo = string.Empty;

                    //获取xml节点
                    XmlNodeList nodelist = xmlEle.ChildNodes;

                    // Stays null if no matching path is found in the XML.
                    XmlNode createXmlNode = null;
                    //查找选中菜单对应的节点
                    this.GetCreateXmlNodel(nodelist, parentTree, ref createXmlNode);


                    // Removing the node also drops all of its child entries from the file. If
                    // nothing was found, the file is still saved unchanged and the tree reloaded.
                    if (createXmlNode != null)
                    {
                        //删除
                        createXmlNode.ParentNode.RemoveChild(createXmlNode);
                    }
                    //保存
                    xmlDocument.Save(MenuCommon.xmlFilePathMenu);

                    //重新加载菜单
                    this.LoadXmlMenu();
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    // With OKCancel, Cancel is the only other result, so no other result is
                    // handled.
                    return;
                }
            }
            catch (Exception exp)
            {
                //记录异常信息log
                Log.GetIns().WriteErrorLog(exp, Log.LogType.Class);
            }
        }
        #endregion

        #region 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Initialize()
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer6 = new TreeListViewItemCollection.TreeListViewItemCollectionComparer();
            this.msMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuTree = new System.Windows.Forms.TreeListView();
            this.MText = new System.Windows.Forms.ColumnHeader();
            this.MType = new System.Windows.Forms.ColumnHeader();
            this.MNo = new System.Windows.Forms.ColumnHeader();
            this.RoleNo = new ColumnHeader();
            this.MWordCode = new System.Windows.Forms.ColumnHeader();
            this.MSort = new System.Windows.Forms.ColumnHeader();
            this.MIsValid = new System.Windows.Forms.ColumnHeader();
            this.MPath = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.msMenuTree.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMenuTree
            // 
            this.msMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAdd,
            this.menuEdit,
            this.menuDelete});
            this.msMenuTree.Name = "msMenuTree";
            this.msMenuTree.Size = new System.Drawing.Size(101, 70);
            // 
            // menuAdd
            // 
            this.menuAdd.Name = "menuAdd";
            this.menuAdd.Size = new System.Drawing.Size(100, 22);
            this.menuAdd.Text = "新增";
            this.menuAdd.Click += new System.EventHandler(this.menuAdd_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Size = new System.Drawing.Size(100, 22);
            this.menuEdit.Text = "修改";
            this.menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(100, 22);
            this.menuDelete.Tag = "";
            this.menuDelete.Text = "删除";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // menuTree
            // 
            this.menuTree.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.MText,
            this.MType,
            this.MNo,
            this.RoleNo,
            this.MWordCode,
            this.MSort,
            this.MIsValid,
            this.MPath});
            treeListViewItemCollectionComparer6.Column = 0;
            treeListViewItemCollectionComparer6.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.menuTree.Comparer = treeListViewItemCollectionComparer6;
            this.menuTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuTree.HideSelection = false;
            this.menuTree.Location = new System.Drawing.Point(0, 0);
            this.menuTree.Name = "menuTree";
            this.menuTree.Size = new System.Drawing.Size(1046, 681);
            this.menuTree.SmallImageList = this.imageList1;
            this.menuTree.TabIndex = 0;
            this.menuTree.UseCompatibleStateImageBehavior = false;
            this.menuTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menuTree_MouseDown);
            // 
            // MText
            // 
            this.MText.Text = "菜单";
            this.MText.Width = 200;
            // 
            // MType
            // 
            this.MType.Text = "类型";
            this.MType.Width = 80;
            // 
            // MNo
            // 
            this.MNo.Text = "编号";
            this.MNo.Width = 100;
            // 
            // RoleNo
            // 
            this.RoleNo.Text = "角色编号";
            this.RoleNo.Width = 100;
            // 
            // MWordCode
            // 
            this.MWordCode.Text = "多语言编码";
            this.MWordCode.Width = 76;
            // 
            // MSort
            // 
            this.MSort.Text = "排序";
            // 
            // MIsValid
            // 
            this.MIsValid.Text = "是否启用";
            this.MIsValid.Width = 100;
            // 
            // MPath
            // 
            this.MPath.Text = "组件地址";
            this.MPath.Width = 400;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.menuTree);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1046, 681);
            this.panel1.TabIndex = 3;
            // 
            // frm_Menu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1046, 706);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "frm_Menu";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "菜单";
            this.Load += new System.EventHandler(this.frm_Menu_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.msMenuTree.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
