using Opc.Ua.Reference.Client.Event;

namespace Opc.Ua.Reference.Client.Handshake
{
    /// <summary>
    /// PC发起的握手（PCRequestHandshake、ZJPCRequestHandshake）
    /// </summary>
    public interface IPCRequestHandshake
    {
        /// <summary>
        /// 握手信号，由调用方按订阅数据设置
        /// </summary>
        HandshakeValue handshakeValue { get; }

        /// <summary>
        /// 握手完成事件
        /// </summary>
        event ReceiveEvent.DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// 启动握手流程
        /// </summary>
        void DeviceAction(object requestHandle);
    }
}
