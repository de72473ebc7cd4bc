using System;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// 通信配置（ZJConfig：ZJ板卡驱动；OpcuaConfig：OPC UA）
    /// </summary>
    public interface IOpcuaConfig : IDisposable
    {
    }
}
