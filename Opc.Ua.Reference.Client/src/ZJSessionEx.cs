/*
 * Holds the configuration and server for one device session and hands out ZJGroupEx objects for
 * requested items. It also keeps a list of ZJSubscriptionEx objects that Dispose disposes and
 * clears. Create does no connection work of its own: it raises ConnectComplete with true on a new
 * thread, so listeners are notified asynchronously right after the call.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MIMETIA.Interface;

namespace Opc.Ua.Reference.Client
{
    /// <summary> 
    /// A session with an OPC UA server.
    /// </summary>
    public class ZJSessionEx : IOpcuaSession
    {
        #region Constructors, Destructor, Initialization

        /// <summary>
        /// Initializes the session.
        /// </summary>
        public ZJSessionEx(IOpcuaConfig zjConfig, Device.Server server) {
            this.server = server;
            // The cast throws InvalidCastException unless the configuration is a ZJConfig; a null
            // configuration passes through as null.
            this.ZJConfig = (ZJConfig)zjConfig;
            // This class reads and clears the list but never adds to it.
            this.Subscriptions = new List<ZJSubscriptionEx>(); 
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
        public List<ZJSubscriptionEx> Subscriptions { get; }
        
         /// <summary>
        /// Occurs when the connection is complete.
        /// </summary>
        public event Event.ReceiveEvent.SessionEventArgs ConnectComplete;

        /// <summary>
        /// Creates the session.
        /// </summary>
        public void Create( )
        {
            // Each call starts a new thread, and only the latest one is kept in thread for
            // Dispose.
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
            var group =new ZJGroupEx(this, Items, GroupName);
            return group;
        }

        public IOpcuaGroup CreateGroup(Group group)
        {
            var group1 = new ZJGroupEx(this, group.Items, group.Name);
            return group1;
        }
        public IOpcuaGroup CreateGroup()
        {
            // Builds a group with no items and an empty name.
            var group = new ZJGroupEx(this, null, "");
            return group;
        }

        public void Dispose()
        {
            try {
                if (this.Subscriptions != null) {
                    ArrayList sw = new ArrayList();
                    // The count is captured before disposal so the log shows how many
                    // subscriptions were released.
                    sw.Add($"Subscriptions:{this.Subscriptions.Count()}");

                    foreach (var item in this.Subscriptions) {
                        item.Dispose();
                    }
                    // Clearing after disposal means a second Dispose finds an empty list and
                    // disposes nothing twice.
                    this.Subscriptions.Clear();
                    Log.Log.GetIns().WriteReadmeLog(sw, Log.Log.LogType.Handshake, "Subscriptions");
                }
                //销毁连接线程
                if (this.thread != null && this.thread.ThreadState == System.Threading.ThreadState.Running) {
                    // Only a thread still in the Running state is aborted; one that has finished,
                    // or is sleeping or blocked, is left as it is.
                    this.thread.Abort();
                }

            }
            catch(Exception ex) {
                Log.Log.GetIns().WriteErrorLog(ex,Log.Log.LogType.Error);
            }
        }
    }
}
