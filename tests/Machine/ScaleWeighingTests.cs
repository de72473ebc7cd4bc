using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Tests.Db;
using Tests.Opc;
using Xunit;

namespace Tests.Machine
{
    /// <summary>A host scale on the OPC UA back end: the PLC's data-upload handshake makes it read the weights and record them.</summary>
    [Collection("Db")]
    public class ScaleWeighingTests
    {
        private static Item Node(string id, int client, int server = 0, string name = null, int bytes = 0) =>
            new Item { NodeId = "ns=2;s=" + id, ClientHandle = client, ServerHandle = server, Name = name, Byte = bytes };

        [Fact]
        public void DataUploadRecordsTheInt16WeightOfEachMaterial()
        {
            string[] flags = { "Start", "Request", "Receive", "Complete" };
            var server = new Server
            {
                Name = "HostScale", CommType = 1, url = "opc.tcp://127.0.0.1:4840/" + Guid.NewGuid().ToString("N"),
                Groups = new List<Group>
                {
                    new Group { Name = "RealTime", Items = flags.Select((f, i) => Node("Upload." + f, 301 + i)).ToList() },
                    new Group { Name = "DataUpload", Items = flags.Select((f, i) => Node("Upload." + f, i + 1, i + 1)).ToList() },
                    new Group { Name = "ConduitWeighing", Items = new List<Item> { Node("Weight1", 1, 1, "Weight", 1) } },
                }
            };
            var plc = new OpcuaSession(new OpcuaConfig(server), server, "PLC");
            ZJTests.Connect(plc);
            IOpcuaGroup plcGroup = plc.CreateGroup(new Group { Name = "PLC", Items = new List<Item>() });
            ZJTests.Write(plcGroup, flags.Select((f, i) => Node("Upload." + f, i + 1)).Select(n => { n.Value = false; return n; })
                .Concat(new[] { new Item { NodeId = "ns=2;s=Weight1", ClientHandle = 9, Value = (short)1234 } }).ToArray());

            string cs = Catalog.Fresh();
            var scale = new ScalePCEx(new WorkOrderModel(), new Dictionary<string, string> { { "connstring", cs }, { "DBIP", "127.0.0.1" } },
                new ScaleAttribute { ScaleType = ScaleTypeEnum.HostScale, DecimalDigit = 1 }, new OpcuaConfig(server), server);
            var material = new FormulaDetailModel { WorkOrderNo = "WO-T1", Sequence = 1, MaterialNo = "M-01", ChannelNo = 2 };
            scale.MeasuringSection = new SectionFormulaModel { WorkOrderNo = "WO-T1", CurrentBatch = 1, Section = 1, FormulaDetailModels = new List<FormulaDetailModel> { material } };

            Thread.Sleep(1000);
            ZJTests.Write(plcGroup, new Item { NodeId = "ns=2;s=Upload.Start", ClientHandle = 1, Value = true }, new Item { NodeId = "ns=2;s=Upload.Request", ClientHandle = 2, Value = true });
            var db = new dbHelper.DB(cs);
            Assert.True(SpinWait.SpinUntil(() => db.ExecuteDataTable("select * from t_MFG_WeighingRecord").Rows.Count > 0, 15000));
            var row = db.ExecuteDataTable("select WorkOrderNo,MaterialNo,WeighingValue from t_MFG_WeighingRecord where IsValid=1").Rows[0];
            Assert.Equal("WO-T1", row["WorkOrderNo"]);
            Assert.Equal("M-01", row["MaterialNo"]);
            Assert.Equal(123.4, Convert.ToDouble(row["WeighingValue"]), 3);
        }
        [Fact]
        public void DataUploadKeepsTheRecordWhenTheHighSpeedTimeHasADecimal()
        {
            string[] flags = { "Start", "Request", "Receive", "Complete" };
            var highSpeed = Node("HighSpeed1", 2, 1, "HighSpeed", 1);
            highSpeed.DecimalDigit = 1;
            var server = new Server
            {
                Name = "HostScale", CommType = 1, url = "opc.tcp://127.0.0.1:4840/" + Guid.NewGuid().ToString("N"),
                Groups = new List<Group>
                {
                    new Group { Name = "RealTime", Items = flags.Select((f, i) => Node("Upload." + f, 301 + i)).ToList() },
                    new Group { Name = "DataUpload", Items = flags.Select((f, i) => Node("Upload." + f, i + 1, i + 1)).ToList() },
                    new Group { Name = "ConduitWeighing", Items = new List<Item> { Node("Weight1", 1, 1, "Weight", 1), highSpeed } },
                }
            };
            var plc = new OpcuaSession(new OpcuaConfig(server), server, "PLC");
            ZJTests.Connect(plc);
            IOpcuaGroup plcGroup = plc.CreateGroup(new Group { Name = "PLC", Items = new List<Item>() });
            ZJTests.Write(plcGroup, flags.Select((f, i) => Node("Upload." + f, i + 1)).Select(n => { n.Value = false; return n; })
                .Concat(new[] { new Item { NodeId = "ns=2;s=Weight1", ClientHandle = 9, Value = (short)1234 }, new Item { NodeId = "ns=2;s=HighSpeed1", ClientHandle = 10, Value = (short)125 } }).ToArray());

            string cs = Catalog.Fresh();
            var scale = new ScalePCEx(new WorkOrderModel(), new Dictionary<string, string> { { "connstring", cs }, { "DBIP", "127.0.0.1" } },
                new ScaleAttribute { ScaleType = ScaleTypeEnum.HostScale, DecimalDigit = 1 }, new OpcuaConfig(server), server);
            var material = new FormulaDetailModel { WorkOrderNo = "WO-T2", Sequence = 1, MaterialNo = "M-01", ChannelNo = 2 };
            scale.MeasuringSection = new SectionFormulaModel { WorkOrderNo = "WO-T2", CurrentBatch = 1, Section = 1, FormulaDetailModels = new List<FormulaDetailModel> { material } };

            Thread.Sleep(1000);
            ZJTests.Write(plcGroup, new Item { NodeId = "ns=2;s=Upload.Start", ClientHandle = 1, Value = true }, new Item { NodeId = "ns=2;s=Upload.Request", ClientHandle = 2, Value = true });
            var db = new dbHelper.DB(cs);
            // 12.5 s (125 with one decimal) is stored as 12 s; the weighing record must not be lost
            Assert.True(SpinWait.SpinUntil(() => db.ExecuteDataTable("select * from t_MFG_WeighingRecord").Rows.Count > 0, 15000));
            Assert.Equal(12, Convert.ToInt32(db.ExecuteDataTable("select HighSpeedTime from t_MFG_WeighingRecord where IsValid=1").Rows[0][0]));
        }
    }
}
