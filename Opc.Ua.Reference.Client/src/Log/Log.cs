/*
 * Writes timestamped text blocks to append-only log files, one file per day, inside a folder per
 * log type and per month below the application's base directory. Callers use the single shared
 * instance from GetIns. The public WriteErrorLog and WriteReadmeLog methods format an exception or
 * a list of messages and pass the text to a private WriteLog, which builds the path and hands it
 * to a new FilesOperation. Every method swallows its own exceptions, so logging never throws to
 * the caller.
 */
using System;
using System.Collections;
using System.Text;

namespace Opc.Ua.Reference.Client.Log
{
    class Log
    {
        /// <summary>
        /// WriteLog maps each value to its own subfolder name, and error blocks print the name on
        /// their Ect line.
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// 系统信息
            /// </summary>
            System,

            /// <summary>
            /// 错误信息
            /// </summary>
            Error = 10,

            /// <summary>
            /// 数据变动信息
            /// </summary>
            DataChange = 20,

            /// <summary>
            /// 握手信息
            /// </summary>
            Handshake = 30,
        }

        /// <summary>
        /// Internal instance of this class
        /// </summary>
        private static Log _instance = new Log();

        /// <summary>
        /// Internal access and management of the Log object
        /// </summary>
        /// <returns></returns>
        public static Log GetIns()
        {
            // Returns the single static instance that is created together with the class.
            return _instance;
        }

        /// <summary>
        /// Log path
        /// </summary>
        private string LogPath = AppDomain.CurrentDomain.BaseDirectory + "Opc.Ua.Reference.Client\\Driver\\";

        /// <summary>
        /// The sync thread lock object
        /// </summary>
        private object lockHelper = new object();

        /// <summary>
        /// Constructor function
        /// </summary>
        public Log()
        {
        }

