/*
 * Exposes the current download and upload rates, in bytes per second.
 */
namespace Dordalor.Client
{
    public interface IBandwidthController
    {
        double DownloadBytesPerSecond { get; }
        double UploadBytesPerSecond { get; }
    }
}
