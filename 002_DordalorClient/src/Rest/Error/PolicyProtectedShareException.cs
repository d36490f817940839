using System;

namespace Dordalor.Client.Rest.Error
{
    /// <summary>
    /// Represents exceptions related to the fact that the folder being access via a share link is integrated into
    /// Dell Digital Guardian or Microsoft Information Rights Management type policies.
    /// </summary>
    public class PolicyProtectedShareException : Exception
    {
        #region Properties

        /// <summary>
        /// Indicates what type of policy protection are encountered.
        /// </summary>
        public PolicyProtectionType Type { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="type">What type of policy protection is enabled for the target folder.</param>
        /// <param name="message">Message associated with the exception.</param>
        public PolicyProtectedShareException(PolicyProtectionType type, string message) : base(message)
        {
            // Type is fixed at construction so that catch sites can branch on the kind of
            // protection without parsing the message.
            Type = type;
        }

        #endregion
    }
}
