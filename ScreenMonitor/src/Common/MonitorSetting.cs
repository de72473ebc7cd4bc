using System;
using System.Collections.Generic;
using System.IO;

namespace ScreenMonitor.Common
{
    /// <summary>
    /// 监控画面设置，读自程序目录下的 MonitorSetting.json (001 的 WinMonitorF 共用)
    /// </summary>
    public static class MonitorSetting
    {
        public static MonitorScaleF monitorScaleF { get; private set; }

        static MonitorSetting()
        {
            try
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MonitorSetting.json");
                monitorScaleF = Newtonsoft.Json.JsonConvert.DeserializeObject<MonitorScaleF>(File.ReadAllText(file));
            }
            catch (Exception ex)
            {
                monitorScaleF = new MonitorScaleF();
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
    }

    public class MonitorScaleF
    {
        /// <summary>
        /// 画面布局："1" 一条线，"2" 两条线并排，"4" 四格
        /// </summary>
        public string num { get; set; }
        public IList<MonitorScaleModel> monitorScales { get; set; } = new List<MonitorScaleModel>();
    }

    /// <summary>
    /// 一条线的监控设置
    /// </summary>
    public class MonitorScaleModel
    {
        public string lineNo { get; set; }
        /// <summary>
        /// MQTT 服务器
        /// </summary>
        public string IP { get; set; }
        public int port { get; set; }
        public string pwd { get; set; }
        public string uid { get; set; }
        public string format { get; set; }
        public string SubTopic { get; set; }
        /// <summary>
        /// 秤、胶料、密炼机页："Y" 显示
        /// </summary>
        public string mainShow { get; set; }
        public string rubberShow { get; set; }
        public string mixerShow { get; set; }
        /// <summary>
        /// 选中页："1" 秤，"2" 胶料，"3" 密炼机
        /// </summary>
        public string tabShow { get; set; }
        /// <summary>
        /// 每台秤一行(主秤、副秤、液体秤)：[0] "P"/"L"，[1] 中间秤 "Y"，[2] "N" 无中间图，[3] 放料方式 "Y"
        /// </summary>
        public string[][] scaleTypes { get; set; } = new string[0][];
    }
}
