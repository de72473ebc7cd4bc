using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// CSV 文件读写（首行为列名，系统默认编码）
    /// </summary>
    public class CSVFileHelper
    {
        /// <summary>读取 CSV 为 DataTable，列均为字符串</summary>
        public DataTable OpenCSV(string filePath)
        {
            DataTable dt = new DataTable();
            string[] lines = File.ReadAllLines(filePath, Encoding.Default);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                List<string> fields = SplitLine(lines[i]);
                if (dt.Columns.Count == 0)
                    foreach (string f in fields) dt.Columns.Add(f.Trim());
                else
                    dt.Rows.Add(fields.GetRange(0, System.Math.Min(fields.Count, dt.Columns.Count)).ToArray());
            }
            return dt;
        }

        /// <summary>以系统默认编码保存 DataTable 为 CSV，目录不存在时创建</summary>
        public void SaveCSV_EncodingDefault(DataTable dt, string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            StringBuilder sb = new StringBuilder();
            List<string> row = new List<string>();
            foreach (DataColumn c in dt.Columns) row.Add(Quote(c.ColumnName));
            sb.AppendLine(string.Join(",", row));
            foreach (DataRow dr in dt.Rows)
            {
                row.Clear();
                foreach (DataColumn c in dt.Columns) row.Add(Quote(dr[c].ToString()));
                sb.AppendLine(string.Join(",", row));
            }
            File.WriteAllText(fullPath, sb.ToString(), Encoding.Default);
        }

        private static string Quote(string s)
        {
            return s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        private static List<string> SplitLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { cur.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else cur.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (ch == ',') { fields.Add(cur.ToString()); cur.Clear(); }
                else cur.Append(ch);
            }
            fields.Add(cur.ToString());
            return fields;
        }
    }
}
