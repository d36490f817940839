/*
 * Result codes that cross the native boundary: 0 is success, -1 an internal error, and positive
 * values name specific outcomes, e.g. 9 ends a directory listing.
 */
namespace Dordalor.Client.Windows.WebDrive
{
    public enum DordalorResult
    {
        Success = 0,
        InternalDordalorError = -1,
        Excluded = 1,
        WrongEndPoint = 2,
        ReadOnly = 3,
        NotFound = 4,
        NotInCache = 5,
        TransactionRequired = 6,
        TransactionTimeout = 7,
        FileIsSensitive = 8,
        DirectoryListingFinished = 9,
        DirectoryListingTokenUnknown = 10,
    }
}
