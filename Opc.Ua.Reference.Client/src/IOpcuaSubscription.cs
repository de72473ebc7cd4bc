using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// 订阅（ZJSubscription、OpcuaSubscription），值变化经 DataChange 返回
    /// </summary>
    public interface IOpcuaSubscription : IDisposable
    {
        List<Item> Items { get; }

        string GroupName { get; }

        event ReceiveEvent.DataChangeEventHandler DataChange;
    }
}
