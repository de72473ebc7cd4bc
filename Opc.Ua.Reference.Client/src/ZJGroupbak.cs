/*
 * Groups a set of points on one device and turns read and write batches into binary TCP requests.
 * AsyncRead and AsyncWrite parse each item's NodeId as a 16-bit point number and pack the valid
 * items behind a command byte and the device number. They hand the frame, together with a
 * NetCallback holding per-item state and the request handle, to one of two SubTCPClient instances.
 * Each client's NetComplete handler splits the reply into fixed-size records, matches them to the
 * requested items by point number and raises AsyncReadComplete or AsyncWriteComplete. Items that
 * cannot be encoded are never sent but still come back in the event with ResultID false and a
 * reason in StatusCode. The constructor must have built netServer and both clients from a
 * host:port URL before anything can be sent.
 */
using System;
using System.Collections.Generic;
using Opc.Ua.Reference.Client.Device;
using MIMETIA.Interface;
using MIMETIA.Interface.NeWork;
using Opc.Ua.Reference.Client.Log;
using MIMETIA.Interface.SubEnum;
using System.Linq;
using Opc.Ua.Reference.Client.Event;

namespace Opc.Ua.Reference.Client
{
    /// <summary>
    /// Results always reach callers through the two completion events, never as return values, and
    /// each event carries the requestHandle the caller passed in.
    /// </summary>
    public class ZJGroupbak : IOpcuaGroup
    {
        public ZJSession ZJsession { get; }
        public List<Opc.Ua.Reference.Client.Device.Item> Items { get; }
        public string GroupName { get; }
        public event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;
        public event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;

        /// <summary>
        /// Endpoint shared by both clients; its DeviceNo is copied into the second byte of every
        /// request frame.
        /// </summary>
        private MIMETIA.Interface.NeWork.NetServer netServer;
        /// <summary>
        /// Reads and writes use separate clients so each reply reaches the handler that knows its
        /// record layout: 8-byte records for reads and 4-byte records for writes.
        /// </summary>
        private MIMETIA.Interface.SubTCPClient<Item> netTCPClientRead;
        private MIMETIA.Interface.SubTCPClient<Item> netTCPClientWrite;

