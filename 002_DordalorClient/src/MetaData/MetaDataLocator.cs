using System.Collections;
using Retlang.Channels;
using Retlang.Fibers;

namespace Dordalor.Client.MetaData
{
    /// <summary>
    /// The parts that check the cache's metadata against the service's and stream drive metadata,
    /// the fiber they share (created by the service locator) and their state channels.
    /// </summary>
    public class MetaDataLocator
    {
        public IMetaDataVerifier MetaDataVerifier { get; set; }

        public IMetaDataVerifierController MetaDataVerifierController { get; set; }

        public IMetaDataStreamingController MetaDataStreamingController { get; set; }

        public IFiber MetaDataFiber { get; set; }

        public IChannel<object> VerificationStarted { get; } = new Channel<object>();

        public IChannel<object> VerificationFinished { get; } = new Channel<object>();

        public IChannel<object> BackgroundRecoveryStateChanged { get; } = new Channel<object>();

        public IChannel<bool> MetaDataStreamingStateChanged { get; } = new Channel<bool>();

        public IEnumerable Objects
        {
            get
            {
                yield return this.MetaDataVerifier;
                yield return this.MetaDataVerifierController;
                yield return this.MetaDataStreamingController;
            }
        }
    }
}
