namespace Dordalor.Client.Bandwidth
{
    /// <summary>
    /// Exposes the current transfer limits in bytes per second, together with the bandwidth profile
    /// they were taken from.
    /// </summary>
    public interface IBandwidthController
    {
        double DownloadBytesPerSecond { get; }

        double UploadBytesPerSecond { get; }

        BandwidthProfile CurrentProfile { get; }

        /// <summary>
        /// Applies the user's saved limits and pause choices to the current network at once.
        /// </summary>
        void ApplySettings();
    }
}
