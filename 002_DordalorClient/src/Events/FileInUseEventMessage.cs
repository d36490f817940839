/*
 * Defines an immutable file-in-use event message with value equality, and internal Json.NET-mapped
 * shapes for a file-in-use event, a subscription response and a subscription request. Each wire
 * shape opts in to serialization, so only members marked with JsonProperty are read or written. A
 * date converter lets a bad or missing event time become null (or DateTime.MinValue) instead of
 * failing the whole object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dordalor.Client.Message;
using Machine = Dordalor.Client.Events.Message.Machine;
using User = Dordalor.Client.Events.Message.User;
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;

namespace Dordalor.Client.Events
{
    public sealed class FileInUseEventMessage
    {
        public FileInUseEventMessage(long cloudFileId, SyncPointId syncPointId, Machine machine, User user, DateTime timestamp)
        {
            CloudFileId = cloudFileId;
            SyncPointId = syncPointId;
            Machine = machine;
            User = user;
            Timestamp = timestamp;
        }
        public long CloudFileId { get; private set; }
        public Machine Machine { get; private set; }
        public SyncPointId SyncPointId { get; private set; }
        public User User { get; private set; }
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Machine and User are compared only by Id, so two messages whose machine or user differ
        /// in any other field are still equal; a null Machine or User equals only another null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var v = obj as FileInUseEventMessage;
            return v != null &&
                SyncPointId == v.SyncPointId &&
                CloudFileId == v.CloudFileId &&
                Timestamp == v.Timestamp &&
                (Machine != null ? v.Machine != null && Machine.Id == v.Machine.Id : v.Machine == null) &&
                (User != null ? v.User != null && User.Id == v.User.Id : v.User == null);
        }

        /// <summary>
        /// Uses the same fields as Equals (Ids only for Machine and User), so equal messages get
        /// equal hashes; a null Machine or User adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = SyncPointId.GetHashCode() ^ CloudFileId.GetHashCode() ^ Timestamp.GetHashCode();
            hashCode ^= (Machine != null ? Machine.Id.GetHashCode() : 0);
            hashCode ^= (User != null ? User.Id.GetHashCode() : 0);
            return hashCode;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class FileInUseEventInfo
    {
        [JsonProperty("syncpoint_id")]
        public long SyncPointId { get; set; }

        [JsonProperty("file_id")]
        public long CloudFileId { get; set; }

        [JsonProperty("event")]
        [JsonConverter(typeof(TolerantEnumConverter))]
        public FileInUseEvent Event { get; set; }

        [JsonProperty("sequence")]
        public long Sequence { get; set; }

        /// <summary>
        /// Required.Always makes deserialization throw JsonSerializationException when "user" is
        /// absent or null.
        /// </summary>
        [JsonProperty("user", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public User User { get; set; }

        [JsonProperty("device", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Machine Machine { get; set; }

        [JsonProperty("event_time_utc")]
        [JsonConverter(typeof(TolerantDateTimeConverter))]
        public DateTime? TimestampUtc { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class SubscriptionResponseInfo
    {
        [JsonProperty("status")]
        public SubscriptionStatus Status { get; set; }

        [JsonProperty("file_status")]
        public List<SubscriptionFileStatus> States
        {
            get { return states; }
        }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("syncpoint_id")]
        public long SyncPointId { get; set; }

        [JsonProperty("file_id")]
        public long CloudFileId { get; set; }

        private readonly List<SubscriptionFileStatus> states = new List<SubscriptionFileStatus>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class SubscriptionInfo
    {
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SubscriptionType Type { get; set; }

        [JsonProperty("syncpoint_id")]
        public long SyncPointId { get; set; }

        [JsonProperty("file_id")]
        public long CloudFileId { get; set; }

        [JsonProperty("file_version_id")]
        public long FileVersionId { get; set; }
    }

    internal sealed class TolerantDateTimeConverter : IsoDateTimeConverter
    {
        public TolerantDateTimeConverter()
        {
            // Invariant culture keeps date parsing from depending on the machine's regional
            // settings.
            Culture = System.Globalization.CultureInfo.InvariantCulture;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                var dateTime = base.ReadJson(reader, objectType, existingValue, serializer);
                // A parsed DateTime.MinValue becomes null for a nullable target, so "no time" and
                // "minimum time" look the same to callers.
                if (Equals(dateTime, default(DateTime)) && objectType.IsNullable())
                    return null;
                
                return dateTime;
            }
            catch (JsonReaderException)
            {
                return objectType.IsNullable() ? null : (object)default(DateTime);
            }
            catch (JsonSerializationException)
            {
                return objectType.IsNullable() ? null : (object)default(DateTime);
            }
            catch (FormatException)
            {
                return objectType.IsNullable() ? null : (object)default(DateTime);
            }
        }
    }
}
