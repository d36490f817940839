namespace Dordalor.Client.Events
{
    using System;

    /// <summary>
    /// Let ui know tray needs to display shutdown notification.
    /// </summary>
    public class DisplayShutdownUiEventArgs : EventArgs
    {
        /// <summary>
        /// Text shown by the tray in the shutdown notification.
        /// </summary>
        public string Message { get; }
        
        /// <summary>
        /// Gets a value indicating whether the excluded files were noticed.
        /// </summary>
        public bool ExcludedFilesNoticed { get; }
        
        /// <summary>
        /// Constructor. Takes in a message to be displayed.
        /// </summary>
        public DisplayShutdownUiEventArgs(string message, bool excludedFilesNoticed)
        {
            this.Message = message;
            this.ExcludedFilesNoticed = excludedFilesNoticed;
        }
    }
}