        /// <summary>
        /// Classical log writing method,named conventional name：年月日（yyyyMMdd）
        /// </summary>
        /// <param name="LogStr">Log string</param>
        private void WriteLog(string LogStr, LogType logType)
        {
            try
            {
                // The folder is LogPath, then Log and the type's name, then a yyyyMM month folder;
                // the file is named yyyy-MM-dd.log, so each day gets a new file and each month a
                // new folder. A LogType outside the four cases skips the type folder.
                string path = LogPath;
                switch (logType)
                {
                    case LogType.System:
                    path += "\\Log\\System\\";
                    break;

                    case LogType.Error:
                        path += "\\Log\\Error\\";
                        break;

                    case LogType.DataChange:
                        path += "\\Log\\DataChange\\";
                        break;

                    case LogType.Handshake:
                        path += "\\Log\\Handshake\\";
                        break;
                }
                //路径分类（年月）
                path = path + DateTime.Now.ToString("yyyyMM") + "\\";
                //文件名（日）
                string fileName = DateTime.Now.ToString("yyyy-MM-dd") + ".log";

                // A new FilesOperation is made for each write; SaveFile creates any missing
                // folders and appends the text.
                Common.FilesOperation fo = new Common.FilesOperation();

                fo.SaveFile(path, fileName, LogStr, "UTF-8");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Classical log writing method,file defined the string and  file name 
        /// </summary>
        /// <param name="LogStr">Log string</param>
        private void WriteLog(string LogStr, LogType logType, string LogFileName, string LogFilePath = null)
        {
            try
            {
                // Same layout as the overload above, except that the file name is LogFileName +
                // "_" + day, and only System and Error add LogFilePath as an extra subfolder;
                // DataChange and Handshake ignore it. For example, ZJSubscription's System log for
                // device name D and group G goes to
                // Log\System\<yyyyMM>\DSubscriptionG_<yyyy-MM-dd>.log.
                string path = LogPath;
                switch (logType)
                {
                    case LogType.System:
                        path = LogPath + "\\Log\\System\\" + (LogFilePath == null ? "" : LogFilePath + "\\");
                        break;

                    case LogType.Error:
                        path = LogPath + "\\Log\\Error\\" + (LogFilePath == null ? "" : LogFilePath + "\\");
                        break;

                    case LogType.DataChange:
                        path += "\\Log\\DataChange\\";
                        break;

                    case LogType.Handshake:
                        path += "\\Log\\Handshake\\";
                        break;
                }
                //路径分类（年月）
                path = path + DateTime.Now.ToString("yyyyMM") + "\\";
                //文件名（日）
                string fileName = LogFileName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";

                Common.FilesOperation fo = new Common.FilesOperation();

                fo.SaveFile(path, fileName, LogStr, "UTF-8");
            }
            catch
            {
            }
        }

        public void WriteErrorLog(Exception ex)
        {
            WriteErrorLog(ex, LogType.Error);
        }

        public void WriteErrorLog(Exception ex, LogType logType)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Computed once, so every line of the block carries the same stamp. Millisecond is
                // not padded: 7 ms prints as ":7" and 120 ms as ":120".
                string strInfo = "[" + now.ToString("yyyy-MM-dd HH:mm:ss:") + now.Millisecond.ToString() + "] ";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("----------------------------------");
                // The first two lines describe the innermost exception from GetBaseException, and
                // the later lines repeat the outer exception's message, source and stack. For an
                // exception with no inner one, the message and stack therefore appear twice.
                sb.AppendFormat("{0} Error Msg：{1}", strInfo, ex.GetBaseException().Message);
                sb.AppendLine();
                sb.AppendFormat("{0} Stack：{1}", strInfo, ex.GetBaseException().StackTrace);
                sb.AppendLine();
                sb.AppendFormat("{0} Ect：{1}", strInfo, logType);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.Message.ToString());
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.Source);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.StackTrace);
                sb.AppendLine();
                sb.AppendLine("----------------------------------");
                // Written to the daily file for logType, inside that type's folder.
                WriteLog(sb.ToString(), logType);
            }
            catch (Exception)
            {
            }
        }

        public void WriteErrorLog(Exception ex, LogType logType, string LogFileName, string LogFilePath = null)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Builds the same block as the overload above but writes it to the named file
                // through the second WriteLog.
                string strInfo = "[" + now.ToString("yyyy-MM-dd HH:mm:ss:") + now.Millisecond.ToString() + "] ";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("----------------------------------");
                sb.AppendFormat("{0} Error Msg：{1}", strInfo, ex.GetBaseException().Message);
                sb.AppendLine();
                sb.AppendFormat("{0} Stack：{1}", strInfo, ex.GetBaseException().StackTrace);
                sb.AppendLine();
                sb.AppendFormat("{0} Ect：{1}", strInfo, logType);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.Message.ToString());
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.Source);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", strInfo, ex.StackTrace);
                sb.AppendLine();
                sb.AppendLine("----------------------------------");
                WriteLog(sb.ToString(), logType, LogFileName, LogFilePath);
            }
            catch (Exception)
            {
            }
        }

        public void WriteReadmeLog(ArrayList arrMsg, LogType logType)
        {
            try
            {
                DateTime now = DateTime.Now;
                string strInfo = "[" + now.ToString("yyyy-MM-dd HH:mm:ss:") + now.Millisecond.ToString() + "] ";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("----------------------------------");
                //遍历操作信息数组
                foreach (var item in arrMsg)
                {
                    // Each element is written through its ToString, prefixed with the shared
                    // stamp; an empty list writes only the two separator lines.
                    sb.AppendFormat("{0} {1}", strInfo, item);
                    sb.AppendLine();
                }
                sb.AppendLine("----------------------------------");
                WriteLog(sb.ToString(), logType);
            }
            catch (Exception)
            {
            }
        }

        public void WriteReadmeLog(ArrayList arrMsg, LogType logType, string LogFileName, string LogFilePath = null)
        {
            try
            {
                DateTime now = DateTime.Now;
                string strInfo = "[" + now.ToString("yyyy-MM-dd HH:mm:ss:") + now.Millisecond.ToString() + "] ";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("----------------------------------");
                //遍历操作信息数组
                foreach (var item in arrMsg)
                {
                    // Same as the overload above, but the text goes to the named file, and for
                    // System and Error it goes inside the optional LogFilePath subfolder.
                    sb.AppendFormat("{0} {1}", strInfo, item);
                    sb.AppendLine();
                }
                sb.AppendLine("----------------------------------");
                WriteLog(sb.ToString(), logType, LogFileName, LogFilePath);
            }
            catch (Exception)
            {
            }
        }
    }
}
