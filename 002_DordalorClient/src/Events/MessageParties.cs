using System;
using Newtonsoft.Json;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// The user and device named in event server messages (who opened, edited or locked a file).
    /// </summary>
    public sealed partial class Message
    {
        [JsonObject(MemberSerialization.OptIn)]
        public sealed class User
        {
            [JsonProperty("id")]
            public Guid Id { get; set; }

            public override string ToString()
            {
                return Id.ToString();
            }
        }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class Machine
        {
            [JsonProperty("id")]
            public Guid Id { get; set; }

            public override string ToString()
            {
                return Id.ToString();
            }
        }
    }
}
