/*
 * Result of checking whether a sync point can be mapped at a path; True allows it, and each other
 * value names a path, drive, nesting, naming, sharing limit or server reason against it.
 */
namespace Dordalor.Client.Sync {
    public enum CanMapAtPathStatus {
        True,
        Invalid,
        Excluded,
        CanNotMapDefaultSyncpointLocation,
        ContainsSyncPoint,
        ContainedInSyncPoint,
        CanNotMapFromExternalDrive,
        CanNotMapFromNetworkDrive,
        AccessDenied,
        FolderNameTooLong,
        FolderNameContainsSlash,
        ChildAlreadyMapped,
        CanNotMapLocalSyncPointInDordalorDrive,
        CanNotMapDriveSyncPointOnLocalDrive,
        CanNotMapLocalSyncpoints,
        SharingLimitExceeded,
        NotConfirmedByService,
        ServerError
    }
}
