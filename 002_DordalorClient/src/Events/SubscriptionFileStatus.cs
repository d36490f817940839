/*
 * One Json.NET-mapped status entry for a file, recording the event, the user and device behind it,
 * a sequence number and a UTC time. Equality and hashing use the event, sequence, time and only
 * the Ids of the user and device.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Dordalor.Client.Events
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class SubscriptionFileStatus
    {
        [JsonProperty("event")]
        [JsonConverter(typeof(TolerantEnumConverter))]
        public FileInUseEvent FileStatus { get; set; }

        /// <summary>
        /// Required.Always: a missing or null "user" or "device" makes deserialization throw
        /// JsonSerializationException.
        /// </summary>
        [JsonProperty("user", Required = Required.Always)]
        public Message.User User { get; set; }

        [JsonProperty("device", Required = Required.Always)]
        public Message.Machine Machine { get; set; }

        [JsonProperty("sequence")]
        public long Sequence { get; set; }

        [JsonProperty("event_time_utc")]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime TimestampUtc { get; set; }

        /// <summary>
        /// Machine and User match by Id alone; a null one equals only another null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var v = obj as SubscriptionFileStatus;
            return v != null &&
                   FileStatus == v.FileStatus &&
                   Sequence == v.Sequence &&
                   TimestampUtc == v.TimestampUtc &&
                   (Machine != null ? v.Machine != null && Machine.Id == v.Machine.Id : v.Machine == null) &&
                   (User != null ? v.User != null && User.Id == v.User.Id : v.User == null);
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal entries hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = FileStatus.GetHashCode() ^ Sequence.GetHashCode() ^ TimestampUtc.GetHashCode();
            hashCode ^= (Machine != null ? Machine.Id.GetHashCode() : 0);
            hashCode ^= (User != null ? User.Id.GetHashCode() : 0);
            return hashCode;
        }
    }
}
