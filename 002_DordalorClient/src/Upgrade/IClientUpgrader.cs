using System;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// Disposable, so whoever creates an instance must dispose it.
  /// </summary>
  public interface IClientUpgrader : IDisposable
  {
    /// <summary>
    /// Performs client upgrade.
    /// </summary>
    void DoUpgrade(bool secondAttempt);

    /// <summary>
    /// Distinguish from populated *set-up.log* file
    /// true if an upgrade was successfully performed by running the full installer at User level
    /// </summary>
    bool UserPerformedUpgrade { get; }

    /// <summary>
    /// Name of the MSP we are replacing, to assist IT in creating silent install scripts
    /// </summary>
    string UpdateProcessName { get; }
  }
}
