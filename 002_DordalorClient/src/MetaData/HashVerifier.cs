using System;
using System.Linq;
using log4net;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.MetaData
{
    /// <summary>
    /// Checks if any hash is missing for the known files in the meta data.
    /// </summary>
    public class HashVerifier : IHashVerifier, IInitializable
    {
        private ServiceLocator serviceLocator;

        public static readonly TimeSpan HASH_AVAILABILITY_DELAY = TimeSpan.FromMinutes(0.5);
        public static readonly int MAX_CHECK_FOR_HASHES = 5;

        /// <summary>
        /// Initializes the HashVerifier.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Gets the missing hashes. Hashes are not available in the folder REST API response.
        /// </summary>
        /// <param name="syncPoint">The syncpoint for which the files belong to.</param>
        /// <param name="log">The logger</param>
        /// <param name="restFiles">The files for which hashes are checked.</param>
        public void GetMissingHashes(SyncPoint syncPoint, ILog log, System.Collections.Generic.IEnumerable<File> restFiles)
        {
            // Keyed by FileId, so duplicate FileIds in restFiles make ToDictionary throw
            // ArgumentException.
            var missingHash = restFiles.Where(rf => rf.Hash == null).ToDictionary(rf => rf.FileId);
            // Returns without sleeping when every file already has a hash.
            if (0 == missingHash.Count)
            {
                return;
            }

            int checks = 0;
            do
            {
                log.ErrorFormat("The following files have missing hashes: {0} in SyncPoint {1}", 
                    missingHash.Values.Select(rf => rf.Filename).Join(","), syncPoint);
                //wait for 30 seconds in case a different client is uploading a new version
                serviceLocator.Threading.Sleeper.Sleep(HASH_AVAILABILITY_DELAY);
                serviceLocator.Threading.Pauser.BlockWhilePaused();
                var files = serviceLocator.Sync.Session.GetFiles(syncPoint.Id, missingHash.Keys, true, true).SelectMany(batch => batch);
                // Server entries still lacking a hash are skipped and stay in missingHash for the
                // next round.
                foreach (File file in files.Where(rf => null != rf.Hash))
                {
                    // The entries in restFiles are updated in place, so callers see the fetched
                    // hash and metadata on their own objects.
                    File rf = missingHash[file.FileId];
                    rf.Hash = file.Hash;
                    rf.LatestVersionId = file.LatestVersionId;
                    rf.Length = file.Length;
                    // The server timestamps may be null; the existing values are kept then.
                    rf.LastWriteTimeUtc = file.LastWriteTimeUtc ?? rf.LastWriteTimeUtc;
                    rf.CreationTimeUtc = file.CreationTimeUtc ?? rf.CreationTimeUtc;
                    rf.Filename = file.Filename;
                    rf.Status = file.Status;
                    missingHash.Remove(file.FileId);
                }
                checks++;
            } while (missingHash.Count > 0 && checks < MAX_CHECK_FOR_HASHES);
            // Blocks again after the final round so the caller does not continue while sync is
            // paused.
            serviceLocator.Threading.Pauser.BlockWhilePaused();
        }
    }
}
