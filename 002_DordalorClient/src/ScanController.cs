/*
 * Keeps a repeating file-system rescan going. Start queues the first Rescan on a fiber, and every
 * FullScanEnded event queues the next one, so each scan starts one interval after the previous
 * full scan ends. Initialize must run before Start because it creates the fiber that
 * ScheduleFullScan uses.
 */
namespace Dordalor.Client
{
    using Retlang.Core;
    using Retlang.Fibers;
    using Retlang.Channels;
    using System;
    using Dordalor.Client.Startup;

    public class ScanController : Dordalor.Client.Scan.ScanController, IStartable
    {
        /// <summary>
        /// Fallback delay, used when the configured interval is zero.
        /// </summary>
        private readonly TimeSpan RescanDelayInterval = TimeSpan.FromHours(2);
        private IFiber fiber;
        private ITimerControl fullScanTimeControl;

        //ctor
        public ScanController()
        {

        }

        #region Override

        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);

            // Get notified when the full scan has ended, so we can run the timer again
            serviceLocator.Events.FullScanEnded.SubscribeOnProducerThreads(_ => ScheduleFullScan());

            fiber = serviceLocator.Threading.CreateNewFiber(this);
        }

        #endregion

        #region IStartable

        public void Start()
        {
            ScheduleFullScan();
        }

        #endregion

        #region Private Methods

        private void ScheduleFullScan()
        {
            // Cancelling the pending timer first keeps at most one rescan queued, even when Start
            // and a FullScanEnded event both call this method.
            if (fullScanTimeControl != null)
            {
                fullScanTimeControl.Cancel();
                fullScanTimeControl = null;
            }

            var scheduleTime = TimeSpan.FromSeconds(this.serviceLocator.Settings.RegistrySettings.FileSystemScanIntervalDurationInSeconds);
            // Example: a setting of 3600 gives a one-hour delay, and a setting of 0 gives the
            // two-hour RescanDelayInterval.
            if (scheduleTime == TimeSpan.Zero)
                scheduleTime = RescanDelayInterval;

            // The returned control is kept so that the next call can cancel this timer.
            fullScanTimeControl = fiber.Schedule(Rescan, scheduleTime);
            log.Info(String.Format("FileSystem Rescan Scheduled in: {0}:{1}:{2}", scheduleTime.Hours, scheduleTime.Minutes, scheduleTime.Seconds));
        }

        #endregion

        #region Log

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ScanController));
        #endregion
    }
}
