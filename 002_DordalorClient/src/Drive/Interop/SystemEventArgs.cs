namespace Dordalor.Client.Drive.Interop
{
    using System;

    /// <summary>
    ///     Defines a base class providing access to information passed to SystemEvents event handlers.
    /// </summary>
    public abstract class SystemEventArgs : EventArgs
    {
        /// <summary>
        /// The timestamp when the event originally ocurred.
        /// </summary>
        private readonly int timestamp;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SystemEventArgs" /> class providing the timestamp.
        /// </summary>
        /// <param name="timestamp">The timestamp when the event originally ocurred.</param>
        protected SystemEventArgs(int timestamp)
        {
            // Stored as given; no unit or range is checked here.
            this.timestamp = timestamp;
        }

        /// <summary>
        ///     The timestamp when the event originally ocurred.
        /// </summary>
        public int Timestamp
        {
            get
            {
                return this.timestamp;
            }
        }
    }
}
