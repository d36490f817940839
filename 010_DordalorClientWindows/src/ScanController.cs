/*
 * Keeps full file-system scans recurring. Start schedules the first Rescan on a fiber, and each
 * FullScanEnded event schedules the next one, so the delay counts from the end of one scan rather
 * than following a fixed clock. Initialize must run before Start because it creates the fiber.
 */
using System;
using Dordalor.Client.Scan;
using Dordalor.Client.Startup;
using Retlang.Fibers;
using log4net;
using Retlang.Core;
using Retlang.Channels;

namespace Dordalor.Client.Windows
{

    public class ScanController : Client.Scan.ScanController, IStartable
    {
        private static ILog log = LogManager.GetLogger(typeof(ScanController));

        private readonly TimeSpan RescanDelayInterval = TimeSpan.FromHours(2);
        
        private IFiber fiber;
        private ITimerControl fullScanTimeControl = null;

        public override void Initialize(Client.ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);

            this.serviceLocator.Events.FullScanEnded.SubscribeOnProducerThreads((o) => ScheduleFullScan());

            fiber = serviceLocator.Threading.CreateNewFiber(this);
        }

        public void Start()
        {
			ScheduleFullScan ();
        }

        private void ScheduleFullScan()
        {
            // Each scheduling call cancels the timer still pending from a previous call before it
            // creates a new one.
            if (fullScanTimeControl != null)
            {
                fullScanTimeControl.Cancel();
                fullScanTimeControl = null;
            }

            var rescanInterval = TimeSpan.FromSeconds(serviceLocator.Settings.FileSystemScanIntervalDurationInSeconds);

            // A setting of 0 falls back to two hours. For example, 900 seconds gives 15 minutes,
            // logged as 0 hours 15 minutes and 0 seconds.
            if(TimeSpan.Zero == rescanInterval)
            {
                rescanInterval = RescanDelayInterval;
            }

            fullScanTimeControl = fiber.Schedule(Rescan, rescanInterval);
            log.Info(string.Format("Next full scanning will start after {0} hours {1} minutes and {2} seconds",
                rescanInterval.Hours, rescanInterval.Minutes, rescanInterval.Seconds));
        }
    }
}
