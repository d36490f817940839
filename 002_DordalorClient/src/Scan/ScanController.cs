using System.Threading;
using Retlang.Channels;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Scan
{
    /// <summary>
    /// Runs the full scan cycles (IScanController): Rescan asks for a full rescan on the Sync
    /// Rescan channel, and the full scan is in progress until the scanner reports
    /// ScanningCompleted, when FullScanEnded is published. A Rescan while a full scan runs asks
    /// for none. Subclasses decide when to rescan.
    /// </summary>
    public class ScanController : IScanController, IInitializable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ScanController));

        protected ServiceLocator serviceLocator;

        private int fullScanInProgress;

        public bool FullScanInProgress
        {
            get { return Volatile.Read(ref fullScanInProgress) != 0; }
        }

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            serviceLocator.Scan.ScanningCompleted.SubscribeOnProducerThreads(_ => EndFullScan());
        }

        public void Rescan()
        {
            if (Interlocked.Exchange(ref fullScanInProgress, 1) != 0)
            {
                log.Info("A full scan is already in progress; no other one is asked for.");
                return;
            }

            log.Info("Full scan asked for.");
            serviceLocator.Sync.Rescan.Publish(new Rescan());
        }

        private void EndFullScan()
        {
            if (Interlocked.Exchange(ref fullScanInProgress, 0) != 0)
            {
                log.Info("Full scan ended.");
                serviceLocator.Events.FullScanEnded.Publish(null);
            }
        }
    }
}
