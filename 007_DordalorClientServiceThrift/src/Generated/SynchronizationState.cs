/*
 * Lists the synchronization states; Offline is 0, so it is also the default value of an unset
 * field of this type.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum SynchronizationState
  {
    Offline = 0,
    Starting = 1,
    Paused = 2,
    Syncing = 3,
    Working = 4,
    Synced = 5,
    OverQuota = 6,
    DiskFull = 7,
    DiskSpaceLow = 8,
    SyncError = 9,
  }
}
