// Stand-in for the ICMQTT client wrapper (not served): a small MQTT 3.1.1 client over TcpClient.
// The constructor connects in the background and keeps reconnecting (every 3 s); it subscribes to the
// given topic (QoS 0) and raises MessageReceived with each payload (UTF-8) on its reader thread.
// Publish sends QoS 0 (the only level the callers use); it is dropped while not connected.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ICMQTT
{
    public class ClientOptions
    {
        public string clientId { get; set; }
        public string IP { get; set; }
        public int port { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
    }

    public class ICClient
    {
        public delegate void DisconnectedEventHandler();
        public delegate void AsyncCompleteEventHandler(string payload);
        public event DisconnectedEventHandler Connected;
        public event DisconnectedEventHandler Disconnected;
        public event AsyncCompleteEventHandler MessageReceived;

        const int KeepAlive = 60;
        readonly ClientOptions options;
        readonly string subscribeTopic;
        readonly object writeLock = new object();
        NetworkStream stream;
        volatile bool online;
        Timer pingTimer;

        public ICClient(ClientOptions options) : this(options, null) { }

        public ICClient(ClientOptions options, string subscribeTopic)
        {
            this.options = options;
            this.subscribeTopic = subscribeTopic;
            new Thread(Run) { IsBackground = true, Name = "ICMQTT " + options.clientId }.Start();
        }

        public void Publish(string topic, string msg)
        {
            Publish(topic, msg, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
        }

        public void Publish(string topic, string msg, MQTTnet.Protocol.MqttQualityOfServiceLevel qos)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, topic);
            byte[] payload = Encoding.UTF8.GetBytes(msg ?? "");
            body.Write(payload, 0, payload.Length);
            Send(0x30, body);
        }

        void Run()
        {
            while (true)
            {
                TcpClient tcp = new TcpClient();
                try
                {
                    tcp.Connect(options.IP, options.port);
                    stream = tcp.GetStream();
                    Connect();
                    if (Read(out byte[] ack) >> 4 != 2 || ack[1] != 0)
                        throw new IOException("MQTT connection refused");
                    online = true;
                    pingTimer = new Timer(_ => Send(0xC0, new MemoryStream()), null, KeepAlive * 500, KeepAlive * 500);
                    if (!string.IsNullOrEmpty(subscribeTopic))
                    {
                        MemoryStream sub = new MemoryStream();
                        sub.WriteByte(0); sub.WriteByte(1);
                        WriteString(sub, subscribeTopic);
                        sub.WriteByte(0);
                        Send(0x82, sub);
                    }
                    Connected?.Invoke();
                    while (true)
                    {
                        int header = Read(out byte[] body);
                        if (header >> 4 != 3) continue;
                        int topicLen = (body[0] << 8) | body[1];
                        int start = 2 + topicLen + (((header >> 1) & 3) > 0 ? 2 : 0);
                        MessageReceived?.Invoke(Encoding.UTF8.GetString(body, start, body.Length - start));
                    }
                }
                catch (Exception)
                {
                }
                online = false;
                pingTimer?.Dispose();
                tcp.Close();
                Disconnected?.Invoke();
                Thread.Sleep(3000);
            }
        }

        void Connect()
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, "MQTT");
            bool user = !string.IsNullOrEmpty(options.uid), pass = user && !string.IsNullOrEmpty(options.pwd);
            body.WriteByte(4);
            body.WriteByte((byte)(0x02 | (user ? 0x80 : 0) | (pass ? 0x40 : 0)));
            body.WriteByte(KeepAlive >> 8); body.WriteByte(KeepAlive & 0xFF);
            WriteString(body, options.clientId ?? Guid.NewGuid().ToString());
            if (user) WriteString(body, options.uid);
            if (pass) WriteString(body, options.pwd);
            Write(0x10, body);
        }

        void Send(byte header, MemoryStream body)
        {
            if (online) Write(header, body);
        }

        void Write(byte header, MemoryStream body)
        {
            MemoryStream packet = new MemoryStream();
            packet.WriteByte(header);
            long len = body.Length;
            do
            {
                byte b = (byte)(len % 128);
                len /= 128;
                packet.WriteByte((byte)(len > 0 ? b | 0x80 : b));
            } while (len > 0);
            body.WriteTo(packet);
            try
            {
                lock (writeLock) packet.WriteTo(stream);
            }
            catch (Exception)
            {
            }
        }

        int Read(out byte[] body)
        {
            int header = ReadByte();
            int len = 0, mul = 1, b;
            do
            {
                b = ReadByte();
                len += (b & 0x7F) * mul;
                mul *= 128;
            } while ((b & 0x80) != 0);
            body = new byte[len];
            for (int got = 0; got < len;)
            {
                int n = stream.Read(body, got, len - got);
                if (n <= 0) throw new IOException("MQTT connection closed");
                got += n;
            }
            return header;
        }

        int ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("MQTT connection closed");
            return b;
        }

        static void WriteString(Stream s, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            s.WriteByte((byte)(bytes.Length >> 8));
            s.WriteByte((byte)(bytes.Length & 0xFF));
            s.Write(bytes, 0, bytes.Length);
        }
    }
}
