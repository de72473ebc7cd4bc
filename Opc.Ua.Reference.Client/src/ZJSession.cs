/*
 * Holds the configuration and server for one device session, builds ZJGroup objects from item
 * lists or a Group, and keeps a list of ZJSubscription objects for disposal. Create only raises
 * ConnectComplete with true on a fresh thread, so subscribers are called back asynchronously and
 * must handle it off the caller's thread. Dispose disposes every cached subscription, logs their
 * count, and aborts the notification thread if it is still running.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MIMETIA.Fatek;
using MIMETIA.Interface;
using MIMETIA.Modbus;

namespace Opc.Ua.Reference.Client
{
    /// <summary> 
    /// A session with an OPC UA server.
    /// </summary>
    public class ZJSession : IOpcuaSession
    {
        #region Constructors, Destructor, Initialization

        /// <summary>
        /// Initializes the session.
        /// </summary>
        public ZJSession(IOpcuaConfig zjConfig, Device.Server server)
        {
            this.server = server;
            // A configuration that is not a ZJConfig makes this cast throw, so the session is
            // never built; null is accepted as null.
            this.ZJConfig = (ZJConfig)zjConfig;
            // Starts empty; this class only iterates and clears it.
            this.Subscriptions = new List<ZJSubscription>(); 
        }
        #endregion

        public Device.Server server { get; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public ZJConfig ZJConfig { get; }
        
         /// <summary>
        /// 缓存的订阅
        /// </summary>
        public List<ZJSubscription> Subscriptions { get; }
        
         /// <summary>
        /// Occurs when the connection is complete.
        /// </summary>
        public event Event.ReceiveEvent.SessionEventArgs ConnectComplete;

        /// <summary>
        /// Creates the session.
        /// </summary>
        public void Create( )
        {
            // A second Create starts another thread and overwrites the reference, so Dispose can
            // reach only the newest one.
            this.thread = new Thread(CreateThread);
            this.thread.Start();
        }
        Thread thread;
        private void CreateThread(object obj)
        {
            this.ConnectComplete?.Invoke(true);
        }

        public IOpcuaGroup CreateGroup(List<Item> Items, string GroupName)
        {
            var group =new ZJGroup(this, Items, GroupName);
            return group;
        }

        public IOpcuaGroup CreateGroup(Group group)
        {
            var group1 = new ZJGroup(this, group.Items, group.Name);
            return group1;
        }
        public IOpcuaGroup CreateGroup()
        {
            // The group gets no items and an empty name.
            var group = new ZJGroup(this, null, "");
            return group;
        }

        public void Dispose()
        {
            try {
                if (this.Subscriptions != null) {
                    ArrayList sw = new ArrayList();
                    // Logged before disposal, so the count reflects the list as it was.
                    sw.Add($"Subscriptions:{this.Subscriptions.Count()}");

                    foreach (var item in this.Subscriptions) {
                        item.Dispose();
                    }
                    this.Subscriptions.Clear();
                    Log.Log.GetIns().WriteReadmeLog(sw, Log.Log.LogType.Handshake, "Subscriptions");
                }
                //销毁连接线程
                if (this.thread != null && this.thread.ThreadState == System.Threading.ThreadState.Running) {
                    // Aborted only in the Running state; a thread that already raised its event,
                    // or is waiting, is not touched.
                    this.thread.Abort();
                }

            }
            catch(Exception ex) {
                Log.Log.GetIns().WriteErrorLog(ex,Log.Log.LogType.Error);
            }
        }


    }
}
