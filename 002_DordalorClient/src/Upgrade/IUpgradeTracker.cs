/*
 * Records completion for each upgrade and answers whether a given upgrade still needs to run.
 */
namespace Dordalor.Client.Upgrade
{
  public interface IUpgradeTracker
  {
    void StartState();

    bool IsUpgradeNeeded(UpgradeNeeded upgrade);

    void SetUpgradeComplete(UpgradeNeeded upgrade);
  }
}
