namespace FilesOperation
{
    /// <summary>
    /// 日志（using FilesOperation 的调用处用 Common.Log）
    /// </summary>
    public class Log : Common.Log
    {
    }

    /// <summary>
    /// INI文件读写（using FilesOperation 的调用处用 Common.INIHelper）
    /// </summary>
    public static class INIHelper
    {
        public static string Read(string section, string key, string path) => Common.INIHelper.Read(section, key, path);

        public static void Write(string section, string key, string value, string path) => Common.INIHelper.Write(section, key, value, path);
    }
}
