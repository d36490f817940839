using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Sync;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A storage vault that wants a client certificate: the engine learns it from the vault and
    /// asks the user interface for one; a vault that wants none is not asked about.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AVaultThatWantsAClientCertificateHasTheUserAskedForOne(bool required)
        {
            service.StorageRequiresCertificate = required;
            var asked = new ConcurrentQueue<CertificateRequiredMessage>();
            // Service.Events hands this channel on to the UI's StorageEndpointCertificateRequired.
            serviceLocator.Certificate.StorageEndpointCertificateFromUserRequired.SubscribeOnProducerThreads(asked.Enqueue);
            var received = new ConcurrentQueue<IEnumerable<StorageEndpoint>>();
            serviceLocator.Sync.StorageEndpointsRecieved.SubscribeOnProducerThreads(received.Enqueue);

            Register();

            WaitFor(() => received.Any(), "the storage endpoints");
            var endpoint = received.First().Single();
            Assert.Equal(required ? CertificateAuthenticationStatus.Required : CertificateAuthenticationStatus.None, endpoint.CertificateRequirementStatus);
            Assert.Equal(required, asked.Any(m => m.StorageEndpoint.Id == endpoint.Id));
        }
    }
}
