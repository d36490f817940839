/*
 * Gathers the exclusion channels and the three exclusion sets in one place. Each channel property
 * starts as a NamedChannel named "Exclude." plus the property name, and its setter lets it be
 * replaced. The set properties have no default and stay null until assigned. Objects hands out the
 * three sets one by one in a fixed order.
 */
using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// The exclusion parts: the user's exclusion set, the two sets the company administers, and the
    /// channels that tell of exclusions added, removed and of paths whose excluded state changed.
    /// </summary>
    public class ExclusionLocator
    {
        public IChannel<Exclusion> ExclusionAdded { get; set; } = new NamedChannel<Exclusion>("Exclude.ExclusionAdded");
        /// <summary>
        /// Removals travel as one batch per message, while additions above go one exclusion at a
        /// time.
        /// </summary>
        public IChannel<IEnumerable<Exclusion>> ExclusionsRemoved { get; set; } = new NamedChannel<IEnumerable<Exclusion>>("Exclude.ExclusionsRemoved");
        public IChannel<IEnumerable<SyncPath>> PathsExcludedStateChanged { get; set; } = new NamedChannel<IEnumerable<SyncPath>>("Exclude.PathsExcludedStateChanged");
        public IChannel<object> ExclusionsReady { get; set; } = new NamedChannel<object>("Exclude.ExclusionsReady");
        public IChannel<object> PolicyExclusionsReady { get; set; } = new NamedChannel<object>("Exclude.PolicyExclusionsReady");
        public IChannel<AdminExclusionsUpdatedMessage> PolicyExclusionUpdated { get; set; } = new NamedChannel<AdminExclusionsUpdatedMessage>("Exclude.PolicyExclusionUpdated");
        public IChannel<AdminExclusionsUpdatedMessage> FoldersToExcludeUpdated { get; set; } = new NamedChannel<AdminExclusionsUpdatedMessage>("Exclude.FoldersToExcludeUpdated");
        public IChannel<FolderExclusionMessage> FolderExclusionMessage { get; set; } = new NamedChannel<FolderExclusionMessage>("Exclude.FolderExclusionMessage");
        public IChannel<FileExclusionMessage> FileExclusionMessage { get; set; } = new NamedChannel<FileExclusionMessage>("Exclude.FileExclusionMessage");

        /// <summary>
        /// The user's set; null until something assigns it.
        /// </summary>
        public IExclusionSet ExclusionSet { get; set; }

        /// <summary>
        /// Exclusions the company policy sets.
        /// </summary>
        public IAdminExclusionSet<Exclusion> PolicyExclusionSet { get; set; }

        /// <summary>
        /// Folders the administrator excludes.
        /// </summary>
        public IAdminExclusionSet<DirectoryExclusion> FoldersToExcludeSet { get; set; }

        /// <summary>
        /// An iterator, so the properties are read when the sequence is enumerated, not when
        /// Objects is fetched: a set assigned in between is the one returned, and a set still
        /// unassigned comes out as null.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return ExclusionSet;
                yield return PolicyExclusionSet;
                yield return FoldersToExcludeSet;
            }
        }
    }
}
