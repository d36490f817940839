/*
 * Fetches tag metadata from a regional extended-metadata web service and returns it to callers as
 * sequences. Initialize must run before either lookup, since it copies the session, web client and
 * regional orchestration layer set from the service locator into the fields both methods read.
 * GetSyncpointsTags resolves the region's base URL by id, makes up to two calls with a
 * caller-supplied token and falls back to an empty sequence. GetFolderTags builds a
 * folder-specific URL, makes one call with the session token, and returns an empty sequence on any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Dordalor.Client.Startup;
using log4net;

namespace Dordalor.Client.Sync
{
    /// <summary>
    ///     Loads extended metadata information.
    /// </summary>
    /// <seealso cref="Dordalor.Client.Startup.IInitializable" />
    public class ExtendedMetadataService : IExtendedMetadataService, IInitializable
    {
        /// <summary>
        /// Placeholders in order: the region's extended-metadata base URL, the sync point id, then
        /// the folder id.
        /// </summary>
        private const string FOLDER_TAGS_FORMAT_URL = @"{0}/v1/syncpoint/{1}/folder/{2}/tags";
        /// <summary>
        /// Counts total attempts, not retries, so one failure leaves exactly one more try.
        /// </summary>
        private const int MAX_ATTEMPTS = 2;

        private static readonly log4net.ILog log = LogManager.GetLogger(typeof(ExtendedMetadataService));
        private ISession session;
        private IWebServicesClient webServicesClient;
        private IRegionalOrchestrationLayerSet regionalOrchestrationLayerSet;

        /// <summary>
        ///     This method is called by the framework.
        ///     You should initialize your object here that you'll later use during the life of your object instance.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            if (serviceLocator == null)
            {
                throw new ArgumentNullException(nameof(serviceLocator));
            }

            this.session = serviceLocator.Sync.Session;
            this.webServicesClient = serviceLocator.Sync.WebServicesClient;
            this.regionalOrchestrationLayerSet = serviceLocator.Sync.RegionalOrchestrationLayerSet;
        }

        /// <summary>Gets the syncpoints tags.</summary>
        /// <param name="metadataToken">The metadata token.</param>
        /// <param name="regionalOrchestrationLayerId">The regional orchestration layer id.</param>
        /// <returns>
        /// The metadata tags by Syncpoint, or an empty sequence when they cannot be loaded.
        /// </returns>
        public IEnumerable<SyncPointTagsInfo> GetSyncpointsTags(string metadataToken, int regionalOrchestrationLayerId)
        {
            if (string.IsNullOrEmpty(metadataToken))
            {
                log.Debug("Metadata token not available, skipping extended metadata loading.");
                return Enumerable.Empty<SyncPointTagsInfo>();
            }

            // When no layer has a matching Id, the null-conditional yields null, which the next
            // check treats the same as an empty URL.
            var extendedMetadataUrl = this.regionalOrchestrationLayerSet.FirstOrDefault(rol => rol.Id == regionalOrchestrationLayerId)?.ExtendedMetadataUrl;
            if (string.IsNullOrEmpty(extendedMetadataUrl))
            {
                log.Debug("Extended metadata url not available, skipping extended metadata loading.");
                return Enumerable.Empty<SyncPointTagsInfo>();
            }

            var getFolderUrl = extendedMetadataUrl + @"/v1/files/syncpoints/tags";

            // Trace: attempt 1 throws and logs "retries left: 1"; attempt 2 throws and logs
            // "retries left: 0"; the loop then ends. There is no pause between attempts, and the
            // first successful call returns at once.
            for (var attempt = 1; attempt <= MAX_ATTEMPTS; attempt++)
            {
                try
                {
                    return this.webServicesClient.GetSyncpointsTags(getFolderUrl, metadataToken);
                }
                catch (Exception ex)
                {
                    var retriesLeft = MAX_ATTEMPTS - attempt;
                    log.Debug($"Unable to load extended metadata, retries left: {retriesLeft}. {ex.Message}");
                }
            }

            // Reached only when every attempt threw.
            return Enumerable.Empty<SyncPointTagsInfo>();
        }
        #region loading tags

        public IEnumerable<Tag> GetFolderTags(SyncPointId syncPointId, long folderId)
        {
            try
            {
                // A null base URL (no layer with a matching id) formats as an empty string, so the
                // URL then starts with "/v1/syncpoint".
                var url = string.Format(
                    FOLDER_TAGS_FORMAT_URL,
                    regionalOrchestrationLayerSet.FirstOrDefault(rol => rol.Id == syncPointId.RegionalOrchestrationLayerId)?.ExtendedMetadataUrl,
                    syncPointId.Id,
                    folderId);
                return this.webServicesClient.GetFolderTags(url, this.session.TokenId);
            }
            catch (Exception ex)
            {
                // Any exception, including one from building the URL or reading the session token,
                // is logged as a warning and swallowed.
                log.Warn($"Got exception while loading folder tags (syncPointId={syncPointId}, folderId={folderId}).", ex);
            }

            return Enumerable.Empty<Tag>();
        }
        #endregion
    }
}
