using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// 设备会话（ZJSession、OpcuaSession）
    /// </summary>
    public interface IOpcuaSession : IDisposable
    {
        /// <summary>
        /// 连接完成事件
        /// </summary>
        event ReceiveEvent.SessionEventArgs ConnectComplete;

        /// <summary>
        /// 建立连接，完成后触发 ConnectComplete
        /// </summary>
        void Create();

        IOpcuaGroup CreateGroup(List<Item> Items, string GroupName);

        IOpcuaGroup CreateGroup(Group group);

        IOpcuaGroup CreateGroup();
    }
}
