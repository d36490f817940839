/*
 * Keeps the client's table of storage endpoints, grouped by regional orchestration layer (ROL),
 * together with their secure session tokens and storage access tokens. Each ROL has one endpoint
 * getter. After a getter fetches endpoints, the flat Id-keyed dictionary is rebuilt, saved to disk
 * and waiters are woken. Message handlers run on a private fiber. They schedule one refresh timer
 * per ROL, request missing tokens or certificates, and drop getters, timers and tokens for ROLs
 * that are removed or have no data. Public calls that act on an endpoint go through
 * UseStorageEndpoint, which can block until a valid secure session token arrives. Initialize must
 * run before StartState.
 */
using log4net;
using Retlang.Core;
using Retlang.Fibers;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Serializers;
using Dordalor.Client.Sync.Serialized;
using Dordalor.Client.Startup;
using System.Threading;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
    public class StorageEndpointSet : IStorageEndpointSet, IEnumerable<StorageEndpoint>, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StorageEndpointSet));

        /// <summary>
        /// Lower bound on how soon a refresh may be scheduled. It is also the age after which an
        /// existing secure session token counts as due for refresh.
        /// </summary>
        protected static readonly TimeSpan SMALLEST_TOKEN_REFRESH_INTERVAL = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Refresh interval used when no endpoint in an update carries a next refresh time.
        /// </summary>
        protected static readonly TimeSpan FALLBACK_REFRESH_INTERVAL = TimeSpan.FromHours(1);

        /// <summary>
        /// Window over which token-update requests are collected before the batch handlers run once
        /// on the fiber.
        /// </summary>
        protected static readonly TimeSpan TOKEN_BATCHING_INTERVAL = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Length of each single Monitor.Wait in TryGetStorageEndpointWithTokenOrBlock. Every pulse
        /// restarts it, so the total wait can be longer.
        /// </summary>
        protected static readonly TimeSpan STORAGE_ENDPOINT_WAIT_TIMEOUT = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Flat view of every getter's endpoints, keyed by endpoint Id. It is never edited in
        /// place; a new dictionary is assigned under tokenSyncObject and then PulseAll wakes
        /// blocked readers.
        /// </summary>
        protected Dictionary<Guid, StorageEndpoint> storageEndpoints = new Dictionary<Guid, StorageEndpoint>();
        /// <summary>
        /// Lock and monitor shared by the dictionary rebuilds and
        /// TryGetStorageEndpointWithTokenOrBlock. Rebuilds pulse it, and blocked callers wait on
        /// it.
        /// </summary>
        private readonly object tokenSyncObject = new object();

        /// <summary>
        /// One getter per ROL Id. The whole map is replaced on load, GetOrAdd fills it lazily on
        /// refresh, and cleanup removes entries.
        /// </summary>
        protected ConcurrentDictionary<int, IStorageEndpointGetter> endpointGetters = new ConcurrentDictionary<int, IStorageEndpointGetter>();
        /// <summary>
        /// One refresh timer per ROL Id. Its ExpiresAt also lets HandleSecureSessionTokenRequired
        /// find expired tokens.
        /// </summary>
        protected readonly Dictionary<int, TimerWithExpirationTime> secureSessionTokenUpdaters = new Dictionary<int, TimerWithExpirationTime>();
        private readonly XmlSerializer<Serialized.StorageEndpoint[]> storageEndpointsSerializer = new XmlSerializer<Serialized.StorageEndpoint[]>();
        /// <summary>
        /// Cleared at the end of the first UpdateStorageEndpointsStateHandler call, even an empty
        /// one. Missing endpoint tokens are therefore only requested once per run.
        /// </summary>
        private bool isFirstUpdate = true;

        private ServiceLocator serviceLocator;
        private PersistedStateInFile persistedState;
        private IFiber fiber;

        public void Initialize(ServiceLocator serviceLocator)
        {
            // Stored first because every handler subscribed below reaches its services through
            // this field.
            this.serviceLocator = serviceLocator;

            this.serviceLocator.Sync.StatusPollerSet.GotNoDataROLs += (o, rolIdsEventArgs) => CleanupAbandonedStorageEndpoints(rolIdsEventArgs.NoDataROLIds);

            // Created here so that StartState's load and every later save use the same endpoints
            // file.
            persistedState = new PersistedStateInFile(this.serviceLocator.Paths.StorageEndpointsPath, log, Strings.LoadingStorageEndpointsThrew, this.serviceLocator);

            // The fiber must exist before the subscriptions below, because they deliver their
            // messages onto it.
            fiber = this.serviceLocator.Threading.CreateNewFiber(this);

            this.serviceLocator.Sync.UpdateStorageEndpointsState.Subscribe(fiber, UpdateStorageEndpointsStateHandler);

            this.serviceLocator.Sync.RegionalOrchestrationLayersChanged.Subscribe(fiber, HandleRegionalOrchestrationLayerChanged);

            // Batched subscriptions hand the handlers an IList with every message from one
            // 15-second window instead of one call per message.
            this.serviceLocator.Sync.SecureSessionTokenUpdateRequired.SubscribeToBatch(fiber, HandleSecureSessionTokenRequired, TOKEN_BATCHING_INTERVAL);
            this.serviceLocator.Sync.StorageAccessTokenUpdateRequired.SubscribeToBatch(fiber, HandleStorageAccessTokenRequired, TOKEN_BATCHING_INTERVAL);
        }

        /// <summary>
        /// Gathers the ROLs that should lose their endpoints: all removed ones, plus modified or
        /// added ones whose HasData is false.
        /// </summary>
        protected void HandleRegionalOrchestrationLayerChanged(RegionalOrchestrationLayersChangedArgs args)
        {
            if (args == null)
            {
                return;
            }

            // Example: Removed = {3}, Modified = {4 without data, 6 with data}, Added = {5 with
            // data} gives [3, 4].
            var rolIdsWhichShouldBeRemovedOrHaveNoDataAnymore = args.Removed
                .Concat(args.Modified.Where(r => !r.HasData))
                .Concat(args.Added.Where(r => !r.HasData))
                .Select(r => r.Id)
                .ToArray();

            CleanupAbandonedStorageEndpoints(rolIdsWhichShouldBeRemovedOrHaveNoDataAnymore);
        }

        /// <summary>
        /// Chooses which ROLs need new endpoints (and with them new secure session tokens), then
        /// asks each chosen ROL's getter once.
        /// </summary>
        protected void HandleSecureSessionTokenRequired(IList<StorageEndpoint> storageEndpoints)
        {
            if (storageEndpoints == null)
            {
                return;
            }

            // A set, so several endpoints of one ROL in the batch lead to only one request.
            var rolIdsToUpdateTokenFor = new HashSet<int>();
            var now = serviceLocator.GetUtcNow();

            foreach (var storageEndpoint in storageEndpoints)
            {
                // A missing token always needs a fetch. An existing one needs a fetch once it is
                // older than five minutes. Example: obtained 10:00, now 10:06, so it is refreshed;
                // now 10:03, so this pass skips it.
                if (storageEndpoint.SecureSessionToken == null)
                {
                    rolIdsToUpdateTokenFor.Add(storageEndpoint.RegionalOrchestrationLayerId);
                }
                else if (now - storageEndpoint.SecureSessionToken.ObtainedDateTime > SMALLEST_TOKEN_REFRESH_INTERVAL)
                {
                    rolIdsToUpdateTokenFor.Add(storageEndpoint.RegionalOrchestrationLayerId);
                }
            }

            // For expired tokens, no one of above cases works, so checking their expiration time
            foreach (var regionalOrchestrationLayerId in serviceLocator.Sync.RegionalOrchestrationLayerSet.Select(x => x.Id).Except(rolIdsToUpdateTokenFor))
            {
                // ROLs already chosen are left out by Except. The rest are chosen only if their
                // timer's ExpiresAt has passed.
                if (secureSessionTokenUpdaters.TryGetValue(regionalOrchestrationLayerId, out var currentTimer) && now >= currentTimer.ExpiresAt)
                {
                    rolIdsToUpdateTokenFor.Add(regionalOrchestrationLayerId);
                }
            }

            // End expired tokens check

            foreach (var rolId in rolIdsToUpdateTokenFor)
            {
                log.Info($"Secure session token for ROL ({rolId}) is expired or about to expire, trying to get updated storage endpoints.");
                // forceUpdate is false, so the getter applies its own rules about whether to call
                // out.
                TryGetStorageEndpoints(rolId, false);
            }
        }


        /// <summary>
        /// Keys the batch by endpoint Id, then passes each entry's endpoint to the token provider
        /// to renew its storage access token.
        /// </summary>
        private void HandleStorageAccessTokenRequired(IList<StorageEndpoint> storageEndpoints)
        {
            foreach (var endpoint in storageEndpoints.ToDictionary_AllowDuplicates(se => se.Id))
            {
                serviceLocator.Sync.StorageTokenProvider.UpdateStorageEndpointAccessToken(endpoint.Value);
            }
        }

        public void StartState()
        {
            // The upgrade step runs before LoadStorageEndpoints reads the persisted file.
            serviceLocator.Upgrade.StorageEndPointSetUpgrade.PerformUpgrades();
            LoadStorageEndpoints();
        }

        /// <summary>
        /// Rebuilds all state from the saved file. It replaces endpointGetters entirely, then the
        /// flat dictionary.
        /// </summary>
        private void LoadStorageEndpoints()
        {
            persistedState.Load(stream =>
            {
                // Restore the endpoint getters from the serialized endpoints

                var endpointsByLayer = storageEndpointsSerializer.Deserialize(stream)
                    .Select(se => new Sync.StorageEndpoint(se))
                    .GroupBy(se => se.RegionalOrchestrationLayerId);

                // Any getter that existed before the load is dropped here, not merged.
                this.endpointGetters =
                    new ConcurrentDictionary<int, IStorageEndpointGetter>(
                        endpointsByLayer.ToDictionary(group => group.Key, group => (IStorageEndpointGetter)new StorageEndpointGetter(serviceLocator, group.Key, group.ToList())));

                // Rebuild the general list

                var endpoints =
                    this.endpointGetters
                        .SelectMany(pair => pair.Value.StorageEndpoints)
                        .Select(pair => pair.Value);

                lock (tokenSyncObject)
                {
                    storageEndpoints = CreateStorageEndPointsDictionary(endpoints);

                    // Wakes callers blocked in TryGetStorageEndpointWithTokenOrBlock so they
                    // re-check the new dictionary.
                    Monitor.PulseAll(tokenSyncObject);
                }
            });
        }

        /// <summary>
        /// Fiber handler run after endpoints for one ROL have arrived. It rebuilds and saves the
        /// table, schedules the next refresh, requests missing tokens and certificates, announces
        /// the endpoints and prunes stale tokens.
        /// </summary>
        private void UpdateStorageEndpointsStateHandler(IEnumerable<Sync.StorageEndpoint> storageEndpointsToUpdate)
        {
            if (storageEndpointsToUpdate == null)
                throw new ArgumentNullException(Strings.PassedStorageEndpointListIsNull);

            // False skips token cleanup here, because the last line of this handler prunes tokens
            // anyway.
            UpdateStorageEndpoints(false);

            if (storageEndpointsToUpdate.Any())
            {
                // Only reached with a non-empty list, which ScheduleTokenUpdate needs for its
                // First() call.
                ScheduleTokenUpdate(storageEndpointsToUpdate);

                foreach (var storageEndpoint in storageEndpointsToUpdate)
                {
                    //  Ensure that storageEndpoint has ticket if(storageEndpoint.RequiresStorageAuthentication).
                    if (storageEndpoint.RequiresStorageAuthentication)
                    {
                        var storageEndpointToken = this.serviceLocator.Settings.RegistrySettings.GetStorageEndpointToken(storageEndpoint);
                        // A missing token is only requested on the first update of a run. On later
                        // updates a missing token is left alone.
                        if (storageEndpointToken == null && isFirstUpdate)
                        {
                            this.serviceLocator.Sync.StorageEndpointTokenRequired.Publish(new StorageEndpointTokenRequiredMessage(storageEndpoint, true, false));
                        }
                    }
                    else
                    {
                        // Endpoints that need no storage authentication have any stored token
                        // cleared.
                        this.serviceLocator.Sync.StorageTokenProvider.SetStorageEndpointToken(storageEndpoint, null);
                    }

                    // The certificate request is published only when a certificate is required and
                    // none is configured yet.
                    if (storageEndpoint.CertificateRequired && storageEndpoint.CertificateThumbprint == null)
                    {
                        this.serviceLocator.Certificate.CertificateRequired.Publish(new CertificateRequiredMessage(storageEndpoint, null, Certificates.UserNotificationMode.Once));
                    }
                }

                this.serviceLocator.Sync.StorageEndpointsRecieved.Publish(storageEndpointsToUpdate);
            }

            isFirstUpdate = false;

            // Checked against the dictionary just rebuilt, so tokens for endpoints that are gone
            // or no longer need authentication are cleared.
            DeleteOldStorageEndpointTokens(storageEndpoints);
        }

        /// <summary>
        /// Rebuilds the flat dictionary from every getter and saves it. When withCleanup is true it
        /// also clears tokens that are no longer needed.
        /// </summary>
        private void UpdateStorageEndpoints(bool withCleanup)
        {
            var endpoints =
                        this.endpointGetters
                            .SelectMany(pair => pair.Value.StorageEndpoints)
                            .Select(pair => pair.Value);
            lock (tokenSyncObject)
            {
                storageEndpoints = CreateStorageEndPointsDictionary(endpoints);

                Monitor.PulseAll(tokenSyncObject);
            }

            // Runs outside the lock. It reads the storageEndpoints field, which holds the
            // dictionary just assigned unless another rebuild has replaced it.
            SaveStorageEndpoints();

            if (withCleanup)
            {
                DeleteOldStorageEndpointTokens(storageEndpoints);
            }
        }

        /// <summary>
        /// Sets the next refresh time for the ROL of the given endpoints. The ROL is taken from the
        /// first endpoint, so every endpoint passed in is assumed to share it.
        /// </summary>
        private void ScheduleTokenUpdate(IEnumerable<StorageEndpoint> storageEndpointsToUpdate)
        {
            var regionalOrchestrationLayerId = storageEndpointsToUpdate.First().RegionalOrchestrationLayerId;

            // This actually 'maps' to an rolId

            var utcNow = serviceLocator.GetUtcNow();
            // Min over nullable values skips nulls. The result is null only when no endpoint has a
            // token with a next refresh time.
            var earliestRefreshTime = storageEndpointsToUpdate.Min(x => x.SecureSessionToken?.NextRefreshTime);

            if (earliestRefreshTime == null)
            {
                log.ErrorFormat(
                    "No secure session token found for storage endpoint in {0} regional orchestration layer, will use fallback logic."
                    , regionalOrchestrationLayerId);

                // No token found, fallback to one-hour interval

                ScheduleTokenUpdate(regionalOrchestrationLayerId, utcNow, FALLBACK_REFRESH_INTERVAL);
                return;
            }

            // Example: earliest refresh 10:20, now 10:00, so the interval is 20 min. At 10:03 the
            // raw 3 min, or a negative value for a time already past, is raised to 5 min.
            var interval = earliestRefreshTime.Value - utcNow;

            if (interval <= SMALLEST_TOKEN_REFRESH_INTERVAL)
            {
                interval = SMALLEST_TOKEN_REFRESH_INTERVAL;
            }

            log.DebugFormat("Next call to get storage endpoints for regional orchestration layer {0} is scheduled.", regionalOrchestrationLayerId);

            if (secureSessionTokenUpdaters.TryGetValue(regionalOrchestrationLayerId, out var existingTimer))
            {
                // If there is an already running timer probably due to the update time being changed in the web portal, dispose it here

                log.DebugFormat("Disposing existing timer before starting new one.");
                // Disposed so that an outdated timer does not fire alongside the one that replaces
                // it in the map.
                existingTimer.Dispose();
            }

            ScheduleTokenUpdate(regionalOrchestrationLayerId, utcNow, interval);
        }

        /// <summary>
        /// Stores a new timer for the ROL, overwriting any map entry. When the timer fires on the
        /// fiber, that ROL's endpoints are refetched without forcing.
        /// </summary>
        private void ScheduleTokenUpdate(int regionalOrchestrationLayerId, DateTime utcNow, TimeSpan interval)
        {
            log.DebugFormat("Adding secure session tokens update timer to fire at: {0}.", (utcNow + interval).ToLocalTime().ToLongTimeString());

            secureSessionTokenUpdaters[regionalOrchestrationLayerId] =
                new TimerWithExpirationTime(
                    fiber, 
                    () => TryGetStorageEndpoints(regionalOrchestrationLayerId, false), 
                    interval,
                    utcNow);
        }

        /// <summary>
        /// Builds a new dictionary keyed by endpoint Id. If an Id occurs twice, the later endpoint
        /// replaces the earlier.
        /// </summary>
        private Dictionary<Guid, StorageEndpoint> CreateStorageEndPointsDictionary(IEnumerable<StorageEndpoint> storageEndpoints)
        {
            if (storageEndpoints == null)
                throw new ArgumentNullException(Strings.StorageEndpointsIsNull);

            var dictionary = new Dictionary<Guid, StorageEndpoint>();

            foreach (var storageEndpoint in storageEndpoints)
            {
                dictionary[storageEndpoint.Id] = storageEndpoint;
            }

            return dictionary;
        }

        /// <summary>
        /// Sorting by ROL and then Id gives the file the same order no matter how the dictionary is
        /// ordered.
        /// </summary>
        private void SaveStorageEndpoints()
        {
            var serializedStorageEndpoints = storageEndpoints.Values
                .OrderBy(se => se.RegionalOrchestrationLayerId)
                .ThenBy(se => se.Id)
                .Select(se => se.ToSerialized())
                .ToArray();

            persistedState.Save(stream => storageEndpointsSerializer.Serialize(stream, serializedStorageEndpoints));
        }

        /// <summary>
        /// Goes through every endpoint Id that has a stored token and decides whether to clear it.
        /// The token is kept only when the endpoint is still present and needs storage
        /// authentication.
        /// </summary>
        private void DeleteOldStorageEndpointTokens(Dictionary<Guid, StorageEndpoint> newStorageEndpoints)
        {
            foreach (var storageEndpointId in this.serviceLocator.Settings.RegistrySettings.StorageEndpointIdsWithTokens)
            {
                StorageEndpoint storageEndpoint;
                if (newStorageEndpoints.TryGetValue(storageEndpointId, out storageEndpoint))
                {
                    // Still present and still needs authentication: null marks the token as kept.
                    if (storageEndpoint.RequiresStorageAuthentication)
                    {
                        storageEndpoint = null;
                    }
                }
                else
                {
                    // The endpoint is gone, so a minimal endpoint with only this Id is built. The
                    // provider can then clear the token stored for it.
                    storageEndpoint = new StorageEndpoint(storageEndpointId, Strings.DeletedRetainingToken, 0, TransferHttpProtocolVersion.v1_0, new string[]{}, AuthenticationMethod.None, false, false, null, CertificateAuthenticationStatus.Unknown, null, false);
                }

                if (storageEndpoint != null)
                {
                    // To remove tokens that are no longer needed
                    this.serviceLocator.Sync.StorageTokenProvider.SetStorageEndpointToken(storageEndpoint, null);
                }
            }
        }

        /// <summary>
        /// Getters are created on demand. An unknown ROL gets a getter with no initial endpoints,
        /// and that getter is kept for later calls.
        /// </summary>
        public void TryGetStorageEndpoints(int regionalOrchestrationLayerId, bool forceUpdate)
        {
            endpointGetters.GetOrAdd(regionalOrchestrationLayerId, _ => new StorageEndpointGetter(serviceLocator, regionalOrchestrationLayerId, null)).TryGetStorageEndpoints(forceUpdate);
        }
        /// <summary>
        /// Plain lookup without waiting. The returned endpoint's token may be missing or expired.
        /// </summary>
        public bool TryGetStorageEndpoint(Guid storageEndpointId, out StorageEndpoint storageEndpoint)
        {
            return storageEndpoints.TryGetValue(storageEndpointId, out storageEndpoint);
        }

        /// <summary>
        /// Returns the endpoint once its secure session token is valid, waiting under the shared
        /// monitor if needed. It returns false if the endpoint is unknown or disappears while
        /// waiting, and throws if a single wait times out.
        /// </summary>
        public bool TryGetStorageEndpointWithTokenOrBlock(Guid storageEndpointId, out StorageEndpoint storageEndpoint)
        {
            lock (tokenSyncObject)
            {
                if (!TryGetStorageEndpoint(storageEndpointId, out storageEndpoint))
                    return false;

                if (IsSecureSessionTokenValid(storageEndpoint.SecureSessionToken))
                    return true;

                // Only existing but invalid tokens trigger a refresh request. With a null token
                // the method just waits for some other refresh to rebuild the dictionary.
                if (storageEndpoint.SecureSessionToken != null)
                {
                    serviceLocator.Sync.SecureSessionTokenUpdateRequired.Publish(storageEndpoint);
                }

                // wait for a valid token if it's not already valid

                while (!IsSecureSessionTokenValid(storageEndpoint.SecureSessionToken))
                {
                    log.InfoFormat("Waiting for token refresh for storage endpoint {0}", storageEndpointId);

                    // Wait releases the lock until a rebuild pulses or 30 seconds pass, then takes
                    // the lock again.
                    if (!Monitor.Wait(tokenSyncObject, STORAGE_ENDPOINT_WAIT_TIMEOUT))
                    {
                        throw new GettingStorageEndpointTimeoutException(storageEndpointId);
                    }

                    // The lookup is repeated because each rebuild puts a new dictionary and new
                    // endpoint objects in place.
                    if (!TryGetStorageEndpoint(storageEndpointId, out storageEndpoint))
                    {
                        log.InfoFormat("Storage endpoint {0} no longer present", storageEndpointId);
                        return false;
                    }

                    log.InfoFormat("Trying to get token for storage endpoint {0}", storageEndpointId);
                }
            }

            return true;
        }

        /// <summary>
        /// A token is valid only when it exists, has ValidUntil set and ValidUntil is later than
        /// now. Example: ValidUntil 10:00 at 10:00 counts as invalid.
        /// </summary>
        private bool IsSecureSessionTokenValid(Token token)
        {
            var validUntil = token?.ValidUntil;
            var utcNow = serviceLocator.GetUtcNow();

            // Empty (not null or bogus), or expired token
            if (!validUntil.HasValue || validUntil <= utcNow)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unknown endpoint. Unlike the calls below, it never waits for a
        /// secure session token.
        /// </summary>
        public string GetStorageEndpointToken(Guid storageEndpointId)
        {
            StorageEndpoint storageEndpoint;
            if (TryGetStorageEndpoint(storageEndpointId, out storageEndpoint))
            {
                return this.serviceLocator.Sync.StorageTokenProvider.GetStorageEndpointToken(storageEndpoint);
            }
            return null;
        }

        /// <summary>
        /// Shared path for the calls below. It runs the action only after a valid token is in
        /// place, and otherwise logs the warning with the Id as its format argument. Exceptions
        /// from the action reach the caller.
        /// </summary>
        private void UseStorageEndpoint(Guid storageEndpointId, string notFoundLogMessage, Action<StorageEndpoint> action)
        {
            StorageEndpoint storageEndpoint;
            if (TryGetStorageEndpointWithTokenOrBlock(storageEndpointId, out storageEndpoint))
            {
                action(storageEndpoint);
            }
            else
            {
                log.WarnFormat(notFoundLogMessage, storageEndpointId);
            }
        }

        /// <summary>
        /// A null token string clears the stored token. Listeners are notified in both cases.
        /// </summary>
        public void SetStorageEndpointToken(Guid storageEndpointId, string storageEndpointToken)
        {
            UseStorageEndpoint(storageEndpointId, Strings.SetStorageEndpointTokenStorageEndpointNotFound,
                storageEndpoint =>
                {
                    if (storageEndpointToken != null)
                    {
                        log.InfoFormat(Strings.SettingStorageEndpointToken, storageEndpoint.Name);
                    }
                    else
                    {
                        log.InfoFormat(Strings.ClearingStorageEndpointToken, storageEndpoint.Name);
                    }

                    serviceLocator.Sync.StorageTokenProvider.SetStorageEndpointTokenFromTokenString(storageEndpoint, storageEndpointToken);

                    serviceLocator.Sync.StorageEndpointTokenChanged.Publish(storageEndpoint);
                });
        }

        /// <summary>
        /// Asks the endpoint's web service to send the confirmation code email. It then records
        /// HasConfirmationCode on the getter of the sync point's ROL.
        /// </summary>
        public void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId)
        {
            UseStorageEndpoint(storageEndpointId, Strings.SendConfirmationCodeEmailStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.SendingExternalUserConfirmationCodeEmail, storageEndpoint.Name);

                    try
                    {
                        this.serviceLocator.Sync.StorageEndpointWebServicesClient.SendExternalUserConfirmationCodeEmail(storageEndpoint, syncPointId.Id);
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.SendingEmailWithConfirmationCodeThrew, exception);
                        // Rethrowing skips the state update below, so the authentication state
                        // changes only after a successful send.
                        throw;
                    }

                    IStorageEndpointGetter endpointGetter;
                    if (endpointGetters.TryGetValue(syncPointId.RegionalOrchestrationLayerId, out endpointGetter))
                    {
                        endpointGetter.UpdateAuthenticationMethodState(storageEndpointId, AuthenticationMethod.HasConfirmationCode);
                    }
                });
        }

        /// <summary>
        /// Fetches a token with the password, stores it for the endpoint, then announces the
        /// change.
        /// </summary>
        public void ObtainAndSetTokenViaPassword(Guid storageEndpointId, string password)
        {
            UseStorageEndpoint(storageEndpointId, Strings.ObtainAndSetTokenViaPasswordStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.ObtainingAndSettingTokenViaPassword, storageEndpoint.Name);

                    try
                    {
                        var token = this.serviceLocator.Sync.StorageEndpointWebServicesClient.GetTokenViaPassword(storageEndpoint, password);

                        this.serviceLocator.Sync.StorageTokenProvider.SetStorageEndpointToken(storageEndpoint, token);

                        this.serviceLocator.Sync.StorageEndpointTokenChanged.Publish(storageEndpoint);
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.ObtainingStorageEndpointTokenThrew, exception);
                        throw;
                    }
                });
        }

        /// <summary>
        /// Returns String.Empty when the endpoint is unknown, because the action that sets the
        /// cookie never runs.
        /// </summary>
        public string GetStorageEndpointCookie(Guid storageEndpointId)
        {
            var storageEndpointCookie = String.Empty;
            UseStorageEndpoint(storageEndpointId,Strings.RequestStorageEndpointCookieStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.RequestStorageEndpointCookie, storageEndpoint.Name);

                    try
                    {
                        storageEndpointCookie = this.serviceLocator.Sync.StorageEndpointWebServicesClient.GetStorageEndpointCookie(storageEndpoint);
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.StorageEndpointCookieRequestThrew, exception);
                        throw;
                    }
                });
            return storageEndpointCookie;
        }

        /// <summary>
        /// Returns false both when the code is rejected and when the endpoint is unknown.
        /// </summary>
        public bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode)
        {
            bool isValid = false;
            UseStorageEndpoint(storageEndpointId, Strings.ValidateConfirmationCodeStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.ValidatingConfirmationCode, storageEndpoint.Name);

                    try
                    {
                        isValid = this.serviceLocator.Sync.StorageEndpointWebServicesClient.ValidateConfirmationCode(storageEndpoint, confirmationCode);
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.ConfirmationCodeValidationThrew, exception);
                        throw;
                    }
                });
            return isValid;
        }

        /// <summary>
        /// On success it stores the new token, announces it, and records Password as the getter's
        /// authentication state for this endpoint.
        /// </summary>
        public void ObtainAndSetTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode, string password)
        {
            UseStorageEndpoint(storageEndpointId, Strings.ObtainAndSetTokenViaConfirmationCodeStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.ObtainingAndSettingTokenViaConfirmationCode, storageEndpoint.Name);

                    try
                    {
                        var token = this.serviceLocator.Sync.StorageEndpointWebServicesClient.GetTokenViaConfirmationCode(storageEndpoint, confirmationCode, password);

                        this.serviceLocator.Sync.StorageTokenProvider.SetStorageEndpointToken(storageEndpoint, token);

                        this.serviceLocator.Sync.StorageEndpointTokenChanged.Publish(storageEndpoint);
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.ObtainingStorageEndpointTokenViaConfirmationCodeThrew, exception);
                        throw;
                    }

                    IStorageEndpointGetter endpointGetter;
                    if (endpointGetters.TryGetValue(storageEndpoint.RegionalOrchestrationLayerId, out endpointGetter))
                    {
                        endpointGetter.UpdateAuthenticationMethodState(storageEndpointId, AuthenticationMethod.Password);
                    }
                });
        }

        /// <summary>
        /// Enumerates the dictionary that is current when called. Later rebuilds assign a new one
        /// and leave this enumeration on the old one.
        /// </summary>
        public IEnumerator<Sync.StorageEndpoint> GetEnumerator()
        {
            return storageEndpoints.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return storageEndpoints.Values.GetEnumerator();
        }

        /// <summary>
        /// Picks the first endpoint of the home ROL that has IsDefault set. It returns false when
        /// there is no home ROL or no such endpoint.
        /// </summary>
        public bool TryGetDefaultStorageEndpoint(out StorageEndpoint storageEndpoint)
        {
            var homeRegionalOrchestrationLayer = serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer;

            storageEndpoint = homeRegionalOrchestrationLayer != null
                ? storageEndpoints.Values.FirstOrDefault(se => se.RegionalOrchestrationLayerId == homeRegionalOrchestrationLayer.Id && se.IsDefault)
                : null;

            if (storageEndpoint == null)
            {
                log.Debug(Strings.NoDefaultStorageEndpoint);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lets the ROL's getter record the new thumbprint. If the getter returns an updated
        /// endpoint, blocked transfers are retried when appropriate and the change is announced.
        /// </summary>
        public void UpdateStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint)
        {
            UseStorageEndpoint(storageEndpointId, Strings.UpdateStorageEndpointCertificateStorageEndpointNotFound,
                storageEndpoint =>
                {
                    if (endpointGetters.TryGetValue(storageEndpoint.RegionalOrchestrationLayerId, out var endpointGetter))
                    {
                        var newStorageEndpoint = endpointGetter.UpdateCertificateInformation(storageEndpointId, certificateThumbprint);

                        if (newStorageEndpoint != null)
                        {
                            // Upload or download any files that were waiting for a certificate
                            if (newStorageEndpoint.CertificateRequired && newStorageEndpoint.CertificateThumbprint != null
                                || !newStorageEndpoint.CertificateRequired && newStorageEndpoint.CertificateThumbprint == null)
                            {
                                RetryDownloadsAndUploads(newStorageEndpoint);
                            }

                            this.serviceLocator.Sync.StorageEndpointCertificateChanged.Publish(newStorageEndpoint);
                        }
                    }
                });
        }

        /// <summary>
        /// A null thumbprint throws before any endpoint lookup. A thumbprint with no matching local
        /// certificate gives false with a warning.
        /// </summary>
        public bool ValidateStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint)
        {
            if (certificateThumbprint == null)
            {
                throw new ArgumentNullException(nameof(certificateThumbprint));
            }

            var isValid = false;
            UseStorageEndpoint(storageEndpointId, Strings.ValidateStorageEndpointCertificateStorageEndpointNotFound,
                storageEndpoint =>
                {
                    log.InfoFormat(Strings.ValidatingStorageEndpointCertificate, storageEndpoint.Name);

                    try
                    {
                        var certificateBySha1Thumbprint = this.serviceLocator.Certificate.CertificateManager.GetCertificateByThumbprint(certificateThumbprint);

                        if (certificateBySha1Thumbprint != null)
                        {
                            isValid = this.serviceLocator.Sync.StorageEndpointWebServicesClient.ValidateCertificate(storageEndpoint, certificateBySha1Thumbprint);
                        }
                        else
                        {
                            log.WarnFormat(Strings.ValidatingStorageEndpointCertificateCertNotFound, certificateThumbprint);
                        }
                    }
                    catch (Exception exception)
                    {
                        log.Warn(Strings.StorageEndpointCertificateValidationThrew, exception);
                        throw;
                    }
                });
            return isValid;
        }

        /// <summary>
        /// Finds the files of this endpoint's sync points that were blocked for lack of a
        /// certificate. It requeues their uploads, republishes local downloads, and resets drive
        /// downloads so they become available again.
        /// </summary>
        private void RetryDownloadsAndUploads(StorageEndpoint storageEndpoint)
        {
            var syncpointsInEndpoint = this.serviceLocator.Sync.SyncPointSet.Where(x => x.StorageEndpointId == storageEndpoint.Id).ToArray();

            // Sync points are split by whether their state counts as a drive state, because
            // blocked downloads are handled differently for the two kinds.
            var localSyncPointIdsInStorageEndpoint = new HashSet<SyncPointId>(syncpointsInEndpoint.Where(x => !SyncPointStateEx.IsDrive(x.State)).Select(x => x.Id));
            var driveSyncPointIdsInStorageEndpoint = new HashSet<SyncPointId>(syncpointsInEndpoint.Where(x => SyncPointStateEx.IsDrive(x.State)).Select(x => x.Id));

            var trackedFilesToFix = this.serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(Cache.SyncState.CantUpload, Cache.SyncState.CanNotDownload)
                .Where(x => x.CantChangeReason == Cache.CantChangeReason.CertificateRequired)
                .ToArray();

            var localTrackedFilesToFix = trackedFilesToFix.Where(x => localSyncPointIdsInStorageEndpoint.Contains(x.SyncPointId)).ToArray();

            var driveTrackedFilesToFix = trackedFilesToFix
                .Where(x => x.CantChangeReason == Cache.CantChangeReason.CertificateRequired)
                .Where(x => driveSyncPointIdsInStorageEndpoint.Contains(x.SyncPointId)).ToArray();

            // Uploads blocked on either kind of sync point are requeued the same way.
            var trackedFilesToUpload =
                localTrackedFilesToFix.Where(x => x.SyncState == Cache.SyncState.CantUpload)
                    .Union(
                    driveTrackedFilesToFix.Where(x => x.SyncState == Cache.SyncState.CantUpload)
                ).ToArray();

            if (trackedFilesToUpload.Any())
            {
                // Queue up reinitiation of uploads.
                serviceLocator.IO.Fiber.Enqueue("Reinitiating persisted uploads in the alternative storage endpoint", () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        foreach (var trackedFile in trackedFilesToUpload)
                        {
                            var fixedTrackedFile = trackedFile;

                            // A file that already has a cloud Id is marked Updated. Otherwise it
                            // is marked Added.
                            if (fixedTrackedFile.CloudFileId.HasValue)
                            {
                                fixedTrackedFile = syncDataCacheModifier.UpdateRecord(fixedTrackedFile.SetSyncState(Cache.SyncState.Updated));
                            }
                            else
                            {
                                fixedTrackedFile = syncDataCacheModifier.UpdateRecord(fixedTrackedFile.SetSyncState(Cache.SyncState.Added));
                            }

                            log.DebugFormat("Files updated for upload on retry", fixedTrackedFile);

                            // Published only after the cache change commits, so listeners see the
                            // new sync state.
                            syncDataCacheModifier.PublishAfterCommit(serviceLocator.IO.FileReadyForUpload, fixedTrackedFile);
                        }
                    });
                });
            }

            // Only local blocked downloads are published directly here. Drive ones are handled
            // below.
            var trackedFilesToDownload = localTrackedFilesToFix.Where(x => x.SyncState == Cache.SyncState.CanNotDownload).ToArray();

            if (trackedFilesToDownload.Any())
                serviceLocator.Download.DownloadsAvailable.Publish(new DownloadsAvailableMessage(null, trackedFilesToDownload, null));

            //	We could let the job of re-enabling downloads for drive files and the job of disabling the spinners
            //	in the item status page to the work done by the thread that accomplishes the above, but, in case
            // that one is hung, we don't want the icons to be permanently wrong, so we do it on this thread for that case.

            var driveTrackedFilesToUpdateState = driveTrackedFilesToFix.Where(x => x.SyncState == Cache.SyncState.CanNotDownload).ToArray();

            if (driveTrackedFilesToUpdateState.Any())
            {
                serviceLocator.IO.Fiber.Enqueue("Reinitiating persisted downloads in the alternative storage endpoint", () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                    {
                        var modifiedTrackedFiles = new List<Cache.TrackedFile>();
                        foreach (var trackedFile in driveTrackedFilesToUpdateState)
                        {
                            var fixedTrackedFile = trackedFile;

                            // Files with a VersionId go back to Synchronized. Files without one
                            // become VisibleInSyncDrive.
                            fixedTrackedFile = syncDataCacheModifier.UpdateRecord(fixedTrackedFile.SetSyncState(fixedTrackedFile.VersionId.HasValue ? Cache.SyncState.Synchronized : Cache.SyncState.VisibleInSyncDrive));
                            modifiedTrackedFiles.Add(fixedTrackedFile);
                        }

                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable, new DownloadsAvailableMessage(null, modifiedTrackedFiles, null));
                    });
                });
            }
        }

        /// <summary>
        /// For each given ROL Id it disposes and removes the refresh timer and the getter. The
        /// table is rebuilt, with token cleanup, only if at least one getter was actually removed.
        /// </summary>
        protected void CleanupAbandonedStorageEndpoints(IEnumerable<int> rolIds)
        {
            var cleanup = false;

            foreach (var id in rolIds)
            {
                if (secureSessionTokenUpdaters.TryGetValue(id, out var tokenTimer))
                {
                    tokenTimer.Dispose();
                    secureSessionTokenUpdaters.Remove(id);
                }

                IStorageEndpointGetter getter;
                if (endpointGetters.TryRemove(id, out getter))
                {
                    cleanup = true;
                    getter.Dispose();
                }
            }

            if (cleanup)
            {
                // Cleanup is on, so tokens of endpoints that left with the removed getters are
                // cleared as well.
                UpdateStorageEndpoints(true);
            }
        }
    }
}
