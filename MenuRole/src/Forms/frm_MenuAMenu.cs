/*
 * Dialog that adds a child entry to the menu and permission tree, or edits an existing entry, and
 * writes the result into the XML file at MenuCommon.xmlFilePathMenu. The actType value picks the
 * mode. In add mode, Load fills the parent list, and changing the parent proposes a number and
 * narrows the allowed types. Changing the type turns the permission-code field on or off. On save,
 * btnSave_Click checks the fields and looks for duplicates: numbers in the in-memory menuList,
 * permission codes among tree siblings. It then builds a MenuParamModel and calls CreateChildXml
 * or UpdateChildXml. Both of those reload the file, find the target XML row by walking down from
 * the root with GetParentTree and GetCreateXmlNodel, and save it again.
 */
using ComponentParts;
using FilesOperation;
using MenuRole.Menu;
using MenuRole.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace MenuRole.Forms
{
    public partial class frm_MenuAMenu : frm_template
    {
        /// <summary>
        /// Whole menu tree supplied by the caller, searched at every level by IsEqualMenuNo, so a
        /// menu number must be unique across the tree and not just among siblings.
        /// </summary>
        List<MenuParamModel> menuList;
        /// <summary>
        /// In add mode this is the node the new entry is created under; in any other mode it is the
        /// node being edited. Most methods read it without a null check.
        /// </summary>
        private TreeListViewItemModel treeItem;
        /// <summary>
        /// Only the exact string "add" selects add behaviour; every other value, including empty,
        /// is handled as edit.
        /// </summary>
        private String actType = string.Empty;
        /// <summary>
        /// The three arguments are kept unchanged and read later by Load, the change handlers and
        /// Save. InitializeComponent runs first so the controls exist before anything touches them.
        /// </summary>
        public frm_MenuAMenu(List<MenuParamModel> menuList, TreeListViewItemModel treeItem, String actType)
        {
            InitializeComponent();
            this.menuList = menuList;
            this.treeItem = treeItem;
            this.actType = actType;
            this.SetFormSize();
        }
        private void frm_MenuAMenu_Load(object sender, EventArgs e)
        {
            try
            {
                // Add mode offers only two parents: the top level and the chosen node. Selecting
                // the node's number raises cbxParentNo_SelectedIndexChanged, which fills cbxType
                // and proposes txtMenuNo, so cbxType is not filled here.
                if (actType == "add")
                {
                    if (treeItem != null)
                    {
                        var parentDic = new Dictionary<string, string>();
                        parentDic.Add("0", "");  //顶层
                        parentDic.Add(treeItem.MenuNo, treeItem.MenuText);
                        SetBindData(parentDic, cbxParentNo);
                        this.cbxParentNo.SelectedValue = treeItem.MenuNo;
                    }
                }
                else
                {
                    // Edit mode binds every type, including "100" for permission, because the
                    // entry being edited may be of any kind and the list is never narrowed
                    // afterwards.
                    var typeDic = new Dictionary<string, string>();
                    typeDic.Add("0", "菜单");
                    typeDic.Add("1", "窗体组件");
                    typeDic.Add("2", "类组件");
                    typeDic.Add("3", "控制");
                    typeDic.Add("4", "WPF窗体");
                    typeDic.Add("100", "权限");
                    SetBindData(typeDic, cbxType);
                    //修改界面时，父级是不允许变更的
                    this.cbxParentNo.Enabled = false;
                    // Number and type are locked as well: UpdateChildXml finds the XML row by the
                    // node's current MenuNo and never rewrites MenuNo, so a changed number would
                    // not be stored.
                    this.txtMenuNo.Enabled = false;
                    this.cbxType.Enabled = false;
                    if (treeItem != null)
                    {
                        var parentDic = new Dictionary<string, string>();
                        parentDic.Add("0", "");  //顶层
                        // A root node has no Parent, so only the top-level entry "0" is offered
                        // and stays selected.
                        if (treeItem.Parent != null)
                        {
                            var parenTreeItem = treeItem.Parent as TreeListViewItemModel;
                            parentDic.Add(parenTreeItem.MenuNo, parenTreeItem.MenuText);
                        }
                        SetBindData(parentDic, cbxParentNo);
                        if (treeItem.Parent != null)
                        {
                            var parenTreeItem = treeItem.Parent as TreeListViewItemModel;
                            this.cbxParentNo.SelectedValue = parenTreeItem.MenuNo;
                        }
                        ;
                        this.cbxType.SelectedValue = treeItem.Type.ToString();
                        this.txtMenuNo.Text = treeItem.MenuNo;
                        this.txtMenuText.Text = treeItem.MenuText;
                        this.txtWordCode.Text = treeItem.WordCode;
                        this.txtSort.Text = treeItem.Sort.ToString();
                        this.txtMenuPath.Text = treeItem.MenuPath;
                        // IsValid is stored as the string "1" or "0"; any other value leaves the
                        // box unchecked.
                        this.ckbIsValid.Checked = treeItem.IsValid == "1";
                        this.txtRoleNo.Text = treeItem.RoleNo;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while filling the form are only logged; the dialog still opens with
                // whatever fields were already set.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// 绑定ComBox数据
        /// </summary>
        private void SetBindData(Dictionary<string, string> dic, System.Windows.Forms.ComboBox box)
        {
            try
            {
                // Each dictionary entry binds as a KeyValuePair, so ValueMember "Key" makes
                // SelectedValue the key string (for example "100") and DisplayMember "Value" shows
                // the text.
                var bindSource = new BindingSource();
                // The members are set before DataSource, so the first binding already uses them.
                box.ValueMember = "Key";
                box.DisplayMember = "Value";
                bindSource.DataSource = dic;
                box.DataSource = bindSource;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// Proposes the two-digit suffix for a new child of treeItem: it takes the highest numeric
        /// value among the last two characters of the children's MenuNo and adds one. For example,
        /// children "A0101" and "A0103" give "04", and no children gives "01". A suffix that is not
        /// a number is ignored by TryParse.
        /// </summary>
        private string GetNextMenuNo()
        {
            int nextNo = 0;
            try
            {
                if (treeItem != null && treeItem.Items.Count > 0)
                {
                    foreach (TreeListViewItemModel item in treeItem.Items)
                    {
                        // A child number shorter than two characters makes Substring throw; the
                        // catch then ends the whole loop, and the result uses only the children
                        // checked so far.
                        var istr = item.MenuNo.Substring(item.MenuNo.Length - 2, 2);
                        int temp = 0;
                        if (int.TryParse(istr, out temp))
                        {
                            if (temp > nextNo) { nextNo = temp; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
            nextNo++;  //进行一下加一
            // Only values below 10 get a leading zero. After "99" the result is "100", so the
            // suffix grows to three digits.
            return nextNo < 10 ? "0" + nextNo : nextNo.ToString();
        }
        /// <summary>
        /// Checks run in a fixed order, and each one stops at its first message: type, number,
        /// duplicate number (add only), permission code when the type is "100", name, sort. Nothing
        /// is written until all of them pass.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cbxType.SelectedValue == null)
                {
                    MessageBox.Show("请先选择类型");
                    return;
                }
                if (string.IsNullOrEmpty(this.txtMenuNo.Text))
                {
                    MessageBox.Show("请先填写编号");
                    return;
                }
                // Duplicate numbers are only checked when adding, because edit mode locks
                // txtMenuNo.
                if (actType == "add")
                {
                    var isExist = IsExistMenuNo(this.txtMenuNo.Text);
                    if (isExist == true)
                    {
                        MessageBox.Show("存在相同的编号");
                        return;
                    }
                }
                // "100" is the permission type. A permission entry needs a code that is not
                // already used by a sibling, as decided by IsExistRoleNo.
                if (this.cbxType.SelectedValue.ToString() == "100")
                {
                    if (string.IsNullOrEmpty(this.txtRoleNo.Text))
                    {
                        MessageBox.Show("请先填写权限编号");
                        return;
                    }
                    else
                    {
                        bool IsExistNo = IsExistRoleNo(this.txtRoleNo.Text);
                        if (IsExistNo)
                        {
                            MessageBox.Show("存在相同的权限编号");
                            return;
                        }
                    }
                }
                if (string.IsNullOrEmpty(this.txtMenuText.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请先填写名称");
                    return;
                }
                if (string.IsNullOrEmpty(this.txtSort.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请先填写排序");
                    return;
                }
                MenuParamModel menuPModel = new MenuParamModel();
                var parentNo = cbxParentNo.SelectedValue == null ? "" : cbxParentNo.SelectedValue.ToString();
                // SelectedValue is the dictionary key string, so the numeric key converts straight
                // to the MenuType value; "100" becomes 100.
                menuPModel.Type = (MenuType)Convert.ToInt32(cbxType.SelectedValue);
                menuPModel.MenuNo = this.txtMenuNo.Text;
                menuPModel.MenuText = this.txtMenuText.Text;
                menuPModel.WordCode = this.txtWordCode.Text;
                // Convert.ToInt32 throws on text that is not a number or is too large; the catch
                // below shows the message and the dialog stays open.
                menuPModel.Sort = Convert.ToInt32(this.txtSort.Text);
                menuPModel.MenuPath = this.txtMenuPath.Text;
                // Stored in the same "1"/"0" form that Load reads back.
                menuPModel.IsValid = this.ckbIsValid.Checked == true ? "1" : "0";
                menuPModel.RoleNo = this.txtRoleNo.Text;
                if (actType == "add")
                {
                    CreateChildXml(menuPModel);
                }
                else
                {
                    UpdateChildXml(menuPModel);
                }
                // Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the
                // caller.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// Depth-first search of the tree for menuNo, ignoring case. It only ever sets the flag to
        /// true, never back to false. It keeps scanning after a match, and it does not descend
        /// below a node that itself matched.
        /// </summary>
        private void IsEqualMenuNo(List<MenuParamModel> menuPList, string menuNo, ref bool IsEqualNo)
        {
            try
            {
            foreach (MenuParamModel menuModel in menuPList)
            {
                if (menuModel.MenuNo.ToLower() == menuNo.ToLower())
                    IsEqualNo = true;
                else if (menuModel.menuParamModels != null && menuModel.menuParamModels.Count > 0)
                { IsEqualMenuNo(menuModel.menuParamModels, menuNo, ref IsEqualNo); }
            }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        private void IsEqualMenuNo(List<MenuParamModel> menuPList, string parentNo, string menuNo, ref bool IsEqualNo)
        {
            try
            {
                foreach (MenuParamModel menuModel in menuPList)
                {
                    if (menuModel.MenuNo.ToLower() == parentNo.ToLower())
                        IsEqualMenuNo(menuModel.menuParamModels, menuNo, ref IsEqualNo);
                    else if (menuModel.menuParamModels != null && menuModel.menuParamModels.Count > 0)
                    { IsEqualMenuNo(menuModel.menuParamModels, parentNo, menuNo, ref IsEqualNo); }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        private void GetParentFCMenuNo(TreeListViewItemModel tvItem, ref string menuNo)
        {
            try
            {
                if (tvItem != null)
                {
                    if ((MenuType)tvItem.Type == MenuType.Window || (MenuType)tvItem.Type == MenuType.ClassCmpt || (MenuType)tvItem.Type == MenuType.Controls || tvItem.Parent == null)
                    {
                        menuNo = tvItem.MenuNo;
                    }
                    else if (tvItem.Parent != null)
                    { GetParentFCMenuNo(tvItem.Parent as TreeListViewItemModel, ref menuNo); }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }

        /// <summary>
        /// 是否存在相同的权限编号
        /// </summary>
        /// <param name="roleNo"></param>
        /// <returns></returns>
        private bool IsExistRoleNo(string roleNo)
        {
            bool success = false;
            try
            {
                if (!string.IsNullOrEmpty(roleNo))
                {
                    if (actType == "add")
                    {
                        if (treeItem != null && treeItem.Items.Count > 0)
                        {
                            foreach (TreeListViewItemModel item in treeItem.Items)
                            {
                                if (item.RoleNo.ToLower() == roleNo.ToLower())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (treeItem != null && treeItem.Parent != null && treeItem.Parent.Items.Count > 0)
                        {
                            foreach (TreeListViewItemModel item in treeItem.Parent.Items)
                            {
                                // The second condition means an edited entry that keeps its
                                // current code is never reported as a duplicate.
                                if (item.RoleNo.ToLower() == roleNo.ToLower() && treeItem.RoleNo.ToLower() != roleNo.ToLower())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
            return success;
        }
        /// <summary>
        /// 是否存在相同的菜单编号
        /// </summary>
        /// <param name="menuNo"></param>
        /// <returns></returns>
        private bool IsExistMenuNo(string menuNo)
        {
            bool success = false;
            try
            {
                if (!string.IsNullOrEmpty(menuNo))
                {
                    IsEqualMenuNo(menuList, menuNo, ref success);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
            return success;
        }
        /// <summary>
        /// 获取父级对象
        /// </summary>
        /// <param name="treeModel"></param>
        /// <param name="menuNo"></param>
        /// <param name="parentTree"></param>
        private void GetParentTree(TreeListViewItemModel treeModel, string menuNo, ref TreeListViewItemModel parentTree)
        {
            try
            {
                if (treeModel != null)
                {
                    if (treeModel.Parent == null)
                        parentTree = treeModel;
                    else if (treeModel.Parent.Name.ToLower() == menuNo.ToLower())
                    {
                        parentTree = treeModel;
                    }
                    else
                    {
                        GetParentTree(treeModel.Parent as TreeListViewItemModel, menuNo, ref parentTree);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// Walks down the XML one level per call to find treeItem's row. On each call,
        /// GetParentTree picks the ancestor of treeItem that sits directly under parentTree. The
        /// method then finds that ancestor's row in nodelist and recurses into the row's children,
        /// stopping when the ancestor is treeItem itself. Tracing tree A &gt; A01 &gt; A0101 with
        /// treeItem A0101: the first call finds row A, the second finds A01, and the third finds
        /// A0101 and returns it.
        /// </summary>
        private void GetCreateXmlNodel(XmlNodeList nodelist, TreeListViewItemModel parentTree, ref XmlNode createXmlNode)
        {
            try
            {
                TreeListViewItemModel PIMM = new TreeListViewItemModel();
                GetParentTree(treeItem, parentTree.MenuNo, ref PIMM);
                for (int i = 0; i < nodelist.Count; i++)
                {
                    XmlNode node = nodelist[i];
                    // Non-element nodes such as comments and whitespace have null Attributes and
                    // are skipped; an element without a MenuNo attribute throws, and the catch
                    // ends the search.
                    if (node.Attributes != null && node.Attributes["MenuNo"].Value.ToLower() == PIMM.MenuNo.ToLower())
                    {
                        // The match compares MenuNo with treeItem.Name, so the row is only found
                        // when the node's Name equals its menu number.
                        if (PIMM.MenuNo.ToLower() == treeItem.Name.ToLower())
                        {
                            createXmlNode = node;
                        }
                        else
                            GetCreateXmlNodel(node.ChildNodes, PIMM, ref createXmlNode);

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// If the chosen parent is treeItem, the new Row goes under treeItem's row in the file;
        /// otherwise (the top-level "0") it goes directly under the document element. If treeItem's
        /// row is not found, nothing is appended, but the file is still saved.
        /// </summary>
        private void CreateChildXml(MenuParamModel menuModel)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(MenuCommon.xmlFilePathMenu);
                XmlElement rootElem = xmlDocument.DocumentElement;
                if (this.cbxParentNo.SelectedValue.ToString().ToLower() == treeItem.MenuNo.ToLower())
                {
                    TreeListViewItemModel toListModel = new TreeListViewItemModel();
                    // An empty MenuNo makes the first GetParentTree call climb to the root, so the
                    // search starts at the top of the file.
                    toListModel.MenuNo = string.Empty;
                    XmlNodeList nodelist = rootElem.ChildNodes;
                    XmlNode xmlNode = null;
                    GetCreateXmlNodel(nodelist, toListModel, ref xmlNode);
                    if (xmlNode != null)
                    {
                        CreateNodeChild(xmlDocument, menuModel, xmlNode);
                    }
                }
                else
                {
                    CreateNodeChild(xmlDocument, menuModel, rootElem);
                }
                xmlDocument.Save(MenuCommon.xmlFilePathMenu);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
                throw;
            }
        }
        /// <summary>
        /// Builds one Row element carrying the eight attributes that UpdateChildXml later
        /// overwrites by name, and appends it as the last child of node. Rows therefore stay in
        /// insertion order, and Sort is stored only as an attribute.
        /// </summary>
        private void CreateNodeChild(XmlDocument xmlDocument, MenuParamModel menuModel, XmlNode node)
        {
            try
            {
                XmlElement rowElem1 = xmlDocument.CreateElement("Row");
                rowElem1.SetAttribute("MenuNo", menuModel.MenuNo);
                rowElem1.SetAttribute("RoleNo", menuModel.RoleNo);
                rowElem1.SetAttribute("MenuText", menuModel.MenuText);
                rowElem1.SetAttribute("WordCode", menuModel.WordCode);
                rowElem1.SetAttribute("Sort", menuModel.Sort.ToString());
                rowElem1.SetAttribute("IsValid", menuModel.IsValid);
                // The type is written as its integer value, matching the keys used in the type
                // lists.
                rowElem1.SetAttribute("Type", ((int)menuModel.Type).ToString());
                rowElem1.SetAttribute("MenuPath", menuModel.MenuPath);
                node.AppendChild(rowElem1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// Finds treeItem's row by the same walk as CreateChildXml and overwrites every attribute
        /// except MenuNo. Child rows are left untouched. A row lacking any of these attributes
        /// throws, and the error is shown. The file is saved even when no row matched.
        /// </summary>
        private void UpdateChildXml(MenuParamModel menuModel)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(MenuCommon.xmlFilePathMenu);
                XmlElement rootElem = xmlDocument.DocumentElement;
                TreeListViewItemModel toListModel = new TreeListViewItemModel();
                toListModel.MenuNo = string.Empty;
                XmlNodeList nodelist = rootElem.ChildNodes;
                XmlNode xmlNode = null;
                GetCreateXmlNodel(nodelist, toListModel, ref xmlNode);
                if (xmlNode != null && xmlNode.Attributes["MenuNo"].Value.ToLower() == treeItem.MenuNo.ToLower())
                {
                  
                    xmlNode.Attributes["RoleNo"].Value = menuModel.RoleNo;
                    xmlNode.Attributes["MenuText"].Value = menuModel.MenuText;
                    xmlNode.Attributes["WordCode"].Value = menuModel.WordCode;
                    xmlNode.Attributes["Sort"].Value = menuModel.Sort.ToString();
                    xmlNode.Attributes["IsValid"].Value = menuModel.IsValid;
                    xmlNode.Attributes["Type"].Value = ((int)menuModel.Type).ToString();
                    xmlNode.Attributes["MenuPath"].Value = menuModel.MenuPath;
                }
                xmlDocument.Save(MenuCommon.xmlFilePathMenu);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
                throw;
            }
        }
        private void UpdateChildXml(MenuParamModel menuModel, string menuNo)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(MenuCommon.xmlFilePathMenu);
                XmlElement rootElem = xmlDocument.DocumentElement;
                XmlNodeList nodelist = rootElem.GetElementsByTagName("*");
                for (int i = 0; i < nodelist.Count; i++)
                {
                    XmlNode node = nodelist[i];
                    if (node.Attributes["MenuNo"].Value == menuNo)
                    {
                        node.Attributes["MenuText"].Value = menuModel.MenuText;
                        node.Attributes["WordCode"].Value = menuModel.WordCode;
                        node.Attributes["Sort"].Value = menuModel.Sort.ToString();
                        node.Attributes["IsValid"].Value = menuModel.IsValid;
                        node.Attributes["Type"].Value = menuModel.Type.ToString();
                        node.Attributes["MenuPath"].Value = menuModel.MenuPath;
                    }
                }
                xmlDocument.Save(MenuCommon.xmlFilePathMenu);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        private void DeleteChildXml(MenuParamModel menuModel, string menuNo)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(MenuCommon.xmlFilePathMenu);
                XmlElement rootElem = xmlDocument.DocumentElement;
                XmlNodeList nodelist = rootElem.GetElementsByTagName("*");
                for (int i = 0; i < nodelist.Count; i++)
                {
                    XmlNode node = nodelist[i];
                    if (node.Attributes["MenuNo"].Value == menuNo)
                    {
                        if (node.ParentNode != null)
                            node.ParentNode.RemoveChild(node);
                        else
                            rootElem.RemoveChild(node);
                    }
                }
                xmlDocument.Save(MenuCommon.xmlFilePathMenu);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }
        /// <summary>
        /// Only backspace (character 8) and the digits '0' to '9' (character codes 48 to 57) reach
        /// the box. Every other key, including control shortcuts, is suppressed by setting Handled.
        /// </summary>
        private void txtSort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //只运许填写数据
            if (e.KeyChar == 08) //删除符合也能输入
            {
                e.Handled = false;
            }
            else
            {
                if (e.KeyChar >= 48 && e.KeyChar <= 57)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// 父级菜单切换绑定菜单类型并且绑定新的菜单编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxParentNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cbxParentNo.SelectedValue != null)
                {
                    if (actType == "add")
                    {
                        cbxType.Enabled = true;
                        if (this.cbxParentNo.SelectedValue.ToString() == "0")
                        {
                            this.txtMenuNo.ReadOnly = false;
                            this.txtMenuNo.Text = string.Empty;
                            var typeDic = new Dictionary<string, string>();
                            typeDic.Add("0", "菜单");
                            typeDic.Add("1", "窗体组件");
                            typeDic.Add("2", "类组件");
                            typeDic.Add("3", "控制");
                            SetBindData(typeDic, cbxType);

                        }
                        else
                        {
                            this.txtMenuNo.ReadOnly = true;
                            this.txtMenuNo.Text = treeItem.MenuNo + GetNextMenuNo();

                            var typeDic = new Dictionary<string, string>();
                            // Under a form component, class component or permission node, only a
                            // permission child is offered. Under a control node, control and
                            // permission are offered; otherwise the four menu types are offered.
                            if ((MenuType)treeItem.Type == MenuType.ClassCmpt || (MenuType)treeItem.Type == MenuType.Window || (MenuType)treeItem.Type == MenuType.power)
                            {
                                typeDic.Add("100", "权限");
                            }
                            else if ((MenuType)treeItem.Type == MenuType.Control)
                            {
                                typeDic.Add("3", "控制");
                                typeDic.Add("100", "权限");
                            }
                            else
                            {
                                typeDic.Add("0", "菜单");
                                typeDic.Add("1", "窗体组件");
                                typeDic.Add("2", "类组件");
                                typeDic.Add("3", "控制");
                            }

                            SetBindData(typeDic, cbxType);
                        }
                        if (treeItem != null && this.cbxParentNo.SelectedValue.ToString().ToLower() == treeItem.MenuNo.ToLower())
                        {
                            // For these parent types the only choice, permission, is selected and
                            // the combo box is locked, which in turn enables the permission-code
                            // field.
                            if ((MenuType)treeItem.Type == MenuType.ClassCmpt || (MenuType)treeItem.Type == MenuType.Window || (MenuType)treeItem.Type == MenuType.power)
                            {
                                this.cbxType.SelectedValue = "100";
                                this.cbxType.Enabled = false;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }

        /// <summary>
        /// Only matters while txtMenuNo is editable, which happens for a top-level add. The rule
        /// depends on whether the box is empty, not on the caret position. When the box is empty
        /// only a letter is accepted, so "M" is taken but "1" is not. After that, letters, digits
        /// and backspace are accepted.
        /// </summary>
        private void txtMenuNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            var text = (sender as TextBox).Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                //只运许填写数据
                if ((e.KeyChar >= 97 && e.KeyChar <= 122) || (e.KeyChar >= 65 && e.KeyChar <= 90))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                //只运许填写数据
                if ((e.KeyChar >= 97 && e.KeyChar <= 122) || (e.KeyChar >= 65 && e.KeyChar <= 90)
                    || (e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 08)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Enables the permission-code field only for type "100". A disabled field keeps its text,
        /// and btnSave_Click still writes txtRoleNo.Text into RoleNo.
        /// </summary>
        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbxType != null && cbxType.SelectedValue != null)
                {
                    if (cbxType.SelectedValue.ToString() == "100")
                    {
                        lblRoleNo.Enabled = true;
                        txtRoleNo.Enabled = true;
                    }
                    else
                    {
                        lblRoleNo.Enabled = false;
                        txtRoleNo.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataMaintenance);
            }
        }

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so the caller sees Cancel and
        /// nothing is written to the file.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
