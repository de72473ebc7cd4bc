using System.Collections.Generic;

namespace Opc.Ua.Reference.Client.Device
{
    /// <summary>
    /// 值组
    /// </summary>
    public class Group
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Num 值组序号
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// 节点生成 值数量
        /// </summary>
        public List<Item> Items { get; set; }
    }
}
