/*
 * Business-layer wrapper around one D_Menu instance for creating and filling the user-group
 * authority tables and reading menu rights. IsCreateUserAuthTable returns true when any of five
 * system tables reports a count of zero or less. Two protected helpers move a DataTable to and
 * from an XML file shaped as Root with Row elements, one attribute per column. When that file is
 * read back, every column is typed as string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Data;
using MenuRole.DAL;
using MenuRole.Model;

namespace MenuRole.BLL
{
    public class B_Menu
    {
        private D_Menu d_Menu;
        public B_Menu(Dictionary<string, string> dicConfigs)
        {
            // Uses the same "connstring" and "DBIP" keys as B_Login; a missing key throws
            // KeyNotFoundException.
            d_Menu = new D_Menu(dicConfigs["connstring"], dicConfigs["DBIP"]);
        }

        /// <summary>
        /// 创建权限表
        /// </summary>
        public void CreateUserGroupAuthorityTable()
        {
            d_Menu.CreateUserGroupAuthorityTable();
        }

        /// <summary>
        /// 检查权限表是否已经创建
        /// </summary>
        /// <returns></returns>
        public bool IsCreateUserAuthTable()
        {
            //检查用于权限表
            var iUserCnt = d_Menu.GetTableCnt("t_SYS_User");
            var iUserGroupCnt = d_Menu.GetTableCnt("t_SYS_UserGroup");
            var iUserGroupPermissionCnt = d_Menu.GetTableCnt("t_SYS_UserGroupPermission");
            var iUserGropMappingCnt = d_Menu.GetTableCnt("t_SYS_UserGroupMapping");
            var iUserFingerCnt = d_Menu.GetTableCnt("t_SYS_UserFinger");
            // True as soon as any of the five counts is zero or less; false only when all five are
            // positive. For example, counts 3, 2, 10, 3 and 0 give true because the finger table's
            // count is 0.
            if (iUserCnt > 0 && iUserGroupCnt > 0 && iUserGroupPermissionCnt > 0 && iUserGropMappingCnt>0
				&& iUserFingerCnt > 0 )
            {
            }
            else
                return true;
            return false;
        }

        /// <summary>
        /// 更新数据库中权限相关表的数据
        /// </summary>
        public void CreateUserGroupAuthorityInfo(List<MenuAuthModel> defaultMenu, List<MenuAuthModel> MenuAuth)
        {
            d_Menu.CreateUserGroupAuthorityInfo(defaultMenu, MenuAuth);
        }

        /// <summary>
        /// 将datatable中的数据，保存成XML文件；
        /// </summary>
        /// <param name="pFilePath">文件路径</param>
        /// <param name="pDt">datatable对象</param>
        protected void SaveDtToXml(string pFilePath, DataTable pDt)
        {
            try
            {
                // A null or empty table returns early without touching an existing file, so the
                // previous XML stays in place.
                if (pDt == null || pDt.Rows.Count < 1)
                {
                    return;
                }

                // The old file is deleted before the new one is written, so if writing then fails,
                // no file remains.
                if (File.Exists(pFilePath))
                {
                    File.Delete(pFilePath);
                }

                string rpath = Path.GetDirectoryName(pFilePath);
                if (!Directory.Exists(rpath))
                {
                    Directory.CreateDirectory(rpath);
                }

                if (Directory.Exists(rpath))
                {
                    XmlDocument vXmlDocument = new XmlDocument();

                    XmlNode node = vXmlDocument.CreateXmlDeclaration("1.0", "utf-8", "");
                    vXmlDocument.AppendChild(node);

                    XmlNode root = vXmlDocument.CreateElement("Root");
                    vXmlDocument.AppendChild(root);

                    foreach (DataRow row in pDt.Rows)
                    {
                        XmlNode RowNode = vXmlDocument.CreateNode(XmlNodeType.Element, "Row", null);

                        // Each column becomes an attribute named after the column and holding the
                        // value's ToString(). DBNull becomes an empty string, so null and empty
                        // cannot be told apart later. A column name that is not a valid XML name
                        // makes SetAttribute throw.
                        foreach (DataColumn col in pDt.Columns)
                        {
                            ((XmlElement)RowNode).SetAttribute(col.ColumnName, row[col.ColumnName].ToString());
                        }
                        root.AppendChild(RowNode);

                    }
                    vXmlDocument.Save(pFilePath);

                }
            }
            catch
            {
                // The bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// 读取XML文件，将其中的数据保存到DT
        /// </summary>
        /// <param name="pFilePath"></param>
        /// <param name="pDt"></param>
        protected void ReadXmlToDt(string pFilePath, ref DataTable pDt)
        {
            // The ref argument is replaced before anything else. A missing file therefore gives an
            // empty table with no columns, and a failing Load leaves the caller with that empty
            // table.
            pDt = new DataTable();
            if (File.Exists(pFilePath))
            {

                XmlDocument vDocument = new XmlDocument();
                vDocument.Load(pFilePath);

                if (vDocument != null)
                {
                    int isFlag = 0;
                    // Only Row elements are read, at any depth below the document element;
                    // anything else is ignored.
                    XmlNodeList nodelist = vDocument.DocumentElement.GetElementsByTagName("Row");
                    foreach (XmlNode row in nodelist)
                    {
                        XmlElement x = row as XmlElement;
                        if (x != null)
                        {
                            //如果是初始行，则创建列名
                            if (isFlag == 0)
                            {
                                foreach (XmlAttribute xa in x.Attributes)
                                {
                                    // Columns come from the first Row's attributes alone. A later
                                    // row with an extra attribute makes the indexer throw
                                    // ArgumentException, and an attribute missing from a row
                                    // leaves DBNull in that column.
                                    pDt.Columns.Add(xa.Name);

                                }
                                isFlag = 1;
                            }

                            //加入每行数据
                            DataRow newrow = pDt.NewRow();

                            foreach (XmlAttribute xa in x.Attributes)
                            {
                                newrow[xa.Name] = x.GetAttribute(xa.Name);
                            }
                            pDt.Rows.Add(newrow);

                        }

                    }
                }
            }
        }

        public DataTable GetAuthorityMenu(string userName)
        {
            return d_Menu.GetAuthorityMenu(userName);
        }

        public DataTable GetAuthMenu(string userName)
        {
            return d_Menu.GetAuthMenu(userName);
        }

        public DataTable GetMenuSaList()
        {
            DataTable dtRet = d_Menu.GetMenuSa();
            return dtRet;
        }
    }
}
