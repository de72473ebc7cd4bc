/*
 * Binds a list of requested items to the matching nodes of one configured device and polls those
 * nodes on a background thread, raising DataChange with the items whose values changed. The
 * constructor picks the device whose DeviceNo equals the session server's, ConnectServer pairs
 * each matched node with a NodeValue snapshot built from its item, and ReSubscription compares
 * nodes with snapshots every scan interval. Nodes with ids up to 65500 report their own value,
 * while ids from 65501 report a true or false flag computed from the node's Timestamp and the
 * item's sampling interval. Dispose stops the loop by lowering IsSubscription.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MIMETIA.Fatek;
using MIMETIA.Interface;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// Each instance owns one polling thread, started in the constructor and running until Dispose.
    /// </summary>
    public class ZJSubscriptionExBak : IOpcuaSubscription
    {
        /// <summary>
        /// Started once in the constructor and never joined.
        /// </summary>
        Thread thread;

        /// <summary>
        /// The items.
        /// </summary>
        public List<Device.Item> Items { get; }

        /// <summary>
        /// The group name.
        /// </summary>
        public string GroupName { get; }


        /// <summary>
        /// Occurs when [data change].
        /// </summary>
        public event Event.ReceiveEvent.DataChangeEventHandler DataChange;
        /// <summary>
        /// Cast from the session passed to the constructor; it supplies the device list and the
        /// server's DeviceNo.
        /// </summary>
        public ZJSessionEx ZJsession { get; }

        /// <summary>
        /// Gets the zj decice.
        /// </summary>
        /// <value>The zj decice.</value>
        public ISubDevice ZJDecice { get; }
        /// <summary>
        /// The scription nodes
        /// </summary>
        private List<KeyValuePair<ISubNode, NodeValue>> ScriptionNodes { get; set; }
        /// <summary>
        /// Held while ConnectServer rebuilds ScriptionNodes.
        /// </summary>
        object lockscription = new object();

        /// <summary>
        /// Raised just before the polling thread starts; the loop runs while it stays true.
        /// </summary>
        bool IsSubscription = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZJSubscriptionExBak" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="Items">The items.</param>
        /// <param name="GroupName">Name of the group.</param>
        public ZJSubscriptionExBak(IOpcuaSession session, List<Device.Item> Items, string GroupName, Event.ReceiveEvent.DataChangeEventHandler DataChange)
        {
            // If anything here throws, for example when the session is not a ZJSessionEx, the
            // error is logged and no thread is started, so the instance never raises DataChange.
            try
            {
                this.ZJsession = (ZJSessionEx)session;
                this.Items = Items;
                this.GroupName = GroupName;
                this.DataChange = DataChange;
                // FirstOrDefault gives null when no configured device has the server's DeviceNo,
                // and ConnectServer then registers no nodes.
                this.ZJDecice = this.ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == this.ZJsession.server.DeviceNo).FirstOrDefault();
                
                this.ScriptionNodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                //发布读取点位
                var scription = ConnectServer(Items);
                //初始化是否完成
                this.IsSubscription = true;
                // ConnectServer runs before the thread starts, so the first poll already sees
                // every node; its scan rate is boxed into the thread's start argument.
                thread = new Thread(ReSubscription);
                thread.IsBackground = true;
                thread.Start(scription);
            }
            catch(Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Connects the server.
        /// </summary>
        /// <param name="Items">The items.</param>
        private int ConnectServer(List<Item> Items)
        {
            // Gives the device's ScanRate when a device with items is found, otherwise 50; after
            // an exception it gives whatever value was set before the failure.
            int ScanRate = 50;
            try
            {
                lock (lockscription)
                {
                    // Clearing first means a call rebuilds the list rather than appending to it.
                    this.ScriptionNodes.Clear();
                    // Milliseconds since 1970-01-01 measured on the local clock; every matched
                    // node gets this same starting read time.
                    var millis = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    long initTimeline = (long)millis.TotalMilliseconds;
                    if (this.ZJDecice != null && this.ZJDecice.Items != null)
                    {
                        ScanRate = this.ZJDecice.ScanRate;
                        foreach (var node in this.ZJDecice.Items)
                        {
                            foreach (var item in Items)
                            {
                                // For each device node, the first item whose NodeId string equals
                                // the node id is used and the inner loop breaks, so a duplicate
                                // item is ignored for that node and nodes without a matching item
                                // are never polled.
                                if (node.NodeId.ToString() == item.NodeId)
                                {
                                    node.ReadTimeline = initTimeline;
                                    node.ReadInterval = item.SamplingInterval;
                                    // A station number of 0 or less keeps the node's configured
                                    // one; item StationNo 3 sets the node to 3, while 0 leaves it
                                    // unchanged.
                                    if (item.StationNo > 0)
                                    {
                                        node.StationNo = item.StationNo;
                                    }
                                    // IsOperation true and Value null mark the snapshot as not yet
                                    // reported, which makes the first poll send the node's value
                                    // even if it has not changed.
                                    this.ScriptionNodes.Add(new KeyValuePair<ISubNode, NodeValue>(
                                        node,
                                         new NodeValue
                                         {
                                             NodeId = item.NodeId,
                                             Byte = item.Byte,
                                             ClientHandle = item.ClientHandle,
                                             DecimalDigit = item.DecimalDigit,
                                             Description = item.Description,
                                             DisplayName = item.DisplayName,
                                             LanguageCode = item.LanguageCode,
                                             Name = item.Name,
                                             ServerHandle = item.ServerHandle,
                                             Type = item.Type,
                                             SamplingInterval = item.SamplingInterval,
                                             IsOperation = true,
                                             Value = null
                                         }
                                        )
                                    );
                                    // A log entry per node is written only when the device's
                                    // OperationFlag has a second entry and that entry is true.
                                    if (this.ZJDecice.OperationFlag.Count() > 1 && this.ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList sw = new ArrayList();
                                        sw.Add($"Subscription:初始化 NodeID:{node.NodeId}");
                                        Log.Log.GetIns().WriteReadmeLog(sw, Log.Log.LogType.System, this.ZJDecice.Name + "Subscription" + GroupName);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    if (this.ZJDecice != null && this.ZJDecice.SystemItems != null)
                    {
                        ScanRate = this.ZJDecice.ScanRate;
                        foreach (var node in this.ZJDecice.SystemItems)
                        {
                            foreach (var item in Items)
                            {
                                if (node.NodeId.ToString() == item.NodeId)
                                {
                                    // With Timestamp 0, the first poll of a node with id 65501 or
                                    // above computes 0 + SamplingInterval <= current time, so its
                                    // flag starts as true.
                                    node.Timestamp = 0;
                                    this.ScriptionNodes.Add(new KeyValuePair<ISubNode, NodeValue>(
                                        node,
                                         new NodeValue
                                         {
                                             NodeId = item.NodeId,
                                             Byte = item.Byte,
                                             ClientHandle = item.ClientHandle,
                                             DecimalDigit = item.DecimalDigit,
                                             Description = item.Description,
                                             DisplayName = item.DisplayName,
                                             LanguageCode = item.LanguageCode,
                                             Name = item.Name,
                                             ServerHandle = item.ServerHandle,
                                             Type = item.Type,
                                             SamplingInterval = item.SamplingInterval,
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
            return ScanRate;
        }

        private void ReSubscription(object obj)
        {
            try
            {
                // The scan rate arrives as the boxed int passed in by the constructor.
                var ScanRate = (int)obj;
                if (ZJDecice == null)
                {
                    return;
                }
                while (this.IsSubscription)
                {
                    try
                    {
                        // Each pass holds the device's lockAOperation, so it never overlaps other
                        // code that locks the same object.
                        lock (ZJDecice.lockAOperation)
                        {
                            var millis = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            // One time is taken per pass, written to every node's ReadTimeline and
                            // used for every flag check in that pass.
                            long ReadTimeline = (long)millis.TotalMilliseconds;
                            List<Device.Item> dataValues = new List<Device.Item>();
                            if (this.ScriptionNodes != null) {
                                foreach (var cv in this.ScriptionNodes) {
                                    if (cv.Key != null) {
                                        cv.Key.ReadTimeline = ReadTimeline;
                                        // Ids up to 65500 go through the value branch and ids from
                                        // 65501 through the flag branch.
                                        if (cv.Key.NodeId <= 65500) {
                                            // A node whose Value is still null is skipped, so
                                            // nothing is reported until the node holds a value.
                                            if (cv.Key.Value != null && cv.Value != null) {
                                                
                                                // Reports when the snapshot is still unsent or when
                                                // Equals finds a difference: snapshot 5 with node 5
                                                // is skipped, and node 6 is reported and becomes the
                                                // new snapshot.
                                                if (cv.Value.IsOperation || !cv.Key.Value.Equals(cv.Value.Value)) {
                                                    cv.Value.Value = cv.Key.Value;
                                                    Item dataValue = new Device.Item();
                                                    // The runtime type name must equal the TypeCode
                                                    // name. An int under TypeCode.Int32 gives "Int32" ==
                                                    // "Int32", but a short under TypeCode.Int32 fails
                                                    // and is reported as DataTypeError.
                                                    if (cv.Key.Value.GetType().Name == cv.Key.DataType.ToString()) {
                                                        // Cleared only on a successful type match, which
                                                        // marks the snapshot as sent.
                                                        cv.Value.IsOperation = false;
                                                        dataValue.NodeId = cv.Key.NodeId.ToString();
                                                        dataValue.ClientHandle = cv.Value.ClientHandle;
                                                        dataValue.ServerHandle = cv.Value.ServerHandle;
                                                        dataValue.DecimalDigit = cv.Value.DecimalDigit;
                                                        dataValue.LanguageCode = cv.Value.LanguageCode;
                                                        dataValue.Name = cv.Value.Name;
                                                        dataValue.Type = cv.Value.Type;
                                                        dataValue.Byte = cv.Value.Byte;
                                                        dataValue.DisplayName = cv.Value.DisplayName;
                                                        dataValue.Description = cv.Value.Description;
                                                        dataValue.SamplingInterval = cv.Value.SamplingInterval;
                                                        dataValue.Timestamp = cv.Key.Timestamp;
                                                        dataValue.StationNo = cv.Key.StationNo;
                                                        dataValue.ResultID = true;
                                                        dataValue.StatusCode = "GOOD";
                                                        // Unboxes the value as its declared type, so the
                                                        // reported item carries that exact type.
                                                        switch (cv.Key.DataType) {
                                                            case TypeCode.Boolean:
                                                                dataValue.Value = (bool)cv.Key.Value;
                                                                break;
                                                            case TypeCode.Int16:
                                                                dataValue.Value = (short)cv.Key.Value;
                                                                break;
                                                            case TypeCode.UInt16:
                                                                dataValue.Value = (ushort)cv.Key.Value;
                                                                break;
                                                            case TypeCode.Int32:
                                                                dataValue.Value = (int)cv.Key.Value;
                                                                break;
                                                            case TypeCode.UInt32:
                                                                dataValue.Value = (uint)cv.Key.Value;
                                                                break;
                                                            case TypeCode.Single:
                                                                dataValue.Value = (float)cv.Key.Value;
                                                                break;
                                                            case TypeCode.String:
                                                                dataValue.Value = cv.Key.Value;
                                                                break;
                                                        }
                                                    }
                                                    else {
                                                        // IsOperation stays true on a mismatch, so the node
                                                        // is reported again with DataTypeError on every pass
                                                        // until its value has the declared type.
                                                        dataValue.NodeId = cv.Key.NodeId.ToString();
                                                        dataValue.ClientHandle = cv.Value.ClientHandle;
                                                        dataValue.ServerHandle = cv.Value.ServerHandle;
                                                        dataValue.ResultID = false;
                                                        dataValue.StatusCode = "DataTypeError";
                                                    }
                                                    dataValues.Add(dataValue);
                                                }
                                            }
                                        }
                                        else if (cv.Key.NodeId >= 65501) {
                                            bool currentValue = true;
                                            if (cv.Value != null) {
                                                // True when Timestamp plus SamplingInterval is at or
                                                // before the pass time. With Timestamp 1000,
                                                // SamplingInterval 500 and time 1600, 1500 <= 1600
                                                // gives true; at time 1400 it gives false.
                                                if (cv.Key.Timestamp + cv.Value.SamplingInterval <= ReadTimeline) {
                                                    currentValue = true;
                                                }
                                                else {
                                                    currentValue = false;
                                                }
                                            }
                                            else {
                                                currentValue = false;
                                            }
                                            // Only changes are reported. The snapshot starts as
                                            // null, and true or false never equals null, so every
                                            // flag node is reported on the first pass.
                                            if (cv.Value != null && !currentValue.Equals(cv.Value.Value)) {
                                                cv.Value.Value = currentValue; 
                                                cv.Value.IsOperation = false;
                                                Item dataValue = new Device.Item();
                                                dataValue.NodeId = cv.Key.NodeId.ToString();
                                                dataValue.ClientHandle = cv.Value.ClientHandle;
                                                dataValue.ServerHandle = cv.Value.ServerHandle;
                                                dataValue.DecimalDigit = cv.Value.DecimalDigit;
                                                dataValue.LanguageCode = cv.Value.LanguageCode;
                                                dataValue.Name = cv.Value.Name;
                                                dataValue.Type = cv.Value.Type;
                                                dataValue.Byte = cv.Value.Byte;
                                                dataValue.DisplayName = cv.Value.DisplayName;
                                                dataValue.Description = cv.Value.Description;
                                                dataValue.SamplingInterval = cv.Value.SamplingInterval;
                                                dataValue.Timestamp = cv.Key.Timestamp;
                                                dataValue.StationNo = cv.Key.StationNo;
                                                dataValue.ResultID = true;
                                                dataValue.Value = currentValue;
                                                dataValues.Add(dataValue);
                                            }
                                        }
                                    }
                                }
                            } 

                            // DataChange fires at most once per pass, carrying every changed item
                            // of the group, and not at all when nothing changed.
                            if (dataValues.Count>0) {
                                this.DataChange?.Invoke(dataValues.ToArray(), GroupName);
                            }
                        }
                    }
                    catch (Exception ex) {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                    }
                    // Waits at least 50 ms, so ScanRate 20 waits 50 and ScanRate 200 waits 200.
                    // The wait comes after the lock is released and also after a failed pass,
                    // which is then tried again next cycle.
                    Thread.Sleep( ScanRate > 50? ScanRate : 50);
                }
            }
            catch (Exception ex) {
                // Only an error outside the per-pass handler, such as a start argument that is not
                // an int, ends the thread, after it is logged.
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Only lowers the flag and returns. The loop ends at its next check, up to one sleep
        /// interval later, and a pass already running finishes and may still raise DataChange.
        /// </summary>
        public void Dispose()
        {
            try
            {
                //停止订阅线程
                this.IsSubscription = false;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
    }
}
