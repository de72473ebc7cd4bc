/*
 * Drives one handshake group over an OPC UA session. Flag changes reported by HandshakeValue are
 * logged and turned into events, and the receive and complete flags are written through the
 * group's asynchronous write. Each write is paired with the countdown, started with the same code:
 * 31 for ON, 30 for OFF. A fully confirmed write stops the countdown and raises the matching
 * event, while an elapsed countdown logs a timeout and repeats the whole write. Request-off is
 * reported at once when GetRequestOFF finds Request already false, or later from a flag change
 * through the RequestOFFBack field that both paths share.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Opc.Ua.Reference.Client.Handshake
{
    public class PLCRepuestHandshake : IPLCRepuestHandshake
    {
        /// <summary>
        /// One instance serves both the ON and the OFF write; only a fully successful write
        /// confirmation stops it.
        /// </summary>
        private Dountdown dountdown;
        public OpcuaSession session { get; }
        public List<Item> Items { get; }
        public string GroupName { get; }
        public IOpcuaGroup opcuaGroup { get; }
        /// <summary>
        /// 握手资讯
        /// </summary>
        public HandshakeValue handshakeValue { get; }
        /// <summary>
        /// 启动结束 启动+申请ON
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs DeviceActionComplete;
        /// <summary>
        /// 申请Off
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs RequestOFFComplete;
        /// <summary>
        /// 启动Off
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs StartOFFComplete;
        /// <summary>
        /// 接收ON
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs ReceiveONComplete;
        /// <summary>
        /// 接收OFF
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs ReceiveOFFComplete;
        /// <summary>
        /// 停止 等待 实际申请OFF
        /// </summary>
        private bool RequestOFFBack = false;
        /// <summary>
        /// Exceptions are logged and not rethrown, so callers still get an instance when setup
        /// stopped partway.
        /// </summary>
        public PLCRepuestHandshake(IOpcuaSession session, List<Item> Items, string GroupName)
        {
            try
            {
                // Kept as the concrete OpcuaSession because CreateGroup is called on it below.
                this.session = session as OpcuaSession;
                this.Items = Items;
                this.GroupName = GroupName;

                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += HandshakeValue_ValueChange;
                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                // This handler is the only place that stops the countdown, so it is what ends the
                // retry cycle.
                opcuaGroup.AsyncWriteComplete += OpcuaGroup_AsyncWriteComplete;

                dountdown = new Dountdown(9);
                dountdown.TimeElapsedComplete += Dountdown_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Same setup as the other constructor, with the items and the name taken from the Group.
        /// </summary>
        public PLCRepuestHandshake(IOpcuaSession session, Group group)
        {
            try
            {
                this.session = session as OpcuaSession;
                Items = group.Items;
                GroupName = group.Name;

                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += HandshakeValue_ValueChange;
                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += OpcuaGroup_AsyncWriteComplete;

                dountdown = new Dountdown(9);
                dountdown.TimeElapsedComplete += Dountdown_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Arms the countdown with 31 before the write starts, then writes on a new task, so the
        /// call returns without waiting; the timeout handler also calls this to retry.
        /// </summary>
        public void ReceiveCompleteON()
        {
            try
            {
                dountdown.Start(31);

                Task t = new Task(new Action(() => { C_ReceiveCompleteON(); }));
                t.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// OFF counterpart of ReceiveCompleteON, using code 30 for both the countdown and the
        /// write.
        /// </summary>
        public void ReceiveCompleteOFF()
        {
            try
            {
                dountdown.Start(30);

                Task t = new Task(new Action(() => { C_ReceiveCompleteOFF(); }));
                t.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Reports that the controller has dropped Request, either now or once the flags show it.
        /// </summary>
        public void GetRequestOFF()
        {
            try
            {
                ArrayList arrLog = new ArrayList();
                arrLog.Add($"{GroupName}=>开始 获取 GetRequestOFF");
                Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, GroupName);

                // Request is still on, so the report is deferred: HandshakeValue_ValueChange
                // raises RequestOFFComplete when the flags later match.
                if (handshakeValue.Request)
                {
                    RequestOFFBack = true;
                }
                else
                {
                    RequestOFFBack = false;
                    if (RequestOFFComplete != null)
                    {
                        // The event runs on a BackgroundWorker so subscribers do not block the
                        // caller.
                        using (var t = new BackgroundWorker())
                        {
                            t.DoWork += new DoWorkEventHandler((object send, DoWorkEventArgs args) =>
                            {
                                try
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add($"{GroupName}=>Get Request OFF Complete");
                                    Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, GroupName);

                                    // Same arguments as every other event here: 0 and the group
                                    // name.
                                    RequestOFFComplete(0, GroupName);
                                }
                                catch (Exception ex)
                                {
                                    Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
                                }
                            });
                            t.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object send, RunWorkerCompletedEventArgs args) =>
                            {
                                t.Dispose();
                            });
                            t.RunWorkerAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// requestHandle carries the code given to AsyncWrite, 31 or 30.
        /// </summary>
        private void OpcuaGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Any item whose ResultID is false counts as a failed write.
                int _count = ItemValues.Where(b => b.ResultID == false).Count();
                if (_count == 0)
                {
                    // Stopped only on full success. After a failure the countdown keeps running,
                    // so its timeout repeats the write.
                    dountdown.Stop();

                    // Example: a write started by C_ReceiveCompleteON comes back with 31 and
                    // raises ReceiveONComplete; other codes raise nothing.
                    int type = (int)requestHandle;
                    if (type == 31)
                    {
                        ReceiveONComplete?.Invoke(0, GroupName);
                    }
                    else if (type == 30)
                    {
                        ReceiveOFFComplete?.Invoke(0, GroupName);
                    }
                }
                else
                {
                    // The failure log lists each item's NodeId and StatusCode, and no event is
                    // raised.
                    ArrayList arr = new ArrayList();
                    arr.Add("写入失败");
                    foreach (var v in ItemValues)
                    {
                        arr.Add($"{v.NodeId},{v.StatusCode}");
                    }
                    Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Error, GroupName);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Called when the countdown elapses before a successful write confirmation.
        /// </summary>
        private void Dountdown_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // An empty argument array is ignored.
                if ((ActionEventArgs as object[]).Count() > 0)
                {
                    // The first element is treated as the code the countdown was started with;
                    // codes other than 31 and 30 fall through the switch with no action.
                    int Type = (int)(ActionEventArgs as object[])[0];

                    switch (Type)
                    {
                        case 31:
                            {
                                ArrayList arr = new ArrayList();
                                arr.Add($"{GroupName}=>Receive Complete 写入ON 超时");
                                Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);

                                // Restarts the countdown and rewrites the flags, so this repeats
                                // at every timeout until a write is confirmed.
                                ReceiveCompleteON();
                                break;
                            }
                        case 30:
                            {
                                ArrayList arr = new ArrayList();
                                arr.Add($"{GroupName}=>Receive Complete写入OFF 超时");
                                Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);

                                // Same retry as for ON, rewriting the flags as false.
                                ReceiveCompleteOFF();
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// AttributeIndex numbers the flags as 1 Start, 2 Request, 3 Receive, 4 Complete, as the
        /// log text shows.
        /// </summary>
        private void HandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                ArrayList arr = new ArrayList();
                // An index outside 1 to 4 logs an empty flag name.
                arr.Add($"{GroupName}=>{(AttributeIndex == 1 ? "Start" : AttributeIndex == 2 ? "Request" : AttributeIndex == 3 ? "Receive" : AttributeIndex == 4 ? "Complete" : "")}值{Value}");
                arr.Add($"{GroupName}=>Start{handshakeValue.Start}, Request:{handshakeValue.Request}, Receive:{handshakeValue.Receive}, Complete:{handshakeValue.Complete}");
                Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);

                // Fires when Start or Request rises and both are then on. Example: Start goes true
                // while Request is false, so nothing fires; Request then goes true and
                // DeviceActionComplete is raised.
                if ((AttributeIndex == 1 || AttributeIndex == 2) && Value)
                {
                    if (handshakeValue.Start && handshakeValue.Request)
                    {
                        DeviceActionComplete?.Invoke(0, GroupName);
                    }
                }
                else if (AttributeIndex == 1 && Value == false)
                {
                    // Start falling raises StartOFFComplete only when Request, Receive and
                    // Complete are already all off.
                    if (!handshakeValue.Request && !handshakeValue.Receive && !handshakeValue.Complete)
                    {
                        StartOFFComplete?.Invoke(0, GroupName);
                    }
                }
                // Checked after every change, whichever branch above ran: Start on, Request off,
                // and Receive and Complete on.
                if (handshakeValue.Start && !handshakeValue.Request && handshakeValue.Receive && handshakeValue.Complete)
                {
                    // Set only when GetRequestOFF was deferred; clearing it first makes the event
                    // fire once per call.
                    if (RequestOFFBack)
                    {
                        RequestOFFBack = false;
                        if (RequestOFFComplete != null)
                        {
                            RequestOFFComplete(0, GroupName);

                            arr = new ArrayList();
                            arr.Add($"{GroupName}=>Change Request OFF Complete");
                            Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Writes true to the Receive and Complete items; runs on the task started by
        /// ReceiveCompleteON.
        /// </summary>
        private void C_ReceiveCompleteON()
        {
            try
            {
                // Selects the items whose ServerHandle is 3 or 4, the same numbers the
                // value-change log uses for Receive and Complete.
                List<Item> _items = Items.Where(c => c.ServerHandle == 3 || c.ServerHandle == 4).ToList();
                _items.ForEach(v => v.Value = true);

                ArrayList arr = new ArrayList();
                arr.Add($"{GroupName}=>Receive Complete开始写入ON");
                Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);

                // 31 is echoed back as requestHandle, so OpcuaGroup_AsyncWriteComplete knows this
                // was the ON write.
                opcuaGroup.AsyncWrite(_items.ToArray(), 31);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Writes false to the Receive and Complete items; runs on the task started by
        /// ReceiveCompleteOFF.
        /// </summary>
        private void C_ReceiveCompleteOFF()
        {
            try
            {
                // Same selection as the ON write: ServerHandle 3 or 4.
                List<Item> _items = Items.Where(c => c.ServerHandle == 3 || c.ServerHandle == 4).ToList();
                _items.ForEach(v => v.Value = false);

                ArrayList arr = new ArrayList();
                arr.Add($"{GroupName}=>Receive Complete 开始写入OFF");
                Log.Log.GetIns().WriteReadmeLog(arr, Log.Log.LogType.Handshake, GroupName);

                // 30 comes back as requestHandle and selects ReceiveOFFComplete when the write
                // succeeds.
                opcuaGroup.AsyncWrite(_items.ToArray(), 30);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
    }
}
