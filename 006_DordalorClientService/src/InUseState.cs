/*
 * Values returned by ISyncService.GetInUseState for a path.
 */
namespace Dordalor.Client.Service
{
    public enum InUseState
    {
        Offline,
        Synced,
        Syncing,
        Edited,
        Locked,
        Warning,
        Issue,
        NotInDordalor,
        Branching
    }
}
