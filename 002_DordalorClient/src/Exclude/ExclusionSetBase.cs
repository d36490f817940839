/*
 * Keeps one combined set of sync exclusions and answers whether a path is excluded. The set is
 * made of admin policy rules, folders-to-exclude rules, built-in rules (from a global file,
 * platform-independent code and subclasses) and the user's own rules. StartState must run after
 * Initialize: it loads the persisted user rules, builds the built-ins and publishes the first
 * merged dictionary that every query enumerates. Changes to user rules run under the IO fiber
 * lock, are saved to disk and rebuild the dictionary. Tracked files and folders that a removed
 * rule had blocked are then restored in the sync cache, and follow-up messages are queued for
 * download, delete, upload and scanning.
 */
using Dordalor.Client.Resources;
namespace Dordalor.Client.Exclude
{
    using log = log4net.ILog;
    using LogManager = log4net.LogManager;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;
    using Cache;
    using Events;
    using Hash;
    using Log;
    using IO;
    using Scan;
    using Startup;
    using Sync;
    using Retlang.Channels;
    using Retlang.Core;
    using Retlang.Fibers;
    using Serialized;

    /// <summary>
    /// Subclasses supply only the platform-specific built-in rules; all merging, persistence and
    /// un-excluding is done here.
    /// </summary>
    public abstract class ExclusionSetBase : IExclusionSet, IEnumerable<Exclusion>, IInitializable
    {
        public const string DESKTOP_INI_FILENAME = "desktop.ini";
        public const string THUMBS_DB_FILENAME = "Thumbs.db";

        protected static readonly log log = LogManager.GetLogger(typeof(ExclusionSetBase));
        private static readonly ArrayOfExclusionSerializer exclusionSerializer = new ArrayOfExclusionSerializer();
        /// <summary>
        /// Serves two purposes: how long one pass of un-excluding files may hold the IO fiber, and
        /// how long to wait before the next pass handles the rest.
        /// </summary>
        private static readonly TimeSpan MAX_IO_THREAD_BLOCK_TIME = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Holds rules from the global exclusions file plus every platform built-in. All of them
        /// are created as mandatory and get negative ids.
        /// </summary>
        private readonly List<Exclusion> builtInExclusions = new List<Exclusion>();
        /// <summary>
        /// Holds only the code-defined built-ins. IsExcludedFromFilesystemEvents consults this list
        /// on its own.
        /// </summary>
        private readonly List<Exclusion> platformBuiltInExclusions = new List<Exclusion>();
        /// <summary>
        /// The list is replaced, not edited in place, when rules are removed. Changes happen under
        /// the IO fiber lock and are persisted by SaveUserExclusions.
        /// </summary>
        private List<Exclusion> userExclusions = new List<Exclusion>();
        /// <summary>
        /// Holds removed rules whose follow-up work is not finished yet. They are saved with
        /// Deleted state, so a restart can still finish that work in StartState. Entries are
        /// dropped once every affected tracked file has been handled.
        /// </summary>
        private HashSet<Exclusion> unhandledRemovedExclusions = new HashSet<Exclusion>();

        private IFiber fiber;
        protected ServiceLocator serviceLocator;
        private PersistedStateInFile userExclusionsPersistedState;
        /// <summary>
        /// A merged snapshot keyed by Id. It is replaced as a whole on each rebuild, so an
        /// enumeration that is already running keeps reading the old dictionary. It is first built
        /// in StartState, so queries that enumerate the set depend on StartState having run.
        /// </summary>
        private volatile Dictionary<int, Exclusion> exclusions;
        /// <summary>
        /// Counts down from zero for built-in ids, so they are -1, -2, -3 and so on. User ids start
        /// at 0, so the two ranges never overlap.
        /// </summary>
        private int nextExclusionId;

        /// <summary>
        /// Each rule returned here is marked IsPlatformSpecific in StartState and then added to
        /// both built-in lists.
        /// </summary>
        protected abstract IEnumerable<Exclusion> ConstructPlatformSpecificBuiltInExclusions();

        /// <summary>
        /// Sets up the collaborators only. Nothing is loaded until StartState, so queries must not
        /// run before then.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            // A private fiber that runs deferred work: the retry of un-excluding leftover files,
            // and the handling of removed rules carried over from a previous run.
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            userExclusionsPersistedState = new PersistedStateInFile(
                this.serviceLocator.Paths.UserExclusionsPath, log, IOThreadMessage.DeserializeUserExclusions,
                this.serviceLocator);
            // Both admin subscriptions deliver on the IO fiber. UpdateAdminExclusions therefore
            // runs there, in order with the IO fiber's other messages. It receives only the added
            // and removed rules, because the merged dictionary re-reads the policy and folder sets
            // itself.
            this.serviceLocator.Exclude.PolicyExclusionUpdated.Subscribe(
                this.serviceLocator.IO.Fiber.WithMessage(IOThreadMessage.AdminExclusionUpdated),
                a => UpdateAdminExclusions(a.NewExclusions, a.RemovedExclusions));
            this.serviceLocator.Exclude.FoldersToExcludeUpdated.Subscribe(
                this.serviceLocator.IO.Fiber.WithMessage(IOThreadMessage.AdminFoldersToExcludeUpdated),
                a => UpdateAdminExclusions(a.NewExclusions, a.RemovedExclusions));
        }

