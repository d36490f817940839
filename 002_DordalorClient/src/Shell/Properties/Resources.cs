namespace Dordalor.Client.Shell.Properties
{
    /// <summary>
    /// The shell integration's texts for its exceptions and log lines.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// {0} takes the maximum number of characters.
        /// </summary>
        internal const string s_ShellLinkLocationTooLong = "The shortcut's text may hold at most {0} characters.";
        /// <summary>
        /// {0} is the provider and {1} is what it is registered for.
        /// </summary>
        internal const string s_RegisterShellProvider = "Registering shell provider {0} for {1}.";
        internal const string s_ErrorRegisterShellProvider = "Could not register shell provider {0}.";
        internal const string s_UnregisterShellProvider = "Unregistering shell provider {0}.";
        internal const string s_ErrorUnregisterShellProvider = "Could not unregister shell provider {0}.";
    }
}
