/*
 * Serves one accepted loopback connection: it wraps the TcpClient in a buffered Thrift binary
 * transport, reads a token string and answers with a bool. Only when the token matches does it
 * hand the protocol to the subclass's RunProtocol. On a mismatch, or on an exception while running
 * is still true, it calls the supplied close callback so the owner can drop and dispose the
 * connection. Dispose takes the lock, closes the transport, socket and client in that order,
 * clears running, and then runs the subclass's Dispose_Int.
 */
using System;
using System.Net.Sockets;
using System.Threading;

using log4net;

using Thrift.Protocol;
using Thrift.Transport;

namespace Dordalor.Client.Service.Thrift
{
    public abstract class ThriftIncomingConnection : IDisposable
    {
        protected TcpClient tcpClient;
        protected TSocket socket;
        protected string remoteEndPointName;

        protected ILog log = LogManager.GetLogger(typeof(ThriftIncomingConnection));
        /// <summary>
        /// Starts true and is cleared by Dispose, so an exception caused by closing the socket
        /// during shutdown is neither logged nor reported through the callback.
        /// </summary>
        protected bool running = true;
        protected readonly object sync = new object();
        readonly string token;
        protected TTransport transport;
        protected readonly Action connectionClosedCallback;

        public ThriftIncomingConnection(ServiceLocator serviceLocator, string token, TcpClient tcpClient, Action connectionClosedCallback)
        {
            this.tcpClient = tcpClient;

            // Read once here so CloseConnections can still log the peer after tcpClient has been
            // set to null.
            remoteEndPointName = tcpClient.Client.RemoteEndPoint.ToString();
            this.token = token;
            this.connectionClosedCallback = connectionClosedCallback;

            Thread.MemoryBarrier();
        }

        public void HandleSocket()
        {
            Thread.MemoryBarrier();
            try
            {
                socket = new TSocket(tcpClient);
                // The second argument is the buffer size in bytes for the buffered transport.
                this.transport = new TBufferedTransport(this.socket, 1024);

                var protocol = new TBinaryProtocol(this.transport);
                // The client's first message must be the token; ReadString blocks on this thread
                // until it arrives.
                string code = protocol.ReadString();
                if (token == code)
                {
                    protocol.WriteBool(true);
                    // The buffered transport keeps the written bool in its buffer, so without
                    // Flush the client would never receive the reply.
                    transport.Flush();
                    this.RunProtocol(protocol);
                }
                else
                {
                    protocol.WriteBool(false);
                    transport.Flush();
                    transport.Close();
                    // Clearing the field makes a later CloseConnections skip this transport
                    // instead of closing it a second time.
                    transport = null;
                    connectionClosedCallback();
                }
            }
            catch (Exception ex)
            {
                Thread.MemoryBarrier();
                // A false value means Dispose is closing the connection, so the exception is
                // expected and the callback is not invoked.
                if (running)
                {
                    log.Error("Error handing a socket", ex);
                    connectionClosedCallback();
                }
            }
        }

        /// <summary>
        /// Each layer is closed in its own try block so a failure on one still lets the next close,
        /// and each field is nulled so a repeat call closes nothing again.
        /// </summary>
        protected void CloseConnections()
        {
            log.DebugFormat("Closing connection from {0}", remoteEndPointName);
            
            if (transport != null)
            {
                try
                {
                    transport.Close();
                }
                catch (Exception ex)
                {
                    log.Warn("Exception closing a dead transport", ex);
                }
                transport = null;
            }
            
            if (socket != null)
            {
                try
                {
                    socket.Dispose();
                }
                catch (Exception ex)
                {
                    log.Warn("Exception closing a dead Socket", ex);
                }
                socket = null;
            }

            if (tcpClient != null)
            {
                try
                {
                    tcpClient.Close();
                }
                catch (Exception ex)
                {
                    log.Warn("Exception closing a dead TcpClient", ex);
                }
                tcpClient = null;
            }

            Thread.MemoryBarrier();
        }

        public bool Running
        {
            get { return this.running; }
        }

        public void Dispose()
        {
            // The same lock guards all three steps, so two concurrent Dispose calls cannot close
            // the fields at the same time.
            lock (this.sync)
            {
                this.CloseConnections();
                this.running = false;
                this.Dispose_Int();
            }
        }


        protected abstract void Dispose_Int();
        /// <summary>
        /// Runs on the HandleSocket thread after a successful handshake and may block there for the
        /// life of the connection.
        /// </summary>
        protected abstract void RunProtocol(TProtocol protocol);
    }
}
