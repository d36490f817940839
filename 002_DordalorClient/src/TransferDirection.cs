/*
 * Direction of a transfer: Incoming is the default zero value, Outgoing is one.
 */
namespace Dordalor.Client
{
    public enum TransferDirection
    {
        Incoming,
        Outgoing,
    }
}
