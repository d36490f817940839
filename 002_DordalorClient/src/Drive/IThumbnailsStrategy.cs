using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Decides which drive files are shown by their thumbnail.
    /// </summary>
    public interface IThumbnailsStrategy
    {
        bool HasSupportedImageType(string fileExtension);

        bool SupportsThumbnail(TrackedFile trackedFile);
    }
}
