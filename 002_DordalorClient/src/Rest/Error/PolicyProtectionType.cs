/*
 * Names which policy protections apply: DLP, AVS, or both combined.
 */
namespace Dordalor.Client.Rest.Error
{
    public enum PolicyProtectionType
    {
        DLP,
        AVS,
        AVSAndDLP
    }
}
