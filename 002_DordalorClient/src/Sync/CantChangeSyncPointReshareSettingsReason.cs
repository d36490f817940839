/*
 * Lists the reasons a sync point's reshare settings could not be changed.
 */
namespace Dordalor.Client.Sync
{
    public enum CantChangeSyncPointReshareSettingsReason
    {
        Unknown,
        NotAnOwner,
        NetworkError
    }
}
