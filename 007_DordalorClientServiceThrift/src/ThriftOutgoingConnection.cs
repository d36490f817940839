/*
 * Opens the client side of a loopback Thrift connection from the constructor: it connects to
 * localhost on the port given by getPort, sends the token from settings, and requires a true reply
 * before passing the protocol to SetupConnection. Socket and Thrift transport failures are
 * rethrown as ServiceUnavailableException, and a false or unreadable reply as SecurityException.
 * Dispose clears running, then closes the socket and transport under the lock and ignores errors
 * from either.
 */
using System;
using System.Threading;

using log4net;

using Dordalor.Client;

using Thrift.Protocol;
using Thrift.Transport;

namespace Dordalor.Client.Service.Thrift
{
    public abstract class ThriftOutgoingConnection : IDisposable
    {
        static ILog log = LogManager.GetLogger(typeof(ThriftOutgoingConnection));
        protected readonly object sync = new object();
        protected bool running = true;
        readonly Func<int> getPort;
        readonly ISettings settings;

        protected TTransport transport;
        TSocket socket;

        public ThriftOutgoingConnection(Func<int> getPort, ISettings settings)
        {
            this.getPort = getPort;
            // getPort is called again in Connect, so the port used is read at each call rather
            // than kept from this one.
            log.InfoFormat("Connecting on port: {0}", this.getPort());
            this.settings = settings;
            Connect();
        }

        protected void Connect()
        {
            try
            {
                this.socket = new TSocket("localhost", this.getPort());
                this.transport = new TBufferedTransport(this.socket, 1024);

                var protocol = new TBinaryProtocol(transport);
                // The transport must be opened before the token is written, or the write has no
                // connection to go to.
                transport.Open();
                protocol.WriteString(this.settings.ServerToken);
                protocol.Transport.Flush();
                // This catch also catches the SecurityException thrown just below, so a false
                // reply surfaces as a SecurityException wrapping another. A read failure here,
                // even a TTransportException, is also reported as SecurityException rather than
                // ServiceUnavailableException.
                try
                {
                    if (!protocol.ReadBool())
                    {
                        throw new SecurityException("Synchronization process did not validate the connection");
                    }
                }
                catch (Exception ex)
                {
                    throw new SecurityException("Synchronization process did not validate the connection", ex);
                }

                // Runs only after the server has accepted the token.
                this.SetupConnection(protocol);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                throw new ServiceUnavailableException("Could not connect via Thrift", ex);
            }
            catch (TTransportException ex)
            {
                throw new ServiceUnavailableException("Could not connect via Thrift", ex);
            }
        }

        protected abstract void SetupConnection(TProtocol protocol);

        public virtual void Dispose()
        {
            // Set before taking the lock, so the flag changes even while another thread holds
            // sync.
            running = false;
            lock (this.sync)
            {
                if (socket != null)
                {
                    try
                    {
                        socket.Close();
                    }
                    catch
                    {
                    }
                }
                if (transport != null)
                {
                    try
                    {
                        transport.Close();
                    }
                    catch
                    {
                    }
                    transport = null;
                    Thread.MemoryBarrier();
                }
            }
        }
    }
}
