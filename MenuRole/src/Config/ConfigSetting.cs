/*
 * Exports the application settings to the host under the name AppSettingConfig and deletes old log
 * files. GetAppSettings copies every appSettings entry into a new dictionary and decrypts the
 * connection-string entries. ClearLogs takes a dictionary of the same shape and reads its Log
 * entry. It deletes files older than the configured number of days under the listed folders below
 * the application base directory. It then walks the listed folders with DeleteEmptyDir to remove
 * emptied subfolders. Every method catches and logs its own exceptions, so callers never see them.
 */
using ComponentParts;
using FilesOperation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MenuRole.Config
{
    /// <summary>
    /// 系统配置文件
    /// </summary>
    [Export(typeof(IAppSettingCompose))]
    [ExportMetadata("name", "AppSettingConfig")]
    public class ConfigSetting : IAppSettingCompose
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ConfigSetting()
        { 
        }

        #endregion

        /// <summary>
        /// 获取配置文件内容
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> GetAppSettings()
        {
            Dictionary<string, string> ApplicationConfig = new Dictionary<string, string>();
            try
            {
                foreach (string key in ConfigurationManager.AppSettings)
                {
                    // Only the key connstring matches in any letter case; redisconns must match
                    // exactly. Both go through CryptionCommon.Decrypt with a fixed key, and every
                    // other value is copied as stored.
                    if (key.ToLower() == "connstring" || key == "redisconns")
                        ApplicationConfig.Add(key, CryptionCommon.Decrypt("AWSKEY26", ConfigurationManager.AppSettings[key]));
                    else
                        ApplicationConfig.Add(key, ConfigurationManager.AppSettings[key]);
                }
                return ApplicationConfig;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
                // On any failure, such as a value that fails to decrypt, the entries added so far
                // are returned rather than an empty dictionary.
                return ApplicationConfig;
            }
        }

        public string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI. UriBuilder takes its path part, and UnescapeDataString
                // turns escapes such as %20 back into spaces, giving the folder that holds this
                // assembly.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        public string AssemblyDirectoryPre
        {
            get
            {
                // Cuts at the last backslash to get the parent of the assembly folder. If the path
                // holds no backslash, LastIndexOf gives -1 and Substring throws.
                return AssemblyDirectory.Substring(0, AssemblyDirectory.LastIndexOf("\\"));
            }
        }
        /// <summary>
        /// 清除日志记录
        /// </summary>
        /// <param name="dicConfig"></param>
        public void ClearLogs(Dictionary<string, string> dicConfig)
        {
            try
            {
                if (dicConfig == null || dicConfig.Count <= 0)
                    return;
                if (!dicConfig.ContainsKey("Log"))
                    return;
                string Lstdir = dicConfig["Log"];
                if (string.IsNullOrEmpty(Lstdir))
                    return;
                // The Log value has the form days,folder,folder, for example "30,Logs,Temp\Web".
                // The part before the first comma is the age limit, and the rest are folders
                // relative to the application base directory. A value with no comma, or one
                // starting with a comma, turns cleaning off.
                int LocationIndexOf = Lstdir.IndexOf(',');
                if (LocationIndexOf <= 0)
                    return;
                string clearDays = LocationIndexOf > 0 ? Lstdir.Substring(0, LocationIndexOf) : Lstdir;
                TimeSpan Days = new TimeSpan();
                // Convert.ToInt32 throws for a non-numeric day count, which ends in the catch
                // below with nothing deleted.
                Days = new TimeSpan(Convert.ToInt32(clearDays), 0, 0, 0);
                List<string> lstDirs = new List<string>();
                lstDirs = Lstdir.Split(',').ToList();
                if (lstDirs.Count <= 0)
                    return;
                List<string> lstFilePath = new List<string>();
                foreach (string p in lstDirs)
                {
                    if (string.IsNullOrEmpty(p))
                        continue;
                    // The split list still holds the day count as its first item. It is skipped
                    // here by comparing text, so a folder named exactly like the count is skipped
                    // too.
                    if (p == clearDays)
                        continue;
                    string strPath = AppDomain.CurrentDomain.BaseDirectory + p;
                    if (!Directory.Exists(strPath))
                        continue;
                    // Files are chosen by creation time, searching all subfolders. With 30 days, a
                    // file created 31 days ago is deleted and one created 29 days ago is kept.
                    lstFilePath.AddRange(Directory.GetFiles(strPath, "*", SearchOption.AllDirectories).Where(o => (DateTime.Now - new FileInfo(o).CreationTime > Days)));
                }
                // Folder pruning only runs when at least one file was old enough to delete.
                if (lstFilePath.Count <= 0)
                    return;
                foreach (string strFileName in lstFilePath)
                {
                    // A file that cannot be deleted throws, which stops the remaining deletions
                    // and the pruning; the exception is logged.
                    File.Delete(strFileName);
                }
                // Each listed entry is resolved with the base-directory prefix used above. Each
                // existing one is pruned with the whole resolved list passed along, so the listed
                // roots can be recognised.
                List<string> lstFullDirs = lstDirs.Where(o => !string.IsNullOrEmpty(o) && o != clearDays).Select(o => AppDomain.CurrentDomain.BaseDirectory + o).ToList();
                foreach (string p in lstFullDirs)
                {
                    if (Directory.Exists(p))
                        DeleteEmptyDir(p, lstFullDirs);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 文件夹为空时进行文件夹的删除
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ltDirs"></param>
        public static void DeleteEmptyDir(string path, List<string> ltDirs)
        {
            try
            {
                // Reaching Directory.Delete means the folder is not a listed root. Children are
                // handled first; each recursive call catches its own errors, so
                // siblings still get processed.
                string[] dirs = Directory.GetDirectories(path);

                // The listed-root check is made here when the folder has no subfolders, and again
                // after its subfolders are handled, so a listed root never reaches Directory.Delete.
                if (dirs.Length == 0)
                {
                    foreach(string item in ltDirs)
                    {
                        if (path == item)
                            return;
                    }                    
                }

                for (int i = 0; i < dirs.Length; i++)
                {
                    DeleteEmptyDir(dirs[i], ltDirs);
                }

                if (ltDirs.Contains(path))
                    return;

                // Directory.Delete without the recursive flag only removes an empty folder. One
                // still holding files throws, and the exception is logged.
                Directory.Delete(path);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
    }
}
