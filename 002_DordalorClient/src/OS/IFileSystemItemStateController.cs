using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.OS
{
    /// <summary>
    /// Bits are meant to be combined. None is zero, so HasFlag(FileSystemItemState.None) is true
    /// for every value; test for None with == instead.
    /// </summary>
    [Flags]
    public enum FileSystemItemState
    {
        /// <summary>
        /// Item is invalid/removed or there was exception is thrown during processing file/folder, e.g. access closed
        /// </summary>
        None                    = 0,

        /// <summary>
        /// file/folder is explicitly mapped into any of sync point
        /// </summary>
        Mapped                  = 1 << 0,

        /// <summary>
        /// file/folder contained within mapped folder
        /// </summary>
        Contained               = 1 << 1,

        /// <summary>
        /// file/folder is within of explicitly/implicitly excluded folder
        /// </summary>
        Excluded                = 1 << 2,

        /// <summary>
        /// Item within mapped/implicitly mapped folder and is not within of explicitly/implicitly excluded folder and it is not contained within explicitly excluded folder and it is not local SP item
        /// </summary>
        Synchronizing           = 1 << 3,

        /// <summary>
        /// Synchronized and Synchronizing are distinct bits, and a value can carry either one
        /// independently.
        /// </summary>
        Synchronized            = 1 << 4,

        /// <summary>
        /// folder is within explicitly/implicitly Shared(cloud SP) folder
        /// </summary>
        Shared                  = 1 << 5,

        /// <summary>
        /// it is not within excluded folder by any its ancestor, but it has direct exclusion
        /// </summary>
        ExcludedExactly         = 1 << 6,

        /// <summary>
        /// it is not mapped explicitly - mapped by default
        /// </summary>
        ImplicitlyMapped        = 1 << 7,

        /// <summary>
        /// LocalSyncPoint and CloudSyncPoint are separate bits, so each must be tested on its own.
        /// </summary>
        LocalSyncPoint          = 1 << 8,
        CloudSyncPoint          = 1 << 9,

        /// <summary>
        /// file/folder has any ancestor/self marked as favorite
        /// </summary>
        Favorite                = 1 << 10,
        

        /// <summary>
        /// if item has placeholder, set if it is file only
        /// </summary>
        InCloud                 = 1 << 11,
    
        /// <summary>
        /// item has favorite inherited by any its ancestor
        /// </summary>
        FavoriteInherited       = 1 << 12,
        
        /// <summary>
        /// file/folder is protected by DLP policy
        /// </summary>
        DLPProtected            = 1 << 13,
        
        /// <summary>
        /// item is folder
        /// </summary>
        Folder                  = 1 << 14,

        /// <summary>
        /// If metadata hasn't been loaded for item(folder/file content)
        /// </summary>
        MetadataNotLoaded       = 1 << 15,

        /// <summary>
        /// file/folder has lock (any)
        /// </summary>
        Locked                  = 1 << 16,

        /// <summary>
        /// This is separate from DLPProtected, so items protected by both policies are reported
        /// through AVSAndDLPProtected.
        /// </summary>
        AVSProtected            = 1 << 17,

        /// <summary>
        /// This is a bit of its own, not AVSProtected | DLPProtected. A check for either single
        /// flag will not match it.
        /// </summary>
        AVSAndDLPProtected      = 1 << 18

    }

    /// <summary>
    /// Controls visual status of item/file in the Sync Folder
    /// </summary>
    public interface IFileSystemItemStateController
    {
        FileSystemItemState GetState(SyncPath syncPath, bool isDirectory = false);
    }
}
