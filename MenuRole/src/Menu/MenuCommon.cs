/*
 * Reads menu definitions from XML files in an Xml folder beside the assembly and turns them into
 * nested MenuParamModel or MenuAuthModel trees. It can also overlay per-role display and enable
 * flags from a DataTable onto such a tree, or build a tree from DataTable rows alone. GetMenus,
 * GetInitLoadMenus and GetAllMenus each load menu.xml and recurse through GetXElement or
 * GetAllXElement, sorting every level by Sort; GetInitLoadMenus also filters by feature codes.
 * GetMenuRoles reads either XML file into MenuAuthModel trees, and GetLoginAuthMenuList links
 * DataTable rows through ParentAuthNo to AuthNo. Every method catches its own exceptions, logs
 * them and returns or keeps whatever it has built so far, so callers get partial or empty results
 * rather than exceptions.
 */
using MenuRole.Common;
using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MenuRole.Menu
{
    public class MenuCommon
    {
        /// <summary>
        /// Built once from the assembly directory with a backslash separator; read by GetMenus,
        /// GetInitLoadMenus, GetAllMenus and GetMenuRoles("1").
        /// </summary>
        public static readonly string xmlFilePathMenu = FingerprintSettings.AssemblyDirectory + "\\Xml\\menu.xml";
        /// <summary>
        /// Read by GetMenuRoles for any xmlType other than "1".
        /// </summary>
        public static readonly string xmlFilePathMenuAuth = FingerprintSettings.AssemblyDirectory + "\\Xml\\menuAuth.xml";
        
        //编辑
        public void SetMenuRoleold(DataTable dtMenuRole, List<ComponentParts.MenuParamModel> menuXmlList,string parentAuthNo)
        {
            try
            {
                foreach (ComponentParts.MenuParamModel mpm in menuXmlList)
                {
                    // Takes the first row whose AuthNo and ParentAuthNo both match, ignoring case
                    // through ToLower; a null AuthNo or ParentAuthNo cell makes ToLower throw, and
                    // the catch below logs it and ends the loop for the remaining menus.
                    var mr = dtMenuRole.AsEnumerable().Where(w => w.Field<string>("AuthNo").ToLower() == mpm.MenuNo.ToLower() && w.Field<string>("ParentAuthNo").ToLower() == parentAuthNo.ToLower()).Select(s => new { 
                        IsDisplay = s.Field<string>("IsDisplay"),
                        IsEnable = s.Field<string>("IsEnable")
                    }).FirstOrDefault();
                    // Only this list's own items are updated; child lists in menuParamModels are
                    // not visited here, unlike SetMenuRole.
                    if (mr != null)
                    {
                        // A null or empty flag becomes "0", and a menu with no matching row gets
                        // "0" for both flags, so unmatched menus end up hidden and disabled.
                        mpm.IsDisplay = string.IsNullOrEmpty(mr.IsDisplay) ? "0" : mr.IsDisplay;
                        mpm.IsEnable = string.IsNullOrEmpty(mr.IsEnable) ? "0" : mr.IsEnable;
                    }
                    else
                    {
                        mpm.IsDisplay = "0";
                        mpm.IsEnable = "0";
                    }

                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex ,FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }

        }

        //编辑
        public void SetMenuRole(DataTable dtMenuRole, List<ComponentParts.MenuParamModel> menuXmlList)
        {
            try
            {
                // Walks the whole tree depth-first, giving each node the flags of its matching
                // row, or "0" when no row matches.
                foreach (ComponentParts.MenuParamModel mpm in menuXmlList)
                {
                    // These defaults stay in place when no row matches, so such a menu comes out
                    // hidden and disabled.
                    string IsDisplay="0";
                    string IsEnable="0";
                    // Linear scan per menu, where the first row whose AuthNo equals MenuNo
                    // ignoring case wins and ParentAuthNo is ignored. For example, with rows
                    // ("A1", IsDisplay "1", IsEnable "0") and then ("a1", "0", "0"), menu "A1"
                    // gets "1" and "0".
                    foreach (DataRow dr in dtMenuRole.Rows)
                    {
                        if (dr["AuthNo"].ToString().ToLower() == mpm.MenuNo.ToLower())
                        {
                            // A DBNull cell turns into an empty string through ToString, which the
                            // lines below then map to "0".
                            IsDisplay = dr["IsDisplay"].ToString();
                            IsEnable = dr["IsEnable"].ToString();
                            break;
                        }
                    }
                    mpm.IsDisplay = string.IsNullOrEmpty(IsDisplay) ? "0" : IsDisplay;
                    mpm.IsEnable = string.IsNullOrEmpty(IsEnable) ? "0" : IsEnable;
                    // Each recursive call has its own try/catch, so a failure inside one child
                    // list is logged there, and this loop goes on with the later siblings.
                    if (mpm.menuParamModels != null)
                    {
                        if (mpm.menuParamModels.Count > 0)
                        {
                           SetMenuRole(dtMenuRole, mpm.menuParamModels);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }

        }
        //初始载入菜单
        public List<ComponentParts.MenuParamModel> GetMenus()
        {
            // Starts empty, so a missing file or a load or parse failure returns an empty or
            // partial list instead of null.
            List<ComponentParts.MenuParamModel> menuParams = new List<ComponentParts.MenuParamModel>();
            try
            {

                if (File.Exists(xmlFilePathMenu))
                {
                    XDocument xdoc = XDocument.Load(xmlFilePathMenu);
                    if (xdoc != null)
                    {
                        // 根节点
                        XElement root = xdoc.Root;
                        // Passing null turns off feature filtering, so every element with
                        // IsValid="1" is kept.
                        GetXElement(root, menuParams, null);
                        // Only the top level is sorted here, because GetXElement already sorts
                        // each child list. OrderBy is stable, so equal Sort values keep their file
                        // order.
                        menuParams = menuParams.OrderBy(b => b.Sort).ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menuParams;
        }
        //切换语言时使用
        public List<ComponentParts.MenuParamModel> GetInitLoadMenus(List<string> ListFeatures)
        {
            List<ComponentParts.MenuParamModel> menuParams = new List<ComponentParts.MenuParamModel>();
            try
            {

                if (File.Exists(xmlFilePathMenu))
                {
                    XDocument xdoc = XDocument.Load(xmlFilePathMenu);
                    if (xdoc != null)
                    {
                        // 根节点
                        XElement root = xdoc.Root;
                        // Keeps only menus whose Features attribute value is in ListFeatures; an
                        // element without that attribute counts as feature "".
                        GetXElement(root, menuParams, ListFeatures);
                        menuParams = menuParams.OrderBy(b => b.Sort).ToList();
                    }
                }

            }
           
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menuParams;
        }

        /// <summary>
        /// Builds one model per direct child element whose IsValid is exactly "1", fills it from
        /// the element's attributes, recurses into its children and then adds it to menuParams only
        /// if it passes the feature filter.
        /// </summary>
        private void GetXElement(XElement root, List<ComponentParts.MenuParamModel> menuParams, List<string> ListFeatures)
        {


            try
            {

                foreach (XElement xe in root.Elements())
                {
                    // An element with no IsValid attribute, or with any value other than "1", is
                    // skipped together with its whole subtree.
                    if (xe.Attribute("IsValid") != null && xe.Attribute("IsValid").Value == "1")
                    {
                        ComponentParts.MenuParamModel temp = new ComponentParts.MenuParamModel();
                        temp.menuParamModels = new List<ComponentParts.MenuParamModel>();


                        // Defaults to "" so that an element without a Features attribute is kept
                        // only when ListFeatures contains "".
                        string feature = "";

                        if (xe.Attribute("MenuNo") != null)
                            temp.MenuNo = xe.Attribute("MenuNo").Value;
                        if (xe.Attribute("RoleNo") != null)
                            temp.RoleNo = xe.Attribute("RoleNo").Value;

                        if (xe.Attribute("MenuText") != null)
                            temp.MenuText = xe.Attribute("MenuText").Value;
                        if (xe.Attribute("WordCode") != null)
                            temp.WordCode = xe.Attribute("WordCode").Value;
                        if (xe.Attribute("Features") != null)
                            feature = xe.Attribute("Features").Value;
                        if (xe.Attribute("Sort") != null)
                        {
                            int sort;
                            // A non-numeric Sort is ignored, and the model keeps its starting Sort
                            // value.
                            if (int.TryParse(xe.Attribute("Sort").Value, out sort))
                                temp.Sort = sort;
                        }
                        temp.IsValid = xe.Attribute("IsValid").Value;
                        if (xe.Attribute("Type") != null)
                        {
                            int type;
                            // Type is set only when the value parses and is a defined MenuType
                            // value; otherwise it stays at the model's default.
                            if (int.TryParse(xe.Attribute("Type").Value, out type) && Enum.IsDefined(typeof(ComponentParts.MenuType), type))
                                temp.Type = (ComponentParts.MenuType)type;
                        }
                        if (xe.Attribute("MenuPath") != null)
                            temp.MenuPath = xe.Attribute("MenuPath").Value;
                        // Both flags start at "0" here; SetMenuRole later overlays the values from
                        // the role table.
                        temp.IsDisplay = "0";
                        temp.IsEnable = "0";
                        // Children are built and sorted before this node's own feature check. The
                        // filter therefore acts at every level: a child with an unlisted feature
                        // is dropped under a kept parent, and a dropped parent takes its kept
                        // children with it.
                        if (xe.Elements().Count() > 0)
                        {
                            GetXElement(xe, temp.menuParamModels, ListFeatures);
                            temp.menuParamModels = temp.menuParamModels.OrderBy(b => b.Sort).ToList();
                        }

                        



                        // Matching is exact and case-sensitive. For example, with ListFeatures
                        // {"", "B"}, elements with Features "" or "B" are kept, while "S" or "b"
                        // is dropped.
                        if (ListFeatures != null)
                        {
                            if (ListFeatures.Contains(feature))
                                menuParams.Add(temp);
                        }
                        else
                        {
                            menuParams.Add(temp);
                        }

                        
                    }
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }

        //权限载入菜单时使用
        public List<ComponentParts.MenuParamModel> GetAllMenus()
        {
            List<ComponentParts.MenuParamModel> menuParams = new List<ComponentParts.MenuParamModel>();
            try
            {

                if (File.Exists(xmlFilePathMenu))
                {
                    XDocument xdoc = XDocument.Load(xmlFilePathMenu);
                    if (xdoc != null)
                    {
                        // 根节点
                        XElement root = xdoc.Root;
                        // Unlike GetMenus, every element is included whatever its IsValid or
                        // Features values, so the tree holds all defined menus.
                        GetAllXElement(root, menuParams);
                        menuParams = menuParams.OrderBy(b => b.Sort).ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menuParams;
        }

        //权限载入菜单时使用
        private void GetAllXElement(XElement root, List<ComponentParts.MenuParamModel> menuParams)
        {
            try
            {

                foreach (XElement xe in root.Elements())
                {
                    ComponentParts.MenuParamModel temp = new ComponentParts.MenuParamModel();
                    temp.menuParamModels = new List<ComponentParts.MenuParamModel>();

                    if (xe.Attribute("MenuNo") != null)
                        temp.MenuNo = xe.Attribute("MenuNo").Value;
                    if (xe.Attribute("RoleNo") != null)
                        temp.RoleNo = xe.Attribute("RoleNo").Value;
                    if (xe.Attribute("MenuText") != null)
                        temp.MenuText = xe.Attribute("MenuText").Value;
                    if (xe.Attribute("WordCode") != null)
                        temp.WordCode = xe.Attribute("WordCode").Value;
                    if (xe.Attribute("Sort") != null)
                    {
                        int sort;
                        if (int.TryParse(xe.Attribute("Sort").Value, out sort))
                            temp.Sort = sort;
                    }
                    // IsValid is copied as-is when present and is not used to filter here.
                    if (xe.Attribute("IsValid") != null)
                        temp.IsValid = xe.Attribute("IsValid").Value;
                    if (xe.Attribute("Type") != null)
                    {
                        int type;
                        if (int.TryParse(xe.Attribute("Type").Value, out type) && Enum.IsDefined(typeof(ComponentParts.MenuType), type))
                            temp.Type = (ComponentParts.MenuType)type;
                    }
                    if (xe.Attribute("MenuPath") != null)
                        temp.MenuPath = xe.Attribute("MenuPath").Value;
                    temp.IsDisplay = "0";
                    temp.IsEnable = "0";
                    // Each child list is sorted by Sort right after it is built, so the caller
                    // sorts only the top level.
                    if (xe.Elements().Count() > 0)
                    {
                        GetAllXElement(xe, temp.menuParamModels);
                        temp.menuParamModels = temp.menuParamModels.OrderBy(b => b.Sort).ToList();
                    }
                       
                    // Every element is added, with no validity or feature check.
                    menuParams.Add(temp);
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }

        /// <summary>
        /// 获取用户权限
        /// </summary>
        /// <param name="xmlType">2用户 1普通权限 （menu,menuAuth）</param>
        /// <returns></returns>
        public List<Model.MenuAuthModel> GetMenuRoles(string xmlType)
        {
            List<Model.MenuAuthModel> menuParams = new List<Model.MenuAuthModel>();
            try
            {
                // "1" selects menu.xml; any other value, including "2" or null, selects
                // menuAuth.xml.
                var filePath = xmlType == "1" ? xmlFilePathMenu : xmlFilePathMenuAuth;
                if (File.Exists(filePath))
                {
                    XDocument xdoc = XDocument.Load(filePath);
                    if (xdoc != null)
                    {
                        // 根节点
                        XElement root = xdoc.Root;
                        // Unlike the menu loaders, nothing is sorted here, so each level keeps its
                        // file order.
                        GetRoleXElement(root, menuParams, xmlType);
                    }
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menuParams;
        }

        /// <summary>
        /// 用户权限
        /// </summary>
        /// <param name="root"></param>
        /// <param name="menuParams"></param>
        private void GetRoleXElement(XElement root, IList<Model.MenuAuthModel> menuParams, string xmlType)
        {
            try
            {

                foreach (XElement xe in root.Elements())
                {
                    Model.MenuAuthModel temp = new Model.MenuAuthModel();
                    temp.menuAuthModels = new List<Model.MenuAuthModel>();

                    if (xe.Attribute("Name") != null)
                        temp.Name = xe.Attribute("Name").Value;
                    if (xe.Attribute("Type") != null)
                        temp.Type = xe.Attribute("Type").Value;
                    if (xe.Attribute("RoleNo") != null)
                        temp.RoleNo = xe.Attribute("RoleNo").Value;
                    if (xe.Attribute("MenuNo") != null)
                        temp.MenuNo = xe.Attribute("MenuNo").Value;
                    // With "1", every node is forced to be displayed and enabled whatever its
                    // attributes say. Otherwise the flags come from the IsDisplay and IsEnable
                    // attributes and keep the model's defaults when those are absent.
                    if (xmlType == "1")
                    {
                        temp.IsDisplay = "1";
                        temp.IsEnable = "1";
                    }
                    else
                    {
                        if (xe.Attribute("IsDisplay") != null)
                            temp.IsDisplay = xe.Attribute("IsDisplay").Value;
                        if (xe.Attribute("IsEnable") != null)
                            temp.IsEnable = xe.Attribute("IsEnable").Value;
                    }
                        
                    if (xe.Elements().Count() > 0)
                    {
                        // Children are filled before the parent is added, and the same xmlType
                        // rule applies at every depth.
                        GetRoleXElement(xe, temp.menuAuthModels, xmlType);
                    }

                    menuParams.Add(temp);
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }


        /// <summary>
        /// 登录时获取菜单与表格
        /// </summary>
        /// <param name="dtMenuRole"></param>
        /// <returns></returns>
        public List<ComponentParts.MenuParamModel> GetLoginAuthMenuList(DataTable dtMenuRole)
        {
            List<ComponentParts.MenuParamModel> menu = new List<ComponentParts.MenuParamModel>();
            try
            {
                List<ComponentParts.MenuParamModel> List_C = GetMenus();
                foreach (DataRow dr in dtMenuRole.Rows)
                {
                    // Root rows are those whose ParentAuthNo is DBNull or empty; each one is
                    // filled with its descendants before it is added.
                    if (dr["ParentAuthNo"] == DBNull.Value ||  string.IsNullOrEmpty(dr["ParentAuthNo"].ToString()))
                    {
                        ComponentParts.MenuParamModel menuP = SetMenuModel(dr);
                        // Descendants are found by ParentAuthNo ignoring case. For example, rows
                        // (AuthNo "M1", ParentAuthNo empty) and (AuthNo "M1-1", ParentAuthNo "m1")
                        // give root M1 with child M1-1.
                        GetLoginAuthList(dtMenuRole, dr["AuthNo"].ToString(), ref menuP);

                        menu.Add(menuP);
                    }
                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menu;
        }

        /// <summary>
        /// Copies AuthNo, AuthType, IsDisplay, IsEnable and RoleNo from a row, and leaves DBNull
        /// columns at the model's defaults. It does not create menuParamModels; GetLoginAuthList
        /// creates that list when it adds the first child.
        /// </summary>
        private ComponentParts.MenuParamModel SetMenuModel(DataRow row)
        {
            ComponentParts.MenuParamModel menuP = new ComponentParts.MenuParamModel();
            try
            {
                menuP.MenuNo = row["AuthNo"].ToString();
                if (!(row["AuthType"] == DBNull.Value))
                    menuP.Type = (ComponentParts.MenuType)Convert.ToInt32(row["AuthType"]);
                if (!(row["IsDisplay"] == DBNull.Value))
                    menuP.IsDisplay = row["IsDisplay"].ToString();
                if (!(row["IsEnable"] == DBNull.Value))
                    menuP.IsEnable = row["IsEnable"].ToString();
                if (!(row["RoleNo"] == DBNull.Value))
                    menuP.RoleNo = row["RoleNo"].ToString();
                
               
            }

            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
            return menuP;
        }

        /// <summary>
        /// 递归查询当前菜单下级菜单
        /// </summary>
        /// <param name="dtMenuRole"></param>
        /// <param name="parentAuthNo"></param>
        /// <param name="menuP"></param>
        private void GetLoginAuthList(DataTable dtMenuRole, string parentAuthNo, ref ComponentParts.MenuParamModel menuP)
        {
            try
            {
                foreach (DataRow dr in dtMenuRole.Rows)
                {
                    // Every row is scanned again for each node, and rows with a DBNull
                    // ParentAuthNo never match here because they are roots.
                    if (dr["ParentAuthNo"] != DBNull.Value && dr["ParentAuthNo"].ToString().ToLower() == parentAuthNo.ToLower())
                    {
                        ComponentParts.MenuParamModel menuP_Child = SetMenuModel(dr);
                        GetLoginAuthList(dtMenuRole, dr["AuthNo"].ToString(), ref menuP_Child);
                        // The child list is created only when the first child is found, so leaf
                        // nodes keep whatever menuParamModels the model starts with.
                        if (menuP.menuParamModels == null)
                            menuP.menuParamModels = new List<ComponentParts.MenuParamModel>();
                        menuP.menuParamModels.Add(menuP_Child);
                    }
                }

            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior); //异常记录日志
            }
        }
    }
}
