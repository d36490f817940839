namespace Dordalor.Client.Service
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Dordalor.Client.Sync;

    /// <summary>
    /// Thrown when there is no syncpoint with the given id
    /// </summary>
    public class SyncPointNotFoundException : ArgumentException
    {
        /// <summary>
        /// The sync point id.
        /// </summary>
        private readonly SyncPointId syncPointId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncPointNotFoundException"/> class.
        /// </summary>
        /// <param name="syncPointId">
        /// The sync point id.
        /// </param>
        public SyncPointNotFoundException(SyncPointId syncPointId)
            : base(string.Format("There is no syncpoint with id {0}", syncPointId))
        {
            // The id is kept as a typed value so callers can read which syncpoint was missing
            // without parsing the message text.
            this.syncPointId = syncPointId;
        }

        /// <summary>
        /// Gets the sync point id.
        /// </summary>
        public SyncPointId SyncPointId
        {
            get
            {
                // Returns the id passed to the constructor, the same one formatted into the
                // message.
                return syncPointId;
            }
        }
    }
}
