/*
 * Holds an immutable storage token, the UTC time it was obtained and an optional lifetime, with
 * the end time worked out once.
 */
using System;

namespace Dordalor.Client.Sync {
	public sealed class StorageToken {
		public StorageToken(string token, DateTime obtainedDateTimeUtc, TimeSpan? duration)
		{
			Token = token;
			ObtainedDateTimeUtc = obtainedDateTimeUtc;
			Duration = duration;
			// A null duration leaves ValidUntilUtc null; otherwise, for example, obtained 10:00
			// plus 30 minutes gives 10:30.
			ValidUntilUtc = Duration == null ? (DateTime?) null : ObtainedDateTimeUtc + Duration;
		}

		public string Token { get; }
		public DateTime ObtainedDateTimeUtc { get; }
		public TimeSpan? Duration { get; }
		public DateTime? ValidUntilUtc { get; }
	}
}
