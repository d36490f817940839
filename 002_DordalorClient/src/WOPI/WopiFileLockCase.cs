namespace Dordalor.Client.WOPI
{
  /// <summary>
  /// Unlocked is 0, so a default-initialized value means the file is not locked in WOPI.
  /// </summary>
  public enum WopiFileLockCase
  {
    /// <summary>
    /// In this context, the file is "Unlocked" if the file is not locked in WOPI.
    /// </summary>
    Unlocked = 0,

    /// <summary>
    /// In this context, the file is "LockedInOfficeOnline" if the file was already locked in WOPI when
    /// the user issued the "Open in Office Online" command, as opposed to it being locked by 
    /// the CloudController during this "Open in Office Online" command.
    /// </summary>
    AlreadyLockedInOfficeOnline,

    /// <summary>
    /// In this context, the file ']s "LockByOwner" if the Dordalor Desktop App locked the file on behalf of the owner.
    /// </summary>
    LockOwnerUnlockAndOpen,

    /// <summary>
    /// In this context, the file is "LockByOwnerViewOnly" if the Desktop App locked the file on behalf of the owner
    /// but ended up not allowing write access by the owner(?).
    /// </summary>
    LockOwnerViewOnly,

    /// <summary>
    /// In this context, the file is "LockByNonOwnerViewOnly" if the user issuing the command is not the owner
    /// and the file could not be unlocked.
    /// </summary>
    NonLockOwnerViewOnly
  }
}
