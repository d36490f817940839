using System;

namespace Dordalor.Client.Threading
{
  /// <summary>
  /// This interface when implemented should suspend the current thread for a timeout time asynchronously.
  /// </summary>
  /// <remarks>When Sleep method is called it should return the control to the caller immediately</remarks>
  public interface ISleeper
  {
    /// <summary>
    /// Support true Asynchronous sleep (Doesn't block the calling thread if we are using another real thread to wait for the specified timeout).
    /// NOTE: It suspend the current thread for that timeout time asynchronously. When Sleep method is called it should return the control to the caller immediately.
    /// </summary>
    /// <param name="timeout">Timeout.</param>
    void Sleep(TimeSpan timeout);
  }
}
