/*
 * Drives one group's side of a PLC handshake over an OPC UA group. HandshakeValue reports changes
 * to the Start, Request, Receive and Complete flags to HandshakeValue_ValueChange, which compares
 * them and raises DeviceActionComplete, StartOFFComplete or RequestOFFComplete. ReceiveCompleteON
 * and ReceiveCompleteOFF arm the shared countdown with code 31 or 30, then write true or false to
 * the items with ServerHandle 3 and 4 on a background task, tagging the write with the same code.
 * The write-complete and timeout handlers read that code back to raise ReceiveONComplete or
 * ReceiveOFFComplete, or to start the same write again. RequestOFFBack links GetRequestOFF to a
 * later flag change.
 */
#region Using Directives
using Opc.Ua.Client;
using Opc.Ua.Configuration;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
#endregion

namespace Opc.Ua.Reference.Client.Handshake
{
    /// <summary>
    /// PLC请求握手
    /// </summary>
    public class ZJPLCRepuestHandshake: IPLCRepuestHandshake
    {
        /// <summary>
        /// One countdown is shared by the ON and OFF writes. Each write restarts it with its own
        /// code, and its elapsed event sends that code back so the matching write is started again.
        /// </summary>
        private Dountdown dountdown;

        /// <summary>
        /// 获取 Session
        /// </summary>
        public ZJSession session { get; }

        /// <summary>
        /// 获取 项列表
        /// </summary>
        public List<Item> Items { get; }

        /// <summary>
        /// 获取 组名
        /// </summary>
        public string GroupName { get; }

        /// <summary>
        /// 获取 设备组
        /// </summary>
        public IOpcuaGroup opcuaGroup { get; }

        /// <summary>
        /// 获取 设备动作六个值状态
        /// </summary>
        public HandshakeValue handshakeValue { get; }

        /// <summary>
        /// 设备动作完成
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// RequestOFF 完成
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs RequestOFFComplete;

        /// <summary>
        /// StartOFF 完成
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs StartOFFComplete;

        /// <summary>
        /// 完成ON  动作完成
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs ReceiveONComplete;

        /// <summary>
        /// 完成OFF 动作完成
        /// </summary>
        public event ReceiveEvent.DeviceActionEventArgs ReceiveOFFComplete;

        /// <summary>
        /// 用于判断设备 RquestOFF从 On变成 OFF时 此时触发RequestOFFComplete 方法 此值判断 是 OFF 变为 ON 时
        /// </summary>
        private bool RequestOFFBack = false;


