using System;
using Retlang.Core;

namespace Dordalor.Client.Threading
{
  /// <summary>
  /// Executor interface for executing actions on a specified thread.
  /// </summary>
  public interface IExecutor : IBatchAndSingleExecutor
  {
    /// <summary>
    /// Gets or sets wrapper for all actions received via executor.
    /// </summary>
    Action<Action> Wrapper { get; set; }
  }
}
