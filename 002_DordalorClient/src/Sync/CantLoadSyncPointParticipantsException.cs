using System;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Exception throwns when it is not passible to load SyncPoint participants
    /// </summary>
    public class CantLoadSyncPointParticipantsException : Exception
    {
        /// <summary>
        /// Creates standard <see cref="CantLoadSyncPointParticipantsException"/> instance.
        /// </summary>
        public CantLoadSyncPointParticipantsException()
        {
        }

        /// <summary>
        /// Creates standard <see cref="CantLoadSyncPointParticipantsException"/> instance.
        /// </summary>
        /// <param name="message">Error message.</param>
        public CantLoadSyncPointParticipantsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates <see cref="CantLoadSyncPointParticipantsException"/> instance.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="reason">Reason of problem.</param>
        /// <param name="innerException">Nested exception.</param>
        public CantLoadSyncPointParticipantsException(string message, CantLoadSyncPointParticipantsReason reason, Exception innerException)
            : base(message, innerException)
        {
            this.Reason = reason;
        }

        /// <summary>
        /// Creates <see cref="CantLoadSyncPointParticipantsException"/> instance.
        /// </summary>
        /// <param name="syncPoint">Syncpoint that participants cannot be loaded.</param>
        /// <param name="message">Error message.</param>
        /// <param name="reason">Reason of problem.</param>
        /// <param name="innerException">Nested exception.</param>
        public CantLoadSyncPointParticipantsException(SyncPoint syncPoint, string message, CantLoadSyncPointParticipantsReason reason, Exception innerException = null) : base(message, innerException)
        {
            // Only this constructor sets SyncPoint; the others leave SyncPoint null, and the first two
            // leave Reason at its default value.
            this.SyncPoint = syncPoint;
            this.Reason = reason;
        }

        /// <summary>
        /// SyncPoint.
        /// </summary>
        public SyncPoint SyncPoint { get; }

        /// <summary>
        /// Reason of problem.
        /// </summary>
        public CantLoadSyncPointParticipantsReason Reason { get; }

        /// <summary>
        /// Message that can be presented to user
        /// </summary>
        public string UserFriendlyMessage
        {
            // This reads SyncPoint.DisplayName, which is left empty when the exception was made by a
            // constructor that does not set SyncPoint.
            get
            {
                switch (this.Reason)
                {
                    // Network failures get their own message; every other reason falls to the
                    // general message.
                    case CantLoadSyncPointParticipantsReason.NetworkError:
                        return string.Format(Messages.LoadParticipantsWebErrorMessageFormat, this.SyncPoint?.DisplayName);
                    default:
                        return string.Format(Messages.LoadParticipantsErrorMessageFormat, this.SyncPoint?.DisplayName);

                }

            }
        }
    }
}
