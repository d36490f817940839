namespace Dordalor.Client.Threading
{
    using System;

    /// <summary>
    /// <see cref="System.Threading.Timer"/> extensions
    /// </summary>
    public static class ThreadingTimerEx
    {
        /// <summary>
        /// Represents the largest possible value of <see cref="System.Threading.Timer"/> due interval in milliseconds.
        /// </summary>
        public const long MAX_TIMER_INTERVAL_MS = 4294967294;

        /// <summary>
        /// Represents the largest possible value of <see cref="System.Threading.Timer"/> due interval.
        /// </summary>
        public static readonly TimeSpan MAX_TIMER_INTERVAL = TimeSpan.FromMilliseconds(MAX_TIMER_INTERVAL_MS);

        /// <summary>
        /// Checks whether the <see cref="System.Threading.Timer"/> interval being set is valid.
        /// Doesn't set the actual <see cref="System.Threading.Timer"/>'s interval.
        /// </summary>
        /// <param name="interval">Value of <see cref="System.Threading.Timer"/> interval to be validated.</param>
        /// <param name="paramName">The name of the <see cref="System.Threading.Timer"/> interval parameter for passing into the thrown exception.</param>
        public static void ValidateTimerInterval(long interval, string paramName)
        {
            //-1(System.Threading.Timeout.Infinite) <= interval <= 4294967294
            if (!(interval == System.Threading.Timeout.Infinite ||
                  (interval >= 0 && interval <= MAX_TIMER_INTERVAL_MS)))
            {
                // Only -1 or 0 through 4294967294 pass. For example, -2 and 4294967295 throw,
                // while -1, 0 and 4294967294 are accepted.
                throw new ArgumentOutOfRangeException(paramName, interval, Constants.Threading.TimerIntervalMessage);
            }
        }

        /// <summary>
        /// Checks whether the <see cref="System.Threading.Timer"/> interval being set is valid.
        /// Doesn't set the actual <see cref="System.Threading.Timer"/>'s interval.
        /// </summary>
        /// <param name="interval">Value of <see cref="System.Threading.Timer"/> interval to be validated.</param>
        /// <param name="paramName">The name of the <see cref="System.Threading.Timer"/> interval parameter for passing into the thrown exception.</param>
        public static void ValidateTimerInterval(TimeSpan interval, string paramName)
        {
            // TotalMilliseconds is rounded to the nearest whole number, with midpoints going to
            // even: 2.5 ms becomes 2 and 3.5 ms becomes 4. Timeout.InfiniteTimeSpan becomes -1 and
            // passes.
            ThreadingTimerEx.ValidateTimerInterval(Convert.ToInt64(interval.TotalMilliseconds), paramName);
        }
    }
}
