using System;
using System.Threading;

namespace Dordalor.Client.Threading
{
  /// <summary>
  /// These members mirror System.Threading.Monitor; with Monitor itself, Wait, Pulse and PulseAll
  /// throw unless the caller holds the lock on obj.
  /// </summary>
  public interface IMonitor
  {
    /// <summary>
    /// Based on Monitor.Wait method (http://msdn.microsoft.com/en-us/library/system.threading.monitor.wait.aspx);
    /// </summary>
    bool Wait(object obj);

    /// <summary>
    /// Based on Monitor.Wait method (http://msdn.microsoft.com/en-us/library/system.threading.monitor.wait.aspx);
    /// </summary>
    bool Wait(object obj, TimeSpan timeout);

    /// <summary>
    /// Based on Monitor.PulseAll method (http://msdn.microsoft.com/en-us/library/system.threading.monitor.pulseall.aspx);
    /// </summary>
    void PulseAll(object obj);

    /// <summary>
    /// Based on Monitor.Pulse method (http://msdn.microsoft.com/en-us/library/system.threading.monitor.pulse.aspx);
    /// </summary>
    void Pulse(object obj);
  }
}
