using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace Common
{
    /// <summary>
    /// 程序目录下 XML\Config.xml 的配置节：每节一个元素，其子元素为参数（列名=元素名）
    /// </summary>
    public static class XMLHelper
    {
        public static string ConfigFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "XML", "Config.xml");

        /// <summary>
        /// 读取配置节为一行的 DataTable；文件或节不存在时返回 null
        /// </summary>
        public static DataTable GetXmlToDataTable(string section)
        {
            if (!File.Exists(ConfigFile)) return null;
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            XmlNode node = doc.DocumentElement.SelectSingleNode(section);
            if (node == null) return null;
            DataTable dt = new DataTable(section);
            DataRow row = dt.NewRow();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element) continue;
                dt.Columns.Add(child.Name);
                row[child.Name] = child.InnerText;
            }
            dt.Rows.Add(row);
            return dt;
        }

        /// <summary>
        /// 保存配置节的参数值，文件、节或参数不存在时创建
        /// </summary>
        public static void SaveXMLNodesValue(string section, Dictionary<string, string> values)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(ConfigFile)) doc.Load(ConfigFile);
            else doc.AppendChild(doc.CreateElement("Config"));
            XmlNode node = doc.DocumentElement.SelectSingleNode(section) ?? doc.DocumentElement.AppendChild(doc.CreateElement(section));
            foreach (var kv in values)
            {
                XmlNode child = node.SelectSingleNode(kv.Key) ?? node.AppendChild(doc.CreateElement(kv.Key));
                child.InnerText = kv.Value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            doc.Save(ConfigFile);
        }
    }
}
