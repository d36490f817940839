/*
 * Names the kinds of events the REST side reports for files, folders, virtual folders and locks,
 * stored in a byte, so no value can exceed 255.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// An empty Namespace makes the data contract serialize without an XML namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum EventType : byte
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named event.
        /// </summary>
        [EnumMember] FileCorrupted = 1,
        [EnumMember] FileCreated,
        [EnumMember] FileUpdated,
        [EnumMember] FileDeleted,
        [EnumMember] DirCreated,
        [EnumMember] DirDeleted,
        [EnumMember] FileRestored,
        [EnumMember] DirRestored,
        [EnumMember] VirtualFolderRestored,
        [EnumMember] VirtualFolderMapped,
        [EnumMember] VirtualFolderUnmapped,
        [EnumMember] FileRecreated,
        [EnumMember] DirRecreated,
        [EnumMember] NewsFeedArchived,
        [EnumMember] FileDeletedPurged,
        [EnumMember] FilePreviousVersionPurged,
        [EnumMember] VirtualFolderOwnerChanged,
        [EnumMember] VirtualFolderDeleted,
        [EnumMember] VirtualFolderCreated,
        [EnumMember] DirPurged,
        [EnumMember] FileBranched,
        [EnumMember] DirMoved,
        [EnumMember] FileMoved,
        [EnumMember] DirRenamed,
        [EnumMember] FileRenamed,
        [EnumMember] DirMovedAndRenamed,
        [EnumMember] FileMovedAndRenamed,
        [EnumMember] FileCreatedByMove,
        [EnumMember] FileCreatedByMoveAndRename,
        [EnumMember] FileDeletedByMove,
        [EnumMember] FileDeletedByMoveAndRename,
        [EnumMember] DirCreatedByMove,
        [EnumMember] DirCreatedByMoveAndRename,
        [EnumMember] DirDeletedByMove,
        /// <summary>
        /// The sequential run from FileCorrupted ends here at 35.
        /// </summary>
        [EnumMember] DirDeletedByMoveAndRename,

        /// <summary>
        /// Values jump to 53 here, so 36 to 52 have no names.
        /// </summary>
        [EnumMember] DeletedFileRenamed = 53,
        [EnumMember] DeletedFolderRenamed = 54,
        [EnumMember] ScanStatusSet = 55,
        /// <summary>
        /// The lock events jump again, to 74 through 76, leaving 56 to 73 unnamed.
        /// </summary>
        [EnumMember] FileLockAdded = 74,
        [EnumMember] FileLockUpdated = 75,
        [EnumMember] FileLockRemoved = 76
    }
}
