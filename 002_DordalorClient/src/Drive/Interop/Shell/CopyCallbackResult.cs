/*
 * Results a copy callback can return, stored as unsigned values for interop.
 */
namespace Dordalor.Client.Drive.Interop.Shell
{
    public enum CopyCallbackResult : uint
    {
        YES = 6,
        NO = 7,
        CANCEL = 2
    }
}