        public ZJGroupbak(ZJSession ZJsession, List<Opc.Ua.Reference.Client.Device.Item> Items, string GroupName)
        {
            try
            {
                this.ZJsession = ZJsession;
                this.Items = Items;
                this.GroupName = GroupName;
                netServer = new MIMETIA.Interface.NeWork.NetServer();
                // The URL must split into exactly two parts, e.g. "plc:502" gives RemoteIP "plc"
                // and port 502. Any other shape leaves both clients null, and so does a
                // non-numeric port, which throws into the catch below. Later sends then fail
                // inside the async methods' own catch blocks and are only logged.
                string[] arr = this.ZJsession.server.url.Split(':');
                if (arr.Count() == 2)
                {
                    netServer.RemoteIP = arr[0];
                    netServer.RemotePort = int.Parse(arr[1]);
                    netServer.DeviceNo = this.ZJsession.server.DeviceNo;
                    netServer.ReceiveTimeout = 500;

                    netTCPClientRead = new SubTCPClient<Item>();
                    // Subscribing here, once per group, routes every read reply to
                    // NetTCPClientRead_NetComplete.
                    netTCPClientRead.NetComplete += NetTCPClientRead_NetComplete;

                    netTCPClientWrite = new SubTCPClient<Item>();
                    netTCPClientWrite.NetComplete += NetTCPClientWrite_NetComplete;
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        #region Read
        /// <summary>
        /// Encodes the batch, sends only the items whose NodeId parses, and reports the rest either
        /// with the reply or at once if nothing could be sent. Exceptions are logged and no event
        /// is raised.
        /// </summary>
        public void AsyncRead(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Its ItemValues list keeps one entry per input item in input order, sent or not.
                // It is what the reply handler works from.
                NetCallback<Item> callback = new NetCallback<Item>();
                callback.ItemValues = new List<Item>();
                callback.requestHandle = requestHandle;

                // Command byte placed first in every read request frame.
                byte CommandID = 0x0a;
                List<byte[]> NodeId = new List<byte[]>();
                foreach (Item item in ItemValues)
                {
                    ushort result;
                    // TryParse fails for non-digits and for values above 65535. Such items are not
                    // sent and are marked failed with a reason.
                    bool rsID = ushort.TryParse(item.NodeId, out result);
                    if (rsID)
                    {
                        byte[] td = new byte[2];
                        // GetBytes(ushort) yields two bytes in machine order, little-endian on
                        // x86, so point 300 (0x012C) becomes 0x2C, 0x01.
                        byte[] t = BitConverter.GetBytes(result);
                        t.CopyTo(td, 0);
                        NodeId.Add(td);
                    }
                    // The copy drops the caller's Value. ResultID here only records whether the
                    // item went into the frame.
                    callback.ItemValues.Add(new Item
                    {
                        NodeId = item.NodeId,
                        ClientHandle = item.ClientHandle,
                        Byte = item.Byte,
                        DecimalDigit = item.DecimalDigit,
                        LanguageCode = item.LanguageCode,
                        Name = item.Name,
                        Description = item.Description,
                        DisplayName = item.DisplayName,
                        ServerHandle = item.ServerHandle,
                        Type = item.Type,
                        ResultID = rsID,
                        StatusCode = rsID ? "" : "NodeId Is not a numerical"
                    });
                }

                // Frame layout is command, DeviceNo, then two bytes per point. Points 12 and 300
                // give a 6-byte frame: 0x0a, DeviceNo, 0x0C, 0x00, 0x2C, 0x01.
                if (NodeId.Count > 0)
                {
                    byte[] arr = new byte[NodeId.Count() * 2 + 2];
                    arr[0] = CommandID;
                    arr[1] = netServer.DeviceNo;
                    for (int i = 0; i < NodeId.Count; i++)
                    {
                        NodeId[i].CopyTo(arr, i * 2 + 2);
                    }
                    netTCPClientRead.Send(netServer, callback, arr);
                }
                else if (callback.ItemValues.Count > 0)
                {
                    // No item was sendable, so failures are reported immediately on the caller's
                    // thread. An empty input array reaches neither branch and raises no event.
                    Item[] resultValues = new Item[callback.ItemValues.Count];
                    for (int i = 0; i < callback.ItemValues.Count(); i++)
                    {
                        resultValues[i] = new Item();
                        resultValues[i].NodeId = callback.ItemValues[i].NodeId;
                        resultValues[i].ClientHandle = callback.ItemValues[i].ClientHandle;
                        resultValues[i].ServerHandle = callback.ItemValues[i].ServerHandle;
                        resultValues[i].DecimalDigit = callback.ItemValues[i].DecimalDigit;
                        resultValues[i].LanguageCode = callback.ItemValues[i].LanguageCode;
                        resultValues[i].Name = callback.ItemValues[i].Name;
                        resultValues[i].Type = callback.ItemValues[i].Type;
                        resultValues[i].Byte = callback.ItemValues[i].Byte;
                        resultValues[i].DisplayName = callback.ItemValues[i].DisplayName;
                        resultValues[i].ResultID = callback.ItemValues[i].ResultID;
                        resultValues[i].StatusCode = callback.ItemValues[i].StatusCode;
                    }
                    AsyncReadComplete?.Invoke(resultValues, callback.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Rebuilds one result per requested item, in request order, from the reply records and the
        /// per-item state in netCallback.
        /// </summary>
        private void NetTCPClientRead_NetComplete(object sender, NetCallback<Item> netCallback, byte[] data)
        {
            try
            {
                // A reply shorter than the 2-byte header plus one 8-byte record, or a request with
                // no items, raises no event at all.
                if (data.Count() >= 10 && netCallback.ItemValues.Count > 0)
                {
                    List<byte[]> instructarr = new List<byte[]>();
                    Item[] resultitems = new Item[netCallback.ItemValues.Count];
                    // Records are cut as data[2..9], data[10..17] and so on. A 26-byte reply gives
                    // three records, so the reply must be 2 + 8·n bytes for every record to be
                    // whole.
                    int skip = 10;
                    for (int i = 2; i < data.Count(); i = i + 8)
                    {
                        instructarr.Add(data.Take(skip).Skip(i).ToArray());
                        skip = skip + 8;
                    }
                    for (int i = 0; i < netCallback.ItemValues.Count(); i++)
                    {
                        resultitems[i] = new Item();
                        resultitems[i].NodeId = netCallback.ItemValues[i].NodeId;
                        resultitems[i].ClientHandle = netCallback.ItemValues[i].ClientHandle;
                        resultitems[i].ServerHandle = netCallback.ItemValues[i].ServerHandle;
                        resultitems[i].DecimalDigit = netCallback.ItemValues[i].DecimalDigit;
                        resultitems[i].LanguageCode = netCallback.ItemValues[i].LanguageCode;
                        resultitems[i].Name = netCallback.ItemValues[i].Name;
                        resultitems[i].Type = netCallback.ItemValues[i].Type;
                        resultitems[i].Byte = netCallback.ItemValues[i].Byte;
                        resultitems[i].DisplayName = netCallback.ItemValues[i].DisplayName;
                        // Only items that were actually sent are searched for in the reply; the
                        // others keep the failure recorded by AsyncRead.
                        if (netCallback.ItemValues[i].ResultID)
                        {
                            foreach (var item in instructarr)
                            {
                                // Matching compares strings, so a NodeId of "012" parses to 12 but
                                // never equals the reply's "12". An unmatched item keeps the fresh
                                // Item's ResultID and StatusCode and has no Value.
                                if (netCallback.ItemValues[i].NodeId == BitConverter.ToUInt16(item.Take(2).ToArray(), 0).ToString())
                                {
                                    // Record byte 2 holds a System.TypeCode number and byte 3
                                    // holds the status. Any status other than GOOD yields ResultID
                                    // false with the status name as StatusCode.
                                    MIMETIA.Interface.SubEnum.StatusCode sc = (MIMETIA.Interface.SubEnum.StatusCode)item[3];
                                    if (sc == MIMETIA.Interface.SubEnum.StatusCode.GOOD)
                                    {
                                        // The value sits right-aligned in record bytes 4–7: a
                                        // Boolean in byte 7, 16-bit types in bytes 6–7 and 32-bit
                                        // types in bytes 4–7. Other TypeCodes leave Value unset
                                        // while the item is still marked good.
                                        switch ((TypeCode)item[2])
                                        {
                                            case TypeCode.Boolean:
                                                resultitems[i].Value = BitConverter.ToBoolean(item, 7);
                                                break;
                                            case TypeCode.Int16:
                                                resultitems[i].Value = BitConverter.ToInt16(item, 6);
                                                break;
                                            case TypeCode.UInt16:
                                                resultitems[i].Value = BitConverter.ToUInt16(item, 6);
                                                break;
                                            case TypeCode.Int32:
                                                resultitems[i].Value = BitConverter.ToInt32(item, 4);
                                                break;
                                            case TypeCode.UInt32:
                                                resultitems[i].Value = BitConverter.ToUInt32(item, 4);
                                                break;
                                            case TypeCode.Single:
                                                resultitems[i].Value = BitConverter.ToSingle(item, 4);
                                                break;
                                            default:
                                                break;
                                        }
                                        resultitems[i].ResultID = true;
                                        resultitems[i].StatusCode = sc.ToString();
                                    }
                                    else
                                    {
                                        resultitems[i].ResultID = false;
                                        resultitems[i].StatusCode = sc.ToString();
                                    }
                                    // The first record with the point number wins, so a point
                                    // requested twice is filled from that same record both times.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Unsent items pass through with the reason set in AsyncRead.
                            resultitems[i].ResultID = netCallback.ItemValues[i].ResultID;
                            resultitems[i].StatusCode = netCallback.ItemValues[i].StatusCode;
                        }
                    }
                    AsyncReadComplete?.Invoke(resultitems, netCallback.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        #endregion

        #region Write
        /// <summary>
        /// Encodes each item's value as a typed record, sends the encodable ones and reports
        /// results through AsyncWriteComplete, following the same pattern as AsyncRead.
        /// </summary>
        public void AsyncWrite(Item[] ItemValues, object requestHandle)
        {
            try
            {
                NetCallback<Item> callback = new NetCallback<Item>();
                callback.ItemValues = new List<Item>();
                callback.requestHandle = requestHandle;

                byte CommandID = 0x14;
                List<byte[]> Instructions = new List<byte[]>();
                foreach (Item item in ItemValues)
                {
                    ushort result;
                    bool rsID = ushort.TryParse(item.NodeId, out result);
                    // These two values become the item's ResultID and StatusCode in the callback
                    // list, so they must stay true and empty only for items that are sent.
                    bool ValueTypeCodeIfCanOperate = true;
                    string ValueTypeCodeReason = "";
                    if (rsID)
                    {
                        // Record layout is point number in bytes 0–1, TypeCode in byte 2 and value
                        // right-aligned in bytes 3–6. Point 5 with Int16 value 258 gives 0x05,
                        // 0x00, 7, 0x00, 0x00, 0x02, 0x01.
                        byte[] td = new byte[7];
                        byte[] t = BitConverter.GetBytes(result);
                        t.CopyTo(td, 0);
                        System.TypeCode typeCode;
                        // The runtime type name is parsed into System.TypeCode, so a boxed int
                        // gives "Int32" and TypeCode.Int32. A "Double" also parses but falls to
                        // the default case. A null Value throws here, and the whole batch is only
                        // logged.
                        bool txd = Enum.TryParse(item.Value.GetType().Name, out typeCode);
                        if (txd)
                        {
                            td[2] = (byte)typeCode;
                            switch (typeCode)
                            {
                                case TypeCode.Boolean:
                                    byte[] b = BitConverter.GetBytes((bool)item.Value);
                                    // Copying to the end of the record right-aligns the value: one
                                    // byte lands at index 6, two bytes at 5–6, four bytes at 3–6.
                                    b.CopyTo(td, td.Length - b.Length);
                                    Instructions.Add(td);
                                    break;
                                case TypeCode.Int16:
                                    byte[] Int16 = BitConverter.GetBytes((Int16)item.Value);
                                    Int16.CopyTo(td, td.Length - Int16.Length);
                                    Instructions.Add(td);
                                    break;
                                case TypeCode.UInt16:
                                    byte[] UInt16 = BitConverter.GetBytes((UInt16)item.Value);
                                    UInt16.CopyTo(td, td.Length - UInt16.Length);
                                    Instructions.Add(td);
                                    break;
                                case TypeCode.Int32:
                                    byte[] Int32 = BitConverter.GetBytes((Int32)item.Value);
                                    Int32.CopyTo(td, td.Length - Int32.Length);
                                    Instructions.Add(td);
                                    break;
                                case TypeCode.UInt32:
                                    byte[] UInt32 = BitConverter.GetBytes((UInt32)item.Value);
                                    UInt32.CopyTo(td, td.Length - UInt32.Length);
                                    Instructions.Add(td);
                                    break;
                                case TypeCode.Single:
                                    byte[] Single = BitConverter.GetBytes((Single)item.Value);
                                    Single.CopyTo(td, td.Length - Single.Length);
                                    Instructions.Add(td);
                                    break;
                                default:
                                    // Types without a case are not added to Instructions and come
                                    // back with ResultID false.
                                    ValueTypeCodeIfCanOperate = false;
                                    ValueTypeCodeReason = "ValueTypeCodeISError";
                                    break;
                            }
                        }
                        else
                        {
                            ValueTypeCodeIfCanOperate = false;
                            ValueTypeCodeReason = "ValueTypeCodeISError";
                        }
                    }
                    else
                    {
                        ValueTypeCodeIfCanOperate = false;
                        ValueTypeCodeReason = "NodeId Is not a numerical";
                    }
                    // One entry per input item in input order; the reply handler relies on this
                    // list to build its results.
                    callback.ItemValues.Add(new Item
                    {
                        NodeId = item.NodeId,
                        ClientHandle = item.ClientHandle,
                        Byte = item.Byte,
                        DecimalDigit = item.DecimalDigit,
                        LanguageCode = item.LanguageCode,
                        Name = item.Name,
                        Description = item.Description,
                        DisplayName = item.DisplayName,
                        ServerHandle = item.ServerHandle,
                        Type = item.Type,
                        ResultID = ValueTypeCodeIfCanOperate,
                        StatusCode = ValueTypeCodeReason
                    });
                }

                if (Instructions.Count > 0)
                {
                    // Frame is command, DeviceNo, then 7 bytes per record, so two records make a
                    // 16-byte frame with the second record starting at index 9.
                    byte[] arr = new byte[Instructions.Count() * 7 + 2];
                    arr[0] = CommandID;
                    arr[1] = netServer.DeviceNo;
                    for (int i = 0; i < Instructions.Count; i++)
                    {
                        Instructions[i].CopyTo(arr, i * 7 + 2);
                    }
                    netTCPClientWrite.Send(netServer, callback, arr);
                }
                else if (callback.ItemValues.Count > 0)
                {
                    // Nothing was encodable, so every item's failure is reported at once. An empty
                    // input raises no event.
                    Item[] resultValues = new Item[callback.ItemValues.Count];
                    for (int i = 0; i < callback.ItemValues.Count(); i++)
                    {
                        resultValues[i] = new Item();
                        resultValues[i].NodeId = callback.ItemValues[i].NodeId;
                        resultValues[i].ClientHandle = callback.ItemValues[i].ClientHandle;
                        resultValues[i].ServerHandle = callback.ItemValues[i].ServerHandle;
                        resultValues[i].DecimalDigit = callback.ItemValues[i].DecimalDigit;
                        resultValues[i].LanguageCode = callback.ItemValues[i].LanguageCode;
                        resultValues[i].Name = callback.ItemValues[i].Name;
                        resultValues[i].Type = callback.ItemValues[i].Type;
                        resultValues[i].Byte = callback.ItemValues[i].Byte;
                        resultValues[i].DisplayName = callback.ItemValues[i].DisplayName;
                        resultValues[i].ResultID = callback.ItemValues[i].ResultID;
                        resultValues[i].StatusCode = callback.ItemValues[i].StatusCode;
                    }
                    AsyncWriteComplete?.Invoke(resultValues, callback.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }


        /// <summary>
        /// Builds write results in request order. For sent items only the reply's status byte
        /// decides success.
        /// </summary>
        private void NetTCPClientWrite_NetComplete(object sender, NetCallback<Item> netCallback, byte[] data)
        {
            try
            {
                // A reply below 2 header bytes plus one 4-byte record, or an empty request, raises
                // no event.
                if (data.Count() >= 6 && netCallback.ItemValues.Count > 0)
                {
                    List<byte[]> instructarr = new List<byte[]>();
                    Item[] resultitems = new Item[netCallback.ItemValues.Count];
                    // Records are cut as data[2..5], data[6..9] and so on, each holding the point
                    // number in bytes 0–1, the type in byte 2 and the status in byte 3.
                    int skip = 6;
                    for (int i = 2; i < data.Count(); i = i + 4)
                    {
                        instructarr.Add(data.Take(skip).Skip(i).ToArray());
                        skip = skip + 4;
                    }
                    for (int i = 0; i < netCallback.ItemValues.Count(); i++)
                    {
                        resultitems[i] = new Item();
                        resultitems[i].NodeId = netCallback.ItemValues[i].NodeId;
                        resultitems[i].ClientHandle = netCallback.ItemValues[i].ClientHandle;
                        resultitems[i].ServerHandle = netCallback.ItemValues[i].ServerHandle;
                        resultitems[i].DecimalDigit = netCallback.ItemValues[i].DecimalDigit;
                        resultitems[i].LanguageCode = netCallback.ItemValues[i].LanguageCode;
                        resultitems[i].Name = netCallback.ItemValues[i].Name;
                        resultitems[i].Type = netCallback.ItemValues[i].Type;
                        resultitems[i].Byte = netCallback.ItemValues[i].Byte;
                        resultitems[i].DisplayName = netCallback.ItemValues[i].DisplayName;
                        if (netCallback.ItemValues[i].ResultID)
                        {
                            foreach (var item in instructarr)
                            {
                                // Same string match as on the read side: the first record whose
                                // point number prints equal to NodeId is used, and an unmatched
                                // item keeps the fresh Item's result fields.
                                if (netCallback.ItemValues[i].NodeId == BitConverter.ToUInt16(item.Take(2).ToArray(), 0).ToString())
                                {
                                    MIMETIA.Interface.SubEnum.StatusCode sc = (MIMETIA.Interface.SubEnum.StatusCode)item[3];
                                    if (sc == MIMETIA.Interface.SubEnum.StatusCode.GOOD)
                                    {
                                        TypeCode tp = (TypeCode)item[2];
                                        resultitems[i].ResultID = true;
                                        resultitems[i].StatusCode = sc.ToString();
                                    }
                                    else
                                    {
                                        resultitems[i].ResultID = false;
                                        resultitems[i].StatusCode = sc.ToString();
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Items never sent keep the reason chosen in AsyncWrite, such as
                            // "ValueTypeCodeISError".
                            resultitems[i].ResultID = netCallback.ItemValues[i].ResultID;
                            resultitems[i].StatusCode = netCallback.ItemValues[i].StatusCode;
                        }
                    }
                    AsyncWriteComplete?.Invoke(resultitems, netCallback.requestHandle);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        #endregion
        public Item[] SyncRead(Item[] ItemValues)
        {
            return null;
        }

        public Item[] SyncWrite(Item[] ItemValues)
        {
            return null;
        }
    }
}
