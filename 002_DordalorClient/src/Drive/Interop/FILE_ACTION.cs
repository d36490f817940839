namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// Change kinds of a directory-change notification (winnt.h FILE_ACTION_*).
    /// </summary>
    public enum FILE_ACTION : uint
    {
        ADDED = 1,
        REMOVED = 2,
        MODIFIED = 3,
        RENAMED_OLD_NAME = 4,
        RENAMED_NEW_NAME = 5,
    }
}
