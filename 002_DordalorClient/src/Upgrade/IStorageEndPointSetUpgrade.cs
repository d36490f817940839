/*
 * One parameterless call runs the storage endpoint set upgrades, and implementers supply the work.
 */
namespace Dordalor.Client.Upgrade
{
  public interface IStorageEndPointSetUpgrade
  {
    void PerformUpgrades();
  }
}
