using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using log4net;
using Retlang.Fibers;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The storage endpoints of one regional orchestration layer, fetched from the cloud through
    /// the session. Each fetch replaces the snapshot and hands the new list to
    /// Sync.UpdateStorageEndpointsState, where StorageEndpointSet rebuilds and saves the whole set.
    /// A certificate thumbprint is only known on this machine, so an endpoint keeps the one it had
    /// when the cloud sends none. Whether an endpoint requires a client certificate is not in the
    /// cloud's list either: an endpoint keeps what was learned, else the endpoint itself is asked.
    /// </summary>
    public class StorageEndpointGetter : IStorageEndpointGetter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StorageEndpointGetter));

        private readonly ServiceLocator serviceLocator;
        private readonly int regionalOrchestrationLayerId;
        private readonly object syncObject = new object();
        private readonly IFiber fiber;
        private ImmutableDictionary<Guid, StorageEndpoint> storageEndpoints;

        public StorageEndpointGetter(ServiceLocator serviceLocator, int regionalOrchestrationLayerId, IEnumerable<StorageEndpoint> storageEndpoints)
        {
            this.serviceLocator = serviceLocator;
            this.regionalOrchestrationLayerId = regionalOrchestrationLayerId;
            this.storageEndpoints = (storageEndpoints ?? Enumerable.Empty<StorageEndpoint>()).ToImmutableDictionary(se => se.Id);
            fiber = serviceLocator.Threading.CreateNewFiber(this);
        }

        public ImmutableDictionary<Guid, StorageEndpoint> StorageEndpoints
        {
            get { return storageEndpoints; }
        }

        /// <summary>
        /// With force the endpoints are fetched on the calling thread before this returns;
        /// otherwise the fetch is queued on the getter's own fiber.
        /// </summary>
        public void TryGetStorageEndpoints(bool force)
        {
            if (force)
            {
                Fetch();
            }
            else
            {
                fiber.Enqueue(Fetch);
            }
        }

        public void UpdateAuthenticationMethodState(Guid storageEndpointId, AuthenticationMethod authenticationMethod)
        {
            Replace(storageEndpointId, se => Copy(se, authenticationMethod, se.CertificateThumbprint));
        }

        public StorageEndpoint UpdateCertificateInformation(Guid storageEndpointId, string certificateThumbprint)
        {
            return Replace(storageEndpointId, se => Copy(se, se.AuthenticationMethod, certificateThumbprint));
        }

        public void Dispose()
        {
            fiber.Dispose();
        }

        private void Fetch()
        {
            StorageEndpoint[] fetched;
            try
            {
                fetched = serviceLocator.Sync.Session.GetStorageEndpoints(regionalOrchestrationLayerId);
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Getting the storage endpoints of regional orchestration layer {0} failed.", regionalOrchestrationLayerId), e);
                return;
            }

            // The cloud's list leaves every endpoint Unknown. The endpoint is asked outside the
            // lock, since a ping may take its whole timeout.
            var learned = storageEndpoints;
            fetched = fetched
                .Select(se => Copy(se, se.AuthenticationMethod, se.CertificateThumbprint,
                    learned.TryGetValue(se.Id, out var known) && known.CertificateRequirementStatus != CertificateAuthenticationStatus.Unknown
                        ? known.CertificateRequirementStatus
                        : RequiresCertificate(se)))
                .ToArray();

            StorageEndpoint[] updated;
            lock (syncObject)
            {
                var previous = storageEndpoints;
                updated = fetched
                    .Select(se => se.CertificateThumbprint == null && previous.TryGetValue(se.Id, out var known) && known.CertificateThumbprint != null
                        ? Copy(se, se.AuthenticationMethod, known.CertificateThumbprint)
                        : se)
                    .ToArray();
                storageEndpoints = updated.ToImmutableDictionary(se => se.Id);
            }

            serviceLocator.Sync.UpdateStorageEndpointsState.Publish(updated);
        }

        /// <summary>
        /// Replaces one endpoint with its changed copy and returns the copy; null when the layer
        /// has no endpoint with that id.
        /// </summary>
        private StorageEndpoint Replace(Guid storageEndpointId, Func<StorageEndpoint, StorageEndpoint> change)
        {
            lock (syncObject)
            {
                if (!storageEndpoints.TryGetValue(storageEndpointId, out var storageEndpoint))
                {
                    return null;
                }
                var changed = change(storageEndpoint);
                storageEndpoints = storageEndpoints.SetItem(storageEndpointId, changed);
                return changed;
            }
        }

        /// <summary>
        /// Asks the endpoint itself, by a ping without a certificate; Unknown when that cannot be done.
        /// </summary>
        private CertificateAuthenticationStatus RequiresCertificate(StorageEndpoint storageEndpoint)
        {
            try
            {
                return serviceLocator.Sync.StorageEndpointWebServicesClient.RequiresCertificate(storageEndpoint);
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Could not learn whether storage endpoint {0} requires a certificate.", storageEndpoint.Name), e);
                return CertificateAuthenticationStatus.Unknown;
            }
        }

        private static StorageEndpoint Copy(StorageEndpoint se, AuthenticationMethod authenticationMethod, string certificateThumbprint, CertificateAuthenticationStatus? certificateRequirementStatus = null)
        {
            return new StorageEndpoint(se.Id, se.Name, se.RegionalOrchestrationLayerId, se.TransferHttpProtocolVersion, se.Urls,
                authenticationMethod, se.IsDefault, se.IsIrmEnabled, certificateThumbprint, certificateRequirementStatus ?? se.CertificateRequirementStatus,
                se.SecureSessionToken, se.SupportsWopi);
        }
    }
}
