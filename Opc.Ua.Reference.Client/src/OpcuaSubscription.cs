/*
 * Keeps one group of items in step with the OPC UA server by reading them on a background thread
 * every SamplingInterval (the smallest of the items, at least 50 ms), as ZJSubscription does for
 * the ZJ devices. The first read reports every value, later reads only the values that changed;
 * DataChange gets the read items (Value, StatusCode, ClientHandle, ServerHandle, ...) with GroupName
 * as the requestHandle. Dispose ends the loop.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Opc.Ua.Reference.Client
{
    public class OpcuaSubscription : IOpcuaSubscription
    {
        public List<Item> Items { get; }
        public string GroupName { get; }
        public event ReceiveEvent.DataChangeEventHandler DataChange;
        public OpcuaSession OPCsession { get; }

        /// <summary>
        /// 是否继续订阅
        /// </summary>
        private bool IsSubscription = false;

        public OpcuaSubscription(IOpcuaSession session, List<Item> Items, string GroupName, ReceiveEvent.DataChangeEventHandler DataChange)
        {
            try
            {
                this.OPCsession = (OpcuaSession)session;
                this.Items = Items;
                this.GroupName = GroupName;
                this.DataChange = DataChange;
                this.OPCsession.Subscriptions.Add(this);
                this.IsSubscription = true;
                new Thread(ReSubscription) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        private void ReSubscription()
        {
            IOpcuaGroup group = OPCsession.CreateGroup(Items, GroupName);
            int ScanRate = Math.Max(50, Items.Select(i => i.SamplingInterval).DefaultIfEmpty(0).Min());
            object[] values = new object[Items.Count];
            while (IsSubscription)
            {
                try
                {
                    if (OPCsession.Session != null)
                    {
                        Item[] read = group.SyncRead(Items.ToArray());
                        List<Item> items = new List<Item>();
                        for (int i = 0; i < read.Length; i++)
                        {
                            if (!Equals(read[i].Value, values[i]))
                            {
                                values[i] = read[i].Value;
                                items.Add(read[i]);
                            }
                        }
                        if (items.Count > 0)
                            DataChange?.Invoke(items.ToArray(), this.GroupName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                }
                Thread.Sleep(ScanRate);
            }
        }

        public void Dispose()
        {
            this.IsSubscription = false;
        }
    }
}
