namespace Dordalor.Client.Sync
{
    public static class CanLockFileExtensions
    {
        /// <summary>
        /// Includes locks held by the current device, unlike IsLockedBySomeoneElse.
        /// </summary>
        public static bool IsLockedByAnyone(this CanChangeFileLock canLockFile)
        {
            return canLockFile.IsAny(
                CanChangeFileLock.LockedByCurrentDevice, CanChangeFileLock.LockedByOtherDevice, 
                CanChangeFileLock.LockedByOfficeOnline, CanChangeFileLock.LockedByOtherApplication,
                CanChangeFileLock.LockedElsewhere);
        }

        /// <summary>
        /// Identical to IsLockedByAnyone apart from leaving out LockedByCurrentDevice.
        /// </summary>
        public static bool IsLockedBySomeoneElse(this CanChangeFileLock canLockFile)
        {
            return canLockFile.IsAny(
                CanChangeFileLock.LockedByOtherDevice, 
                CanChangeFileLock.LockedByOfficeOnline, CanChangeFileLock.LockedByOtherApplication,
                CanChangeFileLock.LockedElsewhere);
        }

        /// <summary>
        ///     Determines if the Unlock file menu should be visible.
        /// </summary>
        /// <param name="canChangeFileLock">The can change file lock.</param>
        /// <returns><c>true</c> if this instance is unlock file icon menu visible; otherwise, <c>false</c>.</returns>
        public static bool IsUnlockFileMenuVisible(this CanChangeFileLock canChangeFileLock)
        {
            // Also shown for files that are not synced yet, besides the case where the lock can be
            // changed.
            return canChangeFileLock.IsAny(CanChangeFileLock.True, CanChangeFileLock.FileNotSynced);
        }
    }
}
