using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System.Collections.Generic;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// 读写值组（ZJGroup、OpcuaGroup）
    /// </summary>
    public interface IOpcuaGroup
    {
        List<Item> Items { get; }

        string GroupName { get; }

        event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;

        event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;

        /// <summary>
        /// 异步读，结果经 AsyncReadComplete 返回
        /// </summary>
        void AsyncRead(Item[] ItemValues, object requestHandle);

        /// <summary>
        /// 异步写，结果经 AsyncWriteComplete 返回
        /// </summary>
        void AsyncWrite(Item[] ItemValues, object requestHandle);

        Item[] SyncRead(Item[] ItemValues);

        Item[] SyncWrite(Item[] ItemValues);
    }
}
