using System.Collections.Generic;
using System.Threading;
using RedisService.Redis;
using Xunit;

namespace Tests.Leaf
{
    /// <summary>Needs redis-server on 127.0.0.1:6379 (tests/run.sh starts it).</summary>
    public class RedisServerTests
    {
        [Fact]
        public void ConnectsThenStoresHashesAndStrings()
        {
            var redis = new RedisServer("127.0.0.1:6379", 2);
            var connected = new ManualResetEventSlim();
            redis.ConnectComplete += ok => { if (ok) connected.Set(); };
            redis.Connect();
            Assert.True(connected.Wait(15000));
            Assert.True(redis.IsConnect());

            Assert.True(redis.UpdateHashValue(2, "Scale:T1", new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Weight", "12.5"),
                new KeyValuePair<string, string>("State", "Run")
            }));
            var hash = redis.GetHashValue(2, "Scale:T1");
            Assert.Equal("12.5", hash["Weight"]);
            Assert.Equal("Run", hash["State"]);

            redis.UpdateStringValue(1, "Line:1:WorkOrder", "WO-001");
            Assert.Equal("WO-001", redis.GetStringValue(1, "Line:1:WorkOrder"));
        }
    }
}
