/*
 * Wraps a named set of items on one OPC UA session and turns reads and writes of their Value
 * attribute into Item arrays. Each operation builds one request entry per input item and sends the
 * request over the session. It either blocks (SyncRead, SyncWrite) or uses BeginRead/BeginWrite
 * with a callback. It then copies each input item's details into a fresh Item alongside the server
 * result at the same index. Async calls carry the caller's handle and inputs through an
 * OperationHandle, so the private callbacks can rebuild the results and raise AsyncReadComplete or
 * AsyncWriteComplete. Errors are logged and never rethrown.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using MIMETIA.Interface;
namespace Opc.Ua.Reference.Client
{
    class OpcuaGroup : IOpcuaGroup
    {
        public OpcuaSession OPCsession { get; }

        public List<Item> Items { get; }

        public string GroupName { get; }

        /// <summary>
        /// Raised with the rebuilt items and the caller's request handle only when an async read's
        /// result count matches its request. It is not raised when the session is missing, the call
        /// throws or the counts differ.
        /// </summary>
        public event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;
        public event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;

        public OpcuaGroup(OpcuaSession OPCsession, List<Item> Items, string GroupName)
        {
            try
            {
                this.OPCsession = OPCsession;
                this.Items = Items;
                this.GroupName = GroupName;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Returns at once; the values arrive later through AsyncReadComplete, paired with the same
        /// requestHandle so callers can match replies to requests.
        /// </summary>
        public void AsyncRead(Item[] ItemValues, object requestHandle)
        {
            try
            {
                ReadValueIdCollection nodeToRead = new ReadValueIdCollection();
                //读一组值
                foreach (Item item in ItemValues){
                     // The item's NodeId is turned into text and then converted implicitly to an
                     // OPC UA NodeId, so text such as "ns=2;s=Tag1" is parsed into an id here.
                     nodeToRead.Add(new ReadValueId(){ NodeId = string.Format("{0}", item.NodeId), Handle = item.ClientHandle, AttributeId = Attributes.Value });
                }
                // BeginRead's state object is the only way ReturnRead sees the original items and
                // the caller's handle, so both ride along here.
                OperationHandle obj = new OperationHandle();
                obj.requestHandle = requestHandle;
                obj.ItemValues = ItemValues;
                // With no session the read is only logged, and no completion event ever fires for
                // this requestHandle.
                if (OPCsession != null && OPCsession.Session != null)
                {
                    // A max age of 0 asks the server for a fresh value rather than a cached one.
                    // Neither means results carry no timestamps, only value and status.
                    OPCsession.Session.BeginRead(null, 0, TimestampsToReturn.Neither, nodeToRead, ReturnRead, obj);
                }
                else
                {
                    Log.Log.GetIns().WriteErrorLog(new Exception("Session 为空 AsyncRead"), Log.Log.LogType.Error);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Completion callback for AsyncRead. OPC UA returns results in request order, so
        /// results[i] belongs to ItemValues[i].
        /// </summary>
        private void ReturnRead(IAsyncResult ar)
        {
            try
            {
                OperationHandle obj = (OperationHandle)ar.AsyncState;
                DataValueCollection results;
                DiagnosticInfoCollection diagnosticInfos;
                // EndRead throws if the service call failed; the catch then logs it and no event
                // is raised.
                OPCsession.Session.EndRead(ar, out results, out diagnosticInfos);

                // When the counts differ, the results cannot be paired by index, so nothing is
                // reported to the caller.
                if (results.Count == obj.ItemValues.Count())
                {
                    Item[] item = new Item[results.Count];

                    for (int i = 0; i < obj.ItemValues.Count(); i++)
                    {
                        item[i] = new Item();
                        item[i].NodeId=obj.ItemValues[i].NodeId;
                        item[i].ClientHandle=obj.ItemValues[i].ClientHandle;
                        item[i].ServerHandle=obj.ItemValues[i].ServerHandle;
                        item[i].DecimalDigit= obj.ItemValues[i].DecimalDigit;
                        item[i].LanguageCode= obj.ItemValues[i].LanguageCode;
                        item[i].Name=obj.ItemValues[i].Name;
                        item[i].Type=obj.ItemValues[i].Type;
                        item[i].Byte= obj.ItemValues[i].Byte;
                        item[i].DisplayName=obj.ItemValues[i].DisplayName;
                        // A status whose text upper-cases to "GOOD" sets ResultID true. Any other
                        // status, such as a bad node id, leaves it false while StatusCode keeps
                        // the text.
                        item[i].ResultID = results[i].StatusCode.ToString().ToUpper() == "GOOD" ? true : false;
                        item[i].StatusCode = results[i].StatusCode.ToString().ToUpper();
                        item[i].Value = results[i].Value;
                    }
                    AsyncReadComplete?.Invoke(item, obj.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Blocks until the server answers. It returns an empty array whenever the call throws,
        /// validation fails or the counts differ, so callers should check the length before
        /// indexing.
        /// </summary>
        public Item[] SyncRead(Item[] ItemValues)
        {
            Item [] item = new Item[0];
            try
            {
                ReadValueIdCollection nodeToRead = new ReadValueIdCollection();
                //读一组值
                foreach (Item item1 in ItemValues)
                {
                    nodeToRead.Add(new ReadValueId() { NodeId = string.Format("{0}", item1.NodeId), Handle = item1.ClientHandle, AttributeId = Attributes.Value });
                }
                DataValueCollection results;
                DiagnosticInfoCollection diagnosticInfos;
                OPCsession.Session.Read(null, 0, TimestampsToReturn.Neither, nodeToRead, out results, out diagnosticInfos);
                // These checks throw when the server returned a different number of results or
                // diagnostics than were requested; the catch turns that into the empty result.
                ClientBase.ValidateResponse(results, nodeToRead);
                ClientBase.ValidateDiagnosticInfos(diagnosticInfos, nodeToRead);
                if (results.Count == ItemValues.Count())
                {
                     item = new Item[results.Count];

                    for (int i = 0; i < ItemValues.Count(); i++)
                    {
                        item[i] = new Item();
                        item[i].NodeId = ItemValues[i].NodeId;
                        item[i].ClientHandle = ItemValues[i].ClientHandle;
                        item[i].ServerHandle = ItemValues[i].ServerHandle;
                        item[i].DecimalDigit = ItemValues[i].DecimalDigit;
                        item[i].LanguageCode = ItemValues[i].LanguageCode;
                        item[i].Name = ItemValues[i].Name;
                        item[i].Type = ItemValues[i].Type;
                        item[i].DisplayName = ItemValues[i].DisplayName;
                        item[i].Byte = ItemValues[i].Byte;
                        item[i].ResultID = results[i].StatusCode.ToString().ToUpper() == "GOOD" ? true : false;
                        item[i].StatusCode = results[i].StatusCode.ToString().ToUpper();
                        item[i].Value = results[i].Value;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            return item;
        }

        /// <summary>
        /// Mirrors AsyncRead, but without a session check: a missing session throws here, the error
        /// is logged and AsyncWriteComplete never fires.
        /// </summary>
        public void AsyncWrite(Item[] ItemValues, object requestHandle)
        {
            try
            {
                WriteValueCollection nodesToWrite = new WriteValueCollection();
                foreach (Item item in ItemValues)
                {
                    // The value is sent as given; the server judges whether its type fits the
                    // node, and a mismatch comes back as a non-good status rather than an
                    // exception.
                    nodesToWrite.Add(new WriteValue
                    {
                        NodeId = string.Format("{0}", item.NodeId),
                        AttributeId = Attributes.Value,
                        Handle = item.ClientHandle,
                        Value = new DataValue { Value = item.Value }
                    });
                }
                OperationHandle obj = new OperationHandle();
                obj.requestHandle = requestHandle;
                obj.ItemValues = ItemValues;
                OPCsession.Session.BeginWrite(null, nodesToWrite, ReturnWrite, obj);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Completion callback for AsyncWrite; it pairs statuses with inputs by index the same way
        /// ReturnRead does.
        /// </summary>
        private void ReturnWrite(IAsyncResult ar)
        {
            try
            {
                OperationHandle obj = (OperationHandle)ar.AsyncState;
                StatusCodeCollection results;
                DiagnosticInfoCollection diagnosticInfos;
                OPCsession.Session.EndWrite(ar, out results, out diagnosticInfos);
                if (results.Count == obj.ItemValues.Count())
                {
                    Item[] item = new Item[results.Count];
                    for (int i = 0; i < obj.ItemValues.Count(); i++)
                    {
                        item[i] = new Item();
                        item[i].NodeId = obj.ItemValues[i].NodeId;
                        item[i].ClientHandle = obj.ItemValues[i].ClientHandle;
                        item[i].ServerHandle = obj.ItemValues[i].ServerHandle;
                        item[i].DecimalDigit = obj.ItemValues[i].DecimalDigit;
                        item[i].LanguageCode = obj.ItemValues[i].LanguageCode;
                        item[i].Name = obj.ItemValues[i].Name;
                        item[i].Byte = obj.ItemValues[i].Byte;
                        item[i].DisplayName = obj.ItemValues[i].DisplayName;
                        // Only a status whose text is exactly "Good" counts as success. Value is
                        // not copied, so the rebuilt items carry only identity and status.
                        item[i].ResultID = results[i].ToString() == "Good" ? true : false;
                        item[i].StatusCode = results[i].ToString();
                    }
                    AsyncWriteComplete?.Invoke(item,obj.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Blocking counterpart of AsyncWrite; like SyncRead it returns an empty array on any
        /// failure or count mismatch.
        /// </summary>
        public Item[] SyncWrite(Item[] ItemValues)
        {
            Item[] item = new Item[0];
            try
            {
                WriteValueCollection nodesToWrite = new WriteValueCollection();
                foreach (Item item1 in ItemValues)
                {
                    nodesToWrite.Add(new WriteValue
                    {
                        NodeId = string.Format("{0}", item1.NodeId),
                        AttributeId = Attributes.Value,
                        Handle = item1.ClientHandle,
                        Value = new DataValue { Value = item1.Value }
                    });
                }
                StatusCodeCollection results;
                DiagnosticInfoCollection diagnosticInfos;
                // Blocks until the server has applied or rejected every write; each rejection
                // appears as a per-item status, not an exception.
                OPCsession.Session.Write(null, nodesToWrite, out results, out diagnosticInfos);

                ClientBase.ValidateResponse(results, nodesToWrite);
                ClientBase.ValidateDiagnosticInfos(diagnosticInfos, nodesToWrite);
               
                if (results.Count == ItemValues.Count())
                {
                    item = new Item[results.Count];
                    for (int i = 0; i < ItemValues.Count(); i++)
                    {
                        item[i] = new Item();
                        item[i].NodeId = ItemValues[i].NodeId;
                        item[i].ClientHandle = ItemValues[i].ClientHandle;
                        item[i].ServerHandle = ItemValues[i].ServerHandle;
                        item[i].DecimalDigit = ItemValues[i].DecimalDigit;
                        item[i].LanguageCode = ItemValues[i].LanguageCode;
                        item[i].Name = ItemValues[i].Name;
                        item[i].Byte = ItemValues[i].Byte;
                        item[i].ResultID = results[i].ToString() == "Good" ? true : false;
                        item[i].StatusCode = results[i].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
            return item;
        }
        /// <summary>
        /// State passed through BeginRead/BeginWrite and read back from IAsyncResult.AsyncState in
        /// the callbacks.
        /// </summary>
        class OperationHandle
        {
            public object requestHandle { get; set; }
            public Item[] ItemValues { get; set; }
            public OperationHandle()
            {
            }
        }
    }
}
