/*
 * Stand-in for the MIMETIA (ZJ) PLC board drivers for Fatek, Modbus and "RealTime" devices, which
 * can't be had here: each Device/SubServer pair is the simulated device of MIMETIA.Interface.SubServer.
 */
namespace MIMETIA.Fatek
{
    public class Device : Interface.SubDevice { }

    public class SubServer : Interface.SubServer
    {
        public SubServer(Device device) : base(device) { }
    }
}

namespace MIMETIA.Modbus
{
    public class Device : Interface.SubDevice { }

    public class SubServer : Interface.SubServer
    {
        public SubServer(Device device) : base(device) { }
    }
}

namespace MIMETIA.RealTime
{
    public class Device : Interface.SubDevice { }

    public class SubServer : Interface.SubServer
    {
        public SubServer(Device device) : base(device) { }
    }
}
