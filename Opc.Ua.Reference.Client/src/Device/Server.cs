using System.Collections.Generic;

namespace Opc.Ua.Reference.Client.Device
{
    /// <summary>
    /// 服务
    /// </summary>
    public class Server
    {
        /// <summary>
        /// 获取  或设置 URL
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 获取 或设置 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取 或设置 Num 值 服务唯一标识
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// 获取 或设置 值组列表
        /// </summary>
        public List<Group> Groups { get; set; }


        /// <summary>
        /// 获取 或设置 通信类型
        /// </summary>
        public int CommType { get; set; }

        /// <summary>
        /// 获取 或设置 设备类型
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// 获取 或设置 站点号
        /// </summary>
        public byte DeviceNo { get; set; }

    }
}
