namespace Dordalor.Client.Events
{
    using System;

    using Newtonsoft.Json;

    using Dordalor.Client.Message;
    using Dordalor.Client.Rest;
    using Machine = Dordalor.Client.Events.Message.Machine;
    using User = Dordalor.Client.Events.Message.User;

    /// <summary>
    ///     News feed Info.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class NewsFeedInfo
    {
        /// <summary>
        ///     Gets or sets the event type.
        /// </summary>
        [JsonConverter(typeof(TolerantEnumConverter))]
        [JsonProperty("type")]
        public EventType Type { get; set; }

        /// <summary>
        ///     Gets or sets the sync point id.
        /// </summary>
        [JsonProperty("syncpoint_id")]
        public Int64 SyncPointId { get; set; }

        /// <summary>
        ///     Gets or sets the event id.
        /// </summary>
        [JsonProperty("event_id")]
        public Int64 EventId { get; set; }

        /// <summary>
        ///     Gets or sets the file information.
        /// </summary>
        [JsonProperty("file", Required = Required.Always)]
        public FileInfo File { get; set; }

        /// <summary>
        ///     Gets or sets the folder information.
        /// </summary>
        [JsonProperty("folder", Required = Required.Always)]
        public FolderInfo Folder { get; set; }

        /// <summary>
        ///     Gets or sets the user.
        /// </summary>
        [JsonProperty("user", Required = Required.Always)]
        public User User { get; set; }

        /// <summary>
        ///     Gets or sets the device.
        /// </summary>
        [JsonProperty("device", Required = Required.Always)]
        public Machine Machine { get; set; }

        /// <summary>
        ///     File information
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        internal sealed class FileInfo
        {
            /// <summary>
            ///     Gets or sets the file id.
            /// </summary>
            [JsonProperty("file_id")]
            public Int64 CloudFileId { get; set; }

            /// <summary>
            ///     Gets or sets the version id.
            /// </summary>
            [JsonProperty("version_id")]
            public Int64 VersionId { get; set; }

            /// <summary>
            ///     Gets or sets the filename.
            /// </summary>
            [JsonProperty("filename")]
            public string Name { get; set; }

            /// <summary>
            ///     Gets or sets the folder id.
            /// </summary>
            [JsonProperty("folder_id")]
            public Int64 FolderId { get; set; }

            /// <summary>
            ///     Gets or sets the length.
            /// </summary>
            [JsonProperty("length")]
            public Int64 Length { get; set; }

            /// <summary>
            ///     Gets or sets the hash.
            /// </summary>
            [JsonProperty("hash")]
            public string Hash { get; set; }

            /// <summary>
            ///     Gets or sets the creation time.
            /// </summary>
            [JsonProperty("creation_time_utc")]
            [JsonConverter(typeof(TolerantDateTimeConverter))]
            public DateTime? CreationTimeUtc { get; set; }

            /// <summary>
            ///     Gets or sets the last write time.
            /// </summary>
            [JsonProperty("last_write_time_utc")]
            [JsonConverter(typeof(TolerantDateTimeConverter))]
            public DateTime? LastWriteTimeUtc { get; set; }

            /// <summary>
            ///     Gets or sets the date added.
            /// </summary>
            [JsonProperty("date_added_utc")]
            [JsonConverter(typeof(TolerantDateTimeConverter))]
            public DateTime? DateAddedUtc { get; set; }
        }

        /// <summary>
        ///     Only has folder id
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        internal sealed class FolderInfo
        {
            /// <summary>
            ///     Gets or sets the folder id.
            /// </summary>
            [JsonProperty("folder_id")]
            public Int64 Id { get; set; }
        }
    }
}
