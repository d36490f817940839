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
    public sealed class Message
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
    /// Reads and writes messages as UTF-8 JSON. The body is read into the class its message kind
    /// names; a kind the client does not handle throws NotSupportedException, malformed content
    /// MessageSerializationException.
    /// </summary>
    public sealed class MessageSerializer : IMessageSerializer
    {
        private static Type BodyType(MessageType type)
        {
            switch (type)
            {
                case MessageType.Error: return typeof(ErrorInfo);
                case MessageType.FileStatusSubscriptionResponse: return typeof(SubscriptionResponseInfo);
                case MessageType.FileStatus: return typeof(FileInUseEventInfo);
                case MessageType.FileLock: return typeof(FileLockEventInfo);
                case MessageType.NewsFeedEvent: return typeof(NewsFeedInfo);
                case MessageType.Subscribe:
                case MessageType.Unsubscribe: return typeof(SubscriptionInfo);
                case MessageType.Acknowledgement:
                case MessageType.Ping:
                case MessageType.Pong: return null;
                default: throw new NotSupportedException("Unsupported message type: " + type);
            }
        }

        public Message DeserializeFromBytes(byte[] content)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            try
            {
                var json = JObject.Parse(Encoding.UTF8.GetString(content));
                var message = json.ToObject<Message>();
                var bodyType = BodyType(message.Type);
                var body = json["body"];
                if (bodyType != null && body != null && body.Type != JTokenType.Null)
                    message.Body = body.ToObject(bodyType);
                else
                    message.Body = null;
                return message;
            }
            catch (JsonException e)
            {
                throw new MessageSerializationException("Message is not valid JSON of a known form", e);
            }
        }

        public string Serialize(Message message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            return JsonConvert.SerializeObject(message);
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
