/*
 * Result of share checks by path or id; True allows sharing, and the other values cover ownership,
 * location, policy protection, limits, network errors and Unknown.
 */
namespace Dordalor.Client.Sync
{
    public enum CanShareSyncPathStatus
    {
        True,
        ContainsSyncPoint,
        NotOwner,
        Excluded,
        NotFound,
        CanNotShareDefaultSyncpointLocation,
        CanNotShareFromExternalDrive,
        CanNotShareFromNetworkDrive,
        NotSubmitted,
        NotAllowedByPolicy,
        DlpProtected,
        AvsProtected,
        LimitExceeded,
        UnconfirmedUsersNotAllowed,
        NetworkError,
        Unknown
    }
}
