/*
 * Drives a repeating write cycle against the OPC UA server named "10". The constructor opens a
 * session. Its connect callback subscribes to the "RealTime" items, builds a write group from the
 * "Write" items and only then starts the control thread. Every half second that thread writes
 * either a toggling boolean or a counter to each item of the group. Meanwhile, data changes arrive
 * through the subscription callback.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ControllerLib.Business
{
    /// <summary>
    /// 回合区OPC通讯
    /// </summary>
    public class AreaTest
    {
        #region OPC
        /// <summary>
        /// 回合区配方下发 OPCUA信息
        /// </summary>
        private IOpcuaSession OpcuaAreaSession;
        /// <summary>
        /// 回合区配方下发 OPCUA配置信息
        /// </summary>
        private IOpcuaConfig OpcuaAreaConfig;
        /// <summary>
        /// 回合区OPC服务器
        /// </summary>
        private Server AreaOpcServer;
        /// <summary>
        /// 握手订阅
        /// </summary>
        private IOpcuaSubscription OpcuaHandshakeAreaSubscription;

        /// <summary>
        /// 控制回合区的线程
        /// </summary>
        private Thread threadControl = null;
        /// <summary>
        /// 回合区OPC组
        /// </summary>
        private IOpcuaGroup OpcGroupArea = null;
        /// <summary>
        /// WValue
        /// </summary>
        private bool WValue = false;
        /// <summary>
        /// IValue
        /// </summary>
        private int IValue = 0;
        #endregion
        /// <summary>
        /// 构造
        /// </summary>
        public AreaTest(List<Opc.Ua.Reference.Client.Device.Server> OpcServers)
        {
            // Only the first server named "10" is used; if none matches, no session is opened and
            // no thread ever starts.
            this.AreaOpcServer = OpcServers.Where(nn => nn.Name == "10").FirstOrDefault();
            if (this.AreaOpcServer != null)
            {
                this.OpcuaAreaConfig = new ZJConfig(this.AreaOpcServer);
                this.OpcuaAreaSession = new ZJSession(this.OpcuaAreaConfig, this.AreaOpcServer);
                //连接状态回调
                this.OpcuaAreaSession.ConnectComplete += OpcuaAreaSession_ConnectComplete;
                //创建连接
                this.OpcuaAreaSession.Create();
            }
        }
        /// <summary>
        /// 连接状态改变
        /// </summary>
        /// <param name="Status">是否连接成功</param>
        private void OpcuaAreaSession_ConnectComplete(bool Status)
        {
            // Status is not read, so this setup runs on each callback. A server without a "Write"
            // group makes FirstOrDefault return null, and the Items access below throws before the
            // thread starts.
            this.InitAreaSubscription();
            //创建回合区异步写入OPC组
            this.OpcGroupArea = this.OpcuaAreaSession.CreateGroup(
                this.AreaOpcServer.Groups.Where(g => g.Name == "Write").FirstOrDefault().Items,
                "Area");
            this.OpcGroupArea.AsyncWriteComplete += OpcGroupArea_AsyncWriteComplete;
            // The thread starts only after OpcGroupArea is assigned, since ControlThread reads its
            // Items on every pass.
            this.threadControl = new Thread(new ParameterizedThreadStart(ControlThread));
            this.threadControl.Start();
        }

        private void OpcGroupArea_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            // Write completions need no follow-up, so the returned items are ignored.
            return;
        }

        private void ControlThread(object obj)
        {
            try
            {
                while (true)
                {
                    try
                    {
                        List<Opc.Ua.Reference.Client.Device.Item> values = new List<Item>();
                        foreach (var item in this.OpcGroupArea.Items)
                        {
                            // Items whose Byte is 0 receive the boolean toggle and all others
                            // receive the counter.
                            if (item.Byte == 0)
                            {
                                values.Add(new Item() { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = WValue });
                            }
                            else
                            {
                                values.Add(new Item() { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = IValue });
                            }
                        }
                        // Both values advance after the snapshot is built, so the first pass
                        // writes false and 0 and the second writes true and 1.
                        WValue = !WValue;
                        IValue++;
                        // After writing 65535 the counter reaches 65536 and is reset, so the next
                        // pass writes 0 again and values stay within 0 to 65535.
                        if (IValue > 65535) { IValue = 0; }
                        // With an empty group no write is sent, though the toggle and counter
                        // still advance.
                        if (values.Count > 0)
                        {
                            this.OpcGroupArea.AsyncWrite(values.ToArray(), 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing pass is only logged, and the loop resumes after the same 500
                        // ms pause.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.区域转换口动作线程);
                    }
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.区域转换口动作线程);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 初始化区域转换口所有订阅
        /// </summary>
        private void InitAreaSubscription()
        {
            try
            {
                if (this.AreaOpcServer != null)
                {
                    Opc.Ua.Reference.Client.Device.Group realTimeGroup = this.AreaOpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    // Without a "RealTime" group or its Items, no subscription exists and no data
                    // changes are delivered, though the write group and thread are still set up.
                    if (realTimeGroup != null)
                    {
                        if (realTimeGroup.Items != null)
                        {
                            // ZJOpc servers get a ZJSubscription and all others get an
                            // OpcuaSubscription; both report changes to
                            // DataChangeAreaSubscription.
                            if (this.AreaOpcServer.CommType == EnumOPCCommType.ZJOpc)
                            {
                                this.OpcuaHandshakeAreaSubscription = new ZJSubscription(
                                    OpcuaAreaSession,
                                    realTimeGroup.Items,
                                    "Area",
                                    this.DataChangeAreaSubscription);
                            }
                            else
                            {
                                this.OpcuaHandshakeAreaSubscription = new OpcuaSubscription(
                                    OpcuaAreaSession,
                                    realTimeGroup.Items,
                                    "Area",
                                    this.DataChangeAreaSubscription);
                            }
                        }            
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog (ex, Log.LogType.区域转换口动作线程);
            }
        }

        /// <summary>
        /// 区域转换口动作订阅
        /// </summary>
        private void DataChangeAreaSubscription(Item[] values, object requestHandle)
        {
            try
            {
                foreach (Item item in values)
                {
                    // Only items with ResultID true reach the switch, whose single default branch
                    // moves on to the next item without action.
                    if (item.ResultID == true)
                    {
                        switch (item.ClientHandle)
                        {
                            default:
                                continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.区域转换口动作线程);
            }
        }
    }
}
