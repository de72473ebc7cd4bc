using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// INI文件读写（托管实现，[节] 键=值）
    /// </summary>
    public static class INIHelper
    {
        private static readonly object lockHelper = new object();

        /// <summary>
        /// 读取键值，文件、节或键不存在时返回空字符串
        /// </summary>
        public static string Read(string section, string key, string path)
        {
            lock (lockHelper)
            {
                if (!File.Exists(path)) return "";
                string current = null;
                foreach (string raw in File.ReadAllLines(path, Encoding.Default))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        current = line.Substring(1, line.Length - 2).Trim();
                    else if (current != null && string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                            return line.Substring(eq + 1).Trim();
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// 写入键值，文件、节或键不存在时创建
        /// </summary>
        public static void Write(string section, string key, string value, string path)
        {
            lock (lockHelper)
            {
                List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.Default)) : new List<string>();
                int sectionAt = -1, insertAt = lines.Count;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        if (sectionAt >= 0) { insertAt = i; break; }
                        if (string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase)) sectionAt = i;
                    }
                    else if (sectionAt >= 0)
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[i] = key + "=" + value;
                            File.WriteAllLines(path, lines, Encoding.Default);
                            return;
                        }
                    }
                }
                if (sectionAt < 0)
                {
                    lines.Add("[" + section + "]");
                    insertAt = lines.Count;
                }
                lines.Insert(insertAt, key + "=" + value);
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllLines(path, lines, Encoding.Default);
            }
        }
    }
}
