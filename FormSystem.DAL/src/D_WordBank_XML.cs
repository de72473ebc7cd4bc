using System.Data;
using System.IO;
using Common;

namespace FormSystem.DAL
{
    /// <summary>
    /// XML 多语言词库（MultiLanguageUseXml=Y 时代替 AMMWS_Language..t_SYS_MultiLanguageWords）
    /// </summary>
    public class D_WordBank_XML
    {
        public D_WordBank_XML() { }

        public D_WordBank_XML(string connectionString) { }

        /// <summary>是否使用 XML 词库</summary>
        public bool IfUseXmlWordBank()
        {
            return Veltevex.MultiLanguageUseXml;
        }

        /// <summary>读取 XML 词库（WordCode, LanguageCode, LanguageText）到 dt，并缓存于 Veltevex.dtMultiLanguageWordBank</summary>
        public void _ReadXmlToDtMultiWordBank(string path, ref DataTable dt)
        {
            DataSet ds = new DataSet();
            if (File.Exists(path)) ds.ReadXml(path);
            dt = ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            foreach (string col in new[] { "WordCode", "LanguageCode", "LanguageText" })
                if (!dt.Columns.Contains(col)) dt.Columns.Add(col);
            Veltevex.dtMultiLanguageWordBank = dt;
        }
    }
}
