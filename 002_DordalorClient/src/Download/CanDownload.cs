/*
 * Three-way download answer: yes, no, or retry later; True is zero, so it is the default value.
 */
namespace Dordalor.Client.Download
{
    public enum CanDownload
    {
        True,
        False,
        RetryLater
    }
}
