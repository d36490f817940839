using System;
using Dordalor.Client.Threading;
using Xunit;

namespace Dordalor.Tests.Engine
{
    public class TimerIntervalTests
    {
        [Fact]
        public void OnlyInfiniteOrZeroToTheTimerMaximumIsAccepted()
        {
            // -1 means infinite, as with System.Threading.Timer; -2 and anything above
            // MAX_TIMER_INTERVAL_MS throw ArgumentOutOfRangeException.
            ThreadingTimerEx.ValidateTimerInterval(-1, "interval");
            ThreadingTimerEx.ValidateTimerInterval(0, "interval");
            ThreadingTimerEx.ValidateTimerInterval(ThreadingTimerEx.MAX_TIMER_INTERVAL_MS, "interval");

            Assert.Throws<ArgumentOutOfRangeException>(() => ThreadingTimerEx.ValidateTimerInterval(-2, "interval"));
            Assert.Throws<ArgumentOutOfRangeException>(() => ThreadingTimerEx.ValidateTimerInterval(ThreadingTimerEx.MAX_TIMER_INTERVAL_MS + 1, "interval"));
        }
    }
}
