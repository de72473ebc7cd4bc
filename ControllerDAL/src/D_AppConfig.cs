using dbHelper;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ControllerDAL
{
    public class D_AppConfig
    {
        private DB dbo;
        public D_AppConfig()
        {
            this.dbo = new DB();
        }
        public D_AppConfig(string connectionString)
        {
            this.dbo = new DB(connectionString);
        }

        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        public DataTable GetAppConfig(string GroupCode)
        {
            DataTable result;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(" select id,GroupCode,ConfigItem,ConfigValue,ConfigTitle,[SerialNumber],[LanguageWordCode] ");
                stringBuilder.AppendLine(" from t_SYS_AppConfig");
                if (!string.IsNullOrWhiteSpace(GroupCode))
                    stringBuilder.AppendLine(string.Format(" where GroupCode='{0}'", SqlText(GroupCode)));
                DataTable dt = this.dbo.ExecuteDataTable(stringBuilder.ToString());
                result = dt;
            }
            catch
            {
                throw;
            }
            return result;
        }

        public void ReadXmlTodgv(string IOGroup, string pFilePath, DataGridView dgv)
        {
            try
            {
                if (File.Exists(pFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(pFilePath);
                    XmlNode node = doc.SelectSingleNode("//IOGroup[@Name = '" + IOGroup + "']");//读取单个节点
                    foreach (XmlNode n in node)
                    {
                        for (int i = 0; i < dgv.Rows.Count; i++)
                        {
                            if (object.Equals(n.Attributes["ClientHandle"].Value, dgv.Rows[i].Cells["ClientHandle"].Value.ToString()))
                            {
                                dgv.Rows[i].Cells["IOValue"].Value = n.Attributes["IOValue"].Value;
                                doc.Save(pFilePath);
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public bool GetSQLDateTime()
        {
            try
            { 
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("select CONVERT (nvarchar(12),GETDATE(),112)");
                string strDbTime = this.dbo.ExecuteScalar(stringBuilder.ToString()).ToString();
                string sysDateTime = DateTime.Now.ToString("yyyyMMdd");
                return strDbTime == sysDateTime;
            }
            catch
            {
                throw;
            }
        }
    }
}
