/*
 * Keeps one group of OPC UA client items in step with a device's adapter nodes by polling them on
 * a background thread. The constructor registers the subscription with its session, then
 * ConnectServer pairs each configured device node whose NodeId matches a requested item with a
 * NodeValue that holds the last state sent to the client. ReSubscription then scans those pairs
 * every ScanRate milliseconds. Node ids up to 65500 are data points, reported when their value
 * changes; ids from 65501 are system points, reported as a stale flag when that flag flips.
 * ScriptionNodes is shared between setup and the scan loop under lockscription, and Dispose ends
 * the loop.
 */
using Opc.Ua.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using MIMETIA.Interface;
using MIMETIA.RealTime;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Log;
using System.Collections;
using Opc.Ua.Reference.Client.Event;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// ZJ设备订阅数据处理类
    /// 用ZJSubscription订阅
    /// </summary>
    public class ZJSubscription : IOpcuaSubscription, IDisposable
    {
        /// <summary>
        /// Requested items as passed in; ConnectServer matches them to device nodes by comparing
        /// NodeId strings.
        /// </summary>
        public List<Item> Items { get; }
        public string GroupName { get; }
        /// <summary>
        /// Called with the changed items and GroupName as the requestHandle; it runs on the scan
        /// thread while lockscription is held, so the next scan cannot start until the handler
        /// returns.
        /// </summary>
        public event ReceiveEvent.DataChangeEventHandler DataChange;
        /// <summary>
        /// Set by casting the session given to the constructor; it supplies ZJConfig,
        /// server.DeviceNo and the Subscriptions list.
        /// </summary>
        public ZJSession ZJsession { get; }

        /// <summary>
        /// 订阅数据线程
        /// </summary>
        private System.Threading.Thread thread = null;

        /// <summary>
        /// 订阅数据结合
        /// </summary>
        private List<KeyValuePair<ISubNode, NodeValue>> ScriptionNodes { get; set; } = null;

        /// <summary>
        /// 协议同步线程锁
        /// </summary>
        private object lockscription = new object();
        /// <summary>
        /// 是否继续订阅
        /// </summary>
        private bool IsSubscription = false;

        /// <summary>
        /// 设备订阅实例化
        /// </summary>
        /// <param name="session"></param>
        /// <param name="Items"></param>
        /// <param name="GroupName"></param>
        /// <param name="DataChange"></param>
        public ZJSubscription(IOpcuaSession session, List<Item> Items, string GroupName, ReceiveEvent.DataChangeEventHandler DataChange)
        {
            // Any exception here is logged and swallowed, for example an InvalidCastException when
            // session is not a ZJSession; the constructor then returns normally, but the scan
            // thread may never start.
            try
            {
                this.ZJsession = (ZJSession)session;
                this.Items = Items;
                this.GroupName = GroupName;
                this.DataChange = DataChange;

                // The instance is added to the session's list before the nodes are matched or the
                // thread starts, so it stays registered even if a later step throws.
                this.ZJsession.Subscriptions.Add(this);

                // Must exist before ConnectServer runs, because that method clears and fills it.
                this.ScriptionNodes = new List<KeyValuePair<ISubNode, NodeValue>>();

                // ConnectServer returns 50 unless a matching device configuration supplies its own
                // ScanRate.
                int ScanRate = ConnectServer(Items);

                // The flag is set before the thread starts so that the first while check in
                // ReSubscription passes.
                this.IsSubscription = true;
                this.thread = new System.Threading.Thread(ReSubscription);
                // ScanRate is boxed into the thread's start argument and unboxed again in
                // ReSubscription.
                this.thread.Start(ScanRate);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 设备连接设备
        /// </summary>
        /// <param name="Items"></param>
        private int ConnectServer(List<Item> Items)
        {
            // This default is returned when no device matches DeviceNo, or when an exception
            // occurs before a configured rate is read.
            int ScanRate = 50;
            try
            {
                lock (lockscription)
                {
                    // Clearing first means a repeated call rebuilds the pairs instead of adding
                    // duplicates.
                    ScriptionNodes.Clear();

                    // Only the first device configuration whose DeviceNo equals the session
                    // server's DeviceNo is used; the result is null if none matches.
                    ISubDevice subDevice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();

                    // Milliseconds since the Unix epoch, computed from local DateTime.Now;
                    // ReSubscription uses the same scale.
                    TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    long time = (long)ts.TotalMilliseconds;

                    if (subDevice != null && subDevice.SubItems != null)
                    {
                        ScanRate = subDevice.ScanRate;
                        // Each device node is paired with at most one item. The inner loop breaks
                        // on the first item whose NodeId string matches, so duplicate items are
                        // ignored and items with no matching node get no pair.
                        foreach (ISubNode ddv in subDevice.SubItems)
                        {
                            foreach (var Item in Items)
                            {
                                if (ddv.NodeId.ToString() == Item.NodeId)
                                {
                                    // Stamps the node with the subscription time and the item's
                                    // sampling interval.
                                    ddv.ReadTimeline = time;
                                    ddv.ReadInterval = Item.SamplingInterval;

                                    // A StationNo of zero or less keeps the node's configured
                                    // station.
                                    if (Item.StationNo > 0)
                                    {
                                        ddv.StationNo = Item.StationNo;
                                    }

                                    // IsOperation starts true and Value starts null, so the first
                                    // scan reports the node's current value even when nothing has
                                    // changed.
                                    ScriptionNodes.Add(
                                    new KeyValuePair<ISubNode, NodeValue>(
                                        ddv, new NodeValue()
                                        {
                                            NodeId = Item.NodeId,
                                            Byte = Item.Byte,
                                            ClientHandle = Item.ClientHandle,
                                            DecimalDigit = Item.DecimalDigit,
                                            Description = Item.Description,
                                            DisplayName = Item.DisplayName,
                                            LanguageCode = Item.LanguageCode,
                                            Name = Item.Name,
                                            ServerHandle = Item.ServerHandle,
                                            Type = Item.Type,
                                            SamplingInterval = Item.SamplingInterval,
                                            IsOperation = true,
                                            Value = null
                                        }
                                        )
                                        );
                                    // Logs the initialisation of each matched node only when the
                                    // device's OperationFlag has a second entry that is true. The
                                    // log file name joins the device name, "Subscription" and
                                    // GroupName.
                                    if (subDevice.OperationFlag.Count() > 1 && subDevice.OperationFlag[1])
                                    {
                                        ArrayList msg = new ArrayList();
                                        msg.Add(String.Format("Subscription:初始化 NodeID:{0}", ddv.NodeId));
                                        Log.Log.GetIns().WriteReadmeLog(msg, Log.Log.LogType.System, subDevice.Name + "Subscription" + this.GroupName);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // System points go through the same matching. ScanRate is read again from the
                    // same device, so its value does not change here.
                    if (subDevice != null && subDevice.SystemItems != null)
                    {
                        ScanRate = subDevice.ScanRate;
                        foreach (ISubNode ddv in subDevice.SystemItems)
                        {
                            foreach (var Item in Items)
                            {
                                if (ddv.NodeId.ToString() == Item.NodeId)
                                {
                                    // A zero Timestamp makes the node count as stale on the first
                                    // scan until a newer Timestamp is set. With an interval of
                                    // 1000, the test 0 + 1000 > now fails for any current time.
                                    ddv.Timestamp = 0;
                                    ScriptionNodes.Add(
                                    new KeyValuePair<ISubNode, NodeValue>(
                                        ddv, new NodeValue()
                                        {
                                            NodeId = Item.NodeId,
                                            Byte = Item.Byte,
                                            ClientHandle = Item.ClientHandle,
                                            DecimalDigit = Item.DecimalDigit,
                                            Description = Item.Description,
                                            DisplayName = Item.DisplayName,
                                            LanguageCode = Item.LanguageCode,
                                            Name = Item.Name,
                                            ServerHandle = Item.ServerHandle,
                                            Type = Item.Type,
                                            SamplingInterval = Item.SamplingInterval,
                                            IsOperation = true,
                                            Value = null
                                        }
                                        )
                                        );
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            // Returned whether or not the matching above threw.
            return ScanRate;
        }

        /// <summary>
        /// 设备执行订阅
        /// </summary>
        /// <param name="obj"></param>
        private void ReSubscription(object obj)
        {
            try
            {
                // The start argument is the boxed int from the constructor; any other type throws
                // here, and the outer catch ends the thread after logging.
                int ScanRate = (int)obj;
                // Checked once per scan. Dispose clears it, and the loop exits after the current
                // scan and sleep.
                while (IsSubscription)
                {
                    try
                    {
                        // Held for the whole scan and for the DataChange call, so ConnectServer
                        // cannot change ScriptionNodes in the middle of a scan.
                        lock (lockscription)
                        {
                            // One timestamp in epoch milliseconds, shared by every node in this
                            // scan.
                            TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            long time = (long)ts.TotalMilliseconds;

                            // Collects only the changes found in this pass; nothing is raised if
                            // it stays empty.
                            List<Item> items = new List<Item>();
                            if (this.ScriptionNodes != null)
                            {
                                foreach (var ddvs in this.ScriptionNodes)
                                {
                                    ///检测数据设置订阅时间
                                    if (ddvs.Key != null)
                                    {
                                        // Every scanned node, data and system points alike, gets
                                        // the current time written to ReadTimeline on each pass.
                                        ddvs.Key.ReadTimeline = time;
                                        ///小于65501 为读取信息
                                        if (ddvs.Key.NodeId <= 65500)
                                        {
                                            ///检查适配器返回信息 与 客户端需要信息是否匹配 是否是手动操作的数据 判断是否需要存入返回信息
                                            if (ddvs.Key.Value != null && ddvs.Value != null &&
                                                (ddvs.Value.IsOperation || !ddvs.Key.Value.Equals(ddvs.Value.Value)))
                                            {
                                                ///赋新值后存储当前值
                                                ddvs.Value.Value = ddvs.Key.Value;

                                                // Reached when the adapter has a value and either
                                                // the pair is still flagged IsOperation or Equals
                                                // finds a difference. Equals compares boxed values,
                                                // so an Int32 5 and an Int16 5 count as different.
                                                // The new value has already been stored above,
                                                // before the type check.
                                                Device.Item temp = new Device.Item();
                                                // Matched or not, the item names the node and its
                                                // handles, and it is reported once, not again on
                                                // every scan.
                                                ddvs.Value.IsOperation = false;
                                                temp.NodeId = ddvs.Key.NodeId.ToString();
                                                temp.ClientHandle = ddvs.Value.ClientHandle;
                                                temp.ServerHandle = ddvs.Value.ServerHandle;
                                                // Compares the runtime type name of the value with
                                                // the name of the node's TypeCode. For example, a
                                                // boxed short gives "Int16", which equals
                                                // TypeCode.Int16.ToString(); a boxed int on an Int16
                                                // node fails and goes to the else branch.
                                                if (ddvs.Key.Value.GetType().Name == ddvs.Key.DataType.ToString())
                                                {
                                                    temp.DecimalDigit = ddvs.Value.DecimalDigit;
                                                    temp.LanguageCode = ddvs.Value.LanguageCode;
                                                    temp.Name = ddvs.Value.Name;
                                                    temp.Type = ddvs.Value.Type;
                                                    temp.Byte = ddvs.Value.Byte;
                                                    temp.DisplayName = ddvs.Value.DisplayName;
                                                    temp.Description = ddvs.Value.Description;
                                                    temp.SamplingInterval = ddvs.Value.SamplingInterval;
                                                    // Timestamp and StationNo come from the adapter
                                                    // node; the other fields come from the NodeValue
                                                    // built in ConnectServer.
                                                    temp.Timestamp = ddvs.Key.Timestamp;
                                                    temp.StationNo = ddvs.Key.StationNo;
                                                    temp.ResultID = true;
                                                    temp.StatusCode = "GOOD";

                                                    // Each cast unboxes to the type whose name the check
                                                    // above matched.
                                                    switch (ddvs.Key.DataType)
                                                    {
                                                        case TypeCode.Boolean:
                                                            {
                                                                temp.Value = (bool)ddvs.Key.Value;
                                                                break;
                                                            }

                                                        case TypeCode.Int16:
                                                            {
                                                                temp.Value = (short)ddvs.Key.Value;
                                                                break;
                                                            }
                                                        case TypeCode.UInt16:
                                                            {
                                                                temp.Value = (ushort)ddvs.Key.Value;
                                                                break;
                                                            }
                                                        case TypeCode.Int32:
                                                            {
                                                                temp.Value = (int)ddvs.Key.Value;
                                                                break;
                                                            }
                                                        case TypeCode.UInt32:
                                                            {
                                                                temp.Value = (uint)ddvs.Key.Value;
                                                                break;
                                                            }
                                                        case TypeCode.Single:
                                                            {
                                                                temp.Value = (float)ddvs.Key.Value;
                                                                break;
                                                            }

                                                        case TypeCode.String:
                                                            {
                                                                // Strings are passed on as the boxed object, without
                                                                // a cast.
                                                                temp.Value = ddvs.Key.Value;
                                                                break;
                                                            }
                                                        default:
                                                            {
                                                                // Other types, such as Double, Int64 or Byte, are
                                                                // passed on as the boxed object too.
                                                                temp.Value = ddvs.Key.Value;
                                                                break;
                                                            }
                                                    }
                                                }
                                                else
                                                {
                                                    // On a mismatch Value keeps its default.
                                                    temp.ResultID = false;
                                                    temp.StatusCode = "DataTypeError";
                                                }
                                                items.Add(temp);
                                            }
                                        }
                                        else if (ddvs.Key.NodeId >= 65501)
                                        {
                                            //65500之后为系统信息
                                            bool IsTimeOut = false;
                                            // A system point is stale once Timestamp +
                                            // SamplingInterval is no longer greater than now. With
                                            // Timestamp 10000 and interval 1000, now 10500 gives
                                            // 11000 > 10500, so it is not stale; now 11000 or
                                            // later makes it stale. Without a NodeValue the flag
                                            // stays false.
                                            if (ddvs.Value != null)
                                            {
                                                if (ddvs.Key.Timestamp + (ddvs.Value.SamplingInterval) > time)
                                                {
                                                    IsTimeOut = false;
                                                }
                                                else
                                                {
                                                    IsTimeOut = true;
                                                }
                                            }
                                            else
                                            {
                                                IsTimeOut = false;
                                            }

                                            // Reports only when the flag differs from the last one
                                            // sent. The first scan compares against null, so every
                                            // system point is reported once, even when it is not
                                            // stale.
                                            if (ddvs.Value != null && !IsTimeOut.Equals(ddvs.Value.Value))
                                            {
                                                // Stored as a boxed bool, so later Equals calls
                                                // compare bool with bool.
                                                ddvs.Value.Value = IsTimeOut;
                                                ddvs.Value.IsOperation = false;

                                                Device.Item temp = new Device.Item();
                                                temp.NodeId = ddvs.Key.NodeId.ToString();
                                                temp.ClientHandle = ddvs.Value.ClientHandle;
                                                temp.ServerHandle = ddvs.Value.ServerHandle;
                                                temp.DecimalDigit = ddvs.Value.DecimalDigit;
                                                temp.LanguageCode = ddvs.Value.LanguageCode;
                                                temp.Name = ddvs.Value.Name;
                                                temp.Type = ddvs.Value.Type;
                                                temp.Byte = ddvs.Value.Byte;
                                                temp.DisplayName = ddvs.Value.DisplayName;
                                                temp.Description = ddvs.Value.Description;
                                                temp.SamplingInterval = ddvs.Value.SamplingInterval;
                                                // The item carries ResultID true but no StatusCode;
                                                // Value is the stale flag, where true means timed
                                                // out.
                                                temp.Timestamp = ddvs.Key.Timestamp;
                                                temp.StationNo = ddvs.Key.StationNo;
                                                temp.ResultID = true;
                                                temp.Value = IsTimeOut;
                                                items.Add(temp);
                                            }
                                        }
                                    }
                                }
                            }

                            // Raised once per scan with all the changes of the pass, and with
                            // GroupName as the requestHandle.
                            if (items.Count > 0)
                                DataChange?.Invoke(items.ToArray(), this.GroupName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one scan is logged, and the loop carries on after the
                        // sleep.
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                    }
                    // Sleeps outside the lock and never for less than 50 ms: a ScanRate of 20
                    // sleeps 50, and a ScanRate of 200 sleeps 200.
                    System.Threading.Thread.Sleep(ScanRate > 50 ? ScanRate : 50);
                }
            }
            catch (Exception ex)
            {
                // Ends the thread after logging; the inner catch keeps ordinary scan failures from
                // reaching this point.
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Only clears the loop flag. The thread is not joined: it exits after its current scan and
        /// sleep, up to one ScanRate later, and may still raise DataChange once in between.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.IsSubscription = false;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
    }
}
