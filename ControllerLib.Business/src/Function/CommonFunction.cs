/*
 * Checks whether a networked device can be reached, either by opening a TCP connection within a
 * time limit or by sending a single ICMP echo. Both methods are static and keep no state between
 * calls.
 */
using System;
using System.Text;
using Common;

namespace ControllerLib.Business.Function
{
    public class CommonFunction
    {

        /// <summary>
        /// 检查PC能否连通
        /// </summary>
        public static bool TestConnection(string host, int port, int millisecondsTimeout)
        {
            System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
            try
            {
                // BeginConnect starts the attempt and WaitOne blocks for at most
                // millisecondsTimeout. The result is whatever Connected reports at that moment, so
                // a connection that completes later counts as false.
                var ar = client.BeginConnect(host, port, null, null);
                ar.AsyncWaitHandle.WaitOne(millisecondsTimeout);

                return client.Connected;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The client is closed whether or not the connection succeeded, so the check
                // leaves no socket open.
                client.Close();
            }
        }

        /// <summary>
        /// 连接PC板卡
        /// </summary>
        /// <param name="PCIP">PC板卡IP</param>
        /// <returns></returns>
        public static bool GetIPLinkState(string PCIP)
        {
            try
            {
                // An empty or whitespace address returns false without sending anything.
                if (!string.IsNullOrWhiteSpace(PCIP))
                {
                    //创建一个ping对象
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                    System.Net.NetworkInformation.PingOptions pingOption = new System.Net.NetworkInformation.PingOptions();

                    //设置值大小
                    pingOption.DontFragment = true;

                    //待ping的设备的自定义字符串
                    string testStr = "Test Data! Test Data! Test Data!";
                    //待ping的设备的自定义字符串转换字节数组
                    byte[] sendBytes = System.Text.Encoding.ASCII.GetBytes(testStr);

                    //设置值超时时间 毫秒
                    int timeout = 500;

                    //接收ping返回结果
                    System.Net.NetworkInformation.PingReply pingReply = ping.Send(PCIP, timeout, sendBytes, pingOption);

                    // Only a Success status counts as reachable. Timeouts, other statuses and any
                    // exception thrown by Send all give false.
                    bool flag = pingReply.Status == System.Net.NetworkInformation.IPStatus.Success;
                    return flag;
                    }

                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

    }

    public class CheckZeroSucceed
    {
    }
}
