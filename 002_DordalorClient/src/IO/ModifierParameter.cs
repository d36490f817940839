namespace Dordalor.Client.IO
{
    /// <summary>
    /// Parameter names of the data store's modifier commands. Each is written after "#" in the SQL
    /// text, so a name here must match its spelling there; ID is also the name of the key column.
    /// </summary>
    internal static class ModifierParameter
    {
        /// <summary>
        /// Unlike the camelCase names it is capitalised to match the column, so renaming it breaks
        /// both the parameter and the column reference.
        /// </summary>
        public const string ID = "Id";
        public const string ParentId = "parentId";
        public const string CloudFolderId = "cloudFolderId";
        public const string CloudFileId = "cloudFileId";
        public const string VersionId = "versionId";
        public const string CloudVersionId = "cloudVersionId";
        public const string Name = "name";
        public const string Hash = "hash";
        public const string CloudHash = "cloudHash";
        public const string DownloadingHash = "downloadingHash";
        public const string Length = "length";
        public const string CloudLength = "cloudLength";
        public const string CreationTimeUtc = "creationTimeUtc";
        public const string LastWriteTimeUtc = "lastWriteTimeUtc";
        public const string LastAccessTimeUtc = "lastAccessTimeUtc";
        public const string LastSyncErrorTimeUtc = "lastSyncErrorTimeUtc";
        public const string CloudLastWriteTimeUtc = "cloudLastWriteTimeUtc";
        public const string ChangeTimeUtc = "changeTimeUtc";
        public const string Active = "active";
        public const string ETag = "eTag";
        public const string SyncState = "syncState";
        public const string CantChangeReason = "cantChangeReason";
        public const string MetaDataRecoveryReason = "metaDataRecoveryReason";
        public const string DateAddedUtc = "dateAddedUtc";
        public const string CloudDateAddedUtc = "cloudDateAddedUtc";
        public const string OldName = "oldName";
        public const string OldParentId = "oldParentId";
        public const string Favorite = "favorite";
        public const string ReplacedFileId = "replacedFileId";
        public const string CloudMovedParentId = "cloudMovedParentId";
        public const string CloudMovedName = "cloudMovedName";
        public const string Attributes = "attributes";
        /// <summary>
        /// DataStoreModifier writes this name and the next as "@" literals in its EventIdHolder
        /// statements, so a change here does not reach those.
        /// </summary>
        public const string SyncPointId = "syncPointId";
        public const string RegionalOrchestrationId = "regionalOrchestrationId";
        public const string LockStartDateUtc = "lockStartDateUtc";
        public const string LockExpiresAtUtc = "lockExpiresAtUtc";
        public const string LockOwnerUserId = "lockOwnerUserId";
        public const string LockOwnerDeviceId = "lockOwnerDeviceId";
        public const string LockOwnerAppId = "lockOwnerAppId";
        public const string LockOwnerAppName = "lockOwnerAppName";
    }
}
