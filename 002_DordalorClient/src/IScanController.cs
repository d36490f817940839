namespace Dordalor.Client
{
    /// <summary>
    /// Allows to control the full scan cycles
    /// </summary>
    public interface IScanController
    {
        /// <summary>
        /// FullScanInProgress lets callers avoid starting a Rescan while a full scan is already
        /// running.
        /// </summary>
        void Rescan();

        bool FullScanInProgress { get; }
    }
}
