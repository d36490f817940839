namespace Dordalor.Client.WOPI
{
  public enum WopiOpenFileAction
  {
    OpenAppTab,
    OpenRightClickTopLevel,
    OpenRightClickSubMenu,
    /// <summary>Editing in the desktop application: ExplorerIntegration closes the file in Office first.</summary>
    EditViaDesktopApplication
  }
}
