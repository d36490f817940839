namespace Dordalor.Client.InUseNotifications {
    using System;

    /// <summary>
    /// Represents event arguments for events relating to Microsoft Office application processes.
    /// </summary>
    public class OfficeAppEventArgs : EventArgs {

        /// <summary>
        /// Immutable after construction, so a handler cannot change the process ID or app type seen
        /// by other handlers of the same event.
        /// </summary>
        private readonly uint appProcessId;
        private readonly OfficeAppType appType;

        /// <summary>
        /// Gets the ID of the Microsoft Office application process.
        /// </summary>
        public uint AppProcessId {
            get { return this.appProcessId; }
        }

        /// <summary>
        /// Gets the application type of the Microsoft Office application process.
        /// </summary>
        public OfficeAppType AppType {
            get { return this.appType; }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="OfficeAppEventArgs"/> class.
        /// </summary>
        public OfficeAppEventArgs(uint appProcessId, OfficeAppType appType) {
            this.appProcessId = appProcessId;
            this.appType = appType;
        }

    }

}
