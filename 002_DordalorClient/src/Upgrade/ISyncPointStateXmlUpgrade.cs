/*
 * A single parameterless call performs the sync point state XML upgrades, whose steps implementers
 * define.
 */
namespace Dordalor.Client.Upgrade
{
  public interface ISyncPointStateXmlUpgrade
  {
    void PerformUpgrades();
  }
}
