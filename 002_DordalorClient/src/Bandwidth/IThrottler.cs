/*
 * Takes the count of bytes about to be sent, so an implementation can pace the transfer.
 */
namespace Dordalor.Client.Bandwidth
{
    public interface IThrottler
    {
        void Throttle(int bytesToSend);
    }
}
