using System;
using System.Collections.Generic;
using System.Threading;
using ControllerLib.Business.Component;
using ControllerLib.Business.Scales;
using RedisService.DeviceItem;
using Xunit;

namespace Tests.Machine
{
    /// <summary>Shared-pipeline arbitration of two stations through Redis (tests/run.sh starts redis-server).</summary>
    public class ScaleChannelTests
    {
        private static readonly string run = Guid.NewGuid().ToString("N") + ":";

        private static DeviceService Area()
        {
            var items = new List<Item>();
            foreach (string name in new[] { "Scale_1", "Scale_2", "Scale_3", "SystemRun", "RedisOKItem" })
                items.Add(new Item { Name = name, Key = run + name });
            return new DeviceService { IP = "127.0.0.1", Groups = new List<Group> { new Group { Num = 1, Items = items } } };
        }

        [Fact]
        public void OneStationSeesTheBucketChannelTheOtherHolds()
        {
            MachineAttribute.MachineID = 1;
            var a = new ScaleChannel(null, Area());
            var b = new ScaleChannel(null, Area());
            string channel = null;
            // the stations connect in the background: repeat the claim until the other one sees it
            Assert.True(SpinWait.SpinUntil(() => a.SetScaleBucketStatus("7", 2, 1) && b.GetScaleBucketStatus(2, out channel) == 1, 15000));
            Assert.Equal("7", channel);

            Assert.True(b.ClearScaleBucketStatus(2));
            Assert.Equal(0, a.GetScaleBucketStatus(2, out channel));
            Assert.Equal("", channel);
        }
    }
}
