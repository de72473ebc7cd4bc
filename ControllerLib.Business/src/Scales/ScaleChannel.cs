/*
 * Connects one controller to an area PC's Redis store and watches that link. The constructor
 * resolves named items from device group 1, connects, and on ConnectComplete starts a polling
 * thread. Once a second that thread pings the Redis host and reads a heartbeat key, which sets
 * SystemState.AreaLinkOk and SystemState.AreaOk; each heartbeat read as 1 is answered by writing 0
 * back. Separately, callers read, write and clear a per-scale hash holding BucketStatus and
 * BucketChannel for scales 1 to 3. These hashes live in the database numbered by
 * MachineAttribute.MachineID. The three bucket methods catch their own exceptions and return 0, an
 * empty string or false instead of throwing.
 */
using Common;
using RedisService.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

namespace ControllerLib.Business.Scales
{
    public class ScaleChannel
    {
        private RedisServer RedisServer;
        /// <summary>
        /// These items are looked up by name in the constructor. A name that is absent from group 1
        /// leaves its field null, so reading its Key later throws inside the calling method's try
        /// block; that call then logs the error and returns its default.
        /// </summary>
        private  RedisService.DeviceItem.Item Scale_1_Item;
        private RedisService.DeviceItem.Item Scale_2_Item;
        private RedisService.DeviceItem.Item Scale_3_Item;
        private RedisService.DeviceItem.Item RunStatus_Item;
        private ControllerLib.Business.Component.SystemState SystemState;
        private RedisService.DeviceItem.Item RedisOKItem;///區域PC的狀態點

        public RedisService.DeviceItem.DeviceService RedisServices { get; }
        private Thread threadControl;////線程
        /// <summary>
        /// Counts consecutive heartbeat reads that were not 1. RedisDBError uses it to decide when
        /// AreaOk turns false.
        /// </summary>
        private int AreaErrorNum = 0;
        public ScaleChannel(ControllerLib.Business.Component.SystemState SystemState , RedisService.DeviceItem.DeviceService RedisServices)
        {
            try
            {
                this.SystemState = SystemState;
                this.RedisServices = RedisServices;
                // If no group has Num 1, obj is null and the next line throws. The catch logs it
                // and leaves the instance with no items and no RedisServer, so every bucket method
                // then returns its default.
                var obj = RedisServices.Groups.Where(nn => nn.Num == 1).FirstOrDefault();
                Scale_1_Item = obj.Items.Where(n => n.Name == "Scale_1").FirstOrDefault();
                Scale_2_Item = obj.Items.Where(n => n.Name == "Scale_2").FirstOrDefault();
                Scale_3_Item = obj.Items.Where(n => n.Name == "Scale_3").FirstOrDefault();
                RunStatus_Item = obj.Items.Where(n => n.Name == "SystemRun").FirstOrDefault();
                RedisOKItem = obj.Items.Where(n => n.Name == "RedisOKItem").FirstOrDefault();
                RedisServer = new RedisServer(RedisServices.IP, Component.MachineAttribute.MachineID, false);
                // The handler is attached before Connect, so a completion raised during Connect is
                // not missed.
                RedisServer.ConnectComplete += RedisServer_ConnectComplete;
                RedisServer.Connect();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }

        }

