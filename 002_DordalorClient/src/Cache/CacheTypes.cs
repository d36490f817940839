namespace Dordalor.Client.Cache {
	/// <summary>
	/// Members before ParentFolderMissing take implicit values 0 to 6, so Unanticipated is 6, 7 is
	/// unused and ParentFolderMissing is pinned to 8. Adding a member in the middle would shift the
	/// implicit values.
	/// </summary>
	public enum CantChangeDirReason : byte {
		Excluded,           // File is currently excluded and can't be changed at this time
		PathTooLong,        // The resulting path is too long to actually be changed
		InvalidPath,        // The path is a reserved windows value and can't be written
		EmbeddedSyncpoint,  // The item is above another current syncpoint that wasn't marked as a subdirectory
		NotEmpty,           // The directory can't be deleted because it's not empty
		ContainsExcluded,   // The directory contains/is-contained-by and excluded item
		Unanticipated,      // This should never happen, but something didn't work as expected
		ParentFolderMissing = 8, // The parent folder doesn't exist
		ConflictingFile = 9,       // The item is also a conflicting file
	    UserModifiedFolderInReadOnlySyncPoint = 10, // The user created/modified a folder in a read-only sync point.
		PermissionDenied = 11,     // The folder can't be changed because access to it is denied
		DLPProhibited = 12,        // DLP policy forbids the folder to be changed
	}

	/// <summary>
	/// Shared names do not share values with CantChangeDirReason. Unanticipated is 4 here but 6
	/// there, and ParentFolderMissing is 12 here but 8 there, so converting one enum to the other
	/// by number changes the meaning.
	/// </summary>
	public enum CantChangeReason : byte {
		Excluded,
		PathTooLong,
		InvalidPath,
		EmbeddedSyncpoint,
		Unanticipated,

		NetworkErrors,
		CanNotModify,

		UserModifiedInReadOnlySyncPoint = 8,
		InDefaultSyncPointLocation, // user is trying to add a sync point on the default location, or move an existing syncpoint to the default location

		/// <summary>
		/// Members after this are implicit and count on from 12, so DriveIsFull is 13 and
		/// InAvsAndDlpScanQueue is 30. Values 7, 10 and 11 are unused.
		/// </summary>
		ParentFolderMissing = 12,     // parent folder doesn't exist
		DriveIsFull,                  // the drive is full and an update can't be applied.
		FileNotStoredInDatastore,     // this file is not stored in any datastore and can't be downloaded

		FileInUse,                    // This file is in use by another process and can't be written/renamed

		Branched,                     // this file has a conflict state and can't be synced as-is

		SyncDriveError,               // an error specific to the sync drive implementation.
		ConflictingFolder,            // this file is also a conflicting folder

		InDLPScanQueue,               // this file or directory is in the last stage of downloading, but the EMM backup hasn't completed yet.
		DLPProhibited,                // this is a file that was is currently in the download queue but DLP now dictates it should not be downloaded
		CertificateRequired,          // The file has been downloaded and is encrypted, we must wait until until a certificate is available to decrypt it.

		OverQuota,                    // The target account is over quota and we can't upload new file versions to it.
		TooLargeForRemainingQuota,    // the file is too large for the remaining quota, we can't add the file to the download queue.

		FileTooLargeForDrive,         // the file is too large for the underlying drive system. This is true for FAT32 4GB issues.

		StorageTokenRequired,         // the file is locked to be downloaded from a specific place. We need a token for it.
		CloudHashMissing,             // the file doesn't have a valid cloud hash
		InAVSScanQueue,               // this file or directory is in the last stage of downloading, but the AVS (antivirus scanning service) EMM backup hasn't completed yet.
		AVSProhibited,                // this is a file that was is currently in the download queue but AVS now dictates it should not be downloaded.
		ProhibitedByAVSAndDLP,        // this is a file that was is currently in the download queue but AVS and DLP now dictates it should not be downloaded.
		InAvsAndDlpScanQueue,         // this file or directory is in the last stage of downloading, but the AVS (antivirus scanning service) and DLP EMM backup hasn't completed yet.
		DirectoryNameMismatch,        // the parent folder of a file to download is missing or in a state that can't hold it.

		PolicyDevice,                 // a policy keeps the file from being downloaded to this device
		PolicyDate,                   // a policy keeps the file from being downloaded at this date
		PolicyFolderOrFileExtension,  // a policy keeps files of this folder or extension from being downloaded
		OperationCompromisesDlpFolder, // the file would be downloaded into the default sync point location held inside this sync point
		NotAcceptedLink,              // the file is shared through a link the user has not accepted
		SupposedToAcceptLink,         // the file is shared through a link the user is expected to accept first
		NoRightsToDownload,           // the user's rights on the sync point don't allow downloading the file
		FileIsSensitive,              // the file is classified as sensitive and may not be downloaded
		AccessControlListChanged,     // the access rights of the file changed in the cloud and it can't be downloaded as is
		NotSupportedStorageEndpoint,  // the file is stored in a storage endpoint this client can't use
	}
}
