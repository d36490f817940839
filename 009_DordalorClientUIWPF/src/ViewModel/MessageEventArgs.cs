namespace Dordalor.Client.UI.WPF.ViewModel
{
    using System;

    /// <summary>
    /// Definition of the message event args.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Set once the message has been shown, so any later handler of the same event skips it.
        /// </summary>
        public bool Handled { get; set; }
    }

    public class ErrorEventArgs : MessageEventArgs
    {
        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        public Exception Exception { get; set; }
    }
}
