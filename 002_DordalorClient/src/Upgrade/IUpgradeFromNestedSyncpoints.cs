using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// A single entry point that moves nested sync points to the current form.
  /// </summary>
  public interface IUpgradeFromNestedSyncpoints : IInitializable
  {
    void PerformUpgrade();
  }
}