        /// <summary>
        /// The steps must run in this order. User rules come first, so their stored ids are present
        /// before any new user id is generated. Built-ins are then added, the dictionary is built,
        /// and ExclusionsReady is published only after that.
        /// </summary>
        public void StartState()
        {
            userExclusionsPersistedState.Load(DeserializeUserExclusions);

            // With no global path configured, neither the usage report nor the file read happens.
            if (!string.IsNullOrEmpty(serviceLocator.Paths.GlobalExclusionsPath))
            {
                ReportGlobalExclusionUsage();

                if (File.Exists(serviceLocator.Paths.GlobalExclusionsPath))
                {
                    using (FileStream f = File.Open(serviceLocator.Paths.GlobalExclusionsPath, FileMode.Open, FileAccess.Read))
                    {
                        var globalExclusions = (Serialized.Exclusion[])exclusionSerializer.Deserialize(f);
                        // Only entries in Default state are kept. Each one is rebuilt as
                        // mandatory, so its stored Id is ignored and a fresh negative id is
                        // generated.
                        builtInExclusions.AddRange(globalExclusions.Where(e => Serialized.Exclusion.State.Default == e.ExclusionState).Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, true, se.Id)));
                    }
                }
            }

            platformBuiltInExclusions.AddRange(ConstructPlatformIndependentBuiltInExclusions());
            foreach (var platformSpecificExclusion in ConstructPlatformSpecificBuiltInExclusions())
            {
                platformSpecificExclusion.IsPlatformSpecific = true;
                platformBuiltInExclusions.Add(platformSpecificExclusion);
            }
            builtInExclusions.AddRange(platformBuiltInExclusions);
            UpdateExclusionsDictionary();
            serviceLocator.Exclude.ExclusionsReady.Publish(null);

            // Warn about excluded folders that lie inside the drive sync location
            var syncPath = serviceLocator.Drive.DriveHandler.SyncPath;
            if (syncPath != null)
            {
                // Only DirectoryExclusion rules are checked. A warning is logged for each one that
                // lies inside the drive sync path.
                foreach (var exclusion in exclusions.Values.OfType<DirectoryExclusion>())
                {
                    if (exclusion.SyncPath.IsContainedWithin(syncPath))
                    {
                        log.WarnFormat(Strings.WarnExcludedSyncPointLocation, exclusion.SyncPath);
                    }
                }
            }


            // Non-empty means the saved file still contained Deleted entries. They are handled
            // once the client has started, on this class's own fiber.
            if (unhandledRemovedExclusions.Count > 0)
            {
                serviceLocator.Events.ClientStarted.SubscribeOnce(fiber, _ => HandleRemovedExclusions(unhandledRemovedExclusions));
            }
        }

        /// <summary>
        /// This is the callback that PersistedStateInFile.Load passes the file stream to. Default
        /// entries become live user rules and Deleted entries go to unhandledRemovedExclusions.
        /// Both kinds keep their stored Id, because ConstructExclusion with mandatory false keeps
        /// idFromXml when it has a value.
        /// </summary>
        private void DeserializeUserExclusions(Stream stream)
        {
            var serializedExclusions = (Serialized.Exclusion[])exclusionSerializer.Deserialize(stream);

            var activeExclusions = serializedExclusions.Where(e => Serialized.Exclusion.State.Default == e.ExclusionState).Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, false, se.Id));
            var deletedExclusions = serializedExclusions.Where(e => Serialized.Exclusion.State.Deleted == e.ExclusionState).Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, false, se.Id));
            this.userExclusions.AddRange(activeExclusions);

            foreach (var exclusion in deletedExclusions)
            {
                unhandledRemovedExclusions.Add(exclusion);
            }
        }

        /// <summary>
        /// A registry flag records whether the global file was present last time. Only a change is
        /// reported: file present with the flag false, or file gone with the flag true. The report
        /// is logged as an error-level StatisticException when the next sync session starts.
        /// </summary>
        private void ReportGlobalExclusionUsage()
        {
            StatisticException actionToLog = null;

            if (File.Exists(serviceLocator.Paths.GlobalExclusionsPath))
            {
                if (!serviceLocator.Settings.RegistrySettings.AreGlobalExclusionsUsed)
                {
                    serviceLocator.Settings.RegistrySettings.AreGlobalExclusionsUsed = true;
                    actionToLog = new StatisticException(Strings.InfoExclusionSetBase_SessionLog_GlobalExclusionFileBeingUsed);
                }
            }
            else if (serviceLocator.Settings.RegistrySettings.AreGlobalExclusionsUsed)
            {
                serviceLocator.Settings.RegistrySettings.AreGlobalExclusionsUsed = false;
                actionToLog = new StatisticException(Strings.InfoExclusionSetBase_SessionLog_GlobalExclusionFileIsRemoved);
            }
            if (actionToLog !=  null)
            {
                serviceLocator.Sync.SessionStarted.SubscribeOnProducerThreadOnce(_ => log.Error(actionToLog.Message, actionToLog));
            }
        }

        /// <summary>
        /// Runs on the IO fiber, from the two admin subscriptions. Order matters: the dictionary is
        /// rebuilt first, so that HandleRemovedExclusions checks tracked items against the rule set
        /// that no longer holds the removed rules.
        /// </summary>
        private void UpdateAdminExclusions(IEnumerable<Exclusion> newExclusionSet,
                                         IEnumerable<Exclusion> removedExclusionSet)
        {
            // In the VDI case reported by VdiManager, the user is alerted only if a new rule
            // matches a file still waiting to be uploaded or hashed. The alert text lists the
            // extensions of the new FileTypeExclusion rules only, joined with the comma separator.
            if (serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI)
            {
                if (newExclusionSet.Any() &&
                    serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(
                        SyncState.Added,
                        SyncState.Updated,
                        SyncState.Added_NeedsHash,
                        SyncState.Updated_Rehash)
                    .Where(f => newExclusionSet.Any(e => e.Excludes(f.SyncPath, false)))
                    .Select(f => f.SyncPath)
                    .Any())
                {
                    serviceLocator.Events.AlertMessage.Publish(
                        new AlertMessage(
                            AlertType.FileExcludedByPolicyChange,
                            string.Join(Strings.CommaSeparator,
                                newExclusionSet.OfType<FileTypeExclusion>().Select(e => e.Extension))));
                }
            }
            UpdateExclusionsDictionary();

            foreach (var exclusion in newExclusionSet)
            {
                serviceLocator.Exclude.ExclusionAdded.Publish(exclusion);
            }
            // The collection is materialized once, so the emptiness check and the handling below
            // both see the same items.
            var removedExclusionsArray = removedExclusionSet.ToArray();
            if (removedExclusionsArray.Length > 0)
            {
                HandleRemovedExclusions(removedExclusionsArray);
            }
        }

        /// <summary>
        /// Merge order is policy, then built-in, then folders-to-exclude, then user. When two rules
        /// are IsSame, the one from the earlier list is kept. If two kept rules share an Id,
        /// ToDictionary throws; the error is logged and the previous dictionary stays in place.
        /// </summary>
        internal void UpdateExclusionsDictionary()
        {
            try
            {
                IEnumerable<Exclusion> exclusions = UnionExclusions(serviceLocator.Exclude.PolicyExclusionSet.Exclusions, builtInExclusions);
                exclusions = UnionExclusions(exclusions, serviceLocator.Exclude.FoldersToExcludeSet.Exclusions);
                exclusions = UnionExclusions(exclusions, userExclusions);

                this.exclusions = exclusions.ToDictionary(exclusion => exclusion.Id);
            }
            catch (Exception ex)
            {
                log.Error(Strings.ErrorUpdatingExclusionsDictionary, ex);
            }
        }

        /// <summary>
        /// Unions the two exclusion lists. The configuration returned contains all exclusions that are in the
        /// source list, plus the exclusions that aren't already present in the source list
        /// </summary>
        /// <param name="sourceList">List containing other exclusions</param>
        /// <param name="toBeMergedList">List whose exclusions need to be added to the final list</param>
        /// <returns>IEnumerable containing exclusions of both sourceList and mergeWithList (duplicates removed)</returns>
        private IEnumerable<Exclusion> UnionExclusions(
            IEnumerable<Exclusion> sourceList,
            IEnumerable<Exclusion> toBeMergedList)
        {
            // The copy keeps sourceList untouched, and each merged item is compared against
            // everything accepted so far. An item is added only when no entry in returnList is
            // IsSame with it, despite the flag's name.
            var returnList = new List<Exclusion>(sourceList);

            foreach (Exclusion exclusion in toBeMergedList)
            {
                bool exclusionAlreadyExist = true;

                foreach (var presentInReturnList in returnList)
                {
                    if (presentInReturnList.IsSame(exclusion))
                    {
                        exclusionAlreadyExist = false;
                        break;
                    }
                }

                // Add exclusion to the final list if it doesn't already exist
                if (exclusionAlreadyExist)
                {
                    returnList.Add(exclusion);
                }
            }

            return returnList;
        }
        /// <summary>
        /// A mandatory rule always gets a new negative built-in id and ignores idFromXml. A user
        /// rule keeps its stored id, or else takes the next user id. An unknown type throws
        /// DataAccessException, which aborts the whole deserialization that called this.
        /// </summary>
        private Exclusion ConstructExclusion(ExclusionType exclusionType, string pattern, bool mandatory, int? idFromXml = null)
        {
            int id = mandatory ? GenerateNextBuiltInExclusionId() :
                     idFromXml ?? GenerateNextUserExclusionId();
            switch (exclusionType)
            {
                case ExclusionType.IndividualFile:
                    return new FileExclusion(serviceLocator, id, mandatory, pattern);
                case ExclusionType.IndividualFolder:
                    return new DirectoryExclusion(serviceLocator, id, mandatory, pattern);
                case ExclusionType.FilesOfSameType:
                    return new FileTypeExclusion(serviceLocator, id, mandatory, pattern);
                case ExclusionType.FilesWithSameName:
                    return new FileNameExclusion(serviceLocator, id, mandatory, pattern);
                case ExclusionType.Regex:
                    return new RegexExclusion(serviceLocator, id, mandatory, pattern);
                default:
                    throw new IO.DataStore.DataAccessException(string.Format(Strings.ExceptionUnknownXmlExclusionType, exclusionType));
            }
        }

        /// <summary>
        /// The iterator is lazy, so the ids are generated only when StartState enumerates it. There
        /// are four rules, and each one takes the next negative id in turn.
        /// </summary>
        private IEnumerable<Exclusion> ConstructPlatformIndependentBuiltInExclusions()
        {
            // Exclusions that exclude file with only whitespace characters, which is unintendet sync exclusions.
            yield return new WhitespaceFilenameExclusion(serviceLocator, GenerateNextBuiltInExclusionId());

            // Thumbs.db and desktop.ini are passed to FileTypeExclusion as mandatory, with an
            // extra true argument that only these built-in rules use.
            yield return new FileTypeExclusion(serviceLocator, GenerateNextBuiltInExclusionId(), true, THUMBS_DB_FILENAME, true);
            yield return new FileTypeExclusion(serviceLocator, GenerateNextBuiltInExclusionId(), true, DESKTOP_INI_FILENAME, true);

            yield return new OfficeTempFilesExclusion(serviceLocator, GenerateNextBuiltInExclusionId());
        }

        protected int GenerateNextBuiltInExclusionId()
        {
            // Interlocked keeps the decrement atomic if built-in ids are requested from more than
            // one thread. Starting from 0, the first call returns -1.
            return Interlocked.Decrement(ref nextExclusionId);
        }

        private int GenerateNextUserExclusionId()
        {
            // The result is one more than the largest user id, or 0 when there are no user rules.
            // For user ids {0, 3, 7}, the next id is 8. Gaps left by removed rules are not reused.
            return userExclusions == null || userExclusions.Count <= 0 ? 0 : userExclusions.Select(e => e.Id).Max() + 1;
        }

        /// <summary>
        /// This method takes the given file system path and returns true if it is excluded from syncing.
        /// If the file path is a descendant of any excluded path, it will be excluded and not synced.
        /// </summary>
        public bool Excludes(SyncPath syncPath, bool isDirectory)
        {
            // Enumeration stops at the first rule that matches.
            foreach (Exclusion exclusion in this)
            {
                if (exclusion.Excludes(syncPath, isDirectory))
                {
                    // this path is excluded from syncing as it matches this exclusion filter
                    return true;
                }
            }

            // if we are here then this filepath passed all exclusion checks, therefore it is to be synced.
            return false;
        }

        /// <summary>
        /// Checks the path both as a file and as a directory against the code-defined built-ins
        /// only. Global, policy and user rules do not affect filesystem events.
        /// </summary>
        public bool IsExcludedFromFilesystemEvents(SyncPath syncPath)
        {
            bool shouldIgnoreFilesystemEvents = false;

            foreach (var exclusion in platformBuiltInExclusions)
            {
                if (exclusion.Excludes(syncPath, false) || exclusion.Excludes(syncPath, true))
                {
                    shouldIgnoreFilesystemEvents = true;
                    break;
                }
            }

            return shouldIgnoreFilesystemEvents;
        }

        public bool Excludes(
            string path,
            bool isDirectory,
            out IEnumerable<string> rules)
        {
            return Excludes(new SyncPath(path), isDirectory, out rules);
        }

        /// <summary>
        /// Every matching rule is collected, not just the first. The strings come from each rule's
        /// ToString.
        /// </summary>
        public bool Excludes(
            SyncPath syncPath,
            bool isDirectory,
            out IEnumerable<string> rules)
        {
            string[] matchedExclusions =
                this
                    .Where(e => e.Excludes(syncPath, isDirectory))
                    .Select(e => e.ToString()).ToArray();

            rules = matchedExclusions;

            return matchedExclusions.Length > 0;
        }


        public bool Excludes(
            SyncPath syncPath,
            bool isDirectory,
            out IEnumerable<Exclusion> exclusions)
        {
            var matchedExclusions =
                this
                    .Where(e => e.Excludes(syncPath, isDirectory)).ToArray();

            exclusions = matchedExclusions;

            return matchedExclusions.Length > 0;
        }

        /// <summary>
        /// The mandatory flag is true when at least one of the matching rules is mandatory.
        /// </summary>
        public bool Excludes(
            SyncPath syncPath,
            bool isDirectory,
            out IEnumerable<string> rules,
            out bool mandatory)
        {
            var matchedExclusions =
                this
                    .Where(e => e.Excludes(syncPath, isDirectory)).ToArray();

            rules = matchedExclusions.Select(e => e.ToString()).ToArray();

            mandatory = matchedExclusions.Any(e => e.Mandatory);
            return matchedExclusions.Length > 0;
        }

        /// <summary>
        /// For a DirectoryExclusion on C:\A: the path C:\A gives excluded=true and exactly=true,
        /// while C:\A\b gives excluded=true and exactly=false. Any match from a rule that is not a
        /// DirectoryExclusion returns at once with both set to true.
        /// </summary>
        public bool Excludes(SyncPath syncPath, bool isDirectory, out bool exactly)
        {
            exactly = false;
            bool excluded = false;
            foreach (var exclusion in this.Where(e => e.Excludes(syncPath, isDirectory)))
            {
                if(exclusion is DirectoryExclusion)
                {
                    DirectoryExclusion de = (DirectoryExclusion)exclusion;
                    exactly |= de.SyncPath == syncPath;
                }
                else
                {
                    exactly = true;
                    return true;
                }
                excluded = true;
            }
            return excluded;
        }

        /// <summary>
        /// Returns true when at least one matching rule has CanDelete set. The rules output lists
        /// exactly those rules. The path is tested as a file only.
        /// </summary>
        public bool CanDeleteFileExactly(SyncPath syncPath, out IEnumerable<string> rules)
        {
            string[] forbiddenExclusions =
                this
                    .Where(e => e.CanDelete && e.Excludes(syncPath, false))
                    .Select(e => e.ToString()).ToArray();

            rules = forbiddenExclusions;

            return forbiddenExclusions.Length > 0;
        }

        /// <summary>
        /// Returns true when no matching rule has CanDelete false. The rules output lists the rules
        /// that block deletion. The path is tested as a file only.
        /// </summary>
        public bool CanDelete(SyncPath syncPath, out IEnumerable<string> rules)
        {
            string[] forbiddenExclusions =
                this
                    .Where(e => e.CanDelete == false && e.Excludes(syncPath, false))
                    .Select(e => e.ToString()).ToArray();

            rules = forbiddenExclusions;

            return forbiddenExclusions.Length == 0;
        }

        /// <summary>
        /// Only an IndividualFolder rule is compared with the default sync point location. The
        /// backup-folder check applies to every type, and only when users may not unmap: any path
        /// inside one of the FoldersToMap is refused.
        /// </summary>
        public CanExcludePath CanExclude(string path, ExclusionType exclusionType)
        {
            var ipath = new SyncPath(path);

            // If exclude default syncpoint location, not allowed
            if (exclusionType == ExclusionType.IndividualFolder && ipath == serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation)
            {
                return CanExcludePath.DefaultSyncpointLocation;
            }

            if (!serviceLocator.Settings.RegistrySettings.AllowUserToUnmap &&
                serviceLocator.BackupFolderSet.FoldersToMap.Any(ipath.IsContainedWithin))
            {
                return CanExcludePath.WithinBackupFolder;
            }

            return CanExcludePath.True;
        }

        /// <summary>
        /// Validation runs before the IO fiber lock. Inside the lock, a duplicate returns the
        /// existing rule without saving or publishing. Otherwise the new rule is added, saved, and
        /// the dictionary rebuilt. ExclusionAdded is published after the lock is released.
        /// </summary>
        public Exclusion Add(string path, ExclusionType exclusionType)
        {
            // If exclude default syncpoint location, throw exception
            CanExcludePath canExcludeCheck = CanExclude(path, exclusionType);
            switch (canExcludeCheck)
            {
                case CanExcludePath.DefaultSyncpointLocation:
                    throw new CanNotExcludeDefaultSyncpointLocationException();
                case CanExcludePath.WithinBackupFolder:
                    throw new CanNotExcludeInFoldersToMapLocationException();
                case CanExcludePath.True:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            Exclusion exclusion = default(Exclusion);
            bool added = false;
            
            serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.AddExclusion, () =>
                {
                    if (TryGetDuplicateExclusion(path, exclusionType, out exclusion))
                    {
                        log.Warn($"Exclusion already exists for path {path} with {exclusionType}. Existing exclusion: {exclusion}");
                        return;
                    }

                    exclusion = CreateExclusionByPath(path, exclusionType);
                    userExclusions.Add(exclusion);

                    SaveUserExclusions();

                    added = true;
                });

            if (added)
            {
                // Need to notify exclusions changed, if any exclusion has been added to the exclusion set.
                serviceLocator.Exclude.ExclusionAdded.Publish(exclusion);
                log.Info($"Added exclusion: {exclusion}");
            }
            
            return exclusion;
            
        }

        /// <summary>
        /// A Regex request is a duplicate only when its pattern text is exactly the same. Any other
        /// request is a duplicate when an existing rule of the same type already matches the path
        /// as a file or as a directory. The search covers the whole merged set, not just user
        /// rules.
        /// </summary>
        private bool TryGetDuplicateExclusion(string path, ExclusionType exclusionType, out Exclusion exclusion)
        {
            SyncPath syncPath = new SyncPath(path);

            exclusion = exclusionType == ExclusionType.Regex
                                            ? this.OfType<RegexExclusion>().FirstOrDefault(e => e.Pattern == path)
                                            : this.FirstOrDefault(e => e.ExclusionType == exclusionType && (e.Excludes(syncPath, false) || e.Excludes(syncPath, true)));

            return exclusion != null;
        }

        /// <summary>
        /// Example: for C:\a\report.docx, FilesWithSameName gives the pattern report.docx and
        /// FilesOfSameType gives docx. With no extension, GetExtension returns an empty string and
        /// Substring(1) throws ArgumentOutOfRangeException. Every other type uses the path
        /// unchanged.
        /// </summary>
        private Exclusion CreateExclusionByPath(string path, ExclusionType exclusionType)
        {
            string pattern;

            switch (exclusionType)
            {
                case ExclusionType.FilesWithSameName:
                    pattern = Path.GetFileName(path);
                    break;

                case ExclusionType.FilesOfSameType:
                    pattern = Path.GetExtension(path).Substring(1);
                    break;

                default:
                    pattern = path;
                    break;
            }

            return ConstructExclusion(exclusionType, pattern, false);
        }

        /// <returns><c>true</c> if the exclusions were removed. Otherwise <c>false</c> e.g. if the exclusion did change in the meantime</returns>
        public bool RemoveExclusions(IEnumerable<int> exclusionIdsToRemoveArg, IEnumerable<int> expectedRemainingExclusionIdsArg)
        {
            var exclusionIdsToRemove = new HashSet<int>(exclusionIdsToRemoveArg);
            List<Exclusion> removedExclusions = new List<Exclusion>(exclusionIdsToRemove.Count);
            var exclusionsRemoved = false;

            serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.RemoveExclusions, () =>
                {
                    HashSet<int> expectedRemainingExclusionIds = new HashSet<int>(expectedRemainingExclusionIdsArg);
                    Dictionary<int, Exclusion> remainingExclusionsWithoutRemoved = new Dictionary<int, Exclusion>(expectedRemainingExclusionIds.Count);
                    // Every rule in the merged set whose id was requested goes into
                    // removedExclusions, but only user rules are taken out of userExclusions
                    // further down.
                    foreach (var exclusion in this)
                    {
                        if (exclusionIdsToRemove.Contains(exclusion.Id))
                        {
                            removedExclusions.Add(exclusion);
                        }
                        else
                        {
                            remainingExclusionsWithoutRemoved[exclusion.Id] = exclusion;
                        }
                    }

                    // Both id sequences are sorted, so only the contents are compared, not the
                    // dictionary's order.
                    if (!remainingExclusionsWithoutRemoved.Keys.OrderBy(id => id)
                        .SequenceEqual(expectedRemainingExclusionIds.OrderBy(id => id)))
                    {
                        //the state of the exclusions changed. No exclusions are removed
                        return;
                    }

                    userExclusions = userExclusions.Where(
                                                    exclusion =>
                                                    !exclusionIdsToRemove.Contains(exclusion.Id)).ToList();

                    foreach (var removedExclusion in removedExclusions)
                    {
                        unhandledRemovedExclusions.Add(removedExclusion);
                    }

                    // SaveUserExclusions also rebuilds the dictionary. HandleRemovedExclusions,
                    // called after the lock, therefore checks against the set without the removed
                    // rules.
                    SaveUserExclusions();
                    exclusionsRemoved = true;
                    
                    Thread.MemoryBarrier();
                });

            // The barriers pair with the one inside the lock, so this thread reads the flag and
            // the list after they were filled on the IO fiber.
            Thread.MemoryBarrier();

            if (exclusionsRemoved)
            {
                HandleRemovedExclusions(removedExclusions);
            }
            return exclusionsRemoved;
        }

        /// <summary>
        /// Requests that CanExclude rejects are filtered out before the lock and returned as
        /// CantAddExclusionResult entries. Inside the lock, removals are applied first, then
        /// additions, then one save. Removed rules are handled and ExclusionAdded is published only
        /// after the lock is released.
        /// </summary>
        public UpdateExclusionsResult UpdateExclusions(
            IReadOnlyCollection<ExclusionToAdd> exclusionsToAdd,
            IReadOnlyCollection<Exclusion> exclusionsToRemove)
        {
            var cantAddExclusionResult = new List<CantAddExclusionResult>();
            var validExclusionsToAdd = new List<ExclusionToAdd>(exclusionsToAdd.Count);
            foreach (var exclusionToAdd in exclusionsToAdd)
            {
                CanExcludePath reason = CanExclude(exclusionToAdd.Path, exclusionToAdd.ExclusionType);
                if (reason == CanExcludePath.True)
                {
                    validExclusionsToAdd.Add(exclusionToAdd);
                }
                else
                {
                    cantAddExclusionResult.Add(
                        new CantAddExclusionResult(
                            exclusionToAdd.Path,
                            exclusionToAdd.ExclusionType,
                            reason));
                }
            }
            var addedExclusions = new List<Exclusion>(validExclusionsToAdd.Count);
            var removedExclusions = new List<Exclusion>(exclusionsToRemove.Count);

            serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.UpdateExclusions, () =>
            {
                Dictionary<int, Exclusion> modifiedUserExclusionsDictionary =
                    userExclusions.ToDictionary(e => e.Id);

                foreach (var exclusion in exclusionsToRemove)
                {
                    // Removal matches by Id against user rules only. An id that is not a user rule
                    // is silently skipped and is left out of the result.
                    if (modifiedUserExclusionsDictionary.Remove(exclusion.Id))
                    {
                        removedExclusions.Add(exclusion);
                    }
                }

                userExclusions = modifiedUserExclusionsDictionary.Values.ToList();

                foreach (var removedExclusion in removedExclusions)
                {
                    unhandledRemovedExclusions.Add(removedExclusion);
                }

                StringBuilder duplicateExclusions = new StringBuilder();
                foreach (var exclusionToAdd in validExclusionsToAdd)
                {
                    var path = exclusionToAdd.Path;
                    var exclusionType = exclusionToAdd.ExclusionType;

                    // A duplicate is skipped and does not appear in addedExclusions. Its details
                    // are collected only when warn logging is on, then logged once as a single
                    // message.
                    if (TryGetDuplicateExclusion(path, exclusionType, out var exclusion))
                    {
                        if (log.IsWarnEnabled)
                        {
                            duplicateExclusions.Append($"{Environment.NewLine}Path: {path}, Exclusion type: {exclusionType}, Existing exclusion: {exclusion}");
                        }
                        continue;
                    }

                    exclusion = CreateExclusionByPath(path, exclusionType);
                    userExclusions.Add(exclusion);
                    addedExclusions.Add(exclusion);
                }

                if (log.IsWarnEnabled && duplicateExclusions.Length > 0)
                {
                    log.Warn($"Exclusion(s) already exists:{duplicateExclusions}");
                }

                SaveUserExclusions();
            });

            if (removedExclusions.Any())
            {
                HandleRemovedExclusions(removedExclusions);
            }

            if (addedExclusions.Any())
            {
                foreach (var exclusion in addedExclusions)
                {
                    serviceLocator.Exclude.ExclusionAdded.Publish(exclusion);
                }

                if (log.IsInfoEnabled)
                {
                    log.Info($@"Added exclusions: {string.Join(Strings.CommaSeparator, addedExclusions)}");
                }
            }

            return new UpdateExclusionsResult(addedExclusions, removedExclusions, cantAddExclusionResult);
        }

        /// <summary>
        /// Folders are handled before files. Both select only tracked items that some removed rule
        /// matched and that no current rule matches, so the dictionary must already be rebuilt
        /// without the removed rules.
        /// </summary>
        internal void HandleRemovedExclusions(ICollection<Exclusion> removedExclusions)
        {
            // Need to notify exclusions changed, if any exclusion has been removed from the exclusion set.
            serviceLocator.Exclude.ExclusionsRemoved.Publish(removedExclusions);
            log.Info($@"Removed exclusions: {string.Join(Strings.CommaSeparator, removedExclusions)}");

            HandleRemovedFoldersExclusions(removedExclusions);

            var unexcludedTrackedFiles = serviceLocator.Cache.SyncDataCache.AllTrackedFiles.Where(tf => removedExclusions.Any(e => e.Excludes(tf.SyncPath, false)) && !Excludes(tf.SyncPath, false)).ToArray();

            HandleRemovedFilesExclusions(removedExclusions, unexcludedTrackedFiles);
        }

        /// <summary>
        /// Runs in bounded passes on the IO fiber. Files handled after the one-second budget is
        /// spent are passed to a retry on this class's fiber. Only when a pass leaves nothing over
        /// are the removed rules dropped from the unhandled set and the file saved again.
        /// </summary>
        private void HandleRemovedFilesExclusions(ICollection<Exclusion> removedExclusions, ICollection<TrackedFile> unexcludedTrackedFilesToHandle)
        {
            List<TrackedFile> scheduledRetryTrackedFiles = new List<TrackedFile>();
            var unexcludedTrackedFiles = new List<TrackedFile>();

            serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.HandleRemovedFilesExclusions, () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(
                    syncDataCacheModifer =>
                    {
                        DateTime startTime = serviceLocator.GetUtcNow();

                        foreach (var tf in unexcludedTrackedFilesToHandle)
                        {
                            // Check that we haven't been using too many IO Thread.
                            if (serviceLocator.GetUtcNow() - startTime > MAX_IO_THREAD_BLOCK_TIME)
                            {
                                scheduledRetryTrackedFiles.Add(tf);
                            }
                            else
                            {
                                // Make sure we have latest information from database
                                var file = tf;
                                // The file is refreshed from the cache first. If TryRefresh fails,
                                // the file is skipped without a retry.
                                if (syncDataCacheModifer.TryRefresh(ref file))
                                {
                                    // A failure on one file is logged and does not stop the rest
                                    // of the pass.
                                    try
                                    {
                                        unexcludedTrackedFiles.Add(UnexcludeFile(file, syncDataCacheModifer));
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(
                                            $"Unexpected exception in ExclusionSetBase.HandleRemovedExclusions for {file.SyncPath}",
                                            ex);
                                    }
                                }
                            }
                        }

                        // Each category below is chosen from the refreshed records that
                        // UnexcludeFile returned. Downloadable files, inactive files, files that
                        // need hashing, files ready to upload, the file noticed messages and the
                        // changed-paths list are each passed to PublishAfterCommit.
                        TrackedFile[] unexcludedTrackedFilesDownloadable =
                            unexcludedTrackedFiles.Where(tf => tf.ShouldDownload).ToArray();

                        if (unexcludedTrackedFilesDownloadable.Length > 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Download.DownloadsAvailable,
                                new DownloadsAvailableMessage(
                                    Enumerable.Empty<TrackedFolder>(),
                                    unexcludedTrackedFilesDownloadable,
                                    null));
                        }

                        TrackedFile[] unexcludedTrackedFilesPendingDelete = unexcludedTrackedFiles.Where(tf => tf.Active != ActiveState.True).ToArray();

                        if (unexcludedTrackedFilesPendingDelete.Length > 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Delete.DeletesAvailable,
                                new TrackedFoldersAndFiles(Enumerable.Empty<TrackedFolder>(), unexcludedTrackedFilesPendingDelete));
                        }

                        foreach (var tf in unexcludedTrackedFiles.Where(tf => tf.SyncState.IsAny(SyncState.Added_NeedsHash, SyncState.CheckIfUpdated, SyncState.Updated_Rehash)))
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.IO.FileCreatedOrModified, tf);
                        }

                        foreach (var tf in unexcludedTrackedFiles.Where(tf => tf.SyncState.IsAny(SyncState.Added, SyncState.Updated)))
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.IO.FileReadyForUpload, tf);
                        }

                        foreach (var trackedFile in unexcludedTrackedFiles)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.OS.FileNoticed, trackedFile.SyncPath);
                        }
                        if (unexcludedTrackedFiles.Any())
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Exclude.PathsExcludedStateChanged, unexcludedTrackedFiles.Select(tf => tf.SyncPath).ToArray());
                        }
                    });
            });

            if (scheduledRetryTrackedFiles.Count > 0)
            {
                log.Info($"Remaining to handle removed exclusion with file(s) count: {scheduledRetryTrackedFiles.Count}, {string.Join(Strings.CommaSeparator, removedExclusions.Select(e=>e.ToString()))}");
                // The retry receives only the leftover files, so files that are done are not
                // processed again. The same removed rules are carried along, so the final cleanup
                // still forgets all of them.
                fiber.Schedule(() => HandleRemovedFilesExclusions(removedExclusions, scheduledRetryTrackedFiles), MAX_IO_THREAD_BLOCK_TIME);
            }
            else //removed all excluded files, so the removed exclusions can be forgotten
            {
                // This runs in a separate lock from the cache modification, and saving rewrites
                // the file without the Deleted entries.
                serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.ForgetRemovedExclusions, () =>
                {
                    foreach (var removedExclusion in removedExclusions.ToArray())
                    {
                        unhandledRemovedExclusions.Remove(removedExclusion);
                    }
                    SaveUserExclusions();
                });
            }
        }

        /// <summary>
        /// Runs in a single pass with no time budget. Folders in AddedInCloud state are offered for
        /// download and inactive ones for deletion. Folders in Added state raise FolderCreated.
        /// Every restored folder gets a shallow FolderNoticed and is listed in
        /// PathsExcludedStateChanged.
        /// </summary>
        private void HandleRemovedFoldersExclusions(ICollection<Exclusion> removedExclusions)
        {
            List<TrackedFolder> unexcludedTrackedFolders = new List<TrackedFolder>();

            serviceLocator.IO.Fiber.LockAndRun(IOThreadMessage.HandleRemovedFoldersExclusions, () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(
                    syncDataCacheModifer =>
                    {
                        // As for files, a folder is restored only if no remaining exclusion still matches it.
                        foreach (var tf in serviceLocator.Cache.SyncDataCache.AllTrackedFolders.Where(tf => removedExclusions.Any(e => e.Excludes(tf.SyncPath, true)) && !Excludes(tf.SyncPath, true)).ToArray())
                        {
                            try
                            {
                                unexcludedTrackedFolders.Add(UnexcludeFolder(tf, syncDataCacheModifer));
                            }
                            catch (Exception ex)
                            {
                                log.Error(
                                    $"Unexpected exception in ExclusionSetBase.HandleRemovedExclusions for {tf.SyncPath}",
                                    ex);
                            }
                        }

                        TrackedFolder[] newUnexcludedTrackedFolders =
                            unexcludedTrackedFolders.Where(
                                            tf => tf.SyncDirState == SyncDirState.AddedInCloud)
                                        .ToArray();

                        if (newUnexcludedTrackedFolders.Length > 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Download.DownloadsAvailable,
                                new DownloadsAvailableMessage(
                                    newUnexcludedTrackedFolders,
                                    null,
                                    null));
                        }

                        TrackedFolder[] unexcludedTrackedFoldersPendingDelete =
                            unexcludedTrackedFolders.Where(
                                            tf =>
                                            tf.Active !=
                                            ActiveState.True)
                                        .ToArray();

                        if (unexcludedTrackedFoldersPendingDelete.Length > 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Delete.DeletesAvailable,
                                new TrackedFoldersAndFiles(unexcludedTrackedFoldersPendingDelete, Enumerable.Empty<TrackedFile>()));
                        }

                        foreach (var tf in unexcludedTrackedFolders.Where(tf => tf.SyncDirState == SyncDirState.Added))
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.IO.FolderCreated, tf);
                        }

                        foreach (var tf in unexcludedTrackedFolders)
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.OS.FolderNoticed,
                                new FolderNoticed(tf.SyncPath, ScanType.Shallow));
                        }

                        if (unexcludedTrackedFolders.Any())
                        {
                            syncDataCacheModifer.PublishAfterCommit(
                                serviceLocator.Exclude.PathsExcludedStateChanged,
                                unexcludedTrackedFolders.Select(tf => tf.SyncPath).ToArray());
                        }
                    });
            });
        }

        /// <summary>
        /// Does not lock by itself. Every caller invokes it inside the IO fiber lock. The file
        /// holds active user rules in Default state, followed by unhandled removed rules marked
        /// Deleted. The dictionary is rebuilt at the end, so every change made through here is at
        /// once visible to queries.
        /// </summary>
        private void SaveUserExclusions()
        {
            var serializedExclusions = new List<Serialized.Exclusion>(userExclusions.Count + unhandledRemovedExclusions.Count);
            serializedExclusions.AddRange(userExclusions.Select(exclusion => exclusion.ToSerialized()));
            serializedExclusions.AddRange(unhandledRemovedExclusions.Select(exclusion =>
            {
                var removedExclusion = exclusion.ToSerialized();
                removedExclusion.ExclusionState = Serialized.Exclusion.State.Deleted;
                return removedExclusion;
            }));

            userExclusionsPersistedState.Save(stream => exclusionSerializer.Serialize(stream, serializedExclusions.ToArray()));
            UpdateExclusionsDictionary();
        }

        private TrackedFolder UnexcludeFolder(TrackedFolder trackedFolder, ISyncDataCacheModifier syncDataCacheModifier)
        {
            // Folders blocked for any reason other than none or an exclusion are left as they are.
            if (!trackedFolder.CantChangeDirReason.IsAny(null, CantChangeDirReason.Excluded))
                return trackedFolder;

            // CantCreate becomes AddedInCloud and CantDelete goes back to Synchronized.
            // CantSyncWithCloud becomes Added without a cloud id; otherwise it becomes InSync or
            // AddedInCloud, depending on whether the folder exists locally. Other states are
            // returned unchanged.
            switch (trackedFolder.SyncDirState)
            {
                case SyncDirState.CantCreate:
                    return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.AddedInCloud));
                case SyncDirState.CantDelete:
                    return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Synchronized));
                case SyncDirState.CantSyncWithCloud:
                    if (trackedFolder.CloudFolderId == null)
                    {
                        return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Added));
                    }
                    else
                    {
                        // Whether the folder exists locally decides between Synchronized and
                        // AddedInCloud.
                        return serviceLocator.IO.FileSystemAdapter.GetDirectory(
                                                 trackedFolder.SyncPath).Exists
                                   ? syncDataCacheModifier.UpdateRecord(
                                       trackedFolder.SetSyncDirState(
                                           SyncDirState.Synchronized))
                                   : syncDataCacheModifier.UpdateRecord(
                                       trackedFolder.SetSyncDirState(
                                           SyncDirState.AddedInCloud));
                    }
            }
            return trackedFolder;
        }

        /// <summary>
        /// Checks against the current rule set first, and returns the record unchanged if another
        /// rule still excludes the file. Each later step only touches a record that is blocked with
        /// reason Excluded, and feeds its updated record into the next check.
        /// </summary>
        private TrackedFile UnexcludeFile(TrackedFile trackedFileToUnexclude, ISyncDataCacheModifier syncDataCacheModifier)
        {
            TrackedFile trackedFile = trackedFileToUnexclude;
            if (Excludes(trackedFile.SyncPath, false))
                return trackedFile;

            IFileAdapter fileInfo = null;
            // Only a download that was blocked by the exclusion triggers a look at the local disk.
            // In any other case fileInfo stays null when it reaches the drive handler.
            if (trackedFile.SyncState == SyncState.CanNotDownload && trackedFile.CantChangeReason == CantChangeReason.Excluded)
            {
                fileInfo = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);
                bool fileExists = false;
                bool verificationSucceed = false;
                try
                {
                    fileExists = fileInfo.Exists;
                    verificationSucceed = true;
                }
                catch (Exception ex)
                {
                    // When the existence check throws, the download strategy classifies the
                    // exception. The record is set to CanNotDownload with that reason and the
                    // current time. Only the Unanticipated reason is also written to the download
                    // error log.
                    var limitationType = serviceLocator.Download.DownloadStrategy.HandleExceptionWhenVerifyFileNameOrExistance(trackedFile.SyncPath, ex);
                    //test whether unanticipated problem
                    if (limitationType == CantChangeReason.Unanticipated)
                    {
                        serviceLocator.Download.ErrorLog.WarnFormat(Strings.FailedToCheckWhetherAccessDeniedFile, trackedFile.SyncPath);
                    }
                    trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload, limitationType, serviceLocator.GetUtcNow()));
                }
                if (verificationSucceed)
                {
                    // When the file is on disk and ExistsInCache holds, the record takes the
                    // file's length and last write time and its block reason is cleared. It
                    // becomes CheckIfUpdated if a cloud version is known, and Added_NeedsHash
                    // otherwise. Apart from the positions given explicit values, every argument is
                    // an empty Opt.
                    if (fileExists && fileInfo.ExistsInCache)
                    {
                        trackedFile =
                            syncDataCacheModifier.UpdateRecord(
                                trackedFile.Set(
                                    new Opt<long>(),
                                    new Opt<long>(),
                                    new Opt<SyncPointId>(),
                                    new Opt<SyncPath>(),
                                    new Opt<long?>(),
                                    new Opt<long?>(),
                                    new Opt<long?>(),
                                    fileInfo.Length,
                                    new Opt<long?>(),
                                    new Opt<Sha256Hash?>(),
                                    new Opt<Sha256Hash?>(),
                                    new Opt<Sha256Hash?>(),
                                    new Opt<DateTime>(),
                                    fileInfo.LastWriteTimeUtc,
                                    new Opt<DateTime?>(),
                                    (DateTime?)null,
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<ActiveState>(),
                                    (CantChangeReason?)null,
                                    trackedFile.CloudVersionId != null
                                        ? SyncState.CheckIfUpdated
                                        : SyncState.Added_NeedsHash,
                                    new Opt<string>(),
                                    new Opt<string>(),
                                    new Opt<long?>(),
                                    new Opt<Favorite>(),
                                    new Opt<long?>(),
                                    new Opt<long?>(),
                                    new Opt<string>(),
                                    new Opt<ItemFileAttributes>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<Guid?>(),
                                    new Opt<Guid?>(),
                                    new Opt<Guid?>(),
                                    new Opt<string>()));
                    }
                    else
                    {
                        // Otherwise the file is treated as cloud-only. Two long? fields, one hash
                        // and one DateTime? field are set to null, the block reason is cleared,
                        // and the state becomes AddedInCloud.
                        trackedFile =
                            syncDataCacheModifier.UpdateRecord(
                                trackedFile.Set(
                                    new Opt<long>(),
                                    new Opt<long>(),
                                    new Opt<SyncPointId>(),
                                    new Opt<SyncPath>(),
                                    new Opt<long?>(),
                                    (long?)null,
                                    new Opt<long?>(),
                                    (long?)null,
                                    new Opt<long?>(),
                                    (Sha256Hash?)null,
                                    new Opt<Sha256Hash?>(),
                                    new Opt<Sha256Hash?>(),
                                    new Opt<DateTime>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    (DateTime?)null,
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<ActiveState>(),
                                    (CantChangeReason?)null,
                                    SyncState.AddedInCloud,
                                    new Opt<string>(),
                                    new Opt<string>(),
                                    new Opt<long?>(),
                                    new Opt<Favorite>(),
                                    new Opt<long?>(),
                                    new Opt<long?>(),
                                    new Opt<string>(),
                                    new Opt<ItemFileAttributes>(),
                                    new Opt<DateTime?>(),
                                    new Opt<DateTime?>(),
                                    new Opt<Guid?>(),
                                    new Opt<Guid?>(),
                                    new Opt<Guid?>(),
                                    new Opt<string>()));
                    }
                }
            }

            // Deletion was blocked only by the exclusion, so the file returns to Synchronized.
            if (trackedFile.SyncState == SyncState.CantDelete && trackedFile.CantChangeReason == CantChangeReason.Excluded)
            {
                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.Synchronized));
            }

            if (trackedFile.SyncState == SyncState.CantUpload && trackedFile.CantChangeReason == CantChangeReason.Excluded)
            {
                // A file that already has a cloud id is rehashed as an update. Without one, it is
                // hashed as a new addition.
                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(trackedFile.CloudFileId != null ? SyncState.Updated_Rehash : SyncState.Added_NeedsHash));
            }

            if(trackedFile.SyncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath))
            {
                // Files under the drive sync path are passed to the drive handler last, along with
                // fileInfo, which may be null.
                trackedFile = serviceLocator.Drive.DriveHandler.HandleFileUnexcluded(syncDataCacheModifier, trackedFile, fileInfo);
            }

            return trackedFile;
        }

        /// <summary>
        /// Both enumerators read the dictionary reference current at the time of the call, so a
        /// rebuild during enumeration does not affect it.
        /// </summary>
        public IEnumerator<Exclusion> GetEnumerator()
        {
            return exclusions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return exclusions.Values.GetEnumerator();
        }

        /// <summary>
        /// Collects every matching rule before throwing, so the exception lists them all.
        /// </summary>
        public void AssertNotExcluded(SyncPath syncPath, bool isDirectory)
        {
            var expluded = this.exclusions.Values.Where(e => e.Excludes(syncPath, isDirectory)).ToArray();
            if (expluded.Length > 0)
            {
                throw new PathExcludedException(syncPath, expluded);
            }
        }

        /// <summary>
        /// The scan stops at the first matching rule that is either mandatory or a
        /// DirectoryExclusion on an ancestor folder. Which of these the enumeration reaches first
        /// decides the result. If neither is found, the result lists the rules that match and the
        /// rules that do not.
        /// </summary>
        public CanIncludePath CanInclude(SyncPath syncPath, bool isDirectory = false)
        {
            var excludedBy = new List<Exclusion>();
            var notExcludedBy = new List<Exclusion>();
            foreach (var exclusion in this)
            {
                if (exclusion.Excludes(syncPath, isDirectory))
                {
                    if (exclusion.Mandatory)
                    {
                        return new CanIncludePath(CanIncludePath.CanNotIncludeReason.ExcludedByAdminPolicy, exclusion);
                    }

                    var directory = exclusion as DirectoryExclusion;
                    if (directory != null && directory.SyncPath != syncPath)
                    {
                        // A parent is excluded, return the path that is excluded
                        return new CanIncludePath(CanIncludePath.CanNotIncludeReason.InsideExcludedFolder, exclusion, directory.SyncPath.CalculateOriginalPath());
                    }
                    excludedBy.Add(exclusion);
                }
                else
                {
                    notExcludedBy.Add(exclusion);
                }
            }

            return new CanIncludePath(CanIncludePath.CanNotIncludeReason.CanInclude, excludedBy, notExcludedBy);
        }

        /// <summary>
        /// Checks the whole folder-tree, including sub folder, whether a file is excluded.
        /// Avoids system checks.
        /// </summary>
        public bool CheckDirectoryForExcludedFiles(SyncPath syncPath)
        {
            // The boolean result of TryGetDirectory is not checked. The walk starts from whatever
            // trackedFolderRoot holds afterwards.
            serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out TrackedFolder trackedFolderRoot);
            return
                trackedFolderRoot.Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                    .Select(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id))
                    .SelectMany(f => f)
                    .Any(file => Excludes(file.SyncPath, false));
        }

        /// <summary>
        /// Thrown by Add when CanExclude reports DefaultSyncpointLocation.
        /// </summary>
        public class CanNotExcludeDefaultSyncpointLocationException : Exception
        {
            public CanNotExcludeDefaultSyncpointLocationException()
                : base(Strings.ExceptionCanNotExcludeDefaultSyncpointLocation)
            {
            }

            public CanNotExcludeDefaultSyncpointLocationException(string message)
                : base(message)
            {
            }

            public CanNotExcludeDefaultSyncpointLocationException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Thrown by Add when CanExclude reports WithinBackupFolder.
        /// </summary>
        public class CanNotExcludeInFoldersToMapLocationException : Exception
        {
            public CanNotExcludeInFoldersToMapLocationException()
                : base(Strings.ExceptionCanNotExcludeInFoldersToMapLocation)
            {
            }

            public CanNotExcludeInFoldersToMapLocationException(string message)
                : base(message)
            {
            }

            public CanNotExcludeInFoldersToMapLocationException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Thrown by AssertNotExcluded. The message joins the path with the text of every matching
        /// rule. The constructors without a path leave SyncPath and the stored rules unset.
        /// </summary>
        public class PathExcludedException : Exception
        {
            private readonly IEnumerable<Exclusion> exclusions;

            public PathExcludedException(SyncPath syncPath, IEnumerable<Exclusion> exclusions)
                : base(string.Format(Strings.ExceptionPathExcluded, syncPath, string.Join(Strings.CommaSeparator, exclusions.Select(e => e.ToString()))))
            {
                SyncPath = syncPath;
                this.exclusions = exclusions;
            }

            public PathExcludedException()
            {
            }

            public PathExcludedException(string message)
                : base(message)
            {
            }

            public PathExcludedException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected PathExcludedException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            public SyncPath SyncPath { get; }

            public IEnumerable<Exclusion> Exclusions
            {
                // Returns the rules passed to the constructor through Enumerate.
                get { return exclusions.Enumerate(); }
            }
        }

        /// <summary>
        /// One add request for UpdateExclusions: a path and the type of rule to build from it.
        /// </summary>
        public struct ExclusionToAdd
        {
            public string Path { get; }

            public ExclusionType ExclusionType { get; }

            public ExclusionToAdd(string path, ExclusionType exclusionType)
            {
                Path = path;
                this.ExclusionType = exclusionType;
            }
        }

        /// <summary>
        /// Records one request that CanExclude rejected, together with the reason it gave.
        /// </summary>
        public struct CantAddExclusionResult
        {
            public string Path { get; }

            public ExclusionType ExclusionType { get; }

            public CanExcludePath Reason { get; }

            public CantAddExclusionResult(string path, ExclusionType exclusionType, CanExcludePath reason)
            {
                Path = path;
                this.ExclusionType = exclusionType;
                Reason = reason;
            }
        }

        /// <summary>
        /// Reports only the rules that were actually removed or added, plus the rejected requests.
        /// Duplicates and unknown ids do not appear in it.
        /// </summary>
        public class UpdateExclusionsResult
        {
            public IReadOnlyCollection<Exclusion> RemovedExclusions { get; }

            public IReadOnlyCollection<Exclusion> AddedExclusions { get; }

            public IReadOnlyCollection<CantAddExclusionResult> CantAddExclusions { get; }

            public UpdateExclusionsResult(
                IReadOnlyCollection<Exclusion> addedExclusions,
                IReadOnlyCollection<Exclusion> removedExclusions,
                IReadOnlyCollection<CantAddExclusionResult> cantAddExclusions)
            {
                RemovedExclusions = removedExclusions;
                AddedExclusions = addedExclusions;
                CantAddExclusions = cantAddExclusions;
            }
        }
    }
}
