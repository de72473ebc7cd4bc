namespace ControllerLib.Business.Enum
{
    /// <summary>
    /// 工单状态（t_MFG_WorkOrder.OrderState：1等待，2生产中，3完成）
    /// </summary>
    public enum WorkOrderStateEnum
    {
        Fail = 1,      //未完成，重新等待
        Complete = 3,  //完成
    }

    /// <summary>
    /// 报警类别（用作日志文件名）
    /// </summary>
    public enum AlarmTypeEnum
    {
        Barcode,
    }
}

namespace ControllerLib.Business.Model
{
    public class PubEnum
    {
        /// <summary>
        /// PLC 标签字节类型（Item.Byte：1 为 Int16，2 为 DInt32）
        /// </summary>
        public enum Byte
        {
            DInt = 2,
        }
    }
}

namespace ControllerLib.Business.Station.Enum
{
    /// <summary>
    /// 通讯方式（Server.CommType）：0 为 ZJ 工控板以太网，其余为 OPC UA
    /// </summary>
    public static class OpcuaCommEnum
    {
        public const int Ethernet = 0;
    }
}

namespace ControllerLib.Business
{
    /// <summary>
    /// 通讯方式（Server.CommType）：0 为 ZJ 工控板，其余为 OPC UA
    /// </summary>
    public static class OPCCOMMType
    {
        public const int DEFAULT_BINARY = 0;
    }

    public static class DiscoveryType
    {
        public const int ZJCYPC = 0;
    }

    public static class EnumOPCCommType
    {
        public const int ZJOpc = 0;
    }

    /// <summary>
    /// 报警分组（AlarmLanguage 的键）：报警来源的 OPC 服务器编号
    /// </summary>
    public static class DefinitionEnum
    {
        public const int PCGroup = 1000;          //工控机报警（系统服务器）
        public const int AlarmScale1Group = 100;  //机台 PLC 报警
    }

    public static class Alarm
    {
        public static class MessageLevel
        {
            public const int Critical = 10;       //密炼机报警
        }
    }
}
