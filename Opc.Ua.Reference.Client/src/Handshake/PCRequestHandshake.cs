/*
 * Drives one handshake cycle per request against four items of a controller group, whose handles 1
 * to 4 stand for Start, Request, Receive and Complete. DeviceAction writes Start and Request ON;
 * then HandshakeValue change events decide the next step: Request OFF once all four are ON, and
 * Start OFF once Receive and Complete have dropped. Each of the three writes has its own OPC UA
 * group and its own Dountdown. A failed or timed-out write re-runs the same step, so a step
 * repeats until it succeeds. When Start OFF succeeds, DeviceActionComplete tells the caller the
 * cycle is over.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Opc.Ua.Reference.Client.Handshake
{
    public class PCRequestHandshake : IPCRequestHandshake, IDisposable
    {
        public OpcuaSession session { get; }
        public List<Item> Items { get; }
        public string GroupName { get; }
        /// <summary>
        /// Three groups are built over the same items so that each write step gets its own
        /// AsyncWriteComplete handler; a completion is told apart by the group that raised it, not
        /// by its handle.
        /// </summary>
        public IOpcuaGroup opcuaGroup { get; }
        public IOpcuaGroup opcuaStartGroup { get; }
        public IOpcuaGroup opcuaRequestGroup { get; }
        public HandshakeValue handshakeValue { get; }
        /// <summary>
        /// Stored on every DeviceAction call and replaced by the next call.
        /// </summary>
        private object requestHandle { get; set; }
        /// <summary>
        /// Runs while the Start+Request ON write is pending; opcuaGroup's completion stops it, and
        /// its elapse restarts the write.
        /// </summary>
        Dountdown dountdown;
        /// <summary>
        /// Same role for the Start OFF write on opcuaStartGroup.
        /// </summary>
        Dountdown dountdownStart;
        /// <summary>
        /// Same role for the Request OFF write on opcuaRequestGroup.
        /// </summary>
        Dountdown dountdownRequest;
        /// <summary>
        /// Raised only after the Start OFF write succeeds, with 0 and the handle stored by the
        /// last DeviceAction call.
        /// </summary>
        public event Event.ReceiveEvent.DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// Subscribes to handshake value changes before building the groups and countdowns. If any
        /// step throws, the exception is logged and construction still returns, with the fields
        /// after the failing step left null.
        /// </summary>
        public PCRequestHandshake(IOpcuaSession session, List<Item> Items, string GroupName)
        {
            try
            {
                this.session = (OpcuaSession)session;
                this.Items = Items;
                this.GroupName = GroupName;
                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += HandshakeValue_ValueChange;
                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += OpcuaGroup_AsyncWriteComplete;
                opcuaStartGroup = this.session.CreateGroup(Items, GroupName);
                opcuaStartGroup.AsyncWriteComplete += OpcuaStartGroup_AsyncWriteComplete;
                opcuaRequestGroup = this.session.CreateGroup(Items, GroupName);
                opcuaRequestGroup.AsyncWriteComplete += OpcuaRequestGroup_AsyncWriteComplete;
                dountdown = new Dountdown(3);
                dountdown.TimeElapsedComplete += Dountdown_TimeElapsedComplete;
                dountdownStart = new Dountdown(3);
                dountdownStart.TimeElapsedComplete += DountdownStart_TimeElapsedComplete;
                dountdownRequest = new Dountdown(3);
                dountdownRequest.TimeElapsedComplete += DountdownRequest_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Same wiring as the other constructor, but the items and the name come from the Group.
        /// </summary>
        public PCRequestHandshake(IOpcuaSession session, Group group)
        {
            try
            {
                this.session = (OpcuaSession)session;
                Items = group.Items;
                GroupName = group.Name;
                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += HandshakeValue_ValueChange;
                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += OpcuaGroup_AsyncWriteComplete;
                opcuaStartGroup = this.session.CreateGroup(Items, GroupName);
                opcuaStartGroup.AsyncWriteComplete += OpcuaStartGroup_AsyncWriteComplete;
                opcuaRequestGroup = this.session.CreateGroup(Items, GroupName);
                opcuaRequestGroup.AsyncWriteComplete += OpcuaRequestGroup_AsyncWriteComplete;
                dountdown = new Dountdown(3);
                dountdown.TimeElapsedComplete += Dountdown_TimeElapsedComplete;
                dountdownStart = new Dountdown(3);
                dountdownStart.TimeElapsedComplete += DountdownStart_TimeElapsedComplete;
                dountdownRequest = new Dountdown(3);
                dountdownRequest.TimeElapsedComplete += DountdownRequest_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }

        public void DeviceAction(object requestHandle)
        {
            try
            {
                this.requestHandle = requestHandle;
                // The cycle addresses handles 1 and 2 and reacts to 3 and 4, so anything other
                // than exactly four items is logged as a point-configuration error and nothing is
                // written.
                if (Items != null && Items.Count == 4)
                {
                    // A cycle is skipped only when Start and Request are both ON. With Start ON
                    // and Request already OFF, for example mid-cycle after Request OFF, both are
                    // written ON again.
                    if (handshakeValue.Start && handshakeValue.Request)
                    {
                        ArrayList arrayList = new ArrayList();
                        arrayList.Add(GroupName + string.Format("=>Start Request 当前状态为ON 不执行Start Request ON写入"));
                        Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                        return;
                    }
                    StartRequestON();
                }
                else
                {
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add(GroupName + string.Format("=>点位配置错误"));
                    Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        private void StartRequestON()
        {
            try
            {
                // The countdown is started before the task is queued, so the time spent waiting
                // for a thread also counts toward the timeout.
                dountdown.Start(new object[] { 11 });
                // The write runs on a separate task so that DeviceAction and the timeout and
                // completion handlers that call this method return at once. Exceptions are caught
                // inside StartRequestONFun, not here.
                System.Threading.Tasks.Task taskON = new System.Threading.Tasks.Task(StartRequestONFun);
                taskON.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        private void RequestOFF()
        {
            try
            {
                // The argument values 20 and 10 in these countdowns match the handles passed with
                // the corresponding AsyncWrite calls.
                dountdownRequest.Start(new object[] { 20 });
                System.Threading.Tasks.Task taskRequestOFF = new System.Threading.Tasks.Task(RequestOFFFun);
                taskRequestOFF.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        private void StartOFF()
        {
            try
            {
                dountdownStart.Start(new object[] { 10 });
                System.Threading.Tasks.Task taskOFF = new System.Threading.Tasks.Task(StartOFFFun);
                taskOFF.Start();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// On timeout the step is logged and started again, which restarts the same countdown. This
        /// class keeps no count of attempts.
        /// </summary>
        private void Dountdown_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Start Request 写入ON 超时"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                StartRequestON();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Request OFF timeout: logs it and re-runs the write of handle 2 to false.
        /// </summary>
        private void DountdownRequest_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Request 写入OFF 超时"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                RequestOFF();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Start OFF timeout: logs it and re-runs the write of handle 1 to false.
        /// </summary>
        private void DountdownStart_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Start 写入OFF 超时"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                StartOFF();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Completion of the Start+Request ON write. Stopping the countdown first keeps the timeout
        /// handler from starting a second write beside a retry or a finished step.
        /// </summary>
        private void OpcuaGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdown.Stop();
                // The write counts as successful when no returned item has ResultID false. An
                // empty ItemValues array therefore also counts as success.
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Start Request 写入ON 成功"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                }
                else
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(("写入失败"));
                    // On failure every returned item is logged with its NodeId and StatusCode,
                    // success or not, before the step is retried.
                    foreach (var Item in ItemValues)
                    {
                        resultList.Add(string.Format("{0},{1}", Item.NodeId, Item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Error, GroupName);

                    resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Start Request 写入ON 失败"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                    // A failed write is retried at once, and the retry restarts the countdown.
                    // Success does nothing more here; the cycle moves on only through
                    // HandshakeValue_ValueChange.
                    StartRequestON();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }

        }
        /// <summary>
        /// Completion of the Request OFF write, with the same stop, check and retry pattern.
        /// Success only logs; Start OFF waits for Receive and Complete to drop.
        /// </summary>
        private void OpcuaRequestGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdownRequest.Stop();
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Request 写入OFF 成功"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                }
                else
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(("写入失败"));
                    foreach (var Item in ItemValues)
                    {
                        resultList.Add(string.Format("{0},{1}", Item.NodeId, Item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Error, GroupName);

                    resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Request 写入OFF 失败"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                    RequestOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// Completion of the Start OFF write, the last step. Only here is DeviceActionComplete
        /// raised, and a failure retries StartOFF until it succeeds.
        /// </summary>
        private void OpcuaStartGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                dountdownStart.Stop();
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Start 写入OFF 成功"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                    DeviceActionComplete?.Invoke(0, this.requestHandle);
                }
                else
                {
                    ArrayList resultList = new ArrayList();
                    resultList.Add(("写入失败"));
                    foreach (var Item in ItemValues)
                    {
                        resultList.Add(string.Format("{0},{1}", Item.NodeId, Item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Error, GroupName);

                    resultList = new ArrayList();
                    resultList.Add(GroupName + string.Format("=>Start 写入OFF 失败"));
                    Log.Log.GetIns().WriteReadmeLog(resultList, Log.Log.LogType.Handshake, GroupName);
                    StartOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        /// <summary>
        /// AttributeIndex follows the handle numbering 1 to 4; any other index logs an empty name.
        /// After logging the changed value and all four flags, the method picks the next step from
        /// the current flags.
        /// </summary>
        private void HandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>{0}值{1}", AttributeIndex == 1 ? "Start" : (AttributeIndex == 2 ? "Request" : (AttributeIndex == 3 ? "Receive" : (AttributeIndex == 4 ? "Complete" : ""))), Value));
                arrayList.Add(GroupName + string.Format("=>Start{0}, Request:{1}, Receive:{2}, Complete:{3}",
                    handshakeValue.Start, handshakeValue.Request, handshakeValue.Receive, handshakeValue.Complete));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                // Request OFF starts when a change to ON leaves all four flags ON. Example: Start,
                // Request and Receive are ON and Complete turns ON (index 4, true), so RequestOFF
                // runs.
                if (handshakeValue.Start && handshakeValue.Request && handshakeValue.Receive && handshakeValue.Complete && Value)
                {
                    RequestOFF();
                }
                else if ((AttributeIndex == 3 || AttributeIndex == 4) && handshakeValue.Start && !handshakeValue.Receive && !handshakeValue.Complete && !Value)
                {
                    StartOFF();
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }

        /// <summary>
        /// Stops the three countdowns, which are the only source of timeout-driven retries in this
        /// class.
        /// </summary>
        public void Dispose()
        {
            dountdown.Stop();
            dountdownRequest.Stop();
            dountdownStart.Stop();
        }

        private void StartRequestONFun()
        {
            try
            {
                // Handles 1 and 2 are Start and Request. Their Value is set on the shared Item
                // objects in Items, so the later OFF steps overwrite these same objects.
                var Items1 = Items.Where(c => c.ServerHandle == 1 || c.ServerHandle == 2).ToList();
                Items1.ForEach(v => v.Value = true);
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Start Request  开始写入ON"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                // The handle 11 matches the argument given to dountdown in StartRequestON.
                opcuaGroup.AsyncWrite(Items1.ToArray(), 11);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        private void RequestOFFFun()
        {
            try
            {
                // Only handle 2 (Request) is set false; Start stays ON until StartOFFFun runs.
                var Items1 = Items.Where(c => c.ServerHandle == 2).ToList();
                Items1.ForEach(v => v.Value = false);
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Request  开始写入OFF"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                opcuaRequestGroup.AsyncWrite(Items1.ToArray(), 20);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
        private void StartOFFFun()
        {
            try
            {
                // Only handle 1 (Start) is set false, which ends the cycle once the write is
                // confirmed.
                var Items1 = Items.Where(c => c.ServerHandle == 1).ToList();
                Items1.ForEach(v => v.Value = false);
                ArrayList arrayList = new ArrayList();
                arrayList.Add(GroupName + string.Format("=>Start 开始写入OFF"));
                Log.Log.GetIns().WriteReadmeLog(arrayList, Log.Log.LogType.Handshake, GroupName);
                opcuaStartGroup.AsyncWrite(Items1.ToArray(), 10);
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, GroupName);
            }
        }
    }
}
