/*
 * Checks a tracked file or folder record for combinations of sync state and stored fields that
 * contradict each other. Each Validate overload runs all of its checks in turn, adds a message
 * constant for every rule that fails and returns them in a ValidationResult, so one record can
 * yield several errors and an empty list means valid. Nothing is thrown and the record is not
 * changed.
 */
using System.Collections.Generic;

namespace Dordalor.Client.Cache
{
    public class Validator
    {
        public ValidationResult Validate(TrackedFile trackedFile)
        {
            var errors = new List<string>();

            // A synchronized file must have no local content changes and must have a cloud id,
            // except that a missing cloud id is accepted in the CantUpload state.
            if (trackedFile.IsSynchronized)
            {
                if (trackedFile.SyncState.HasLocalChangesInContent())
                {
                    errors.Add(FILE_SYNCHRONIZED_LOCAL_CHANGES_ERROR);
                }
                if (trackedFile.CloudFileId == null && trackedFile.SyncState != SyncState.CantUpload)
                {
                    errors.Add(FILE_SYNCHRONIZED_NO_CLOUD_FILE_ID_ERROR);
                }
            }

            // A file added in the cloud must likewise have a cloud id and no local content
            // changes.
            if (trackedFile.SyncState == SyncState.AddedInCloud)
            {
                if (trackedFile.SyncState.HasLocalChangesInContent())
                {
                    errors.Add(FILE_ADDED_IN_CLOUD_LOCAL_CHANGES_ERROR);
                }
                if (!trackedFile.CloudFileId.HasValue)
                {
                    errors.Add(FILE_ADDED_IN_CLOUD_NO_CLOUD_FILE_ID_ERROR);
                }
            }

            // The reason field and the state must agree in both directions: a reason present while
            // Synchronized or Removed is an error, and a reason missing while CantUpload or
            // CanNotDownload is also an error. Any other state accepts either.
            if (trackedFile.CantChangeReason.HasValue)
            {
                if (trackedFile.SyncState.IsAny(SyncState.Synchronized, SyncState.Removed))
                {
                    errors.Add(FILE_CANT_CHANGE_REASON_CANNOT_BE_SET_ERROR);
                }
            }
            else if (trackedFile.SyncState.IsAny(SyncState.CantUpload, SyncState.CanNotDownload))
            {
                errors.Add(FILE_CANT_CHANGE_REASON_SHOULD_BE_SET_ERROR);
            }

            // For a moved file, a null or empty old name and a null old parent id are reported
            // separately, so both messages may appear.
            if (trackedFile.SyncState.IsMoved())
            {
                if (string.IsNullOrEmpty(trackedFile.OldName))
                {
                    errors.Add(FILE_MOVED_NO_OLD_NAME_ERROR);
                }
                if (trackedFile.OldParentId == null)
                {
                    errors.Add(FILE_MOVED_NO_OLD_PARENT_ID_ERROR);
                }
            }

            // A removed file must still carry its cloud id.
            if (trackedFile.SyncState == SyncState.Removed)
            {
                if (!trackedFile.CloudFileId.HasValue)
                {
                    errors.Add(FILE_REMOVED_NO_CLOUD_ID_ERROR);
                }
            }

            return new ValidationResult(errors);
        }

