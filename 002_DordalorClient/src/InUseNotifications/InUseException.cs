namespace Dordalor.Client.InUseNotifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Thrown when the files in use could not be polled from some Office applications (busy, closing or
    /// unreachable). The files of the applications that did answer have been collected all the same.
    /// </summary>
    public class InUseException : Exception
    {
        public InUseException(string message, IEnumerable<OfficeAppType> canceledAppTypes)
            : base(message)
        {
            this.CanceledAppTypes = canceledAppTypes.ToList();
        }

        /// <summary>
        /// The app types whose poll was cancelled; a new poll of each has already been scheduled.
        /// </summary>
        public IReadOnlyCollection<OfficeAppType> CanceledAppTypes { get; }
    }
}
