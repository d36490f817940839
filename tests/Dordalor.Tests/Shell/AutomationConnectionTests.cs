/*
 * Drives AutomationConnection from the shell's side of a real loopback TCP connection. WithShell
 * listens on a free port, connects a TcpClient, hands the accepted socket to a new
 * AutomationConnection started with ProcessAccept, and then gives the client end to the test. The
 * sync service is a proxy that only records method names, so a test can check that no request
 * reached it.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Dordalor.Client;
using Dordalor.Client.Service;
using Retlang.Fibers;
using Xunit;

namespace Dordalor.Tests.Shell
{
    /// <summary>
    /// Explorer's shell-command connection on a loopback socket, accepted as AutomationListener
    /// accepts it: every request gets one reply, so the next request is read where it begins.
    /// </summary>
    public class AutomationConnectionTests
    {
        [Fact]
        public void A_request_without_a_path_is_answered_once_with_failure_and_calls_nothing()
        {
            var syncService = new SyncServiceCalls();
            WithShell(syncService, shell =>
            {
                // ManageParticipants with no path, twice: one failure byte for each.
                var request = new byte[] { (byte)AutomationConnection.Operation.ManageParticipants, 0, 0, 0, 0 };
                // Both requests are written before any reply is read, so the second reply comes
                // only if the first request was read to its end.
                shell.GetStream().Write(request, 0, request.Length);
                shell.GetStream().Write(request, 0, request.Length);
                var replies = new byte[2];
                // A read may return fewer bytes than asked for, so the loop goes on until both
                // reply bytes have arrived; the 5000 ms receive timeout makes a missing reply fail
                // the test instead of hanging it.
                for (var read = 0; read < 2;)
                {
                    read += shell.GetStream().Read(replies, read, 2 - read);
                }

                // Each failure reply is the ASCII character '0', so the two replies read back as
                // "00".
                Assert.Equal("00", System.Text.Encoding.ASCII.GetString(replies));
                Assert.True(syncService.Calls.IsEmpty);
            });
        }

        /// <summary>
        /// Each case is a request cut short: an operation byte alone, or an operation byte followed
        /// by too few bytes for its fields.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { (byte)AutomationConnection.Operation.PathStatusQuery })]
        [InlineData(new byte[] { (byte)AutomationConnection.Operation.ManageParticipants, 0, 0 })]
        [InlineData(new byte[] { (byte)AutomationConnection.Operation.ManageParticipants, 0, 0, 0, 1, 0, 0, 0, 4, 0x61 })]
        [InlineData(new byte[] { (byte)AutomationConnection.Operation.CopyCallback, 4, 0, 0, 0, 1 })]
        [InlineData(new byte[] { (byte)AutomationConnection.Operation.Close })]
        public void A_shell_that_closes_partway_through_a_request_has_its_connection_closed(byte[] request)
        {
            WithShell(new SyncServiceCalls(), shell =>
            {
                shell.GetStream().Write(request, 0, request.Length);
                // Only the send side is shut down, so the connection sees its input end while the
                // shell can still read the close.
                shell.Client.Shutdown(SocketShutdown.Send);

                // The connection's own close reaches the shell as the end of its stream.
                Assert.Equal(0, shell.GetStream().Read(new byte[1], 0, 1));
            });
        }

        /// <summary>
        /// Accepts the shell's loopback connection as AutomationListener does and hands the shell
        /// side to the test.
        /// </summary>
        private static void WithShell(SyncServiceCalls syncService, Action<TcpClient> shellSide)
        {
            var serviceLocator = new ServiceLocator();
            // Every owner gets a StubFiber, so the connection creates no thread of its own.
            serviceLocator.Threading.CreateNewFiber = owner => new StubFiber();
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (var shell = new TcpClient())
                {
                    shell.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                    // The client connects first, so the pending connection is already queued when
                    // AcceptSocket is called.
                    new AutomationConnection((ISyncService)syncService.GetTransparentProxy(), serviceLocator, listener.AcceptSocket(), null, null).ProcessAccept();
                    shell.ReceiveTimeout = 5000;
                    shellSide(shell);
                }
            }
            finally
            {
                // The listener is stopped even when an assertion inside the test fails.
                listener.Stop();
            }
        }

        /// <summary>
        /// The proxy's GetTransparentProxy result implements ISyncService, and every call made on
        /// it arrives at Invoke.
        /// </summary>
        private sealed class SyncServiceCalls : RealProxy
        {
            public SyncServiceCalls() : base(typeof(ISyncService))
            {
            }

            public ConcurrentQueue<string> Calls { get; } = new ConcurrentQueue<string>();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                this.Calls.Enqueue(call.MethodName);
                // The call is answered with a null result and no out arguments, so void calls
                // return normally and are recorded in Calls.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
