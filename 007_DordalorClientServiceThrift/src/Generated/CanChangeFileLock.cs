/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  /// <summary>
  /// Zero is True, so a default or unassigned value of this enum reads as True. The explicit
  /// numbers are what a cast to int yields.
  /// </summary>
  public enum CanChangeFileLock
  {
    True = 0,
    NotLocked = 1,
    LockedByCurrentDevice = 2,
    LockedByOtherDevice = 3,
    LockedByOfficeOnline = 4,
    LockedByOtherApplication = 5,
    LockedElsewhere = 6,
    FileNotFound = 7,
    FileNotInCloud = 8,
    FileExcluded = 9,
    FileRemoved = 10,
    FileVersionOutdated = 11,
    NotPartOfASyncPoint = 12,
    FileLockingDisabledForSyncPoint = 13,
    FileNotSynced = 14,
    NetworkError = 15,
    SyncPointReadonly = 16,
    ServerCommunicationError = 17,
    SyncPointPaused = 18,
  }
}
