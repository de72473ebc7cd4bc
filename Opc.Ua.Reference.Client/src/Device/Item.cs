using MIMETIA.Interface;
using System;

namespace Opc.Ua.Reference.Client.Device
{
    /// <summary>
    /// 单值
    /// </summary>
    public class Item
    {      
        /// <summary>
        /// 获取 或设置 节点标识
        /// </summary>
        public string NodeId { get; set; }

        /// <summary>
        /// 获取 或设置 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 获取 或设置 节点路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 获取 或设置 值内容
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 获取 或设置 字节数
        /// </summary>
        public int Byte { get; set; }


        /// <summary>
        /// 获取 或设置 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取 或设置 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 获取 或设置 取值语言
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// 获取 或设置 客户端标识
        /// </summary>
        public int ClientHandle { get; set; }

        /// <summary>
        /// 获取 或设置 服务端标识
        /// </summary>
        public int ServerHandle { get; set; }

        /// <summary>
        /// 获取 或设置 小数位
        /// </summary>
        public int DecimalDigit { get; set; }

        /// <summary>
        /// 获取 或设置 结果
        /// </summary>
        public bool ResultID { get; set; }

        /// <summary>
        /// 获取 或设置 质量编码
        /// </summary>
        public string StatusCode { get; set; }
       
       
        /// <summary>
        /// 获取 或设置 写入优先级
        /// </summary>
        public long WritePriority { get; set; }

        /// <summary>
        /// 获取 或设置 采样间隔
        /// </summary>
        public int SamplingInterval { get; set; }

        /// <summary>
        /// 获取 或设置 时间戳
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// 获取 或设置 站点
        /// </summary>
        public byte StationNo { get; set; }


        /// <summary>
        /// 获取 或设置 描述
        /// </summary>
        public string Description { get; set; }
    }
}
