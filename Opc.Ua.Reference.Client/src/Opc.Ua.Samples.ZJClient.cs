/*
 * Lets callers read or write device values in batches. Each requested NodeId is matched against
 * the sub-nodes of the device whose DeviceNo equals the session server's, and each matched node
 * gets its Read or Write flag set. The code then polls every 50 ms until those flags are cleared
 * again or the device's Timeout, in milliseconds, has been counted up. The configured sub-nodes
 * are the shared state: this code puts flags, timestamps, write values and station numbers on
 * them, and reads back their Value once a flag is cleared. AsyncRead and AsyncWrite wait on a
 * worker task and hand one result per matched node to AsyncReadComplete or AsyncWriteComplete,
 * while SyncWrite waits on the caller's thread and returns the results. A busy flag per direction
 * allows only one asynchronous read and one asynchronous write at a time, and Dispose resets both
 * flags.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// Keeps no request state between calls apart from the two busy flags; all per-request data
    /// lives in local lists of (configured sub-node, NodeValue) pairs built inside each method.
    /// </summary>
    public class ZJGroup : IOpcuaGroup, IDisposable
    {
        /// <summary>
        /// Supplies the device configuration (ZJConfig.subDevices) and server.DeviceNo, which
        /// together pick the one device whose sub-nodes every read and write searches; it is read
        /// anew on each call, so configuration changes show up at the next request.
        /// </summary>
        public ZJSession ZJsession { get; }
        public List<Device.Item> Items { get; }
        public string GroupName { get; }
        /// <summary>
        /// Raised at most once per accepted AsyncRead, with one Item per matched configured node in
        /// configuration order; it is not raised when no requested NodeId matched, and an exception
        /// thrown by a handler reaches the outer catch of AsyncRead, which logs it and clears the
        /// busy flag.
        /// </summary>
        public event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;
        /// <summary>
        /// Raised at most once per accepted AsyncWrite under the same rules, including
        /// DataTypeError entries for values whose type did not match the node.
        /// </summary>
        public event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;

        /// <summary>
        /// Busy guard for AsyncRead: while true, further AsyncRead calls return at once with no
        /// lookup and no event. It is cleared at the end of the result callback, in the outer
        /// catch, or by Dispose; if none of these runs, the group accepts no more reads.
        /// </summary>
        private bool IsAsyncRead = false;
        /// <summary>
        /// Same guard for AsyncWrite; SyncWrite never checks, sets or clears it.
        /// </summary>
        private bool IsAsyncWrite = false;

        public ZJGroup(ZJSession ZJsession, List<Device.Item> Items, string GroupName)
        {
            // The assignments cannot throw, so a null session is stored as given; it only surfaces
            // in the read and write methods, where the first access to ZJsession.ZJConfig throws
            // and their catch blocks log it.
            try
            {
                this.ZJsession = ZJsession;
                this.Items = Items;
                this.GroupName = GroupName;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions; results arrive only
        /// through AsyncReadComplete, and requestHandle is passed back unchanged with them so the
        /// caller can pair the answer with its request.
        /// </summary>
        public async void AsyncRead(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (!IsAsyncRead)
                {
                    // Set before any lookup so that a call arriving during the wait is ignored;
                    // every exit path must clear it again.
                    IsAsyncRead = true;
                    var ReadNodes = new List<KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>>();
                    // Only the first device whose DeviceNo equals the session server's is used; if
                    // none matches, ZJDecice is null, no node is flagged, the later access to
                    // ZJDecice.Timeout throws inside the worker and is logged, and the call ends
                    // with an empty result list and no event.
                    var ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
                    // Elapsed milliseconds from the fixed origin to the local DateTime.Now,
                    // truncated to a long and stored on each matched node as its request time; a
                    // span of 2.75 s would give 2750.
                    var tsCurrent = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    long CurrentTimes = (long)tsCurrent.TotalMilliseconds;
                    if (ZJDecice != null && ZJDecice.SubItems != null)
                    {
                        // OperationFlag[1] switches on trace logging; the Count() check keeps an
                        // array with fewer than two entries from raising an index error.
                        if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                        {
                            ArrayList arrRec = new ArrayList();
                            arrRec.Add($"AsyncRead:地址数量{ItemValues.Length}");
                            Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                        }
                        // The outer loop runs over configured nodes, so results come back in
                        // configuration order, not request order; requested NodeIds that match no
                        // configured node are dropped without a result.
                        foreach (var NodeItem in ZJDecice.SubItems)
                        {
                            foreach (var AddrItem in ItemValues)
                            {
                                // Matching is exact, case-sensitive string equality between the
                                // node's NodeId.ToString() and the requested NodeId, so the caller
                                // must send the same textual form.
                                if (NodeItem.NodeId.ToString() == AddrItem.NodeId)
                                {
                                    // Read = true on the shared node is the pending request the
                                    // wait loop watches; the node counts as served once Read is
                                    // false again, and its Value is then taken as the result.
                                    NodeItem.ReadTimeSpan = CurrentTimes;
                                    NodeItem.Read = true;
                                    // A StationNo of zero or less keeps the station already on the
                                    // node; a positive one overrides it on the shared node and
                                    // stays there for later requests.
                                    if (AddrItem.StationNo > 0)
                                    {
                                        NodeItem.StationNo = AddrItem.StationNo;
                                    }
                                    // The NodeValue carries the caller's item data through to the
                                    // result; IsOperation false means not yet served, and Value is
                                    // filled only when the node is served.
                                    ReadNodes.Add(new KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>(NodeItem,
                                        new NodeValue()
                                        {
                                            NodeId = AddrItem.NodeId,
                                            Byte = AddrItem.Byte,
                                            ClientHandle = AddrItem.ClientHandle,
                                            DecimalDigit = AddrItem.DecimalDigit,
                                            Description = AddrItem.Description,
                                            DisplayName = AddrItem.DisplayName,
                                            LanguageCode = AddrItem.LanguageCode,
                                            Name = AddrItem.Name,
                                            ServerHandle = AddrItem.ServerHandle,
                                            Type = AddrItem.Type,
                                            IsOperation = false,
                                            StatusCode = "GOOD",
                                            StationNo = AddrItem.StationNo,
                                            Value = null
                                        }
                                        ));
                                    // Leaves the inner loop after the first matching request
                                    // entry, so a NodeId listed twice in the request gives one
                                    // result, built from its first occurrence.
                                    break;
                                }
                            }
                        }
                    }
                    // The token is not cancelled until the worker and its continuation have
                    // finished; cts.Cancel at the end serves only to run the registered callback
                    // that builds and sends the results.
                    var cts = new CancellationTokenSource();
                    var cToken = cts.Token;
                    // 如果线程要取消，可以实现这个方法  
                    cToken.Register(() =>
                    {
                        // Runs synchronously inside cts.Cancel, on the thread that resumed after
                        // the await, and turns each (node, NodeValue) pair into one result Item.
                        List<Device.Item> arr = new List<Device.Item>();
                        foreach (var rn in ReadNodes)
                        {
                            Device.Item item = new Device.Item();
                            // NodeId and StationNo come from the configured node, so a positive
                            // requested StationNo is echoed back, while zero reports the node's
                            // own station.
                            item.NodeId = rn.Key.NodeId.ToString();
                            item.ClientHandle = rn.Value.ClientHandle;
                            item.ServerHandle = rn.Value.ServerHandle;
                            item.DecimalDigit = rn.Value.DecimalDigit;
                            item.LanguageCode = rn.Value.LanguageCode;
                            item.Name = rn.Value.Name;
                            item.Type = rn.Value.Type;
                            item.Byte = rn.Value.Byte;
                            item.DisplayName = rn.Value.DisplayName;
                            item.Description = rn.Value.Description;
                            // Defaults to success; the branches below downgrade it.
                            item.ResultID = true;
                            item.StatusCode = "GOOD";
                            item.StationNo = rn.Key.StationNo;
                            if (rn.Value.IsOperation)
                            {
                                if (rn.Value.Value != null)
                                {
                                    // The served value's runtime type name must equal the node's
                                    // DataType name; for example, a boxed short gives "Int16",
                                    // which matches TypeCode.Int16, while a mismatch reports
                                    // DataTypeError.
                                    if ((rn.Value.Value.GetType()).Name == rn.Key.DataType.ToString())
                                    {
                                        item.ResultID = true;
                                        item.StatusCode = "GOOD";
                                        // Every case returns the value captured by the wait loop;
                                        // other types are returned as the boxed object.
                                        switch (rn.Key.DataType)
                                        {
                                            case TypeCode.Boolean:
                                                item.Value = (bool)rn.Value.Value; break;
                                            case TypeCode.Int16:
                                                item.Value = (short)rn.Value.Value; break;
                                            case TypeCode.UInt16:
                                                item.Value = (ushort)rn.Value.Value; break;
                                            case TypeCode.Int32:
                                                item.Value = (int)rn.Value.Value; break;
                                            case TypeCode.UInt32:
                                                item.Value = (uint)rn.Value.Value; break;
                                            case TypeCode.Single:
                                                item.Value = (float)rn.Value.Value; break;
                                            default:
                                                item.Value = rn.Value.Value; break;
                                        }
                                    }
                                    else
                                    {
                                        item.ResultID = false;
                                        item.StatusCode = "DataTypeError";
                                    }
                                }
                                else
                                {
                                    item.ResultID = false;
                                    item.StatusCode = "Value is Null";
                                }
                            }
                            else
                            {
                                // Not served within the timeout: Read is cleared here so the node
                                // no longer carries this call's request.
                                item.ResultID = false;
                                item.StatusCode = "TimeOut";
                                rn.Key.Read = false;
                            }
                            arr.Add(item);
                        }
                        // With no matched node there is no event at all, so a request with no
                        // known NodeIds gets no answer.
                        if (arr.Count > 0)
                        {
                            AsyncReadComplete?.Invoke(arr.ToArray(), requestHandle);
                        }
                        // Cleared last, so a new AsyncRead started from inside an event handler is
                        // still ignored.
                        IsAsyncRead = false;
                    });
                    // Polls on a thread-pool thread: each pass marks nodes whose Read flag has
                    // been cleared as served and snapshots their Value, and stops when none is
                    // left unserved.
                    await Task.Run(() =>
                        {
                            try
                            {
                                int Timeout = 0;
                                // Timeout grows by 50 per pass rather than by measured time, so a
                                // device Timeout of 1000 allows at most 20 passes, about 1 s plus
                                // the work in each pass; a Timeout of zero or less skips the loop
                                // and every node reports TimeOut.
                                while (Timeout < ZJDecice.Timeout)
                                {
                                    foreach (var ANode in ReadNodes)
                                    {
                                        // A node served in an earlier pass is snapshotted again on
                                        // each later pass while its Read stays false, so the
                                        // reported value is the one seen on the last pass.
                                        if (!ANode.Key.Read)
                                        {
                                            ANode.Value.IsOperation = true;
                                            ANode.Value.Value = ANode.Key.Value;
                                        }
                                    }
                                    // The completion check comes before the sleep, so a fully
                                    // served batch returns without an extra 50 ms.
                                    if (ReadNodes.Count(d => d.Value.IsOperation == false) == 0)
                                        break;
                                    Timeout += 50;
                                    Thread.Sleep(50);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                            }
                        }, cToken).ContinueWith((t) =>
                        {
                            Task.Delay(100);
                        }, cToken);
                    // Cancel(true) runs the callback above on this thread; with
                    // throwOnFirstException set, an exception from the callback or from an event
                    // handler propagates into the outer catch.
                    cts.Cancel(true);
                }
            }
            catch (Exception ex)
            {
                // Clears the busy flag on any failure so the group accepts reads again; nodes
                // flagged before a failure in the matching stage keep Read = true.
                IsAsyncRead = false;
                Log.Log.GetIns().WriteErrorLog(ex, Opc.Ua.Reference.Client.Log.Log.LogType.Error);
            }
            finally
            { }
        }

        /// <summary>
        /// Same flow as AsyncRead, except that each request value must have the node's DataType
        /// before the node is flagged for writing, and results go out through AsyncWriteComplete.
        /// </summary>
        public async void AsyncWrite(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (!IsAsyncWrite)
                {
                    IsAsyncWrite = true;
                    var WriteNodes = new List<KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>>();
                    var ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
                    var tsCurrent = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    long CurrentTimes = (long)tsCurrent.TotalMilliseconds;
                    if (ZJDecice != null && ZJDecice.SubItems != null)
                    {
                        if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                        {
                            ArrayList arrRec = new ArrayList();
                            arrRec.Add($"WriteReceive:地址数量{ItemValues.Length}");
                            Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                        }
                        foreach (var NodeItem in ZJDecice.SubItems)
                        {
                            foreach (var AddrItem in ItemValues)
                            {
                                if (NodeItem.NodeId.ToString() == AddrItem.NodeId)
                                {
                                    // The request value's runtime type name is parsed as a
                                    // TypeCode, so a float gives "Single" and TypeCode.Single; a
                                    // name that is not a TypeCode member, or a different code,
                                    // takes the DataTypeError branch. A null Value throws here and
                                    // ends the call in the outer catch without an event.
                                    if (Enum.TryParse(AddrItem.Value.GetType().Name, out TypeCode typeCode) && typeCode == NodeItem.DataType)
                                    {
                                        // Write, WriteValue, WritePriority and the timestamp go
                                        // onto the shared node; Write = true is the pending
                                        // request the wait loop watches, and it counts as done
                                        // once Write is false again.
                                        NodeItem.WriteTimeSpan = CurrentTimes;
                                        NodeItem.Write = true;
                                        NodeItem.WriteValue = AddrItem.Value;
                                        NodeItem.WritePriority = AddrItem.WritePriority;
                                        if (AddrItem.StationNo > 0)
                                        {
                                            NodeItem.StationNo = AddrItem.StationNo;
                                        }
                                        if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                        {
                                            ArrayList arrRec = new ArrayList();
                                            arrRec.Add($"AsyncWrite:NodeID:{NodeItem.NodeId},Value:{NodeItem.WriteValue}");
                                            Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                                        }
                                        WriteNodes.Add(new KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>
                                            (
                                             NodeItem,
                                             new NodeValue()
                                             {
                                                 NodeId = AddrItem.NodeId,
                                                 Byte = AddrItem.Byte,
                                                 ClientHandle = AddrItem.ClientHandle,
                                                 DecimalDigit = AddrItem.DecimalDigit,
                                                 Description = AddrItem.Description,
                                                 DisplayName = AddrItem.DisplayName,
                                                 LanguageCode = AddrItem.LanguageCode,
                                                 Name = AddrItem.Name,
                                                 ServerHandle = AddrItem.ServerHandle,
                                                 Type = AddrItem.Type,
                                                 WritePriority = AddrItem.WritePriority,
                                                 StationNo = AddrItem.StationNo,
                                                 IsOperation = false,
                                                 StatusCode = "GOOD",
                                                 Value = null
                                             }
                                            ));
                                        break;
                                    }
                                    else
                                    {
                                        if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                        {
                                            ArrayList arrRec = new ArrayList();
                                            arrRec.Add($"WriteReceive:Error,NodeID:{NodeItem.NodeId},数据类型错误");
                                            Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                                        }
                                        // A type mismatch still yields a result entry but leaves
                                        // the node unflagged; IsOperation true keeps the wait loop
                                        // from waiting on it, and the StatusCode marks it for a
                                        // DataTypeError result.
                                        WriteNodes.Add(new KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>
                                            (
                                            NodeItem,
                                            new NodeValue()
                                            {
                                                NodeId = AddrItem.NodeId,
                                                StationNo = AddrItem.StationNo,
                                                Byte = AddrItem.Byte,
                                                ClientHandle = AddrItem.ClientHandle,
                                                DecimalDigit = AddrItem.DecimalDigit,
                                                Description = AddrItem.Description,
                                                DisplayName = AddrItem.DisplayName,
                                                LanguageCode = AddrItem.LanguageCode,
                                                Name = AddrItem.Name,
                                                ServerHandle = AddrItem.ServerHandle,
                                                Type = AddrItem.Type,
                                                IsOperation = true,
                                                WritePriority = AddrItem.WritePriority,
                                                StatusCode = "DataTypeError",
                                                Value = null
                                            }
                                            ));
                                        // As in the matching branch, only the first request entry
                                        // for this node is used, valid or not.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    var cts = new CancellationTokenSource();
                    var cToken = cts.Token;
                    // 如果线程要取消，可以实现这个方法  
                    cToken.Register(() =>
                    {
                        List<Device.Item> arr = new List<Device.Item>();
                        foreach (var rn in WriteNodes)
                        {
                            Device.Item item = new Device.Item();
                            item.NodeId = rn.Key.NodeId.ToString();
                            item.ClientHandle = rn.Value.ClientHandle;
                            item.ServerHandle = rn.Value.ServerHandle;
                            item.DecimalDigit = rn.Value.DecimalDigit;
                            item.LanguageCode = rn.Value.LanguageCode;
                            item.Name = rn.Value.Name;
                            item.Type = rn.Value.Type;
                            item.Byte = rn.Value.Byte;
                            item.DisplayName = rn.Value.DisplayName;
                            item.Description = rn.Value.Description;
                            item.WritePriority = rn.Value.WritePriority;
                            item.ResultID = true;
                            item.StatusCode = "GOOD";
                            item.StationNo = rn.Key.StationNo;
                            // The mismatch marker set during matching takes precedence over the
                            // served state, since the wait loop may also have set IsOperation and
                            // Value on such an entry.
                            if (rn.Value.StatusCode == "DataTypeError")
                            {
                                item.ResultID = false;
                                item.StatusCode = "DataTypeError";
                            }
                            else
                            {
                                if (rn.Value.IsOperation)
                                {
                                    item.ResultID = true;
                                    item.StatusCode = "GOOD";
                                    // A served write reports the node's Value as captured by the
                                    // wait loop, not WriteValue, so the caller sees what the node
                                    // held once Write was cleared.
                                    item.Value = rn.Value.Value;
                                }
                                else
                                {
                                    item.ResultID = false;
                                    item.StatusCode = "TimeOut";
                                    // Timed-out writes withdraw the request by clearing Write on
                                    // the shared node.
                                    rn.Key.Write = false;
                                }
                            }
                            arr.Add(item);
                        }
                        if (arr.Count > 0)
                        {
                            AsyncWriteComplete?.Invoke(arr.ToArray(), requestHandle);
                        }
                        // As in AsyncRead, cleared only after the event, so an AsyncWrite issued
                        // from a handler is ignored.
                        IsAsyncWrite = false;
                    });
                    // Same 50 ms polling as the read wait, watching Write instead of Read.
                    await Task.Run(() =>
                        {
                            try
                            {
                                int Timeout = 0;
                                while (Timeout < ZJDecice.Timeout)
                                {
                                    foreach (var ANode in WriteNodes)
                                    {
                                        if (!ANode.Key.Write)
                                        {
                                            ANode.Value.IsOperation = true;
                                            ANode.Value.Value = ANode.Key.Value;
                                        }
                                    }
                                    if (WriteNodes.Count(d => d.Value.IsOperation == false) == 0)
                                        break;
                                    Timeout += 50;
                                    Thread.Sleep(50);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                            }
                        }, cToken).ContinueWith((t) =>
                        {
                            Task.Delay(100);
                        }, cToken);
                    // Runs the result callback; exceptions from it or from AsyncWriteComplete
                    // handlers reach the outer catch.
                    cts.Cancel(true);
                }
            }
            catch (Exception ex)
            {
                // Lets the group accept writes again after any failure; nodes already flagged keep
                // Write = true.
                IsAsyncWrite = false;
                Log.Log.GetIns().WriteErrorLog(ex, Opc.Ua.Reference.Client.Log.Log.LogType.Error);
            }
            finally
            { }
        }

        public Device.Item[] SyncRead(Device.Item[] ItemValues)
        {
            return null;
        }

        /// <summary>
        /// Blocking counterpart of AsyncWrite: the same matching and type check, then the wait runs
        /// on the caller's thread and the results are returned instead of raised. It never checks
        /// or sets the AsyncWrite busy flag, and it leaves each node's WritePriority unchanged.
        /// </summary>
        public Device.Item[] SyncWrite(Device.Item[] ItemValues)
        {
            try
            {
                var WriteNodes = new List<KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>>();
                // If no device matches, ZJDecice stays null and the ZJDecice.Timeout check below
                // throws, so the method logs and returns null rather than an empty array.
                var ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
                var tsCurrent = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long CurrentTimes = (long)tsCurrent.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.SubItems != null)
                {
                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                    {
                        ArrayList arrRec = new ArrayList();
                        arrRec.Add($"WriteReceive:地址数量{ItemValues.Length}");
                        Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + "SyncWrite", null);
                    }
                    foreach (var NodeItem in ZJDecice.SubItems)
                    {
                        foreach (var AddrItem in ItemValues)
                        {
                            if (NodeItem.NodeId.ToString() == AddrItem.NodeId)
                            {
                                if (Enum.TryParse(AddrItem.Value.GetType().Name, out TypeCode typeCode) && typeCode == NodeItem.DataType)
                                {
                                    NodeItem.WriteTimeSpan = CurrentTimes;
                                    NodeItem.Write = true;
                                    NodeItem.WriteValue = AddrItem.Value;
                                    if (AddrItem.StationNo > 0)
                                    {
                                        NodeItem.StationNo = AddrItem.StationNo;
                                    }
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList arrRec = new ArrayList();
                                        arrRec.Add($"AsyncWrite:NodeID:{NodeItem.NodeId},Value:{NodeItem.WriteValue}");
                                        Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + "SyncWrite", null);
                                    }
                                    WriteNodes.Add(new KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>
                                         (
                                         NodeItem,
                                         new NodeValue()
                                         {
                                             NodeId = AddrItem.NodeId,
                                             Byte = AddrItem.Byte,
                                             ClientHandle = AddrItem.ClientHandle,
                                             DecimalDigit = AddrItem.DecimalDigit,
                                             Description = AddrItem.Description,
                                             DisplayName = AddrItem.DisplayName,
                                             LanguageCode = AddrItem.LanguageCode,
                                             Name = AddrItem.Name,
                                             ServerHandle = AddrItem.ServerHandle,
                                             Type = AddrItem.Type,
                                             StationNo = AddrItem.StationNo,
                                             IsOperation = false,
                                             StatusCode = "GOOD",
                                             Value = null
                                         }
                                         ));
                                    break;
                                }
                                else
                                {
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList arrRec = new ArrayList();
                                        arrRec.Add($"WriteReceive:Error,NodeID:{NodeItem.NodeId},数据类型错误");
                                        Log.Log.GetIns().WriteReadmeLog(arrRec, Log.Log.LogType.System, ZJDecice.Name + "SyncWrite", null);
                                    }
                                    WriteNodes.Add(new KeyValuePair<MIMETIA.Interface.ISubNode, NodeValue>
                                        (
                                        NodeItem,
                                        new NodeValue()
                                        {
                                            NodeId = AddrItem.NodeId,
                                            Byte = AddrItem.Byte,
                                            ClientHandle = AddrItem.ClientHandle,
                                            DecimalDigit = AddrItem.DecimalDigit,
                                            Description = AddrItem.Description,
                                            DisplayName = AddrItem.DisplayName,
                                            LanguageCode = AddrItem.LanguageCode,
                                            Name = AddrItem.Name,
                                            ServerHandle = AddrItem.ServerHandle,
                                            Type = AddrItem.Type,
                                            IsOperation = true,
                                            StationNo = AddrItem.StationNo,
                                            StatusCode = "DataTypeError",
                                            Value = null
                                        }
                                        ));
                                    break;
                                }
                            }
                        }
                    }
                }
                int Timeout = 0;
                // Blocks the caller for up to about ZJDecice.Timeout milliseconds in 50 ms steps;
                // a Timeout of 500 means at most 10 waits.
                while (Timeout < ZJDecice.Timeout)
                {
                    foreach (var ANode in WriteNodes)
                    {
                        if (!ANode.Key.Write)
                        {
                            ANode.Value.IsOperation = true;
                            ANode.Value.Value = ANode.Key.Value;
                        }
                    }
                    if (WriteNodes.Count(d => d.Value.IsOperation == false) == 0)
                        break;
                    Timeout += 50;
                    Task.Delay(50).Wait();
                }
                List<Device.Item> arr = new List<Device.Item>();
                foreach (var rn in WriteNodes)
                {
                    Device.Item item = new Device.Item();
                    item.NodeId = rn.Key.NodeId.ToString();
                    item.ClientHandle = rn.Value.ClientHandle;
                    item.ServerHandle = rn.Value.ServerHandle;
                    item.DecimalDigit = rn.Value.DecimalDigit;
                    item.LanguageCode = rn.Value.LanguageCode;
                    item.Name = rn.Value.Name;
                    item.Type = rn.Value.Type;
                    item.Byte = rn.Value.Byte;
                    item.DisplayName = rn.Value.DisplayName;
                    item.Description = rn.Value.Description;
                    item.ResultID = true;
                    item.StatusCode = "GOOD";
                    // DataTypeError and timed-out entries report ResultID false; a served write
                    // returns the node's Value captured in the last pass.
                    if (rn.Value.StatusCode == "DataTypeError")
                    {
                        item.ResultID = false;
                        item.StatusCode = "DataTypeError";
                    }
                    else
                    {
                        if (rn.Value.IsOperation)
                        {
                            item.ResultID = true;
                            item.StatusCode = "GOOD";
                            item.Value = rn.Value.Value;
                        }
                        else
                        {
                            item.ResultID = false;
                            item.StatusCode = "TimeOut";
                            // Clears the pending Write on timeout so the node no longer carries
                            // this request.
                            rn.Key.Write = false;
                        }
                    }
                    arr.Add(item);
                }
                // An empty array when no requested NodeId matched a configured node; null only
                // when an exception was caught.
                return arr.ToArray();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Opc.Ua.Reference.Client.Log.Log.LogType.Error);
                return null;
            }
            finally
            { }
        }

        /// <summary>
        /// Only resets the busy flags so the next AsyncRead or AsyncWrite is accepted; a wait
        /// already running is not stopped and still raises its event and sets its flag to false
        /// when done.
        /// </summary>
        public void Dispose()
        {
            IsAsyncRead = false;
            IsAsyncWrite = false;
        }
    }
}
