/*
 * Writes timestamped text log entries into folders chosen by a log type, split into monthly
 * folders with one file per day. Callers use the shared instance rooted at the application base
 * directory, or GetIns(path) for a new instance rooted elsewhere. Each public write method builds
 * an entry block between dashed lines and passes it to a private WriteLog, which maps the LogType
 * to a folder and hands the text to FilesOperation.SaveFile. Every write path swallows its
 * exceptions, so logging problems never reach the caller.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Data.OleDb;
using System.Management.Instrumentation;
using System.Security.Cryptography;

namespace Common
{
    public class Log
    {
        #region 实例
        /// <summary>
        /// 获取日志记录器实例
        /// </summary>
        /// <returns></returns>
        public static Log GetIns()
        {
            // The shared instance is built once with the parameterless constructor, so its root is
            // AppDomain.CurrentDomain.BaseDirectory.
            return _instance;
        }

        /// <summary>
        /// 获取日志记录器实例
        /// </summary>
        /// <returns></returns>
        public static Log GetIns(string strLogPath)
        {
            // Returns a new instance on every call rather than caching one per path.
            return new Log(strLogPath);
        }
        private static Log _instance = new Log();
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public Log()
            : this(AppDomain.CurrentDomain.BaseDirectory)
        { }
        #endregion

        #region 字段
        private Object lockHelper = new Object();
        /// <summary>
        /// Subfolder names are joined directly onto this root, so a custom path must end with a
        /// backslash, as BaseDirectory does; the constructor overwrites this initializer.
        /// </summary>
        private String LogPath = AppDomain.CurrentDomain.BaseDirectory;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public Log(string strLogPath)
        {
            LogPath = strLogPath;
        }

        #endregion

        #region 枚举
        /// <summary>
        /// WriteLog switches on these values: eleven types get fixed folders under Log or Readme,
        /// and in the one-argument WriteLog every other member falls to a folder named after the
        /// member.
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// 系统错误日志
            /// </summary>
            System = 0,
            /// <summary>
            /// 错误日志
            /// </summary>
            Error = 10,
            /// <summary>
            /// SQL错误日志
            /// </summary>
            SqlError = 20,
            /// <summary>
            /// Plc通信日志
            /// </summary>
            PlcLog = 30,
            /// <summary>
            /// Plc报警日志
            /// </summary>
            PlcAlarm = 40,
            ///<summary>
            ///物料绑定日志
            ///</summary>
            Handshake = 50,
            ///<summary>
            ///作业日志
            ///</summary>
            ProcessLog = 60,
            ///<summary>
            ///装箱/装袋日志
            ///</summary>
            PackingLog = 70,
            ///<summary>
            ///MES通讯日志
            ///</summary>
            MESLog = 80,
            ///<summary>
            ///Webservice接口日志
            ///</summary>
            WebServiceLog = 90,
            ///<summary>
            ///数据库比较同步
            ///</summary>
            DBCompareSynchronise = 100,
            ///<summary>
            ///Redis通讯日志
            ///</summary>
            Redis = 110,
            // 各模块的日志类型（写入 Log\<类型>\）
            AlarmInfo = 120,
            App = 130,
            Assay = 140,
            AutoScale = 150,
            BARCODE = 160,
            BLL = 170,
            Class = 180,
            Cross = 190,
            DB = 200,
            DBAccess = 210,
            DBCommit = 220,
            DEBUG = 230,
            DataMaintenance = 240,
            Database = 250,
            Debug = 260,
            DetailLog = 270,
            ERROR = 280,
            EXCEPTION = 290,
            ErrorLog = 300,
            ErrorPLCDataHandling = 310,
            Exception = 320,
            FRM = 330,
            Form = 340,
            FormScaleSet = 350,
            Formula = 360,
            Host = 370,
            INFO = 380,
            MENU = 390,
            Machine = 400,
            MainProcess = 410,
            MixerType = 420,
            NetRsDevice = 430,
            OPC = 440,
            OPCUA = 450,
            OperateLog = 460,
            PLCDataHandling = 470,
            Process = 480,
            Read = 490,
            Registration = 500,
            RubberScaleService = 510,
            Run = 520,
            Runtime = 530,
            SCALE = 540,
            SCALELOG = 550,
            ScaleFormulaDownload = 560,
            ScaleLog = 570,
            SendFormulaService = 580,
            SqlApiException = 590,
            Station = 600,
            Sys = 610,
            SysLog = 620,
            T = 630,
            /// <summary>
            /// Breaks the step of ten; the number serves only to tell members apart, while the
            /// default branch builds the folder from the member name.
            /// </summary>
            T001_STA = 635,
            TipDialog = 640,
            UI = 650,
            UiRecord = 660,
            UserBehavior = 670,
            WPF = 680,
            Warning = 690,
            Web = 700,
            Work = 710,
            WriteFile = 720,
            jktRMPrintLog = 730,
            showMsg = 740,
            Common = 750,
            网络交互Json = 760,
            管理 = 770,
            系统错误信息 = 780,
            磅秤检查步骤 = 790,
            系統監控訊息 = 800,
            工控机拓展 = 810,
            区域转换口动作线程 = 820,
        }
        #endregion

        #region 写文件
        /// <summary>
        /// 写文件
        /// <param name="LogStr">日志内容</param>
        /// <param name="logType">日志类型</param>
        /// </summary>
        private void WriteLog(string LogStr, LogType logType)
        {
            try
            {
                #region
                // With LogType.Error and the default root, the file is
                // <base>Log\Error\<yyyyMM>\<yyyy-MM-dd>.log.
                string strMailPath = LogPath;
                switch (logType)
                {
                    case LogType.System:
                        strMailPath += "Log\\System\\";
                        break;
                    case LogType.Error:
                        strMailPath += "Log\\Error\\";
                        break;
                    case LogType.SqlError:
                        strMailPath += "Log\\SqlError\\";
                        break;
                    case LogType.PlcLog:
                        // The eight types from PlcLog through DBCompareSynchronise go under Readme
                        // instead of Log; PlcLog's folder is spelled PLCLog.
                        strMailPath += "Readme\\PLCLog\\";
                        break;
                    case LogType.PlcAlarm:
                        strMailPath += "Readme\\PlcAlarm\\";
                        break;
                    case LogType.Handshake:
                        strMailPath += "Readme\\Handshake\\";
                        break;
                    case LogType.ProcessLog:
                        strMailPath += "Readme\\ProcessLog\\";
                        break;
                    case LogType.PackingLog:
                        strMailPath += "Readme\\PackingLog\\";
                        break;
                    case LogType.MESLog:
                        strMailPath += "Readme\\MESLog\\";
                        break;
                    case LogType.WebServiceLog:
                        strMailPath += "Readme\\WebServiceLog\\";
                        break;
                    case LogType.DBCompareSynchronise:
                        strMailPath += "Readme\\DBCompareSynchronise\\";
                        break;
                    default:
                        // Enum ToString gives the member name, so LogType.OPC goes to Log\OPC\ and
                        // Chinese member names become folder names as written; an undefined
                        // numeric value gives its number instead.
                        strMailPath += "Log\\" + logType + "\\";
                        break;
                }
                // The month folder and the day file both come from the local clock, so entries
                // written across midnight go to different files.
                strMailPath = strMailPath + DateTime.Now.ToString("yyyyMM") + "\\";
                string strFileName = DateTime.Now.ToString("yyyy-MM-dd") + ".log";

                FilesOperation op = new FilesOperation();
                // Folder, file name, text and encoding name go to SaveFile, and any exception from
                // it is swallowed by the empty catch below.
                op.SaveFile(strMailPath, strFileName, LogStr, "UTF-8");
                #endregion
            }
            catch { }
        }
        /// <summary>
        /// 写文件
        /// <param name="LogStr">日志内容</param>
        /// <param name="logType">日志类型</param>
        /// <param name="LogFileName">日志文件名称</param>
        /// </summary>
        private void WriteLog(string LogStr, LogType logType, string LogFileName)
        {
            try
            {
                #region
                string strMailPath = LogPath;
                // This switch has no default branch, so types other than the eleven listed leave
                // strMailPath at LogPath, and the month folder sits directly under the root.
                switch (logType)
                {
                    case LogType.System:
                        strMailPath += "Log\\System\\";
                        break;
                    case LogType.Error:
                        strMailPath += "Log\\Error\\";
                        break;
                    case LogType.SqlError:
                        strMailPath += "Log\\SqlError\\";
                        break;
                    case LogType.PlcLog:
                        strMailPath += "Readme\\PLCLog\\";
                        break;
                    case LogType.PlcAlarm:
                        strMailPath += "Readme\\PlcAlarm\\";
                        break;
                    case LogType.Handshake:
                        strMailPath += "Readme\\Handshake\\";
                        break;
                    case LogType.ProcessLog:
                        strMailPath += "Readme\\ProcessLog\\";
                        break;
                    case LogType.PackingLog:
                        strMailPath += "Readme\\PackingLog\\";
                        break;
                    case LogType.MESLog:
                        strMailPath += "Readme\\MESLog\\";
                        break;
                    case LogType.WebServiceLog:
                        strMailPath += "Readme\\WebServiceLog\\";
                        break;
                    case LogType.DBCompareSynchronise:
                        strMailPath += "Readme\\DBCompareSynchronise\\";
                        break;
                }
                strMailPath = strMailPath + DateTime.Now.ToString("yyyyMM") + "\\";
                // The file name is LogFileName plus the day, e.g. the name "Scale" gives
                // "Scale_<yyyy-MM-dd>.log".
                string strFileName = LogFileName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";

                FilesOperation op = new FilesOperation();
                op.SaveFile(strMailPath, strFileName, LogStr, "UTF-8");
                #endregion
            }
            catch { }
        }
        #endregion

        #region 写文本文件
        /// <summary>
        /// 写错误日志（错误类型）
        /// </summary>
        public void WriteErrorLog(Exception ex)
        {
            // Defaults the type to Error, which writes under Log\Error\.
            WriteErrorLog(ex, LogType.Error);
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="logType"></param>
        public void WriteErrorLog(Exception ex, LogType logType)
        {
            try
            {
                DateTime dt = DateTime.Now;
                // Milliseconds are not zero-padded here, unlike in the Readme writers, so 5 ms
                // prints as ":5" rather than ":005".
                string Time = "[" + dt.ToString("yyyy-MM-dd HH:mm:ss:") + dt.Millisecond.ToString() + "] ";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("----------------------------------");
                // GetBaseException returns the innermost exception, so its message and stack come
                // first, followed by the type and the outer exception's own message, source and
                // stack.
                sb.AppendFormat("{0} Error Msg：{1}", Time, ex.GetBaseException().Message);
                sb.AppendLine();
                sb.AppendFormat("{0} Stack：{1}", Time, ex.GetBaseException().StackTrace);
                sb.AppendLine();
                sb.AppendFormat("{0} Ect：{1}", Time, logType);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", Time, ex.Message.ToString());
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", Time, ex.Source);
                sb.AppendLine();
                sb.AppendFormat("{0} {1}", Time, ex.StackTrace);
                sb.AppendLine();
                sb.AppendLine("----------------------------------");
                // A null ex throws while the block is built and is swallowed, so nothing is
                // written.
                WriteLog(sb.ToString(), logType);
            }
            catch (Exception ex1)
            {

            }
        }

        /// <summary>
        /// 写Readme手工日志
        /// </summary>
        /// <param name="arrMsg">集合</param>
        /// <param name="logType">日志类型</param>
        public void WriteReadmeLog(ArrayList arrMsg, LogType logType)
        {
            try
            {
                DateTime dt = DateTime.Now;
                // Every line of the block shares this one timestamp, with milliseconds padded to
                // three digits.
                string Time = "[" + dt.ToString("yyyy-MM-dd HH:mm:ss:") + dt.Millisecond.ToString("000") + "] ";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("----------------------------------");
                foreach (var item in arrMsg)
                {
                    // Each item is formatted with its ToString, and a null item prints as empty
                    // text after the timestamp.
                    sb.AppendFormat("{0} {1}", Time, item);
                    sb.AppendLine();
                }
                sb.AppendLine("----------------------------------");
                // Uses the one-argument WriteLog, so every type gets a folder, named after the
                // member when it is not one of the eleven fixed types.
                WriteLog(sb.ToString(), logType);
            }
            catch (Exception ex1)
            {

            }
        }

        /// <summary>
        /// 写Readme手工日志
        /// </summary>
        /// <param name="ltMsg">泛型</param>
        /// <param name="logType">日志类型</param>
        public void WriteReadmeLog(List<string> ltMsg, LogType logType)
        {
            try
            {
                DateTime dt = DateTime.Now;
                string Time = "[" + dt.ToString("yyyy-MM-dd HH:mm:ss:") + dt.Millisecond.ToString("000") + "] ";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("----------------------------------");
                // Same block layout as the ArrayList overload, with string items.
                foreach (var item in ltMsg)
                {
                    sb.AppendFormat("{0} {1}", Time, item);
                    sb.AppendLine();
                }
                sb.AppendLine("----------------------------------");
                WriteLog(sb.ToString(), logType);
            }
            catch (Exception ex1)
            {

            }
        }

        /// <summary>
        /// 写Readme手工日志
        /// </summary>
        /// <param name="arrMsg">集合</param>
        /// <param name="logType">日志类型</param>
        /// <param name="LogFileName">日志文件名称</param>
        public void WriteReadmeLog(ArrayList arrMsg, LogType logType, string LogFileName)
        {
            try
            {
                DateTime dt = DateTime.Now;
                string Time = "[" + dt.ToString("yyyy-MM-dd HH:mm:ss:") + dt.Millisecond.ToString("000") + "] ";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("----------------------------------");
                foreach (var item in arrMsg)
                {
                    sb.AppendFormat("{0} {1}", Time, item);
                    sb.AppendLine();
                }
                sb.AppendLine("----------------------------------");
                // Goes to the named-file WriteLog, whose switch has no default, so only the eleven
                // fixed types get their own folder.
                WriteLog(sb.ToString(), logType, LogFileName);
            }
            catch (Exception ex1)
            {

            }
        }
        #endregion
    }
}