        /// <summary>
        /// A new polling thread is started each time ConnectComplete is raised, whatever Status
        /// holds. While the connection is down, RedisDBError reports AreaOk false.
        /// </summary>
        private void RedisServer_ConnectComplete(bool Status)
        {
            try
            {
                threadControl = new Thread(new ParameterizedThreadStart(ControlThread));
                threadControl.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }
        }
        /// <summary>
        /// Returns the BucketStatus of scale 1, 2 or 3 and passes BucketChannel back through the
        /// out parameter. An unknown ScaleType, a lost connection or an exception gives 0 and an
        /// empty channel. A missing or non-integer BucketStatus gives 0, but the channel is still
        /// returned if it is present.
        /// </summary>
        public int GetScaleBucketStatus(int ScaleType, out string BucketChannel)
        {
            int ret = 0;
            try
            {
                BucketChannel = "";
                // MachineID is used as the Redis database index, so the server's MaxDbIndex must
                // reach it; otherwise nothing is read and 0 is returned.
                if (RedisServer != null && RedisServer.IsConnect() == true && RedisServer.MaxDbIndex >= Component.MachineAttribute.MachineID)
                {
                    Dictionary<string, string> obj;
                    switch (ScaleType)
                    {
                        case 1:
                            obj = RedisServer.GetHashValue(Component.MachineAttribute.MachineID, Scale_1_Item.Key);
                            break;
                        case 2:
                            obj = RedisServer.GetHashValue(Component.MachineAttribute.MachineID, Scale_2_Item.Key);
                            break;
                        case 3:
                            obj = RedisServer.GetHashValue(Component.MachineAttribute.MachineID, Scale_3_Item.Key);
                            break;
                        default:
                            obj = null;
                            break;
                    }
                    // For example, scale 2 holding BucketStatus "3" and BucketChannel "A" returns
                    // 3 with "A". If BucketStatus holds "x" instead, the method returns 0 but
                    // still passes back "A".
                    if (obj != null && obj.ContainsKey("BucketStatus"))
                    {
                        int value;
                        if (int.TryParse(obj["BucketStatus"], out value))
                        {
                            ret = value;
                        }
                    }
                    if (obj != null && obj.ContainsKey("BucketChannel"))
                    {
                        BucketChannel = obj["BucketChannel"];
                    }
                }

            }
            catch (Exception ex)
            {
                BucketChannel = "";
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }
            return ret;
        }
        /// <summary>
        /// Writes the channel and status into the hash of scale 1, 2 or 3 and returns true once
        /// UpdateHashValue returns. An unknown ScaleType, no connection or an exception returns
        /// false.
        /// </summary>
        public bool SetScaleBucketStatus(String BucketChannel , int ScaleType, int BucketStatus)
        {
            bool ret = false;
            try
            {
                if (RedisServer != null && RedisServer.IsConnect() == true && RedisServer.MaxDbIndex >= Component.MachineAttribute.MachineID)
                {
                    List<KeyValuePair<string, string>> obj;
                    switch (ScaleType)
                    {
                        case 1:
                            obj = new List<KeyValuePair<string, string>>();
                            // A status of 0 or less adds no fields, so UpdateHashValue receives an
                            // empty list and the method still returns true. Explicit empty values
                            // are written only by ClearScaleBucketStatus.
                            if (BucketStatus > 0)
                            {
                                obj.Add(new KeyValuePair<string, string>("BucketChannel", BucketChannel));
                                obj.Add(new KeyValuePair<string, string>("BucketStatus", BucketStatus.ToString()));
                            }
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_1_Item.Key, obj);
                            ret = true;
                            break;
                        case 2:
                            obj = new List<KeyValuePair<string, string>>();
                            if (BucketStatus > 0)
                            {
                                obj.Add(new KeyValuePair<string, string>("BucketChannel", BucketChannel));
                                obj.Add(new KeyValuePair<string, string>("BucketStatus", BucketStatus.ToString()));
                            }
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_2_Item.Key, obj);
                            ret = true;
                            break;
                        case 3:
                            obj = new List<KeyValuePair<string, string>>();
                            if (BucketStatus > 0)
                            {
                                obj.Add(new KeyValuePair<string, string>("BucketChannel", BucketChannel));
                                obj.Add(new KeyValuePair<string, string>("BucketStatus", BucketStatus.ToString()));
                            }
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_3_Item.Key, obj);
                            ret = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }
            return ret;
        }
        /// <summary>
        /// Writes BucketChannel "" and BucketStatus "0", so a later GetScaleBucketStatus for that
        /// scale returns 0 with an empty channel. An unknown ScaleType writes nothing and returns
        /// false.
        /// </summary>
        public bool ClearScaleBucketStatus(int ScaleType)
        {
            bool ret = false;
            try
            {
                if (RedisServer != null && RedisServer.IsConnect() == true && RedisServer.MaxDbIndex >= Component.MachineAttribute.MachineID)
                {
                    List<KeyValuePair<string, string>> obj;
                    switch (ScaleType)
                    {
                        case 1:
                            obj = new List<KeyValuePair<string, string>>();
                            obj.Add(new KeyValuePair<string, string>("BucketChannel", ""));
                            obj.Add(new KeyValuePair<string, string>("BucketStatus", "0"));
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_1_Item.Key, obj);
                            ret = true;
                            break;
                        case 2:
                            obj = new List<KeyValuePair<string, string>>();
                            obj.Add(new KeyValuePair<string, string>("BucketChannel", ""));
                            obj.Add(new KeyValuePair<string, string>("BucketStatus", "0"));
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_2_Item.Key, obj);
                            ret = true;
                            break;
                        case 3:
                            obj = new List<KeyValuePair<string, string>>();
                            obj.Add(new KeyValuePair<string, string>("BucketChannel", ""));
                            obj.Add(new KeyValuePair<string, string>("BucketStatus", "0"));
                            RedisServer.UpdateHashValue(Component.MachineAttribute.MachineID, Scale_3_Item.Key, obj);
                            ret = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }
            return ret;
        }
        #region threadControl
        /// <summary>
        /// Calls RedisDBError about once a second, plus the ping time. The inner catch stops one
        /// failing pass from ending the loop, so the outer catch only logs exceptions raised
        /// outside it, such as an interrupted Sleep.
        /// </summary>
        private void ControlThread(object obj)
        {
            try
            {
                while (true)
                {
                    try
                    {
                        RedisDBError();
                    }
                    catch { }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NetRsDevice);
            }
        }

