namespace Dordalor.Client.Events
{
    using System;

    using Newtonsoft.Json;

    using Dordalor.Client.Message;
    using Machine = Dordalor.Client.Events.Message.Machine;
    using User = Dordalor.Client.Events.Message.User;

    /// <summary>
    ///     Json encapsulated event info for file lock events
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
        public class FileLockEventInfo
        {
            /// <summary>
            ///     Gets or sets the sync point id of the file.
            /// </summary>
            [JsonProperty("syncpoint_id")]
            public Int64 SyncPointId { get; set; }

            /// <summary>
            ///     Gets or sets the file id.
            /// </summary>
            [JsonProperty("file_id")]
            public Int64 CloudFileId { get; set; }

            /// <summary>
            ///     Gets or sets the event.
            /// </summary>
            [JsonConverter(typeof(TolerantEnumConverter))]
            [JsonProperty("event")]
            public FileLockEvent Event { get; set; }

            /// <summary>
            ///     Gets or sets the sequence.
            /// </summary>
            [JsonProperty("sequence", DefaultValueHandling = DefaultValueHandling.Ignore)]
            public Int64 Sequence { get; set; }

            /// <summary>
            ///     Gets or sets the event time.
            /// </summary>
            [JsonProperty("event_time_utc")]
            [JsonConverter(typeof(TolerantDateTimeConverter))]
            public DateTime? EventTimeUtc { get; set; }

            /// <summary>
            ///     Gets or sets the file lock.
            /// </summary>
            [JsonProperty(PropertyName = "lock")]
            public FileLock Lock { get; set; }

            /// <summary>
            /// Lock details nested in the event; start and expiry times are required values, while
            /// each owner part may be absent from the payload.
            /// </summary>
            [JsonObject(MemberSerialization.OptIn)]
            public class FileLock
            {
                /// <summary>
                ///     Gets or sets the start date.
                /// </summary>
                [JsonProperty(PropertyName = "start_date_utc")]
                public DateTime StartDateUtc { get; set; }

                /// <summary>
                ///     Gets or sets the expires at.
                /// </summary>
                [JsonProperty(PropertyName = "expires_at_utc")]
                public DateTime ExpiresAtUtc { get; set; }

                /// <summary>
                ///     Gets or sets the owner user.
                /// </summary>
                [JsonProperty("owner_user", DefaultValueHandling = DefaultValueHandling.Ignore)]
                public User OwnerUser { get; set; }

                /// <summary>
                ///     Gets or sets the owner device.
                /// </summary>
                [JsonProperty("owner_device", DefaultValueHandling = DefaultValueHandling.Ignore)]
                public Machine OwnerDevice { get; set; }

                /// <summary>
                ///     Gets or sets the owner app.
                /// </summary>
                [JsonProperty(PropertyName = "owner_app", DefaultValueHandling = DefaultValueHandling.Ignore)]
                public FileLockOwnerApp OwnerApp { get; set; }
            }

            /// <summary>
            ///     Information about the owner app name
            /// </summary>
            [JsonObject(MemberSerialization.OptIn)]
            public class FileLockOwnerApp
            {
                /// <summary>
                ///     Gets or sets the owner app id.
                /// </summary>
                [JsonProperty(PropertyName = "id")]
                public Guid Id { get; set; }

                /// <summary>
                ///     Gets or sets the owner app name.
                /// </summary>
                [JsonProperty(PropertyName = "name")]
                public string Name { get; set; }
            }
        }
}
