namespace Dordalor.Client.Rest
{
    /// <summary>
    /// SecureSend policy type.
    /// </summary>
    public enum IrmSecureSendPolicy
    {
        /// <summary>
        /// Implicit values run 0 to 5; add new members at the end.
        /// </summary>
        Unknown,
        Disabled,
        Enabled,
        Forced,
        ForcedInternalOnly,
        ForcedExternalOnly
    }
}
