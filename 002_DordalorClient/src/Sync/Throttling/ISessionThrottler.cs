/*
 * Declares a single throttling check and leaves the pacing behaviour to implementers.
 */
namespace Dordalor.Client.Sync.Throttling
{
  public interface ISessionThrottler
  {
    void ThrottleIfNeeded();
  }
}
