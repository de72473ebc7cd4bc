/*
 * File-system helpers. SaveFile appends text to a file after creating its folder, and the log
 * writer calls it for every entry. The static members create an empty file or copy a folder tree.
 * SaveFile and CreateDirectory catch IO errors instead of throwing, while the copy methods let IO
 * exceptions escape to the caller.
 */
using System;
using System.IO;
using System.Text;

namespace Common
{
    public class FilesOperation
    {
        /// <summary>
        /// 同步线程锁
        /// </summary>
        private object lockHelper = new object();

        /// <summary>
        /// 程序所在目录
        /// </summary>
        public static string AssemblyDirectory
        {
            get { return Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath); }
        }

        public FilesOperation()
        {
        }

        /// <summary>
        /// 写文件  如果文件路径不存在则创建路径
        /// </summary>
        /// <param name="path">文件路径，如:@"C:\DATA\"</param>
        /// <param name="fileName">文件名，如:log.txt</param>
        /// <param name="content">要写入的内容</param>
        /// <param name="encoding">编码格式，如：Encoding.Default</param>
        /// <returns>操作是否成功</returns>
        public bool SaveFile(string path, string fileName, string content, string encoding = "UTF-8")
        {
            try
            {
                bool result = false;
                // The lock belongs to each instance. Log creates a fresh FilesOperation for every
                // write, so the lock only orders calls made on one shared instance.
                lock (lockHelper)
                {
                    try
                    {
                        // The folder must exist before FileStream opens. The return value is not
                        // needed, because it is false both for an existing folder and for a
                        // failure.
                        CreateDirectory(path);
                        // FileMode.Append creates the file if it is missing and starts writing at
                        // its end, so entries build up through the day; disposing the writer
                        // flushes the text.
                        using (FileStream fileStream = new FileStream(path + fileName, System.IO.FileMode.Append, FileAccess.Write))
                        {
                            using (StreamWriter sw = new StreamWriter(fileStream, Encoding.GetEncoding(encoding)))
                            {
                                sw.Write(content);
                            }
                        }
                        result = true;
                    }
                    catch
                    {
                    }
                    finally
                    {
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据一个给定的文件路径,判断他是否存在,如果不存在则创建一个路径
        /// </summary>
        /// <param name="path">文件路径，如:@"C:\DATA\"</param>
        /// <returns></returns>
        public bool CreateDirectory(string path)
        {
            try
            {
                // Returns true only when it created the folder; an existing folder and a failure
                // both give false.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 创建指定路径的文件
        /// </summary>
        /// <param name="FileName">包括路径的文件名</param>
        public static void CreateFile(string FileName)
        {
            try
            {
                // Does nothing when the file already exists, so any existing content is kept.
                if (!File.Exists(FileName))
                {
                    File.Create(FileName).Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sourceDirectory">源目录</param>
        /// <param name="destDirectory">目标目录</param>
        public static void copyDirectory(string sourceDirectory, string destDirectory)
        {
            // A missing source folder is created, so copying from a nonexistent folder produces
            // empty folders instead of an error.
            if (!Directory.Exists(sourceDirectory))
            {
                Directory.CreateDirectory(sourceDirectory);
            }
            if (!Directory.Exists(destDirectory))
            {
                Directory.CreateDirectory(destDirectory);
            }

            //获取源文件夹当前下的内容（包括文件和文件夹）
            copyFile(sourceDirectory, destDirectory);
            string[] directionArray = Directory.GetDirectories(sourceDirectory);
            foreach (string directionName in directionArray)
            {
                // The destination subpath is the part of the child's full path after the source
                // prefix, so the tree is rebuilt with the same shape under destDirectory.
                string directionPath = destDirectory + @"\" + directionName.Substring(sourceDirectory.Length);
                copyDirectory(directionName, directionPath);
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="sourceDirectory">源目录</param>
        /// <param name="destDirectory">目标目录</param>
        public static void copyFile(string sourceDirectory, string destDirectory)
        {
            //获取所有文件名称
            string[] fileArray = Directory.GetFiles(sourceDirectory);
            foreach (string fileName in fileArray)
            {
                // Uses the same prefix stripping as copyDirectory; files that already exist at the
                // destination are overwritten.
                string filePath = destDirectory + @"\" + fileName.Substring(sourceDirectory.Length);
                //复制文件，true表示可以覆盖同名文件
                if (File.Exists(filePath))
                {
                    File.Copy(fileName, filePath, true);
                }
                else
                {
                    File.Copy(fileName, filePath);
                }
            }
        }
    }
}
