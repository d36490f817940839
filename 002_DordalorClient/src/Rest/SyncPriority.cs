namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Values of File.SyncPriority sent with a submitted file (the older FileSubmitter sent 45 for
    /// every file it submitted).
    /// </summary>
    public static class SyncPriority
    {
        public const long Normal = 45;
    }
}
