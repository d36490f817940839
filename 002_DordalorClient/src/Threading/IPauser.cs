/*
 * Pause and Resume take a reason that defaults to ByUser, and BlockWhilePaused accepts an optional
 * limit on how long it blocks.
 */
using System;
using log4net;

namespace Dordalor.Client.Threading
{
  public interface IPauser
  {
    void BlockWhilePaused(TimeSpan? maximumBlockingTime = null);
    void Pause(PauseReason reason = PauseReason.ByUser);
    void Resume(PauseReason reason = PauseReason.ByUser);
    bool Paused { get; }

    void LoopWhilePaused(ILog log, string message, Action action);
    void DoNotBlockWhilePaused(Action action);
  }
}
