using System.Collections;
using Retlang.Channels;
using Dordalor.Client.Sync;

namespace Dordalor.Client.CloudEvents
{
    /// <summary>
    /// The parts that take the service's news feed events into the cache, and the channel that
    /// says a sync point has new events to fetch.
    /// </summary>
    public class CloudEventsLocator
    {
        public ICloudEventTracker CloudEventTracker { get; set; }

        public ICloudEventProcessor CloudEventProcessor { get; set; }

        public IChannel<SyncPointId> NewCloudEventsAvailable { get; } = new Channel<SyncPointId>();

        public IEnumerable Objects
        {
            get
            {
                yield return this.CloudEventTracker;
                yield return this.CloudEventProcessor;
            }
        }
    }
}