        public ValidationResult Validate(TrackedFolder trackedFolder)
        {
            var errors = new List<string>();

            // A synchronized folder needs a cloud id and no CantChangeDirReason; a reason here
            // also fails the later reason check, because Synchronized is not one of its three
            // allowed states, so that folder gets two messages.
            if (trackedFolder.SyncDirState == SyncDirState.Synchronized)
            {
                if (!trackedFolder.CloudFolderId.HasValue)
                {
                    errors.Add(FOLDER_SYNCHRONIZED_NO_CLOUD_ID_ERROR);
                }
                if (trackedFolder.CantChangeDirReason.HasValue)
                {
                    errors.Add(FOLDER_SYNCHRONIZED_CANT_CHANGE_DIR_ERROR);
                }
            }

            // A folder added in the cloud must have a cloud id.
            if (trackedFolder.SyncDirState == SyncDirState.AddedInCloud)
            {
                if (!trackedFolder.CloudFolderId.HasValue)
                {
                    errors.Add(FOLDER_ADDED_IN_CLOUD_NO_CLOUD_ID_ERROR);
                }
            }

            // For a moved folder, a null or empty old name and a null old parent id are reported
            // separately.
            if (trackedFolder.SyncDirState == SyncDirState.Moved)
            {
                if (string.IsNullOrEmpty(trackedFolder.OldName))
                {
                    errors.Add(FOLDER_MOVED_NO_OLD_NAME_ERROR);
                }
                if (trackedFolder.OldParentId == null)
                {
                    errors.Add(FOLDER_MOVED_NO_OLD_PARENT_ID_ERROR);
                }
            }

            // A removed folder must still carry its cloud id.
            if (trackedFolder.SyncDirState == SyncDirState.Removed)
            {
                if (!trackedFolder.CloudFolderId.HasValue)
                {
                    errors.Add(FOLDER_REMOVED_NO_CLOUD_ID_ERROR);
                }
            }


            // CantChangeDirReason is allowed only in CantCreate, CantDelete and CantSyncWithCloud
            // and is required in each of them; for example, a folder in CantDelete with no reason
            // gets the should-be-set message.
            if (trackedFolder.CantChangeDirReason.HasValue)
            {
                if (!trackedFolder.SyncDirState.IsAny(
                    SyncDirState.CantCreate,
                    SyncDirState.CantDelete,
                    SyncDirState.CantSyncWithCloud
                ))
                {
                    errors.Add(FOLDER_CANT_CHANGE_DIR_REASON_CANNOT_BE_SET_ERROR);
                }
            }
            else if (trackedFolder.SyncDirState.IsAny(
                    SyncDirState.CantCreate,
                    SyncDirState.CantDelete,
                    SyncDirState.CantSyncWithCloud))
            {
                errors.Add(FOLDER_CANT_CHANGE_DIR_REASON_SHOULD_BE_SET_ERROR);
            }

            return new ValidationResult(errors);
        }

        /// <summary>
        /// The messages are public constants, so callers can compare returned errors against them.
        /// </summary>
        public const string FILE_SYNCHRONIZED_NO_CLOUD_FILE_ID_ERROR = "Synchronized file has no cloud id";
        public const string FILE_SYNCHRONIZED_LOCAL_CHANGES_ERROR = "File with local changes cannot be in Synchronized state";

        public const string FILE_ADDED_IN_CLOUD_NO_CLOUD_FILE_ID_ERROR = "File with local changes cannot be in Synchronized state";
        public const string FILE_ADDED_IN_CLOUD_LOCAL_CHANGES_ERROR = "File with local changes cannot be in Synchronized state";

        public const string FILE_CANT_CHANGE_REASON_CANNOT_BE_SET_ERROR = "CantChangeReason cannot be set for Synchronized and Removed items";
        public const string FILE_CANT_CHANGE_REASON_SHOULD_BE_SET_ERROR = "CantChangeReason should be set for items with CantUpload and CanNotDownload state";

        public const string FILE_MOVED_NO_OLD_NAME_ERROR = "Moved file has no old name";
        public const string FILE_MOVED_NO_OLD_PARENT_ID_ERROR = "Moved file has no old parent id";

        public const string FILE_REMOVED_NO_CLOUD_ID_ERROR = "Removed file has no cloud id";

        public const string FOLDER_SYNCHRONIZED_NO_CLOUD_ID_ERROR = "Synchronized folder has no cloud id";
        public const string FOLDER_SYNCHRONIZED_CANT_CHANGE_DIR_ERROR = "Synchronized folder should not have CantChangeDirReason set";

        public const string FOLDER_ADDED_IN_CLOUD_NO_CLOUD_ID_ERROR = "Removed folder has no cloud id";

        public const string FOLDER_REMOVED_NO_CLOUD_ID_ERROR = "Removed folder has no cloud id";

        public const string FOLDER_MOVED_NO_OLD_NAME_ERROR = "Moved folder has no old name";
        public const string FOLDER_MOVED_NO_OLD_PARENT_ID_ERROR = "Moved folder has no old parent id";

        public const string FOLDER_CANT_CHANGE_DIR_REASON_CANNOT_BE_SET_ERROR = "CantChangeDirReason cannot be set for items in states other than CantCreate, CantDelete and CantSyncWithCloud";
        public const string FOLDER_CANT_CHANGE_DIR_REASON_SHOULD_BE_SET_ERROR = "CantChangeDirReason should be set for items with CantCreate, CantDelete and CantSyncWithCloud state";
    }
}
