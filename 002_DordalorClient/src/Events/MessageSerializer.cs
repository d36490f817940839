using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Reads and writes messages as UTF-8 JSON. The body is read into the class its message kind
    /// names; a kind the client does not handle throws NotSupportedException, malformed content
    /// MessageSerializationException.
    /// </summary>
    public sealed class MessageSerializer : IMessageSerializer
    {
        /// <summary>
        /// Acknowledgement, Ping and Pong carry no body, so a null body class means Body is left
        /// null.
        /// </summary>
        private static Type BodyType(MessageType type)
        {
            switch (type)
            {
                case MessageType.Error: return typeof(ErrorInfo);
                case MessageType.FileStatusSubscriptionResponse: return typeof(SubscriptionResponseInfo);
                case MessageType.FileStatus: return typeof(FileInUseEventInfo);
                case MessageType.FileLock: return typeof(FileLockEventInfo);
                case MessageType.NewsFeedEvent: return typeof(NewsFeedInfo);
                // Subscribe and Unsubscribe share one body class.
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
                // The envelope is read first because its Type decides which class the body is read
                // into.
                var message = json.ToObject<Message>();
                var bodyType = BodyType(message.Type);
                var body = json["body"];
                // A missing body, a JSON null or a kind without a body all give a null Body rather
                // than a raw token.
                if (bodyType != null && body != null && body.Type != JTokenType.Null)
                    message.Body = body.ToObject(bodyType);
                else
                    message.Body = null;
                return message;
            }
            catch (JsonException e)
            {
                // Only JsonException is wrapped. The NotSupportedException for an unhandled kind
                // passes through unchanged.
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
}
