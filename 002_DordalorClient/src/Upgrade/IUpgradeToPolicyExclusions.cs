using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// The upgrade step that asks for the move to policy exclusions; it does its work when initialized.
  /// </summary>
  public interface IUpgradeToPolicyExclusions : IInitializable
  {
  }
}