        #region 連區域PC Redis(02)
        /// <summary>
        /// Sets AreaLinkOk from a ping to the Redis host, and AreaOk from the RedisOKItem key. A
        /// failed ping, a dropped connection, a blank key or any exception clears AreaOk at once
        /// and resets the miss counter.
        /// </summary>
        private void RedisDBError()
        {
            try
            {
                bool value = GetIPLinkState(RedisServices.IP);
                SystemState.AreaLinkOk = value;///網路是否斷
                if (SystemState.AreaLinkOk)
                {
                    bool value1 = RedisServer.IsConnect();
                    if (value1)
                    {
                        string okValue = RedisServer.GetStringValue(Component.MachineAttribute.MachineID, RedisOKItem.Key);
                        if (!string.IsNullOrWhiteSpace(okValue))
                        {
                            switch (okValue)
                            {
                                case "1":
                                    AreaErrorNum = 0;
                                    SystemState.AreaOk = true;
                                    // Writing 0 back acknowledges the heartbeat, so the next 1
                                    // shows the key was set again after this read.
                                    RedisServer.UpdateStringValue(Component.MachineAttribute.MachineID, RedisOKItem.Key, "0");
                                    break;
                                default:
                                    // Starting from a counter of 0, four reads in a row that are
                                    // not 1 keep AreaOk true while the counter climbs to 4. The
                                    // fifth read sets AreaOk false, and it stays false, with the
                                    // counter held at 4, until a 1 is read.
                                    if (AreaErrorNum <= 3)
                                    {
                                        AreaErrorNum++;
                                        SystemState.AreaOk = true;
                                    }
                                    else
                                    {
                                        SystemState.AreaOk = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            AreaErrorNum = 0;
                            SystemState.AreaOk = false;
                        }
                    }
                    else
                    {
                        AreaErrorNum = 0;
                        SystemState.AreaOk = false;
                    }
                }
                else
                {
                    AreaErrorNum = 0;
                    SystemState.AreaOk = false;
                }
            }
            catch
            {
                AreaErrorNum = 0;
                SystemState.AreaOk = false;
            }
        }
        #endregion
        #endregion
        #region Ping液灌IP
        /// <summary>
        /// Returns true only when a single echo to PCIP succeeds within 500 ms. A blank address
        /// returns false without sending anything, and any exception, such as an unresolvable host
        /// name, also returns false.
        /// </summary>
        private bool GetIPLinkState(string PCIP)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PCIP))
                {
                    using (Ping pingSend = new Ping())
                    {
                    PingOptions po2 = new PingOptions();
                    po2.DontFragment = true;
                    // The payload is the 32 ASCII bytes of this text. Only the reply status
                    // decides the result, not the reply's content.
                    string data = "Test Data! Test Data! Test Data!";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);
                    int timeout = 500;
                    PingReply pr = pingSend.Send(PCIP, timeout, buffer, po2);
                    if (pr.Status == IPStatus.Success)
                        return true;
                    else
                        return false;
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
        #endregion
    }
}
