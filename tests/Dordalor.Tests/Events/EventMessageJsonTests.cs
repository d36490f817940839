using System;
using Dordalor.Client.Events;
using Newtonsoft.Json;
using Xunit;

namespace Dordalor.Tests.Events
{
    /// <summary>
    /// The JSON of the event servers' in-use messages, read as the event connection reads it.
    /// </summary>
    public class EventMessageJsonTests
    {
        private const string UserId = "6f1c2a34-0d4e-4a51-9b8e-2c7d1e0f9a11";
        private const string DeviceId = "0a9b8c7d-6e5f-4a3b-8c1d-2e3f4a5b6c7d";

        /// <summary>
        /// Builds an in-use message; withUser false leaves the user object out.
        /// </summary>
        private static string Status(string eventName, bool withUser = true)
        {
            return "{\"event\":\"" + eventName + "\"," +
                   (withUser ? "\"user\":{\"id\":\"" + UserId + "\"}," : "") +
                   "\"device\":{\"id\":\"" + DeviceId + "\"},\"sequence\":7,\"event_time_utc\":\"2026-03-01T10:00:00Z\"}";
        }

        [Fact]
        public void AFileStatusIsReadWithItsPartiesAndAnUnknownEventBecomesUnknown()
        {
            var status = JsonConvert.DeserializeObject<SubscriptionFileStatus>(Status("edit"));
            Assert.Equal(FileInUseEvent.Edit, status.FileStatus);
            Assert.Equal(new Guid(UserId), status.User.Id);
            Assert.Equal(new Guid(DeviceId), status.Machine.Id);
            Assert.Equal(7L, status.Sequence);

            // An event name the enum does not know reads as Unknown instead of failing.
            var unknown = JsonConvert.DeserializeObject<SubscriptionFileStatus>(Status("teleport"));
            Assert.Equal(FileInUseEvent.Unknown, unknown.FileStatus);

            // Without a user the message does not deserialize; the user is required.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<SubscriptionFileStatus>(Status("open", withUser: false)));
        }
    }
}
