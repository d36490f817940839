namespace Dordalor.Client.WOPI
{
  public enum WopiOpenFileAction
  {
    OpenAppTab,
    OpenRightClickTopLevel,
    OpenRightClickSubMenu
  }
}
