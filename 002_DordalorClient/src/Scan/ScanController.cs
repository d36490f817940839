using log4net;
using Retlang.Channels;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Scan
{
    /// <summary>
    /// Asks for a full scan of the sync points (the Rescan channel the scanner takes it from) and
    /// knows whether one is under way until the scanner reports it ended. The platform's
    /// controller adds when scans are scheduled.
    /// </summary>
    public class ScanController : IScanController, IInitializable
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ScanController));

        protected ServiceLocator serviceLocator;
        private volatile bool fullScanInProgress;

        public bool FullScanInProgress => this.fullScanInProgress;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            serviceLocator.Events.FullScanEnded.SubscribeOnProducerThreads(_ => this.fullScanInProgress = false);
        }

        public void Rescan()
        {
            if (this.fullScanInProgress)
            {
                log.Debug("A full scan is under way: no other is asked for");
                return;
            }
            this.fullScanInProgress = true;
            this.serviceLocator.Sync.Rescan.Publish(new Rescan());
        }
    }
}
