/*
 * Reasons an upload can fail; Unknown is zero, so it is the default value.
 */
namespace Dordalor.Client
{
    public enum UploadFailureReason
    {
        Unknown,
        OverQuota,
        PaymentRequired,
        InsufficientRightsForVersion,
    }
}
