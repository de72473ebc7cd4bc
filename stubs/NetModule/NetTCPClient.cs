// Stand-in for the NetModule.Operation library (client of the RS232-to-Ethernet barcode module),
// written from its callers: NetTCPClient connects over TcpClient to NetServer.RemoteIP:RemotePort,
// raises NetConnect(bool) with the result, and TcpRead raises NetComplete with every block of bytes
// the module sends until the connection ends.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace NetModule.Operation
{
    /// <summary>Address of the module.</summary>
    public class NetServer
    {
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
    }

    /// <summary>Read request handed back with each block received.</summary>
    public class NetCallback
    {
    }

    public class NetTCPClient
    {
        public delegate void NetConnectHandler(object connected);
        public delegate void NetCompleteHandler(object sender, NetCallback callback, byte[] data);

        public event NetConnectHandler NetConnect;
        public event NetCompleteHandler NetComplete;

        private readonly NetServer server;
        private TcpClient client;

        public NetTCPClient(NetServer server)
        {
            this.server = server;
        }

        /// <summary>Connects in the background and reports the result through NetConnect.</summary>
        public void GetRealTimeSignal()
        {
            Task.Run(() =>
            {
                try
                {
                    client = new TcpClient();
                    client.Connect(server.RemoteIP, server.RemotePort);
                    NetConnect?.Invoke(true);
                }
                catch (Exception)
                {
                    NetConnect?.Invoke(false);
                }
            });
        }

        /// <summary>Reads until the module closes the connection; each block goes out through NetComplete.</summary>
        public void TcpRead(NetCallback callback)
        {
            byte[] buffer = new byte[1024];
            NetworkStream stream = client.GetStream();
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                byte[] data = new byte[n];
                Array.Copy(buffer, data, n);
                NetComplete?.Invoke(this, callback, data);
            }
            client.Close();
            NetConnect?.Invoke(false);
        }
    }
}
