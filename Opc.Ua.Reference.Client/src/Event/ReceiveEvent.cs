using System.Runtime.CompilerServices;

namespace Opc.Ua.Reference.Client.Event
{
    /// <summary>
    /// 接收适配器返回事件
    /// 接受适配器发送事件
    /// 适配器操作设备事件
    /// </summary>
    public class ReceiveEvent
    {
        ///<summary>
        /// 通知客户端非阻塞的读请求结果
        ///</summary>
        public delegate void AsyncReadCompleteEventHandler(Device.Item[] ItemValues, object requestHandle);

        ///<summary>
        /// 通知客户端非阻塞的写请求结果
        ///</summary>
        public delegate void AsyncWriteCompleteEventHandler(Device.Item[] ItemValues, object requestHandle);

        /// <summary>
        /// 通知客户端订阅模式发生一次变化
        /// </summary>
        public delegate void DataChangeEventHandler(Device.Item[] values, object requestHandle);

        /// <summary>
        /// 通知传入源收到适配器返回数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public delegate void DataReceivedHandler(object sender, byte[] data);

        /// <summary>
        /// 通知适配器操作设备
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        public delegate void DeviceActionEventArgs(object ActionEventArgs, object requestHandle);


        /// <summary>
        /// 通知适配器进行定时操作开始
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        public delegate void DountdownEventArgs(object[] ActionEventArgs);

        /// <summary>
        /// 通知适配器进行session
        /// </summary>
        /// <param name="Status"></param>
        public delegate void SessionEventArgs(bool Status);

        /// <summary>
        /// 通知传入源收到适配器返回数据 string
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public delegate void stringReceivedHandler(object sender, string data);
    }
}
