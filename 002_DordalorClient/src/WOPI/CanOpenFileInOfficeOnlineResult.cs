/*
 * True is zero and every other member follows implicitly, so FileNotFound is 2, and inserting a
 * member renumbers all those after it.
 */
namespace Dordalor.Client.WOPI
{
  public enum CanOpenFileInOfficeOnlineResult
  {
    True = 0,
    FileTypeNotSupported,
    FileNotFound,
    FileNotInCloud,
    FileNotSynced,
    FileHasUnsavedEdits,
    NotPartOfASyncPoint,
    StorageEndpointNotFound,
    WopiDisabledForCompany,
    WopiDisabledForStorageEndPoint,
    WopiDsiabledForDesktop,
  }
}
