/*
 * Rate-limiting contract: Throttle is called with a count of bytes to send.
 */
namespace Dordalor.Client.Threading
{
    public interface IThrottler
    {
        void Throttle(int bytesToSend);
    }
}
