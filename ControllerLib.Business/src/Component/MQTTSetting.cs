namespace ControllerLib.Business.Component
{
    public class MQTTSetting
    {
        public static MQTTConfig HMI_Rubber_MQTT_Config { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public static string IP { get; set; }
        /// <summary>
        /// 端口号
        /// </summary>
        public static int port { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public static string pwd { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public static string uid { get; set; }
        public static string SubTopic { get; set; }
        /// <summary>
        /// 字段
        /// </summary>
        public static string format { get; set; }

        static MQTTSetting()
        {
            HMI_Rubber_MQTT_Config = new MQTTConfig();
        }
    }

    public class MQTTConfig
    {
        /// <summary>
        /// 启用
        /// </summary>
        public bool IsUse { get; set; }
        /// <summary>
        /// 日志写入地败
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 端口号
        /// </summary>
        public int port { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string pwd { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string uid { get; set; }
        public string SubTopic { get; set; }
        /// <summary>
        /// 字段
        /// </summary>
        public string format { get; set; }

    }
}
