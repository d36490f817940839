using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Retlang.Fibers;
using Retlang.Core;
using Retlang.Channels;
using System.Collections.Immutable;
using System.Dynamic;
using System.Text.RegularExpressions;
using System.Threading;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude.Serialized;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Log;
using Dordalor.Client.Scan;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// A base class for any object that is a set of exclusions.
    /// The syntax is in the derived classes, but the concepts and basic services are implemented here
    /// This class can't be Instantiated
    /// </summary>
    public abstract class ExclusionSet : IExclusionSet, IEnumerable<Exclusion>, IInitializable
    {
        /// <summary>
        /// An exception thrown when an exclusion of the default syncpoint location is attempted.
        /// For better error messages, use CanExclude.
        /// </summary>
        public class CanNotExcludeDefaultSyncpointLocationException : Exception
        {
            
            public CanNotExcludeDefaultSyncpointLocationException()
                : base("An attempt was made to exclude the default syncpoint location. This is invalid, as it would exclude all synchronized folders")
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

        public class CanNotExcludeInFoldersToMapLocationException : Exception
        {

            public CanNotExcludeInFoldersToMapLocationException()
                : base("An attempt was made to exclude a file or a folder in the location of the FoldersToMapLocation collection.")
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
        /// An exception thrown when a SyncPath is excluded.
        /// In this case, use Excludes, and you'll get a nice, well defined info about what is excluded, and why.
        /// </summary>
        public class PathExcludedException : Exception
        {
            private readonly IEnumerable<Exclusion> exclusions;

            public PathExcludedException(SyncPath syncPath, IEnumerable<Exclusion> exclusions)
                : base(string.Format("\"{0}\" is excluded by {1}", syncPath, exclusions.Select(e => e.ToString()).Join(",")))
            {
                SyncPath = syncPath;
                this.exclusions = exclusions;
            }

            public PathExcludedException()
            {
            }

            public PathExcludedException(string message) : base(message)
            {
            }

            public PathExcludedException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected PathExcludedException(
                SerializationInfo info,
                StreamingContext context) : base(info, context)
            {
            }

            /// <summary>
            /// Null for the constructors that take no path.
            /// </summary>
            public SyncPath SyncPath { get; }

            public IEnumerable<Exclusion> Exclusions
            {
                get { return exclusions.Enumerate(); }
            }
        }

        public struct ExclusionToAdd
        {
            public string Path { get; }

            public ExclusionType ExclusionType { get; }

            public ExclusionToAdd(string path, ExclusionType exclusionType)
            {
                Path = path;
                ExclusionType = exclusionType;
            }
        }

        public struct CantAddExclusionResult
        {
            public string Path { get; }

            public ExclusionType ExclusionType { get; }

            public CanExcludePath Reason { get; }

            public CantAddExclusionResult(string path, ExclusionType exclusionType, CanExcludePath reason)
            {
                Path = path;
                ExclusionType = exclusionType;
                Reason = reason;
            }
        }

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

        #region fields
        private IFiber fiber;
        protected ServiceLocator serviceLocator;
        private readonly List<Exclusion> builtInExclusions = new List<Exclusion>();
        private readonly List<Exclusion> platformBuiltInExclusions = new List<Exclusion>();
        /// <summary>
        /// RemoveExclusions and UpdateExclusions replace this list rather than change it in place.
        /// The merged dictionary reflects it only after UpdateExclusionsDictionary.
        /// </summary>
        private List<Exclusion> userExclusions = new List<Exclusion>();
        /// <summary>
        /// Removed rules whose tracked files aren't fully handled yet. They are saved as Deleted so
        /// handling resumes after a restart.
        /// </summary>
        private HashSet<Exclusion> unhandledRemovedExclusions = new HashSet<Exclusion>();
        private PersistedStateInFile userExclusionsPersistedState;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ExclusionSet));
        /// <summary>
        /// Serves both as the time budget for one pass over unexcluded files and as the delay
        /// before the next pass.
        /// </summary>
        private static readonly TimeSpan MAX_IO_THREAD_BLOCK_TIME = TimeSpan.FromSeconds(1);
        /// <summary>
        /// A dictionary from exclusion ids to exclusions;
        /// As this one is called rather often, and it's value only changes when somebody modifies the other lists,
        /// it's recalculated as a result of any changes in these.
        /// This IS volatile, and this way threads are OK even in a lock free Excludes.
        /// </summary>
        private volatile Dictionary<int, Exclusion> exclusions;

        private static readonly ArrayOfExclusionSerializer exclusionSerializer = new ArrayOfExclusionSerializer();
        private int nextExclusionId;

        #endregion

        /// <summary>
        /// Initializes all the events and fibers on which it would execute
        /// </summary>
        /// <param name="serviceLocator">A serviceLocator which holds instances to all required objects</param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);

            userExclusionsPersistedState = new PersistedStateInFile(this.serviceLocator.Paths.UserExclusionsPath, log, "user's exclusions", this.serviceLocator);

            ISubscriber<AdminExclusionsUpdatedMessage> PolicyExclusionUpdatedSubscriber = this.serviceLocator.Exclude.PolicyExclusionUpdated;
            // Both admin sources are handled on the IO fiber, the same fiber that Add,
            // RemoveExclusions and UpdateExclusions use for their changes.
            PolicyExclusionUpdatedSubscriber.Subscribe(this.serviceLocator.IO.Fiber.WithMessage("ExclusionSet handling PolicyExclusionUpdated"),
                ((AdminExclusionsUpdatedMessage a) =>
                {
                    UpdateAdminExclusions(a.NewExclusions, a.RemovedExclusions);
                }));

            ISubscriber<AdminExclusionsUpdatedMessage> FoldersToExcludeUpdatedSubscriber = this.serviceLocator.Exclude.FoldersToExcludeUpdated;
            FoldersToExcludeUpdatedSubscriber.Subscribe(this.serviceLocator.IO.Fiber.WithMessage("ExclusionSet handling FoldersToExcludeUpdated"),
                ((AdminExclusionsUpdatedMessage a) =>
                {
                    UpdateAdminExclusions(a.NewExclusions, a.RemovedExclusions);
                }));
        }

        /// <summary>
        /// Get the set of user exclusions from the exclusions persistent state.
        /// </summary>
        /// <param name="stream">Persistent state stream from which to load the exclusions</param>
        private void DeserializeUserExclusions(Stream stream)
        {
            Serialized.Exclusion[] serializedExclusions = (Serialized.Exclusion[]) exclusionSerializer.Deserialize(stream);
            
            // Default entries become active user rules with their stored ids. Deleted entries are
            // rules removed before their tracked files were fully handled; they go back to
            // unhandledRemovedExclusions for replay after ClientStarted. An unknown exclusion type
            // makes ConstructExclusion throw DataAccessException during Load.
            IEnumerable<Exclusion> persistedUserExclusionsToLoad = serializedExclusions
                .Where(e => e.ExclusionState == Serialized.Exclusion.State.Default)
                .Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, false, se.Id));
            IEnumerable<Exclusion> persistedUserExclusionsToBeDeleted = serializedExclusions
                .Where(e => e.ExclusionState == Serialized.Exclusion.State.Deleted)
                .Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, false, se.Id));

            userExclusions.AddRange(persistedUserExclusionsToLoad);
            foreach (Exclusion ex in persistedUserExclusionsToBeDeleted)
            {
                unhandledRemovedExclusions.Add(ex);
            }
        }

        /// <summary>
        /// StartState is executed when the serviceLocator is in its start-state,
        /// and the serviceLocator has been initialized.
        /// The StartState is for objects that require services on objects that might have been initalized after them.
        /// When it's time to enter the StartState, this method is called.
        /// For objects that have no requirements of external objects, it can be left empty.
        /// </summary>
        public void StartState()
        {
            // User rules load first, then global and platform built-ins. Only then is the merged
            // dictionary built, and ExclusionsReady is published after that.
            userExclusionsPersistedState.Load(DeserializeUserExclusions);

            //load the global exclusions set
            if (!string.IsNullOrEmpty(serviceLocator.Paths.GlobalExclusionsPath))
            {
                ReportGlobalExclusionUsage();

                if (System.IO.File.Exists(serviceLocator.Paths.GlobalExclusionsPath))
                {
                    using (FileStream fs = System.IO.File.Open(serviceLocator.Paths.GlobalExclusionsPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        Serialized.Exclusion[] serializedExclusions = (Serialized.Exclusion[]) exclusionSerializer.Deserialize(fs);
                        // Global rules are mandatory, so the ids stored in that file are replaced
                        // by new negative ids. Entries marked Deleted are skipped.
                        builtInExclusions.AddRange(serializedExclusions
                            .Where(e => e.ExclusionState == Serialized.Exclusion.State.Default)
                            .Select(se => ConstructExclusion(se.ExclusionType, se.Pattern, true, se.Id)));
                    }
                }
            }

            //Create platform independent, built in exclusions:
            platformBuiltInExclusions.AddRange(ConstructPlatformIndependentBuiltInExclusions());

            //Create platform specific, built in exclusions:
            platformBuiltInExclusions.AddRange(ConstructPlatformSpecificBuiltInExclusions());

            // Platform built-ins go into the merged set and are also used on their own by
            // IsExcludedFromFilesystemEvents.
            builtInExclusions.AddRange(platformBuiltInExclusions);

            UpdateExclusionsDictionary();

            serviceLocator.Exclude.ExclusionsReady.Publish(null);

            // Test whether any already excluded directory is actually part of the sync-drive
            SyncPath driveHandler = serviceLocator.Drive.DriveHandler.SyncPath;
            if (driveHandler != null)
            {
                foreach (DirectoryExclusion directoryExclusion in exclusions.Values.OfType<DirectoryExclusion>())
                {
                    if (directoryExclusion.SyncPath.IsContainedWithin(driveHandler))
                    {
                        // if a synchronized folder is itself excluded because of some directory exclusion rule,
                        // we'll log this problem, but nothing else, as the results are hard to predict, due
                        // to the random nature of the existance of the drive at this point
                        log.WarnFormat("Can not exclude \"{0}\" because directory exclusions are not supported in the syncdrive", directoryExclusion.SyncPath);
                    }
                }
            }

            // In the case that exclusions were read from the file and not determined to be obsolute, 
            // just technically deleted, we want to proceed with HandleRemovedExclusions() and 
            // attempt rehydrating the affected already deleted files, if any, after the client start.
            if (unhandledRemovedExclusions.Count > 0)
            {
                // The handler gets the live unhandledRemovedExclusions set, not a copy, so rules
                // added to it before ClientStarted are handled too.
                serviceLocator.Events.ClientStarted.SubscribeOnce(fiber, _ =>
                {
                    HandleRemovedExclusions(unhandledRemovedExclusions);
                });
            }
        }

        private void ReportGlobalExclusionUsage()
        {
            StatisticException exception = null;

            // If Global Exclusions are used for the first time, register this statistic exception.
            // If Global Exclusions are not used at the moment, then also update the status.
            if (System.IO.File.Exists(serviceLocator.Paths.GlobalExclusionsPath))
            {
                if (!serviceLocator.Settings.AreGlobalExclusionsUsed)
                {
                    serviceLocator.Settings.AreGlobalExclusionsUsed = true;
                    exception = new StatisticException("Global Exclusions Used");
                }
            }
            else
            {
                if (serviceLocator.Settings.AreGlobalExclusionsUsed)
                {
                    serviceLocator.Settings.AreGlobalExclusionsUsed = false;
                    exception = new StatisticException("Global Exclusions No Longer Used");
                }
            }

            if (exception != null)
            {
                // The statistic is logged once, when the next sync session starts, not here.
                serviceLocator.Sync.SessionStarted.SubscribeOnProducerThreadOnce((_) => log.Error(exception.Message, exception));
            }
        }
        
        /// <summary>
        /// When the server updates the current exclusion set by new exclusions it calls here which runs the update.
        /// </summary>
        /// <param name="newExclusionSet">a new exclusion set to be integrated into the existingOne</param>
        /// <param name="removedExclusionSet">a list of removed exclusions, the ones that are missing in the new set</param>
        void UpdateAdminExclusions(IEnumerable<Exclusion> newExclusionSet, IEnumerable<Exclusion> removedExclusionSet)
        {
            // Only files in Added, Updated, Added_NeedsHash or Updated_Rehash are checked. The
            // alert text lists only FileTypeExclusion extensions joined by commas. Other rule
            // kinds can still trigger the alert but add nothing to its text.
            if (serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI && newExclusionSet.Any())
            {
                // On VDI machines it is possible that we have already downloaded all their content before applying admin exclusions.
                // In that case we need to display an alert.
                IEnumerable<SyncPath> syncPathsAffectedByCurrentSyncOperations =
                    serviceLocator.Cache.SyncDataCache.GetFilesBySyncState(
                            SyncState.Added, SyncState.Updated, SyncState.Added_NeedsHash, SyncState.Updated_Rehash)
                        .Where(f => newExclusionSet.Any(e => e.Excludes(f.SyncPath)))
                        .Select(f => f.SyncPath);
                if (
                    syncPathsAffectedByCurrentSyncOperations
                        .Any())
                {
                    var exclusions =
                        newExclusionSet?.OfType<FileTypeExclusion>()
                            .Select(e => e.Extension);
                    serviceLocator.Events.AlertMessage.Publish(new AlertMessage(AlertType.FileExcludedByPolicyChange,
                        string.Join(",", exclusions)));
                }
            }
            // This rebuilds from PolicyExclusionSet and FoldersToExcludeSet as they stand; the
            // message lists are used only for the alert, notifications and removal handling. The
            // rebuild comes first so that ExclusionAdded listeners and HandleRemovedExclusions
            // already see the new set.
            UpdateExclusionsDictionary();

            foreach (Exclusion exclusion in newExclusionSet)
            {
                serviceLocator.Exclude.ExclusionAdded.Publish(exclusion);
            }

            Exclusion[] removedExclusions = removedExclusionSet.ToArray();
            if (removedExclusions.Length != 0)
            {
                HandleRemovedExclusions(removedExclusions);
            }
        }
        
        /// <summary>
        /// When a new exclusion set is added, the existing exclusions need to be updated with the new inclusions.
        /// This is simply a union of the current dictionary of exclusions and the list of builtin, user and policy driven exclusions.
        /// </summary>
        internal void UpdateExclusionsDictionary()
        {
            // ToDictionary throws if two merged exclusions share an Id. The catch then leaves the
            // previous dictionary in place, so Excludes keeps answering with the old rules. Until
            // the first successful rebuild the field is null, and enumerating this set throws.
            try
            {
                // We have to merge the exclusions from all the sorts of exclusions into one "artificial" set.
                // As we search this list often, we'd rather do that now when the information is static, so that we don't
                // have to worry about concurrency issues or locks later when we're using the list several times a second.
                IEnumerable<Exclusion> unitedExclusions = UnionExclusions(
                    serviceLocator.Exclude.PolicyExclusionSet.Exclusions, builtInExclusions);
                // Each union keeps the earlier entry on an IsSame match. So policy rules win over
                // built-ins, built-ins over FoldersToExclude rules, and those over user rules. A
                // user rule that IsSame as a policy rule is absent from the merged set.
                unitedExclusions =
                    UnionExclusions(unitedExclusions, serviceLocator.Exclude.FoldersToExcludeSet.Exclusions);
                unitedExclusions = UnionExclusions(unitedExclusions, userExclusions);

                //determine the new state only after the dictionary was recalculated, so other threads can use the updated dictionary
                exclusions = unitedExclusions.ToDictionary(exclusion => exclusion.Id);
            }
            catch (Exception e)
            {
                // in case of an Exception, not update and don't break SyncClient
                log.Error("Error during updating the exclusion set.", e);
            }
        }

        /// <summary>
        /// Only entries of toBeMergedList are tested, so duplicates already inside sourceList stay.
        /// An entry is also dropped if it IsSame as one added earlier from the same toBeMergedList.
        /// The cost is one IsSame call per pair.
        /// </summary>
        private IEnumerable<Exclusion>  UnionExclusions(IEnumerable<Exclusion> sourceList, IEnumerable<Exclusion> toBeMergedList)
        {
            // As long as O(n^2) is acceptable. and it is because we don't have thousands of exclusions this too would be quite fast.
            List<Exclusion> mergedExclusion = new List<Exclusion>(sourceList);
            foreach (Exclusion toBeMerged in toBeMergedList)
            {
                bool notExistInUnitedSet = true;
                foreach (Exclusion united in mergedExclusion)
                {
                    if (united.IsSame(toBeMerged))
                    {
                        notExistInUnitedSet = false;
                        break;
                    }
                }
                if (notExistInUnitedSet)
                {
                    mergedExclusion.Add(toBeMerged);
                }
            }

            return mergedExclusion;
        }

        private Exclusion ConstructExclusion(ExclusionType exclusionType, string pattern, bool mandatory, int? idFromXml = null)
        {
            // Built-in (mandatory) rules always get a fresh negative id counting down from -1, and
            // any id stored for them is ignored. A user rule keeps the id read from the file. A
            // new user rule gets one more than the highest user id, or 0 when there are none.
            // Example: user ids 0, 2 and 5 give 6, and three built-ins created in turn get -1, -2
            // and -3.
            int id = mandatory ? GenerateNextBuiltInExclusionId() : idFromXml ?? GenerateNextUserExclusionId();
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
                    throw new DataAccessException(string.Format(
                        "Can't construct an exclusion for an unknown exclusion type: {0}", exclusionType));
            }
        }

        // Constructs the set of build in exclusions that shouldn't be affected by user actions
        private IEnumerable<Exclusion> ConstructPlatformIndependentBuiltInExclusions()
        {
            yield return new WhitespaceFilenameExclusion(serviceLocator, GenerateNextBuiltInExclusionId());

            yield return new FileTypeExclusion(serviceLocator, GenerateNextBuiltInExclusionId(), true, "part", true);

            yield return new FileTypeExclusion(serviceLocator, GenerateNextBuiltInExclusionId(), true, "synb", true);
        }

        /// <summary>
        /// Decrements from 0, so built-in ids are -1, -2 and so on, and stay unique even when
        /// called concurrently.
        /// </summary>
        protected int GenerateNextBuiltInExclusionId()
        {
            return Interlocked.Decrement(ref nextExclusionId);
        }

        private int GenerateNextUserExclusionId()
        {
            if (userExclusions == null || userExclusions.Count <= 0)
            {
                return 0;
            }

            return userExclusions.Select(e => e.Id).Max() + 1;
        }

        /// <summary>
        /// This method just checks if a SyncPath is excluded by any of the exclusions in the set.
        /// It is optimized for speed when used very often.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <returns>True, if the path is excluded, False otherwise</returns>
        public bool Excludes(SyncPath syncPath)
        {
            // No lock is used when this code is executed, and dictionary is replaced, and not modified.
            //
            // New exclusions that aren't in the exclusions dictionary when it comes to pass will logically
            // "not exist" by definition, because they didn't exist prior to the call. This is a standard model
            // pattern.
            // 
            // New exclusions that are loaded while executing this code will throw no exception,
            // as the dictionary being enumerated is never modified, only replaced.
            foreach (Exclusion exclusion in this)
            {
                if (exclusion.Excludes(syncPath))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks only the platform built-ins, not global, policy or user rules. Before StartState
        /// the list is empty and this returns false.
        /// </summary>
        public bool IsExcludedFromFilesystemEvents(SyncPath syncPath)
        {
            bool result = false;

            foreach (Exclusion excl in platformBuiltInExclusions)
            {
                if (excl.Excludes(syncPath))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// This version of the Excludes returns a list of rules.
        /// It's important to know if there are any rules at all which exclude the file, but generating the list of rules
        /// takes time, even if no one actually needs such list of exclusions.
        /// </summary>
        /// <param name="path">The path whose exclusion we want to know about.</param>
        /// <param name="rules">The matching rules that exclude the path.</param>
        /// <returns>True, if there are matching rules that exclude the path, False otherwise.</returns>
        public bool Excludes(string path, out IEnumerable<string> rules)
        {
            return Excludes(new SyncPath(path), out rules);
        }

        /// <summary>
        /// This version of the Excludes returns a list of rules.
        /// It's important to know if there are any rules at all which exclude the file, but generating the list of rules
        /// takes time, even if no one actually needs such list of exclusions.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <param name="rules">It will be set to the list of matching rules that exclude the path.</param>
        /// <returns>True, if there are matching rules that exclude the path, False otherwise.</returns>
        public bool Excludes(SyncPath syncPath, out IEnumerable<string> rules)
        {
            string[] foundRules = this.Where(e => e.Excludes(syncPath)).Select(e => e.ToString()).ToArray();
            rules = foundRules;
            return foundRules.Length > 0;
        }

        public bool Excludes(SyncPath syncPath, out IEnumerable<Exclusion> exclusions)
        {
            Exclusion[] foundExclusions = this.Where(e => e.Excludes(syncPath)).ToArray();
            exclusions = foundExclusions;
            return foundExclusions.Length > 0;
        }

        /// <summary>
        /// This version of the Excludes returns a list of rules, and too provides information about mandatory exclusions.
        /// It's important to know if there are any rules at all which exclude the file, but generating the list of rules
        /// takes time, even if no one actually needs such list of exclusions.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <param name="rules">It will be set to the list of matching rules that exclude the path.</param>
        /// <param name="mandatory">It will be set if the path is excluded, and one of its exclusions is mandatory.</param>
        /// <returns>True, if there are matching rules that exclude the path, False otherwise.</returns>
        public bool Excludes(SyncPath syncPath, out IEnumerable<string> rules, out bool mandatory)
        {
            Exclusion[] exclusions = this.Where(e => e.Excludes(syncPath)).ToArray();
            rules = exclusions.Select(e => e.ToString()).ToArray();
            mandatory = exclusions.Any(e => e.Mandatory);
            return exclusions.Length > 0;
        }

        /// <summary>
        /// This version of the Excludes returns a bool. That indicates
        /// whether the path is excluded implicitly only (i.e. due to being within an excluded folder)
        /// or explicitly (i.e. due to the entire folder being excluded).
        /// 
        /// This is done without returning the matching rules because
        /// generating the list of rules takes time even if such list of rules is not needed.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <param name="exactly">Indicates whether the path is excluded exactly
        /// TRUE if the path is excluded by a rule other than a folder exclusion, or by a folder exclusion of exactly this path.
        /// FALSE if the path is excluded only because it is within an excluded folder.
        /// NOTE! That is a very special flag to work around deficencies in the overall logic.
        /// </param>
        /// <returns>True if the path is excluded</returns>
        public bool Excludes(SyncPath syncPath, out bool exactly)
        {
            // Stops at the first non-folder rule with exactly = true. Folder rules set exactly
            // only when the rule's path equals syncPath, and these results are OR-ed. Example:
            // with a folder rule on C:\A, C:\A\B gives true with exactly false, and C:\A gives
            // true with exactly true.
            exactly = false;
            bool found = false;
            foreach (Exclusion exclusion in this.Where(e => e.Excludes(syncPath)))
            {
                DirectoryExclusion directoryExclusion = exclusion as DirectoryExclusion;
                if (directoryExclusion != null)
                {
                    exactly |= directoryExclusion.SyncPath == syncPath;
                }
                else
                {
                    exactly = true;
                    return true;
                }
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Determines if a path is excluded by any exclusion that allows deletion.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <param name="rules">It will be set to the list of matching rules that allow deletion.</param>
        /// <returns>True if the path is excluded by at least one exclusion that allows deletion, false otherwise</returns>
        public bool CanDeleteExactly(SyncPath syncPath, out IEnumerable<string> rules)
        {
            // A path that no rule excludes gives false here, while CanDelete gives true for it.
            string[] foundRules = this.Where(e => e.CanDelete && e.Excludes(syncPath)).Select(e => e.ToString()).ToArray();
            rules = foundRules;
            return foundRules.Length != 0;
        }

        /// <summary>
        /// Determines if a path can be deleted in the Backup set without contradicting any of the Exclusions.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want to know about.</param>
        /// <param name="rules">It will be set to the list of matching rules that forbid deletion.</param>
        /// <returns>True if the path is not excluded by any exclusion that forbids deletion</returns>
        public bool CanDelete(SyncPath syncPath, out IEnumerable<string> rules)
        {
            // It's important to know if there are any rules at all which exclude the file, but generating the list of rules
            // takes time, even if no one actually needs such list of exclusions.
            string[] foundRules = this.Where(e => !e.CanDelete && e.Excludes(syncPath)).Select(e => e.ToString()).ToArray();
            rules = foundRules;
            // A single matching rule whose CanDelete is false is enough to return false.
            return foundRules.Length == 0;
        }

        /// <summary>
        /// Checks whether the given path may be excluded with the given exclusion type.
        /// </summary>
        /// <param name="path">The path to be excluded.</param>
        /// <param name="exclusionType">The kind of exclusion to be created.</param>
        /// <returns>CanExcludePath.True if the exclusion is allowed, otherwise the reason why it isn't.</returns>
        public CanExcludePath CanExclude(string path, ExclusionType exclusionType)
        {
            SyncPath syncPath = new SyncPath(path);

            // Only a folder rule on exactly the default syncpoint is refused. File, type or name
            // rules for that path pass this check.
            if (exclusionType == ExclusionType.IndividualFolder && syncPath == serviceLocator.Settings.DefaultSyncPointLocation)
            {
                return CanExcludePath.DefaultSyncpointLocation;
            }

            // Applies to every exclusion type when users may not unmap: any path within a
            // FoldersToMap folder is refused.
            if (!serviceLocator.Settings.AllowUserToUnmap
                && serviceLocator.BackupFolderSet.FoldersToMap.Any(folder => syncPath.IsContainedWithin(folder)))
            {
                return CanExcludePath.WithinBackupFolder;
            }

            return CanExcludePath.True;
        }

        /// <summary>
        /// Adds a user exclusion for the given path.
        /// </summary>
        /// <param name="path">The path to be excluded.</param>
        /// <param name="exclusionType">The kind of exclusion to be created.</param>
        /// <returns>The added exclusion, or the already existing exclusion it duplicates.</returns>
        public Exclusion Add(string path, ExclusionType exclusionType)
        {
            Exclusion exclusion = null;
            bool added = false;

            // A refused path throws before anything changes. A CanExcludePath value not listed
            // throws ArgumentOutOfRangeException.
            switch (CanExclude(path, exclusionType))
            {
                case CanExcludePath.True:
                    break;
                case CanExcludePath.DefaultSyncpointLocation:
                    throw new CanNotExcludeDefaultSyncpointLocationException();
                case CanExcludePath.WithinBackupFolder:
                    throw new CanNotExcludeInFoldersToMapLocationException();
                default:
                    throw new ArgumentOutOfRangeException();
            }

            serviceLocator.IO.Fiber.LockAndRun("ExclusionSet adding Exclusion", () =>
            {
                // The duplicate check and the insert run in one IO-fiber action, against the
                // merged set that SaveUserExclusions refreshes. On a duplicate the existing rule
                // is returned and ExclusionAdded is not published.
                if (TryGetDuplicateExclusion(path, exclusionType, out exclusion))
                {
                    log.Warn($"Attempt to add duplicate exclusion of {path}, {exclusionType}. Duplicate: {exclusion}");
                    return;
                }

                exclusion = CreateExclusionByPath(path, exclusionType);
                userExclusions.Add(exclusion);
                SaveUserExclusions();
                added = true;
            });

            if (added)
            {
                serviceLocator.Exclude.ExclusionAdded.Publish(exclusion);
                log.Info($"Added exclusion: {exclusion}");
            }

            return exclusion;
        }

        private bool TryGetDuplicateExclusion(string path, ExclusionType exclusionType, out Exclusion exclusion)
        {
            var syncPath = new SyncPath(path);

            if (exclusionType == ExclusionType.Regex)
            {
                // Regex rules count as duplicates only on an identical pattern string. For other
                // kinds, any rule of the same type in the merged set that already excludes this
                // path counts, built-in and policy rules included. For example, adding a folder
                // inside an already excluded folder returns that folder's rule.
                exclusion = this.OfType<RegexExclusion>().FirstOrDefault(e => e.Pattern == path);
            }
            else
            {
                exclusion = this.FirstOrDefault(e => e.ExclusionType == exclusionType && e.Excludes(syncPath));
            }
            return exclusion != null;
        }

        private Exclusion CreateExclusionByPath(string path, ExclusionType exclusionType)
        {
            string pattern;
            switch (exclusionType)
            {
                case ExclusionType.FilesWithSameName:
                    // "C:\d\report.txt" gives "report.txt".
                    pattern = Path.GetFileName(path);
                    break;
                // GetExtension of "C:\d\report.txt" is ".txt", giving "txt". A path without an
                // extension gives "", and Substring(1) then throws ArgumentOutOfRangeException, so
                // the path must carry an extension.
                case ExclusionType.FilesOfSameType:
                    // remove the period from the path
                    pattern = System.IO.Path.GetExtension(path).Substring(1);
                    break;
                default:
                    pattern = path;
                    break;
            }

            return ConstructExclusion(exclusionType, pattern, false);

        }

        /// <summary>
        /// Removes the given ids only if every other rule in the merged set matches
        /// expectedRemainingExclusionIdsArg. Returns whether anything was removed.
        /// </summary>
        public bool RemoveExclusions(IEnumerable<int> exclusionIdsToRemoveArg, IEnumerable<int> expectedRemainingExclusionIdsArg)
        {
            HashSet<int> exclusionIdsToRemove = new HashSet<int>(exclusionIdsToRemoveArg);

            List<Exclusion> removedExclusions = new List<Exclusion>(exclusionIdsToRemove.Count);
            bool exclusionsRemoved = false;

            serviceLocator.IO.Fiber.LockAndRun("ExclusionSet.RemoveExclusions", () =>
            {
                HashSet<int> expectedRemainingExclusionIds = new HashSet<int>(expectedRemainingExclusionIdsArg);
                
                Dictionary<int, Exclusion> remainingExclusions = new Dictionary<int, Exclusion>(expectedRemainingExclusionIds.Count);
                foreach (Exclusion e in this)
                {
                    if (exclusionIdsToRemove.Contains(e.Id))
                    {
                        removedExclusions.Add(e);
                    }
                    else
                    {
                        remainingExclusions[e.Id] = e;
                    }
                }

                // double check that the exclusions haven't changed since the policy has been loaded
                if (!remainingExclusions.Keys.OrderBy(id => id).SequenceEqual(expectedRemainingExclusionIds.OrderBy(id => id)))
                {
                    // The ids left in the merged set (built-in, global, policy, FoldersToExclude
                    // and user alike) are compared with the expected ids, order ignored. Any
                    // difference aborts: nothing is saved or handled, and false is returned. Ids
                    // to remove that match no rule are ignored.
                    return;
                }
                
                userExclusions = userExclusions.Where(exclusion => !exclusionIdsToRemove.Contains(exclusion.Id)).ToList();
                // Removed rules enter the unhandled set before saving, so the file records them as
                // Deleted and StartState replays them if handling doesn't finish.
                foreach (Exclusion removedExclusion in removedExclusions)
                {
                    unhandledRemovedExclusions.Add(removedExclusion);
                }

                SaveUserExclusions();
                exclusionsRemoved = true;
                Thread.MemoryBarrier();
            });

            // Memory barrier again, as Added happens in a different fiber. Maybe it's redundant and unnesessary.
            Thread.MemoryBarrier();
            
            if (exclusionsRemoved)
            {
                HandleRemovedExclusions(removedExclusions);
            }

            return exclusionsRemoved;
        }

        /// <summary>
        /// Applies removals before additions in one IO-fiber action and saves once. Validation
        /// failures, successful adds and actual removals are returned separately.
        /// </summary>
        public UpdateExclusionsResult UpdateExclusions(
            IReadOnlyCollection<ExclusionToAdd> exclusionsToAdd,
            IReadOnlyCollection<Exclusion> exclusionsToRemove)
        {
            List<CantAddExclusionResult> cantAddExclusions = new List<CantAddExclusionResult>();
            // Validate exclusions to add
            List<ExclusionToAdd> validExclusionsToAdd = new List<ExclusionToAdd>(exclusionsToAdd.Count);
            foreach (var exclusionToAdd in exclusionsToAdd)
            {
                // Validation runs before any change. A refused entry goes to CantAddExclusions and
                // the rest of the batch still proceeds.
                CanExcludePath canExclude = CanExclude(exclusionToAdd.Path, exclusionToAdd.ExclusionType);
                if (canExclude == CanExcludePath.True)
                {
                    validExclusionsToAdd.Add(exclusionToAdd);
                }
                else
                {
                    cantAddExclusions.Add(new CantAddExclusionResult(exclusionToAdd.Path, exclusionToAdd.ExclusionType, canExclude));
                }
            }

            List<Exclusion> addedExclusions = new List<Exclusion>(validExclusionsToAdd.Count);
            List<Exclusion> removedExclusions = new List<Exclusion>(exclusionsToRemove.Count);

            // Since this is a share with them, we need to go to the same fiber where they're added and removed.
            // And this is where we run it
            serviceLocator.IO.Fiber.LockAndRun("ExclusionSet.UpdateExclusions", () =>
            {
                // Removal by id works on user rules only. Ids of other rules, or unknown ids, are
                // ignored and don't show up in RemovedExclusions. ToDictionary throws if two user
                // rules share an id.
                Dictionary<int, Exclusion> userExclusionsById = userExclusions.ToDictionary(e => e.Id);

                // Remove first
                foreach (var exclusion in exclusionsToRemove)
                {
                    if (userExclusionsById.Remove(exclusion.Id))
                    {
                        removedExclusions.Add(exclusion);
                    }
                }

                userExclusions = userExclusionsById.Values.ToList();

                // Add to unhandled removed set early, as we're going to save changes early
                foreach (Exclusion removedExclusion in removedExclusions)
                {
                    unhandledRemovedExclusions.Add(removedExclusion);
                }


                // Add
                StringBuilder duplicatesLog = new StringBuilder();
                foreach (var exclusion in validExclusionsToAdd)
                {
                    string path = exclusion.Path;
                    ExclusionType type = exclusion.ExclusionType;

                    Exclusion newExclusion;
                    // Duplicates are only logged. They appear neither in AddedExclusions nor in
                    // CantAddExclusions.
                    if (TryGetDuplicateExclusion(path, type, out newExclusion))
                    {
                        if (log.IsWarnEnabled)
                        {
                            duplicatesLog.Append($"\n\t{path}, {type}, duplicates {newExclusion}");
                        }
                    }
                    else
                    {
                        newExclusion = CreateExclusionByPath(path, type);
                        addedExclusions.Add(newExclusion);
                        userExclusions.Add(newExclusion);
                    }
                }
                if (log.IsWarnEnabled && duplicatesLog.Length > 0)
                {
                    log.Warn("Attempt to add duplicate exclusions:" + duplicatesLog);
                }

                SaveUserExclusions();
            });

            // Handling and publishing happen after the IO-fiber action. Removals are handled
            // before additions are announced.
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
                    log.Info("Added exclusion(s):" + string.Join(", ", addedExclusions));
                }
            }

            return new UpdateExclusionsResult(addedExclusions, removedExclusions, cantAddExclusions);
        }

        /// <summary>
        /// Handle changes resulting from removed exclusions
        /// See HandleRemovedFoldersExclusions and HandleRemovedFilesExclusions
        /// </summary>
        /// <param name="removedExclusions">The exclusions that were removed</param>
        internal void HandleRemovedExclusions(ICollection<Exclusion> removedExclusions)
        {
            // ExclusionsRemoved is published before any tracked state changes. Folders are then
            // handled before files, each in its own IO-fiber action.
            serviceLocator.Exclude.ExclusionsRemoved.Publish(removedExclusions);
            log.Info("Removed exclusion(s): " + string.Join(", ", removedExclusions));

            // Recreate previouslyignored folders that are now unexcluded
            HandleRemovedFoldersExclusions(removedExclusions);

            // By now the dictionary has already been rebuilt without the removed rules, so
            // !Excludes drops files that a remaining rule still excludes. Example: removing a
            // "tmp" type rule while a folder rule still covers C:\x leaves C:\x\a.tmp excluded and
            // untouched.
            TrackedFile[] unexcludedTrackedFiles = serviceLocator.Cache.SyncDataCache.AllTrackedFiles.Where(tf =>
                   removedExclusions.Any(e => e.Excludes(tf.SyncPath)) && !Excludes(tf.SyncPath)).ToArray();
            HandleRemovedFilesExclusions(removedExclusions, unexcludedTrackedFiles);
        }

        private void HandleRemovedFilesExclusions(ICollection<Exclusion> removedExclusions, ICollection<TrackedFile> unexcludedTrackedFilesToHandle)
        {
            List<TrackedFile> scheduledRetryTrackedFiles = new List<TrackedFile>();
            List<TrackedFile> unexcludedTrackedFiles = new List<TrackedFile>();
            // Since this is a share with them, we need to go to the same fiber where they're added and removed.
            // And this is where we run it
            serviceLocator.IO.Fiber.LockAndRun("ExclusionSet.HandleRemovedExclusions Files", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifer =>
                {
                    // The budget is checked before each file. Once more than one second has passed
                    // since this pass started, every remaining file is deferred to the retry list
                    // instead of processed. Example: if the second runs out after 3,000 of 10,000
                    // files, 7,000 are deferred.
                    DateTime startTime = serviceLocator.GetUtcNow();

                    foreach (TrackedFile tf in unexcludedTrackedFilesToHandle)
                    {
                        //if we have exceeded limit of time because file count is big, we will schedule the rest to execute late
                        if (serviceLocator.GetUtcNow() - startTime > MAX_IO_THREAD_BLOCK_TIME)
                        {
                            scheduledRetryTrackedFiles.Add(tf);
                            continue;
                        }
                        //avoid prior tracked files and refresh the trackfolder with the latest status if it's not avoided
                        TrackedFile currentTrackedFile = tf;
                        // Files for which TryRefresh returns false are skipped and are not
                        // retried.
                        if (syncDataCacheModifer.TryRefresh(ref currentTrackedFile))
                        {
                            try
                            {
                                unexcludedTrackedFiles.Add(UnexcludeFile(currentTrackedFile, syncDataCacheModifer));
                            }
                            catch (Exception e)
                            {
                                log.Error($"Failed to unexclude file: {tf.SyncPath}. Skipping, file will remain excluded.", e);
                            }
                        }
                    }

                    {
                        // Everything below is queued with PublishAfterCommit, so nothing is sent
                        // unless the modification commits. A file whose unexclude threw is in none
                        // of these lists.
                        TrackedFile[] filesToDownload = unexcludedTrackedFiles.Where(tf => tf.ShouldDownload).ToArray();
                        if (filesToDownload.Length != 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable,
                                new DownloadsAvailableMessage(Enumerable.Empty<TrackedFolder>(), filesToDownload));
                        }
                    }

                    {
                        TrackedFile[] filesToDelete = unexcludedTrackedFiles.Where(tf => tf.Active != ActiveState.True).ToArray();
                        if (filesToDelete.Length != 0)
                        {
                            syncDataCacheModifer.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable,
                                new TrackedFoldersAndFiles(Enumerable.Empty<TrackedFolder>(), filesToDelete));
                        }
                    }

                    foreach (TrackedFile tf in unexcludedTrackedFiles.Where(tf => tf.SyncState.IsAny(
                        SyncState.Added_NeedsHash,
                        SyncState.CheckIfUpdated,
                        SyncState.Updated_Rehash)))
                    {
                        syncDataCacheModifer.PublishAfterCommit(serviceLocator.IO.FileCreatedOrModified, tf);
                    }

                    foreach (TrackedFile tf in unexcludedTrackedFiles.Where(tf => tf.SyncState.IsAny(
                        SyncState.Added,
                        SyncState.Updated)))
                    {
                        syncDataCacheModifer.PublishAfterCommit(serviceLocator.IO.FileReadyForUpload, tf);
                    }

                    foreach (TrackedFile tf in unexcludedTrackedFiles)
                    {
                        // This logic will force the file to be scanned, which covers corner cases like:
                        // - User excludes entire folder structure
                        // - Creates a bunch of folders and files within 
                        // - Removes the exclusion
                        // In this situation, Sync Client will not be aware of those folders and files as they were
                        // excluded then resume normal tracking when the excluding exclusion is removed.  However,
                        // NOTICING the folder will cause a deep scan and add them to the system
                        syncDataCacheModifer.PublishAfterCommit(serviceLocator.OS.FileNoticed, tf.SyncPath);
                    }

                    // Finally, if any were unexcluded, alert any listeners (e.g. Sync Activity UI) that the
                    // excluded state has changed for those paths.
                    if (unexcludedTrackedFiles.Any())
                    {
                        syncDataCacheModifer.PublishAfterCommit(serviceLocator.Exclude.PathsExcludedStateChanged,
                            unexcludedTrackedFiles.Select(tf => tf.SyncPath).ToArray());
                    }
                });
            });

            //if there are remaning files to deal with, schedule them at later time
            if (scheduledRetryTrackedFiles.Count > 0)
            {
                log.Info($"{scheduledRetryTrackedFiles.Count} files remaining to handle deletion exclusions: {string.Join(", ", removedExclusions.Select(e => e.ToString()))}");
                // The retry reruns only the deferred files, one MAX_IO_THREAD_BLOCK_TIME later, on
                // this class's fiber. The unhandled set is cleared only after a pass that defers
                // nothing. If the client stops midway, the Deleted entries in the saved file make
                // StartState replay the whole removal.
                fiber.Schedule(() => HandleRemovedFilesExclusions(removedExclusions, scheduledRetryTrackedFiles), MAX_IO_THREAD_BLOCK_TIME);
            }
            else
            {
                //Since we are going to handle all the removed exclusions, reset the unhandled exclusions list and save user exclusions
                serviceLocator.IO.Fiber.LockAndRun("ExclusionSet.HandleRemovedExclusions remove deleted exclusions", () =>
                {
                    // removedExclusions can be the unhandledRemovedExclusions set itself, because
                    // the StartState replay passes that set in. It is copied first so that
                    // removing entries from that set never happens while the same set is being
                    // enumerated, which would throw.
                    foreach (Exclusion deletedEx in removedExclusions.ToArray())
                    {
                        unhandledRemovedExclusions.Remove(deletedEx);
                    }
                    // Saving drops the now-handled Deleted entries from the file and rebuilds the
                    // dictionary.
                    SaveUserExclusions();
                });
            }

        }

        private void HandleRemovedFoldersExclusions(ICollection<Exclusion> removedExclusions)
        {
            List<TrackedFolder> unexcludedTrackedFolders = new List<TrackedFolder>();
            // Since this is a share with them, we need to go to the same fiber where they're added and removed.
            // And this is where we run it
            serviceLocator.IO.Fiber.LockAndRun("ExclusionSet.HandleRemovedExclusions Folders",
                () =>
                {
                    serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifer =>
                    {
                        foreach (TrackedFolder tf in serviceLocator.Cache.SyncDataCache.AllTrackedFolders.Where(tf =>
                            removedExclusions.Any(e => e.Excludes(tf.SyncPath))).ToArray())
                        {
                            try
                            {
                                // A folder whose unexclude throws stays as it was and is left out
                                // of every event below.
                                unexcludedTrackedFolders.Add(UnexcludeFolder(tf, syncDataCacheModifer));
                            }
                            catch (Exception e)
                            {
                                log.Error($"Failed to unexclude folder: {tf.SyncPath}. Skipping, folder will remain excluded.", e);
                            }
                        }

                        {
                            TrackedFolder[] foldersToDownload = unexcludedTrackedFolders
                                .Where(tf => tf.SyncDirState == SyncDirState.AddedInCloud).ToArray();
                            if (foldersToDownload.Length != 0)
                            {
                                syncDataCacheModifer.PublishAfterCommit(serviceLocator.Download.DownloadsAvailable,
                                    new DownloadsAvailableMessage(foldersToDownload));
                            }
                        }

                        {
                            TrackedFolder[] foldersToDelete =
                                unexcludedTrackedFolders.Where(tf => tf.Active != ActiveState.True).ToArray();
                            if (foldersToDelete.Length != 0)
                            {
                                syncDataCacheModifer.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable,
                                    new TrackedFoldersAndFiles(foldersToDelete, Enumerable.Empty<TrackedFile>()));
                            }
                        }

                        foreach (TrackedFolder tf in unexcludedTrackedFolders.Where(tf => tf.SyncDirState == SyncDirState.Added))
                        {
                            syncDataCacheModifer.PublishAfterCommit(serviceLocator.IO.FolderCreated, tf);
                        }

                        foreach (TrackedFolder tf in unexcludedTrackedFolders)
                        {
                            // If for any reason something exists into a particular folder that was excluded, this step
                            // will cause Sync Client to scan the folder and add those entries.  We need to call this so
                            // that folder contents will get added as folder move to a Added state.
                            syncDataCacheModifer.PublishAfterCommit(serviceLocator.OS.FolderNoticed, new FolderNoticed(tf.SyncPath, ScanType.Shallow));
                        }

                        // Finally, if any were unexcluded, alert any listeners (e.g. Sync Activity UI) that the
                        // excluded state has changed for those paths.
                        if (unexcludedTrackedFolders.Any())
                        {
                            syncDataCacheModifer.PublishAfterCommit(serviceLocator.Exclude.PathsExcludedStateChanged,
                                unexcludedTrackedFolders.Select(tf => tf.SyncPath).ToArray());
                        }
                    });
                });
        }

        /// <summary>
        /// Writes active user rules as Default and removed-but-unhandled rules as Deleted, then
        /// rebuilds the merged dictionary. Any change to userExclusions is seen by Excludes and the
        /// duplicate checks only after this call. Every caller shown runs it inside
        /// IO.Fiber.LockAndRun.
        /// </summary>
        private void SaveUserExclusions()
        {
            List<Serialized.Exclusion> serializedExclusions = new List<Serialized.Exclusion>(userExclusions.Count + unhandledRemovedExclusions.Count);
            serializedExclusions.AddRange(userExclusions.Select(exclusion => exclusion.ToSerialized()));
            serializedExclusions.AddRange(unhandledRemovedExclusions.Select(exclusion => {
                Serialized.Exclusion serializedDeletedExclusion = exclusion.ToSerialized();
                serializedDeletedExclusion.ExclusionState = Serialized.Exclusion.State.Deleted;
                return serializedDeletedExclusion;
            }));

            userExclusionsPersistedState.Save(stream =>
            {
                exclusionSerializer.Serialize(stream, serializedExclusions.ToArray());
            });
            UpdateExclusionsDictionary();
        }

        private TrackedFolder UnexcludeFolder(
            TrackedFolder trackedFolder,
            ISyncDataCacheModifier syncDataCacheModifier)
        {
            // Only folders stopped for Excluded or DefaultSyncpointLocation are changed. Others
            // are returned as they are, but the caller still runs its download, delete and noticed
            // steps on them.
            if (!trackedFolder.CantChangeDirReason.IsAny(
                CantChangeDirReason.Excluded,
                CantChangeDirReason.DefaultSyncpointLocation))
            {
                return trackedFolder;
            }

            // Unexclude the directory, but note that currently tracked folders are either CantCreate or CantFind at this point,
            // because SyncClient won't dig down the directory tree if one of the folders was stopped being tracked because of exclusions. If this invariant 
            // changes, this needs to be reanalysed
            switch (trackedFolder.SyncDirState)
            {
                case SyncDirState.CantCreate:
                    // The CacheStateTransitioner will transition this folder as appropriate.
                    return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.NeedsCheck));

                case SyncDirState.CantDelete:
                    // The CacheStateTransitioner will transition this folder as appropriate.
                    return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Active));

                case SyncDirState.CantSyncWithCloud:
                    // A CantSyncWithCloud folder is one that had a conflicting case with the cloud.  That said, we'll still want to register those as
                    // unexcluded.  If it existed in the cloud, it gets downloaded. If it doesn't, it gets uploaded.
                    //
                    // Exception:  If the folder was created locally and COULD NOT create locally, then reenable creation by setting the SyncDirState to NeedsCheck.
                    //   If it happens to still exist, it will be reset to Active anyway.   If the folder was created locally only (CloudFolderId == null) 
                    //   and we find that the folder doesn't exist, CheckFolder will upload automatically in the right case (which has to be due to failed enqueue) or set the state to appropriate
                    //   CantReason
                    if (trackedFolder.CloudFolderId == null)
                    {
                        return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Added));
                    }
                    else if (serviceLocator.IO.FileSystemAdapter.GetDirectory(trackedFolder.SyncPath).Exists)
                    {
                        return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.Active));
                    }
                    else
                    {
                        return syncDataCacheModifier.UpdateRecord(trackedFolder.SetSyncDirState(SyncDirState.NeedsCheck));
                    }
            }

            // States other than CantCreate, CantDelete and CantSyncWithCloud are left unchanged.
            return trackedFolder;
        }

        /// <summary>
        /// Logic to trigger the changes to the db and state in response to a file being unexcluded
        /// </summary>
        /// <param name="trackedFileToUnexclude">tracked file which was previously excluded</param>
        /// <param name="syncDataCacheModifier">the object through which to modify the state of the cache</param>
        /// <returns>the updated tracked file</returns>
        private TrackedFile UnexcludeFile(
            TrackedFile trackedFileToUnexclude,
            ISyncDataCacheModifier syncDataCacheModifier)
        {
            // Checked again here because deferred batches run later and the rules may have changed
            // since the files were selected. A file still excluded is returned unchanged.
            TrackedFile trackedFile = trackedFileToUnexclude;
            // If the file is still excluded, skip.
            if (Excludes(trackedFile.SyncPath))
            {
                return trackedFile;
            }
            
            IFileAdapter file = null;

            // Scenario:  
            //   1) File excluded.
            //   2) Attempt to sync, but can't due to exclusion.
            //   3) File un-excluded
            //   4) If we don't transition the state, the file is left in a CantDownload state.
            if ((trackedFile.SyncState == SyncState.CanNotDownload)
                && (trackedFile.CantChangeReason == CantChangeReason.Excluded))
            {
                file = serviceLocator.IO.FileSystemAdapter.GetFile(trackedFile.SyncPath);
                bool fileEixsts = false;
                bool fileExistsExecuted = false;

                try
                {
                    fileEixsts = file.Exists;
                    fileExistsExecuted = true;
                }
                catch (Exception e)
                {
                    // Same as Download.cs, we will catch exception which file exists, and log error.
                    CantChangeReason reason =
                       serviceLocator.Download.DownloadStrategy.HandleExceptionWhenVerifyFileNameOrExistance(
                           trackedFile.SyncPath, e);
                    // A failure reading Exists keeps the file CanNotDownload. Its reason is
                    // replaced by whatever the download strategy maps the exception to, instead of
                    // Excluded.
                    if (reason == CantChangeReason.Unanticipated)
                    {
                        serviceLocator.Download.ErrorLog.WarnFormat("Unanticipated error occurs when try to unexclude file and check file.Exists: {0}", trackedFile.SyncPath);
                    }
                    trackedFile =
                       syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.CanNotDownload, reason,
                           serviceLocator.GetUtcNow()));
                }

                if (fileExistsExecuted)
                {
                    // Present on disk and in cache: hash as new when there is no cloud version,
                    // otherwise check for changes, refreshing length and write time. In any other
                    // case the file becomes AddedInCloud with the local hash, length, time and
                    // file id cleared.
                    if (fileEixsts && file.ExistsInCache)
                    {
                        trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(
                                trackedFile.CloudVersionId == null
                                    ? SyncState.Added_NeedsHash
                                    : SyncState.CheckIfUpdated)
                            .SetLength(file.Length)
                            .SetLastWriteTimeUtc(file.LastWriteTimeUtc));
                    }
                    else
                    {
                        trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.Set(
                            syncState: SyncState.AddedInCloud,
                            cantChangeReason: (CantChangeReason?)null,
                            localHash: (Sha256Hash?)null,
                            length: (long?)null,
                            lastFileUpdatedTime: (DateTime?)null,
                            localFileId: (long?)null));
                    }
                }
            }

            // If the file can't delete because it was excluded, make it safe to delete.
            else if ((trackedFile.SyncState == SyncState.CantDelete) 
                    && (trackedFile.CantChangeReason == CantChangeReason.Excluded))
            {
                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState(SyncState.Deleted));
            }
            // If the file can't upload because it was excluded, retry upload.
            else if ((trackedFile.SyncState == SyncState.CantUpload)
                    && (trackedFile.CantChangeReason == CantChangeReason.Excluded))
            {
                // No cloud file id means it was never uploaded, so it is hashed as new. Otherwise
                // it is rehashed as an update.
                trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetSyncState((trackedFile.CloudFileId == null)
                    ? SyncState.Added_NeedsHash
                    : SyncState.Updated_Rehash));

            }

            // In the case that the file being unexcluded is relevant to drive
            if (trackedFile.SyncPath.IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath))
            {
                // file is null here unless the CanNotDownload branch ran.
                trackedFile = serviceLocator.Drive.DriveHandler.HandleFileUnexcluded(syncDataCacheModifier, trackedFile, file);
            }

            return trackedFile;
        }

        #region Required implementation of IEnumerable
        public IEnumerator<Exclusion> GetEnumerator()
        {
            return exclusions.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return exclusions.Values.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// An assert method to assure a SyncPath isn't excluded from syncing.
        /// </summary>
        /// <param name="syncPath">The SyncPath whose exclusion we want asserted</param>
        /// <exception cref="PathExcludedException">When the SyncPath is excluded</exception>
        public void AssertNotExcluded(SyncPath syncPath)
        {
            Exclusion[] exclusions = this.exclusions.Values.Where(e => e.Excludes(syncPath)).ToArray();
            if (exclusions.Length != 0)
            {
                throw new PathExcludedException(syncPath, exclusions);
            }
        }

        /// <summary>
        /// Given a syncPath, check if the path shouldn't be excluded.
        /// </summary>
        /// <param name="syncPath">The syncpath that is supposedly being excluded.</param>
        /// <returns>A CanIncludePath describing whether the path can be included, and why not if it can't.</returns>
        public CanIncludePath CanInclude(SyncPath syncPath)
        {
            var mandatoryExclusions = new List<Exclusion>();
            var optionalExclusions = new List<Exclusion>();

            // Returns at the first mandatory match, or at the first folder rule that covers
            // syncPath from an ancestor; which comes first depends on dictionary order. Here
            // mandatoryExclusions collects the matching non-mandatory rules and optionalExclusions
            // collects every rule that doesn't match. Both go into a CanInclude result.
            foreach (var exclusion in this)
            {
                if (exclusion.Excludes(syncPath))
                {
                    if (exclusion.Mandatory)
                    {
                        // Mandatory exclusion cannot ever be unexcluded (i.e. included)
                        return new CanIncludePath(CanIncludePath.CanNotIncludeReason.ExcludedByAdminPolicy, exclusion);
                    }
                    
                    var directoryExclusion = exclusion as DirectoryExclusion;
                    if (directoryExclusion != null)
                    {
                        if (directoryExclusion.SyncPath != syncPath)
                        {
                            // not exact match - the user didn't exclude this folder directly,
                            // but by excluding some folder that contains this folder in its subtree.
                            return new CanIncludePath(CanIncludePath.CanNotIncludeReason.InsideExcludedFolder, exclusion, directoryExclusion.SyncPath.CalculateOriginalPath());
                        }
                    }

                    mandatoryExclusions.Add(exclusion);
                }
                else
                {
                    optionalExclusions.Add(exclusion);
                }
            }

            return new CanIncludePath(
                CanIncludePath.CanNotIncludeReason.CanInclude,
                    mandatoryExclusions, optionalExclusions);
        }

        protected abstract IEnumerable<Exclusion> ConstructPlatformSpecificBuiltInExclusions();
    }
   
}
