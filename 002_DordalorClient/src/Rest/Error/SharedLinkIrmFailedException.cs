using System;

namespace Dordalor.Client.Rest.Error
{
    /// <summary>
    /// Represents exceptions related to failures in trying to access the target of the shared link
    /// the shared link folder is integrated into Microsoft Information Rights Management type policies.
    /// </summary>
    public class SharedLinkIrmFailedException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public SharedLinkIrmFailedException()
        {
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="message">Message associated with the exception.</param>
        public SharedLinkIrmFailedException(string message) : base(message)
        {
        }

        #endregion
    }
}
