namespace Opc.Ua.Reference.Client.Device
{
    /// <summary>
    /// 单值
    /// </summary>
    internal class NodeValue : Item
    {

        /// <summary>
        /// 获取 或设置 设备固有 值 操作值，不需要值 配置
        /// </summary>
        public bool IsOperation { get; set; }

    }
}
