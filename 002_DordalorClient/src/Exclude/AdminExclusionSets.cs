using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Exclusions an administrator sets, which the user cannot remove. StartState takes the
    /// current ones; Update takes them again and publishes what was added and removed, which the
    /// exclusion set applies on the IO fiber. Their ids count down from IdBase, apart from the
    /// built-in exclusions' negative ids and the users' own.
    /// </summary>
    public abstract class AdminExclusionSet<TExclusion> : IAdminExclusionSet<TExclusion>, IInitializable
        where TExclusion : Exclusion
    {
        private readonly object sync = new object();
        private List<TExclusion> exclusions = new List<TExclusion>();
        private int nextId;
        protected ServiceLocator serviceLocator;
        protected IFiber fiber;

        public IEnumerable<TExclusion> Exclusions
        {
            get
            {
                lock (this.sync)
                {
                    // A copy, so callers can enumerate without holding the lock.
                    return this.exclusions.ToArray();
                }
            }
        }

        protected abstract int IdBase { get; }

        protected abstract IChannel<AdminExclusionsUpdatedMessage> UpdatedChannel { get; }

        /// <summary>The patterns (extensions, folder paths) the administrator sets now.</summary>
        protected abstract IEnumerable<string> ReadPatterns();

        protected abstract TExclusion Construct(int id, string pattern);

        protected abstract string PatternOf(TExclusion exclusion);

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            // Ids count down from IdBase, so policy ids are -1000000, -1000001 and on, and folder
            // ids start at -2000000. An id is never handed out twice.
            this.nextId = this.IdBase;
        }

        public virtual void StartState()
        {
            lock (this.sync)
            {
                // Distinct turns duplicate patterns into one exclusion.
                this.exclusions = this.ReadPatterns().Distinct().Select(p => this.Construct(this.nextId--, p)).ToList();
            }
        }

        public void Update()
        {
            List<TExclusion> added;
            List<TExclusion> removed;
            lock (this.sync)
            {
                var patterns = this.ReadPatterns().Distinct().ToList();
                // Patterns are compared with ordinal, case-sensitive equality, so a change of case
                // only means one removal and one addition.
                removed = this.exclusions.Where(e => !patterns.Contains(this.PatternOf(e))).ToList();
                var kept = this.exclusions.Except(removed).ToList();
                // Kept exclusions keep their ids and new ones take fresh ids. Current {tmp, log}
                // with read {log, bak} removes tmp, keeps log and adds bak.
                added = patterns.Where(p => kept.All(e => this.PatternOf(e) != p))
                                .Select(p => this.Construct(this.nextId--, p))
                                .ToList();
                this.exclusions = kept.Concat(added).ToList();
            }
            // Nothing is published when the patterns did not change.
            if (added.Count > 0 || removed.Count > 0)
            {
                this.UpdatedChannel.Publish(new AdminExclusionsUpdatedMessage(added, removed));
            }
        }
    }

    /// <summary>The file types the company policy excludes, while its file exclusion policy is on.</summary>
    public class PolicyExclusionSet : AdminExclusionSet<Exclusion>
    {
        protected override int IdBase => -1000000;

        protected override IChannel<AdminExclusionsUpdatedMessage> UpdatedChannel => this.serviceLocator.Exclude.PolicyExclusionUpdated;

        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);
            // Runs on this set's fiber. The lock in Update guards against StartState running on
            // another thread.
            serviceLocator.Events.CompanyPolicyUpdated.Subscribe(this.fiber, _ => this.Update());
        }

        public override void StartState()
        {
            base.StartState();
            // Published after the first read even when it gave no patterns.
            this.serviceLocator.Exclude.PolicyExclusionsReady.Publish(null);
        }

        protected override IEnumerable<string> ReadPatterns()
        {
            // With no policy, or its exclusions turned off, no patterns are returned, so Update
            // removes every policy exclusion added before.
            if (this.serviceLocator.Sync.Session.TryGetCompanyPolicy(out var policy)
                && policy.FileExclusionPolicy == FileExclusionPolicy.Enabled)
            {
                return policy.FileExclusions;
            }
            return Enumerable.Empty<string>();
        }

        protected override Exclusion Construct(int id, string pattern) =>
            new FileTypeExclusion(this.serviceLocator, id, true, pattern);

        /// <summary>
        /// The cast holds because Construct makes only FileTypeExclusion.
        /// </summary>
        protected override string PatternOf(Exclusion exclusion) => ((FileTypeExclusion)exclusion).Extension;
    }

    /// <summary>The folders the machine's FoldersToExclude setting names.</summary>
    public class FoldersToExcludeSet : AdminExclusionSet<DirectoryExclusion>
    {
        protected override int IdBase => -2000000;

        /// <summary>A changed computer policy may have changed the setting.</summary>
        public override void Initialize(ServiceLocator serviceLocator)
        {
            base.Initialize(serviceLocator);
            serviceLocator.Events.SystemSettingsChanged.Subscribe(this.fiber, args =>
            {
                // Only a change to the computer-wide policy area can change the setting.
                if (args.PolicyType == SystemSettingsPolicyType.Computer && args.Area == "Policy")
                {
                    this.Update();
                }
            });
        }

        protected override IChannel<AdminExclusionsUpdatedMessage> UpdatedChannel => this.serviceLocator.Exclude.FoldersToExcludeUpdated;

        protected override IEnumerable<string> ReadPatterns() =>
            this.serviceLocator.Settings.RegistrySettings.FoldersToExclude.Select(f => this.serviceLocator.Platform.ExpandVariables(f));

        protected override DirectoryExclusion Construct(int id, string pattern) =>
            new DirectoryExclusion(this.serviceLocator, id, true, pattern);

        protected override string PatternOf(DirectoryExclusion exclusion) => exclusion.Path;
    }
}
