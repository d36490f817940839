/*
 * Scan depth options, with None as the zero default.
 */
namespace Dordalor.Client.Scan
{
    public enum ScanType
    {
        None,
        Shallow,
        Recursive
    }
}
