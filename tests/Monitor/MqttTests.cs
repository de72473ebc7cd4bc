using System;
using System.Threading;
using ICMQTT;
using Xunit;

namespace Tests.Monitor
{
    public class MqttTests
    {
        static ClientOptions Local() => new ClientOptions { clientId = Guid.NewGuid().ToString(), IP = "127.0.0.1", port = 1883, uid = "monitor", pwd = "monitor" };

        [Fact]
        public void PayloadPublishedReachesTheSubscriberThroughTheBroker()
        {
            string topic = "monitor/json/M/" + Guid.NewGuid().ToString("N") + "/MixerState";
            string got = null;
            var received = new ManualResetEventSlim();
            var subscriber = new ICClient(Local(), topic);
            subscriber.MessageReceived += payload => { got = payload; received.Set(); };
            var publisher = new ICClient(Local());
            for (int i = 0; i < 50 && !received.IsSet; i++)
            {
                publisher.Publish(topic, "{\"FeedingDoor\":true,\"重量\":1}", MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
                received.Wait(200);
            }
            Assert.Equal("{\"FeedingDoor\":true,\"重量\":1}", got);
        }
    }
}
