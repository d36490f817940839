/*
 * Whether sync point participants may be viewed or are blocked by policy.
 */
namespace Dordalor.Client.Sync {
    public enum CanViewParticipantsResult {
        True,
        NotAllowedByPolicy
    }
}
