/*
 * Lists the lock cases for opening a file, with Unlocked as 0 and so the default; the view-only
 * cases are 3 and 4.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  //Must be kept in sync with WopiFileLockCase
  public enum WopiFileLockCase
  {
    Unlocked = 0,
    AlreadyLockedInOfficeOnline = 1,
    LockOwnerUnlockAndOpen = 2,
    LockOwnerViewOnly = 3,
    NonLockOwnerViewOnly = 4,
  }
}
