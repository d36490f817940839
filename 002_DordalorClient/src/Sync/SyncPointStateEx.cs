namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Groups the sync point states: mapped on the local disk or in the drive, explicitly or
    /// implicitly (through a mapped parent).
    /// </summary>
    public static class SyncPointStateEx
    {
        /// <summary>
        /// Explicitly mapped, locally or in the drive.
        /// </summary>
        public static bool IsMapped(this SyncPointState state)
        {
            return state == SyncPointState.MappedLocally || state == SyncPointState.MappedInDrive;
        }

        public static bool IsMappedImplicitly(this SyncPointState state)
        {
            return state == SyncPointState.ImplicitlyMappedLocally || state == SyncPointState.ImplicitlyMappedInDrive;
        }

        public static bool IsMappedOrImplicitlyMapped(this SyncPointState state)
        {
            return state.IsMapped() || state.IsMappedImplicitly();
        }

        public static bool IsLocal(this SyncPointState state)
        {
            return state == SyncPointState.MappedLocally || state == SyncPointState.ImplicitlyMappedLocally;
        }

        public static bool IsDrive(this SyncPointState state)
        {
            return state == SyncPointState.MappedInDrive || state == SyncPointState.ImplicitlyMappedInDrive;
        }
    }
}