        /// <summary>
        /// 施耐德 PLC  请求握手
        /// </summary>
        public ZJPLCRepuestHandshake(IOpcuaSession session, List<Item> Items, string GroupName)
        {
            // If any step throws, the error is logged and the object is left partly built, so
            // fields assigned after the failing step, such as opcuaGroup or dountdown, stay null.
            try
            {
                this.session = (ZJSession)session;
                this.Items = Items;
                this.GroupName = GroupName;

                handshakeValue = new HandshakeValue();
                handshakeValue.ValueChange += HandshakeValue_ValueChange;
                // The group is built from the same Items list that ASreceiveCompleteON and
                // ASreceiveCompleteOFF later filter and write, so both see the same Item objects.
                opcuaGroup = this.session.CreateGroup(Items, GroupName);
                opcuaGroup.AsyncWriteComplete += OpcuaGroup_AsyncWriteComplete;
                dountdown = new Dountdown(9);
                dountdown.TimeElapsedComplete += Dountdown_TimeElapsedComplete;
            }
            catch (Exception ex)
            {       
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// 施耐德 PLC  请求握手
        /// </summary>
        public ZJPLCRepuestHandshake(IOpcuaSession session, Group group)
        {
            // Same setup as the other constructor, with the items and name taken from the Group. A
            // null group or a session that is not a ZJSession ends in the logged catch.
            try
            {
                this.session = (ZJSession)session;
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
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// 要求Receive 完成 把ON 写入设备
        /// </summary>
        public void ReceiveCompleteON()
        {
            try
            {
                // The countdown is armed before the task starts, so it also covers the time the
                // write takes to begin. Code 31 marks the ON write in both the timeout and
                // write-complete handlers.
                dountdown.Start(31);
                // The write runs on its own task so the caller returns at once. Its result comes
                // back through OpcuaGroup_AsyncWriteComplete.
                Task task = new Task(new Action(ASreceiveCompleteON));
                task.Start();
            }
            catch (Exception ex)
            {       
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// 要求Receive 完成 把OFF 写入设备
        /// </summary>
        public void ReceiveCompleteOFF()
        {
            try
            {
                // Code 30 marks the OFF write, so a timeout or failure leads back here rather than
                // to the ON path.
                dountdown.Start(30);
                Task task = new Task(new Action(ASreceiveCompleteOFF));
                task.Start();
            }
            catch (Exception ex)
            {
                
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// 判断请求是否为OFF  如果为OFF触发回调 反之，等待Request 为OFF后 触发回调
        /// </summary>
        public void GetRequestOFF()
        {
            try
            {
                System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                arrLog.Add(GroupName+ String.Format("=>开始 获取 GetRequestOFF"));
                Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                // While Request is still on, only the flag is set. HandshakeValue_ValueChange
                // raises RequestOFFComplete later, once Request has dropped while Start, Receive
                // and Complete are on.
                if (handshakeValue.Request)
                {
                    RequestOFFBack = true;                  
                }
                else
                {
                    // Request is already off, so the event is raised now and any earlier pending
                    // wait is cleared. It is raised on a BackgroundWorker, off the caller's
                    // thread.
                    RequestOFFBack = false;
                    // With no subscriber, nothing is raised and no wait is left pending.
                    if (RequestOFFComplete != null)
                    {
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            worker.DoWork += new DoWorkEventHandler((send, args) =>
                            {
                                try
                                {
                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add(GroupName + String.Format("=>Get Request OFF Complete"));
                                    Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);                               
                                    RequestOFFComplete(0, GroupName);
                                }
                                catch (Exception ex)
                                {
                                    
                                    Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
                                }
                            });


                            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                            {
                                worker.Dispose();
                            });

                            worker.RunWorkerAsync();
                        }
                    }
                }              

            }
            catch (Exception ex)
            {       
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }            
        }

        /// <summary>
        /// This handler receives the result of every AsyncWrite on the group. requestHandle carries
        /// back the 31 or 30 code given to AsyncWrite, and that code decides which event is raised
        /// or which write is retried.
        /// </summary>
        private void OpcuaGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The countdown is stopped before the result is judged, whether the write
                // succeeded or failed.
                dountdown.Stop();
                int HandleValue = (int)requestHandle;
                // Success means that no item has ResultID false. For example, results {true, true}
                // pass, {true, false} fail, and an empty array also counts as success.
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    if (HandleValue == 31)
                    {
                        System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                        arrLog.Add(GroupName + String.Format("=>Receive Complete 写入ON 成功"));
                        Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                        ReceiveONComplete?.Invoke(0, GroupName);

                    }
                    // A handle other than 31 or 30 is neither reported nor retried.
                    if (HandleValue == 30)
                    {
                        System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                        arrLog.Add(GroupName + String.Format("=>Receive Complete 写入OFF 成功"));
                        Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                        ReceiveOFFComplete?.Invoke(0, GroupName);
                    }
                }
                else
                {
                    // On failure, each item's NodeId and StatusCode are logged before the retry,
                    // so the error log shows which node was refused.
                    System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                    arrLog.Add("写入失败");
                    foreach (Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Error, this.GroupName);
                    // A failed write is started again through the public method, which re-arms the
                    // countdown. Each failure therefore restarts the same write.
                    switch (HandleValue)
                    {
                        case 31:
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(GroupName + String.Format("=>Receive Complete 写入ON 失败"));
                            Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                            ReceiveCompleteON();
                            break;
                        case 30:
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(GroupName + String.Format("=>Receive Complete 写入OFF 失败"));
                            Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                            ReceiveCompleteOFF();
                            break;
                    }                
                }
               
            }
            catch (Exception ex)
            {
                
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// The first argument is read as the code given to dountdown.Start, so a timeout repeats
        /// the write that was pending: 31 for ON, 30 for OFF.
        /// </summary>
        private void Dountdown_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // An empty argument array is ignored, and so is any code other than 31 or 30.
                if (ActionEventArgs.Count() > 0)
                {
                    switch ((int)ActionEventArgs[0])
                    {
                        case 31:
                            System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                            arrLog.Add(GroupName + String.Format("=>Receive Complete 写入ON 超时"));
                            Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                            ReceiveCompleteON();
                            break;
                        case 30:
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(GroupName + String.Format("=>Receive Complete 写入OFF 超时"));
                            Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                            ReceiveCompleteOFF();
                            break;
                    }
                }              
            }
            catch (Exception ex)
            {
                
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// AttributeIndex 1 to 4 stands for Start, Request, Receive and Complete, as the log text
        /// shows. handshakeValue already holds the new value when this runs, so the checks below
        /// read the full current state.
        /// </summary>
        private void HandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                // Any other index is logged with an empty flag name.
                arrLog.Add(GroupName + String.Format("=>{0}值{1}", AttributeIndex == 1 ? "Start" : AttributeIndex == 2 ?
                 "Request" : AttributeIndex == 3 ? "Receive" : AttributeIndex == 4 ? "Complete" : "", Value));
                arrLog.Add(GroupName + String.Format("=>Start{0}, Request:{1}, Receive:{2}, Complete:{3}", handshakeValue.Start, handshakeValue.Request, handshakeValue.Receive, handshakeValue.Complete));

                Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                //在 Start 和 Request 某一值为true 函数会被调用两次
                if (((AttributeIndex == 1) || (AttributeIndex == 2)) && (Value))
                {
                    //从开始到请求触发设备动作完成触发函数执行设备获取相关动作   
                    if (handshakeValue.Start && handshakeValue.Request)
                    {
                        // Example: Start turns on while Request is off, so nothing is raised.
                        // Request then turns on, both are on, and the action is reported once.
                        DeviceActionComplete?.Invoke(0, GroupName);
                    }
                }
                else if (((AttributeIndex == 1)) && (!Value))
                {
                    // A falling Start is reported only when the other three flags are already off,
                    // which means the whole handshake has returned to idle.
                    if ((!handshakeValue.Request) && (!handshakeValue.Receive) && (!handshakeValue.Complete))
                    {
                        StartOFFComplete?.Invoke(0, GroupName);
                    }
                }

                // This check runs after every change, whichever branch above ran. Example: after
                // GetRequestOFF set the flag, Request drops with Start, Receive and Complete on.
                // The event is raised once, and the cleared flag stops later changes from raising
                // it again.
                if (((handshakeValue.Start) && (!handshakeValue.Request) && (handshakeValue.Receive) && (handshakeValue.Complete)))
                {
                    if (RequestOFFBack)
                    {
                        // The flag is cleared even when no handler is attached, so a subscriber
                        // added later does not get this earlier change.
                        RequestOFFBack = false;
                        if (RequestOFFComplete != null)
                        {
                            RequestOFFComplete(0, GroupName);
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(GroupName + String.Format("=>Change Request OFF Complete"));
                            Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                        }                                                    
                    }
                }               
            }
            catch (Exception ex)
            {        
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }

        /// <summary>
        /// Runs on the task started by ReceiveCompleteON.
        /// </summary>
        private void ASreceiveCompleteON()
        {
            try
            {
                // Only items with ServerHandle 3 or 4 are written. If none match, an empty array
                // is still passed to AsyncWrite.
                List<Item> items = Items.Where(c => c.ServerHandle == 3 || c.ServerHandle == 4).ToList();
                // The value is set on the Item objects held in Items itself, so the group list
                // keeps true until the OFF write changes it.
                items.ForEach(v => v.Value = true);
                System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                arrLog.Add(GroupName + String.Format("=>Receive Complete  开始写入ON"));
                Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                // Handle 31 comes back in OpcuaGroup_AsyncWriteComplete, which chooses between
                // success and retry.
                opcuaGroup.AsyncWrite(items.ToArray(), 31);
            }
            catch (Exception ex)
            {               
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }
        /// <summary>
        /// Mirror of ASreceiveCompleteON. It writes false and uses handle 30, so the completion and
        /// timeout paths call ReceiveCompleteOFF.
        /// </summary>
        private void ASreceiveCompleteOFF()
        {
            try
            {
                List<Item> items = Items.Where(c => c.ServerHandle == 3 || c.ServerHandle == 4).ToList();
                items.ForEach(v => v.Value = false);

                System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                arrLog.Add(GroupName + String.Format("=>Receive Complete 开始写入OFF"));
                Log.Log.GetIns().WriteReadmeLog(arrLog, Log.Log.LogType.Handshake, this.GroupName);
                opcuaGroup.AsyncWrite(items.ToArray(), 30);
            }
            catch (Exception ex)
            {               
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error, this.GroupName);
            }
        }
    }
}
