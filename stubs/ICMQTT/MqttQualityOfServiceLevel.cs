// Stand-in for MQTTnet.Protocol.MqttQualityOfServiceLevel of the MQTTnet package (MQTTnet ships net8+ only, not usable on net48).
namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0,
        AtLeastOnce = 1,
        ExactlyOnce = 2
    }
}
