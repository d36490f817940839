/*
 * Outcome of checking whether a share can be accepted: either the access level granted or the
 * reason it is refused.
 */
namespace Dordalor.Client.Sync
{
    public enum CanAcceptFolderShareStatus
    {
        ReadWrite,
        ReadOnly,
        ExternalUsersNotAllowed,
        SyncdriveOnly,
        PaidAccountsOnly,
        UnconfirmedUsersNotAllowed,
        False
    }
}
