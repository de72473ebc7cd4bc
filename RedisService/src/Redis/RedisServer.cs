/*
 * Wraps one StackExchange.Redis connection and a table of database handles that all read and write
 * methods index by DbIndex. Connect starts ConnectRun in the background, which retries until
 * connected, fills the table and then lets the completion callback raise ConnectComplete. Until
 * that happens the table slots are null, so reads return null, writes do nothing and
 * UpdateHashValue returns false. Every exception is logged and swallowed, except in RemoveAllKey,
 * which opens its own admin connection.
 */
using Common;
using RedisService.DeviceItem;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RedisService.Redis
{
    public class RedisServer
    {
        /// <summary>
        /// Slot i holds Redis database i, except in OnlyDbIndex mode, where the single slot 0 holds
        /// database MaxDbIndex.
        /// </summary>
        private IDatabase[] _RedisDatabases = null;

        /// <summary>
        /// Raised from the completion callback once ConnectRun has returned and EndInvoke
        /// succeeded, and only ever with true.
        /// </summary>
        public event ConnectEventArgs ConnectComplete;

        public ConnectionMultiplexer conn { get; set; }

        private delegate void ConnectDelegate();
        public delegate void ConnectEventArgs(bool Status);

        public IServer server { get; set; }

        public string IP { get; }

        public int MaxDbIndex { get; }

        public bool OnlyDbIndex { get; }

        public IDatabase[] RedisDatabases
        {
            get { return _RedisDatabases; }
            set { _RedisDatabases = value; }
        }

        public RedisServer(string IP, int MaxDbIndex, bool OnlyDbIndex = false)
        {
            this.IP = IP;
            this.MaxDbIndex = MaxDbIndex;
            this.OnlyDbIndex = OnlyDbIndex;

            // Sizing example: MaxDbIndex 3 gives one slot in OnlyDbIndex mode, or four slots (0 to
            // 3) otherwise.
            if (OnlyDbIndex)
            {
                RedisDatabases = new IDatabase[1];
            }
            else
            {
                RedisDatabases = new IDatabase[MaxDbIndex + 1];
            }
        }

        /// <summary>
        /// Before the first connection conn is null, and the resulting exception is caught, so this
        /// returns false.
        /// </summary>
        public bool IsConnect()
        {
            try
            {
                return conn.IsConnected;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns at once, because the connection loop runs on a thread-pool thread through the
        /// delegate's BeginInvoke. Callers should wait for ConnectComplete before using
        /// RedisDatabases.
        /// </summary>
        public void Connect()
        {
            try
            {
                ConnectDelegate connectDelegate = new ConnectDelegate(ConnectRun);
                IAsyncResult result = connectDelegate.BeginInvoke(new AsyncCallback(ConnectCompleteCallback), null);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
            }
        }

        private void ConnectRun()
        {
            try
            {
                // Keeps trying until a multiplexer reports it is connected, so this thread can run
                // indefinitely while the server is unreachable.
                while (conn == null || !conn.IsConnected)
                {
                    try
                    {
                        // Each attempt creates a new multiplexer and attaches the event handlers
                        // to it.
                        conn = ConnectionMultiplexer.Connect(IP);
                        conn.ConnectionFailed += MuxerConnectionFailed;
                        conn.ConnectionRestored += MuxerConnectionRestored;
                        conn.ErrorMessage += MuxerErrorMessage;
                        conn.ConfigurationChanged += MuxerConfigurationChanged;
                        conn.HashSlotMoved += MuxerHashSlotMoved;
                        conn.InternalError += MuxerInternalError;

                        if (OnlyDbIndex)
                        {
                            // Callers in this mode must pass DbIndex 0 to reach database
                            // MaxDbIndex.
                            RedisDatabases[0] = conn.GetDatabase(MaxDbIndex);
                        }
                        else
                        {
                            for (int i = 0; i <= MaxDbIndex; i++)
                            {
                                RedisDatabases[i] = conn.GetDatabase(i);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
                    }
                    // Waits ten seconds between failed attempts, and only when still not
                    // connected, so a success leaves the loop at once.
                    if (conn == null || !conn.IsConnected) Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
            }
        }

        private void ConnectCompleteCallback(IAsyncResult ar)
        {
            try
            {
                if (ar == null)
                {
                    return;
                }

                // The cast to the remoting AsyncResult recovers the delegate so that EndInvoke can
                // finish the call. EndInvoke also rethrows any exception that escaped ConnectRun,
                // which then lands in the catch below instead of raising the event.
                System.Runtime.Remoting.Messaging.AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;

                ConnectDelegate connectDelegate = (ConnectDelegate)result.AsyncDelegate;
                connectDelegate.EndInvoke(ar);
                ConnectComplete?.Invoke(true);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
            }
        }

        private void MuxerInternalError(object sender, InternalErrorEventArgs e)
        {

        }

        private void MuxerHashSlotMoved(object sender, HashSlotMovedEventArgs e)
        {

        }

        private void MuxerConfigurationChanged(object sender, EndPointEventArgs e)
        {

        }

        private void MuxerErrorMessage(object sender, RedisErrorEventArgs e)
        {

        }

        private void MuxerConnectionRestored(object sender, ConnectionFailedEventArgs e)
        {

        }

        private void MuxerConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {

        }

        /// <summary>
        /// 更新redis中指定key的数据
        /// </summary>
        /// <param name="DbIndex">数据库编号</param>
        /// <param name="Key">key</param>
        /// <param name="Value">value</param>
        public void UpdateStringValue(int DbIndex, string Key, string Value)
        {
            try
            {
                // An index past the table or a slot that is not yet filled skips the write
                // silently. A negative DbIndex passes the length check, throws on indexing, and is
                // logged by the catch.
                if (RedisDatabases != null && RedisDatabases.Count() > DbIndex && RedisDatabases[DbIndex] != null)
                {
                    // The null expiry means no time-to-live is set. FireAndForget does not wait
                    // for a reply, so errors raised on the server never reach the catch.
                    RedisDatabases[DbIndex].StringSet(Key, Value, null, When.Always, CommandFlags.FireAndForget);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
            }
        }

        /// <summary>
        /// 获取redis中key对应的值
        /// </summary>
        /// <param name="Key">key</param>
        public string GetStringValue(int DbIndex, string Key)
        {
            try
            {
                if (RedisDatabases == null)
                    return null;

                if (RedisDatabases.Count() <= DbIndex || RedisDatabases[DbIndex] == null)
                    return null;

                // The RedisValue converts implicitly to string, and a missing key gives null.
                return RedisDatabases[DbIndex].StringGet(Key);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
                return null;
            }
        }

        /// <summary>
        /// 获取redis中key对应的值
        /// </summary>
        /// <param name="Key">key</param>
        public Dictionary<string, string> GetHashValue(int DbIndex, string Key)
        {
            try
            {
                if (RedisDatabases == null)
                    return null;

                if (RedisDatabases.Count() <= DbIndex || RedisDatabases[DbIndex] == null)
                    return null;

                // A missing key comes back as an empty array, so the method then returns an empty
                // dictionary rather than null.
                HashEntry[] arr = RedisDatabases[DbIndex].HashGetAll(Key);
                if (arr != null)
                {
                    Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
                    foreach (var entry in arr)
                    {
                        // If a field name repeats, the first value is kept and later ones are
                        // dropped.
                        if (!keyValuePairs.ContainsKey(entry.Name))
                        {
                            keyValuePairs.Add(entry.Name, entry.Value);
                        }
                    }
                    return keyValuePairs;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
                return null;
            }
        }

        /// <summary>
        /// 批量更新hash
        /// </summary>
        /// <param name="Key">Hash主键</param>
        /// <param name="keyValues">key对应的数据</param>
        public bool UpdateHashValue(int DbIndex, string Key, List<KeyValuePair<string, string>> keyValues)
        {
            // Stays false when the slot is unavailable or any step throws. A null keyValues list
            // throws, is logged, and returns false.
            bool isSuccess = false;
            try
            {
                if (RedisDatabases != null && RedisDatabases.Count() > DbIndex && RedisDatabases[DbIndex] != null)
                {
                    // Builds one entry per pair, in the order of the list.
                    HashEntry[] entries = new HashEntry[keyValues.Count];

                    for (int i = 0; i < entries.Count(); i++)
                    {
                        entries[i] = new HashEntry(keyValues[i].Key, keyValues[i].Value);
                    }


                    // Synchronous, so true means the server accepted the write.
                    RedisDatabases[DbIndex].HashSet(Key, entries);
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Redis);
            }
            return isSuccess;
        }

        /// <summary>
        /// 清除所有key
        /// </summary>
        public void RemoveAllKey(string IP, int Index)
        {
            // Uses a separate short-lived connection with allowAdmin enabled, because flushing is
            // an admin command. The connection is disposed when the using block ends. Exceptions
            // are not caught here and pass to the caller.
            using (ConnectionMultiplexer client = ConnectionMultiplexer.Connect(string.Format("{0},allowAdmin=true", IP)))
            {
                // The IP parameter, not the property, is used as the host, always with port 6379,
                // and Index chooses which database is emptied.
                IServer server = client.GetServer(IP, 6379);
                server.FlushDatabase(Index);
            }
        }

    }
}
