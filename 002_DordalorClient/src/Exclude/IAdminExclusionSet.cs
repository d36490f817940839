/*
 * A covariant exclusion set: a set of a derived exclusion type also serves as a set of Exclusion.
 */
using System.Collections.Generic;

namespace Dordalor.Client.Exclude
{
    public interface IAdminExclusionSet<out TExclusion>
        where TExclusion : Exclusion
    {
        IEnumerable<TExclusion> Exclusions { get; }

        void StartState();

        void Update();
    }
}
