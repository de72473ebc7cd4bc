using Opc.Ua.Reference.Client.Event;

namespace Opc.Ua.Reference.Client.Handshake
{
    /// <summary>
    /// PLC发起的握手（PLCRepuestHandshake、ZJPLCRepuestHandshake）
    /// </summary>
    public interface IPLCRepuestHandshake
    {
        /// <summary>
        /// 握手信号，由调用方按订阅数据设置
        /// </summary>
        HandshakeValue handshakeValue { get; }

        /// <summary>
        /// Start、Request 均为 ON
        /// </summary>
        event ReceiveEvent.DeviceActionEventArgs DeviceActionComplete;

        event ReceiveEvent.DeviceActionEventArgs RequestOFFComplete;

        event ReceiveEvent.DeviceActionEventArgs StartOFFComplete;

        event ReceiveEvent.DeviceActionEventArgs ReceiveONComplete;

        event ReceiveEvent.DeviceActionEventArgs ReceiveOFFComplete;

        /// <summary>
        /// 写入 Receive Complete ON
        /// </summary>
        void ReceiveCompleteON();

        /// <summary>
        /// 写入 Receive Complete OFF
        /// </summary>
        void ReceiveCompleteOFF();

        /// <summary>
        /// 等待 Request OFF
        /// </summary>
        void GetRequestOFF();
    }
}
