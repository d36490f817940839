/*
 * Accepts local Thrift connections on two loopback listeners, one for the sync service and one for
 * events, each on a port the OS picks. The constructor makes a random token from 1024 bytes and
 * stores it in settings. Listen starts both listeners and writes their ports to settings. Each
 * accepted client becomes a ThriftSyncService or ThriftEventsSender that runs on its own
 * background thread and stays in objectsToDispose until its close callback removes and disposes
 * it. Dispose stops both listeners and disposes every handler still tracked.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using log4net;

namespace Dordalor.Client.Service.Thrift
{
    public class ThriftServiceListener : IDisposable
    {
        /// <summary>
        /// Passed only to the ThriftEventsSender handlers.
        /// </summary>
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromSeconds(5);

        static ILog log = LogManager.GetLogger(typeof(ThriftServiceListener));

        readonly TcpListener serviceTcpListener;
        readonly TcpListener eventTcpListener;
        readonly object sync;
        readonly ServiceLocator serviceLocator;
        readonly ISettings settings;
        /// <summary>
        /// Logs any exception from the accept work, so it ends here rather than propagating out of
        /// the accept callback.
        /// </summary>
        readonly Action<Action> wrapper;
        readonly string token;
        readonly ISyncService syncService;
        readonly Events events;

        bool listening;
        /// <summary>
        /// Guarded by sync; Dispose replaces the whole set rather than clearing it.
        /// </summary>
        HashSet<IDisposable> objectsToDispose;
        readonly TimeSpan timeout;
        /// <summary>
        /// Number of random bytes in the token; Base64 turns 1024 bytes into 342 groups of 4
        /// characters, a 1368-character string.
        /// </summary>
        const int CODE_LENGTH = 1024;

        public event Action<ThriftIncomingConnection, Thread> IncomingConnectionStarted;

        /// <summary>
        /// Both listeners take a free loopback port when Listen starts them. The token is a fresh
        /// random code each run, published in settings so that only processes of this user that
        /// can read them are accepted.
        /// </summary>
        public ThriftServiceListener(ServiceLocator serviceLocator, ISyncService syncService, Events events)
        {
            this.serviceLocator = serviceLocator;
            this.settings = serviceLocator.Settings.RegistrySettings;
            this.syncService = syncService;
            this.events = events;
            this.timeout = DEFAULT_TIMEOUT;
            sync = new object();
            objectsToDispose = new HashSet<IDisposable>();
            serviceTcpListener = new TcpListener(IPAddress.Loopback, 0);
            eventTcpListener = new TcpListener(IPAddress.Loopback, 0);
            wrapper = action =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    log.Error("Error accepting a connection", ex);
                }
            };
            var code = new byte[CODE_LENGTH];
            using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                random.GetBytes(code);
            }
            // Base64 makes the random bytes a string that the Thrift ReadString and WriteString
            // calls can carry.
            token = Convert.ToBase64String(code);
            settings.ServerToken = token;
        }

        /// <summary>
        /// Copies the raw UTF-16 code units in the platform's memory order with no encoding, two
        /// bytes per char, so "ab" yields 4 bytes.
        /// </summary>
        public static byte[] getBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public void Listen()
        {
            lock (sync)
            {
                // The listening flag makes repeated calls do nothing after the first.
                if (!listening)
                {
                    serviceTcpListener.Start();
                    // The port is read after Start because port 0 is only replaced by a real port
                    // once the listener is bound.
                    settings.ServicePort = ((IPEndPoint)serviceTcpListener.LocalEndpoint).Port;
                    // Both listeners share one callback; AsyncState carries the listener that
                    // accepted, which decides the handler type.
                    serviceTcpListener.BeginAcceptTcpClient(OnAcceptTcpClient, serviceTcpListener);
                    
                    eventTcpListener.Start();
                    settings.EventPort = ((IPEndPoint)eventTcpListener.LocalEndpoint).Port;
                    eventTcpListener.BeginAcceptTcpClient(OnAcceptTcpClient, eventTcpListener);
                    listening = true;
                    log.InfoFormat("Listening on service port {0}, event port {1}", ((IPEndPoint)serviceTcpListener.LocalEndpoint).Port, ((IPEndPoint)eventTcpListener.LocalEndpoint).Port);
                }
            }
        }

        public void Dispose()
        {
            if (listening)
            {
                HashSet<IDisposable> myObjectsToDispose;
                lock (sync)
                {
                    listening = false;
                    serviceTcpListener.Stop();
                    eventTcpListener.Stop();
                    // Swapping in a fresh set lets handlers be disposed after the lock is
                    // released; a close callback that fires meanwhile removes from the new, empty
                    // set.
                    myObjectsToDispose = Interlocked.Exchange(ref objectsToDispose, new HashSet<IDisposable>());
                    Thread.MemoryBarrier();
                }
                foreach (IDisposable disposable in myObjectsToDispose) disposable.Dispose();
            }
        }

        void OnAcceptTcpClient(IAsyncResult ar)
        {
            TcpListener tcpListener = (TcpListener)ar.AsyncState;
            lock (sync)
            {
                Thread.MemoryBarrier();
                // After Stop, a pending accept still completes into this callback; returning here
                // skips EndAcceptTcpClient on a stopped listener.
                if (!listening) return;
                wrapper(() =>
                {
                    TcpClient tcpClient;
                    try
                    {
                        tcpClient = tcpListener.EndAcceptTcpClient(ar);
                    }
                    finally
                    {
                        // The finally block re-arms the accept even when EndAcceptTcpClient
                        // throws, so one failed accept does not stop the listener; the exception
                        // then reaches wrapper and is logged.
                        tcpListener.BeginAcceptTcpClient(OnAcceptTcpClient, tcpListener);
                    }
                    // Disables Nagle's algorithm so small writes such as the handshake bool are
                    // sent at once.
                    tcpClient.NoDelay = true;
                    ThriftIncomingConnection thriftHandler = null;
                    if (serviceTcpListener == tcpListener)
                    {
                        // The callback reads thriftHandler when it runs, and the variable is
                        // assigned before the thread starts, so it is never null there for this
                        // branch.
                        thriftHandler = new ThriftSyncService(this.serviceLocator, this.syncService, token, tcpClient, () =>
                        {
                            lock (this.sync)
                            {
                                this.objectsToDispose.Remove(thriftHandler);
                            }
                            thriftHandler.Dispose();
                        });
                        log.DebugFormat("SyncService, Accepting: {0}", tcpClient.Client.RemoteEndPoint.ToString());
                    }
                    else if (eventTcpListener == tcpListener)
                    {
                        thriftHandler = new ThriftEventsSender(this.serviceLocator, this.events, token, tcpClient, () =>
                        {
                            lock (this.sync)
                            {
                                this.objectsToDispose.Remove(thriftHandler);
                            }
                            thriftHandler.Dispose();
                        }, this.timeout);
                        log.DebugFormat("Events, Accepting: {0}", tcpClient.Client.RemoteEndPoint.ToString());
                    }
                        
                    // Added while sync is still held, since the whole accept callback runs inside
                    // the lock.
                    this.objectsToDispose.Add(thriftHandler);
                    Thread thread = new Thread(thriftHandler.HandleSocket) { IsBackground = true, Name = "Client from " + tcpClient.Client.RemoteEndPoint.ToString() };
                    thread.Start();
                    // Raised while sync is still held, after the handler thread has started.
                    if (this.IncomingConnectionStarted != null)
                    {
                        this.IncomingConnectionStarted(thriftHandler, thread);
                    }
                });
            }
        }
    }
}
