/*
 * Turns client read and write requests for one field device into flags on that device's shared
 * sub-item nodes, then polls those nodes every 50 ms until the flags are cleared again or the
 * device timeout runs out, and reports each point as GOOD, TimeOut, DataTypeError or a null-value
 * status. AsyncRead and AsyncWrite match request items to the device's sub items, mark the matched
 * nodes, and pass the node list to Read or Write on the thread pool through delegate BeginInvoke.
 * ReadFinishedCallback and WriteFinishedCallback collect that list with EndInvoke, build result
 * items and raise AsyncReadComplete or AsyncWriteComplete with the caller's request handle. A node
 * counts as finished once its Read or Write flag, set true here, is false again. At most one
 * asynchronous read and one asynchronous write run at a time, and SyncWrite repeats the write path
 * on the caller's thread and returns the results directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Log;
using MIMETIA.Interface;
using System.Threading;
using Opc.Ua.Reference.Client.Event;

namespace Opc.Ua.Reference.Client
{
    public class ZJGroupEx : IOpcuaGroup,IDisposable
    {
        public ZJSessionEx ZJsession { get; }
        /// <summary>
        /// Sub device whose DeviceNo equals the session server's DeviceNo, looked up once in the
        /// constructor; it is null when no configured sub device matches, and every read and write
        /// path depends on it.
        /// </summary>
        public ISubDevice ZJDecice { get; }

        public List<Device.Item> Items { get; }
        public string GroupName { get; }

        /// <summary>
        /// Raised on a thread-pool thread from ReadFinishedCallback, with one result item per
        /// matched node and the requestHandle passed to AsyncRead; it is not raised when no request
        /// item matched a sub item.
        /// </summary>
        public event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;
        /// <summary>
        /// Raised on a thread-pool thread from WriteFinishedCallback with the write results and the
        /// caller's requestHandle, under the same no-match rule as AsyncReadComplete.
        /// </summary>
        public event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;
        /// <summary>
        /// 标识是否启用异步读写
        /// </summary>
        private bool IsAsyncRead = false;
        /// <summary>
        /// Both flags are busy markers: set when an asynchronous call is accepted and cleared in
        /// the finished callback's finally block or on an exception. While one is set, a further
        /// call of that kind returns at once and never raises its completion event.
        /// </summary>
        private bool IsAsyncWrite = false;

        public ZJGroupEx(ZJSessionEx ZJsession,List<Device.Item> Items,string GroupName)
        {
            try
            {
                // The assignments come before the device lookup so that, if the lookup throws (for
                // example a null config), the object still holds its session, items and name, with
                // ZJDecice left null.
                this.ZJsession = ZJsession;
                this.Items = Items;
                this.GroupName = GroupName;
                // FirstOrDefault yields null when no sub device matches; later methods then
                // produce no results instead of throwing from here.
                ZJDecice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        #region 异步读
        /// <summary>
        /// Runs on a thread-pool thread via BeginInvoke. It polls the node list until every entry
        /// is marked done or the device timeout is used up, and returns the list wrapped with the
        /// request handle and device for ReadFinishedCallback.
        /// </summary>
        private ZJCallBackResult Read(List<KeyValuePair<ISubNode,NodeValue>> Nodes, object requestHandle)
        {
            
            try
            {
                //超时更改节点状态
                for (int i = 0; i < ZJDecice.Timeout; i += 50)
                {
                    // Each pass takes any node whose shared Read flag is now false, marks its
                    // entry as done and copies the node's current Value into the entry. With
                    // Timeout 120 the passes run at i = 0, 50 and 100, each followed by a 50 ms
                    // sleep, so the wait lasts up to about 150 ms. With Timeout 0 or less no pass
                    // runs and every entry stays not done, which the callback reports as TimeOut.
                    foreach (var node in Nodes)
                    {
                        //节点未填写或未读完毕
                        if (!node.Key.Read)
                        {
                            node.Value.IsOperation = true;
                            node.Value.Value = node.Key.Value;
                        }
                    }
                    // Stops as soon as every entry is done, so a fast device cycle ends the wait
                    // early instead of using the full timeout.
                    if (Nodes.Count(n => !n.Value.IsOperation) == 0)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                    if (i + 50 >= ZJDecice.Timeout)
                    {
                        // One more pass after the final sleep, so a node that finished during it
                        // is still marked done.
                        foreach (var node in Nodes)
                        {
                            if (!node.Key.Read)
                            {
                                node.Value.IsOperation = true;
                                node.Value.Value = node.Key.Value;
                            }
                        }
                    }
                }
                ZJCallBackResult result = new ZJCallBackResult();
                result.requestHandle= requestHandle;
                result.Nodes= Nodes;
                result.ZJDecice= ZJDecice;
                return result;
            }
            catch (Exception ex)
            {
                // If ZJDecice is null, reading its Timeout throws and ends here. The null return
                // makes ReadFinishedCallback build no items and raise no event.
                IsAsyncRead = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                return null;
            }
        }
        /// <summary>
		/// 异步读
		/// </summary>
		/// <param name="ItemValues">节点集合</param>
		/// <param name="requestHandle">用来标识唯一异步请求</param>
		public void AsyncRead(Item[] ItemValues, object requestHandle)
        {
            // Returns without doing anything, and without any later event, while a previous
            // asynchronous read has not reached its callback.
            try
            {
                if (IsAsyncRead) { 
                    return; 
                }
                IsAsyncRead = true;
                List<KeyValuePair<ISubNode, NodeValue>> Nodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                // Milliseconds between the local clock and midnight on the 1970 origin date; the
                // subtraction ignores DateTimeKind, so this is local time, not UTC. Every node in
                // this request is stamped with the same value.
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long times = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.SubItems != null)
                {
                    // The Count check keeps index 1 in range; when that flag is set, trace lines
                    // are written for this request.
                    if (ZJDecice.OperationFlag.Count()>1&& ZJDecice.OperationFlag[1])
                    {
                        ArrayList arr = new ArrayList();
                        arr.Add(string.Format("AsyncRead:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, ZJDecice.Name + requestHandle);
                    }
                    // The outer loop follows the device's SubItems, so results come back in
                    // sub-item order, not request order. Request items with no matching sub item
                    // are left out of the results. The inner break means that if the request holds
                    // the same NodeId twice, only the first item's metadata is used.
                    foreach (var node in ZJDecice.SubItems)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (node.NodeId.ToString() == item.NodeId)
                            {
                                // Setting Read to true on the shared node is the request itself;
                                // Read and the callback later treat a false flag as completion.
                                node.ReadTimeSpan = times;
                                node.Read = true;
                                // A station number of 0 or less keeps the node's existing station;
                                // only positive values overwrite it.
                                if (item.StationNo > 0)
                                {
                                    node.StationNo = item.StationNo;
                                }
                                // Every entry starts not done, with a null value; the request's
                                // metadata is carried here so the callback can echo it back in the
                                // result item.
                                Nodes.Add(new KeyValuePair<ISubNode, NodeValue>(node, new NodeValue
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
                                break;
                            }
                        }
                    }
                }
                //异步读取
                OperationItemValues runnerDelegate = new OperationItemValues(this.Read);
                // BeginInvoke returns at once, so AsyncRead returns before the device cycle has
                // run. The outcome arrives only through ReadFinishedCallback and the
                // AsyncReadComplete event.
                IAsyncResult result = runnerDelegate.BeginInvoke(Nodes,requestHandle, new AsyncCallback(ReadFinishedCallback), null);
			}
            catch (Exception ex)
            {
                // Clears the busy flag so a failure while building the request does not block all
                // later asynchronous reads.
                IsAsyncRead = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally
            {
            }
		}
        /// <summary>
        /// Runs on the thread-pool thread after Read finishes. It turns each node entry into a
        /// result item and raises AsyncReadComplete.
        /// </summary>
        private void ReadFinishedCallback(IAsyncResult ar)
        {
            try
            {
                // The AsyncResult cast and the AsyncDelegate lookup recover the
                // OperationItemValues instance that ran Read. EndInvoke on it returns Read's
                // result and ends the asynchronous call.
                if (ar == null) return;
                //获得初始异步调用对象
                AsyncResult initialResult = (AsyncResult)ar;
                //根据获得初始异步调用对象来获取异步调用委托
                OperationItemValues action = (OperationItemValues)initialResult.AsyncDelegate;
                ZJCallBackResult res = action.EndInvoke(ar);
                // Each item starts as GOOD with ResultID true, and the branches below downgrade
                // it; the StationNo comes from the shared node, so it reflects any override made
                // in AsyncRead.
                List<Item> items = new List<Item>();
                if (res != null)
                {
                    foreach (var node in res.Nodes)
                    {
                        Item item = new Item();
                        item.NodeId = node.Key.NodeId.ToString();
                        item.ClientHandle = node.Value.ClientHandle;
                        item.ServerHandle = node.Value.ServerHandle;
                        item.DecimalDigit = node.Value.DecimalDigit;
                        item.LanguageCode = node.Value.LanguageCode;
                        item.Name = node.Value.Name;
                        item.Type = node.Value.Type;
                        item.Byte = node.Value.Byte;
                        item.DisplayName = node.Value.DisplayName;
                        item.Description = node.Value.Description;
                        item.ResultID = true;
                        item.StatusCode = "GOOD";
                        item.StationNo = node.Key.StationNo;
                        // Status rules: an entry marked done with a value of the node's data type
                        // stays GOOD; a done entry whose value has another type becomes
                        // DataTypeError; a done entry with a null value becomes "Value is Null";
                        // an entry not marked done becomes TimeOut.
                        if (node.Value.IsOperation)
                        {
                            if (node.Value.Value != null)
                            {
                                // The runtime type name of the boxed value is compared to the
                                // TypeCode name. For example, a boxed int gives "Int32", which
                                // equals TypeCode.Int32.ToString(), so the unboxing casts below
                                // cannot meet a mismatched type.
                                if (node.Value.Value.GetType().Name == node.Key.DataType.ToString())
                                {
                                    item.ResultID = true;
                                    item.StatusCode = "GOOD";
                                    // Only these six type codes fill item.Value; a matching value
                                    // of any other type code leaves Value unset while the item
                                    // still reports GOOD.
                                    switch (node.Key.DataType)
                                    {
                                        case TypeCode.Boolean:
                                            // Every case takes the snapshot copied into the
                                            // entry by Read.
                                            item.Value = (bool)node.Value.Value;
                                            break;
                                        case TypeCode.Int16:
                                            item.Value = (short)node.Value.Value;
                                            break;
                                        case TypeCode.UInt16:
                                            item.Value = (ushort)node.Value.Value;
                                            break;
                                        case TypeCode.Int32:
                                            item.Value = (int)node.Value.Value;
                                            break;
                                        case TypeCode.UInt32:
                                            item.Value = (uint)node.Value.Value;
                                            break;
                                        case TypeCode.Single:
                                            item.Value = (float)node.Value.Value;
                                            break;
                                    }
                                }
                                else
                                {
                                    item.ResultID = false;
                                    item.StatusCode = "DataTypeError";
                                }
                            }
                            else {
                                item.ResultID = false;
                                item.StatusCode = "Value is Null";
                            }
                        }
                        else
                        {
                            item.ResultID = false;
                            item.StatusCode = "TimeOut";
                            // Puts the shared node's Read flag back to false so the timed-out node
                            // is no longer marked as requested.
                            node.Key.Read = false;
                        }
                        items.Add(item);
                    }
                }
                // Items exist only when res is non-null, so res.requestHandle cannot be
                // dereferenced on a null result here.
                if (items.Count > 0)
                {
                    AsyncReadComplete?.Invoke(items.ToArray(),res.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally {
                // The busy flag is released only after results are built and the event handlers
                // have returned, whether or not they threw.
                IsAsyncRead = false;
            }
        }
        #endregion
        #region 异步写
        /// <summary>
        /// 异步写
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        public void AsyncWrite(Item[] ItemValues, object requestHandle)
        {
            // Accepts a write request, flags the matched nodes with their new values, and hands
            // the wait to Write on the thread pool. The result comes back through
            // WriteFinishedCallback.
            try
            {
                // This trace line is written before the busy check, so requests dropped because a
                // write is still pending are also logged.
                if (ZJDecice!=null&&ZJDecice.OperationFlag.Count()>1&& ZJDecice.OperationFlag[1])
                {
                    ArrayList arr = new ArrayList();
                    arr.Add(string.Format("WriteReceive:IsAsyncWrite{0}", IsAsyncWrite));
                    Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, ZJDecice.Name + requestHandle);
                }
                // Returns without any later event while a previous asynchronous write has not
                // reached its callback.
                if (IsAsyncWrite) {
                    return;
                }
                IsAsyncWrite = true;
                List<KeyValuePair<ISubNode, NodeValue>> Nodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long times = (long)ts.TotalMilliseconds;
                if (ZJDecice != null && ZJDecice.SubItems != null)
                {
                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                    {
                        ArrayList arr = new ArrayList();
                        arr.Add(string.Format("WriteReceive:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, ZJDecice.Name + requestHandle);
                    }
                    foreach (var node in ZJDecice.SubItems)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (node.NodeId.ToString() == item.NodeId)
                            {
                                TypeCode dataType;
                                // The value's runtime type name is parsed into a TypeCode, for
                                // example a boxed float gives "Single" and TypeCode.Single. A name
                                // with no TypeCode counterpart makes TryParse return false. A null
                                // item.Value also makes TryParse return false, so the item is
                                // reported as DataTypeError.
                                bool result = Enum.TryParse(item.Value?.GetType().Name, out dataType);
                                if (result && dataType == node.DataType)
                                {
                                    node.WriteTimeSpan = times;
                                    node.Write = true;
                                    node.WriteValue = item.Value;
                                    node.WritePriority = item.WritePriority;
                                    if (item.StationNo > 0)
                                    {
                                        node.StationNo = item.StationNo;
                                    }
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList arr = new ArrayList();
                                        arr.Add(string.Format("AsyncWrite:NodeID:{0},Value:{1}", node.NodeId, node.WriteValue));
                                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, ZJDecice.Name + requestHandle);
                                    }
                                    Nodes.Add(new KeyValuePair<ISubNode, NodeValue>(node, new NodeValue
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
                                    // On a type mismatch the shared node is left untouched, so
                                    // nothing is written for it.
                                    if (ZJDecice.OperationFlag.Count() > 1 && ZJDecice.OperationFlag[1])
                                    {
                                        ArrayList arr = new ArrayList();
                                        arr.Add(string.Format("WriteReceive:Error,NodeID:{0},数据类型错误", node.NodeId));
                                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, ZJDecice.Name + requestHandle);
                                    }
                                    // The entry is pre-marked done so Write's polling does not
                                    // wait on it. StatusCode DataTypeError lets
                                    // WriteFinishedCallback report it no matter what the polling
                                    // later copies in.
                                    Nodes.Add(new KeyValuePair<ISubNode, NodeValue>(node, new NodeValue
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
                                // Same first-match rule as in AsyncRead: one request item per sub
                                // item, results in SubItems order.
                                break;
                            }
                        }
                    }
                }
                //异步写入
                OperationItemValues runnerDelegate = new OperationItemValues(this.Write);
                // BeginInvoke returns immediately; Write runs on the thread pool and
                // WriteFinishedCallback raises AsyncWriteComplete.
                IAsyncResult result = runnerDelegate.BeginInvoke(Nodes, requestHandle, new AsyncCallback(WriteFinishedCallback), null);
            }
            catch (Exception ex)
            {
                // Clears the busy flag so a failing request does not block later asynchronous
                // writes.
                IsAsyncWrite = false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally
            {
            }
        }


        /// <summary>
        /// 异步写回调
        /// </summary>
        /// <param name="ar"></param>
        private void WriteFinishedCallback(IAsyncResult ar)
        {
            // Runs after Write finishes: recovers the Write result through EndInvoke, turns each
            // entry into a result item and raises AsyncWriteComplete.
            try
            {
                if (ar == null) return;
                //获得初始异步调用对象
                AsyncResult initialResult = (AsyncResult)ar;
                //根据获得初始异步调用对象来获取异步调用委托
                OperationItemValues action = (OperationItemValues)initialResult.AsyncDelegate;
                ZJCallBackResult res = action.EndInvoke(ar);
                List<Item> items = new List<Item>();
                if (res != null)
                {
                    foreach (var node in res.Nodes)
                    {
                        Item item = new Item();
                        item.NodeId = node.Key.NodeId.ToString();
                        item.ClientHandle = node.Value.ClientHandle;
                        item.ServerHandle = node.Value.ServerHandle;
                        item.DecimalDigit = node.Value.DecimalDigit;
                        item.LanguageCode = node.Value.LanguageCode;
                        item.Name = node.Value.Name;
                        item.Type = node.Value.Type;
                        item.Byte = node.Value.Byte;
                        item.DisplayName = node.Value.DisplayName;
                        item.Description = node.Value.Description;
                        item.WritePriority = node.Value.WritePriority;
                        item.StationNo= node.Key.StationNo;
                        // DataTypeError is checked first because those entries were pre-marked
                        // done; testing IsOperation first would report them as GOOD.
                        if (node.Value.StatusCode == "DataTypeError")
                        {
                            item.ResultID = false;
                            item.StatusCode = "DataTypeError";
                        }
                        else{
                            if (node.Value.IsOperation)
                            {
                                item.ResultID = true;
                                item.StatusCode = "GOOD";
                                // The returned value is the node's Value as copied by Write when
                                // its Write flag cleared, not the value that was sent.
                                item.Value = node.Value.Value;
                            }
                            else
                            {
                                item.ResultID = false;
                                item.StatusCode = "TimeOut";
                                // Puts the shared node's Write flag back to false so a timed-out
                                // write is no longer left marked as pending.
                                node.Key.Write = false;
                            }
                        }
                        items.Add(item);
                    }
                }
                if (items.Count > 0)
                {
                    AsyncWriteComplete?.Invoke(items.ToArray(), res.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            finally
            {
                // Released in finally so the next AsyncWrite is accepted even if building results
                // or an event handler throws.
                IsAsyncWrite = false;
            }
        }
        /// <summary>
        /// 写入支持回调函数
        /// </summary>
        /// <param name="Nodes"></param>
        /// <returns></returns>
        private ZJCallBackResult Write(List<KeyValuePair<ISubNode, NodeValue>> Nodes, object requestHandle)
        {

            // Same polling as Read but on the shared Write flag: every 50 ms a node whose flag is
            // now false is marked done and gets the node's current Value. Polling stops when all
            // entries are done or after about Timeout ms rounded up to a multiple of 50. Entries
            // pre-marked as DataTypeError are already done and never delay the exit.
            try
            {
                //超时更改节点状态
                for (int i = 0; i < ZJDecice.Timeout; i += 50)
                {
                    foreach (var node in Nodes)
                    {
                        //节点未写入完毕
                        if (!node.Key.Write)
                        {
                            node.Value.IsOperation = true;
                            node.Value.Value = node.Key.Value;
                        }
                    }
                    if (Nodes.Count(n => !n.Value.IsOperation) == 0)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
                ZJCallBackResult result = new ZJCallBackResult();
                result.requestHandle = requestHandle;
                result.Nodes = Nodes;
                result.ZJDecice = ZJDecice;
                return result;
            }
            catch (Exception ex)
            {
                // Reached when ZJDecice is null or the polling throws. The null return makes
                // WriteFinishedCallback raise no event, and the busy flag is cleared here as well
                // as in the callback.
                IsAsyncWrite= false;
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                return null;
            }
        }
        /// <summary>
        /// 同步读
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <returns></returns>
        public Device.Item[] SyncRead(Device.Item[] ItemValues)
        {
            
            // Returns null for every input without touching the device or any node.
            return null;
        }
        #endregion
        /// <summary>
        /// 同步写
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <returns></returns>
        public Device.Item[] SyncWrite(Device.Item[] ItemValues)
        {
            // Blocking write: it matches, flags and polls like AsyncWrite plus Write, but on the
            // caller's thread, and it does not check or set IsAsyncWrite. The call can block for
            // up to about the device timeout.
            try
            {
                List<KeyValuePair<ISubNode, NodeValue>> Nodes = new List<KeyValuePair<ISubNode, NodeValue>>();
                // The sub device is looked up again on every call instead of using ZJDecice, so it
                // reflects the configuration at call time.
                ISubDevice SubDevice = ZJsession.ZJConfig.subDevices.Where(d => d.DeviceNo == ZJsession.server.DeviceNo).FirstOrDefault();
                TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long times = (long)ts.TotalMilliseconds;
                if (SubDevice != null && SubDevice.SubItems != null)
                {
                    if (SubDevice.OperationFlag.Count() > 1 && SubDevice.OperationFlag[1])
                    {
                        ArrayList arr = new ArrayList();
                        arr.Add(string.Format("WriteReceive:地址数量{0}", ItemValues.Length));
                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, SubDevice.Name + "SyncWrite");
                    }
                    foreach (var node in SubDevice.SubItems)
                    {
                        foreach (var item in ItemValues)
                        {
                            if (node.NodeId.ToString() == item.NodeId)
                            {
                                TypeCode dataType;
                                bool result = Enum.TryParse(item.Value?.GetType().Name, out dataType);
                                // As in AsyncWrite, only a value whose runtime type matches the
                                // node's DataType is flagged for writing. Unlike AsyncWrite, no
                                // WritePriority is passed to the node.
                                if (result && dataType == node.DataType)
                                {
                                    node.WriteTimeSpan = times;
                                    node.Write = true;
                                    node.WriteValue = item.Value;
                                    if (item.StationNo > 0)
                                    {
                                        node.StationNo = item.StationNo;
                                    }
                                    if (SubDevice.OperationFlag.Count() > 1 && SubDevice.OperationFlag[1])
                                    {
                                        ArrayList arr = new ArrayList();
                                        arr.Add(string.Format("AsyncWrite:NodeID:{0},Value:{1}", node.NodeId, node.WriteValue));
                                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, SubDevice.Name + "SyncWrite");
                                    }
                                    Nodes.Add(new KeyValuePair<ISubNode, NodeValue>(node, new NodeValue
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
                                    // A mismatched value leaves the node untouched; its entry is
                                    // pre-marked done with DataTypeError so the polling below does
                                    // not wait for it.
                                    if (SubDevice.OperationFlag.Count() > 1 && SubDevice.OperationFlag[1])
                                    {
                                        ArrayList arr = new ArrayList();
                                        arr.Add(string.Format("WriteReceive:Error,NodeID:{0},数据类型错误", node.NodeId));
                                        Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.System, SubDevice.Name + "SyncWrite");
                                    }
                                    Nodes.Add(new KeyValuePair<ISubNode, NodeValue>(node, new NodeValue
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
                //超时更改节点状态
                for (int i = 0; i < SubDevice.Timeout; i += 50)
                {
                    // Each pass marks entries whose node Write flag has cleared and copies in the
                    // node's Value. For example, with Timeout 200 the passes run at i = 0, 50, 100
                    // and 150, for at most about 200 ms of waiting.
                    foreach (var node in Nodes)
                    {
                        //节点未写入完毕
                        if (!node.Key.Write)
                        {
                            node.Value.IsOperation = true;
                            node.Value.Value = node.Key.Value;
                        }
                    }
                    if (Nodes.Count(n => !n.Value.IsOperation) == 0)
                    {
                        break;
                    }
                    // Task.Delay(50).Wait() blocks the calling thread for each 50 ms step, just as
                    // Thread.Sleep does in Read and Write.
                    Task.Delay(50).Wait();
                }
                List<Item> items = new List<Item>();
                foreach (var node in Nodes)
                {
                    Item item = new Item();
                    item.NodeId = node.Key.NodeId.ToString();
                    item.ClientHandle = node.Value.ClientHandle;
                    item.ServerHandle = node.Value.ServerHandle;
                    item.DecimalDigit = node.Value.DecimalDigit;
                    item.LanguageCode = node.Value.LanguageCode;
                    item.Name = node.Value.Name;
                    item.Type = node.Value.Type;
                    item.Byte = node.Value.Byte;
                    item.DisplayName = node.Value.DisplayName;
                    item.Description = node.Value.Description;
                    item.ResultID = true;
                    item.StatusCode = "GOOD";
                    // DataTypeError is checked before IsOperation for the same reason as in
                    // WriteFinishedCallback: those entries were pre-marked done.
                    if (node.Value.StatusCode == "DataTypeError")
                    {
                        item.ResultID = false;
                        item.StatusCode = "DataTypeError";
                    }
                    else
                    {
                        if (node.Value.IsOperation)
                        {
                            item.ResultID = true;
                            item.StatusCode = "GOOD";
                            item.Value = node.Value.Value;
                        }
                        else
                        {
                            item.ResultID = false;
                            item.StatusCode = "TimeOut";
                            // Puts the node's Write flag back to false, so a timed-out synchronous
                            // write is no longer left pending on the shared node.
                            node.Key.Write = false;
                        }
                    }
                    items.Add(item);
                }
                // One item per matched sub item, in SubItems order; request items with no matching
                // sub item are missing from the array.
                return items.ToArray();
            }
            catch (Exception ex)
            {
                // Returns null when no sub device matches (reading SubDevice.Timeout throws); no
                // partial results are returned.
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                return null;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Only clears the two busy flags. A Read or Write already running on the thread pool
        /// continues, and its callback still raises the completion event.
        /// </summary>
        public void Dispose()
        {
            IsAsyncRead = false;
            IsAsyncWrite = false;
        }

        private delegate void OperationDelegate(List<KeyValuePair<ISubNode, NodeValue>> Nodes);
        /// <summary>
        /// Signature shared by Read and Write so both can run through delegate BeginInvoke and
        /// EndInvoke, which .NET Framework supports, with the callback recovering the instance from
        /// AsyncResult.AsyncDelegate.
        /// </summary>
        private delegate ZJCallBackResult OperationItemValues(List<KeyValuePair<ISubNode, NodeValue>> Nodes, object requestHandle);
    }
}
