/*
 * Stand-in for the OPC UA SDK's client (namespace Opc.Ua.Client), which can't be had here, and for
 * the PLC's OPC UA server behind it (a device): a Session whose Read/Write and their Begin/End forms
 * work on an in-memory node table, one per endpoint URL. A node is made by its first write and
 * keeps that value's type: reading an unknown node gives BadNodeIdUnknown, writing another type
 * BadTypeMismatch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Opc.Ua.Client
{
    public static class CoreClientUtils
    {
        /// <summary>
        /// The endpoint of an opc.tcp URL (the stand-in offers no security).
        /// </summary>
        public static EndpointDescription SelectEndpoint(string discoveryUrl, bool useSecurity)
        {
            if (new Uri(discoveryUrl).Scheme != "opc.tcp") throw new ArgumentException("Not an opc.tcp URL: " + discoveryUrl);
            return new EndpointDescription { EndpointUrl = discoveryUrl };
        }
    }

    public class Session
    {
        private static readonly Dictionary<string, Dictionary<string, object>> servers = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, object> nodes;
        private bool closed;

        private Session(string url)
        {
            lock (servers)
            {
                if (!servers.TryGetValue(url, out nodes)) servers[url] = nodes = new Dictionary<string, object>();
            }
        }

        public string SessionName { get; private set; }

        public static Task<Session> Create(ApplicationConfiguration configuration, ConfiguredEndpoint endpoint, bool updateBeforeConnect, string sessionName, uint sessionTimeout, IUserIdentity identity, IList<string> preferredLocales)
        {
            return Task.FromResult(new Session(endpoint.EndpointUrl.ToString()) { SessionName = sessionName });
        }

        public void Read(RequestHeader requestHeader, double maxAge, TimestampsToReturn timestampsToReturn, ReadValueIdCollection nodesToRead, out DataValueCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            if (closed) throw new InvalidOperationException("BadSessionClosed");
            results = new DataValueCollection();
            diagnosticInfos = new DiagnosticInfoCollection();
            lock (nodes)
            {
                foreach (ReadValueId r in nodesToRead)
                {
                    if (r.AttributeId != Attributes.Value) results.Add(new DataValue { StatusCode = StatusCode.BadAttributeIdInvalid });
                    else if (nodes.TryGetValue(r.NodeId.ToString(), out object value)) results.Add(new DataValue { Value = value });
                    else results.Add(new DataValue { StatusCode = StatusCode.BadNodeIdUnknown });
                }
            }
        }

        public void Write(RequestHeader requestHeader, WriteValueCollection nodesToWrite, out StatusCodeCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            if (closed) throw new InvalidOperationException("BadSessionClosed");
            results = new StatusCodeCollection();
            diagnosticInfos = new DiagnosticInfoCollection();
            lock (nodes)
            {
                foreach (WriteValue w in nodesToWrite)
                {
                    string id = w.NodeId.ToString();
                    object value = w.Value?.Value;
                    if (w.AttributeId != Attributes.Value) results.Add(StatusCode.BadAttributeIdInvalid);
                    else if (value == null || (nodes.TryGetValue(id, out object old) && old.GetType() != value.GetType())) results.Add(StatusCode.BadTypeMismatch);
                    else
                    {
                        nodes[id] = value;
                        results.Add(new StatusCode());
                    }
                }
            }
        }

        public IAsyncResult BeginRead(RequestHeader requestHeader, double maxAge, TimestampsToReturn timestampsToReturn, ReadValueIdCollection nodesToRead, AsyncCallback callback, object asyncState)
        {
            return Begin(() => { Read(requestHeader, maxAge, timestampsToReturn, nodesToRead, out DataValueCollection r, out _); return r; }, callback, asyncState);
        }

        public void EndRead(IAsyncResult result, out DataValueCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            results = ((Task<DataValueCollection>)result).GetAwaiter().GetResult();
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        public IAsyncResult BeginWrite(RequestHeader requestHeader, WriteValueCollection nodesToWrite, AsyncCallback callback, object asyncState)
        {
            return Begin(() => { Write(requestHeader, nodesToWrite, out StatusCodeCollection r, out _); return r; }, callback, asyncState);
        }

        public void EndWrite(IAsyncResult result, out StatusCodeCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            results = ((Task<StatusCodeCollection>)result).GetAwaiter().GetResult();
            diagnosticInfos = new DiagnosticInfoCollection();
        }

        /// <summary>
        /// Runs a service call on the thread pool; the task is the IAsyncResult handed to the callback.
        /// </summary>
        private static Task<T> Begin<T>(Func<T> call, AsyncCallback callback, object asyncState)
        {
            Task<T> task = Task.Factory.StartNew(_ => call(), asyncState);
            if (callback != null) task.ContinueWith(t => callback(t));
            return task;
        }

        public void Close()
        {
            closed = true;
        }
    }
}
