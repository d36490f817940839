/*
 * Lists the states a sync point can be in, numbered from 1, so a zero value matches no named
 * state.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  //Must be kept in sync with SyncpointManager.SyncpointState
  public enum SyncPointState
  {
    Unmapped = 1,
    MappedLocally = 2,
    ImplicitlyMappedLocally = 3,
    MappedInDrive = 4,
    ImplicitlyMappedInDrive = 5,
    RemoteWiping = 6,
  }
}
