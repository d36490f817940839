using System;
using log4net;
using Newtonsoft.Json;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync.Throttling
{
    /// <summary>
    ///     Throttling of requests to the Dordalor Metadata API
    /// </summary>
    public sealed class SessionThrottler : ISessionThrottler, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SessionThrottler));
        private static readonly TimeSpan TIME_REQUESTS_INTERVAL = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan THROTTLING_LOG_TIME = TimeSpan.FromSeconds(30);

        internal const int MAXIMUM_NUMBER_OF_REQUESTS_PER_TIME_WINDOW_DEFAULT = 5;

        // Do not allow to set a limit less than 1 (with the value 0 the throttling strategy could not be created)
        // 1 request/second doesn't make any sense but does not cause any errors
        internal const int MIN_NUMBER_OF_REQUESTS_PER_TIME_WINDOW = 1;

        private readonly object sync = new object();
        private ServiceLocator serviceLocator;
        /// <summary>
        /// MinValue makes the first throttled wait log at once.
        /// </summary>
        private DateTime lastTimeLogRowAboutThrottle = DateTime.MinValue;

        internal IThrottlingStrategy ThrottlingStrategy { get; set; }

        /// <summary>
        /// Number of requests that is allowed for a time interval ThrottlingTimeSpan
        /// </summary>
        internal int MaxNumberOfRequestsPerSecond { get; set; }

        /// <summary>
        /// Must run before ThrottleIfNeeded, which dereferences the locator on every call.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        ///     Throttles the calls to website
        /// </summary>
        /// <remarks>
        ///     Though this is a worker thread, throttling must not happen on any API because of the shared nature of HTTP
        ///     sessions.
        ///     With calming the calls on some API functionality the performance of other functionality would be degraded for
        ///     unspecified amount of time.
        /// </remarks>
        public void ThrottleIfNeeded()
        {
            // Read on every call, so a changed setting applies to the next request without a
            // restart.
            var clientConfigMaxNumberOfFoldersRequestsPerSecond = serviceLocator.Settings.RegistrySettings.
                    MaxNumberOfFolderItemsRequestsPerSecond ??
                                                                  MAXIMUM_NUMBER_OF_REQUESTS_PER_TIME_WINDOW_DEFAULT;

            // The strategy constructor rejects zero or negative limits, so they are raised to 1.
            if (clientConfigMaxNumberOfFoldersRequestsPerSecond < MIN_NUMBER_OF_REQUESTS_PER_TIME_WINDOW)
            {
                log.Warn("Configured MaxNumberOfRequestsPerSecond must not be less than 1. As a successful Web request never takes less than 1 second this will have no effect.");

                clientConfigMaxNumberOfFoldersRequestsPerSecond = MIN_NUMBER_OF_REQUESTS_PER_TIME_WINDOW;
            }

            // The unlocked check skips the lock on the usual path, and the second check inside
            // stops two threads from both rebuilding the strategy.
            if (MaxNumberOfRequestsPerSecond != clientConfigMaxNumberOfFoldersRequestsPerSecond)
            {
                lock (sync)
                {
                    if (MaxNumberOfRequestsPerSecond != clientConfigMaxNumberOfFoldersRequestsPerSecond)
                    {
                        log.Info(string.Format("{0} {1} requests per second. Old value {2}", nameof(ThrottleIfNeeded), clientConfigMaxNumberOfFoldersRequestsPerSecond, MaxNumberOfRequestsPerSecond));

                        // A new strategy starts with the full allowance and forgets the old
                        // window's requests.
                        ThrottlingStrategy =
                            new RollingWindowThrottlingStrategy(
                                serviceLocator,
                                clientConfigMaxNumberOfFoldersRequestsPerSecond,
                                TIME_REQUESTS_INTERVAL);

                        MaxNumberOfRequestsPerSecond = clientConfigMaxNumberOfFoldersRequestsPerSecond;
                    }
                }
            }

            TimeSpan waitTime;
            // Loops because another thread may take the slot freed while this one slept, and a
            // false result has already consumed a slot.
            while (ThrottlingStrategy.ShouldThrottle(out waitTime))
            {
                serviceLocator.Threading.Sleeper.Sleep(waitTime);

                // Logs at most once every 30 seconds while throttling continues.
                if (lastTimeLogRowAboutThrottle.Add(THROTTLING_LOG_TIME) < serviceLocator.GetUtcNow())
                {
                    lastTimeLogRowAboutThrottle = serviceLocator.GetUtcNow();
                    log.Info("Throttling started. Until it's finished there should be one log row in 30 seconds.");
                }
            }
        }
    }
}
