using System.Collections.Generic;
using Dordalor.Client.UI.WPF.ViewModel;
using log4net;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The trace window shows what the client logs from the moment it opens until it closes.
    /// </summary>
    public class TraceWindowTests
    {
        [Fact]
        public void MessagesLoggedWhileTheWindowIsOpenReachIt()
        {
            var log = LogManager.GetLogger(typeof(TraceWindowTests));
            var received = new List<string>();
            var trace = new TraceViewModel(new SetupRig().UILocator);
            trace.LogMessageReceived += (sender, e) => received.Add(e.Item);

            // Logged before Start, so this never reaches the window.
            log.Info("before the window opened");
            trace.Start();
            log.Warn("while it is open");
            trace.Dispose();
            // Logged after Dispose, so this never reaches the window.
            log.Info("after it closed");

            var line = Assert.Single(received);
            Assert.Contains("WARN", line);
            // The line carries the level, then the logger's name, which ends in the class name,
            // then the message.
            Assert.Contains("TraceWindowTests - while it is open", line);
        }
    }
}
