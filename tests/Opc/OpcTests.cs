using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Handshake;
using Xunit;

namespace Tests.Opc
{
    /// <summary>
    /// The ZJ back end (Server.CommType 0) on device 1 of the shipped SubView.xml: nodes 1-4 Boolean,
    /// 5 Int16, 6 Int32, on the simulated board driver.
    /// </summary>
    public class ZJTests : IDisposable
    {
        private readonly Server server = new Server { Name = "PLC1", DeviceNo = 1, CommType = 0 };
        private readonly ZJConfig config;
        private readonly ZJSession session;

        public ZJTests()
        {
            config = new ZJConfig(server);
            session = new ZJSession(config, server);
            Connect(session);
        }

        public void Dispose()
        {
            session.Dispose();
            config.Dispose();
        }

        internal static Item Node(object nodeId, int handle, object value = null) =>
            new Item { NodeId = nodeId.ToString(), ClientHandle = handle, ServerHandle = handle, Value = value };

        internal static Item[] Write(IOpcuaGroup group, params Item[] items)
        {
            var done = new TaskCompletionSource<Item[]>();
            group.AsyncWriteComplete += (values, handle) => done.TrySetResult(values);
            group.AsyncWrite(items, 1);
            Assert.True(done.Task.Wait(5000));
            return done.Task.Result;
        }

        internal static Item[] Read(IOpcuaGroup group, params Item[] items)
        {
            var done = new TaskCompletionSource<Item[]>();
            group.AsyncReadComplete += (values, handle) => done.TrySetResult(values);
            group.AsyncRead(items, 1);
            Assert.True(done.Task.Wait(5000));
            return done.Task.Result;
        }

        internal static void Connect(IOpcuaSession session)
        {
            var connected = new TaskCompletionSource<bool>();
            session.ConnectComplete += status => connected.TrySetResult(status);
            session.Create();
            Assert.True(connected.Task.Wait(5000) && connected.Task.Result);
        }

        [Fact]
        public void GroupWriteThenReadRoundTripsTheValue()
        {
            IOpcuaGroup group = session.CreateGroup(new List<Item> { Node(5, 1) }, "Weigh");
            Assert.Equal("GOOD", Write(group, Node(5, 1, (short)123)).Single().StatusCode);
            Item read = Read(group, Node(5, 1)).Single();
            Assert.Equal("GOOD", read.StatusCode);
            Assert.Equal((short)123, read.Value);
        }

        [Fact]
        public void WriteOfAnotherTypeReportsDataTypeError()
        {
            Item result = Write(session.CreateGroup(), Node(5, 1, 123)).Single();
            Assert.False(result.ResultID);
            Assert.Equal("DataTypeError", result.StatusCode);
        }

        [Fact]
        public void SubscriptionReportsAChangedNode()
        {
            var changed = new ManualResetEventSlim();
            new ZJSubscription(session, new List<Item> { Node(6, 7) }, "RealTime", (values, handle) =>
            {
                if (values.Any(v => v.ClientHandle == 7 && Equals(v.Value, 42))) changed.Set();
            });
            Write(session.CreateGroup(), Node(6, 7, 42));
            Assert.True(changed.Wait(5000));
        }

        [Fact]
        public void PCRequestHandshakeRunsItsCycleToDeviceActionComplete()
        {
            var handshake = new ZJPCRequestHandshake(session, Enumerable.Range(1, 4).Select(n => Node(n, n)).ToList(), "Run");
            var complete = new ManualResetEventSlim();
            handshake.DeviceActionComplete += (args, handle) => { if (Equals(handle, "run-1")) complete.Set(); };
            IOpcuaGroup plc = session.CreateGroup();
            new ZJSubscription(session, Enumerable.Range(1, 4).Select(n => Node(n, n)).ToList(), "Handshake", (values, handle) =>
            {
                HandshakeValue hv = handshake.handshakeValue;
                foreach (Item v in values)
                {
                    if (v.ClientHandle == 1) hv.Start = (bool)v.Value;
                    if (v.ClientHandle == 2) hv.Request = (bool)v.Value;
                    if (v.ClientHandle == 3) hv.Receive = (bool)v.Value;
                    if (v.ClientHandle == 4) hv.Complete = (bool)v.Value;
                }
                // The PLC: Receive and Complete follow Request while Start is ON.
                if (hv.Start && hv.Request != hv.Receive)
                    plc.AsyncWrite(new[] { Node(3, 3, hv.Request), Node(4, 4, hv.Request) }, 0);
            });
            handshake.DeviceAction("run-1");
            Assert.True(complete.Wait(10000));
            handshake.Dispose();
        }

        [Fact]
        public void EachFlagReportsItsChangeUnderItsOwnIndex()
        {
            var hv = new HandshakeValue();
            var indices = new List<int>();
            hv.ValueChange += (index, value) => indices.Add(index);
            hv.Start = true;
            hv.SinglePoint = true;
            Assert.Equal(new[] { 1, 5 }, indices);
        }
    }

    /// <summary>
    /// The OPC UA back end on the SDK stand-in (an in-memory server per endpoint URL).
    /// </summary>
    public class OpcuaTests : IDisposable
    {
        private readonly OpcuaSession session;

        public OpcuaTests()
        {
            var server = new Server { Name = "PLC", url = "opc.tcp://127.0.0.1:4840", CommType = 1 };
            session = new OpcuaSession(new OpcuaConfig(server), server, "Formula");
            ZJTests.Connect(session);
        }

        public void Dispose()
        {
            session.Dispose();
        }

        [Fact]
        public void SessionGroupWritesThenReadsAValue()
        {
            IOpcuaGroup group = session.CreateGroup(new Group { Name = "Formula", Items = new List<Item>() });
            Assert.True(ZJTests.Write(group, ZJTests.Node("ns=2;s=PLC.Weight", 1, 12.5f)).Single().ResultID);
            Item read = ZJTests.Read(group, ZJTests.Node("ns=2;s=PLC.Weight", 1)).Single();
            Assert.Equal("GOOD", read.StatusCode);
            Assert.Equal(12.5f, read.Value);
        }

        [Fact]
        public void SubscriptionReportsAChangedValue()
        {
            var changed = new ManualResetEventSlim();
            IOpcuaGroup group = session.CreateGroup();
            ZJTests.Write(group, ZJTests.Node("ns=2;s=PLC.Alarm", 3, false));
            new OpcuaSubscription(session, new List<Item> { ZJTests.Node("ns=2;s=PLC.Alarm", 3) }, "Alarm", (values, handle) =>
            {
                if (values.Any(v => v.ClientHandle == 3 && Equals(v.Value, true))) changed.Set();
            });
            ZJTests.Write(group, ZJTests.Node("ns=2;s=PLC.Alarm", 3, true));
            Assert.True(changed.Wait(5000));
        }
    }
}
