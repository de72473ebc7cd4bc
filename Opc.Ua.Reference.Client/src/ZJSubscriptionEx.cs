/*
 * Mirrors a requested list of points onto a field device's cached node table and hands changed
 * values to a data-change callback. ZJSubscriptionEx matches the requested items against the
 * device's sub items and system items once, at construction. A background thread then polls the
 * matched nodes every scan interval. Data nodes are reported when their cached value changes, and
 * node ids from 65501 up get a boolean computed from how long their timestamp has gone without an
 * update. ZJSubscriptionbak instead opens a TCP connection, sends one request listing the numeric
 * node ids and decodes each reply into fixed 8-byte records. Both stop when Dispose clears their
 * IsSubscription flag.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using ZJ.Interface;
using ZJ.Interface.Interface;
using ZJ.Interface.NeWork;
using ZJ.Interface.SubEnum;
using ZJ.Interface.Event;
using Opc.Ua.Reference.Client.Log;

namespace Opc.Ua.Reference.Client
{
    public class ZJSubscriptionEx : IOpcuaSubscription
    {
        /// <summary>
        /// The steps must run in this order. ff reads ZJsession, so the session is cast first.
        /// ConnectServer clears ScriptionNodes, so the list must exist before it runs.
        /// IsSubscription must be true before the thread starts, or the poll loop exits at once.
        /// Any exception, such as a session that is not a ZJSessionEx, is logged and leaves the
        /// object without a polling thread.
        /// </summary>
        public ZJSubscriptionEx(IOpcuaSession session, List<Item> Items, string GroupName, ReceiveEvent.DataChangeEventHandler DataChange)
        {
            try
            {
                ZJsession = (ZJSessionEx)session;
                this.Items = Items;
                this.GroupName = GroupName;
                this.DataChange = DataChange;
                // This is null when no configured device has the server's DeviceNo. ConnectServer
                // then matches nothing and returns the 50 ms default, so the thread polls an empty
                // list.
                this.ZJDecice = ZJsession.ZJConfig.subDevices.Where(ff).FirstOrDefault();
                ZJsession.Subscriptions.Add(this);
                ScriptionNodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                // The returned value is the device's ScanRate, or 50 when no device matched. It is
                // passed as the thread start argument and unboxed in ReSubscription.
                int pluse = ConnectServer(Items);
                IsSubscription = true;
                thread = new Thread(ReSubscription);
                thread.Start(pluse);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        private Thread thread;
        /// <summary>
        /// 点位
        /// </summary>
        public List<Item> Items { get; }
        ///// <summary>
        ///// 数据变化
        ///// </summary>
        public event ReceiveEvent.DataChangeEventHandler DataChange;
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; }
        /// <summary>
        /// 会话ID
        /// </summary>
        public ZJSessionEx ZJsession { get; }
        /// <summary>
        /// 设备信息
        /// </summary>
        public ISubDevice ZJDecice { get; }
        /// <summary>
        /// Each pair holds the node object taken from the device's lists, whose Value and Timestamp
        /// the poll loop reads, together with the last value reported to the callback for that
        /// node.
        /// </summary>
        List<KeyValuePair<ISubNode, NodeValue>> ScriptionNodes { get; set; }
        private object lockscription = new object();
        /// <summary>
        /// Read by the poll loop at the top of each pass. Setting it false ends the thread after
        /// its current pass and sleep.
        /// </summary>
        private bool IsSubscription = false;


        /// <summary>
        /// 订阅点位动态查询方式
        /// </summary>
        /// <param name="Items"></param>
        private int ConnectServer(List<Item> Items)
        {
            // This default is returned when no device or node lists are found. ReSubscription
            // raises any value below 50 to 50 anyway.
            int pluse = 50;
            try
            {
                ScriptionNodes.Clear();
                // Milliseconds since 1970, taken from local time. ReSubscription builds its
                // timeline the same way, so the two values are comparable.
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long timeline = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.SubItems != null)
                {
                    pluse = ZJDecice.ScanRate;
                    foreach (var item in ZJDecice.SubItems)
                    {
                        foreach (var ritem in Items)
                        {
                            // Node ids are matched as strings. The break below stops the search at
                            // the first requested item with this id. A requested item with no
                            // matching device node is left out without any message.
                            if (item.NodeId.ToString() == ritem.NodeId)
                            {
                                // The read timeline and the requested sampling interval are
                                // written onto the device's own node object.
                                item.ReadTimeline = timeline;
                                item.ReadInterval = (long)ritem.SamplingInterval;
                                // The device's station number is overridden only by a positive
                                // request value. Zero or a negative value keeps the configured
                                // one.
                                if(ritem.StationNo > 0)
                                {
                                   item.StationNo = ritem.StationNo;
                                }
                                // IsOperation true and Value null mark the entry as never
                                // reported. The first poll that finds a non-null cached value
                                // therefore reports it, even if it equals what the device already
                                // held.
                                ScriptionNodes.Add(new KeyValuePair<ISubNode, NodeValue>(item,
                                    new NodeValue
                                    {
                                        NodeId = ritem.NodeId,
                                        Byte = ritem.Byte,
                                        ClientHandle = ritem.ClientHandle,
                                        DecimalDigit = ritem.DecimalDigit,
                                        Description = ritem.Description,
                                        DisplayName = ritem.DisplayName,
                                        LanguageCode = ritem.LanguageCode,
                                        Name = ritem.Name,
                                        ServerHandle = ritem.ServerHandle,
                                        Type = ritem.Type,
                                        SamplingInterval=ritem.SamplingInterval,
                                        IsOperation=true,
                                        Value = null
                                    }));
                                // Count()>1 is checked first so that a flag list with zero or one
                                // entry does not throw on index 1. Flag 1 switches on the per-node
                                // initialisation log.
                                if (ZJDecice.OperationFlag.Count()>1 && ZJDecice.OperationFlag[1])
                                {
                                    ArrayList list = new ArrayList();
                                    list.Add(string.Format("Subscription:初始化 NodeID:{0}", item.NodeId));
                                    Log.Log.GetIns().WriteReadmeLog(list, Log.Log.LogType.System, ZJDecice.Name + "Subscription" + GroupName, null);
                                }
                                break;
                            }
                        }

                    }
                }
                // System items receive no interval or station number. Only their timestamp is
                // reset, and the poll loop treats them through the same node-id split.
                if (ZJDecice != null && ZJDecice.SystemItems != null)
                {
                    pluse = ZJDecice.ScanRate;
                    foreach (var item in ZJDecice.SystemItems)
                    {
                        foreach (var ritem in Items)
                        {
                            if (item.NodeId.ToString() == ritem.NodeId)
                            {
                                // With Timestamp 0, the liveness test in ReSubscription becomes 0
                                // + SamplingInterval > current epoch milliseconds. That is false
                                // for any ordinary interval, so the flag comes out true until the
                                // device writes a newer timestamp.
                                item.Timestamp = 0;
                                ScriptionNodes.Add(new KeyValuePair<ISubNode, NodeValue>(item,
                                    new NodeValue
                                    {
                                        NodeId = ritem.NodeId,
                                        Byte = ritem.Byte,
                                        ClientHandle = ritem.ClientHandle,
                                        DecimalDigit = ritem.DecimalDigit,
                                        Description = ritem.Description,
                                        DisplayName = ritem.DisplayName,
                                        LanguageCode = ritem.LanguageCode,
                                        Name = ritem.Name,
                                        ServerHandle = ritem.ServerHandle,
                                        Type = ritem.Type,
                                        SamplingInterval = ritem.SamplingInterval,
                                        IsOperation = true,
                                        Value = null
                                    }));
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here leaves ScriptionNodes holding only the pairs added so far. The
                // scan rate is still returned if it was already read.
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            return pluse;
        }
        /// <summary>
        /// 订阅并持续更新
        /// </summary>
        /// <param name="objpluse"></param>
        private void ReSubscription(object objpluse)
        {
            try
            {
                // The start argument is always the int from ConnectServer, so this unboxing cast
                // matches its type.
                int pluse = (int)objpluse;
                while (IsSubscription)
                {
                    try
                    {
                        TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        long timeline = (long)ts.TotalMilliseconds;
                        List<Item> items = new List<Item>();
                        if (ScriptionNodes != null)
                        {
                            foreach (var item in ScriptionNodes)
                            {
                                if (item.Key != null)
                                {
                                    // Every matched node gets the time of the current pass,
                                    // whether or not it is reported.
                                    item.Key.ReadTimeline = timeline;
                                    // Ids below 65501 are handled as data values. Ids of 65501 and
                                    // above are handled as liveness flags derived from the node's
                                    // timestamp.
                                    if (item.Key.NodeId < 65501)
                                    {
                                        // Nodes whose cached value is still null are skipped.
                                        // Otherwise a node is reported if it was never reported or
                                        // if Equals finds a difference. Equals compares boxed
                                        // values by type and content, so a boxed short 5 does not
                                        // equal a boxed int 5.
                                        if (item.Key.Value != null && item.Value != null && (item.Value.IsOperation || !item.Key.Value.Equals(item.Value.Value)))
                                        {
                                            // The stored value is updated before the type check.
                                            // IsOperation is cleared only in the matching branch,
                                            // so a value with the wrong runtime type keeps meeting
                                            // the condition above and is reported as DataTypeError
                                            // on every pass.
                                            item.Value.Value = item.Key.Value;
                                            Item temp = new Item();
                                            // The CLR type name of the boxed value is compared
                                            // with the enum name of the declared TypeCode. For
                                            // example, a boxed int gives "Int32" and
                                            // TypeCode.Int32 also prints "Int32", so they match. A
                                            // boxed double against TypeCode.Single does not match.
                                            if (item.Key.Value.GetType().Name == item.Key.DataType.ToString())
                                            {
                                                item.Value.IsOperation = false;
                                                temp.NodeId = item.Key.NodeId.ToString();
                                                temp.ClientHandle = item.Value.ClientHandle;
                                                temp.ServerHandle = item.Value.ServerHandle;
                                                temp.DecimalDigit = item.Value.DecimalDigit;
                                                temp.LanguageCode = item.Value.LanguageCode;
                                                temp.Name = item.Value.Name;
                                                temp.Type = item.Value.Type;
                                                temp.Byte = item.Value.Byte;
                                                temp.DisplayName = item.Value.DisplayName;
                                                temp.Description = item.Value.Description;
                                                temp.SamplingInterval = item.Value.SamplingInterval;
                                                temp.Timestamp = item.Key.Timestamp;
                                                temp.StationNo = item.Key.StationNo;
                                                temp.ResultID = true;
                                                temp.StatusCode = "GOOD";
                                                // Each cast here cannot throw, because the runtime
                                                // type was just checked against DataType.
                                                switch (item.Key.DataType)
                                                {
                                                    case TypeCode.Boolean:
                                                        temp.Value = (bool)item.Key.Value;
                                                        break;
                                                    case TypeCode.SByte:
                                                        break;
                                                    case TypeCode.Byte:
                                                        break;
                                                    case TypeCode.Int16:
                                                        temp.Value = (short)item.Key.Value;
                                                        break;
                                                    case TypeCode.UInt16:
                                                        temp.Value = (ushort)item.Key.Value;
                                                        break;
                                                    case TypeCode.Int32:
                                                        temp.Value = (int)item.Key.Value;
                                                        break;
                                                    case TypeCode.UInt32:
                                                        temp.Value = (uint)item.Key.Value;
                                                        break;
                                                    case TypeCode.Int64:
                                                        break;
                                                    case TypeCode.UInt64:
                                                        break;
                                                    case TypeCode.Single:
                                                        temp.Value = (float)item.Key.Value;
                                                        break;
                                                    case TypeCode.Double:
                                                        break;
                                                    case TypeCode.String:
                                                        // A string is passed on as the object it already is,
                                                        // with no conversion.
                                                        temp.Value =  item.Key.Value ;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                // On a type mismatch, no node fields are copied. The
                                                // reported Item carries only the failure result and
                                                // status.
                                                temp.ResultID = false;
                                                temp.StatusCode = "DataTypeError";
                                            }
                                            items.Add(temp);
                                        }
                                    }
                                    else if (item.Key.NodeId >= 65501)
                                    {
                                        // val stays false when there is no report entry to compare
                                        // with.
                                        bool val = false;
                                        if (item.Value != null)
                                        {
                                            // val is true when the timestamp has not advanced
                                            // within one sampling interval. With Timestamp T and
                                            // an interval of 1000, a pass at T+999 gives false and
                                            // a pass at T+1000 gives true.
                                            if (item.Key.Timestamp + item.Value.SamplingInterval > timeline)
                                            {
                                                val = false;
                                            }
                                            else
                                            {
                                                val = true;
                                            }
                                        }
                                        // The flag is reported only when it changes. On the first
                                        // pass the stored Value is null, so true or false is
                                        // always reported once.
                                        if (item.Value != null && !val.Equals(item.Value.Value))
                                        {
                                            item.Value.Value = val;
                                            item.Value.IsOperation = false;
                                            Item temp = new Item();
                                            temp.NodeId = item.Key.NodeId.ToString();
                                            temp.ClientHandle = item.Value.ClientHandle;
                                            temp.ServerHandle = item.Value.ServerHandle;
                                            temp.DecimalDigit = item.Value.DecimalDigit;
                                            temp.LanguageCode = item.Value.LanguageCode;
                                            temp.Name = item.Value.Name;
                                            temp.Type = item.Value.Type;
                                            temp.Byte = item.Value.Byte;
                                            temp.DisplayName = item.Value.DisplayName;
                                            temp.Description = item.Value.Description;
                                            temp.SamplingInterval = item.Value.SamplingInterval;
                                            temp.Timestamp = item.Key.Timestamp;
                                            temp.StationNo = item.Key.StationNo;
                                            temp.ResultID = true;
                                            temp.Value = val;
                                            items.Add(temp);
                                        }
                                    }

                                }

                            }
                        }
                        // All changes found in one pass are sent in a single array. A pass with no
                        // change does not call the callback.
                        if (items.Count > 0)
                        {
                            // The handler runs on the polling thread, so a slow handler delays the
                            // next pass by its own running time.
                            DataChange?.Invoke(items.ToArray(), this.GroupName);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                    }
                    // The wait is never shorter than 50 ms. A ScanRate of 20 waits 50 ms, and a
                    // ScanRate of 200 waits 200 ms.
                    Thread.Sleep(pluse > 50 ? pluse : 50);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Only the loop flag is cleared. The polling thread finishes its current pass and sleep,
        /// then exits at the next loop check.
        /// </summary>
        public void Dispose()
        {
            try
            {
                IsSubscription = false;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// if表达式协变判断
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private bool ff(ISubDevice d)
        {
            // Predicate for the device lookup in the constructor. It picks the device whose number
            // equals the session server's DeviceNo.
            return d.DeviceNo == ZJsession.server.DeviceNo;
        }


    }

    /// <summary>
    /// 数据订阅
    /// </summary>
    public class ZJSubscriptionbak : IOpcuaSubscription
    {
        /// <summary>
        /// The server url must be a literal IP and port joined by a single colon. Any other number
        /// of colon-separated parts skips the connection entirely. A non-numeric port throws in
        /// int.Parse, and the exception is logged.
        /// </summary>
        public ZJSubscriptionbak(IOpcuaSession session, List<Item> Items, string GroupName, ReceiveEvent.DataChangeEventHandler DataChange)
        {
            try
            {
                ZJsession = (ZJSession)session;
                this.Items = Items;
                this.GroupName = GroupName;
                this.DataChange = DataChange;
                netServer = new NetServer();
                string[] IPport = ZJsession.server.url.Split(':');
                if (IPport.Count() == 2)
                {
                    netServer.RemoteIP = IPport[0];
                    netServer.RemotePort = int.Parse(IPport[1]);
                    netServer.DeviceNo = ZJsession.server.DeviceNo;
                    netServer.ReceiveTimeout = 500;
                    // The flag is set before connecting, because Connect disposes the client
                    // instead of continuing when it is false.
                    IsSubscription = true;
                    ConnectServer();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 点位
        /// </summary>
        public List<Item> Items { get; }
        ///// <summary>
        ///// 数据变化
        ///// </summary>
        public event ReceiveEvent.DataChangeEventHandler DataChange;
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; }
        /// <summary>
        /// 会话ID
        /// </summary>
        public ZJSession ZJsession { get; }



        private NetServer netServer;
        /// <summary>
        /// This client is replaced on every call to ConnectServer, so the callbacks always work on
        /// the latest connection.
        /// </summary>
        private TCPClient tcpClient;

        /// <summary>
        /// Cleared by Dispose. Connect checks it to decide between continuing and disposing the
        /// client.
        /// </summary>
        private bool IsSubscription = true;


        /// <summary>
        /// 连接工控机
        /// </summary>
        private void ConnectServer()
        {
            try
            {
                // A fresh client is created for each connection attempt. Completion is handled in
                // Connect on an I/O thread.
                tcpClient = new TCPClient();
                tcpClient.TcpClient = new System.Net.Sockets.TcpClient();
                tcpClient.TcpClient.BeginConnect(System.Net.IPAddress.Parse(netServer.RemoteIP), netServer.RemotePort, new AsyncCallback(Connect), null);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// When the socket is not connected, the same client begins another connect at once, with
        /// no delay between attempts. On success, EndConnect finishes the attempt, and the first
        /// read is posted before SendMsg so that the receive loop is running when the request goes
        /// out.
        /// </summary>
        private void Connect(IAsyncResult ar)
        {
            try
            {
                if (IsSubscription)
                {
                    if (!tcpClient.TcpClient.Connected)
                    {
                        Log.Log.GetIns().WriteErrorLog(new Exception(GroupName + "重新连接"), Log.Log.LogType.System);
                        tcpClient.TcpClient.BeginConnect(System.Net.IPAddress.Parse(netServer.RemoteIP), netServer.RemotePort, new AsyncCallback(Connect), null);
                    }
                    else
                    {
                        Log.Log.GetIns().WriteErrorLog(new Exception(GroupName + "连接成功"), Log.Log.LogType.System);
                        tcpClient.TcpClient.EndConnect(ar);
                        tcpClient.TcpClient.GetStream().BeginRead(tcpClient.buffer, 0, tcpClient.buffer.Length, new AsyncCallback(ReceiveCallBack), null);

                        SendMsg();
                    }
                }
                else
                {
                    // Reached when Dispose cleared the flag while a connect was pending. The
                    // client is disposed instead of being used.
                    tcpClient.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 响应回调函数
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveCallBack(IAsyncResult ar)
        {
            try
            {
                if (tcpClient != null && tcpClient.TcpClient != null)
                {
                    int revlength;
                    lock (tcpClient.TcpClient)
                    {
                        // EndRead runs under a lock on the client object, so it does not overlap
                        // with other code that locks the same object.
                        revlength = tcpClient.TcpClient.GetStream().EndRead(ar);
                    }
                    byte[] revbuffer = new byte[revlength];
                    if (revbuffer.Length != 0)
                    {
                        // A reply shorter than one 2-byte header plus one 8-byte record is
                        // ignored, but the next read is still posted below.
                        if (revbuffer.Length >= 10)
                        {
                            Array.Copy(tcpClient.buffer, revbuffer, revbuffer.Length);
                            List<byte[]> templist = new List<byte[]>();
                            int temsize = 10;
                            // The first 2 bytes of the reply are skipped, and each following 8
                            // bytes form one record. Take(temsize).Skip(i) slices them: for an
                            // 18-byte reply, i=2 takes bytes 2 to 9 and i=10 takes bytes 10 to 17.
                            for (int i = 2; i < revbuffer.Count(); i += 8)
                            {
                                templist.Add(revbuffer.Take(temsize).Skip(i).ToArray());
                                temsize += 8;
                            }
                            Item[] itemList = new Item[templist.Count];
                            for (int i = 0; i < templist.Count; i++)
                            {
                                // Each entry starts as a failure. A record whose node id matches
                                // no requested item stays "unknown error", with no NodeId or
                                // handles, but is still delivered.
                                itemList[i] = new Item();
                                itemList[i].ResultID = false;
                                itemList[i].StatusCode = "unknown error";
                                foreach (var item in Items)
                                {
                                    // Record bytes 0 and 1 hold the node id, read with the
                                    // machine's byte order and compared as a decimal string with
                                    // the requested ids.
                                    if (item.NodeId == BitConverter.ToUInt16(templist[i].Take(2).ToArray(), 0).ToString())
                                    {
                                        itemList[i].NodeId = item.NodeId;
                                        itemList[i].ClientHandle = item.ClientHandle;
                                        itemList[i].ServerHandle = item.ServerHandle;
                                        itemList[i].DecimalDigit = item.DecimalDigit;
                                        itemList[i].LanguageCode = item.LanguageCode;
                                        itemList[i].Name = item.Name;
                                        itemList[i].Type = item.Type;
                                        itemList[i].Byte = item.Byte;
                                        itemList[i].DisplayName = item.DisplayName;
                                        itemList[i].Description = item.Description;
                                        // Byte 3 is the status and byte 2 is the TypeCode. The
                                        // value sits at the end of the record: 4-byte types start
                                        // at offset 4, 2-byte types at 6 and a boolean at 7.
                                        StatusCode StCode = (StatusCode)templist[i][3];
                                        if (StCode == StatusCode.GOOD)
                                        {
                                            switch ((TypeCode)templist[i][2])
                                            {
                                                case TypeCode.Boolean:
                                                    itemList[i].Value = BitConverter.ToBoolean(templist[i], 7);
                                                    break;
                                                case TypeCode.SByte:
                                                    break;
                                                case TypeCode.Byte:
                                                    break;
                                                case TypeCode.Int16:
                                                    itemList[i].Value = BitConverter.ToInt16(templist[i], 6);
                                                    break;
                                                case TypeCode.UInt16:
                                                    itemList[i].Value = BitConverter.ToUInt16(templist[i], 6);
                                                    break;
                                                case TypeCode.Int32:
                                                    itemList[i].Value = BitConverter.ToInt32(templist[i], 4);
                                                    break;
                                                case TypeCode.UInt32:
                                                    itemList[i].Value = BitConverter.ToUInt32(templist[i], 4);
                                                    break;
                                                case TypeCode.Int64:
                                                    break;
                                                case TypeCode.UInt64:
                                                    break;
                                                case TypeCode.Single:
                                                    itemList[i].Value = BitConverter.ToSingle(templist[i], 4);
                                                    break;
                                                case TypeCode.Double:
                                                    break;
                                                case TypeCode.String:
                                                    break;
                                                default:
                                                    break;
                                            }
                                            itemList[i].ResultID = true;
                                            // ToString gives the enum member's name, or the plain
                                            // number when the byte matches no member.
                                            itemList[i].StatusCode = StCode.ToString();
                                        }
                                        else
                                        {
                                            itemList[i].ResultID = false;
                                            itemList[i].StatusCode = StCode.ToString();
                                        }
                                        break;
                                    }
                                }

                            }
                            // The whole reply is delivered as one batch on the I/O callback
                            // thread, in record order.
                            DataChange?.Invoke(itemList, GroupName);
                        }
                        // The next read is posted only after the current reply has been processed.
                        // Replies that arrive in the meantime wait in the socket buffer.
                        tcpClient.TcpClient.GetStream().BeginRead(tcpClient.buffer, 0, tcpClient.buffer.Length, new AsyncCallback(ReceiveCallBack), null);
                    }
                    else
                    {
                        Log.Log.GetIns().WriteErrorLog(new Exception("服务器链接中断"), Log.Log.LogType.System);
                        tcpClient.Dispose();
                        // A new client and connection are set up. Connect then sends the
                        // subscription request again.
                        ConnectServer();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                // The receive loop is kept running: the next read is posted on a live socket,
                // otherwise a new connection is set up.
                if (IsSubscription && tcpClient != null && tcpClient.TcpClient != null)
                {
                    try
                    {
                        if (tcpClient.TcpClient.Connected)
                        {
                            tcpClient.TcpClient.GetStream().BeginRead(tcpClient.buffer, 0, tcpClient.buffer.Length, new AsyncCallback(ReceiveCallBack), null);
                        }
                        else
                        {
                            tcpClient.Dispose();
                            ConnectServer();
                        }
                    }
                    catch (Exception ex2)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex2, Log.Log.LogType.Error);
                    }
                }
            }
        }
        /// <summary>
        /// 订阅点位
        /// </summary>
        private void SendMsg()
        {
            try
            {
                byte func = 0x64;
                List<byte[]> templist = new List<byte[]>();
                foreach (var item in Items)
                {
                    ushort NodeId;
                    // Node ids that are not numbers from 0 to 65535 are left out of the request.
                    // The receive side can still match their records as strings.
                    bool series = ushort.TryParse(item.NodeId, out NodeId);
                    if (series)
                    {
                        byte[] nodeid = new byte[2];
                        byte[] temp = BitConverter.GetBytes(NodeId);
                        temp.CopyTo(nodeid, 0);
                        templist.Add(nodeid);
                    }
                }
                // No request is sent when no item has a numeric node id.
                if (templist.Count > 0)
                {
                    byte[] User1Request = new byte[templist.Count * 2 + 2];
                    User1Request[0] = func; //功能号
                    User1Request[1] = netServer.DeviceNo; //设备号
                    for (int i = 0; i < templist.Count; i++)
                    {
                        templist[i].CopyTo(User1Request, i * 2 + 2);
                    }
                    // Nothing is sent when the socket is not connected. The request goes out again
                    // only after the next successful connect.
                    if (tcpClient != null && tcpClient.TcpClient != null && tcpClient.TcpClient.Connected)//检查网络是否连接
                    {
                        tcpClient.TcpClient.GetStream().BeginWrite(User1Request, 0, User1Request.Length, new AsyncCallback(ar =>
                        {
                            try
                            {
                                if (tcpClient != null && tcpClient.TcpClient != null)
                                {
                                    tcpClient.TcpClient.GetStream().EndWrite(ar);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                            }
                        }), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Clearing the flag first makes a pending connect callback dispose the client instead of
        /// retrying. The client is then disposed here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                IsSubscription = false;
                if (tcpClient != null)
                {
                    tcpClient.Dispose();

                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
    }
}
