using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// The upgrade step that carries the stored exclusions over to the current form; it does its work when initialized.
  /// </summary>
  public interface IUpgradeExclusionsState : IInitializable
  {
  }
}
