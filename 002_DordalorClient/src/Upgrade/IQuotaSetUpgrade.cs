/*
 * A single entry point runs the quota set upgrades, and implementers define the steps.
 */
namespace Dordalor.Client.Upgrade
{
  public interface IQuotaSetUpgrade
  {
    void PerformUpgrades();
  }
}
