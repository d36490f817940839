/*
 * Opens a TCP listener on the loopback address at a port chosen by the operating system, stores
 * that port in RegistrySettings, and hands each accepted socket to a new AutomationConnection. The
 * constructor starts listening at once. Accept re-arms itself after each connection, so only one
 * accept is pending at a time. The volatile running and listening flags let Dispose stop that loop
 * from another thread. A named mutex is created with the socket, and the shell overlay is
 * refreshed when listening starts or stops. The static DisplayStartupUI_InOtherApplication is the
 * client side: it reads the stored port and connects to a listener in another process.
 */
using log4net;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;
using Dordalor.Client.Drive.Interop.Shell;
using Dordalor.Client.Service;
using Retlang.Fibers;

namespace Dordalor.Client
{
    public class AutomationListener
    {
        private readonly ISyncService syncService;
        private readonly RegistrySettings registrySettings;
        private readonly IFiber uiFiber;
        private readonly ServiceLocator serviceLocator;
        private readonly ICopyCallbackHandler copyCallbackHandler;
        /// <summary>
        /// The Local\ prefix puts the mutex in the session-local kernel object namespace.
        /// </summary>
        private const string mutexName = "Local\\DordalorAutomationListenerInstance";
        private Mutex instanceMutex;
        /// <summary>
        /// running decides whether Accept re-arms BeginAccept, while listening decides whether a
        /// completed accept is processed at all.
        /// </summary>
        private volatile bool running;
        private volatile bool listening;
        private Socket listenerSocket;

        private static readonly ILog log = LogManager.GetLogger(typeof(AutomationListener));

        public AutomationListener(ISyncService syncService, ServiceLocator serviceLocator, RegistrySettings registrySettings, IFiber uiFiber, ICopyCallbackHandler copyCallbackHandler)
        {
            this.syncService = syncService;
            this.registrySettings = registrySettings;
            this.uiFiber = uiFiber;
            this.serviceLocator = serviceLocator;
            this.copyCallbackHandler = copyCallbackHandler;
            listening = false;
            running = false;
            // Listening begins inside the constructor, so a subclass override of MutexName is
            // called before the subclass constructor body has run.
            Listen();
        }

        protected virtual string MutexName
        {
            get { return mutexName; }
        }

        public bool Listening
        {
            get { return listening; }
        }

        public bool Running
        {
            get { return running; }
        }

        public void Dispose()
        {
            // Both flags are cleared before the socket is closed, so the accept callback that
            // completes on close returns early instead of re-arming.
            listening = false;
            running = false;
            if (listenerSocket != null)
                listenerSocket.Close();

            instanceMutex.Close();
            Integration.Integration.UpdateShellOverlay();
        }

        public void Listen()
        {
            var address = new IPAddress(new byte[] { 127, 0, 0, 1 });
            // Port 0 asks the operating system for any free port; the port actually bound is read
            // back from LocalEndPoint after Bind.
            var endPoint = new IPEndPoint(address, 0);

            running = true;

            listenerSocket = new Socket(AddressFamily.InterNetwork,
                                 SocketType.Stream,
                                 ProtocolType.Tcp);

            listenerSocket.Bind(endPoint);
            // Up to 64 pending connections can wait in the backlog while Accept is busy.
            listenerSocket.Listen(64);

            // The stored port is how DisplayStartupUI_InOtherApplication, running in another
            // process, finds this listener.
            registrySettings.AutomationListenerPortNumber = ((IPEndPoint)listenerSocket.LocalEndPoint).Port;
            log.DebugFormat("Listening on Port: {0}", registrySettings.AutomationListenerPortNumber);
            // The mutex is created without requesting initial ownership.
            instanceMutex = new Mutex(false, MutexName);

            listening = true;

            listenerSocket.BeginAccept(Accept, null);
            Integration.Integration.UpdateShellOverlay();
        }

        void Accept(IAsyncResult ar)
        {
            try
            {
                if (!listening)
                    return;
                Socket socket;
                try
                {
                    // Closing the socket in Dispose makes EndAccept throw ObjectDisposedException,
                    // which is swallowed below.
                    socket = listenerSocket.EndAccept(ar);

                    socket.NoDelay = true; //TCP packets are sent out without delay
                    // A receive timeout of int.MaxValue milliseconds means reads wait practically
                    // without limit, while sends give up after 250 ms.
                    socket.ReceiveTimeout = int.MaxValue;
                    socket.SendTimeout = (int)TimeSpan.FromMilliseconds(250).TotalMilliseconds;
                    // Linger is disabled, so Close does not wait for unsent data; the 1-second
                    // value has no effect when the first argument is false.
                    socket.LingerState = new LingerOption(false, 1);

                    var connection = new AutomationConnection(syncService, serviceLocator, socket, uiFiber, copyCallbackHandler);
                    connection.ProcessAccept();
                }
                catch (SocketException socketException)
                {
                    log.DebugFormat("AutomationServer: {0}", socketException.Message);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception connectionException)
                {
                    log.Error("Accept Exception", connectionException);
                }

                // Re-arming happens even after a failed connection, so the listener keeps
                // accepting; the outer catch covers a failing BeginAccept.
                if (running)
                    listenerSocket.BeginAccept(Accept, null);
            }
            catch (Exception ex)
            {
                log.Error("Accept Exception", ex);
            }
        }

        public static void DisplayStartupUI_InOtherApplication(RegistrySettings registrySettings)
        {
            try
            {
                var address = new IPAddress(new byte[] { 127, 0, 0, 1 });
                // The port comes from the registry, so this only reaches a listener whose Listen
                // has already stored its port.
                var endPoint = new IPEndPoint(address, registrySettings.AutomationListenerPortNumber);

                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP))
                {
                    socket.Connect(endPoint);

                    //hack to see if we're still starting
                    var buffer = new byte[] { 254 };
                    // Keeps sending the one-byte buffer until Send reports a byte sent; the using
                    // block then closes the socket.
                    do
                    {
                    } while (socket.Send(buffer) == 0);
                }
            }
            catch (Exception exception)
            {
                // Failures such as a refused connection are only written to the console.
                Console.WriteLine("ConnectAndRead exception: {0}", exception);
            }
        }
    }
}
