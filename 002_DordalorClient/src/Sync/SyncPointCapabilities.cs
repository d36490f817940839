using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// What a sync point allows: where it may be mapped, and whether downloads need confirming,
    /// moves, renames and file locks are enabled.
    /// </summary>
    public class SyncPointCapabilities
    {
        public SyncPointCapabilities(SyncpointMappingType mappingType, bool confirmDownload, bool movesEnabled,
            bool renamesEnabled, bool fileLockingEnabled, bool isESLEnabled)
        {
            MappingType = mappingType;
            ConfirmDownload = confirmDownload;
            MovesEnabled = movesEnabled;
            RenamesEnabled = renamesEnabled;
            FileLockingEnabled = fileLockingEnabled;
            IsESLEnabled = isESLEnabled;
        }

        public SyncpointMappingType MappingType { get; }
        public bool ConfirmDownload { get; }
        public bool MovesEnabled { get; }
        public bool RenamesEnabled { get; }
        public bool FileLockingEnabled { get; }
        public bool IsESLEnabled { get; }
    }
}
