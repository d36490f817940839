using System;

namespace Dordalor.Client
{
    /// <summary>
    /// Notes authentication method to create session with.
    /// </summary>
    public enum AuthenticationMethod
    {
        /// <summary>
        /// Unknown or non-authenticated authentication method.
        /// </summary>
        None,
        /// <summary>
        /// Single-sign on authentication method.
        /// </summary>
        SSO,
        /// <summary>
        /// Authentication method that requires a confirmation code.
        /// </summary>
        RequiresConfirmationCode,
        /// <summary>
        /// Confirmation code authentication method.
        /// </summary>
        HasConfirmationCode,
        /// <summary>
        /// Password authentication method.
        /// </summary>
        Password
    }
}
