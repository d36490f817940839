using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Whether a path may be included again, and if not, the exclusion that prevents it.
    /// </summary>
    public class CanIncludePath
    {
        public enum CanNotIncludeReason
        {
            CanInclude,
            ExcludedByAdminPolicy,
            InsideExcludedFolder
        }

        /// <summary>
        /// The path may be included: applied are the exclusions that match it now, remaining the
        /// others.
        /// </summary>
        public CanIncludePath(CanNotIncludeReason reason, IEnumerable<Exclusion> appliedExclusions, IEnumerable<Exclusion> remainingExclusions)
        {
            Reason = reason;
            AppliedExclusions = appliedExclusions.ToList();
            RemainingExclusions = remainingExclusions.ToList();
        }

        public CanIncludePath(CanNotIncludeReason reason, Exclusion preventIncludeExclusion, string excludedParentPath = null)
        {
            Reason = reason;
            PreventIncludeExclusion = preventIncludeExclusion;
            ExcludedParentPath = excludedParentPath;
            AppliedExclusions = new[] { preventIncludeExclusion };
            RemainingExclusions = new Exclusion[0];
        }

        public CanNotIncludeReason Reason { get; }

        public IReadOnlyCollection<Exclusion> AppliedExclusions { get; }

        public IReadOnlyCollection<Exclusion> RemainingExclusions { get; }

        public Exclusion PreventIncludeExclusion { get; }

        /// <summary>
        /// The excluded folder the path lies in, when that is the reason.
        /// </summary>
        public string ExcludedParentPath { get; }
    }
}
