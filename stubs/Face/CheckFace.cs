// Stand-in for the face-recognition device client (FaceLoginFunc.CheckFace): no face device here.
// It listens on the given UDP port of this machine and raises ReceiveMsg with each datagram's
// text ("faceNo|userNo": the face number recognised, which CheckFaceIfMatch compares with the
// user's FaceNo, and the user), which is what EquipmentLogin reads from the device.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FaceLoginFunc
{
    public delegate void ReceiveMsgHandler(string msg);

    public class CheckFace
    {
        private readonly UdpClient udp;

        public event ReceiveMsgHandler ReceiveMsg;

        public CheckFace(string ip, int port)
        {
            udp = new UdpClient(new IPEndPoint(string.IsNullOrEmpty(ip) ? IPAddress.Loopback : IPAddress.Parse(ip), port));
            udp.BeginReceive(OnReceive, null);
        }

        private void OnReceive(IAsyncResult ar)
        {
            IPEndPoint from = null;
            byte[] data;
            try { data = udp.EndReceive(ar, ref from); } catch (ObjectDisposedException) { return; }
            ReceiveMsg?.Invoke(Encoding.UTF8.GetString(data));
            udp.BeginReceive(OnReceive, null);
        }
    }
}
