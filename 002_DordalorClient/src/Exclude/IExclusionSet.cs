using System.Collections.Generic;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Every exclusion in force, built in, set by the administrator or by the user, and the
    /// questions the engine asks of them.
    /// </summary>
    public interface IExclusionSet : IEnumerable<Exclusion>
    {
        void StartState();

        /// <summary>
        /// The overloads of Excludes ask one question and differ in the detail they return through
        /// their out parameters.
        /// </summary>
        bool Excludes(SyncPath syncPath, bool isDirectory);

        bool Excludes(string path, bool isDirectory, out IEnumerable<string> rules);

        bool Excludes(SyncPath syncPath, bool isDirectory, out IEnumerable<string> rules);

        bool Excludes(SyncPath syncPath, bool isDirectory, out IEnumerable<Exclusion> exclusions);

        bool Excludes(SyncPath syncPath, bool isDirectory, out IEnumerable<string> rules, out bool mandatory);

        bool Excludes(SyncPath syncPath, bool isDirectory, out bool exactly);

        bool IsExcludedFromFilesystemEvents(SyncPath syncPath);

        bool CanDeleteFileExactly(SyncPath syncPath, out IEnumerable<string> rules);

        bool CanDelete(SyncPath syncPath, out IEnumerable<string> rules);

        CanExcludePath CanExclude(string path, ExclusionType exclusionType);

        Exclusion Add(string path, ExclusionType exclusionType);

        bool RemoveExclusions(IEnumerable<int> exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds);

        /// <summary>
        /// Adds and removes in one call, with the result type declared in ExclusionSetBase.
        /// </summary>
        ExclusionSetBase.UpdateExclusionsResult UpdateExclusions(
            IReadOnlyCollection<ExclusionSetBase.ExclusionToAdd> exclusionsToAdd,
            IReadOnlyCollection<Exclusion> exclusionsToRemove);

        void AssertNotExcluded(SyncPath syncPath, bool isDirectory);

        CanIncludePath CanInclude(SyncPath syncPath, bool isDirectory = false);

        bool CheckDirectoryForExcludedFiles(SyncPath syncPath);
    }
}
