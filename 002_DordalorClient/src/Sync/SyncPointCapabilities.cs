using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// What a sync point allows: where it may be mapped, and whether downloads need confirming,
    /// moves, renames and file locks are enabled.
    /// </summary>
    public class SyncPointCapabilities
    {
        /// <summary>
        /// Stores the values exactly as given. Every property is get-only, so an instance never
        /// changes after construction.
        /// </summary>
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

        /// <summary>
        /// A missing stored element reads back with every flag false.
        /// </summary>
        public SyncPointCapabilities(Serialized.SyncPointCapabilities capabilities)
        {
            // When capabilities is null, MappingType keeps default(SyncpointMappingType) and every
            // flag keeps false.
            if (capabilities != null)
            {
                MappingType = capabilities.MappingType;
                ConfirmDownload = capabilities.ConfirmDownload;
                MovesEnabled = capabilities.MovesEnabled;
                RenamesEnabled = capabilities.RenamesEnabled;
                FileLockingEnabled = capabilities.FileLockingEnabled;
                IsESLEnabled = capabilities.IsESLEnabled;
            }
        }

        public SyncpointMappingType MappingType { get; }
        public bool ConfirmDownload { get; }
        public bool MovesEnabled { get; }
        public bool RenamesEnabled { get; }
        public bool FileLockingEnabled { get; }
        public bool IsESLEnabled { get; }

        /// <summary>
        /// Each call builds a new serialized object. Passing it to the constructor above gives back
        /// the same six values.
        /// </summary>
        public Serialized.SyncPointCapabilities ToSerialized()
        {
            return new Serialized.SyncPointCapabilities
            {
                MappingType = MappingType,
                ConfirmDownload = ConfirmDownload,
                MovesEnabled = MovesEnabled,
                RenamesEnabled = RenamesEnabled,
                FileLockingEnabled = FileLockingEnabled,
                IsESLEnabled = IsESLEnabled
            };
        }
    }
}
