using System;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Kinds of message exchanged with an event server over its web socket; the wire names are the
    /// EnumMember values.
    /// </summary>
    public enum MessageType
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "error")]
        Error,
        [EnumMember(Value = "ack")]
        Acknowledgement,
        [EnumMember(Value = "ping")]
        Ping,
        [EnumMember(Value = "pong")]
        Pong,
        [EnumMember(Value = "subscribe")]
        Subscribe,
        [EnumMember(Value = "unsubscribe")]
        Unsubscribe,
        [EnumMember(Value = "file_status_subscription_response")]
        FileStatusSubscriptionResponse,
        [EnumMember(Value = "file_status")]
        FileStatus,
        [EnumMember(Value = "file_lock")]
        FileLock,
        [EnumMember(Value = "newsfeed_event")]
        NewsFeedEvent,
    }

    /// <summary>
    /// One message of the event server protocol: an identifier, a kind and a body whose class
    /// depends on the kind.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed partial class Message
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("type")]
        [JsonConverter(typeof(TolerantEnumConverter))]
        public MessageType Type { get; set; }

        [JsonProperty("body", NullValueHandling = NullValueHandling.Ignore)]
        public object Body { get; set; }
    }

    public class MessageSerializationException : Exception
    {
        public MessageSerializationException(string message, Exception inner = null)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Reads an enum from its wire name like StringEnumConverter, but a name the client does not
    /// know gives the enum's default value instead of failing the whole message.
    /// </summary>
    public class TolerantEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                var enumType = Nullable.GetUnderlyingType(objectType);
                return enumType != null ? null : Activator.CreateInstance(objectType);
            }
        }
    }
}
