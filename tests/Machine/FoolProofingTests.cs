using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ControllerDAL;
using ControllerLib.Business.Component;
using ControllerLib.Business.Convert;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Tests.Db;
using Tests.Opc;
using Xunit;

namespace Tests.Machine
{
    /// <summary>
    /// Fool-proofing: a barcode read by the RS232-to-Ethernet module (a TcpListener here) is checked against the
    /// database and its bucket number and scan flag are written to the PLC group ScanBarcodeProofing.
    /// </summary>
    [Collection("Db")]
    public class FoolProofingTests
    {
        [Fact]
        public void ScannedBarcodeGivesThePlcItsBucketOrTheErrorCode()
        {
            string cs = Catalog.Fresh();
            new dbHelper.DB(cs).ExecuteNonQuery(@"insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo,MaterialNo) values(1,'G1','B1',5,'M1')
                insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,IsEnabled,BucketChannel,SmallFlag,SharedPipeline) values(1,1,3,1,1,2,0,0)
                insert into LineInventory.dbo.t_BAS_MaterialBarcode(Barcode,MaterialNo,UnitBarcodeWeight,BeUsed,ExpirationDate) values('GOOD','M1',10,0,dateadd(day,30,getdate()))");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            MachineAttribute.MachineID = 1;
            MachineAttribute.ScaleType = "P";
            MachineAttribute.RemoteIP = "127.0.0.1";
            MachineAttribute.RemotePort = ((IPEndPoint)listener.LocalEndpoint).Port;
            var server = new Server
            {
                Name = "Machine", CommType = 1, url = "opc.tcp://127.0.0.1:4840/" + Guid.NewGuid().ToString("N"),
                Groups = new List<Group> { new Group { Name = "ScanBarcodeProofing", Items = new List<Item>
                {
                    new Item { NodeId = "ns=2;s=BucketNo", Name = "BucketNo", ClientHandle = 1 },
                    new Item { NodeId = "ns=2;s=ScanOK", Name = "BarcodeScanningOK", ClientHandle = 2 },
                } } }
            };
            var session = new OpcuaSession(new OpcuaConfig(server), server, "Machine");
            ZJTests.Connect(session);
            var config = new Dictionary<string, string> { { "connstring", cs }, { "DBIP", "127.0.0.1" } };
            new FoolProofing(config, server, session, new BucketStock(cs), new ScaleEx[0], new AsyncObservableCollection<BucketStockModel>()).InitLoadBarcodeScan();

            using (TcpClient module = listener.AcceptTcpClient())
            {
                IOpcuaGroup plc = session.CreateGroup(new Group { Name = "PLC", Items = new List<Item>() });
                Func<string, object> node = id => ZJTests.Read(plc, new Item { NodeId = "ns=2;s=" + id, ClientHandle = 1 }).Single().Value;
                module.GetStream().Write(Encoding.ASCII.GetBytes("GOOD\r"), 0, 5);
                Assert.True(SpinWait.SpinUntil(() => Equals(node("BucketNo"), 5), 10000));
                Assert.Equal(true, node("ScanOK"));

                Thread.Sleep(500);
                module.GetStream().Write(Encoding.ASCII.GetBytes("NONE\r"), 0, 5);
                Assert.True(SpinWait.SpinUntil(() => Equals(node("BucketNo"), 91), 10000));
            }
            listener.Stop();
        }
    }
}
