namespace Dordalor.Client.OS
{
    /// <summary>
    /// The OS layer's texts shown where process data cannot be read.
    /// </summary>
    internal static class OsRM
    {
        internal const string ProcessDataNA = "N/A";
    }
}
