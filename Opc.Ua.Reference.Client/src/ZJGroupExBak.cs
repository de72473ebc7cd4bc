/*
 * Lets a client read or write a batch of tags on one configured sub-device by raising Read or
 * Write flags on the matching device items and then polling until those flags drop or the device
 * Timeout passes. The constructor resolves the sub-device once from the session config by device
 * number. AsyncRead pairs each matched device item with a NodeValue that carries the caller's
 * handles, runs ReadRun on a thread-pool delegate, and ReadFinishedCallback turns the pairs into
 * Items for AsyncReadComplete along with the request handle. AsyncWrite runs Write the same way
 * with its own completion callback, and SyncWrite does the flagging, waiting and result mapping on
 * the caller's thread. The IsAsyncRead and IsAsyncWrite flags allow one outstanding asynchronous
 * operation of each kind; Dispose clears both, and each completion callback clears its own after
 * mapping results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using static Opc.Ua.Reference.Client.Event.ReceiveEvent;
using MIMETIA.Interface;
using Opc.Ua.Reference.Client.Log;
using Opc.Ua.Reference.Client.Device;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// Holds no lock. The state it shares is the ISubNode objects in ZJDecice.Items, whose Read,
    /// Write, WriteValue and StationNo it changes and whose flags are lowered by other code. Any
    /// other group over the same sub-device works on the same objects.
    /// </summary>
    public class ZJGroupExBak : IOpcuaGroup, IDisposable
    {
        /// <summary>
        /// True from the moment AsyncRead accepts a request until ReadFinishedCallback finishes.
        /// While it is set, further AsyncRead calls return at once and raise no event, so a dropped
        /// call never gets a completion.
        /// </summary>
        private bool IsAsyncRead = false;
        /// <summary>
        /// Same gate for AsyncWrite; SyncWrite never checks it.
        /// </summary>
        private bool IsAsyncWrite = false;
        /// <summary>
        /// Callback state of the outstanding AsyncWrite; Write stores its node list here.
        /// </summary>
        private ZJCallBackResult AsyncWriteResult;
        /// <summary>
        /// Matches ReadRun and WriteRun, so ReadRun can be started with BeginInvoke on the thread
        /// pool.
        /// </summary>
        private delegate void OperationDelegate(List<KeyValuePair<ISubNode, NodeValue>> Nodes);
        /// <summary>
        /// Matches Write for AsyncWrite's BeginInvoke. WriteFinishedCallback recovers this delegate
        /// type from the AsyncResult in order to call EndInvoke.
        /// </summary>
        private delegate void OperationItemValues(Item[] ItemValues, object requestHandle);
        public ZJSessionEx ZJsession { get; }
        /// <summary>
        /// The first sub-device whose DeviceNo equals the session server's DeviceNo, or null when
        /// none matches; the asynchronous paths read only this value.
        /// </summary>
        public ISubDevice ZJDecice { get; }
        public List<Item> Items { get; }
        public string GroupName { get; }

        /// <summary>
        /// Raised on a thread-pool thread by ReadFinishedCallback with one Item per matched tag and
        /// the caller's request handle. It is not raised when no requested tag matched a device
        /// item.
        /// </summary>
        public event AsyncReadCompleteEventHandler AsyncReadComplete;
        public event AsyncWriteCompleteEventHandler AsyncWriteComplete;

        /// <summary>
        /// Properties are assigned in order, and any exception is logged instead of thrown. A null
        /// session, for example, still stores Items and GroupName but leaves ZJDecice null.
        /// </summary>
        public ZJGroupExBak(ZJSessionEx ZJsession, List<Item> Items, string GroupName)
        {
            try
            {
                this.ZJsession = ZJsession;
                this.Items = Items;
                this.GroupName = GroupName;
                this.ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Waits for each flagged device item's Read to become false, then copies that item's
        /// current Value into the paired NodeValue and marks it done. It checks every 100 ms until
        /// all are done or the summed sleep reaches ZJDecice.Timeout. With Timeout 1000 the checks
        /// happen at 0, 100 … 900 ms (ten passes) before it gives up. A Timeout of 0 or less skips
        /// the loop and leaves every node undone.
        /// </summary>
        private void ReadRun(List<KeyValuePair<ISubNode, NodeValue>> ReadNodes)
        {
            try
            {
                int TimeCount = 0;
                while (TimeCount < ZJDecice.Timeout)
                {
                    foreach (var ReadNode in ReadNodes)
                    {
                        // Once the flag is down, later passes copy Value again, so the node keeps
                        // the item's Value as of the last pass.
                        if (!ReadNode.Key.Read)
                        {
                            ReadNode.Value.IsOperation = true;
                            ReadNode.Value.Value = ReadNode.Key.Value;
                        }
                    }
                    // Leaves early when no node is still waiting; an empty list leaves on the
                    // first pass.
                    if (ReadNodes.Count(n => !n.Value.IsOperation) == 0)
                    {
                        break;
                    }
                    TimeCount += 100;
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Matches requested items to device items by NodeId text and sets Read, a timestamp and an
        /// optional station on each match. It then starts ReadRun asynchronously and returns before
        /// any value has been read.
        /// </summary>
        public void AsyncRead(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (IsAsyncRead)
                {
                    return;
                }
                IsAsyncRead = true;
                List<KeyValuePair<ISubNode, NodeValue>> ReadNodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                // Milliseconds from 1970 to the local clock's current time (DateTime.Now, not
                // UTC). The same value is stamped on every item flagged in this call.
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var timestamp = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.Items != null)
                {
                    // OperationFlag[1] switches on detail logging, and the Count check keeps the
                    // index in range when the array has fewer than two entries. Entries are keyed
                    // by the device name joined with the request handle's string form.
                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                    {
                        ArrayList TestLogArrDelcalr = new ArrayList();
                        TestLogArrDelcalr.Add(string.Format("AsyncRead:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(TestLogArrDelcalr, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                    }
                    // The outer loop runs over device items, so results come back in the device's
                    // item order, not the request's. Requested NodeIds with no device item are
                    // dropped and produce no result.
                    foreach (var ZJItem in ZJDecice.Items)
                    {
                        foreach (var item in ItemValues)
                        {
                            // Exact string match, e.g. a device NodeId that prints as ns=2;s=Tag1
                            // matches only an Item whose NodeId is that same text.
                            if (ZJItem.NodeId.ToString() == item.NodeId)
                            {
                                ZJItem.ReadTimeSpan = timestamp;
                                ZJItem.Read = true;
                                // A StationNo of 0 or below keeps the station already stored on
                                // the device item.
                                if (item.StationNo > 0)
                                {
                                    ZJItem.StationNo = item.StationNo;
                                }
                                // The NodeValue starts undone with no value and brings the
                                // caller's handles back to the result; ReadRun fills it in place.
                                ReadNodes.Add(new KeyValuePair<ISubNode, NodeValue>(ZJItem,
                                    new NodeValue()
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
                                        IsOperation = false,
                                        StatusCode = "GOOD",
                                        StationNo = item.StationNo,
                                        Value = null
                                    }));
                                // Stops at the first request with this NodeId, so duplicates in
                                // ItemValues add one entry, not several.
                                break;
                            }
                        }
                    }
                }
                OperationDelegate Operation = new OperationDelegate(ReadRun);
                // Passed as the AsyncState so the callback receives the same node list that
                // ReadRun changed, plus the original request handle.
                ZJCallBackResult ZJcallBackResult = new ZJCallBackResult();
                ZJcallBackResult.requestHandle = requestHandle;
                ZJcallBackResult.Nodes = ReadNodes;
                ZJcallBackResult.ZJDecice = ZJDecice;
                // BeginInvoke queues ReadRun to the thread pool. ReadFinishedCallback then runs on
                // that pool thread after ReadRun returns.
                var Result = Operation.BeginInvoke(ReadNodes, new AsyncCallback(ReadFinishedCallback), ZJcallBackResult);
            }
            catch (Exception ex)
            {
                // Clears the gate so a failure before the delegate starts does not block later
                // reads.
                IsAsyncRead = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds one Item per node, taking the station from the device item and the handles and
        /// descriptive fields from the NodeValue. Status is chosen in order: an undone node gives
        /// TimeOut; a done node with a null value gives "Value is Null"; a value whose runtime type
        /// name differs from the device DataType gives DataTypeError; anything else gives GOOD.
        /// </summary>
        private void ReadFinishedCallback(IAsyncResult ar)
        {
            try
            {
                if (ar == null || ar.AsyncState == null)
                {
                    return;
                }
                ZJCallBackResult Result = (ZJCallBackResult)(ar.AsyncState);
                List<Item> resultItems = new List<Item>();
                foreach (var AsyncReadNodes in Result.Nodes)
                {
                    Item addItem = new Item();
                    addItem.NodeId = AsyncReadNodes.Key.NodeId.ToString();
                    addItem.ClientHandle = AsyncReadNodes.Value.ClientHandle;
                    addItem.ServerHandle = AsyncReadNodes.Value.ServerHandle;
                    addItem.DecimalDigit = AsyncReadNodes.Value.DecimalDigit;
                    addItem.LanguageCode = AsyncReadNodes.Value.LanguageCode;
                    addItem.Name = AsyncReadNodes.Value.Name;
                    addItem.Type = AsyncReadNodes.Value.Type;
                    addItem.Byte = AsyncReadNodes.Value.Byte;
                    addItem.DisplayName = AsyncReadNodes.Value.DisplayName;
                    addItem.Description = AsyncReadNodes.Value.Description;
                    addItem.ResultID = true;
                    addItem.StatusCode = "GOOD";
                    addItem.StationNo = AsyncReadNodes.Key.StationNo;
                    if (AsyncReadNodes.Value.IsOperation)
                    {
                        if (AsyncReadNodes.Value.Value != null)
                        {
                            // Compares type names. A boxed int has Name Int32, which equals
                            // TypeCode.Int32.ToString(), while a boxed double (Double) fails
                            // against a Single tag.
                            if (AsyncReadNodes.Value.Value.GetType().Name == AsyncReadNodes.Key.DataType.ToString())
                            {
                                addItem.ResultID = true;
                                addItem.StatusCode = "GOOD";
                                // Only these six types assign addItem.Value. Any other matching
                                // DataType, such as Double or String, is reported GOOD with Value
                                // left unset.
                                switch (AsyncReadNodes.Key.DataType)
                                {
                                    case TypeCode.Boolean: addItem.Value = (bool)(AsyncReadNodes.Value.Value); break;
                                    case TypeCode.Int16: addItem.Value = (short)(AsyncReadNodes.Value.Value); break;
                                    case TypeCode.UInt16: addItem.Value = (ushort)(AsyncReadNodes.Value.Value); break;
                                    case TypeCode.Int32: addItem.Value = (int)(AsyncReadNodes.Value.Value); break;
                                    case TypeCode.UInt32: addItem.Value = (uint)(AsyncReadNodes.Value.Value); break;
                                    case TypeCode.Single: addItem.Value = (float)(AsyncReadNodes.Value.Value); break;
                                }
                            }
                            else
                            {
                                addItem.ResultID = false;
                                addItem.StatusCode = "DataTypeError";
                            }
                        }
                        else
                        {
                            addItem.ResultID = false;
                            addItem.StatusCode = "Value is Null";
                        }
                    }
                    else
                    {
                        addItem.ResultID = false;
                        addItem.StatusCode = "TimeOut";
                        // Lowers Read so the expired request does not stay pending on the device
                        // item.
                        AsyncReadNodes.Key.Read = false;
                    }
                    resultItems.Add(addItem);
                }
                // When no tags matched, no event is raised, but the gate below is still cleared.
                if (resultItems.Count > 0)
                {
                    AsyncReadComplete?.Invoke(resultItems.ToArray(), Result.requestHandle);
                }
                // This is cleared only after the event handlers return, so a handler that calls
                // AsyncRead again is rejected.
                IsAsyncRead = false;
            }
            catch (Exception ex)
            {
                IsAsyncRead = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Same wait as ReadRun but keyed on the Write flag. Len counts the nodes still waiting
        /// during the same pass, so the list is walked once per check.
        /// </summary>
        private void WriteRun(List<KeyValuePair<ISubNode, NodeValue>> WriteNodes)
        {
            try
            {
                int TimeCount = 0;
                while (TimeCount < ZJDecice.Timeout)
                {
                    int Len = 0;
                    foreach (var ReadNode in WriteNodes)
                    {
                        if (!ReadNode.Key.Write)
                        {
                            ReadNode.Value.IsOperation = true;
                            ReadNode.Value.Value = ReadNode.Key.Value;
                        }
                        if (!ReadNode.Value.IsOperation)
                            Len++;
                    }
                    if (Len == 0)
                    {
                        break;
                    }
                    TimeCount += 100;
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Flags matching device items for writing. For each match, the value's runtime type must
        /// parse to a TypeCode equal to the item's DataType. Accepted items get WriteValue,
        /// WritePriority, a timestamp and Write set. Rejected items are recorded as already done
        /// with DataTypeError, so no wait is spent on them.
        /// </summary>
        private void Write(Item[] ItemValues, object requestHandle)
        {
            try
            {
                List<KeyValuePair<ISubNode, NodeValue>> WriteNodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                AsyncWriteResult.Nodes = WriteNodes;
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var timestamp = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.Items != null)
                {
                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                    {
                        ArrayList TestLogArrDelcalr = new ArrayList();
                        TestLogArrDelcalr.Add(string.Format("WriteReceive:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(TestLogArrDelcalr, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                    }
                    foreach (var ZJItem in ZJDecice.Items)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ZJItem.NodeId.ToString() == item.NodeId)
                            {
                                TypeCode t;
                                // Enum.TryParse on the type name: a boxed ushort gives "UInt16",
                                // which becomes TypeCode.UInt16. A type with no TypeCode member,
                                // such as Guid, fails to parse and counts as a type error. A null
                                // Value throws at GetType and ends the call in the catch.
                                if (Enum.TryParse(item.Value.GetType().Name, out t) && (t == ZJItem.DataType))
                                {
                                    ZJItem.WriteTimeSpan = timestamp;
                                    ZJItem.Write = true;
                                    ZJItem.WriteValue = item.Value;
                                    // WritePriority is copied to both the device item and the
                                    // NodeValue, so it comes back in the result.
                                    ZJItem.WritePriority = item.WritePriority;
                                    if (item.StationNo > 0)
                                    {
                                        ZJItem.StationNo = item.StationNo;
                                    }
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList TestLogArr = new ArrayList();
                                        TestLogArr.Add(string.Format("AsyncWrite:NodeID:{0},Value:{1}", ZJItem.NodeId, ZJItem.WriteValue));
                                        Log.Log.GetIns().WriteReadmeLog(TestLogArr, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                                    }
                                    WriteNodes.Add(new KeyValuePair<ISubNode, NodeValue>(ZJItem,
                                        new NodeValue()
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
                                            WritePriority = item.WritePriority,
                                            StationNo = item.StationNo,
                                            IsOperation = false,
                                            StatusCode = "",
                                            Value = null
                                        }));
                                }
                                else
                                {
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList TestLogArr = new ArrayList();
                                        TestLogArr.Add(string.Format("WriteReceive:Error,NodeID:{0},数据类型错误", ZJItem.NodeId));
                                        Log.Log.GetIns().WriteReadmeLog(TestLogArr, Log.Log.LogType.System, ZJDecice.Name + requestHandle, null);
                                    }
                                    // IsOperation true together with StatusCode DataTypeError
                                    // marks the node as finished with an error before any waiting
                                    // starts.
                                    WriteNodes.Add(new KeyValuePair<ISubNode, NodeValue>(ZJItem,
                                        new NodeValue()
                                        {
                                            NodeId = item.NodeId,
                                            StationNo = item.StationNo,
                                            Byte = item.Byte,
                                            ClientHandle = item.ClientHandle,
                                            DecimalDigit = item.DecimalDigit,
                                            Description = item.Description,
                                            DisplayName = item.DisplayName,
                                            LanguageCode = item.LanguageCode,
                                            Name = item.Name,
                                            ServerHandle = item.ServerHandle,
                                            Type = item.Type,
                                            IsOperation = true,
                                            WritePriority = item.WritePriority,
                                            StatusCode = "DataTypeError",
                                            Value = null
                                        }));
                                }
                                break;
                            }
                        }
                    }
                }
                WriteRun(WriteNodes);
            }
            catch (Exception ex)
            {
                // Clears the gate when flagging fails partway. Items flagged before the exception
                // keep Write set.
                IsAsyncWrite = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs Write on the thread pool through BeginInvoke, with WriteFinishedCallback as its
        /// completion. A call made while IsAsyncWrite is set is dropped without an event.
        /// </summary>
        public void AsyncWrite(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (IsAsyncWrite)
                {
                    return;
                }
                IsAsyncWrite = true;
                OperationItemValues Operation = new OperationItemValues(Write);
                ZJCallBackResult ZJcallBackResult = new ZJCallBackResult();
                ZJcallBackResult.requestHandle = requestHandle;
                ZJcallBackResult.ZJDecice = ZJDecice;
                AsyncWriteResult = ZJcallBackResult;
                var Result = Operation.BeginInvoke(ItemValues, requestHandle, new AsyncCallback(WriteFinishedCallback), ZJcallBackResult);
            }
            catch (Exception ex)
            {
                IsAsyncWrite = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Casts the IAsyncResult to the remoting AsyncResult to get back the OperationItemValues
        /// delegate, then calls EndInvoke to complete the call. Each node becomes an Item carrying
        /// its WritePriority and the device item's station.
        /// </summary>
        private void WriteFinishedCallback(IAsyncResult ar)
        {
            try
            {
                if (ar == null || ar.AsyncState == null)
                {
                    return;
                }
                AsyncResult asyncResult = (AsyncResult)ar;
                OperationItemValues delegateFunc = (OperationItemValues)asyncResult.AsyncDelegate;
                ZJCallBackResult Result = (ZJCallBackResult)(ar.AsyncState);
                delegateFunc.EndInvoke(ar);
                List<Item> resultItems = new List<Item>();
                foreach (var AsyncWriteNodes in Result.Nodes)
                {
                    Item addItem = new Item();
                    addItem.NodeId = AsyncWriteNodes.Key.NodeId.ToString();
                    addItem.ClientHandle = AsyncWriteNodes.Value.ClientHandle;
                    addItem.ServerHandle = AsyncWriteNodes.Value.ServerHandle;
                    addItem.DecimalDigit = AsyncWriteNodes.Value.DecimalDigit;
                    addItem.LanguageCode = AsyncWriteNodes.Value.LanguageCode;
                    addItem.Name = AsyncWriteNodes.Value.Name;
                    addItem.Type = AsyncWriteNodes.Value.Type;
                    addItem.Byte = AsyncWriteNodes.Value.Byte;
                    addItem.DisplayName = AsyncWriteNodes.Value.DisplayName;
                    addItem.Description = AsyncWriteNodes.Value.Description;
                    addItem.WritePriority = AsyncWriteNodes.Value.WritePriority;
                    addItem.StationNo = AsyncWriteNodes.Key.StationNo;
                    // The status string is checked first because rejected nodes are also marked
                    // IsOperation true and would otherwise be reported GOOD.
                    if (AsyncWriteNodes.Value.StatusCode == "DataTypeError")
                    {
                        addItem.ResultID = false;
                        addItem.StatusCode = "DataTypeError";
                    }
                    else
                    {
                        if (AsyncWriteNodes.Value.IsOperation)
                        {
                            addItem.ResultID = true;
                            addItem.StatusCode = "GOOD";
                            // Reports the device item's Value as captured when its Write flag
                            // dropped, not the value that was requested.
                            addItem.Value = AsyncWriteNodes.Value.Value;
                        }
                        else
                        {
                            addItem.ResultID = false;
                            addItem.StatusCode = "TimeOut";
                            // Lowers Write so the expired request does not stay pending on the
                            // device item.
                            AsyncWriteNodes.Key.Write = false;
                        }
                    }
                    resultItems.Add(addItem);
                }
                if (resultItems.Count > 0)
                {
                    AsyncWriteComplete?.Invoke(resultItems.ToArray(), Result.requestHandle);
                }
                // As with reads, this is cleared only after the AsyncWriteComplete handlers
                // return.
                IsAsyncWrite = false;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        public Item[] SyncRead(Item[] ItemValues)
        {
            return null;
        }

        /// <summary>
        /// Flags and waits on the calling thread, blocking it for up to ZJDecice.Timeout, and
        /// returns one Item per matched tag in device item order. It ignores the IsAsyncWrite gate,
        /// so it can run while an AsyncWrite is in flight, and it returns null when anything
        /// throws.
        /// </summary>
        public Item[] SyncWrite(Item[] ItemValues)
        {
            try
            {
                List<KeyValuePair<ISubNode, NodeValue>> WriteNodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                // Looks the sub-device up again from the session config instead of using the
                // constructor's ZJDecice, so a config change since construction is seen here.
                var ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var timestamp = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.Items != null)
                {
                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                    {
                        ArrayList TestLogArrDelcalr = new ArrayList();
                        TestLogArrDelcalr.Add(string.Format("WriteReceive:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(TestLogArrDelcalr, Log.Log.LogType.System, ZJDecice.Name + "SyncWrite", null);
                    }
                    foreach (var ZJItem in ZJDecice.Items)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (ZJItem.NodeId.ToString() == item.NodeId)
                            {
                                TypeCode t;
                                // A null item.Value throws at GetType, which sends the whole call
                                // to the catch so it returns null; items flagged before that keep
                                // Write set.
                                if (Enum.TryParse(item.Value.GetType().Name, out t) && (t == ZJItem.DataType))
                                {
                                    ZJItem.WriteTimeSpan = timestamp;
                                    ZJItem.Write = true;
                                    ZJItem.WriteValue = item.Value;
                                    if (item.StationNo > 0)
                                    {
                                        ZJItem.StationNo = item.StationNo;
                                    }
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList TestLogArr = new ArrayList();
                                        TestLogArr.Add(string.Format("AsyncWrite:NodeID:{0},Value:{1}", ZJItem.NodeId, ZJItem.WriteValue));
                                        Log.Log.GetIns().WriteReadmeLog(TestLogArr, Log.Log.LogType.System, ZJDecice.Name + "SyncWrite", null);
                                    }
                                    WriteNodes.Add(new KeyValuePair<ISubNode, NodeValue>(ZJItem,
                                        new NodeValue()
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
                                            StationNo = item.StationNo,
                                            IsOperation = false,
                                            StatusCode = "GOOD",
                                            Value = null
                                        }));
                                }
                                else
                                {
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList TestLogArr = new ArrayList();
                                        TestLogArr.Add(string.Format("WriteReceive:Error,NodeID:{0},数据类型错误", ZJItem.NodeId));
                                        Log.Log.GetIns().WriteReadmeLog(TestLogArr, Log.Log.LogType.System,  ZJDecice.Name + "SyncWrite", null);
                                    }
                                    WriteNodes.Add(new KeyValuePair<ISubNode, NodeValue>(ZJItem,
                                        new NodeValue()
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
                                            IsOperation = true,
                                            StationNo = item.StationNo,
                                            StatusCode = "DataTypeError",
                                            Value = null
                                        }));
                                }
                                break;
                            }
                        }
                    }
                }
                int TimeCount = 0;
                // Polls every 50 ms instead of 100, so with Timeout 1000 there are up to 20
                // checks, at 0, 50 … 950 ms.
                while (ZJDecice != null && TimeCount < ZJDecice.Timeout)
                {
                    foreach (var ReadNode in WriteNodes)
                    {
                        if (!ReadNode.Key.Write)
                        {
                            ReadNode.Value.IsOperation = true;
                            ReadNode.Value.Value = ReadNode.Key.Value;
                        }
                    }
                    if (WriteNodes.Count(n => !n.Value.IsOperation) == 0)
                    {
                        break;
                    }
                    TimeCount += 50;
                    // Blocks the calling thread for each step, just as a sleep would.
                    Task.Delay(50).Wait();
                }
                // Same status mapping as WriteFinishedCallback: DataTypeError first, then GOOD
                // with the captured value for done nodes, and TimeOut with the device Write flag
                // lowered for the rest.
                List<Item> resultItems = new List<Item>();
                foreach (var AsyncWriteNodes in WriteNodes)
                {
                    Item addItem = new Item();
                    addItem.NodeId = AsyncWriteNodes.Key.NodeId.ToString();
                    addItem.ClientHandle = AsyncWriteNodes.Value.ClientHandle;
                    addItem.ServerHandle = AsyncWriteNodes.Value.ServerHandle;
                    addItem.DecimalDigit = AsyncWriteNodes.Value.DecimalDigit;
                    addItem.LanguageCode = AsyncWriteNodes.Value.LanguageCode;
                    addItem.Name = AsyncWriteNodes.Value.Name;
                    addItem.Type = AsyncWriteNodes.Value.Type;
                    addItem.Byte = AsyncWriteNodes.Value.Byte;
                    addItem.DisplayName = AsyncWriteNodes.Value.DisplayName;
                    addItem.Description = AsyncWriteNodes.Value.Description;
                    addItem.ResultID = true;
                    addItem.StatusCode = "GOOD";
                    if (AsyncWriteNodes.Value.StatusCode == "DataTypeError")
                    {
                        addItem.ResultID = false;
                        addItem.StatusCode = "DataTypeError";
                    }
                    else
                    {
                        if (AsyncWriteNodes.Value.IsOperation)
                        {
                            addItem.ResultID = true;
                            addItem.StatusCode = "GOOD";
                            addItem.Value = AsyncWriteNodes.Value.Value;
                        }
                        else
                        {
                            addItem.ResultID = false;
                            addItem.StatusCode = "TimeOut";
                            AsyncWriteNodes.Key.Write = false;
                        }
                    }
                    resultItems.Add(addItem);
                }
                return resultItems.ToArray();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Only resets the two gates so new AsyncRead or AsyncWrite calls are accepted. It does not
        /// stop a running wait, whose callback may still fire later, and it does not lower any Read
        /// or Write flags already set on device items.
        /// </summary>
        public void Dispose()
        {
            IsAsyncRead = false;
            IsAsyncWrite = false;
        }
    }
}
