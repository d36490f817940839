/*
 * Decides whether to throttle and, through the out parameter, how long to wait.
 */
using System;

namespace Dordalor.Client.Sync.Throttling
{
  public interface IThrottlingStrategy
  {
    bool ShouldThrottle(out TimeSpan waitTime);
  }
}
