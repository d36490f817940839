/*
 * Reason loading sync point participants failed: a network error or an unexpected one.
 */
namespace Dordalor.Client.Sync {
    public enum CantLoadSyncPointParticipantsReason {
        Unexpected,
        NetworkError
    }
}
