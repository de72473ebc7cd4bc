/*
 * Reads the broker connection settings (IP, port, pwd, uid, format) once from the application's
 * appSettings into static properties, the first time the class is used.
 */
using System;

namespace ScreenMonitor
{
    class AppSetting
    {
        public static string IP { get; set; }
        public static int port { get; set; }
        public static string pwd { get; set; }
        public static string uid { get; set; }
        public static string format { get; set; }

        /// <summary>
        /// Runs once, before any static member is first read. A missing key makes ToString throw,
        /// and a non-numeric port makes int.Parse throw. The exception is logged, and every
        /// property from the failing key onward keeps its default (null, or 0 for port).
        /// </summary>
        static AppSetting()
        {
            try
            {
                IP = System.Configuration.ConfigurationManager.AppSettings["IP"].ToString();
                port = int.Parse(System.Configuration.ConfigurationManager.AppSettings["port"].ToString());
                pwd = System.Configuration.ConfigurationManager.AppSettings["pwd"].ToString();
                uid = System.Configuration.ConfigurationManager.AppSettings["uid"].ToString();
                format = System.Configuration.ConfigurationManager.AppSettings["format"].ToString();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
    }
}
