/*
 * A session with the OPC UA server at Server.url. Create connects on a new thread (endpoint without
 * security, anonymous user) and raises ConnectComplete with the result; a failure is logged and
 * leaves Session null. CreateGroup hands out OpcuaGroups that read and write through Session, and
 * Dispose disposes the subscriptions that registered themselves and closes Session.
 */
using Opc.Ua.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Opc.Ua.Reference.Client
{
    public class OpcuaSession : IOpcuaSession
    {
        public OpcuaSession(IOpcuaConfig opcuaConfig, Device.Server server, string name)
        {
            this.OpcuaConfig = (OpcuaConfig)opcuaConfig;
            this.server = server;
            this.Name = name;
            this.Subscriptions = new List<OpcuaSubscription>();
        }

        public OpcuaConfig OpcuaConfig { get; }

        public Device.Server server { get; }

        /// <summary>
        /// 会话名称
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// SDK会话，未连接时为空
        /// </summary>
        public Session Session { get; private set; }

        /// <summary>
        /// 缓存的订阅
        /// </summary>
        public List<OpcuaSubscription> Subscriptions { get; }

        public event ReceiveEvent.SessionEventArgs ConnectComplete;

        public void Create()
        {
            new Thread(() =>
            {
                bool status = false;
                try
                {
                    ApplicationConfiguration config = OpcuaConfig.config;
                    EndpointDescription endpoint = CoreClientUtils.SelectEndpoint(server.url, false);
                    ConfiguredEndpoint configured = new ConfiguredEndpoint(null, endpoint, EndpointConfiguration.Create(config));
                    Session = Session.Create(config, configured, false, Name, (uint)config.ClientConfiguration.DefaultSessionTimeout, null, null).GetAwaiter().GetResult();
                    status = true;
                }
                catch (Exception ex)
                {
                    Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
                }
                ConnectComplete?.Invoke(status);
            }).Start();
        }

        public IOpcuaGroup CreateGroup(List<Item> Items, string GroupName)
        {
            return new OpcuaGroup(this, Items, GroupName);
        }

        public IOpcuaGroup CreateGroup(Group group)
        {
            return new OpcuaGroup(this, group.Items, group.Name);
        }

        public IOpcuaGroup CreateGroup()
        {
            return new OpcuaGroup(this, null, "");
        }

        public void Dispose()
        {
            try
            {
                foreach (var item in Subscriptions)
                {
                    item.Dispose();
                }
                Subscriptions.Clear();
                Session?.Close();
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.Error);
            }
        }
    }
}
