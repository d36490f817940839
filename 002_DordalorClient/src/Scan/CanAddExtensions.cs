
/*
 * Decides whether a scanned directory or file should be tracked by passing its CanAdd value to
 * IsAny along with True and CanAddButCantUpload.
 */
namespace Dordalor.Client.Scan
{
    public static class CanAddExtensions
    {
        public static bool ShouldBeTracked(this CanAddDirectory canAddDirectory)
        {
            return canAddDirectory.IsAny(CanAddDirectory.True, CanAddDirectory.CanAddButCantUpload);
        }

        public static bool ShouldBeTracked(this CanAddFile canAddFile)
        {
            return canAddFile.IsAny(CanAddFile.True, CanAddFile.CanAddButCantUpload);
        }
    }
}
