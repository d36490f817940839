/*
 * Reuses the base service startup sequence unchanged, except that URL event translation is
 * switched off.
 */
using Dordalor.Client.Service;
namespace Dordalor.Client.Windows.App {
  public class StartupSequence : Service.StartupSequence {
    public StartupSequence(ServiceLocator serviceLocator) : base(serviceLocator) {
    }

    protected override bool IsUrlEventTranslatorEnabled {
      get { return false;}
    }

  }
}
