/*
 * Short-backed folder-sharing scope; Unknown is 0, and AllowAll is 3.
 */
namespace Dordalor.Client.Rest
{
    public enum SharedFolderPolicy : short
    {
        Unknown = 0,
        DisallowAll,
        InternalOnly,
        AllowAll
    }
}
