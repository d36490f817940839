/*
 * Reason a download stopped, with Sensitive kept apart from every other cause.
 */
namespace Dordalor.Client.Windows.WebDrive
{
    public enum DordalorDownloadAbortedReason
    {
        Other,
        Sensitive
    }
}
