/*
 * Names the kinds of sync point, numbered from 1.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using log4net;

namespace Dordalor.Client.Service.Thrift.Generated
{
  public enum SyncPointType
  {
    MyDocuments = 1,
    MyMusic = 2,
    MyPictures = 3,
    Desktop = 4,
    Favorites = 5,
    Custom = 6,
    /// <summary>
    /// Number 7 is unused, so this member is 8.
    /// </summary>
    DordalorDrive = 8,
  }
}
