/*
 * Drives a PC-side request handshake over four boolean points. Start and Request are written ON
 * together, then flag changes are watched until all four are ON, when Request is written OFF. Once
 * Receive and Complete have both dropped, Start is written OFF and DeviceActionComplete is raised.
 * Each of the three writes has its own group and its own countdown, so each completion or timeout
 * handler knows which step it serves. A timeout or any failed item result repeats the same write
 * with no limit, and writes run as tasks, so DeviceAction returns before any write finishes.
 */
using Opc.Ua.Reference.Client.Config;
using Opc.Ua.Reference.Client.Device;
using static Opc.Ua.Reference.Client.Event.ReceiveEvent;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Opc.Ua.Reference.Client.Handshake
{
    /// <summary>
    /// Holds one handshake at a time: requestHandle, the flags in handshakeValue and the values on
    /// the shared Item objects are overwritten by each new DeviceAction call or write.
    /// </summary>
    public class ZJPCRequestHandshake : IPCRequestHandshake, IDisposable
    {
        /// <summary>
        /// Countdown for the Start/Request ON write; its elapsed handler repeats that write.
        /// </summary>
        private Dountdown dountdown;
        /// <summary>
        /// Countdown for the Start OFF write; it is stopped when that write completes and restarted
        /// by each retry.
        /// </summary>
        private Dountdown dountdownStart;
        /// <summary>
        /// Countdown for the Request OFF write, paired with opcuaRequestGroup in the same way.
        /// </summary>
        private Dountdown dountdownRequest;

        /// <summary>
        /// 会话
        /// </summary>
        public ZJSession session { get; }

        /// <summary>
        /// 获取 点位集合
        /// </summary>
        public List<Item> Items { get; }
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; }
        /// <summary>
        /// Used only for the Start/Request ON write. All three groups are built from the same Items
        /// and name and differ only in which completion handler they feed.
        /// </summary>
        public IOpcuaGroup opcuaGroup { get; }
        public IOpcuaGroup opcuaStartGroup { get; }
        public IOpcuaGroup opcuaRequestGroup { get; }
        /// <summary>
        /// 握手信号
        /// </summary>
        public HandshakeValue handshakeValue { get; }

        /// <summary>
        /// Raised only after Start OFF is written successfully, with 0 as its first argument;
        /// failures keep retrying and never raise it.
        /// </summary>
        public event DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// Set by DeviceAction on every call, including calls that end up writing nothing.
        /// </summary>
        private object requestHandle
        {
            set; get;
        }

        /// <summary>
        /// The cast to ZJSession throws for any other IOpcuaSession type. Every exception is logged
        /// and swallowed, so later members such as the groups, countdowns or handshakeValue can
        /// stay null, depending on where it stopped.
        /// </summary>
        public ZJPCRequestHandshake(IOpcuaSession session, List<Device.Item> Items, string GroupName)
        {
            try
            {
                this.session = (ZJSession)session;
                this.Items = Items;
                this.GroupName = GroupName;

                // Only read by this class; its flags change elsewhere and reach this class through
                // ValueChange.
                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += this.HandshakeValue_ValueChange;

                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += this.OpcuaGroup_AsyncWriteComplete;

                opcuaStartGroup = this.session.CreateGroup(Items, GroupName);
                opcuaStartGroup.AsyncWriteComplete += this.OpcuaStartGroup_AsyncWriteComplete;

                opcuaRequestGroup = this.session.CreateGroup(Items, GroupName);
                opcuaRequestGroup.AsyncWriteComplete += this.OpcuaRequestGroup_AsyncWriteComplete;

                // Each countdown is built with 3 and wired to a handler that restarts its own
                // write, so a timeout keeps looping until a write completion stops the countdown.
                dountdown = new Dountdown(3);
                dountdown.TimeElapsedComplete += this.Dountdown_TimeElapsedComplete;
                dountdownStart = new Dountdown(3);
                dountdownStart.TimeElapsedComplete += this.DountdownStart_TimeElapsedComplete;
                dountdownRequest = new Dountdown(3);
                dountdownRequest.TimeElapsedComplete += this.DountdownRequest_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Same wiring as the other constructor, but the items and name come from the Group.
        /// </summary>
        public ZJPCRequestHandshake(IOpcuaSession session, Group group)
        {
            try
            {
                this.session = (ZJSession)session;
                this.Items = group.Items;
                this.GroupName = group.Name;

                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += this.HandshakeValue_ValueChange;

                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += this.OpcuaGroup_AsyncWriteComplete;

                opcuaStartGroup = this.session.CreateGroup(Items, GroupName);
                opcuaStartGroup.AsyncWriteComplete += this.OpcuaStartGroup_AsyncWriteComplete;

                opcuaRequestGroup = this.session.CreateGroup(Items, GroupName);
                opcuaRequestGroup.AsyncWriteComplete += this.OpcuaRequestGroup_AsyncWriteComplete;

                dountdown = new Dountdown(3);
                dountdown.TimeElapsedComplete += this.Dountdown_TimeElapsedComplete;
                dountdownStart = new Dountdown(3);
                dountdownStart.TimeElapsedComplete += this.DountdownStart_TimeElapsedComplete;
                dountdownRequest = new Dountdown(3);
                dountdownRequest.TimeElapsedComplete += this.DountdownRequest_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 启动握手流程
        /// </summary>
        /// <param name="requestHandle"></param>
        public void DeviceAction(object requestHandle)
        {
            try
            {
                this.requestHandle = requestHandle;
                // Exactly four points are expected, matched by ServerHandle 1 to 4. Any other
                // count, or null, only logs a configuration error and writes nothing.
                if (Items != null && Items.Count == 4)
                {
                    // When both Start and Request already read ON, no write is made. If only one
                    // of them is ON, the ON write still starts.
                    if (handshakeValue.Start && handshakeValue.Request)
                    {
                        ArrayList log = new ArrayList();
                        log.Add(GroupName + string.Format("=>Start Request 当前状态为ON 不执行Start Request ON写入"));
                        Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                    }
                    else
                    {
                        StartRequestON();
                    }
                }
                else
                {
                    ArrayList log = new ArrayList();
                    log.Add(GroupName + string.Format("=>点位配置错误"));
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);
                }

            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// 写入Start Request ON
        /// </summary>
        private void StartRequestON()
        {
            try
            {
                // Runs as a started Task, so the caller returns at once. Exceptions inside the
                // lambda are caught there and only logged.
                Task task = new Task(() =>
                {
                    try
                    {
                        // Picks Start (1) and Request (2). Setting Value changes the shared Item
                        // objects that all three groups were made from.
                        List<Item> ItemValues = Items.Where(c => c.ServerHandle == 1 || c.ServerHandle == 2).ToList();
                        ItemValues.ForEach(v => v.Value = true);


                        ArrayList log = new ArrayList();
                        log.Add(GroupName + string.Format("=>Start Request  开始写入ON"));
                        Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);


                        // The countdown starts before the write, so a completion that never
                        // arrives still triggers a retry. The same number goes to the countdown
                        // and the write here, as 20 and 10 do in the other two steps.
                        dountdown.Start(11);
                        opcuaGroup.AsyncWrite(ItemValues.ToArray(), 11);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// 写入Request OFF
        /// </summary>
        private void RequestOFF()
        {
            try
            {
                Task task = new Task(() =>
                {
                    try
                    {
                        // Only Request (ServerHandle 2) goes OFF here. Start stays ON until
                        // Receive and Complete have both dropped.
                        List<Item> ItemValues = Items.Where(c => c.ServerHandle == 2).ToList();
                        ItemValues.ForEach(v => v.Value = false);

                        ArrayList log = new ArrayList();
                        log.Add(GroupName + string.Format("=>Request  开始写入OFF"));
                        Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                        dountdownRequest.Start(20);
                        opcuaRequestGroup.AsyncWrite(ItemValues.ToArray(), 20);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }

        /// <summary>
        /// 写入Start OFF
        /// </summary>
        private void StartOFF()
        {
            try
            {
                Task task = new Task(() =>
                {
                    try
                    {
                        // Start (ServerHandle 1) goes OFF last, and its successful completion ends
                        // the handshake.
                        List<Item> ItemValues = Items.Where(c => c.ServerHandle == 1).ToList();
                        ItemValues.ForEach(v => v.Value = false);

                        ArrayList log = new ArrayList();
                        log.Add(GroupName + string.Format("=>Start 开始写入OFF"));
                        Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                        dountdownStart.Start(10);
                        opcuaStartGroup.AsyncWrite(ItemValues.ToArray(), 10);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
                    }
                });

                task.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }

        /// <summary>
        /// Fires when the ON write's completion does not arrive in time. StartRequestON restarts
        /// this same countdown, so the write repeats until a completion stops it.
        /// </summary>
        private void Dountdown_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList log = new ArrayList();
                log.Add(GroupName + string.Format("=>Start Request 写入ON 超时"));
                Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                StartRequestON();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Retries Request OFF the same way; RequestOFF restarts dountdownRequest.
        /// </summary>
        private void DountdownRequest_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList log = new ArrayList();
                log.Add(GroupName + string.Format("=>Request 写入OFF 超时"));
                Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                RequestOFF();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Retries Start OFF the same way; StartOFF restarts dountdownStart.
        /// </summary>
        private void DountdownStart_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList log = new ArrayList();
                log.Add(GroupName + string.Format("=>Start 写入OFF 超时"));
                Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                StartOFF();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Stopping the countdown first keeps a later timeout from starting a second write. The
        /// write counts as successful only if every returned item has ResultID true, and an empty
        /// array also counts as success.
        /// </summary>
        private void OpcuaGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdown.Stop();
                // For example, with two items where one has ResultID false, the count is 1 and the
                // failure branch runs.
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList log1 = new ArrayList();
                    log1.Add(GroupName + string.Format("=>Start Request 写入ON 成功"));
                    Log.Log.GetIns().WriteReadmeLog(log1, Log.Log.LogType.Handshake, GroupName);

                }
                else
                {
                    // Logs NodeId and StatusCode for every returned item, the successful ones too,
                    // before the pair is written again.
                    ArrayList log = new ArrayList();
                    log.Add("写入失败");
                    foreach (Item item in ItemValues)
                    {
                        log.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Error, GroupName);


                    log = new ArrayList();
                    log.Add(GroupName + string.Format("=>Start Request 写入ON 失败"));
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                    // Retries at once, with no delay or limit; the new write restarts the
                    // countdown.
                    StartRequestON();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Same pattern for Request OFF. Success only logs, because the next step waits for Receive
        /// and Complete to drop through ValueChange.
        /// </summary>
        private void OpcuaRequestGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdownRequest.Stop();
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList log1 = new ArrayList();
                    log1.Add(GroupName + string.Format("=>Request 写入OFF 成功"));
                    Log.Log.GetIns().WriteReadmeLog(log1, Log.Log.LogType.Handshake, GroupName);
                }
                else
                {
                    ArrayList log = new ArrayList();
                    log.Add("写入失败");
                    foreach (Item item in ItemValues)
                    {
                        log.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Error, GroupName);

                    log = new ArrayList();
                    log.Add(GroupName + string.Format("=>Request 写入OFF 失败"));
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);
                    RequestOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Final step: success raises DeviceActionComplete, and failure writes Start OFF again.
        /// </summary>
        private void OpcuaStartGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdownStart.Stop();
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList log1 = new ArrayList();
                    log1.Add(GroupName + string.Format("=>Start 写入OFF 成功"));
                    Log.Log.GetIns().WriteReadmeLog(log1, Log.Log.LogType.Handshake, GroupName);
                    // this.requestHandle is the stored property, not this handler's parameter of
                    // the same name, so listeners receive the handle passed to DeviceAction.
                    DeviceActionComplete?.Invoke(0, this.requestHandle);
                }
                else
                {
                    ArrayList log = new ArrayList();
                    log.Add("写入失败");
                    foreach (Item item in ItemValues)
                    {
                        log.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Error, GroupName);

                    log = new ArrayList();
                    log.Add(GroupName + string.Format("=>Start 写入OFF 失败"));
                    Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);
                    StartOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Drives the middle of the handshake from flag changes. AttributeIndex 1 to 4 maps to
        /// Start, Request, Receive and Complete, and any other index logs with an empty name.
        /// </summary>
        private void HandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                ArrayList log = new ArrayList();
                log.Add(GroupName + string.Format("=>{0}值{1}", AttributeIndex == 1 ? "Start" : AttributeIndex == 2 ? "Request" : AttributeIndex == 3 ? "Receive" : AttributeIndex == 4 ? "Complete" : "", Value));
                log.Add(GroupName + string.Format("=>Start{0}, Request:{1}, Receive:{2}, Complete:{3}", handshakeValue.Start, handshakeValue.Request, handshakeValue.Receive, handshakeValue.Complete));
                Log.Log.GetIns().WriteReadmeLog(log, Log.Log.LogType.Handshake, GroupName);

                // Request OFF is written when a change to true leaves all four flags ON, for
                // example when Start, Request and Receive are ON and Complete turns true.
                if (handshakeValue.Start && handshakeValue.Request && handshakeValue.Receive && handshakeValue.Complete && Value)
                {
                    RequestOFF();
                }
                else
                if ((AttributeIndex == 3 || AttributeIndex == 4) && handshakeValue.Start && !handshakeValue.Receive && !handshakeValue.Complete && !Value)
                {
                    // Start OFF waits until a drop of Receive or Complete leaves both OFF while
                    // Start is still ON. If Complete falls first while Receive is ON, nothing
                    // happens; Receive falling next triggers the write. Request's state is not
                    // checked here.
                    StartOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }

        /// <summary>
        /// Only stops the three countdowns so that no timeout retry fires afterwards; event
        /// subscriptions and groups are left as they are.
        /// </summary>
        public void Dispose()
        {
            this.dountdown.Stop();
            this.dountdownRequest.Stop();
            this.dountdownStart.Stop();
        }
    }
}
