using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// The upgrade step that carries the bandwidth settings over to the current registry values; it does its work when initialized.
  /// </summary>
  public interface IBandwidthControlSettingsUpgrade : IInitializable
  {
  }
}
