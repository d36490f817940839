using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
  /// <summary>
  /// Marks the upgrade step that sets the can't-upload state of items stored before it existed; it does its work when initialized.
  /// </summary>
  public interface ISetCantUpload : IInitializable
  {
  }
}
